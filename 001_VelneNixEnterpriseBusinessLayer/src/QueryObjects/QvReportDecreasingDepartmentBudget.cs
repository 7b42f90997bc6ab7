/*
 * Represents one row of a budget report as a read-only record that combines department, company,
 * budget limit, purchase order, currency, supplier and delivery values in a single object. Each
 * private field is bound by a VirtualColumn attribute to one column of the source named in the
 * Table attribute. Each public property returns one of those fields unchanged. The class declares
 * no constructor or setters, so its values are whatever the loading code writes into the fields. A
 * value-type field that is never written keeps its language default, such as zero for decimal.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    using System;
    using static VelneNix.Enterprise.BusinessLayer.Objects.Account;
    using static VelneNix.Enterprise.BusinessLayer.Objects.PurchaseRequestOrder;
    using VelneNix.Shared.BusinessLayer.Entities;
    using VelneNix.Shared.BusinessLayer.Entities.Metadata;

    /// <summary>
    /// The source name here is what the mapping uses, so renaming the class or its properties does
    /// not change which table or view is read.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("qvReportDecreasingBudget")]
    public class QvReportDecreasingDepartmentBudget : VolatileEntity
    {
        /// <summary>
        /// The column name in each attribute, not the field or property name, ties a value to the
        /// data, so changing an attribute string changes what gets loaded.
        /// </summary>
        [VirtualColumn("Department_ID")]
        private int id;

        [VirtualColumn("Department_Name")]
        private string departmentName;

        [VirtualColumn("Department_Location")]
        private string location;

        [VirtualColumn("Department_Code")]
        private string departmentCode;

        [VirtualColumn("Company_Name")]
        private string companyName;

        [VirtualColumn("Company_Code")]
        private string companyCode;

        [VirtualColumn("Company_Phone")]
        private string companyPhone;

        [VirtualColumn("Company_EMail")]
        private string companyEmail;

        /// <summary>
        /// Nullable because the column may hold no value, so callers of RemainingBudget must handle
        /// null rather than read it as zero.
        /// </summary>
        [VirtualColumn("RemainingBudget")]
        private decimal? remainingBudget;

        /// <summary>
        /// Non-nullable, so a row with no value here reads as 0, which is indistinguishable from a
        /// real zero total.
        /// </summary>
        [VirtualColumn("NegativeOrderTotalBaseCurrency")]
        private decimal negativeOrderTotalBaseCurrency;

        /// <summary>
        /// The enum is reached through the using static directives, which bring the nested types of
        /// Account and PurchaseRequestOrder into scope; the same applies to PurchaseOrderStatus
        /// below.
        /// </summary>
        [VirtualColumn("CurrentFinancialPeriodType")]
        private FinancialPeriodTypeEnum currentFinancialPeriodType;

        /// <summary>
        /// Limit, AllocatedLimit and UnallocatedLimit are each read from their own column, and no
        /// code here checks that the allocated and unallocated parts add up to Limit.
        /// </summary>
        [VirtualColumn("Limit")]
        private decimal? limit;

        [VirtualColumn("AllocatedLimit")]
        private decimal? allocatedLimit;

        [VirtualColumn("UnallocatedLimit")]
        private decimal? unallocatedLimit;

        [VirtualColumn("PO_No")]
        private string orderNumber;

        [VirtualColumn("PR_No")]
        private string requisitionNumber;

        /// <summary>
        /// Same lookup as above: PurchaseOrderStatus is resolved through the using static
        /// directives.
        /// </summary>
        [VirtualColumn("Status")]
        private PurchaseOrderStatus status;

        [VirtualColumn("Authorized_Date")]
        private DateTime? dateAuthorized;

        [VirtualColumn("Authorized_Email")]
        private string authorizedByEmail;

        [VirtualColumn("BudgetingDate")]
        private DateTime? budgetingDate;

        [VirtualColumn("AuthorizedBy")]
        private string authorizedBy;

        /// <summary>
        /// Total and InvoicedTotal are independent columns, and nothing in this class compares one
        /// with the other.
        /// </summary>
        [VirtualColumn("Order_total")]
        private decimal total;

        [VirtualColumn("InvoicedTotal")]
        private decimal invoicedTotal;

        [VirtualColumn("ThreeLetterCode")]
        private string currrencyThreeLetterCode;

        [VirtualColumn("Currency_Symbol")]
        private string currencySymbol;

        [VirtualColumn("CurrencyName")]
        private string currencyName;

        /// <summary>
        /// Non-nullable like the totals, so a missing rate reads as 0; any conversion that
        /// multiplies by it would give 0, and any that divides by it would throw.
        /// </summary>
        [VirtualColumn("Currency_Conv_Rate")]
        private decimal currencyConvRate;

        [VirtualColumn("Supplier_Name")]
        private string supplierName;

        [VirtualColumn("SupplierCode")]
        private string supplierCode;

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

        [VirtualColumn("Delivery_Date")]
        private DateTime? deliveryDate;

        [VirtualColumn("Requested_Date")]
        private DateTime? dateRequested;

        [VirtualColumn("RequestedBy")]
        private string requestedBy;

        [VirtualColumn("Comments")]
        private string notes;

        [VirtualColumn("SupplierComments")]
        private string supplierNotes;

        /// <summary>
        /// Nullable, so a row may carry no account; AccountId then returns null.
        /// </summary>
        [VirtualColumn("AccountID")]
        private int? accountId;

        /// <summary>
        /// Every property is get-only and only returns its field, so the object cannot be changed
        /// through its public surface after loading.
        /// </summary>
        public int Id
        {
            get => this.id;
        }

        public string DepartmentName
        {
            get => this.departmentName;
        }

        public string Location
        {
            get => this.location;
        }

        public string DepartmentCode
        {
            get => this.departmentCode;
        }

        public string CompanyName
        {
            get => this.companyName;
        }

        public string CompanyCode
        {
            get => this.companyCode;
        }

        public string CompanyPhone
        {
            get => this.companyPhone;
        }

        public string CompanyEmail
        {
            get => this.companyEmail;
        }

        public decimal? RemainingBudget
        {
            get => this.remainingBudget;
        }

        public decimal NegativeOrderTotalBaseCurrency
        {
            get => this.negativeOrderTotalBaseCurrency;
        }

        public FinancialPeriodTypeEnum CurrentFinancialPeriodType
        {
            get => this.currentFinancialPeriodType;
        }

        public decimal? Limit
        {
            get => this.limit;
        }

        public decimal? AllocatedLimit
        {
            get => this.allocatedLimit;
        }

        public decimal? UnallocatedLimit
        {
            get => this.unallocatedLimit;
        }

        public string OrderNumber
        {
            get => this.orderNumber;
        }

        public string RequisitionNumber
        {
            get => this.requisitionNumber;
        }

        public PurchaseOrderStatus Status
        {
            get => this.status;
        }

        public DateTime? DateAuthorized
        {
            get => this.dateAuthorized;
        }

        public string AuthorizedByEmail
        {
            get => this.authorizedByEmail;
        }

        public DateTime? BudgetingDate
        {
            get => this.budgetingDate;
        }

        public string AuthorizedBy
        {
            get => this.authorizedBy;
        }

        public decimal Total
        {
            get => this.total;
        }

        public decimal InvoicedTotal
        {
            get => this.invoicedTotal;
        }

        /// <summary>
        /// The property name matches the column name ThreeLetterCode rather than the field name.
        /// </summary>
        public string ThreeLetterCode
        {
            get => this.currrencyThreeLetterCode;
        }

        public string CurrencySymbol
        {
            get => this.currencySymbol;
        }

        public string CurrencyName
        {
            get => this.currencyName;
        }

        public decimal CurrencyConvRate
        {
            get => this.currencyConvRate;
        }

        public string SupplierName
        {
            get => this.supplierName;
        }

        public string SupplierCode
        {
            get => this.supplierCode;
        }

        public string TermName
        {
            get => this.termName;
        }

        public string DeliveryName
        {
            get => this.deliveryName;
        }

        public string DeliveryAddress
        {
            get => this.deliveryAddress;
        }

        public string DeliveryPhone
        {
            get => this.deliveryPhone;
        }

        public string DeliveryPaidBy
        {
            get => this.deliveryPaidBy;
        }

        public DateTime? DeliveryDate
        {
            get => this.deliveryDate;
        }

        public DateTime? DateRequested
        {
            get => this.dateRequested;
        }

        public string RequestedBy
        {
            get => this.requestedBy;
        }

        public string Notes
        {
            get => this.notes;
        }

        public string SupplierNotes
        {
            get => this.supplierNotes;
        }

        /// <summary>
        /// Returns null when the row has no account, as noted on the field.
        /// </summary>
        public int? AccountId
        {
            get => this.accountId;
        }
    }
}
