/*
 * Wraps a QvFleetsByDepartment query row, exposing fleet items by owning and using department
 * through properties that read from Target. Besides the placement columns it shares with the asset
 * wrappers, it carries vehicle fields such as license number, mileage and year. It exposes both an
 * AssetItemId and a FleetItemId. LocationName and LocationAddress are the settable pair and write
 * to the wrapped row. Implicit operators convert each way, keeping null as null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Base;
using System;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvFleetsByDepartment : SlObject<QvFleetsByDepartment>
    {
        #region Properties

        public string ItemName => Target.ItemName;
        public string MakerName => Target.MakerName;
        public string LocationName { get => Target.LocationName; set => Target.LocationName = value; }
        public string LocationAddress { get => Target.LocationAddress; set => Target.LocationAddress = value; }
        public string LocationSectionName => Target.LocationSectionName;
        public string OwnerDepartmentName => Target.OwnerDepartmentName;
        public string UsageDepartmentName => Target.UsageDepartmentName;

        public decimal LocationSectionQuantity => Target.LocationSectionQuantity;
        public decimal LocationSectionBooked => Target.LocationSectionBooked;
        public string UsageUserFullName => Target.UsageUserFullName;

        public bool HasIdentifier => Target.HasIdentifier;
        public int? InstanceId => Target.InstanceId;
        public string Identifier => Target.Identifier;
        public string LicenseNumber => Target.LicenseNumber;
        public string Description => Target.Description;
        /// <summary>
        /// CurrentMileage and CurrentMileageDate are separate nullables, so this class lets one be
        /// present without the other.
        /// </summary>
        public decimal? CurrentMileage => Target.CurrentMileage;
        public DateTime? CurrentMileageDate => Target.CurrentMileageDate;
        public string AllOperators => Target.AllOperators;
        /// <summary>
        /// Year is a string and is passed on as stored, with no parsing here.
        /// </summary>
        public string Year => Target.Year;
        public decimal? InstanceQuantity => Target.InstanceQuantity;
        public bool? InstanceBooked => Target.InstanceBooked;
        public int? StockItemId => Target.StockItemId;
        public int? StockItemDistributionId => Target.StockItemDistributionId;
        public int AssetItemId => Target.AssetItemId;
        /// <summary>
        /// Both ids are non-nullable, unlike InstanceId and the stock ids above.
        /// </summary>
        public int FleetItemId => Target.FleetItemId;
        public bool IsActive => Target.IsActive;
        public bool IsDeleted => Target.IsDeleted;

        #endregion

        #region Constructors

        public SlQvFleetsByDepartment()
        { }

        public SlQvFleetsByDepartment(QvFleetsByDepartment qvFleetsByDepartment) : base(qvFleetsByDepartment)
        { }

        #endregion

        #region Operators

        public static implicit operator QvFleetsByDepartment(SlQvFleetsByDepartment slqvFleetsByDepartment) => slqvFleetsByDepartment?.Target;
        public static implicit operator SlQvFleetsByDepartment(QvFleetsByDepartment qvFleetsByDepartment) => qvFleetsByDepartment != null ? new SlQvFleetsByDepartment(qvFleetsByDepartment) : null;

        #endregion
    }
}
