/*
 * Presents one row of the business-layer QvFleets query to the service layer by forwarding each
 * property to the wrapped Target. Location name and address are the only writable members, and
 * they write straight into that business object. Every other value is read-only. Implicit
 * operators convert between the wrapper and the business object in both directions and pass null
 * through unchanged.
 */
using System;
using VelneNix.Enterprise.Common.Infrastructure;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    using BlObject = VelneNix.Enterprise.BusinessLayer.QueryObjects.QvFleets;

    public class SlQvFleets : SlObject<BlObject>
    {
        public string ItemName => Target.ItemName;

        public string MakerName => Target.MakerName;

        public string OwnerDepartmentName => Target.OwnerDepartmentName;

        public string UsageDepartmentName => Target.UsageDepartmentName;

        /// <summary>
        /// Assigning here changes the business object itself, not a copy held by this wrapper.
        /// </summary>
        public string LocationName
        {
            get => Target.LocationName;
            set => Target.LocationName = value;
        }

        public string LocationAddress
        {
            get => Target.LocationAddress;
            set => Target.LocationAddress = value;
        }

        public string LocationSectionName => Target.LocationSectionName;

        public string OwnerUserFullName => Target.OwnerUserFullName;

        public string UsageUserFullName => Target.UsageUserFullName;

        public decimal LocationSectionQuantity => Target.LocationSectionQuantity;

        public decimal LocationSectionBooked => Target.LocationSectionBooked;

        public bool HasIdentifier => Target.HasIdentifier;

        public int? InstanceId => Target.InstanceId;

        public string Identifier => Target.Identifier;

        public string LicenseNumber => Target.LicenseNumber;

        public string AllOperators => Target.AllOperators;
        public string Index => Target.Index;
        
        public string Description => Target.Description;

        public string SupplierName => Target.SupplierName;

        public string DepartmentName => Target.DepartmentName;

        public decimal? InstanceQuantity => Target.InstanceQuantity;

        public bool? InstanceBooked => Target.InstanceBooked;

        public int? StockItemId => Target.StockItemId;

        public int? StockItemDistributionId => Target.StockItemDistributionId;

        /// <summary>
        /// This is non-nullable, unlike the instance and stock ids, so a row always reports a value
        /// here even when those nullable ids are null.
        /// </summary>
        public int AssetItemId => Target.AssetItemId;

        public int FleetItemId => Target.FleetItemId;

        public bool IsActive => Target.IsActive;

        public bool IsDeleted => Target.IsDeleted;

        /// <inheritdoc />
        public SlQvFleets()
        {
        }

        /// <inheritdoc />
        public SlQvFleets(BlObject qvFleets) : base(qvFleets)
        {
        }

        /// <summary>
        /// A null wrapper converts to null rather than throwing.
        /// </summary>
        public static implicit operator BlObject(SlQvFleets slqvFleets) => slqvFleets?.Target;

        /// <summary>
        /// A fresh wrapper is created on every conversion, so two conversions of one business
        /// object give different references over the same Target.
        /// </summary>
        public static implicit operator SlQvFleets(BlObject qvFleets) => qvFleets == null
            ? null
            : new SlQvFleets(qvFleets);
    }
}
