/*
 * Holds one purchase request order row from qvPurchaseRequestOrder as a read-only object. It
 * covers numbers, status, totals in order and base currency, invoiced amounts, supplier,
 * department, company, delivery, approval history, received quantities and ten ExpAtt columns.
 * Each private field names its source column in an attribute, and a get-only property returns it.
 * Nothing in the class assigns the fields, so their values come from outside the class by those
 * column names. The only logic is in DateRequested, which converts the stored value from UTC into
 * PcStaticProxy.DefaultTimeZone on every read, while all other properties return the field as
 * stored, including null for the nullable ones.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// These column names are specific to this table or view and do not all match
    /// qvOrdersNotInvoiced, for example Department_name and Department_Code here against
    /// Department_Name and DepartmentCode there. Attributes therefore cannot be copied between the
    /// two classes unchanged.
    /// </summary>
    [Table("qvPurchaseRequestOrder")]
    public class QvPurchaseRequestOrder : VolatileEntity
    {
        [VirtualColumn("Purchase_Request_Order_ID")]
        private int purchaseRequestOrderId;

        [VirtualColumn("PO_No")]
        private string orderNumber;

        [VirtualColumn("PR_No")]
        private string requisitionNumber;

        [VirtualColumn("EditRevisionNumber")]
        private int editRevisionNumber;

        /// <summary>
        /// Typed with the PurchaseOrderStatus type nested in PurchaseRequestOrder, so the stored
        /// status value has to convert to that type when the field is filled.
        /// </summary>
        [VirtualColumn("Status")]
        private Objects.PurchaseRequestOrder.PurchaseOrderStatus status;

        /// <summary>
        /// Nullable, so Seen can be null as well as true or false, and callers testing it must
        /// decide how a null row counts.
        /// </summary>
        [VirtualColumn("Seen")]
        private bool? seen;

        [VirtualColumn("Order_total")]
        private decimal total;

        /// <summary>
        /// The three invoiced totals are decimal? while Total is a plain decimal, so these can hold
        /// null for an order with no invoice data, but the order total never can.
        /// </summary>
        [VirtualColumn("TotalInvoiced")]
        private decimal? invoiced;

        [VirtualColumn("TotalInvoicedApproved")]
        private decimal? invoicedApproved;

        /// <summary>
        /// The base-currency figure sits beside the order-currency ones. This class does not derive
        /// either one from the other using currencyConvRate; it just returns each column.
        /// </summary>
        [VirtualColumn("TotalInvoicedApprovedBaseCurrency")]
        private decimal? invoicedApprovedBaseCurrency;

        /// <summary>
        /// The field name is spelled with three r's while the property is CurrencyThreeLetterCode,
        /// so search for both spellings when renaming.
        /// </summary>
        [VirtualColumn("ThreeLetterCode")]
        private string currrencyThreeLetterCode;

        [VirtualColumn("Currency_Symbol")]
        private string currencySymbol;

        [VirtualColumn("CurrencyName")]
        private string currencyName;

        [VirtualColumn("Currency_Conv_Rate")]
        private decimal currencyConvRate;

        [VirtualColumn("Supplier_Name")]
        private string supplierName;

        [VirtualColumn("SupplierCode")]
        private string supplierCode;

        [VirtualColumn("Supplier_Phone")]
        private string supplierPhone;
        [VirtualColumn("Supplier_Address")]
        private string supplierAddress;

        [VirtualColumn("Supplier_Email")]
        private string supplierEmail;

        [VirtualColumn("Supplier_Contact_Name")]
        private string supplierContactName;

        [VirtualColumn("Supplier_Contact_Email")]
        private string supplierContactEmail;

        [VirtualColumn("Supplier_Contact_Phone")]
        private string supplierContactPhone;

        /// <summary>
        /// supplierComment and supplierNotes further down both map the SupplierComments column, so
        /// SupplierComment and SupplierNotes return that same column's value.
        /// </summary>
        [VirtualColumn("SupplierComments")]
        private string supplierComment;

        [VirtualColumn("Supplier_FAO")]
        private string supplierFAO;

        [VirtualColumn("Department_name")]
        private string departmentName;

        [VirtualColumn("Department_Code")]
        private string departmentCode;

        [VirtualColumn("Department_Location")]
        private string departmentLocation;

        [VirtualColumn("CompanyCode")]
        private string companyCode;

        [VirtualColumn("Company_Name")]
        private string companyName;

        [VirtualColumn("Company_Address")]
        private string companyAddress;

        [VirtualColumn("Company_Phone")]
        private string companyPhone;

        [VirtualColumn("Company_Email")]
        private string companyEmail;

        /// <summary>
        /// Exposed through the property CompanyStartsOfFinancialYear, whose name differs from this
        /// field's.
        /// </summary>
        [VirtualColumn("StartOfFinancialYear")]
        private DateTime companyStartOfFinancialYear;

        [VirtualColumn("Terms")]
        private string termName;

        [VirtualColumn("Delivery_Name")]
        private string deliveryName;

        [VirtualColumn("DeliveryAddress")]
        private string deliveryAddress;

        [VirtualColumn("Delivery_Phone")]
        private string deliveryPhone;

        [VirtualColumn("Delivery_PaidBy")]
        private string deliveryPaidBy;

        /// <summary>
        /// deliveryDate and dateRequested are plain DateTime, while the authorized, rejected,
        /// cancelled and received dates below are DateTime? and can be null.
        /// </summary>
        [VirtualColumn("Delivery_Date")]
        private DateTime deliveryDate;

        /// <summary>
        /// The DateRequested property treats this value as UTC. If the filled value had
        /// DateTimeKind.Local, the conversion would throw an ArgumentException, while Unspecified
        /// is taken as UTC.
        /// </summary>
        [VirtualColumn("Requested_Date")]
        private DateTime dateRequested;

        [VirtualColumn("RequestedBy")]
        private string requestedBy;

        [VirtualColumn("Authorized_Date")]
        private DateTime? dateAuthorized;

        /// <summary>
        /// Holds the authorizer's name as text and is returned by the AuthorizedBy property.
        /// RejectedBy and CancelledBy follow the same pattern.
        /// </summary>
        [VirtualColumn("AuthorizedBy")]
        private string authorizedByName;

        [VirtualColumn("RejectedDate")]
        private DateTime? dateRejected;

        [VirtualColumn("RejectedBy")]
        private string rejectedByName;

        [VirtualColumn("Cancelled_Date")]
        private DateTime? dateCancelled;

        [VirtualColumn("CancelledBy")]
        private string cancelledBy;

        [VirtualColumn("ForwardTo")]
        private string forwardTo;

        [VirtualColumn("Comments")]
        private string notes;

        [VirtualColumn("SupplierComments")]
        private string supplierNotes;

        /// <summary>
        /// Ordered, received and accrued totals are separate columns, and this class computes
        /// nothing from them, such as an outstanding quantity.
        /// </summary>
        [VirtualColumn("TotalQuantityOrdered")]
        private decimal totalQuantityOrdered;

        [VirtualColumn("TotalQuantityReceived")]
        private decimal totalQuantityReceived;

        [VirtualColumn("TotalAccrued")]
        private decimal totalAccrued;

        [VirtualColumn("DateReceived")]
        private DateTime? dateReceived;

        [VirtualColumn("Charge_Name")]
        private string chargeToName;

        [VirtualColumn("Charge_Description")]
        private string chargeToDescription;

        /// <summary>
        /// The only field here marked with the data-annotations Column attribute instead of
        /// VirtualColumn. Its value has to convert to the FederalSunshineClasification type nested
        /// in Supplier.
        /// </summary>
        [Column("FSRC")]
        private Objects.Supplier.FederalSunshineClasification federalSunshineClasification;

        [VirtualColumn("Attn")]
        private string attn;

        /// <summary>
        /// Nullable, so Tax returns null rather than zero when no order tax was filled in.
        /// </summary>
        [VirtualColumn("OrderTax")]
        private decimal? tax;

        /// <summary>
        /// ExpAtt1 to ExpAtt10 map one to one onto expAttribute1 to expAttribute10.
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

        /// <summary>
        /// The total in base currency is read as its own column rather than computed from Total and
        /// CurrencyConvRate, so the two can be compared here but not derived from each other.
        /// </summary>
        [VirtualColumn("Order_total_base_currency")]
        private decimal totalBaseCurrency;

        [VirtualColumn("BudgetMonth")]
        private string budgetMonth;

        /// <summary>
        /// The base currency name and symbol come with every row, alongside the order's own
        /// CurrencyName and CurrencySymbol.
        /// </summary>
        [VirtualColumn("Base_Currency")]
        private string baseCurrency;

        [VirtualColumn("Base_Currency_Symbol")]
        private string baseCurrencySymbol;

        [VirtualColumn("IsDelete")]
        private bool isDelete;

        /// <summary>
        /// Every property is read-only and returns its field as stored. Names mostly follow the
        /// fields, but several differ, such as AuthorizedBy, ChargeName and
        /// CompanyStartsOfFinancialYear.
        /// </summary>
        public int    PurchaseRequestOrderId          { get { return this.purchaseRequestOrderId; } }
        public string OrderNumber                     { get { return this.orderNumber; } }
        public string RequisitionNumber               { get { return this.requisitionNumber; } }
        public int    EditRevisionNumber              { get { return this.editRevisionNumber; } }
        public Objects.PurchaseRequestOrder.PurchaseOrderStatus Status { get { return this.status; } }
        public bool?  Seen                            { get { return this.seen; } }
        public decimal Total                          { get { return this.total; } }
        public decimal? Invoiced                      { get { return this.invoiced; } }
        public decimal? InvoicedApproved              { get { return this.invoicedApproved; } }
        public decimal? InvoicedApprovedBaseCurrency  { get { return this.invoicedApprovedBaseCurrency; } }
        public string CurrencySymbol                  { get { return this.currencySymbol; } }
        public string CurrencyThreeLetterCode         { get { return this.currrencyThreeLetterCode; } }
        public decimal CurrencyConvRate               { get { return this.currencyConvRate; } }
        public string CurrencyName                    { get { return this.currencyName; } }
        public string SupplierName                    { get { return this.supplierName; } }
        public string SupplierCode                    { get { return this.supplierCode; } }
        public string SupplierPhone                   { get { return this.supplierPhone; } }
        public string SupplierAddress                 { get { return this.supplierAddress; } }
        public string SupplierEmail                   { get { return this.supplierEmail; } }
        public string SupplierContactName             { get { return this.supplierContactName; } }
        public string SupplierContactEmail            { get { return this.supplierContactEmail; } }
        public string SupplierContactPhone            { get { return this.supplierContactPhone; } }
        public string SupplierComment                 { get { return this.supplierComment; } }
        public string SupplierFAO                     { get { return this.supplierFAO; } }
        public string DepartmentName                  { get { return this.departmentName; } }
        public string DepartmentLocation              { get { return this.departmentLocation; } }
        public string DepartmentCode                  { get { return this.departmentCode; } }
        public string CompanyCode                     { get { return this.companyCode; } }
        public string CompanyName                     { get { return this.companyName; } }
        public string CompanyAddress                  { get { return this.companyAddress; } }
        public string CompanyPhone                    { get { return this.companyPhone; } }
        public string CompanyEmail                    { get { return this.companyEmail; } }
        public DateTime CompanyStartsOfFinancialYear  { get { return this.companyStartOfFinancialYear; } }
        public string TermName                        { get { return this.termName; } }
        public string DeliveryName                    { get { return this.deliveryName; } }
        public string DeliveryAddress                 { get { return this.deliveryAddress; } }
        public string DeliveryPhone                   { get { return this.deliveryPhone; } }
        public string DeliveryPaidBy                  { get { return this.deliveryPaidBy; } }
        public DateTime DeliveryDate                  { get { return this.deliveryDate; } }
        /// <summary>
        /// Converts on every read. With DefaultTimeZone at UTC-5 and no daylight saving in effect,
        /// a stored 14:00 becomes 09:00 the same day, and a stored 02:00 becomes 21:00 the previous
        /// day. The other date properties return their stored values unconverted, so allow for this
        /// shift when comparing them with DateRequested.
        /// </summary>
        public DateTime DateRequested                 { get { return TimeZoneInfo.ConvertTimeFromUtc(this.dateRequested, PcStaticProxy.DefaultTimeZone); } }
        public string RequestedBy                     { get { return this.requestedBy; } }
        public DateTime? DateAuthorized               { get { return this.dateAuthorized; } }
        public string AuthorizedBy                    { get { return this.authorizedByName; } }
        public DateTime? DateRejected                 { get { return this.dateRejected; } }
        public string RejectedBy                      { get { return this.rejectedByName; } }
        public DateTime? DateCancelled                { get { return this.dateCancelled; } }
        public string CancelledBy                     { get { return this.cancelledBy; } }
        public string ForwardTo                       { get { return this.forwardTo; } }
        public string Notes                           { get { return this.notes; } }
        public string SupplierNotes                   { get { return this.supplierNotes; } }
        public decimal TotalQuantityOrdered           { get { return this.totalQuantityOrdered; } }
        public decimal TotalQuantityReceived          { get { return this.totalQuantityReceived; } }
        public decimal TotalAccrued                   { get { return this.totalAccrued; } }
        public DateTime? DateReceived                 { get { return this.dateReceived; } }
        public Objects.Supplier.FederalSunshineClasification FederalSunshineClasification
            => this.federalSunshineClasification;
        /// <summary>
        /// ChargeName and ChargeDescription return chargeToName and chargeToDescription, which come
        /// from the Charge_Name and Charge_Description columns.
        /// </summary>
        public string ChargeName                      => this.chargeToName;
        public string ChargeDescription               => this.chargeToDescription;
        public string Attn                            => this.attn;
        public decimal? Tax                           => this.tax;
        public string ExpAttribute1                   => this.expAttribute1;
        public string ExpAttribute2                   => this.expAttribute2;
        public string ExpAttribute3                   => this.expAttribute3;
        public string ExpAttribute4                   => this.expAttribute4;
        public string ExpAttribute5                   => this.expAttribute5;
        public string ExpAttribute6                   => this.expAttribute6;
        public string ExpAttribute7                   => this.expAttribute7;
        public string ExpAttribute8                   => this.expAttribute8;
        public string ExpAttribute9                   => this.expAttribute9;
        public string ExpAttribute10                  => this.expAttribute10;
        public decimal TotalBaseCurrency              => this.totalBaseCurrency;
        public string BudgetMonth                     => this.budgetMonth;
        public string BaseCurrency                    => this.baseCurrency;
        public string BaseCurrencySymbol              => this.baseCurrencySymbol;
        /// <summary>
        /// A plain bool copied from the IsDelete column. The class does not filter rows on it, so
        /// callers must check it themselves if deleted orders should be left out.
        /// </summary>
        public bool IsDelete                          => this.isDelete;
    }
}
