/*
 * Wraps a QvFleetsByUser query row for fleet items tied to a user, with each property forwarding
 * to Target. Unlike SlQvFleetsByDepartment, it carries no mileage, description, year or date
 * columns. Only LocationName and LocationAddress have setters, and these change the wrapped row.
 * The implicit operators convert between layers and map null to null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvFleetsByUser : SlObject<QvFleetsByUser>
    {
        #region Properties

        public string ItemName => Target.ItemName;
        public string MakerName => Target.MakerName;
        public string LocationName { get => Target.LocationName; set => Target.LocationName = value; }
        public string LocationAddress { get => Target.LocationAddress; set => Target.LocationAddress = value; }
        public string LocationSectionName => Target.LocationSectionName;
        public string UserFullName => Target.UserFullName;

        public decimal LocationSectionQuantity => Target.LocationSectionQuantity;
        public decimal LocationSectionBooked => Target.LocationSectionBooked;

        public bool HasIdentifier => Target.HasIdentifier;
        public int? InstanceId => Target.InstanceId;
        public string Identifier => Target.Identifier;
        public string LicenseNumber => Target.LicenseNumber;
        /// <summary>
        /// AllOperators is exposed as a single string, exactly as Target gives it.
        /// </summary>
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

        public SlQvFleetsByUser()
        { }

        /// <summary>
        /// Passes the row to the base constructor. No Filter overload exists, so rows come from
        /// elsewhere.
        /// </summary>
        public SlQvFleetsByUser(QvFleetsByUser qvFleetsByUser) : base(qvFleetsByUser)
        { }

        #endregion

        #region Operators

        public static implicit operator QvFleetsByUser(SlQvFleetsByUser slqvFleetsByUser) => slqvFleetsByUser?.Target;
        public static implicit operator SlQvFleetsByUser(QvFleetsByUser qvFleetsByUser) => qvFleetsByUser != null ? new SlQvFleetsByUser(qvFleetsByUser) : null;

        #endregion
    }
}
