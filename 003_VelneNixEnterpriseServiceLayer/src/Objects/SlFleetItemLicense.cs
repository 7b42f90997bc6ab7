/*
 * Wraps a fleet item's license record from the business layer so the service layer can read and
 * edit it. Every property reads from or writes to the wrapped Target and keeps no state of its
 * own. The implicit operators convert in both directions and pass null through unchanged.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using System;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlFleetItemLicense : SlObject<FleetItemLicense>
    {
        #region [ Properties ]

        /// <summary>
        /// There is no setter, so the identifier can only come from the wrapped object.
        /// </summary>
        public int Id => Target.Id;
        public int FleetItemId { get => Target.FleetItemId; set => Target.FleetItemId = value; }
        public string Number { get => Target.Number; set => Target.Number = value; }
        public DateTime? RegistrationDate { get => Target.RegistrationDate; set => Target.RegistrationDate = value; }
        public DateTime? ExpirationDate { get => Target.ExpirationDate; set => Target.ExpirationDate = value; }

        #region [ Navigation Properties ]

        public SlFleetItem FleetItem { get => Target.FleetItem; set => Target.FleetItem = value; }

        #endregion

        #endregion

        #region [ Constructors ]

        public SlFleetItemLicense() { }
        public SlFleetItemLicense(int id) : base(id) { }
        protected internal SlFleetItemLicense(FleetItemLicense license) : base(license) { }

        public static implicit operator FleetItemLicense(SlFleetItemLicense slLicense) => slLicense?.Target;
        /// <summary>
        /// Each conversion builds a new wrapper, so converting the same license twice gives two
        /// different wrapper instances over one Target.
        /// </summary>
        public static implicit operator SlFleetItemLicense(FleetItemLicense license) => license == null ? null : new SlFleetItemLicense(license);

        #endregion
    }
}
