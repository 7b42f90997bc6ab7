/*
 * Exposes a fleet item maintenance entry (date, cost, mileage and description) to the service
 * layer by forwarding each property to the wrapped business object in Target. Nothing is cached
 * here, so a value set on the wrapper is visible at once through Target. Converting back to
 * FleetItemMaintenance returns that same Target object.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using System;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlFleetItemMaintenance : SlObject<FleetItemMaintenance>
    {
        #region [ Properties ]

        public int Id => Target.Id;
        public int FleetItemId { get => Target.FleetItemId; set => Target.FleetItemId = value; }
        /// <summary>
        /// This date is a plain DateTime, not nullable like the license and mileage dates, so a
        /// maintenance entry always holds some date value.
        /// </summary>
        public DateTime MaintenanceDate { get => Target.MaintenanceDate; set => Target.MaintenanceDate = value; }
        public decimal Cost { get => Target.Cost; set => Target.Cost = value; }
        public decimal Mileage { get => Target.Mileage; set => Target.Mileage = value; }
        public string Description { get => Target.Description; set => Target.Description = value; }

        #region [ Navigation Properties ]

        public SlFleetItem FleetItem { get => Target.FleetItem; set => Target.FleetItem = value; }

        #endregion

        #endregion

        #region [ Constructors ]

        public SlFleetItemMaintenance() { }
        public SlFleetItemMaintenance(int id) : base(id) { }
        protected internal SlFleetItemMaintenance(FleetItemMaintenance maintenance) : base(maintenance) { }

        /// <summary>
        /// A null wrapper converts to null instead of throwing on the Target access.
        /// </summary>
        public static implicit operator FleetItemMaintenance(SlFleetItemMaintenance slMaintenance) => slMaintenance?.Target;
        public static implicit operator SlFleetItemMaintenance(FleetItemMaintenance maintenance) => maintenance == null ? null : new SlFleetItemMaintenance(maintenance);

        #endregion
    }
}
