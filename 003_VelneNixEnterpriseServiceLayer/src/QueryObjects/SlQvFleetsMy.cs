/*
 * Wraps a QvFleetsMy query row and forwards each property to Target. Its members match
 * SlQvFleetsByUser one for one, and only the wrapped type differs. Only LocationName and
 * LocationAddress are writable, and both assign to the wrapped row. The implicit operators let a
 * QvFleetsMy and this wrapper stand in for each other, mapping null to null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvFleetsMy : SlObject<QvFleetsMy>
    {
        #region Properties

        public string ItemName => Target.ItemName;
        public string MakerName => Target.MakerName;
        public string LocationName { get => Target.LocationName; set => Target.LocationName = value; }
        public string LocationAddress { get => Target.LocationAddress; set => Target.LocationAddress = value; }
        public string LocationSectionName => Target.LocationSectionName;
        public string UserFullName => Target.UserFullName;

        /// <summary>
        /// The location section quantity and booked amounts are non-nullable decimals, while
        /// InstanceQuantity below is nullable.
        /// </summary>
        public decimal LocationSectionQuantity => Target.LocationSectionQuantity;
        public decimal LocationSectionBooked => Target.LocationSectionBooked;

        public bool HasIdentifier => Target.HasIdentifier;
        public int? InstanceId => Target.InstanceId;
        public string Identifier => Target.Identifier;
        public string LicenseNumber => Target.LicenseNumber;
        public string AllOperators => Target.AllOperators;
        public decimal? InstanceQuantity => Target.InstanceQuantity;
        public bool? InstanceBooked => Target.InstanceBooked;
        public int? StockItemId => Target.StockItemId;
        public int? StockItemDistributionId => Target.StockItemDistributionId;
        public int AssetItemId => Target.AssetItemId;
        public int FleetItemId => Target.FleetItemId;
        public bool IsActive => Target.IsActive;
        public bool IsDeleted => Target.IsDeleted;

        #endregion

        #region Constructors

        public SlQvFleetsMy()
        { }

        public SlQvFleetsMy(QvFleetsMy qvFleetsMy) : base(qvFleetsMy)
        { }

        #endregion 

        #region Operators

        public static implicit operator QvFleetsMy(SlQvFleetsMy slqvFleetsMy) => slqvFleetsMy?.Target;
        /// <summary>
        /// A new wrapper is created on every conversion from a non-null QvFleetsMy, so reference
        /// equality between converted wrappers cannot be relied on.
        /// </summary>
        public static implicit operator SlQvFleetsMy(QvFleetsMy qvFleetsMy) => qvFleetsMy != null ? new SlQvFleetsMy(qvFleetsMy) : null;

        #endregion
    }
}
