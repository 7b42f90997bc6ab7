/*
 * Holds one row of the qvOrderAuditTrail source as a read-only object. Each private field is
 * linked to a source column name by an attribute, and a public expression-bodied property returns
 * that field unchanged. A row pairs a purchase request order's header data (numbers, status,
 * totals, currency, supplier, department, company, terms, delivery and approval steps) with a
 * single event's name, date and comments. No member of this class assigns a field, so each field
 * holds only what is written into it from outside the class and otherwise keeps its type's default
 * value.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using static VelneNix.Enterprise.BusinessLayer.Objects.PurchaseRequestOrder;
using static VelneNix.Enterprise.BusinessLayer.Objects.Supplier;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// Attribute strings differ in style from the field names (Order_total feeds total, PO_No feeds
    /// orderNumber, Comments feeds notes), so trace a value back to its source by the attribute
    /// string, not by the field name.
    /// </summary>
    [Table("qvOrderAuditTrail")]
    public class QvOrderAuditTrail : VolatileEntity
    {
        #region Columns Metadata

        [VirtualColumn("Purchase_Request_Order_ID")]
        private int purchaseRequestOrderId;
        [VirtualColumn("PO_No")]
        private string orderNumber;
        [VirtualColumn("PR_No")]
        private string requisitionNumber;
        [VirtualColumn("Status")]
        private PurchaseOrderStatus status;
        [VirtualColumn("Order_total")]
        private decimal total;

        /// <summary>
        /// These invoiced totals are nullable, so a missing amount can be held as null instead of
        /// zero, whereas total and the quantity fields are plain decimals that default to 0 when
        /// unset.
        /// </summary>
        [VirtualColumn("TotalInvoiced")]
        private decimal? invoiced;
        [VirtualColumn("TotalInvoicedApproved")]
        private decimal? invoicedApproved;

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
        /// The attribute string SupplierComments is also used on supplierNotes further down, so
        /// SupplierComment and SupplierNotes are both tied to that one column name.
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
        /// Unlike the authorized, rejected and cancelled dates, this field is non-nullable, so if
        /// nothing assigns it DeliveryDate returns DateTime.MinValue rather than null. The same
        /// holds for dateRequested and eventDate.
        /// </summary>
        [VirtualColumn("Delivery_Date")]
        private DateTime deliveryDate;

        [VirtualColumn("Requested_Date")]
        private DateTime dateRequested;
        [VirtualColumn("RequestedBy")]
        private string requestedBy;

        /// <summary>
        /// Each approval step pairs a nullable date with a string naming who acted. A row can
        /// therefore show a step with no date, and the date and name are separate columns that are
        /// not checked against each other here.
        /// </summary>
        [VirtualColumn("Authorized_Date")]
        private DateTime? dateAuthorized;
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
        /// <summary>
        /// Carries the same column name as supplierComment, so this field and supplierComment are
        /// both linked to SupplierComments.
        /// </summary>
        [VirtualColumn("SupplierComments")]
        private string supplierNotes;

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

        [Column("FSRC")]
        private FederalSunshineClasification federalSunshineClasification;


        /// <summary>
        /// The event fields describe a single audit event. The order columns above sit beside them
        /// in the same row, so one order's header values appear with each of its events.
        /// </summary>
        [VirtualColumn("Event_SystemComment")]
        private string eventSystemComment;
        [VirtualColumn("Event_UserComment")]
        private string eventUserComment;
        [VirtualColumn("Event_Date")]
        private DateTime eventDate;
        [VirtualColumn("User_Name")]
        private string userName;
        [VirtualColumn("OrderEvent_Name")]
        private string eventName;


        #endregion

        #region Properties

        /// <summary>
        /// Every property is a getter that returns its field directly. Callers can read the row but
        /// cannot change it through the public members, and no property computes or converts
        /// anything.
        /// </summary>
        public int PurchaseRequestOrderId => purchaseRequestOrderId;
        public string OrderNumber => orderNumber;
        public string RequisitionNumber => requisitionNumber;

        public PurchaseOrderStatus Status => status;

        public decimal Total => total;

        #region Currency
        public string CurrencySymbol => currencySymbol;
        /// <summary>
        /// Reads currrencyThreeLetterCode, the field tied to the ThreeLetterCode column, spelled as
        /// declared above.
        /// </summary>
        public string CurrencyThreeLetterCode => currrencyThreeLetterCode;
        public decimal CurrencyConvRate => currencyConvRate;
        public string CurrencyName => currencyName;
        #endregion

        #region Supplier
        public string SupplierName => supplierName;
        public string SupplierCode => supplierCode;
        public string SupplierPhone => supplierPhone;
        public string SupplierAddress => supplierAddress;
        public string SupplierEmail => supplierEmail;
        public string SupplierContactName => supplierContactName;
        public string SupplierContactEmail => supplierContactEmail;
        public string SupplierContactPhone => supplierContactPhone;
        public string SupplierComment => supplierComment;

        public string SupplierFAO => supplierFAO;
        #endregion

        #region Department
        public string DepartmentName => departmentName;
        public string DepartmentLocation => departmentLocation;
        public string DepartmentCode => departmentCode;
        #endregion

        #region Company
        public string CompanyCode => companyCode;
        public string CompanyName => companyName;
        public string CompanyAddress => companyAddress;
        public string CompanyPhone => companyPhone;
        public string CompanyEmail => companyEmail;
        #endregion

        #region Terms
        public string TermName => termName;

        #endregion

        #region Delivery
        public string DeliveryName => deliveryName;
        public string DeliveryAddress => deliveryAddress;
        public string DeliveryPhone => deliveryPhone;
        public string DeliveryPaidBy => deliveryPaidBy;
        public DateTime DeliveryDate => deliveryDate;
        #endregion

        #region Requested
        public DateTime DateRequested => dateRequested;
        public string RequestedBy => requestedBy;
        #endregion        

        #region Authorized
        /// <summary>
        /// A null date here means no value was assigned. Check HasValue before reading Value,
        /// because reading Value on a null DateTime? throws InvalidOperationException.
        /// </summary>
        public DateTime? DateAuthorized => dateAuthorized;
        /// <summary>
        /// Returns authorizedByName, a plain name string taken from the AuthorizedBy column rather
        /// than any user identifier. RejectedBy does the same with rejectedByName.
        /// </summary>
        public string AuthorizedBy => authorizedByName;
        #endregion

        #region Rejected
        public DateTime? DateRejected => dateRejected;
        public string RejectedBy => rejectedByName;
        #endregion

        #region Cancelled
        public DateTime? DateCancelled => dateCancelled;
        public string CancelledBy => cancelledBy;
        #endregion

        public string ForwardTo => forwardTo;

        public string Notes => notes;
        public string SupplierNotes => supplierNotes;

        #region Event
        public string EventSystemComment => eventSystemComment;
        public string EventUserComment => eventUserComment;
        /// <summary>
        /// Non-nullable like DeliveryDate, so an unset event date reads as DateTime.MinValue.
        /// Compare against that value rather than null when checking whether a row carries an
        /// event.
        /// </summary>
        public DateTime EventDate => eventDate;
        public string EventName => eventName;
        #endregion

        #endregion
    }
}
