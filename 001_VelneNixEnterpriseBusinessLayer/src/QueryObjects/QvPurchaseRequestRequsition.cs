/*
 * Exposes one row of the qvPurchaseRequestRequsition table or view as a read-only object. The row
 * joins a purchase request order with its supplier, department, company, currency, delivery terms,
 * approval trail, and quantity and invoice totals. Each private field carries an attribute naming
 * its source column, and a getter-only property returns that field unchanged. Nothing in the class
 * assigns or computes a value, so whatever fills the fields decides everything callers see.
 * Nullable types mark values that can be absent, such as invoiced totals and the authorization,
 * rejection, cancellation and receipt dates.
 */
using static VelneNix.Enterprise.BusinessLayer.Objects.PurchaseRequestOrder;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Enterprise.BusinessLayer.Objects;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using static VelneNix.Enterprise.BusinessLayer.Objects.Supplier;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The Table attribute from System.ComponentModel.DataAnnotations.Schema names the source by
    /// its exact spelling. Renaming the class or property names does not change which columns are
    /// read, because the attribute strings decide that.
    /// </summary>
    [Table("qvPurchaseRequestRequsition")]
    public class QvPurchaseRequestRequsition : VolatileEntity
    {
        /// <summary>
        /// No property in this class has a setter, and no method writes to these fields. Changing a
        /// value therefore means changing the underlying source, not this class.
        /// </summary>
        [VirtualColumn("Purchase_Request_Order_ID")]
        private int purchaseRequestOrderId;
        public int PurchaseRequestOrderId
        {
            get
            {
                return purchaseRequestOrderId;
            }
        }

        [VirtualColumn("PO_No")]
        private string orderNumber;
        public string OrderNumber
        {
            get
            {
                return orderNumber;
            }
        }

        [VirtualColumn("PR_No")]
        private string requisitionNumber;
        public string RequisitionNumber
        {
            get
            {
                return requisitionNumber;
            }
        }

        /// <summary>
        /// PurchaseOrderStatus resolves through the static import of PurchaseRequestOrder. The
        /// stored value must match one of that enum's members for the property to carry a named
        /// status.
        /// </summary>
        [VirtualColumn("Status")]
        private PurchaseOrderStatus status;
        public PurchaseOrderStatus Status
        {
            get
            {
                return status;
            }
        }

        /// <summary>
        /// Order_total is read as a non-nullable decimal, so an unset field reads as 0. That is
        /// unlike the nullable invoiced totals below.
        /// </summary>
        [VirtualColumn("Order_total")]
        private decimal total;
        public decimal Total
        {
            get
            {
                return total;
            }
        }

        /// <summary>
        /// This total is nullable, so a missing invoiced total comes back as null rather than 0.
        /// Callers summing or comparing it must handle null separately from zero.
        /// </summary>
        [VirtualColumn("TotalInvoiced")]
        private decimal? invoiced;
        public decimal? Invoiced
        {
            get
            {
                return invoiced;           
            }
        }

        /// <summary>
        /// Like Invoiced, this total is nullable. It comes from the separate TotalInvoicedApproved
        /// column, so the two totals can differ for the same order.
        /// </summary>
        [VirtualColumn("TotalInvoicedApproved")]
        private decimal? invoicedApproved;
        public decimal? InvoicedApproved
        {
            get
            {
                return invoicedApproved;         
            }
        }

        /// <summary>
        /// This field takes the ThreeLetterCode column. It is returned by CurrencyThreeLetterCode,
        /// not by the property declared directly below it.
        /// </summary>
        [VirtualColumn("ThreeLetterCode")]
        private string currrencyThreeLetterCode;
        /// <summary>
        /// Returns currencySymbol, which is declared after this property and filled from the
        /// Currency_Symbol column.
        /// </summary>
        public string CurrencySymbol
        {
            get
            {
                return currencySymbol;
            }
        }

        [VirtualColumn("Currency_Symbol")]
        private string currencySymbol;
        /// <summary>
        /// Returns currrencyThreeLetterCode, the field mapped to ThreeLetterCode. When editing,
        /// keep the triple-r field name and this getter in step.
        /// </summary>
        public string CurrencyThreeLetterCode
        {
            get
            {
                return currrencyThreeLetterCode;
            }
        }

        /// <summary>
        /// The conversion rate is a non-nullable decimal, so an unset value reads as 0. Any
        /// multiply or divide by it would give zero or throw DivideByZeroException.
        /// </summary>
        [VirtualColumn("Currency_Conv_Rate")]
        private decimal currencyConvRate;
        public decimal CurrencyConvRate
        {
            get
            {
                return currencyConvRate;
            }
        }

         [VirtualColumn("CurrencyName")]
        private string currencyName;
        public string CurrencyName
        {
            get
            {
                return currencyName;
            }
        }


        [VirtualColumn("Supplier_Name")]
        private string supplierName;
        public string SupplierName
        {
            get
            {
                return supplierName;
            }
        }

        [VirtualColumn("SupplierCode")]
        private string supplierCode;
        public string SupplierCode
        {
            get
            {
                return supplierCode;
            }
        }

        [VirtualColumn("Supplier_Phone")]
        private string supplierPhone;
        public string SupplierPhone
        {
            get
            {
                return supplierPhone;
            }
        }

        [VirtualColumn("Supplier_Address")]
        private string supplierAddress;
        public string SupplierAddress
        {
            get
            {
                return supplierAddress;
            }
        }

        [VirtualColumn("Supplier_Email")]
        private string supplierEmail;
        public string SupplierEmail
        {
            get
            {
                return supplierEmail;
            }
        }

        [VirtualColumn("Supplier_Contact_Name")]
        private string supplierContactName;
        public string SupplierContactName
        {
            get
            {
                return supplierContactName;
            }
        }

        [VirtualColumn("Supplier_Contact_Email")]
        private string supplierContactEmail;
        public string SupplierContactEmail
        {
            get
            {
                return supplierContactEmail;
            }
        }


        [VirtualColumn("Supplier_Contact_Phone")]
        private string supplierContactPhone;
        public string SupplierContactPhone
        {
            get
            {
                return supplierContactPhone;
            }
        }

        /// <summary>
        /// This field reads the SupplierComments column, which supplierNotes further down also
        /// reads. SupplierComment and SupplierNotes therefore return the same text for a row.
        /// </summary>
        [VirtualColumn("SupplierComments")]
        private string supplierComment;
        public string SupplierComment
        {
            get
            {
                return supplierComment;
            }
        }

        [VirtualColumn("Supplier_FAO")]
        private string supplierFAO;
        public string SupplierFAO
        {
            get
            {
                return supplierFAO;
            }
        }

        [VirtualColumn("Department_name")]
        private string departmentName;
        public string DepartmentName
        {
            get
            {
                return departmentName;
            }
        }


        [VirtualColumn("Department_Location")]
        private string departmentLocation;
        public string DepartmentLocation
        {
            get
            {
                return departmentLocation;
            }
        }

        [VirtualColumn("Department_Code")]
        private string departmentCode;
        public string DepartmentCode
        {
            get
            {
                return departmentCode;
            }
        }

        [VirtualColumn("CompanyCode")]
        private string companyCode;
        public string CompanyCode
        {
            get
            {
                return companyCode;
            }
        }

        [VirtualColumn("Company_Name")]
        private string companyName;
        public string CompanyName
        {
            get
            {
                return companyName;
            }
        }


        [VirtualColumn("Company_Address")]
        private string companyAddress;
        public string CompanyAddress
        {
            get
            {
                return companyAddress;
            }
        }

        [VirtualColumn("Company_Phone")]
        private string companyPhone;
        public string CompanyPhone
        {
            get
            {
                return companyPhone;
            }
        }

        [VirtualColumn("Company_Email")]
        private string companyEmail;
        public string CompanyEmail
        {
            get
            {
                return companyEmail;
            }
        }

        /// <summary>
        /// Non-nullable DateTime, so an unset value reads as DateTime.MinValue rather than null.
        /// </summary>
        [VirtualColumn("StartOfFinancialYear")]
        private DateTime companyStartOfFinancialYear;
        /// <summary>
        /// The public name has an extra "s" compared with the field and the column. Callers must
        /// use CompanyStartsOfFinancialYear as spelled here.
        /// </summary>
        public DateTime CompanyStartsOfFinancialYear
        {
            get
            {
                return companyStartOfFinancialYear;
            }
        }

        [VirtualColumn("Terms")]
        private string termName;
        public string TermName
        {
            get
            {
                return termName;
            }
        }

        [VirtualColumn("Delivery_Name")]
        private string deliveryName;
        public string DeliveryName
        {
            get
            {
                return deliveryName;
            }
        }

        [VirtualColumn("DeliveryAddress")]
        private string deliveryAddress;
        public string DeliveryAddress
        {
            get
            {
                return deliveryAddress;
            }
        }

        [VirtualColumn("Delivery_Phone")]
        private string deliveryPhone;
        public string DeliveryPhone
        {
            get
            {
                return deliveryPhone;
            }
        }

        [VirtualColumn("Delivery_PaidBy")]
        private string deliveryPaidBy;
        public string DeliveryPaidBy
        {
            get
            {
                return deliveryPaidBy;
            }
        }

        /// <summary>
        /// Delivery and requested dates are non-nullable, unlike the approval-trail dates. A
        /// missing value shows up as DateTime.MinValue, not null.
        /// </summary>
        [VirtualColumn("Delivery_Date")]
        private DateTime deliveryDate;
        public DateTime DeliveryDate
        {
            get
            {
                return deliveryDate;
            }
        }

        [VirtualColumn("Requested_Date")]
        private DateTime dateRequested;
        public DateTime DateRequested
        {
            get
            {
                return dateRequested;
            }
        }

        [VirtualColumn("RequestedBy")]
        private string requestedBy;
        public string RequestedBy
        {
            get
            {
                return requestedBy;
            }
        }

        /// <summary>
        /// The authorized, rejected, cancelled and received dates are nullable, so null means the
        /// event has not been recorded for this order.
        /// </summary>
        [VirtualColumn("Authorized_Date")]
        private DateTime? dateAuthorized;
        public DateTime? DateAuthorized
        {
            get
            {
                return dateAuthorized;
            }
        }

        /// <summary>
        /// The property is named AuthorizedBy, but the field is authorizedByName. Both read the
        /// AuthorizedBy column, which holds a string rather than an id.
        /// </summary>
        [VirtualColumn("AuthorizedBy")]
        private string authorizedByName;
        public string AuthorizedBy
        {
            get
            {
                return authorizedByName;
            }
        }

        [VirtualColumn("RejectedDate")]
        private DateTime? dateRejected;
        public DateTime? DateRejected
        {
            get
            {
                return dateRejected;
            }
        }

        [VirtualColumn("RejectedBy")]
        private string rejectedByName;
        public string RejectedBy
        {
            get
            {
                return rejectedByName;
            }
        }

        [VirtualColumn("Cancelled_Date")]
        private DateTime? dateCancelled;
        public DateTime? DateCancelled
        {
            get
            {
                return dateCancelled;
            }
        }

        [VirtualColumn("CancelledBy")]
        private string cancelledBy;
        public string CancelledBy
        {
            get
            {
                return cancelledBy;
            }
        }

        [VirtualColumn("ForwardTo")]
        private string forwardTo;
        public string ForwardTo
        {
            get
            {
                return forwardTo;
            }
        }

        /// <summary>
        /// Notes reads the Comments column, the order's own comments. Supplier-facing comments come
        /// from SupplierComments instead.
        /// </summary>
        [VirtualColumn("Comments")]
        private string notes;
        public string Notes
        {
            get
            {
                return notes;
            }
        }

        /// <summary>
        /// This is the second mapping of SupplierComments, shared with supplierComment above.
        /// </summary>
        [VirtualColumn("SupplierComments")]
        private string supplierNotes;
        public string SupplierNotes
        {
            get
            {
                return supplierNotes;
            }
        }

        /// <summary>
        /// Ordered and received quantities are non-nullable decimals. For example, 10 ordered and 4
        /// received gives 6 outstanding if a caller subtracts them. The class itself does no such
        /// arithmetic.
        /// </summary>
        [VirtualColumn("TotalQuantityOrdered")]
        private decimal totalQuantityOrdered;
        public decimal TotalQuantityOrdered
        {
            get
            {
                return totalQuantityOrdered;
            }
        }

        [VirtualColumn("TotalQuantityReceived")]
        private decimal totalQuantityReceived;
        public decimal TotalQuantityReceived
        {
            get
            {
                return totalQuantityReceived;
            }
        }

        /// <summary>
        /// Non-nullable decimal, so an unset accrued total reads as 0.
        /// </summary>
        [VirtualColumn("TotalAccrued")]
        private decimal totalAccrued;
        public decimal TotalAccrued
        {
            get
            {
                return totalAccrued;
            }
        }

        [VirtualColumn("DateReceived")]
        private DateTime? dateReceived;
        public DateTime? DateReceived
        {
            get
            {
                return dateReceived;
            }
        }

        /// <summary>
        /// This is the only field here mapped with the standard Column attribute instead of
        /// VirtualColumn. Its column is the short name FSRC. The enum type resolves through the
        /// static import of Supplier.
        /// </summary>
        [Column("FSRC")]
        private FederalSunshineClasification federalSunshineClasification;
        public FederalSunshineClasification FederalSunshineClasification
        {
            get
            {
                return federalSunshineClasification;
            }
        }

        /// <summary>
        /// ChargeName returns the field chargeToName, read from Charge_Name. The property drops the
        /// "To" that the field name has.
        /// </summary>
        [VirtualColumn("Charge_Name")]
        private string chargeToName;
        public string ChargeName
        {
            get 
            {
                return chargeToName;
            }
        }


        [VirtualColumn("Charge_Description")]
        private string chargeToDescription;
        public string ChargeDescription
        {
            get 
            {
                return chargeToDescription; 
            }
        }


        /// <summary>
        /// Attn is mapped and exposed under the same short name as its column, with no expansion.
        /// </summary>
        [VirtualColumn("Attn")]
        private string attn;
        public string Attn
        {
            get {
                return attn;
            }
        }        
    }
}
