/*
 * Exposes a read-only, flat view of a purchase request or requisition together with one item's
 * details, bound to the database object named by the Table attribute. Each private field is tagged
 * with the column it corresponds to, and each public property only returns its field. Nothing in
 * the class assigns a field, so values stay at their C# defaults unless code outside the class
 * writes them. Order, supplier, company, delivery, approval and item values sit side by side with
 * no collections, so a consumer reads everything about a line from one object.
 */
using static VelneNix.Enterprise.BusinessLayer.Objects.Supplier;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("qvPurchaseRequestRequsitionWithItems")]
    public class QvPurchaseRequestRequsitionWithItems : VolatileEntity
    {
        /// <summary>
        /// Key of the purchase request/order; it is an int, so an unset value reads as 0 rather
        /// than null.
        /// </summary>
        [VirtualColumn("PurchaseRequestOrderId")]
        private int purchaseRequestOrderId;

        /// <summary>
        /// The column string PurchaseOrderNumber differs from the field name orderNumber; the
        /// attribute text names the column, so a field can be renamed but the string must stay as
        /// written.
        /// </summary>
        [VirtualColumn("PurchaseOrderNumber")]
        private string orderNumber;

        [VirtualColumn("PurchaseRequisitionNumber")]
        private string requisitionNumber;

        [VirtualColumn("Status")]
        private string status;

        /// <summary>
        /// Order-level total, held apart from ItemTotal and TotalAccrued further down; the class
        /// does no arithmetic linking the three.
        /// </summary>
        [VirtualColumn("OrderTotal")]
        private decimal total;

        /// <summary>
        /// Backs CurrencyThreeLetterCode; the column is ThreeLetterCode, without the Currency
        /// prefix that the neighbouring currency columns carry.
        /// </summary>
        [VirtualColumn("ThreeLetterCode")]
        private string currrencyThreeLetterCode;

        [VirtualColumn("CurrencySymbol")]
        private string currencySymbol;

        [VirtualColumn("CurrencyName")]
        private string currencyName;

        /// <summary>
        /// The conversion rate is read as stored; this class converts none of Total or the item
        /// amounts with it.
        /// </summary>
        [VirtualColumn("CurrencyConvRate")]
        private decimal currencyConvRate;

        [VirtualColumn("SupplierName")]
        private string supplierName;

        [VirtualColumn("SupplierCode")]
        private string supplierCode;

        [VirtualColumn("SupplierPhone")]
        private string supplierPhone;

        /// <summary>
        /// Some column strings use underscores (Supplier_Address) and others don't (SupplierPhone),
        /// so each string must match its source column exactly as written.
        /// </summary>
        [VirtualColumn("Supplier_Address")]
        private string supplierAddress;

        [VirtualColumn("Supplier_Email")]
        private string supplierEmail;

        [VirtualColumn("Supplier_Contact_Name")]
        private string supplierContactName;

        [VirtualColumn("Supplier_Contact_Email")]
        private string supplierContactEmail;

        [VirtualColumn("SupplierContactPhone")]
        private string supplierContactPhone;

        [VirtualColumn("Supplier_Comment")]
        private string supplierComment;

        [VirtualColumn("SupplierFAO")]
        private string supplierFAO;

        [VirtualColumn("ChargeTo")]
        private string chargeTo;

        [VirtualColumn("DepartmentName")]
        private string departmentName;

        [VirtualColumn("Department_Code")]
        private string departmentCode;

        [VirtualColumn("Department_Location")]
        private string departmentLocation;

        [VirtualColumn("CompanyCode")]
        private string companyCode;

        [VirtualColumn("CompanyId")]
        private int companyId;

        [VirtualColumn("Company_Name")]
        private string companyName;

        [VirtualColumn("Company_Address")]
        private string companyAddress;

        [VirtualColumn("Company_Phone")]
        private string companyPhone;

        [VirtualColumn("Company_Email")]
        private string companyEmail;

        /// <summary>
        /// Exposed as CompanyStartsOfFinancialYear, a property name that differs from both this
        /// field and its column.
        /// </summary>
        [VirtualColumn("StartOfFinancialYear")]
        private DateTime companyStartOfFinancialYear;

        [VirtualColumn("TermName")]
        private string termName;

        [VirtualColumn("DeliveryName")]
        private string deliveryName;

        [VirtualColumn("DeliveryAddress")]
        private string deliveryAddress;

        [VirtualColumn("DeliveryPhone")]
        private string deliveryPhone;

        [VirtualColumn("DeliveryPaidBy")]
        private string deliveryPaidBy;

        /// <summary>
        /// This field starts with a capital letter and is exposed as DeliveryDate; being a
        /// non-nullable DateTime, an unset value reads as DateTime.MinValue rather than null.
        /// </summary>
        [VirtualColumn("DateDelivered")]
        private DateTime DateDelivered;

        [VirtualColumn("DateRequested")]
        private DateTime dateRequested;

        [VirtualColumn("RequestedBy")]
        private string requestedBy;

        /// <summary>
        /// Authorisation, rejection and cancellation dates are nullable, so a missing date reads as
        /// null; DateRequested and DateDelivered are not nullable and read as DateTime.MinValue
        /// instead.
        /// </summary>
        [VirtualColumn("DateAuthorized")]
        private DateTime? dateAuthorized;

        [VirtualColumn("AuthorizedBy")]
        private string authorizedBy;

        [VirtualColumn("DateRejected")]
        private DateTime? dateRejected;

        [VirtualColumn("RejectedBy")]
        private string rejectedBy;

        [VirtualColumn("DateCancelled")]
        private DateTime? dateCancelled;

        [VirtualColumn("CancelledBy")]
        private string cancelledBy;

        [VirtualColumn("ForwardTo")]
        private string forwardTo;

        [VirtualColumn("Notes")]
        private string notes;

        [VirtualColumn("SupplierNotes")]
        private string supplierNotes;

        /// <summary>
        /// Item fields begin here: each object holds a single item's position, code, price,
        /// discount and quantities alongside the order-level fields above.
        /// </summary>
        [VirtualColumn("ItemPosition")]
        private int itemPosition;

        [VirtualColumn("ItemDescription")]
        private string itemDescription;

        [VirtualColumn("ItemCode")]
        private string itemCode;

        [VirtualColumn("ItemPrice")]
        private decimal itemPrice;

        [VirtualColumn("ItemDiscount")]
        private decimal itemDiscount;

        /// <summary>
        /// Ordered and received quantities are decimal, so fractional amounts such as 2.5 are
        /// representable; the class never compares one with the other.
        /// </summary>
        [VirtualColumn("ItemQuantityOrdered")]
        private decimal itemQuantityOrdered;

        [VirtualColumn("ItemQuantityReceived")]
        private decimal itemQuantityReceived;

        [VirtualColumn("ItemUnitOfMeasure")]
        private string itemUnitOfMeasure;

        [VirtualColumn("ItemTotal")]
        private decimal itemTotal;

        [VirtualColumn("TotalAccrued")]
        private decimal totalAccrued;

        /// <summary>
        /// The only field tagged with Column rather than VirtualColumn. Its type
        /// FederalSunshineClasification is nested in Supplier and is usable here without
        /// qualification because of the using static directive at the top of the file.
        /// </summary>
        [Column("FSRC")]
        private FederalSunshineClasification federalSunshineClasification;

        /// <summary>
        /// Charge_Name and Charge_Description back ChargeName and ChargeDescription, and are
        /// separate from the ChargeTo string above.
        /// </summary>
        [VirtualColumn("Charge_Name")]
        private string chargeToName;

        [VirtualColumn("Charge_Description")]
        private string chargeToDescription;

        [VirtualColumn("Attn")]
        private string attn;

        /// <summary>
        /// Every property is get-only and returns its field unchanged; none converts, formats or
        /// null-checks, so null strings and default numbers pass straight to callers.
        /// </summary>
        public int PurchaseRequestOrderId { get => purchaseRequestOrderId; }
        public string OrderNumber { get => orderNumber; }
        public string RequisitionNumber { get => requisitionNumber; }
        public string Status { get => status; }
        public decimal Total { get => total; }
        public string CurrencySymbol { get => currencySymbol; }
        public string CurrencyThreeLetterCode { get => currrencyThreeLetterCode; }
        public decimal CurrencyConvRate { get => currencyConvRate; }
        public string CurrencyName { get => currencyName; }
        public string SupplierName { get => supplierName; }
        public string SupplierCode { get => supplierCode; }
        public string SupplierPhone { get => supplierPhone; }
        public string SupplierAddress { get => supplierAddress; }
        public string SupplierEmail { get => supplierEmail; }
        public string SupplierContactName { get => supplierContactName; }
        public string SupplierContactEmail { get => supplierContactEmail; }
        public string SupplierContactPhone { get => supplierContactPhone; }
        public string SupplierComment { get => supplierComment; }
        public string SupplierFAO { get => supplierFAO; }
        public string ChargeTo { get => chargeTo; }
        public string DepartmentName { get => departmentName; }
        public string DepartmentLocation { get => departmentLocation; }
        public string DepartmentCode { get => departmentCode; }
        public string CompanyCode { get => companyCode; }
        public string CompanyName { get => companyName; }
        public string CompanyAddress { get => companyAddress; }
        public string CompanyPhone { get => companyPhone; }
        public string CompanyEmail { get => companyEmail; }
        public DateTime CompanyStartsOfFinancialYear { get => companyStartOfFinancialYear; }
        public int CompanyId { get => companyId; }
        public string TermName { get => termName; }
        public string DeliveryName { get => deliveryName; }
        public string DeliveryAddress { get => deliveryAddress; }
        public string DeliveryPhone { get => deliveryPhone; }
        public string DeliveryPaidBy { get => deliveryPaidBy; }
        public DateTime DeliveryDate { get => DateDelivered; }
        public DateTime DateRequested { get => dateRequested; }
        public string RequestedBy { get => requestedBy; }
        public DateTime? DateAuthorized { get => dateAuthorized; }
        public string AuthorizedBy { get => authorizedBy; }
        public DateTime? DateRejected { get => dateRejected; }
        public string RejectedBy { get => rejectedBy; }
        public DateTime? DateCancelled { get => dateCancelled; }
        public string CancelledBy { get => cancelledBy; }
        public string ForwardTo { get => forwardTo; }
        public string Notes { get => notes; }
        public string SupplierNotes { get => supplierNotes; }
        public int ItemPosition { get => itemPosition; }
        public string ItemDescription { get => itemDescription; }
        public string ItemCode { get => itemCode; }
        public decimal ItemPrice { get => itemPrice; }
        public decimal ItemDiscount { get => itemDiscount; }
        public decimal ItemQuantityOrdered { get => itemQuantityOrdered; }
        public decimal ItemQuantityReceived { get => itemQuantityReceived; }
        public string ItemUnitOfMeasure { get => itemUnitOfMeasure; }
        public decimal ItemTotal { get => itemTotal; }
        public decimal TotalAccrued { get => totalAccrued; }
        public FederalSunshineClasification FederalSunshineClasification { get => federalSunshineClasification; }
        public string ChargeName { get => chargeToName; }
        public string ChargeDescription { get => chargeToDescription; }
        public string Attn { get => attn;  }
    }
}
