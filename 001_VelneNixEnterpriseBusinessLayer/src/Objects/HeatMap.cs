/*
 * Maps one row of shared.HeatMap: the HeatMapDots string recorded for one page address, with the
 * user id and time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// Stored clicks of a page for the usage heat map.
    /// </summary>
    [Table("shared.HeatMap")]
    public class HeatMap : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Kept as a single string column; this class neither parses nor checks it.
        /// </summary>
        [Column("HeatMapDots")]
        private string heatMapDots;
        [Column("Time")]
        private DateTime time;
        /// <summary>
        /// Not nullable, so every row carries a user id, 0 if never set.
        /// </summary>
        [Column("UserId")]
        private int userId;
        /// <summary>
        /// Exposed through the Url property, which uses new to hide a base member; code holding the
        /// object as its base type reads the base Url, not this field.
        /// </summary>
        [Column("Url")]
        private string url;

        #endregion

        #region Constructors

        public HeatMap()
        {
        }

        public HeatMap(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read-only; only the id constructor sets it here.
        /// </summary>
        public int Id => id;

        public string HeatMapDots
        {
            get { return heatMapDots; }
            set { heatMapDots = value; }
        }

        public DateTime Time
        {
            get { return time; }
            set { time = value; }
        }

        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The address of the page the clicks were recorded on; it hides the entity's own Url.
        /// </summary>
        public new string Url
        {
            get { return url; }
            set { url = value; }
        }

        #endregion
    }
}
