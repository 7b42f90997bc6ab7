using System;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects {

    /// <summary>Class which represents the QueryObject 'QvItemExport'.<para></para></summary>
    [Table("qvItemExport")]
    public class QvItemExport : VolatileEntity {

        /// <summary>
        /// The private filter name constants are not read by any member shown in this class.
        /// </summary>
        private const string BY_NAME_FILTER = "ByName";
        private const string FILTER_NAME = "Name";

        private const string FILTER_SUPPLIER_ID = "SupplierId";

        private const string BY_CODE_FILTER = "ByCode";
        private const string FILTER_CODE = "Code";

        /// <summary>
        /// Every property here has only a getter, and nothing in this class assigns these fields
        /// outside their initialisers. The string in each Column attribute, not the field name,
        /// names the source column. Renaming a field leaves the mapping intact, but changing the
        /// string does not.
        /// </summary>
        [Column("Item_ID")]
        private int id;

        /// <summary>
        /// Starts true, as do isStockable and isPurchasable. isDeleted, useAssigneeLocation,
        /// isAsset and isVehicle start false. An instance reports these values for any column it is
        /// never given.
        /// </summary>
        [Column("IsActive")]
        private bool isActive = true;

        [Column("IsDelete")]
        private bool isDeleted = false;

        [Column("Item_Name")]
        private string name;

        [Column("Item_Description")]
        private string description;

        /// <summary>
        /// Held as an int rather than a bool. SageImported reduces it to a flag.
        /// </summary>
        [Column("sageimported")]
        private int sageImported;

        [Column("UseAssigneeLocation")]
        private bool useAssigneeLocation = false;

        [Column("GLDescription")]
        private string generalLedgerDescription;

        /// <summary>
        /// Nullable, as is categoryId, so callers must check HasValue. The plain int CreatedBy and
        /// ModifiedBy read 0 when never set.
        /// </summary>
        [Column("MakerId")]
        private Nullable<int> makerId;
        
        [Column("ItemCategoryName")]
        private string categoryName;

        [Column("ItemCategoryCode")]
        private string categoryCode;

        [Column("ItemMasterCategoryName")]
        private string masterCategoryName;

        [Column("ItemMasterCategoryCode")]
        private string masterCategoryCode;

        [Column("CategoryId")]
        private Nullable<int> categoryId;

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
        /// Column Supp_Currency holds a nullable integer. It is separate from the string
        /// CurrencyThreeLetterCode and CurrencySymbol, so one cannot stand in for the other.
        /// </summary>
        [Column("Supp_Currency")]
        private Nullable<int> supplierCurrencyCode;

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

        /// <summary>
        /// An unset price reads 0, never null, because decimal is not nullable here.
        /// </summary>
        [Column("SupplierItemPrice")]
        private decimal supplierItemPrice;

        [Column("SupplierItemUnitOfMeasure")]
        private string supplierItemUOM;

        /// <summary>
        /// Nullable, so a null distribution size and a size of 0 stay distinct.
        /// </summary>
        [Column("SupplierItemDistributionSize")]
        private Nullable<int> supplierItemDistributionSize;

        [Column("IsAsset")]
        private bool isAsset = false;

        [Column("IsStockable")]
        private bool isStockable = true;

        [Column("IsPurchasable")]
        private bool isPurchasable = true;

        [Column("IsVehicle")]
        private bool isVehicle = false;

        [Column("TaxCode")]
        private string taxCode;

        [Column("CompanyCode")]
        private string companyCode;

        /// <summary>
        /// Defaults to 0, so a creator id of 0 cannot be told apart from one never set.
        /// </summary>
        [Column("CreatedBy")]
        private int createdBy;

        /// <summary>
        /// Both timestamps are nullable while their user ids are not. When never set, the dates
        /// read null and the ids read 0.
        /// </summary>
        [Column("CreatedOn")]
        private Nullable<DateTime> createdOn;

        [Column("ModifiedBy")]
        private int modifiedBy;

        [Column("ModifiedOn")]
        private Nullable<DateTime> modifiedOn;

        [Column("ModifiedByName")]
        private string modifiedByName;

        [Column("CreatedByName")]
        private string createdByName;

        #region StatusItemCustomAttributes

        /// <summary>
        /// The ten export attributes are the only fields in this class marked VirtualColumn instead
        /// of Column. A further ExpAtt field should carry the same attribute so it is handled like
        /// these.
        /// </summary>
        [VirtualColumn("ExpAtt1")]
        private string expAttribute1;

        [VirtualColumn("ExpAtt2")]
        private string expAttribute2;

        [VirtualColumn("ExpAtt3")]
        private string expAttribute3;

        [VirtualColumn("ExpAtt4")]
        private string expAttribute4;

        [VirtualColumn("ExpAtt5")]
        private string expAttribute5;

        [VirtualColumn("ExpAtt6")]
        private string expAttribute6;

        [VirtualColumn("ExpAtt7")]
        private string expAttribute7;

        [VirtualColumn("ExpAtt8")]
        private string expAttribute8;

        [VirtualColumn("ExpAtt9")]
        private string expAttribute9;

        [VirtualColumn("ExpAtt10")]
        private string expAttribute10;

        #endregion

        #region Properties

        /// <summary>Property that represents the column Id in the database.<para></para></summary>
        public int Id {
            // Reads column Item_ID.
            get { return id; }
        }

        /// <summary>Property that represents the column Name in the database.<para></para></summary>
        public string Name {
            get { return name; }
        }

        /// <summary>Property that represents the column Description in the database.<para></para></summary>
        public string Description {
            get { return description; }
        }

        /// <summary>Property that represents the column IsActive in the database.<para></para></summary>
        public bool IsActive {
            get { return isActive; }
        }

        /// <summary>Property that represents the column IsDeleted in the database.<para></para></summary>
        public bool IsDeleted {
            // Reads column IsDelete.
            get { return isDeleted; }
        }

        /// <summary>Property that represents the column SageImported in the database.<para></para></summary>
        public bool SageImported {
            // Only exactly 1 counts as imported. A stored 1 gives true, while 0, 2 or -1 all give
            // false.
            get { return sageImported == 1; }
        }

        /// <summary>Property that represents the column UseAssigneeLocation in the database.<para></para></summary>
        public bool UseAssigneeLocation {
            get { return useAssigneeLocation; }
        }

        /// <summary>Property that represents the column MakerId in the database.<para></para></summary>
        public Nullable<int> MakerId {
            get { return makerId; }
        }

        /// <summary>Property that represents the column CategoryId in the database.<para></para></summary>
        public Nullable<int> CategoryId {
            get { return categoryId; }
        }

        /// <summary>
        /// Property that represents the column GLDescription in the database.
        /// </summary>
        public string GeneralLedgerDescription {
            get { return generalLedgerDescription; }
        }

        /// <summary>Property that represents the column CategoryName in the database.<para></para></summary>
        public string CategoryName {
            get { return categoryName; }
        }

        /// <summary>Property that represents the column CategoryCode in the database.<para></para></summary>
        public string CategoryCode {
            get { return categoryCode; }
        }

        /// <summary>Property that represents the column MasterCategoryName in the database.<para></para></summary>
        public string MasterCategoryName {
            get { return masterCategoryName; }
        }

        /// <summary>Property that represents the column MasterCategoryCode in the database.<para></para></summary>
        public string MasterCategoryCode {
            get { return masterCategoryCode; }
        }

        /// <summary>Property that represents the column MakerName in the database.<para></para></summary>
        public string MakerName {
            get { return makerName; }
        }

        /// <summary>Property that represents the column GLCodeName in the database.<para></para></summary>
        public string GLCodeName {
            get { return glCodeName; }
        }

        /// <summary>Property that represents the column SupplierName in the database.<para></para></summary>
        public string SupplierName {
            get { return supplierName; }
        }

        /// <summary>Property that represents the column SupplierDefaultCode in the database.<para></para></summary>
        public string SupplierDefaultCode {
            get { return supplierDefaultCode; }
        }

        /// <summary>
        /// From here to CurrencyName, property names differ from their columns. For example,
        /// SupplierAddress reads Supplier_Address, SupplierCurrencyCode reads Supp_Currency and
        /// CurrencySymbol reads Currency_Symbol.
        /// </summary>
        public string SupplierAddress {
            get { return supplierAddress; }
        }

        public string SupplierPhone {
            get { return supplierPhone; }
        }

        public string SupplierEmail {
            get { return supplierEmail; }
        }

        public string SupplierFax {
            get { return supplierFax; }
        }

        public string SupplierContactName {
            get { return supplierContactName; }
        }

        public string SupplierContactEmail {
            get { return supplierContactEmail; }
        }

        public string SupplierContactPhone {
            get { return supplierContactPhone; }
        }

        public string SupplierComment {
            get { return supplierComment; }
        }

        public Nullable<int> SupplierCurrencyCode {
            get { return supplierCurrencyCode; }
        }

        public string CurrencySymbol {
            get { return currencySymbol; }
        }

        public string CurrencyThreeLetterCode {
            get { return currencyThreeLetterCode; }
        }

        public string CurrencyName {
            get { return currencyName; }
        }

        /// <summary>Property that represents the column SupplierItemCode in the database.<para></para></summary>
        public string SupplierItemCode {
            get { return supplierItemCode; }
        }

        /// <summary>Property that represents the column SupplierItemDescription in the database.<para></para></summary>
        public string SupplierItemDescription {
            get { return supplierItemDescription; }
        }

        /// <summary>Property that represents the column TaxCode in the database.<para></para></summary>
        public string TaxCode
        {
            get { return taxCode; }
        }

        /// <summary>Property that represents the column SupplierItemPrice in the database.<para></para></summary>
        public decimal SupplierItemPrice {
            get { return supplierItemPrice; }
        }

        /// <summary>Property that represents the column SupplierItemUOM in the database.<para></para></summary>
        public string SupplierItemUOM {
            // Reads column SupplierItemUnitOfMeasure.
            get { return supplierItemUOM; }
        }

        /// <summary>Property that represents the column SupplierItemDistributionSize in the database.<para></para></summary>
        public Nullable<int> SupplierItemDistributionSize {
            // Reads column SupplierItemDistributionSize. Null and 0 are different results.
            get { return supplierItemDistributionSize; }
        }

        /// <summary>Property that represents the column IsPurchasable in the database.<para></para></summary>
        public bool IsPurchasable {
            get { return isPurchasable; }
        }

        /// <summary>Property that represents the column IsStockable in the database.<para></para></summary>
        public bool IsStockable {
            get { return isStockable; }
        }

        /// <summary>Property that represents the column IsAsset in the database.<para></para></summary>
        public bool IsAsset {
            get { return isAsset; }
        }

        /// <summary>Property that represents the column IsVehicle in the database.<para></para></summary>
        public bool IsVehicle {
            get { return isVehicle; }
        }

        /// <summary>
        /// No field or column backs this. It always returns an empty string, whatever the row
        /// holds.
        /// </summary>
        public string RemoveDetailsPerSupplier {
            get { return string.Empty; }
        }

        /// <summary>Property that represents the column CompanyCode in the database.<para></para></summary>
        public string CompanyCode {
            get { return companyCode; }
        }

        /// <summary>Property that represents the column CreatedBy in the database.<para></para></summary>
        public int CreatedBy {
            get { return createdBy; }
        }

        /// <summary>Property that represents the column ModifiedBy in the database.<para></para></summary>
        public int ModifiedBy {
            get { return modifiedBy; }
        }

        /// <summary>Property that represents the column CreatedOn in the database.<para></para></summary>
        public Nullable<DateTime> CreatedOn {
            get { return createdOn; }
        }

        /// <summary>Property that represents the column ModifiedOn in the database.<para></para></summary>
        public Nullable<DateTime> ModifiedOn {
            get { return modifiedOn; }
        }

        /// <summary>Property that represents the column ModifiedByName in the database.<para></para></summary>
        public string ModifiedByName {
            get { return modifiedByName; }
        }

        /// <summary>Property that represents the column CreatedByName in the database.<para></para></summary>
        public string CreatedByName {
            get { return createdByName; }
        }

        /// <summary>Property that represents the column ExpAtt1 in the database.<para></para></summary>
        public string ExpAttribute1 {
            get { return expAttribute1; }
        }

        /// <summary>Property that represents the column ExpAtt2 in the database.<para></para></summary>
        public string ExpAttribute2 {
            get { return expAttribute2; }
        }

        /// <summary>Property that represents the column ExpAtt3 in the database.<para></para></summary>
        public string ExpAttribute3 {
            get { return expAttribute3; }
        }

        /// <summary>Property that represents the column ExpAtt4 in the database.<para></para></summary>
        public string ExpAttribute4 {
            get { return expAttribute4; }
        }

        /// <summary>Property that represents the column ExpAtt5 in the database.<para></para></summary>
        public string ExpAttribute5 {
            get { return expAttribute5; }
        }

        /// <summary>Property that represents the column ExpAtt6 in the database.<para></para></summary>
        public string ExpAttribute6 {
            get { return expAttribute6; }
        }

        /// <summary>Property that represents the column ExpAtt7 in the database.<para></para></summary>
        public string ExpAttribute7 {
            get { return expAttribute7; }
        }

        /// <summary>Property that represents the column ExpAtt8 in the database.<para></para></summary>
        public string ExpAttribute8 {
            get { return expAttribute8; }
        }

        /// <summary>Property that represents the column ExpAtt9 in the database.<para></para></summary>
        public string ExpAttribute9 {
            get { return expAttribute9; }
        }

        /// <summary>Property that represents the column ExpAtt10 in the database.<para></para></summary>
        public string ExpAttribute10 {
            get { return expAttribute10; }
        }

        #endregion
    }
}
