/*
 * Models one row of ItemBundleItemSupplierItem, which ties a bundle to an optional item and an
 * optional supplier item. Each relation is held twice: as a stored id column and as a cached
 * object reference. The reference getters build an object from the id on first use. The reference
 * setters write the id and the reference together, so saving after assigning an object stores its
 * id.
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
    /// A supplier item that belongs to a bundle.
    /// </summary>
    [Table("ItemBundleItemSupplierItem")]
    public class ItemBundleItemSupplierItem : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        private Item item;
        private ItemBundle itemBundle;
        [Column("ItemBundleId")]
        private int itemBundleId;
        [Column("ItemId")]
        private int? itemId;
        /// <summary>
        /// Tagged VirtualColumn rather than Column and exposed only through a getter, so nothing in
        /// this class assigns it.
        /// </summary>
        [VirtualColumn("ItemName")]
        private string itemName;
        private SupplierItem supplierItem;
        [Column("SupplierItemId")]
        private int? supplierItemId;

        #endregion

        #region Constructors

        public ItemBundleItemSupplierItem()
        {
        }

        /// <summary>
        /// Sets only the key; every other field keeps its default until something else fills it.
        /// </summary>
        public ItemBundleItemSupplierItem(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public Item Item
        {
            get
            {
                // A null or zero id counts as no item. For example, itemId 7 gives new Item(7),
                // cached for later calls, and this getter makes no Load call.
                if (item == null && itemId.HasValue && itemId.Value != 0)
                {
                    item = new Item(itemId.Value);
                }

                return item;
            }
            set
            {
                // Assigning null clears the id to null. Setting ItemId directly leaves any cached
                // Item in place.
                itemId = value?.Id;
                item = value;
            }
        }

        public ItemBundle ItemBundle
        {
            get
            {
                if (itemBundle == null && itemBundleId != 0)
                {
                    itemBundle = new ItemBundle(itemBundleId);
                }

                return itemBundle;
            }
            set
            {
                // The bundle id is not nullable, so a null bundle is stored as 0, which the getter
                // reads as no bundle.
                itemBundleId = value?.Id ?? 0;
                itemBundle = value;
            }
        }

        public int ItemBundleId
        {
            get { return itemBundleId; }
            set { itemBundleId = value; }
        }

        public int? ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }

        public string ItemName => itemName;

        public SupplierItem SupplierItem
        {
            get
            {
                if (supplierItem == null && supplierItemId.HasValue && supplierItemId.Value != 0)
                {
                    supplierItem = new SupplierItem(supplierItemId.Value);
                }

                return supplierItem;
            }
            set
            {
                // Keeps supplierItemId and the cached reference in step, with the same null rule
                // as Item.
                supplierItemId = value?.Id;
                supplierItem = value;
            }
        }

        public int? SupplierItemId
        {
            get { return supplierItemId; }
            set { supplierItemId = value; }
        }

        #endregion
    }
}
