/*
 * Wraps a QvAssetsByUser query row and forwards each property to Target, so assets tied to a user
 * can be read from the service layer. Only LocationName and LocationAddress can be set, and
 * setting them changes the wrapped row. The pair of implicit operators converts in both directions
 * and turns null into null instead of an empty wrapper.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Base;
using System;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvAssetsByUser : SlObject<QvAssetsByUser>
    {
        #region Properties

        public string ItemName => Target.ItemName;
        public string LocationName { get => Target.LocationName; set => Target.LocationName = value; }
        public string LocationAddress { get => Target.LocationAddress; set => Target.LocationAddress = value; }
        public string LocationSectionName => Target.LocationSectionName;      
        /// <summary>
        /// This single UserFullName takes the place of the OwnerUserFullName and UsageUserFullName
        /// pair that SlQvAssets exposes.
        /// </summary>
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

        #endregion

        #region Constructors

        public SlQvAssetsByUser()
        { }

        public SlQvAssetsByUser(QvAssetsByUser qvAssetsByUser) : base(qvAssetsByUser)
        { }

        #endregion

        #region Operators

        /// <summary>
        /// The ?. operator makes a null wrapper convert to a null QvAssetsByUser instead of
        /// throwing.
        /// </summary>
        public static implicit operator QvAssetsByUser(SlQvAssetsByUser slqvAssetsByUser) => slqvAssetsByUser?.Target;
        public static implicit operator SlQvAssetsByUser(QvAssetsByUser qvAssetsByUser) => qvAssetsByUser != null ? new SlQvAssetsByUser(qvAssetsByUser) : null;

        #endregion
    }
}
