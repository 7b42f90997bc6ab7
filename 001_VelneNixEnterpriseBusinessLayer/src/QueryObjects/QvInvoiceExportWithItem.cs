/*
 * Declares a flat, read-only record whose fields are each tied to a named column of
 * qvInvoiceExportWithItem. One object holds invoice header values (currency, totals, tax,
 * supplier, department, delivery, company, approval and posting details) together with
 * invoice-item, order-item and numbered attribute values. Each private field carries a
 * VirtualColumn attribute giving its source column, and each public property hands back one field
 * unchanged, with no computation, conversion or validation. The class writes none of its fields
 * except through the FederalSunshineClasification setter, so any other values are set from outside
 * it, and several properties are second names for the same field.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The column each field reads is the string in its VirtualColumn attribute, not the field
    /// name, so a renamed column in qvInvoiceExportWithItem means editing that string rather than
    /// the field.
    /// </summary>
    [Table("qvInvoiceExportWithItem")]
    public class QvInvoiceExportWithItem : VolatileEntity
    {
        #region Private Fields
        /// <summary>
        /// Field names often differ from their columns: PK_InvoiceID becomes id, InvoiceTotal
        /// becomes nettTotal, Po_No becomes orderNumber and Code becomes itemCode, so trace a
        /// column by the attribute string, not the field name.
        /// </summary>
        [VirtualColumn("PK_InvoiceID")] private int id;
        [VirtualColumn("InvoiceNumber")] private string invoiceNumber;
        /// <summary>
        /// Non-nullable DateTime fields such as date, createdOn, dateAdded and
        /// companyStartOfFinancialYear hold DateTime.MinValue (0001-01-01) if never assigned, so an
        /// unset date here is not null and can only be spotted by comparing with that value.
        /// </summary>
        [VirtualColumn("InvoiceDate")] private DateTime date;
        [VirtualColumn("Currency_Name")] private string currencyName;
        [VirtualColumn("Currency_Symbol")] private string currencySymbol;
        /// <summary>
        /// Decimal fields read 0 if never assigned, which cannot be told apart from a stored zero;
        /// an amount multiplied by an unassigned currencyConvRate simply becomes 0 instead of
        /// raising an error.
        /// </summary>
        [VirtualColumn("Currency_Conv_Rate")] private decimal currencyConvRate;
        [VirtualColumn("ThreeLetterCode")] private string threeLetterCode;
        /// <summary>
        /// The invoice total is held as nettTotal while the tax amount sits separately in tax; the
        /// class neither adds them nor checks either against the item totals.
        /// </summary>
        [VirtualColumn("InvoiceTotal")] private decimal nettTotal;
        [VirtualColumn("InvoiceTax")] private decimal tax;
        [VirtualColumn("TaxDescription")] private string taxDescription;
        [VirtualColumn("Terms")] private string terms;
        [VirtualColumn("Supplier_Name")] private string supplierName;
        [VirtualColumn("Supplier_Code")] private string supplierCode;
        [VirtualColumn("Supplier_Phone")] private string supplierPhone;
        [VirtualColumn("Supplier_Address")] private string supplierAddress;
        [VirtualColumn("Supplier_Email")] private string supplierEmail;
        [VirtualColumn("Supplier_Contact_Name")] private string supplierContactName;
        [VirtualColumn("Supplier_Contact_Email")] private string supplierContactEmail;
        [VirtualColumn("Supplier_Contact_Phone")] private string supplierContactPhone;
        [VirtualColumn("Supplier_Comment")] private string supplierComment;
        [VirtualColumn("Department_Name")] private string departmentName;
        [VirtualColumn("Department_Location")] private string departmentLocation;
        [VirtualColumn("Department_Code")] private string departmentCode;
        [VirtualColumn("Delivery_Name")] private string deliveryName;
        [VirtualColumn("Delivery_Address")] private string deliveryAddress;
        [VirtualColumn("Delivery_Phone")] private string deliveryPhone;
        /// <summary>
        /// Company_Code is stored once in company and returned by both Company and CompanyCode, so
        /// the two properties always agree.
        /// </summary>
        [VirtualColumn("Company_Code")] private string company;
        [VirtualColumn("Company_Name")] private string companyName;
        [VirtualColumn("Company_Address")] private string companyAddress;
        [VirtualColumn("Company_Phone")] private string companyPhone;
        [VirtualColumn("Company_Email")] private string companyEmail;
        [VirtualColumn("StartOfFinancialYear")] private DateTime companyStartOfFinancialYear;
        /// <summary>
        /// Charge_Name fills chargeTo, which both ChargeTo and ChargeName return, while
        /// chargeToDescription is reachable only through ChargeDescription.
        /// </summary>
        [VirtualColumn("Charge_Name")] private string chargeTo;
        [VirtualColumn("ChargeDescription")] private string chargeToDescription;
        /// <summary>
        /// Receipt, due and posting dates are nullable, so unlike date and createdOn they report a
        /// missing value as null rather than DateTime.MinValue.
        /// </summary>
        [VirtualColumn("ReceiptDate")] private DateTime? receiptDate;
        [VirtualColumn("DueDate")] private DateTime? dueDate;
        [VirtualColumn("PostingDate")] private DateTime? postingDate;
        [VirtualColumn("Po_No")] private string orderNumber;
        /// <summary>
        /// Both status fields use enum types nested in Invoice; if never assigned they hold the
        /// enum's zero value, whichever member that is.
        /// </summary>
        [VirtualColumn("ApprovalStatus")] private Invoice.StatusApproval approvalStatus;
        [VirtualColumn("PostedStatus")] private Invoice.StatusPosted postingStatus;
        [VirtualColumn("TaxCode")] private string taxCode;
        [VirtualColumn("TaxRate")] private decimal taxRate;
        [VirtualColumn("GeneralLedgerCode")] private string generalLegderCode;
        [VirtualColumn("GeneralLedgerDescription")] private string generalLedgerDescription;
        /// <summary>
        /// These item columns describe one line, held apart from the header figures in nettTotal
        /// and tax; itemTotal is read as stored and is never recomputed here from itemPrice,
        /// itemQuantity and itemDiscount.
        /// </summary>
        [VirtualColumn("Code")] private string itemCode;
        [VirtualColumn("Description")] private string itemDescription;
        [VirtualColumn("Price")] private decimal itemPrice;
        [VirtualColumn("Quantity")] private decimal itemQuantity;
        [VirtualColumn("UnitOfMeasure")] private string itemUnitOfMeasure;
        [VirtualColumn("Discount")] private decimal itemDiscount;
        [VirtualColumn("Total")] private decimal itemTotal;
        [VirtualColumn("JobCostCode")] private string jobCostCode;
        [VirtualColumn("Notes")] private string notes;
        /// <summary>
        /// Item_ChargeToName is a separate column from Charge_Name, and neither value is derived
        /// from the other in this class.
        /// </summary>
        [VirtualColumn("Item_ChargeToName")] private string itemChargeToName;
        [VirtualColumn("AuthorizedByFullName")] private string authorizedByFullName;
        [VirtualColumn("ForwardedToFullName")] private string forwardedToFullName;
        [VirtualColumn("RejectedByFullName")] private string rejectedByFullName;
        [VirtualColumn("PostedByFullName")] private string postedByFullName;
        [VirtualColumn("CreatedByFullName")] private string createdByFullName;
        [VirtualColumn("CreatedOn")] private DateTime createdOn;
        [VirtualColumn("DateAdded")] private DateTime dateAdded;
        /// <summary>
        /// This enum field, typed by a type nested in Supplier, is the only one with a public
        /// setter, so it alone can be changed after an instance exists.
        /// </summary>
        [VirtualColumn("FSRC")] private Supplier.FederalSunshineClasification federalSunshineClasification;
        /// <summary>
        /// The OrderItem columns describe the order line and are kept apart from the invoice-item
        /// columns above; any comparison of orderItemQty with orderItemQtyReceived, or of
        /// orderItemTotal with itemTotal, is left to callers.
        /// </summary>
        [VirtualColumn("OrderItemCode")] private string orderItemCode;
        [VirtualColumn("OrderItemDescription")] private string orderItemDescription;
        [VirtualColumn("OrderItemQty")] private decimal orderItemQty;
        [VirtualColumn("OrderItemQtyReceived")] private decimal orderItemQtyReceived;
        [VirtualColumn("OrderItemUnitOfMeasure")] private string orderItemUnitOfMeasure;
        [VirtualColumn("OrderItemPrice")] private decimal orderItemPrice;
        [VirtualColumn("OrderItemDiscount")] private decimal orderItemDiscount;
        [VirtualColumn("OrderItemTotal")] private decimal orderItemTotal;
        /// <summary>
        /// ExpAtt1 to ExpAtt10 are plain strings at header level, matched by ExpItemAtt1 to
        /// ExpItemAtt10 at item level; each is passed through unchanged by its numbered property
        /// and reads null when unassigned.
        /// </summary>
        [VirtualColumn("ExpAtt1")] private string expAttribute1;
        [VirtualColumn("ExpAtt2")] private string expAttribute2;
        [VirtualColumn("ExpAtt3")] private string expAttribute3;
        [VirtualColumn("ExpAtt4")] private string expAttribute4;
        [VirtualColumn("ExpAtt5")] private string expAttribute5;
        [VirtualColumn("ExpAtt6")] private string expAttribute6;
        [VirtualColumn("ExpAtt7")] private string expAttribute7;
        [VirtualColumn("ExpAtt8")] private string expAttribute8;
        [VirtualColumn("ExpAtt9")] private string expAttribute9;
        [VirtualColumn("ExpAtt10")] private string expAttribute10;
        [VirtualColumn("ExpItemAtt1")] private string expItemAttribute1;
        [VirtualColumn("ExpItemAtt2")] private string expItemAttribute2;
        [VirtualColumn("ExpItemAtt3")] private string expItemAttribute3;
        [VirtualColumn("ExpItemAtt4")] private string expItemAttribute4;
        [VirtualColumn("ExpItemAtt5")] private string expItemAttribute5;
        [VirtualColumn("ExpItemAtt6")] private string expItemAttribute6;
        [VirtualColumn("ExpItemAtt7")] private string expItemAttribute7;
        [VirtualColumn("ExpItemAtt8")] private string expItemAttribute8;
        [VirtualColumn("ExpItemAtt9")] private string expItemAttribute9;
        [VirtualColumn("ExpItemAtt10")] private string expItemAttribute10;
        /// <summary>
        /// TaxCodeForSage is an int, unlike the string taxCode, and reads 0 if never assigned.
        /// </summary>
        [VirtualColumn("TaxCodeForSage")] private int taxCodeForSage;
        /// <summary>
        /// Authorized, forwarded and rejected dates are nullable, so a stage with no recorded date
        /// can come back as null; the matching names and emails are strings that likewise read null
        /// when unassigned.
        /// </summary>
        [VirtualColumn("AuthorizedDate")] private DateTime? authorizedDate;
        [VirtualColumn("ForwardedDate")] private DateTime? forwardedDate;
        [VirtualColumn("RejectedDate")] private DateTime? rejectedDate;
        [VirtualColumn("AuthorizedByEmail")] private string authorizedByEmail;
        [VirtualColumn("ForwardedToEmail")] private string forwardedToEmail;
        [VirtualColumn("RejectedByEmail")] private string rejectedByEmail;
        [VirtualColumn("PostedByEmail")] private string postedByEmail;
        [VirtualColumn("CreatedByEmail")] private string createdByEmail;
        [VirtualColumn("OrderRequestedByFullName")] private string orderRequestedByFullName;
        /// <summary>
        /// orderRequestedDate is non-nullable and reads DateTime.MinValue when unassigned, whereas
        /// orderItemLastReceivedDate below can be null.
        /// </summary>
        [VirtualColumn("OrderRequestedDate")] private DateTime orderRequestedDate;
        [VirtualColumn("OrderItemLastReceivedDate")] private DateTime? orderItemLastReceivedDate;
        #endregion
        #region Public Properties
        /// <summary>
        /// Every property here is expression-bodied and returns its field as is, so reading one
        /// never runs a query or a calculation, and string properties may return null.
        /// </summary>
        public int Id => id;
        public string InvoiceNumber => invoiceNumber;
        public DateTime Date => date;
        public string CurrencySymbol => currencySymbol;
        public string ThreeLetterCode => threeLetterCode;
        public decimal CurrencyConvRate => currencyConvRate;
        public string CurrencyName => currencyName;
        public decimal NettTotal => nettTotal;
        public decimal Tax => tax;
        public string TaxDescription => taxDescription;
        public string Terms => terms;
        public string SupplierName => supplierName;
        public string SupplierCode => supplierCode;
        public string SupplierPhone => supplierPhone;
        public string SupplierAddress => supplierAddress;
        public string SupplierEmail => supplierEmail;
        public string SupplierContactName => supplierContactName;
        public string SupplierContactEmail => supplierContactEmail;
        public string SupplierContactPhone => supplierContactPhone;
        public string SupplierComment => supplierComment;
        /// <summary>
        /// Department and DepartmentName both return departmentName; pointing only one of them at
        /// another field would make callers using different names see different values.
        /// </summary>
        public string Department => departmentName;
        public string DeliveryName => deliveryName;
        public string DeliveryAddress => deliveryAddress;
        public string DeliveryPhone => deliveryPhone;
        public string Company => company;
        public string CompanyCode => company;
        public string CompanyName => companyName;
        public string CompanyAddress => companyAddress;
        public string CompanyPhone => companyPhone;
        public string CompanyEmail => companyEmail;
        /// <summary>
        /// The property spelling CompanyStartsOfFinancialYear differs from the field and the
        /// StartOfFinancialYear column, so callers must use the property name as written.
        /// </summary>
        public DateTime CompanyStartsOfFinancialYear => companyStartOfFinancialYear;
        public string ChargeTo => chargeTo;
        public string DepartmentName => departmentName;
        public string DepartmentLocation => departmentLocation;
        public string DepartmentCode => departmentCode;
        public DateTime? ReceiptDate => receiptDate;
        public DateTime? DueDate => dueDate;
        public DateTime? PostingDate => postingDate;
        public string OrderNumber => orderNumber;
        public Invoice.StatusApproval ApprovalStatus => approvalStatus;
        public Invoice.StatusPosted PostingStatus => postingStatus;
        public string TaxCode => taxCode;
        public decimal TaxRate => taxRate;
        public string GeneralLegderCode => generalLegderCode;
        public string GeneralLedgerDescription => generalLedgerDescription;
        public string ItemCode => itemCode;
        public string ItemDescription => itemDescription;
        public decimal ItemPrice => itemPrice;
        public decimal ItemQuantity => itemQuantity;
        public string ItemUnitOfMeasure => itemUnitOfMeasure;
        public decimal ItemDiscount => itemDiscount;
        public decimal ItemTotal => itemTotal;
        public string JobCostCode => jobCostCode;
        public string Notes => notes;
        public string ItemChargeToName => itemChargeToName;
        public DateTime DateAdded => dateAdded;
        /// <summary>
        /// ChargeName is a second name for ChargeTo; both read chargeTo.
        /// </summary>
        public string ChargeName => chargeTo;
        public string ChargeDescription => chargeToDescription;
        public Supplier.FederalSunshineClasification FederalSunshineClasification
        {
            // The getter and setter touch the backing field directly with no check, so any value
            // of the enum type can be stored, including a cast integer outside its named members.
            get => federalSunshineClasification;
            set => federalSunshineClasification = value;
        }
        public string AuthorizedByFullName => authorizedByFullName;
        public string ForwardedToFullName => forwardedToFullName;
        public string RejectedByFullName => rejectedByFullName;
        public string PostedByFullName => postedByFullName;
        public string CreatedByFullName => createdByFullName;
        public DateTime CreatedOn => createdOn;
        public string OrderItemCode => orderItemCode;
        public string OrderItemDescription => orderItemDescription;
        public decimal OrderItemQty => orderItemQty;
        public decimal OrderItemQtyReceived => orderItemQtyReceived;
        public string OrderItemUnitOfMeasure => orderItemUnitOfMeasure;
        public decimal OrderItemPrice => orderItemPrice;
        public decimal OrderItemDiscount => orderItemDiscount;
        public decimal OrderItemTotal => orderItemTotal;
        public string ExpAttribute1 => expAttribute1;
        public string ExpAttribute2 => expAttribute2;
        public string ExpAttribute3 => expAttribute3;
        public string ExpAttribute4 => expAttribute4;
        public string ExpAttribute5 => expAttribute5;
        public string ExpAttribute6 => expAttribute6;
        public string ExpAttribute7 => expAttribute7;
        public string ExpAttribute8 => expAttribute8;
        public string ExpAttribute9 => expAttribute9;
        public string ExpAttribute10 => expAttribute10;
        public string ExpItemAttribute1 => expItemAttribute1;
        public string ExpItemAttribute2 => expItemAttribute2;
        public string ExpItemAttribute3 => expItemAttribute3;
        public string ExpItemAttribute4 => expItemAttribute4;
        public string ExpItemAttribute5 => expItemAttribute5;
        public string ExpItemAttribute6 => expItemAttribute6;
        public string ExpItemAttribute7 => expItemAttribute7;
        public string ExpItemAttribute8 => expItemAttribute8;
        public string ExpItemAttribute9 => expItemAttribute9;
        public string ExpItemAttribute10 => expItemAttribute10;
        public int TaxCodeForSage => taxCodeForSage;
        public DateTime? AuthorizedDate => authorizedDate;
        public DateTime? ForwardedDate => forwardedDate;
        public DateTime? RejectedDate => rejectedDate;
        public string AuthorizedByEmail => authorizedByEmail;
        public string ForwardedToEmail => forwardedToEmail;
        public string RejectedByEmail => rejectedByEmail;
        public string PostedByEmail => postedByEmail;
        public string CreatedByEmail => createdByEmail;
        public string OrderRequestedByFullName => orderRequestedByFullName;
        public DateTime OrderRequestedDate => orderRequestedDate;
        public DateTime? OrderItemLastReceivedDate => orderItemLastReceivedDate;
        #endregion
    }
}
