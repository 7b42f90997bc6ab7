/*
 * Holds one row of qvItemExportToCsv as a read-only item record. It combines item, category,
 * master category, maker, supplier, supplier item, ledger, tax, company and audit columns. Unlike
 * the fleet records, its fields use the standard Column attribute from
 * System.ComponentModel.DataAnnotations.Schema, and the table name has no schema prefix. Every
 * property only has a getter and there is no constructor, so values reach the fields only when
 * something writes them directly. Until then the two initialised flags make a new record read as
 * active and not deleted.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	using System;
	using System.ComponentModel.DataAnnotations.Schema;

	using VelneNix.Shared.BusinessLayer.Entities;
	using VelneNix.Shared.BusinessLayer.Entities.Metadata;

    [Table("qvItemExportToCsv")]
    public class QvItemExportToCsv : VolatileEntity
    {
        /// <summary>
        /// Column names do not always follow the field names: Item_Id, Item_Code, Item_Name and
        /// Item_Description carry underscores, and the flag columns drop the item prefix the fields
        /// use, so the attribute string is what names each column.
        /// </summary>
        [Column("Item_Id")]
        private int itemId;
        [Column("Item_Code")]
        private string itemCode;
        [Column("Item_Name")]
        private string itemName;
        [Column("Item_Description")]
        private string itemDescription;
        [Column("IsPurchasable")]
        private bool itemIsPurchasable;
        [Column("IsStockable")]
        private bool itemIsStockable;
        [Column("IsAsset")]
        private bool itemIsAsset;
        [Column("IsVehicle")]
        private bool itemIsVehicle;
        [Column("UseAssigneeLocation")]
        private bool itemUseAssigneeLocation;
        /// <summary>
        /// The field isDeleted is tagged IsDelete and read through the IsDelete property, so a
        /// rename of any of these three must be matched in the others. The explicit false restates
        /// the bool default.
        /// </summary>
        [Column("IsDelete")]
        private bool isDeleted = false;
        /// <summary>
        /// isActive starts as true, so a record whose IsActive column is never written still
        /// reports itself as active.
        /// </summary>
        [Column("IsActive")]
        private bool isActive = true;
        [Column("ItemCategoryName")]
        private string itemCategoryName;
        [Column("ItemCategoryCode")]
        private string itemCategoryCode;
        [Column("ItemMasterCategoryName")]
        private string itemMasterCategoryName;
        [Column("ItemMasterCategoryCode")]
        private string itemMasterCategoryCode;
        [Column("MakerName")]
        private string makerName;
        /// <summary>
        /// Supplier and supplier item ids are non-nullable ints, so a row with no supplier value
        /// reads as id 0. The supplier item price below is nullable, so a missing price reads as
        /// null instead.
        /// </summary>
        [Column("SupplierId")]
        private int supplierId;
        [Column("SupplierCode")]
        private string supplierCode;
        [Column("SupplierName")]
        private string supplierName;
        [Column("SupplierItemId")]
        private int supplierItemId;
        [Column("SupplierItemCode")]
        private string supplierItemCode;
        [Column("SupplierItemDescription")]
        private string supplierItemDescription;
        [Column("SupplierItemPrice")]
        private decimal? supplierItemPrice;
        [Column("SupplierItemHasIdentifier")]
        private bool supplierItemHasIdentifier;
        [Column("SupplierItemUnitOfMeasure")]
        private string supplierItemUnitOfMeasure;
        /// <summary>
        /// Distribution size is a plain int, so an unwritten size reads as 0.
        /// </summary>
        [Column("SupplierItemDistributionSize")]
        private int supplierItemDistributionSize;
        [Column("SupplierItemIsActive")]
        private bool supplierItemIsActive;
        [Column("SupplierItemIsDeleted")]
        private bool supplierItemIsDeleted;
        [Column("CreatedBy")]
        private int createdBy;
        /// <summary>
        /// The field is spelled modifedBy while its column and its public property are ModifiedBy.
        /// Code outside the class only meets the property and attribute spelling.
        /// </summary>
        [Column("ModifiedBy")]
        private int modifedBy;
        /// <summary>
        /// Creation and modification times are nullable, so a row without a timestamp reads as
        /// null. The user ids above are non-nullable ints and read as 0 when unset.
        /// </summary>
        [Column("CreatedOn")]
        private DateTime? createdOn;
        [Column("ModifiedOn")]
        private DateTime? modifiedOn;
        [Column("ModifiedByName")]
        private string modifiedByName;
        [Column("CreatedByName")]
        private string createdByName;
        /// <summary>
        /// The field glCode maps to the column GLCode, and the property of the same capitalised
        /// name returns it.
        /// </summary>
        [Column("GLCode")]
        private string glCode;
        [Column("GLDescription")]
        private string glDescription;
        [Column("TaxCode")]
        private string taxCode;
        [Column("CompanyCode")]
        private string companyCode;

        public int ItemId { get { return this.itemId; } }
        public string ItemCode { get { return this.itemCode; } }
        public string ItemName { get { return this.itemName; } }
        public string ItemDescription { get { return this.itemDescription; } }
        public bool ItemIsPurchasable { get { return this.itemIsPurchasable; } }
        public bool ItemIsStockable { get { return this.itemIsStockable; } }
        public bool ItemIsAsset { get { return this.itemIsAsset; } }
        public bool ItemIsVehicle { get { return this.itemIsVehicle; } }
        public bool ItemUseAssigneeLocation { get { return this.itemUseAssigneeLocation; } }
        public bool IsDelete { get { return this.isDeleted; } }
        public bool IsActive { get { return this.isActive; } }
        public string ItemCategoryName { get { return this.itemCategoryName; } }
        public string ItemCategoryCode { get { return this.itemCategoryCode; } }
        public string ItemMasterCategoryName { get { return this.itemMasterCategoryName; } }
        public string ItemMasterCategoryCode { get { return this.itemMasterCategoryCode; } }
        public string MakerName { get { return this.makerName; } }
        public int SupplierId { get { return this.supplierId; } }
        public string SupplierCode { get { return this.supplierCode; } }
        public string SupplierName { get { return this.supplierName; } }
        public int SupplierItemId { get { return this.supplierItemId; } }
        public string SupplierItemCode { get { return this.supplierItemCode; } }
        public string SupplierItemDescription { get { return this.supplierItemDescription; } }
        public decimal? SupplierItemPrice { get { return this.supplierItemPrice; } }
        public bool SupplierItemHasIdentifier { get { return this.supplierItemHasIdentifier; } }
        public string SupplierItemUnitOfMeasure { get { return this.supplierItemUnitOfMeasure; } }
        public int SupplierItemDistributionSize { get { return this.supplierItemDistributionSize; } }
        public bool SupplierItemIsActive { get { return this.supplierItemIsActive; } }
        public bool SupplierItemIsDeleted { get { return this.supplierItemIsDeleted; } }
        /// <summary>
        /// The properties list the ledger and tax getters before the audit getters, unlike the
        /// field order. Order does not affect reading, since each getter names its own field.
        /// </summary>
        public string GLCode { get { return this.glCode; } }
        public string GLDescription { get { return this.glDescription; } }
        public string TaxCode { get { return this.taxCode; } }
        public int CreatedBy { get { return this.createdBy; } }
        public int ModifiedBy { get { return this.modifedBy; } }
        public DateTime? CreatedOn { get { return this.createdOn; } }
        public DateTime? ModifiedOn { get { return this.modifiedOn; } }
        public string ModifiedByName { get { return this.modifiedByName; } }
        public string CreatedByName { get { return this.createdByName; } }
        /// <summary>
        /// CompanyCode is declared last among both the fields and the properties and is returned as
        /// the stored string.
        /// </summary>
        public string CompanyCode { get { return this.companyCode; } }
    }
}
