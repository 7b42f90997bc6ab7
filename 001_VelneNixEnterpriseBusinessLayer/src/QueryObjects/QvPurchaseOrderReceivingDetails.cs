/*
 * Read-only row type bound to qvPurchaseOrderReceivingDetails. Each instance carries one receiving
 * action together with its order, requisition, currency, supplier, department, company, delivery,
 * line item, charge and authorization values. Values sit in private fields tagged with
 * VirtualColumn and are exposed through getter-only properties. No member assigns them, so each
 * keeps its type default until it is filled from outside the class. Unlike the invoice query
 * types, column names here are string literals, so a property name can differ from its column, as
 * OrderNumber does from Po_No. ActionDateToString is the only computed member: it turns the stored
 * action date into a formatted local-time string.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvPurchaseOrderReceivingDetails")]
    public class QvPurchaseOrderReceivingDetails : VolatileEntity
    {
        #region Properties
        /// <summary>
        /// Column names here are plain strings, not nameof. Renaming a property or field leaves the
        /// bound column unchanged, and the compiler does not catch a misspelled column string.
        /// </summary>
        [VirtualColumn("ActionDate")]
        private DateTime actionDate;
        public DateTime ActionDate
        {
            get { return actionDate; }
        }
        /// <summary>
        /// Computed on every read. actionDate is treated as UTC, converted to the default time zone
        /// from PcStaticProxy, then formatted with the configured CsvTableDateFormat. For example,
        /// a stored 14:00 in a zone at UTC+2 becomes 16:00 before formatting.
        /// TimeZoneInfo.ConvertTimeFromUtc throws an ArgumentException when the value's Kind is
        /// Local, and it treats an Unspecified Kind as UTC.
        /// </summary>
        public string ActionDateToString
        {
            get { return TimeZoneInfo.ConvertTimeFromUtc(actionDate, Shared.PcStaticProxy.DefaultTimeZone).ToString(VelneNix.Shared.BusinessLayer.ConfigurationManagement.ShConfigurationManager.Instance.Formatting.CsvTableDateFormat); }
        }
        [VirtualColumn("ReceivingNumber")]
        private string receivingNumber;
        public string ReceivingNumber
        {
            get { return receivingNumber; }
        }
        [VirtualColumn("ReturnNumber")]
        private string returnNumber;
        public string ReturnNumber
        {
            get { return returnNumber; }
        }
        /// <summary>
        /// ActionType and Status are typed with PurchaseOrderReceiving.ActionTypeEnum and
        /// PurchaseRequestOrder.PurchaseOrderStatus rather than plain numbers or strings. This
        /// class therefore depends on those types from the Objects namespace, and changing them
        /// changes what these columns are read into.
        /// </summary>
        [VirtualColumn("ActionType")]
        private PurchaseOrderReceiving.ActionTypeEnum actionType;
        public PurchaseOrderReceiving.ActionTypeEnum ActionType
        {
            get { return actionType; }
        }
        [VirtualColumn("Comment")]
        private string comment;
        public string Comment
        {
            get { return comment; }
        }
        [VirtualColumn("CreatedByName")]
        private string createdByName;
        public string CreatedByName
        {
            get { return createdByName; }
        }
        /// <summary>
        /// ReceivedQty, ItemQuantity and ItemQuantityReceived are three separate columns. No member
        /// relates or checks them against one another, so any comparison is left to the caller.
        /// </summary>
        [VirtualColumn("ReceivedQty")]
        private decimal receivedQty;
        public decimal ReceivedQty
        {
            get { return receivedQty; }
        }
        [VirtualColumn("UOM")]
        private string uom;
        public string UOM
        {
            get { return uom; }
        }
        [VirtualColumn("Purchase_Request_Order_ID")]
        private int purchaseRequestOrderId;
        public int PurchaseRequestOrderId
        {
            get { return purchaseRequestOrderId; }
        }
        [VirtualColumn("Po_No")]
        private string orderNumber;
        public string OrderNumber
        {
            get { return orderNumber; }
        }
        [VirtualColumn("Pr_No")]
        private string requisitionNumber;
        public string RequisitionNumber
        {
            get { return requisitionNumber; }
        }
        [VirtualColumn("Status")]
        private PurchaseRequestOrder.PurchaseOrderStatus status;
        public PurchaseRequestOrder.PurchaseOrderStatus Status
        {
            get { return status; }
        }
        [VirtualColumn("Currency_Symbol")]
        private string currencySymbol;
        public string CurrencySymbol
        {
            get { return currencySymbol; }
        }
        [VirtualColumn("ThreeLetterCode")]
        private string currrencyThreeLetterCode;
        public string CurrencyThreeLetterCode
        {
            get { return currrencyThreeLetterCode; }
        }
        [VirtualColumn("Currency_Name")]
        private string currencyName;
        public string CurrencyName
        {
            get { return currencyName; }
        }
        [VirtualColumn("Supplier_Name")]
        private string supplierName;
        public string SupplierName
        {
            get { return supplierName; }
        }
        [VirtualColumn("Supplier_Code")]
        private string supplierCode;
        public string SupplierCode
        {
            get { return supplierCode; }
        }
        [VirtualColumn("Supplier_Phone")]
        private string supplierPhone;
        public string SupplierPhone
        {
            get { return supplierPhone; }
        }
        [VirtualColumn("Supplier_Address")]
        private string supplierAddress;
        public string SupplierAddress
        {
            get { return supplierAddress; }
        }
        [VirtualColumn("Supplier_Email")]
        private string supplierEmail;
        public string SupplierEmail
        {
            get { return supplierEmail; }
        }
        [VirtualColumn("Supplier_Contact_Name")]
        private string supplierContactName;
        public string SupplierContactName
        {
            get { return supplierContactName; }
        }
        [VirtualColumn("Supplier_Contact_Email")]
        private string supplierContactEmail;
        public string SupplierContactEmail
        {
            get { return supplierContactEmail; }
        }
        [VirtualColumn("Supplier_Contact_Phone")]
        private string supplierContactPhone;
        public string SupplierContactPhone
        {
            get { return supplierContactPhone; }
        }
        [VirtualColumn("Supplier_Comment")]
        private string supplierComment;
        public string SupplierComment
        {
            get { return supplierComment; }
        }
        [VirtualColumn("Supplier_FAO")]
        private string supplierFAO;
        public string SupplierFAO
        {
            get { return supplierFAO; }
        }
        [VirtualColumn("Department_name")]
        private string departmentName;
        public string DepartmentName
        {
            get { return departmentName; }
        }
        [VirtualColumn("Department_Location")]
        private string departmentLocation;
        public string DepartmentLocation
        {
            get { return departmentLocation; }
        }
        [VirtualColumn("Department_Code")]
        private string departmentCode;
        public string DepartmentCode
        {
            get { return departmentCode; }
        }
        [VirtualColumn("Company_Code")]
        private string companyCode;
        public string CompanyCode
        {
            get { return companyCode; }
        }
        [VirtualColumn("Company_Name")]
        private string companyName;
        public string CompanyName
        {
            get { return companyName; }
        }
        [VirtualColumn("Company_Address")]
        private string companyAddress;
        public string CompanyAddress
        {
            get { return companyAddress; }
        }
        [VirtualColumn("Company_Phone")]
        private string companyPhone;
        public string CompanyPhone
        {
            get { return companyPhone; }
        }
        [VirtualColumn("Company_Email")]
        private string companyEmail;
        public string CompanyEmail
        {
            get { return companyEmail; }
        }
        /// <summary>
        /// The column is StartOfFinancialYear while the public name is
        /// CompanyStartsOfFinancialYear. Being a non-nullable DateTime, it reads as
        /// DateTime.MinValue when unset, as actionDate and deliveryDate do.
        /// </summary>
        [VirtualColumn("StartOfFinancialYear")]
        private DateTime companyStartOfFinancialYear;
        public DateTime CompanyStartsOfFinancialYear
        {
            get { return companyStartOfFinancialYear; }
        }
        /// <summary>
        /// ChargeTo reads Item_ChargeToName, while ChargeName and ChargeDescription further down
        /// read Charge_Name and ChargeDescription. The three are distinct columns despite their
        /// similar names.
        /// </summary>
        [VirtualColumn("Item_ChargeToName")]
        private string chargeTo;
        public string ChargeTo
        {
            get { return chargeTo; }
        }
        [VirtualColumn("RequestedBy")]
        private string requestedBy;
        public string RequestedBy
        {
            get { return requestedBy; }
        }
        [VirtualColumn("Delivery_Date")]
        private DateTime deliveryDate;
        public DateTime DeliveryDate
        {
            get { return deliveryDate; }
        }
        [VirtualColumn("Delivery_Name")]
        private string deliveryName;
        public string DeliveryName
        {
            get { return deliveryName; }
        }
        [VirtualColumn("DeliveryAddress")]
        private string deliveryAddress;
        public string DeliveryAddress
        {
            get { return deliveryAddress; }
        }
        [VirtualColumn("Delivery_Phone")]
        private string deliveryPhone;
        public string DeliveryPhone
        {
            get { return deliveryPhone; }
        }
        [VirtualColumn("Item_Description")]
        private string itemDescription;
        public string ItemDescription
        {
            get { return itemDescription; }
        }
        [VirtualColumn("Item_Code")]
        private string itemCode;
        public string ItemCode
        {
            get { return itemCode; }
        }
        [VirtualColumn("ItemQuantity")]
        private decimal itemQuantity;
        public decimal ItemQuantity
        {
            get { return itemQuantity; }
        }
        [VirtualColumn("Item_Price")]
        private decimal itemPrice;
        public decimal ItemPrice
        {
            get { return itemPrice; }
        }
        [VirtualColumn("ItemQuantityReceived")]
        private decimal itemQuantityReceived;
        public decimal ItemQuantityReceived
        {
            get { return itemQuantityReceived; }
        }
        /// <summary>
        /// recipient carries the same VirtualColumn name as deliveryName, Delivery_Name, so
        /// Recipient and DeliveryName are bound to one column name.
        /// </summary>
        [VirtualColumn("Delivery_Name")]
        private string recipient;
        public string Recipient
        {
            get { return recipient; }
        }
        [VirtualColumn("ItemUnitOfMeasure")]
        private string itemUnitOfMeasure;
        public string ItemUnitOfMeasure
        {
            get { return itemUnitOfMeasure; }
        }
        [VirtualColumn("DeliveryLocation")]
        private string deliveryLocation;
        public string DeliveryLocation
        {
            get { return deliveryLocation; }
        }
        [VirtualColumn("Charge_Name")]
        private string chargeToName;
        public string ChargeName
        {
            get { return chargeToName; }
        }
        [VirtualColumn("ChargeDescription")]
        private string chargeToDescription;
        public string ChargeDescription
        {
            get { return chargeToDescription; }
        }
        /// <summary>
        /// The authorizer's name is split into first-name and last-name columns. No member joins
        /// them, so callers build a full name themselves.
        /// </summary>
        [VirtualColumn("Authorized_First_Name")]
        private string authorizedByFirstName;
        public string AuthorizedByFirstName
        {
            get { return authorizedByFirstName; }
        }
        [VirtualColumn("Authorized_Last_Name")]
        private string authorizedByLastName;
        public string AuthorizedByLastName
        {
            get { return authorizedByLastName; }
        }
        /// <summary>
        /// BudgetMonth is held as a string, not a date, so it is passed on exactly as the column
        /// gives it. It gets none of the parsing or time-zone conversion that ActionDateToString
        /// applies.
        /// </summary>
        [VirtualColumn("BudgetMonth")]
        private string budgetMonth;
        public string BudgetMonth
        {
            get { return budgetMonth; }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// The empty public parameterless constructor leaves every field at its default, and
        /// nothing in the class sets values. A freshly constructed instance therefore has null
        /// strings, zero numbers and DateTime.MinValue dates until its fields are filled.
        /// </summary>
        public QvPurchaseOrderReceivingDetails() { }
        #endregion Constructors
    }
}
