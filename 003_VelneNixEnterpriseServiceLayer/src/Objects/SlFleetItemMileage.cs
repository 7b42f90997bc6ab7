/*
 * Forwards a fleet item's mileage reading, and the period it covers, to the wrapped business
 * object so the service layer works on Target directly. Implicit operators convert between the
 * wrapper and the business object and map null to null.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using System;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlFleetItemMileage : SlObject<FleetItemMileage>
    {
        #region [ Properties ]

        public int Id => Target.Id;
        public int FleetItemId { get => Target.FleetItemId; set => Target.FleetItemId = value; }
        public decimal Mileage { get => Target.Mileage; set => Target.Mileage = value; }
        /// <summary>
        /// FromDate may be null but UntilDate may not, so a reading can leave its start open while
        /// its end date always holds a value.
        /// </summary>
        public DateTime? FromDate { get => Target.FromDate; set => Target.FromDate = value; }
        public DateTime UntilDate { get => Target.UntilDate; set => Target.UntilDate = value; }

        #region [ Navigation Properties ]

        public SlFleetItem FleetItem { get => Target.FleetItem; set => Target.FleetItem = value; }

        #endregion

        #endregion

        #region [ Constructors ]

        public SlFleetItemMileage() { }
        public SlFleetItemMileage(int id) : base(id) { }
        protected internal SlFleetItemMileage(FleetItemMileage mileage) : base(mileage) { }

        public static implicit operator FleetItemMileage(SlFleetItemMileage slMileage) => slMileage?.Target;
        public static implicit operator SlFleetItemMileage(FleetItemMileage mileage) => mileage == null ? null : new SlFleetItemMileage(mileage);

        #endregion
    }
}
