/*
 * Exposes one row of the shared supplier item price audit-trail export as read-only properties. It
 * combines item, category, maker, supplier, currency, supplier-item price and creation data in one
 * flat record. Each private field is mapped with the standard Column attribute, and each getter
 * returns its field unchanged, except SageImported, which compares the stored int to 1, and
 * RemoveDetailsPerSupplier, which is always empty. Nothing in the class assigns the fields apart
 * from their initializers.
 */
using VelneNix.Shared.BusinessLayer.Entities;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The table name is schema-qualified: the "shared" schema, object
    /// qvSupplierItemPriceAuditTrailExport.
    /// </summary>
    [Table("shared.qvSupplierItemPriceAuditTrailExport")]
    public class QvSupplierItemPriceAuditTrailExport : VolatileEntity
    {
        #region Fields        
        /// <summary>
        /// Column names differ from field names, for example Item_ID maps to id and Supp_Currency
        /// maps to supplierCurrencyCode. Renaming a source column means editing the attribute
        /// string.
        /// </summary>
        [Column("Item_ID")]
        private int id;

        [Column("Item_Name")]
        private string name;

        [Column("Item_Description")]
        private string description;

        [Column("IsActive")]
        private bool isActive = true;

        [Column("IsDelete")]
        private bool isDeleted = false;

        [Column("sageimported")]
        private int sageImported;

        /// <summary>
        /// The item-type flags start from initializers: useAssigneeLocation, isAsset and isVehicle
        /// start false, while isStockable and isPurchasable start true. A row differs only where a
        /// stored value replaces them.
        /// </summary>
        [Column("UseAssigneeLocation")]
        private bool useAssigneeLocation = false;

        [Column("IsAsset")]
        private bool isAsset = false;

        [Column("IsStockable")]
        private bool isStockable = true;

        [Column("IsPurchasable")]
        private bool isPurchasable = true;

        [Column("IsVehicle")]
        private bool isVehicle = false;

        [Column("MakerId")]
        private int? makerId;

        [Column("GLDescription")]
        private string generalLedgerDescription;

        [Column("ItemCategoryName")]
        private string categoryName;

        [Column("ItemCategoryCode")]
        private string categoryCode;

        [Column("ItemMasterCategoryName")]
        private string masterCategoryName;

        [Column("ItemMasterCategoryCode")]
        private string masterCategoryCode;

        [Column("CategoryId")]
        private int? categoryId;

        [Column("MakerName")]
        private string makerName;        

        [Column("GLCodeName")]
        private string glCodeName;

        [Column("SupplierName")]
        private string supplierName;

        [Column("SupplierDefaultCode")]
        private string supplierDefaultCode;

        [Column("Supplier_Address")]
        private string supplierAddress;

        [Column("Supplier_Phone")]
        private string supplierPhone;

        [Column("Supplier_Email")]
        private string supplierEmail;

        [Column("Supplier_Fax")]
        private string supplierFax;

        [Column("Supplier_Contact_Name")]
        private string supplierContactName;

        [Column("Supplier_Contact_Email")]
        private string supplierContactEmail;

        /// <summary>
        /// The currency reference is a nullable int exposed as SupplierCurrencyCode. The currency
        /// name, symbol and three-letter code come from separate string columns.
        /// </summary>
        [Column("Supp_Currency")]
        private int? supplierCurrencyCode;

        [Column("Supplier_Contact_Phone")]
        private string supplierContactPhone;

        [Column("Supplier_Comment")]
        private string supplierComment;

        [Column("Currency_Name")]
        private string currencyName;

        [Column("CurrencyThreeLetterCode")]
        private string currencyThreeLetterCode;

        [Column("Currency_Symbol")]
        private string currencySymbol;

        [Column("SupplierItemCode")]
        private string supplierItemCode;

        [Column("SupplierItemDescription")]
        private string supplierItemDescription;

        [Column("TaxCode")]
        private string taxCode;

        /// <summary>
        /// The price is a decimal and is returned unchanged, with no rounding or conversion between
        /// currencies.
        /// </summary>
        [Column("SupplierItemPrice")]
        private decimal supplierItemPrice;

        [Column("SupplierItemUnitOfMeasure")]
        private string supplierItemUOM;

        [Column("SupplierItemDistributionSize")]
        private int? supplierItemDistributionSize;

        [Column("CompanyCode")]
        private string companyCode;

        [Column("CreatedByName")]
        private string createdByName;

        /// <summary>
        /// createdOn is a non-nullable DateTime. The record carries creation data only, with no
        /// modified date or modifier.
        /// </summary>
        [Column("CreatedOn")]
        private DateTime createdOn;

        #endregion

        #region Properties

        /// <summary>
        /// All properties are get-only, so a row cannot be changed through this type.
        /// </summary>
        public int Id
        {
            get { return id; }
        }

        public string Name
        {
            get { return name; }
        }

        public string Description
        {
            get { return description; }
        }

        public bool IsActive
        {
            get { return isActive; }
        }

        public bool IsDeleted
        {
            get { return isDeleted; }
        }

        /// <summary>
        /// Only the exact value 1 counts as imported: 0 gives false, 1 gives true, 2 gives false.
        /// QvSupplierExport instead treats any nonzero value as true.
        /// </summary>
        public bool SageImported
        {
            get { return sageImported == 1; }
        }

        public bool UseAssigneeLocation
        {
            get { return useAssigneeLocation; }
        }

        public int? MakerId
        {
            get { return makerId; }
        }

        public int? CategoryId
        {
            get { return categoryId; }
        }

        public string GeneralLedgerDescription
        {
            get { return generalLedgerDescription; }
        }

        public string CategoryName
        {
            get { return categoryName; }
        }

        public string CategoryCode
        {
            get { return categoryCode; }
        }

        public string MasterCategoryName
        {
            get { return masterCategoryName; }
        }

        public string MasterCategoryCode
        {
            get { return masterCategoryCode; }
        }

        public string MakerName
        {
            get { return makerName; }
        }
        public string GLCodeName
        {
            get { return glCodeName; }
        }

        public string SupplierName
        {
            get { return supplierName; }
        }

        public string SupplierDefaultCode
        {
            get { return supplierDefaultCode; }
        }

        /// <summary>
        /// Returns the raw address text. Here there is no 0x07 removal and no CustomAddress
        /// parsing, unlike QvSupplierExport.
        /// </summary>
        public string SupplierAddress
        {
            get { return supplierAddress; }
        }

        public string SupplierPhone
        {
            get { return supplierPhone; }
        }

        public string SupplierEmail
        {
            get { return supplierEmail; }
        }

        public string SupplierFax
        {
            get { return supplierFax; }
        }

        public string SupplierContactName
        {
            get { return supplierContactName; }
        }

        public string SupplierContactEmail
        {
            get { return supplierContactEmail; }
        }

        public string SupplierContactPhone
        {
            get { return supplierContactPhone; }
        }

        public string SupplierComment
        {
            get { return supplierComment; }
        }

        public int? SupplierCurrencyCode
        {
            get { return supplierCurrencyCode; }
        }

        public string CurrencySymbol
        {
            get { return currencySymbol; }
        }

        public string CurrencyThreeLetterCode
        {
            get { return currencyThreeLetterCode; }
        }

        public string CurrencyName
        {
            get { return currencyName; }
        }

        public string SupplierItemCode
        {
            get { return supplierItemCode; }
        }

        public string SupplierItemDescription
        {
            get { return supplierItemDescription; }
        }

        public string TaxCode
        {
            get { return taxCode; }
        }

        /// <summary>
        /// Returns the stored decimal price unchanged; any formatting with CurrencySymbol or
        /// CurrencyThreeLetterCode happens outside this class.
        /// </summary>
        public decimal SupplierItemPrice
        {
            get { return supplierItemPrice; }
        }

        public string SupplierItemUOM
        {
            get { return supplierItemUOM; }
        }

        public int? SupplierItemDistributionSize
        {
            get { return supplierItemDistributionSize; }
        }

        public bool IsPurchasable
        {
            get { return isPurchasable; }
        }

        public bool IsStockable
        {
            get { return isStockable; }
        }

        public bool IsAsset
        {
            get { return isAsset; }
        }

        public bool IsVehicle
        {
            get { return isVehicle; }
        }

        /// <summary>
        /// Always returns string.Empty, whatever the row holds. No field backs this property.
        /// </summary>
        public string RemoveDetailsPerSupplier
        {
            get
            {
                return String.Empty;
            }
        }

        public string CompanyCode
        {
            get { return companyCode; }
        }

        public string CreatedByName
        {
            get { return createdByName; }
        }

        public DateTime CreatedOn
        {
            get { return createdOn; }
        }

        #endregion
    }
}
