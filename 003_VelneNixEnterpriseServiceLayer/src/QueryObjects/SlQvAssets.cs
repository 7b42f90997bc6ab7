/*
 * Wraps a QvAssets query row for the service layer, exposing its columns as properties that each
 * read from Target. Only LocationName and LocationAddress also write back to the row. An instance
 * is built empty, around an existing QvAssets, or from a Filter plus arguments that go to a new
 * QvAssets. The two implicit operators let callers move between the layers by assignment, and they
 * map null to null in both directions.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Base;
using System;
using System.ComponentModel.DataAnnotations;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvAssets : SlObject<QvAssets>
    {
        #region Enums

        /// <summary>
        /// Members are cast to QvAssets.Filter by underlying integer value, not by name, so adding
        /// or reordering members must keep that order. ByAssetItem is 0 and becomes whichever
        /// QvAssets.Filter member has the value 0.
        /// </summary>
        public enum Filter
        {
            [Display(Name = "Por item al que pertenecen", Description = "Por item al que pertenecen")]
            ByAssetItem
        }

        #endregion

        #region Properties

        public string ItemName => Target.ItemName;
        public string OwnerDepartmentName => Target.OwnerDepartmentName;
        public string UserUsageDepartmentName => Target.UserUsageDepartmentName;
        public string UserUsageParentDepartmentName => Target.UserUsageParentDepartmentName;
        public string SupplierName => Target.SupplierName;
        public string Information => Target.Information;
        public string UsageDepartmentName => Target.UsageDepartmentName;

        /// <summary>
        /// This is the only settable pair in the class. Assigning either property changes the
        /// wrapped QvAssets directly, not a copy kept in this wrapper.
        /// </summary>
        public string LocationName { get => Target.LocationName; set => Target.LocationName = value; }
        public string LocationAddress { get => Target.LocationAddress; set => Target.LocationAddress = value; }
        public string LocationSectionName => Target.LocationSectionName;
        public string OwnerUserFullName => Target.OwnerUserFullName;
        public string UsageUserFullName => Target.UsageUserFullName;        
        public int? UsageUserId => Target.UsageUserId;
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
        public string AssetOperator => Target.AssetOperator;

        public string Caliber => Target.Caliber;
        public string ItemMakerName => Target.ItemMakerName;
        public bool IsActive => Target.IsActive;
        public bool IsDeleted => Target.IsDeleted;
        public string DeliveryLocationName => Target.DeliveryLocationName;
        public string DeliveryLocationAddress => Target.DeliveryLocationAddress;        

        #endregion

        #region Constructors

        public SlQvAssets()
        { }

        public SlQvAssets(QvAssets qvAssets) : base(qvAssets)
        { }

        /// <summary>
        /// Implicitly chains to the parameterless base constructor, then sets targetEntity itself.
        /// The same args array is passed on without any check in this class.
        /// </summary>
        public SlQvAssets(Filter filter, params object[] args) => targetEntity = new QvAssets((QvAssets.Filter)filter, args);

        #endregion

        #region Operators

        public static implicit operator QvAssets(SlQvAssets slqvAssets) => slqvAssets?.Target;
        /// <summary>
        /// Builds a new wrapper on every conversion. Two conversions of one QvAssets give different
        /// objects, so reference comparison between them is false.
        /// </summary>
        public static implicit operator SlQvAssets(QvAssets qvAssets) => qvAssets != null ? new SlQvAssets(qvAssets) : null;

        #endregion
    }
}
