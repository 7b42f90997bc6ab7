/*
 * Maps one distribution row that ties an asset item to a stock item instance, a purchase order
 * item and an optional location section, and also stores the item's code and name. The asset item
 * and the instance information are held as id columns, each paired with an object built from its
 * id on first read. The class has no behaviour beyond its constructors and accessors.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// Where an asset item was distributed, as a stock item instance at a location.
    /// </summary>
    [Table("stockroom.AssetItemDistribution")]
    public class AssetItemDistribution : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        private AssetItem assetItem;
        [Column("AssetItemId")]
        private int assetItemId;
        [Column("ItemCode")]
        private string itemCode;
        [Column("ItemName")]
        private string itemName;
        [Column("LocationSectionId")]
        private int? locationSectionId;
        /// <summary>
        /// Marked VirtualColumn rather than Column, unlike the fields around it. The optional
        /// section has only this name and its id, with no navigation object.
        /// </summary>
        [VirtualColumn("LocationSectionName")]
        private string locationSectionName;
        /// <summary>
        /// A plain id with no navigation object.
        /// </summary>
        [Column("PurchaseOrderItemId")]
        private int purchaseOrderItemId;
        private StockItemInstanceInfo stockItemInstanceInfo;
        [Column("StockItemInstanceInfoId")]
        private int stockItemInstanceInfoId;

        #endregion

        #region Constructors

        public AssetItemDistribution()
        {
        }

        public AssetItemDistribution(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public AssetItem AssetItem
        {
            get
            {
                // Builds an unloaded AssetItem from the id on first read and caches it. Id 0
                // yields null.
                if (assetItem == null && assetItemId != 0)
                {
                    assetItem = new AssetItem(assetItemId);
                }

                return assetItem;
            }
            set
            {
                // A null value writes id 0. Setting AssetItemId alone leaves the cached object
                // unchanged, so change both through this setter.
                assetItemId = value?.Id ?? 0;
                assetItem = value;
            }
        }

        public int AssetItemId
        {
            get { return assetItemId; }
            set { assetItemId = value; }
        }

        public string ItemCode
        {
            get { return itemCode; }
            set { itemCode = value; }
        }

        public string ItemName
        {
            get { return itemName; }
            set { itemName = value; }
        }

        public int? LocationSectionId
        {
            get { return locationSectionId; }
            set { locationSectionId = value; }
        }

        public string LocationSectionName
        {
            get { return locationSectionName; }
            set { locationSectionName = value; }
        }

        public int PurchaseOrderItemId
        {
            get { return purchaseOrderItemId; }
            set { purchaseOrderItemId = value; }
        }

        public StockItemInstanceInfo StockItemInstanceInfo
        {
            get
            {
                // Same lazy pattern as AssetItem: the object is built only once, and only from a
                // non-zero id.
                if (stockItemInstanceInfo == null && stockItemInstanceInfoId != 0)
                {
                    stockItemInstanceInfo = new StockItemInstanceInfo(stockItemInstanceInfoId);
                }

                return stockItemInstanceInfo;
            }
            set
            {
                // A null value clears the id to 0, and the cache is replaced by the given object.
                stockItemInstanceInfoId = value?.Id ?? 0;
                stockItemInstanceInfo = value;
            }
        }

        public int StockItemInstanceInfoId
        {
            get { return stockItemInstanceInfoId; }
            set { stockItemInstanceInfoId = value; }
        }

        #endregion
    }
}
