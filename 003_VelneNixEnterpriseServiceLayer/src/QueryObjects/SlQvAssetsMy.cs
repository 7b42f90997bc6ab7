/*
 * Exposes one row of the business-layer QvAssetsMy query as a service-layer object by forwarding
 * each property to the wrapped Target. Most properties are read-only. Only LocationName and
 * LocationAddress write back, so edits to them land on the business object itself. The two
 * implicit operators let callers pass either type where the other is expected, and null maps to
 * null in both directions.
 */
using System;
using VelneNix.Enterprise.Common.Infrastructure;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    using BlObject = VelneNix.Enterprise.BusinessLayer.QueryObjects.QvAssetsMy;

    public class SlQvAssetsMy : SlObject<BlObject>
    {

        public string ItemName => Target.ItemName;

        /// <summary>
        /// Writes go straight to Target, so any other wrapper around the same business object sees
        /// the new value.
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

        public string UserFullName => Target.UserFullName;

        public decimal LocationSectionQuantity => Target.LocationSectionQuantity;

        public decimal LocationSectionBooked => Target.LocationSectionBooked;

        public bool HasIdentifier => Target.HasIdentifier;

        public bool HasExpirationDate => Target.HasExpirationDate;
        
        public bool HasServiceDate => Target.HasServiceDate;

        public int? InstanceId => Target.InstanceId;

        public string Identifier => Target.Identifier;
        public DateTime? ExpirationDate => Target.ExpirationDate;
        public DateTime? ServiceDate => Target.ServiceDate;

        public decimal? InstanceQuantity => Target.InstanceQuantity;

        public bool? InstanceBooked => Target.InstanceBooked;

        public int? StockItemId => Target.StockItemId;

        public int? StockItemDistributionId => Target.StockItemDistributionId;

        public int AssetItemId => Target.AssetItemId;

        public bool IsActive => Target.IsActive;

        public bool IsDeleted => Target.IsDeleted;
        /// <inheritdoc />
        public SlQvAssetsMy()
        {
        }

        /// <inheritdoc />
        public SlQvAssetsMy(BlObject qvAssetsMy) : base(qvAssetsMy)
        {
        }

        /// <summary>
        /// A null wrapper converts to null instead of throwing, because of the null-conditional
        /// access.
        /// </summary>
        public static implicit operator BlObject(SlQvAssetsMy slqvAssetsMy) => slqvAssetsMy?.Target;

        /// <summary>
        /// Each conversion allocates a new wrapper, so converting the same business object twice
        /// gives two distinct instances that share one Target.
        /// </summary>
        public static implicit operator SlQvAssetsMy(BlObject qvAssetsMy) => qvAssetsMy == null
            ? null
            : new SlQvAssetsMy(qvAssetsMy);
    }
}
