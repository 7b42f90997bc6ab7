/*
 * Wraps a QvAssetsByDepartment query row so the service layer can read asset placement by
 * department through properties that forward to Target. LocationName and LocationAddress are the
 * only properties with setters, and they assign straight onto the wrapped row. All other
 * properties are read-only views. Instances come empty, around an existing row, or through the
 * implicit operators, which map null to null both ways.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Base;
using System;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvAssetsByDepartment : SlObject<QvAssetsByDepartment>
    {
        #region Properties

        public string ItemName => Target.ItemName;
        /// <summary>
        /// Writes go to Target at once, and this class holds no separate value to keep in step.
        /// </summary>
        public string LocationName { get => Target.LocationName; set => Target.LocationName = value; }
        public string LocationAddress { get => Target.LocationAddress; set => Target.LocationAddress = value; }
        public string LocationSectionName => Target.LocationSectionName;
        public string OwnerDepartmentName => Target.OwnerDepartmentName;
        public string UsageDepartmentName => Target.UsageDepartmentName;
        
        public decimal LocationSectionQuantity => Target.LocationSectionQuantity;
        public decimal LocationSectionBooked => Target.LocationSectionBooked;
        public string UsageUserFullName => Target.UsageUserFullName;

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

        #endregion

        #region Constructors

        public SlQvAssetsByDepartment()
        { }

        /// <summary>
        /// There is no Filter constructor, unlike SlQvAssets, so a populated wrapper needs a
        /// QvAssetsByDepartment that was built elsewhere.
        /// </summary>
        public SlQvAssetsByDepartment(QvAssetsByDepartment qvAssetsByDepartment) : base(qvAssetsByDepartment)
        { }

        #endregion

        #region Operators

        public static implicit operator QvAssetsByDepartment(SlQvAssetsByDepartment slqvAssetsByDepartment) => slqvAssetsByDepartment?.Target;
        /// <summary>
        /// Returns null rather than an empty wrapper for a null row, and a fresh wrapper otherwise.
        /// </summary>
        public static implicit operator SlQvAssetsByDepartment(QvAssetsByDepartment qvAssetsByDepartment) => qvAssetsByDepartment != null ? new SlQvAssetsByDepartment(qvAssetsByDepartment) : null;

        #endregion
    }
}
