/*
 * Holds one row of the stockroom view named in the Table attribute: item, location, account and
 * category names, several stock quantities, and the item, stock item, account and location ids.
 * Every private field carries a VirtualColumn attribute naming its source column, and each public
 * property is a plain get/set wrapper over one field. No property computes, validates or links
 * values, so the class only carries data between the mapping layer and its callers.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects {

    /// <summary>
    /// Class which represents the QueryObject 'QvItemsByLocationAndInventoryItemTag'.
    /// </summary>
    [Table("stockroom.qvItemsByLocationAndInventoryItemTag")]
    public class QvItemsByLocationAndInventoryItemTag : VolatileEntity {

        #region Attributes

        /// <summary>
        /// The attribute string, not the field name, gives the column name, so the two can differ,
        /// as Item_Name and itemName do here.
        /// </summary>
        [VirtualColumn("Item_Name")]
        private string itemName;

        [VirtualColumn("ItemMake")]
        private string itemMake;

        [VirtualColumn("LocationName")]
        private string locationName;

        [VirtualColumn("ItemAccountName")]
        private string itemAccountName;

        [VirtualColumn("CategoryName")]
        private string categoryName;

        [VirtualColumn("Item_Description")]
        private string description;

        /// <summary>
        /// The four decimal quantities below are separate values; nothing here derives
        /// AvailableQuantity from TotalQuantity and BookedQuantity.
        /// </summary>
        [VirtualColumn("TotalQuantity")]
        private decimal totalQuantity;

        [VirtualColumn("BookedQuantity")]
        private decimal bookedQuantity;

        [VirtualColumn("AvailableQuantity")]
        private decimal availableQuantity;

        [VirtualColumn("RequestedByBaseUOMQuantity")]
        private decimal requestedByBaseUOMQuantity;

        [VirtualColumn("RequestedFromBaseUOMQuantity")]
        private decimal requestedFromBaseUOMQuantity;

        /// <summary>
        /// Nullable, so a row with no delivery location keeps null rather than 0.
        /// </summary>
        [VirtualColumn("DeliveryLocation_ID")]
        private Nullable<int> locationId;

        /// <summary>
        /// The ids below are plain ints and read 0 until assigned, except the nullable account id.
        /// </summary>
        [VirtualColumn("StockItemId")]
        private int stockItemId;

        [VirtualColumn("Item_ID")]
        private int itemId;

        [VirtualColumn("ItemAccountId")]
        private Nullable<int> itemAccountId;

        /// <summary>
        /// Both flags read false until assigned.
        /// </summary>
        [VirtualColumn("IsIdentifierRequired")]
        private bool isIdentifierRequired;

        [VirtualColumn("IsStorageLocation")]
        private bool isStorageLocation;

        #endregion

        #region Properties

        /// <summary>
        /// Setters take any value, null included, and overwrite what was loaded without checks.
        /// </summary>
        public string ItemName {
            get { return itemName; }
            set { itemName = value; }
        }

        public string ItemMake {
            get { return itemMake; }
            set { itemMake = value; }
        }

        public string LocationName {
            get { return locationName; }
            set { locationName = value; }
        }

        public string ItemAccountName {
            get { return itemAccountName; }
            set { itemAccountName = value; }
        }

        public string CategoryName {
            get { return categoryName; }
            set { categoryName = value; }
        }

        public string Description {
            get { return description; }
            set { description = value; }
        }

        public decimal TotalQuantity {
            get { return totalQuantity; }
            set { totalQuantity = value; }
        }

        public decimal BookedQuantity {
            get { return bookedQuantity; }
            set { bookedQuantity = value; }
        }

        /// <summary>
        /// Setting this does not change TotalQuantity or BookedQuantity, so callers must keep the
        /// three consistent themselves.
        /// </summary>
        public decimal AvailableQuantity {
            get { return availableQuantity; }
            set { availableQuantity = value; }
        }
        
        public decimal RequestedByBaseUOMQuantity {
            get { return requestedByBaseUOMQuantity; }
            set { requestedByBaseUOMQuantity = value; }
        }

        public decimal RequestedFromBaseUOMQuantity {
            get { return requestedFromBaseUOMQuantity; }
            set { requestedFromBaseUOMQuantity = value; }
        }

        /// <summary>
        /// Exposes the nullable delivery location id, so callers must handle null.
        /// </summary>
        public Nullable<int> LocationId {
            get { return locationId; }
            set { locationId = value; }
        }

        public int StockItemId {
            get { return stockItemId; }
            set { stockItemId = value; }
        }

        public int ItemId {
            get { return itemId; }
            set { itemId = value; }
        }

        public Nullable<int> ItemAccountId {
            get { return itemAccountId; }
            set { itemAccountId = value; }
        }

        public bool IsIdentifierRequired {
            get { return isIdentifierRequired; }
            set { isIdentifierRequired = value; }
        }

        /// <summary>
        /// The last wrapper, for the IsStorageLocation flag.
        /// </summary>
        public bool IsStorageLocation {
            get { return isStorageLocation; }
            set { isStorageLocation = value; }
        }

        #endregion
    }
}
