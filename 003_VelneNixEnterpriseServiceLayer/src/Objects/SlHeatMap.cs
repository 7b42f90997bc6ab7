/*
 * Wraps a HeatMap business entity that records a Url, a user id, a time and the HeatMapDots text,
 * and stores it through Save, which returns the business result. It has no create, update or
 * notification methods, and its Id is read-only.
 */
using System;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;


namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlHeatMap : SlObject<HeatMap>, ISinglePrimaryKeyEntity
    {
        #region Constructors

        public SlHeatMap()
        {
        }

        public SlHeatMap(int id)
            : base(id)
        {
        }

        protected internal SlHeatMap(HeatMap heatMap)
            : base(heatMap)
        {
        }

        #endregion

        #region Methods

        public static implicit operator HeatMap(SlHeatMap heatMap)
        {
            return (null == heatMap) ? null : heatMap.Target;
        }

        public static implicit operator SlHeatMap(HeatMap heatMap)
        {
            return (null == heatMap) ? null : new SlHeatMap(heatMap);
        }

        /// <summary>
        /// Persists through the business object and returns its flag without raising any
        /// notification.
        /// </summary>
        public bool Save()
        {
            return Target.Save();
        }

        #endregion

        #region Properties

        public int Id
        {
            get { return Target.Id; }
        }

        [Required]
        public string Url
        {
            get { return Target.Url; }
            set { Target.Url = value; }
        }

        /// <summary>
        /// Required only rejects null, so on this int, and on Time below, the default value 0 or
        /// DateTime.MinValue still passes validation.
        /// </summary>
        [Required]
        public int UserId
        {
            get { return Target.UserId; }
            set { Target.UserId = value; }
        }

        [Required]
        public DateTime Time
        {
            get { return Target.Time; }
            set { Target.Time = value; }
        }

        public string HeatMapDots
        {
            get { return Target.HeatMapDots; }
            set { Target.HeatMapDots = value; }
        }

        #endregion
    }
}
