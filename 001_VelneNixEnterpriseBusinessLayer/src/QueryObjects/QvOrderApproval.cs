/*
 * Describes one row of the qvOrderApproval source as a read-only object, joining a purchase
 * order's header data with the data of one approval step. The header data covers order and
 * requisition numbers, status, totals, currency, supplier, department, company, delivery details,
 * and who requested, authorized, rejected or cancelled the order. The step data covers the rule
 * name, threshold, version, process type, step number and type, required approver count, approver,
 * date and approval status. Each value sits in a private field whose attribute names its source
 * column, and get-only properties expose a subset of those fields.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
	using VelneNix.Shared.BusinessLayer.Entities;
	using VelneNix.Shared.BusinessLayer.Entities.Metadata;
	using System;
	using System.ComponentModel.DataAnnotations.Schema;
	using Objects;
	using static Objects.ApprovalRule;

    /// <summary>
    /// Ties the class to the table or view named qvOrderApproval, the source of the columns named
    /// on the fields below.
    /// </summary>
    [Table("qvOrderApproval")]
	public class QvOrderApproval : VolatileEntity
    {
        /// <summary>
        /// The attribute string is the source column name, and it often differs from the field
        /// name. Renaming a field leaves its mapping unchanged, but editing the string changes
        /// which column feeds it.
        /// </summary>
        [VirtualColumn("Purchase_Request_Order_ID")]
        private int purchaseRequestOrderId;
        [VirtualColumn("PO_No")]
        private string orderNumber;
        [VirtualColumn("PR_No")]
        private string requisitionNumber;
        /// <summary>
        /// Order-level status, typed as the enum nested in PurchaseRequestOrder. It is separate
        /// from approvalStatus at the end of the class, which belongs to the approval step.
        /// </summary>
        [VirtualColumn("Status")]
        private PurchaseRequestOrder.PurchaseOrderStatus status;
		/// <summary>
		/// Order total paired with the currency fields below. This class holds the conversion rate
		/// but applies it to no amount.
		/// </summary>
		[VirtualColumn("Order_total")]
        private decimal total;
		/// <summary>
		/// Nullable, so a row can carry no invoiced amount at all, which is distinct from an
		/// invoiced amount of zero.
		/// </summary>
		[VirtualColumn("TotalInvoiced")]
		private Nullable<decimal> invoiced;
		[VirtualColumn("TotalInvoicedApproved")]
		private Nullable<decimal> invoicedApproved;
		/// <summary>
		/// The field name is spelled with three r's. CurrencyThreeLetterCode exposes it, so only
		/// the field name carries that spelling.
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
        [VirtualColumn("SupplierContactPhone")]
        private string supplierContactPhone;
        [VirtualColumn("Supplier_Comment")]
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
        [VirtualColumn("Delivery_Date")]
        private DateTime deliveryDate;
        [VirtualColumn("Requested_Date")]
        private DateTime dateRequested;
        [VirtualColumn("RequestedBy")]
        private string requestedBy;
        /// <summary>
        /// The authorized, rejected and cancelled dates are nullable, so an order that never
        /// reached a state carries null. By contrast, the requested and delivery dates are plain
        /// DateTime.
        /// </summary>
        [VirtualColumn("Authorized_Date")]
        private Nullable<DateTime> dateAuthorized;
        [VirtualColumn("AuthorizedBy")]
        private string authorizedByName;
        [VirtualColumn("RejectedDate")]
        private Nullable<DateTime> dateRejected;
        [VirtualColumn("RejectedBy")]
        private string rejectedByName;
        [VirtualColumn("Cancelled_Date")]
        private Nullable<DateTime> dateCancelled;
        [VirtualColumn("CancelledBy")]
        private string cancelledBy;
        [VirtualColumn("ForwardTo")]
        private string forwardTo;
        [VirtualColumn("Comments")]
        private string notes;
        [VirtualColumn("SupplierComments")]
        private string supplierNotes;
        [VirtualColumn("TotalQuantityOrdered")]
        private decimal totalQuantityOrdered;
        [VirtualColumn("TotalQuantityReceived")]
        private decimal totalQuantityReceived;
        [VirtualColumn("TotalAccrued")]
        private decimal totalAccrued;
        /// <summary>
        /// Written with the ? shorthand, which is the same type as the Nullable&lt;DateTime&gt;
        /// form used above.
        /// </summary>
        [VirtualColumn("DateReceived")]
        private DateTime? dateReceived;
        [VirtualColumn("Charge_Name")]
        private string chargeToName;
        [VirtualColumn("Charge_Description")]
        private string chargeToDescription;
        /// <summary>
        /// This is the only field marked with the standard DataAnnotations Column attribute instead
        /// of VirtualColumn. It holds the FederalSunshineClasification enum nested in Supplier.
        /// </summary>
        [Column("FSRC")]
        private Supplier.FederalSunshineClasification federalSunshineClasification;

        /// <summary>
        /// The fields from here to the end describe the approval rule and the step that this row
        /// represents.
        /// </summary>
        [VirtualColumn("ApprovalRuleName")]
        private string approvalRuleName;
        /// <summary>
        /// Nullable, so a rule can carry no threshold value rather than a threshold of zero.
        /// </summary>
        [VirtualColumn("Threshold")]
        private decimal? threshold;
        /// <summary>
        /// Maps Department_Name with a capital N, while departmentName above maps Department_name.
        /// The two are separate fields, read through Department and DepartmentName respectively.
        /// </summary>
        [VirtualColumn("Department_Name")]
        private string department;
        /// <summary>
        /// Version of the approval rule, exposed as VersionNumber.
        /// </summary>
        [VirtualColumn("ApprovalRuleVersion")]
        private int versionNumber;
        [VirtualColumn("ApprovalRuleType")]
        private ApprovalProcessType approvalType;
        [VirtualColumn("StepNumber")]
        private int stepNumber;
        [VirtualColumn("StepType")]
        private ApprovalRuleType stepType;
        /// <summary>
        /// Exposed under the different name RequiredApprovals.
        /// </summary>
        [VirtualColumn("NumberOfRequiredApprovers")]
        private int requiredApprovers;
        [VirtualColumn("ApprovedByUserName")]
        private string approvedBy;
		/// <summary>
		/// Maps the column named only Date, read through ApprovedByDate. Unlike the authorized and
		/// rejected dates, it is not nullable.
		/// </summary>
		[VirtualColumn("Date")]
		private DateTime approvedByDate;
		/// <summary>
		/// Approval status of this step, typed as the enum nested in PurchaseOrderApproval.
		/// </summary>
		[VirtualColumn("ApprovalStatus")]
		private PurchaseOrderApproval.ApprovalStatus approvalStatus;

		#region Properties

		/// <summary>
		/// Each property below only returns its field. The class declares no setter or method that
		/// changes a value, so callers get back exactly what the fields hold.
		/// </summary>
		public int PurchaseRequestOrderId => this.purchaseRequestOrderId;

		public string OrderNumber => this.orderNumber;

        public string RequisitionNumber => this.requisitionNumber;

        public PurchaseRequestOrder.PurchaseOrderStatus Status => this.status;

        public decimal Total => this.total;

        public string CurrencySymbol => this.currencySymbol;

        /// <summary>
        /// Reads the three-r field currrencyThreeLetterCode.
        /// </summary>
        public string CurrencyThreeLetterCode => this.currrencyThreeLetterCode;

        public decimal CurrencyConvRate => this.currencyConvRate;

        public string CurrencyName => this.currencyName;

        public string SupplierName => this.supplierName;

        public string SupplierCode => this.supplierCode;

        public string SupplierPhone => this.supplierPhone;

        public string SupplierAddress => this.supplierAddress;

        public string SupplierEmail => this.supplierEmail;

        public string SupplierContactName => this.supplierContactName;

        public string SupplierContactEmail => this.supplierContactEmail;

        public string SupplierContactPhone => this.supplierContactPhone;

        public string SupplierComment => this.supplierComment;

        public string SupplierFAO => this.supplierFAO;

        public string DepartmentName => this.departmentName;

        public string DepartmentLocation => this.departmentLocation;

        public string DepartmentCode => this.departmentCode;

        public string CompanyCode => this.companyCode;

        public string CompanyName => this.companyName;

        public string CompanyAddress => this.companyAddress;

        public string CompanyPhone => this.companyPhone;

        public string CompanyEmail => this.companyEmail;

        public string TermName => this.termName;

        public string DeliveryName => this.deliveryName;

        public string DeliveryAddress => this.deliveryAddress;

        public string DeliveryPhone => this.deliveryPhone;

        public string DeliveryPaidBy => this.deliveryPaidBy;

        public DateTime DeliveryDate => this.deliveryDate;

        public DateTime DateRequested => this.dateRequested;

        public string RequestedBy => this.requestedBy;

        /// <summary>
        /// Returns null when the order has no authorization date. DateRejected and DateCancelled
        /// behave the same way.
        /// </summary>
        public DateTime? DateAuthorized => this.dateAuthorized;

        /// <summary>
        /// Reads authorizedByName. RejectedBy likewise reads rejectedByName, so these property
        /// names drop the Name suffix of their fields.
        /// </summary>
        public string AuthorizedBy => this.authorizedByName;

        public DateTime? DateRejected => this.dateRejected;

        public string RejectedBy => this.rejectedByName;

        public DateTime? DateCancelled => this.dateCancelled;

        public string CancelledBy => this.cancelledBy;

        public string ForwardTo => this.forwardTo;

        public string Notes => this.notes;

        public string SupplierNotes => this.supplierNotes;

		public string ApprovalRuleName => this.approvalRuleName;

		/// <summary>
		/// Returns the threshold as stored, with null passed through unchanged.
		/// </summary>
		public decimal? Threshold => this.threshold;

		/// <summary>
		/// Reads the field mapped from Department_Name, not the one behind DepartmentName.
		/// </summary>
		public string Department => this.department;

		public int VersionNumber => this.versionNumber;

		public ApprovalProcessType ApprovalType => this.approvalType;

		public int StepNumber => this.stepNumber;

		public ApprovalRuleType StepType => this.stepType;

		/// <summary>
		/// Reads requiredApprovers, the count of approvers the step requires.
		/// </summary>
		public int RequiredApprovals => this.requiredApprovers;

		public string ApprovedBy => this.approvedBy;

		/// <summary>
		/// Step-level status, which can differ from the order-level Status property.
		/// </summary>
		public PurchaseOrderApproval.ApprovalStatus ApprovalStatus => this.approvalStatus;

		/// <summary>
		/// Reads the field mapped from the Date column.
		/// </summary>
		public DateTime ApprovedByDate => this.approvedByDate;
		#endregion
	}
}
