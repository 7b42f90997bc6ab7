/*
 * Holds one stock requisition as a record of the stockroom.StockRequisition table. Each mapped
 * field carries a Column attribute, and most also carry an AuditableField attribute with an order
 * number. For each stage (requested, partially authorized, authorized, forwarded, rejected,
 * cancelled), the person's id is stored next to plain first name, last name and email columns.
 * Object references for users, stocks, locations, items, approvals and audit trails sit beside the
 * id fields without any column mapping. Computed properties work out state when read: quantity
 * totals sum the items, IsOpened and IsClosed test the status, AlreadyEmailed scans the audit
 * trails, and CanSendEmailToSupplier excludes three requisition types.
 */
namespace VelneNix.Enterprise.BusinessLayer.Objects
{
	using System;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Linq;
	using NodaTime;
	using VelneNix.Enterprise.BusinessLayer;
	using VelneNix.Enterprise.BusinessLayer.Interfaces;
	using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
	using VelneNix.Enterprise.BusinessLayer.Resources;
	using VelneNix.Shared.BusinessLayer;
	using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
	using VelneNix.Shared.BusinessLayer.Audit.Metadata;
	using VelneNix.Shared.BusinessLayer.Entities.Base;
	using VelneNix.Shared.BusinessLayer.Entities.Metadata;
	using VelneNix.Shared.BusinessLayer.Enums;
	using VelneNix.Shared.BusinessLayer.Interfaces;

	/// <summary>
	/// Represent the Stock Requisition entity.
	/// </summary>
	[Table("stockroom.StockRequisition")]
	[UrlPath("StockRequisition/View")]
	[FilePathAttibute("StockRequisitions", 5)]
	public partial class StockRequisition : ShAuditBase, ISinglePrimaryKeyEntity, IApprovable, IAttributeContainer
	{
		/// <summary>
		/// SCHEME_PREFIX is private to this class, while the prefix, filter and id constants below
		/// are protected, so derived classes can use them too.
		/// </summary>
		private const string SCHEME_PREFIX = "P";
		protected const string BY_STOCK_REQUISITION_NUMBER_FILTER = "ByStockRequisitionNumber";
		protected const string BY_PURCHASE_ORDER_FILTER = "ByPurchaseOrder";
		protected const string FILTER_STOCK_REQUISITION_NUMBER = "StockRequisitionNumber";
		protected const string FILTER_PURCHASE_ORDER = "PurchaseOrderId";
		protected const string REQ_PREFIX = "SRQ";
		protected const string GRP_PREFIX = "SRG";
		protected const int EXTERNAL_STOCK_ID = 1;
		/// <summary>
		/// Joins a first and last name with one space for the FullName properties. With first "A"
		/// and last "B" the result is "A B". When both parts are null, string.Format treats them as
		/// empty and returns a single space rather than null.
		/// </summary>
		protected const string FULL_NAME_FORMAT = "{0} {1}";
		/// <summary>
		/// Public URL templates filled positionally by string.Format. The view and department
		/// templates take two arguments and the quick action template takes three. In all three,
		/// the first argument comes before the path text.
		/// </summary>
		public const string REQUISITION_VIEW_URL = "{0}/StockRequisition/View/{1}";
		public const string REQUISITION_QUICKACTION_URL = "{0}/Login/ActionLogin/{1}/3/{2}";
		public const string DEPARTMENT_INCREASEBUDGET_URL = "{0}/Administration/Department/{1}";
		private const string BASE_TYPE_NAME = "VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition";

		/// <summary>
		/// Primary key. The only public access is the getter-only Id property, so code outside the
		/// class cannot assign the key through it.
		/// </summary>
		[Key]
		[Column("Id")]
		[AuditableField(1, AuditableFieldAttribute.SpecialFormat.None)]
		protected int id;

		/// <summary>
		/// Of all the fields here, this is the only one that also carries
		/// AuditTrailEmailEntityName.
		/// </summary>
		[Column("RequisitionNumber")]
		[AuditableField(2, AuditableFieldAttribute.SpecialFormat.None)]
		[AuditTrailEmailEntityName]
		protected string requisitionNumber;

		[Column("GroupNumber")]
		[AuditableField(3, AuditableFieldAttribute.SpecialFormat.None)]
		protected string groupNumber;

		/// <summary>
		/// The two stock ids are non-nullable, unlike the department, person and location ids that
		/// follow. An unset stock id therefore reads as 0 rather than null.
		/// </summary>
		[Column("RequisitionForStockId")]
		[AuditableField(4, AuditableFieldAttribute.SpecialFormat.None)]
		protected int requisitionForStockId;

		[Column("RequisitionFromStockId")]
		[AuditableField(5, AuditableFieldAttribute.SpecialFormat.None)]
		protected int requisitionFromStockId;

		[Column("DepartmentId")]
		[AuditableField(6, AuditableFieldAttribute.SpecialFormat.None)]
		protected int? departmentId;

		[Column("RequisitionedForId")]
		[AuditableField(7, AuditableFieldAttribute.SpecialFormat.None)]
		protected int? requisitionedForId;

		[Column("DeliveryLocationId")]
		[AuditableField(8, AuditableFieldAttribute.SpecialFormat.None)]
		protected int? deliveryLocationId;

		[Column("DeliveryName")]
		[AuditableField(9, AuditableFieldAttribute.SpecialFormat.None)]
		protected string deliveryName;

		[Column("DeliveryAddress")]
		[AuditableField(10, AuditableFieldAttribute.SpecialFormat.None)]
		protected string deliveryAddress;

		/// <summary>
		/// Non-nullable, so a delivery date that was never assigned holds DateTime.MinValue, the
		/// default for DateTime.
		/// </summary>
		[Column("DeliveryDate")]
		[AuditableField(11, AuditableFieldAttribute.SpecialFormat.None)]
		protected DateTime deliveryDate;

		[Column("SupplyLocationId")]
		[AuditableField(12, AuditableFieldAttribute.SpecialFormat.None)]
		protected int? supplyLocationId;

		/// <summary>
		/// Status drives IsOpened and IsClosed, and Type drives CanSendEmailToSupplier, so any new
		/// enum value has to be checked against those properties.
		/// </summary>
		[Column("Status")]
		[AuditableField(13, AuditableFieldAttribute.SpecialFormat.None)]
		protected StockRequisitionStatus status;

		[Column("Type")]
		[AuditableField(14, AuditableFieldAttribute.SpecialFormat.None)]
		protected StockRequisitionType type;

		/// <summary>
		/// The column is named Reason but holds an int id. The reason field further down holds a
		/// StockRequisitionReason reference.
		/// </summary>
		[Column("Reason")]
		[AuditableField(15, AuditableFieldAttribute.SpecialFormat.None)]
		protected int reasonId;

		[Column("ReasonComment")]
		[AuditableField(16, AuditableFieldAttribute.SpecialFormat.None)]
		protected string reasonComment;

		[Column("PurchaseOrderId")]
		[AuditableField(17, AuditableFieldAttribute.SpecialFormat.None)]
		protected int? purchaseOrderId;

		/// <summary>
		/// Each person is stored as an audited id plus first name, last name and email columns that
		/// have no AuditableField attribute. For a stage, only the id and the date are audited
		/// fields.
		/// </summary>
		[Column("RequestedById")]
		[AuditableField(18, AuditableFieldAttribute.SpecialFormat.None)]
		protected int requestedById;

		[Column("RequestedFirstName")]
		protected string requestedFirstName;

		[Column("RequestedLastName")]
		protected string requestedLastName;

		[Column("RequestedEmail")]
		protected string requestedEmail;

		[Column("RequestedDate")]
		[AuditableField(19, AuditableFieldAttribute.SpecialFormat.None)]
		protected DateTime requestedDate;

		[Column("PartiallyAuthorizedById")]
		[AuditableField(20, AuditableFieldAttribute.SpecialFormat.None)]
		protected int? partiallyAuthorizedById;

		[Column("PartiallyAuthorizedFirstName")]
		protected string partiallyAuthorizedFirstName;

		[Column("PartiallyAuthorizedLastName")]
		protected string partiallyAuthorizedLastName;

		[Column("PartiallyAuthorizedEmail")]
		protected string partiallyAuthorizedEmail;

		/// <summary>
		/// Stage dates are nullable, unlike RequestedDate, so a stage with no recorded date reads
		/// as null instead of DateTime.MinValue.
		/// </summary>
		[Column("PartiallyAuthorizedDate")]
		[AuditableField(21, AuditableFieldAttribute.SpecialFormat.None)]
		protected DateTime? partiallyAuthorizedDate;

		[Column("AuthorizedById")]
		[AuditableField(22, AuditableFieldAttribute.SpecialFormat.None)]
		protected int? authorizedById;

		[Column("AuthorizedFirstName")]
		protected string authorizedFirstName;

		[Column("AuthorizedLastName")]
		protected string authorizedLastName;

		[Column("AuthorizedEmail")]
		protected string authorizedEmail;

		[Column("AuthorizedDate")]
		[AuditableField(23, AuditableFieldAttribute.SpecialFormat.None)]
		protected DateTime? authorizedDate;

		[Column("ForwardToId")]
		[AuditableField(24, AuditableFieldAttribute.SpecialFormat.None)]
		protected int? forwardToId;

		[Column("ForwardToFirstName")]
		protected string forwardToFirstName;

		[Column("ForwardToLastName")]
		protected string forwardToLastName;

		[Column("ForwardToEmail")]
		protected string forwardToEmail;

		[Column("RejectedById")]
		[AuditableField(25, AuditableFieldAttribute.SpecialFormat.None)]
		protected int? rejectedById;

		[Column("RejectedByFirstName")]
		protected string rejectedByFirstName;

		[Column("RejectedByLastName")]
		protected string rejectedByLastName;

		[Column("RejectedByEmail")]
		protected string rejectedByEmail;

		[Column("RejectedDate")]
		[AuditableField(26, AuditableFieldAttribute.SpecialFormat.None)]
		protected DateTime? rejectedDate;

		[Column("CancelledById")]
		[AuditableField(27, AuditableFieldAttribute.SpecialFormat.None)]
		protected int? cancelledById;

		[Column("CancelledEmail")]
		protected string cancelledEmail;

		[Column("CancelledFirstName")]
		protected string cancelledFirstName;

		[Column("CancelledLastName")]
		protected string cancelledLastName;

		[Column("CancelledDate")]
		[AuditableField(28, AuditableFieldAttribute.SpecialFormat.None)]
		protected DateTime? cancelledDate;

		/// <summary>
		/// Edit fields covering an editor id, a pending change id, a parent id, a revision number,
		/// a comment and an edit status, all of them audited.
		/// </summary>
		[Column("EditById")]
		[AuditableField(29, AuditableFieldAttribute.SpecialFormat.None)]
		protected int? editById;

		[Column("EditPendingChangeId")]
		[AuditableField(30, AuditableFieldAttribute.SpecialFormat.None)]
		protected int? editPendingChangeId;

		[Column("EditParentId")]
		[AuditableField(31, AuditableFieldAttribute.SpecialFormat.None)]
		protected int? editParentId;

		/// <summary>
		/// Non-nullable, so a requisition that was never revised reads revision number 0.
		/// </summary>
		[Column("EditRevisionNumber")]
		[AuditableField(32, AuditableFieldAttribute.SpecialFormat.None)]
		protected int editRevisionNumber;

		[Column("EditComment")]
		[AuditableField(33, AuditableFieldAttribute.SpecialFormat.None)]
		protected string editComment;

		[Column("EditStatus")]
		[AuditableField(34, AuditableFieldAttribute.SpecialFormat.None)]
		protected StockRequisitionEditStatus editStatus;

		/// <summary>
		/// The total and the conversion rate are decimals mapped without AuditableField, so changes
		/// to them are not marked for audit by that attribute.
		/// </summary>
		[Column("RequisitionTotal")]
		protected decimal requisitionTotal;

		[Column("CurrencyConvRate")]
		protected decimal currencyConvRate;

		[Column("Comments")]
		[AuditableField(35, AuditableFieldAttribute.SpecialFormat.None)]
		protected string comments;

		/// <summary>
		/// The audit order numbers do not follow field order here: DuplicateOfId carries 37 while
		/// CompanyId further down carries 36.
		/// </summary>
		[Column("DuplicateOfId")]
		[AuditableField(37, AuditableFieldAttribute.SpecialFormat.None)]
		protected int? duplicateOfId;

		[Column("DuplicateOfNumber")]
		protected string duplicateOfNumber;

		/// <summary>
		/// CompanyCode is mapped without an audit attribute, while the companyId column below it is
		/// audited.
		/// </summary>
		[Column("CompanyCode")]
		protected string companyCode;

		[Column("CompanyId")]
		[AuditableField(36, AuditableFieldAttribute.SpecialFormat.None)]
		protected int? companyId;

		/// <summary>
		/// Deletion is a stored boolean column with no audit attribute, readable and writable
		/// through IsDeleted.
		/// </summary>
		[Column("IsDeleted")]
		protected bool isDeleted;

		/// <summary>
		/// Current approval step id, not audited. It sits next to the currentApprovalRuleStep
		/// reference declared below.
		/// </summary>
		[Column("CurrentApprovalRuleStepId")]
		protected int? currentApprovalRuleStepId;

		/// <summary>
		/// These values use VirtualColumn instead of Column. The name fields and createdByEmail are
		/// exposed through getter-only properties, so callers can read them but never set them.
		/// </summary>
		[VirtualColumn("DepartmentName")]
		protected string departmentName;

		[VirtualColumn("RequisitionedForName")]
		protected string requisitionedForName;

		[VirtualColumn("DeliveryLocationName")]
		protected string deliveryLocationName;

		[VirtualColumn("SupplyLocationName")]
		protected string supplyLocationName;

		[VirtualColumn("CreatedByEmail")]
		protected string createdByEmail;

		/// <summary>
		/// The two location address fields are private, unlike the other VirtualColumn fields,
		/// which are protected.
		/// </summary>
		[VirtualColumn("DeliveryLocationAddress")]
		private string deliveryLocationAddress;

		[VirtualColumn("SupplyLocationAddress")]
		private string supplyLocationAddress;

		/// <summary>
		/// Object references that stand beside the id columns above. They carry no Column
		/// attribute, so the int id fields, not these references, are the mapped values.
		/// </summary>
		private User requestedBy;
		private User authorizedBy;

		private User forwardTo;

		private User rejectedBy;

		private User cancelledBy;

		private Stock requisitionForStock;

		private Stock requisitionFromStock;

		private Department department;

		private User requisitionedFor;

		private Company company;

		private DeliveryLocation deliveryLocation;

		private DeliveryLocation supplyLocation;

		/// <summary>
		/// Collections of items, revisions, approvals, audit trails and forwarded approvals
		/// belonging to this requisition, none of them column-mapped.
		/// </summary>
		private StockRequisitionItemCollection requisitionItems;

		private StockRequisitionCollection revisions;

		private StockRequisition pendingChange;

		private StockRequisitionApprovalCollection approvals;

		private StockRequisitionAuditTrailCollection auditTrails;

		private StockRequisitionReason reason;

		private ApprovalRuleStep currentApprovalRuleStep;

		private StockRequisitionApprovalCollection forwardForApprovals;

		Filter filter;

		object[] args;

		/// <summary>
		/// Workflow state with no Column attribute, so these values live only on the instance. Of
		/// the three flags, only isQuickApproval is exposed, through IsQuickApproval.
		/// </summary>
		protected StockRequisition parentRequisition;
		protected bool isAutomaticForward;
		protected bool isLastApprovalInStep;
		protected bool isQuickApproval;

		/// <summary>
		/// Getter only, matching the Key field: the id can be read but not assigned through this
		/// property.
		/// </summary>
		public int Id
		{
			get { return this.id; }
		}

		public string RequisitionNumber
		{
			get { return this.requisitionNumber; }
			set { this.requisitionNumber = value; }
		}

		public string GroupNumber
		{
			get { return this.groupNumber; }
			set { this.groupNumber = value; }
		}

		public StockRequisitionStatus Status
		{
			get { return this.status; }
			set { this.status = value; }
		}

		public StockRequisitionType Type
		{
			get { return this.type; }
			set { this.type = value; }
		}

		public int? PurchaseOrderId
		{
			get { return this.purchaseOrderId; }
			set { this.purchaseOrderId = value; }
		}

		public int ReasonId
		{
			get { return this.reasonId; }
			set { this.reasonId = value; }
		}

		public string ReasonComment
		{
			get { return this.reasonComment; }
			set { this.reasonComment = value; }
		}

		public int RequisitionForStockId
		{
			get { return this.requisitionForStockId; }
			set { this.requisitionForStockId = value; }
		}

		public int RequisitionFromStockId
		{
			get { return this.requisitionFromStockId; }
			set { this.requisitionFromStockId = value; }
		}

		public int? DepartmentId
		{
			get { return this.departmentId; }
			set { this.departmentId = value; }
		}

		public int? RequisitionedForId
		{
			get { return this.requisitionedForId; }
			set { this.requisitionedForId = value; }
		}

		public int? DeliveryLocationId
		{
			get { return this.deliveryLocationId; }
			set { this.deliveryLocationId = value; }
		}

		public string DeliveryName
		{
			get { return this.deliveryName; }
			set { this.deliveryName = value; }
		}

		public string DeliveryAddress
		{
			get { return this.deliveryAddress; }
			set { this.deliveryAddress = value; }
		}

		public DateTime DeliveryDate
		{
			get { return this.deliveryDate; }
			set { this.deliveryDate = value; }
		}

		public int? SupplyLocationId
		{
			get { return this.supplyLocationId; }
			set { this.supplyLocationId = value; }
		}

		public int RequestedById
		{
			get { return this.requestedById; }
			set { this.requestedById = value; }
		}

		public string RequestedFirstName
		{
			get { return this.requestedFirstName; }
			// The requester's names and email can be set only from within the same assembly. The
			// authorized, forwarded, rejected and cancelled names, emails and dates have getters
			// only, although their ids stay publicly settable.
			internal set { this.requestedFirstName = value; }
		}

		public string RequestedByFullName
		{
			// Built on each read from the current first and last names. An empty or missing name
			// still yields the separating space.
			get { return string.Format(StockRequisition.FULL_NAME_FORMAT, this.RequestedFirstName, this.RequestedLastName); }
		}

		public string RequestedLastName
		{
			get { return this.requestedLastName; }
			internal set { this.requestedLastName = value; }
		}

		public string RequestedEmail
		{
			get { return this.requestedEmail; }
			internal set { this.requestedEmail = value; }
		}

		public DateTime RequestedDate
		{
			get { return this.requestedDate; }
			set { this.requestedDate = value; }
		}

		public bool IsQuickApproval
		{
			get { return this.isQuickApproval; }
			set { this.isQuickApproval = value; }
		}

		/// <summary>
		/// Public setter for the authorizer id, while AuthorizedFirstName, AuthorizedLastName,
		/// AuthorizedEmail and AuthorizedDate below expose no setter.
		/// </summary>
		public int? AuthorizedById
		{
			get { return this.authorizedById; }
			set { this.authorizedById = value; }
		}

		public string AuthorizedFirstName
		{
			get { return this.authorizedFirstName; }
		}

		public string AuthorizedLastName
		{
			get { return this.authorizedLastName; }
		}

		public string AuthorizedEmail
		{
			get { return this.authorizedEmail; }
		}

		public string AuthorizedByFullName
		{
			get { return string.Format(StockRequisition.FULL_NAME_FORMAT, this.AuthorizedFirstName, this.AuthorizedLastName); }
		}

		public DateTime? AuthorizedDate
		{
			get { return this.authorizedDate; }
		}

		public int? ForwardToId
		{
			get { return this.forwardToId; }
			set { this.forwardToId = value; }
		}

		public string ForwardToFirstName
		{
			get { return this.forwardToFirstName; }
		}

		public string ForwardToLastName
		{
			get { return this.forwardToLastName; }
		}

		public string ForwardToEmail
		{
			get { return this.forwardToEmail; }
		}

		public string ForwardToFullName
		{
			get { return string.Format(StockRequisition.FULL_NAME_FORMAT, this.ForwardToFirstName, this.ForwardToLastName); }
		}

		public string RejectedByFullName
		{
			get { return string.Format(StockRequisition.FULL_NAME_FORMAT, this.RejectedByFirstName, this.RejectedByLastName); }
		}

		public int? RejectedById
		{
			get { return this.rejectedById; }
			set { this.rejectedById = value; }
		}

		public string RejectedByFirstName
		{
			get { return this.rejectedByFirstName; }
		}

		public string RejectedByLastName
		{
			get { return this.rejectedByLastName; }
		}

		public string RejectedByEmail
		{
			get { return this.rejectedByEmail; }
		}

		public DateTime? RejectedDate
		{
			get { return this.rejectedDate; }
		}

		public int? CancelledById
		{
			get { return this.cancelledById; }
			set { this.cancelledById = value; }
		}

		public string CancelledFirstName
		{
			get { return this.cancelledFirstName; }
		}

		public string CancelledLastName
		{
			get { return this.cancelledLastName; }
		}

		public string CancelledEmail
		{
			get { return this.cancelledEmail; }
		}

		public string CancelledByFullName
		{
			get { return string.Format(StockRequisition.FULL_NAME_FORMAT, this.CancelledFirstName, this.CancelledLastName); }
		}

		public DateTime? CancelledDate
		{
			get { return this.cancelledDate; }
		}

		public int? EditById
		{
			get { return this.editById; }
			set { this.editById = value; }
		}

		public int? EditPendingChangeId
		{
			get { return this.editPendingChangeId; }
			set { this.editPendingChangeId = value; }
		}

		public int? EditParentId
		{
			get { return this.editParentId; }
			set { this.editParentId = value; }
		}

		public int EditRevisionNumber
		{
			get { return this.editRevisionNumber; }
			set { this.editRevisionNumber = value; }
		}

		public string EditComment
		{
			get { return this.editComment; }
			set { this.editComment = value; }
		}

		public StockRequisitionEditStatus EditStatus
		{
			get { return this.editStatus; }
			set { this.editStatus = value; }
		}

		public decimal RequisitionTotal
		{
			get { return this.requisitionTotal; }
			set { this.requisitionTotal = value; }
		}

		public decimal CurrencyConvRate
		{
			get { return this.currencyConvRate; }
			set { this.currencyConvRate = value; }
		}

		public string Comments
		{
			get { return this.comments; }
			set { this.comments = value; }
		}

		public int? DuplicateOfId
		{
			get { return this.duplicateOfId; }
			set { this.duplicateOfId = value; }
		}

		public string DuplicateOfNumber
		{
			get { return this.duplicateOfNumber; }
			set { this.duplicateOfNumber = value; }
		}

		public int? CompanyId
		{
			get { return this.companyId; }
			set { this.companyId = value; }
		}

		public string CompanyCode
		{
			get { return this.companyCode; }
			set { this.companyCode = value; }
		}

		public bool IsDeleted
		{
			get { return this.isDeleted; }
			set { this.isDeleted = value; }
		}

		public QueueStatus StockQueueStatus
		{
			get { return this.stockQueueStatus; }
			set { this.stockQueueStatus = value; }
		}

		public bool IsOpened
		{
			// True only for Sent, Unsent or Partial. A status in neither this list nor the
			// IsClosed list makes both properties false.
			get { return this.Status == StockRequisitionStatus.Sent || this.Status == StockRequisitionStatus.Unsent || this.Status == StockRequisitionStatus.Partial; }
		}

		public bool IsClosed
		{
			// True only for Closed and ClosedIncomplete, so the two flags never hold at the same
			// time for a given status.
			get { return this.Status == StockRequisitionStatus.Closed || this.Status == StockRequisitionStatus.ClosedIncomplete; }
		}

		public decimal TotalQuantityOrdered
		{
			// Returns 0 when the item collection is null, and Sum also returns 0 for an empty
			// collection. For example, items with quantities 2 and 3.5 give 5.5.
			get { return this.RequisitionItems == null ? 0 : this.RequisitionItems.Sum(o => o.Quantity); }
		}

		public decimal TotalQuantitySent
		{
			// Same null and empty handling as TotalQuantityOrdered, but summing QuantitySent
			// across the items.
			get { return this.RequisitionItems == null ? 0 : this.RequisitionItems.Sum(o => o.QuantitySent); }
		}

		public decimal TotalQuantityReceived
		{
			// Same null and empty handling again, summing QuantityReceived. This can differ from
			// the sent total when items are only partly received.
			get { return this.RequisitionItems == null ? 0 : this.RequisitionItems.Sum(o => o.QuantityReceived); }
		}

		public bool AlreadyEmailed
		{
			// False when AuditTrails is null or empty. Otherwise it is true as soon as any trail
			// entry records the Emailed event, however many there are.
			get { return this.AuditTrails != null && this.AuditTrails.Any(a => a.StockRequisitionEventId == StockRequisitionAuditTrail.StockRequisitionEvent.Emailed); }
		}

		public int? CurrentApprovalRuleStepId
		{
			get { return this.currentApprovalRuleStepId; }
			set { this.currentApprovalRuleStepId = value; }
		}

		public string DepartmentName
		{
			get { return this.departmentName; }
		}

		public string CreatedByEmail
		{
			get { return this.createdByEmail; }
		}

		public string RequisitionedForName
		{
			get { return this.requisitionedForName; }
		}

		public string DeliveryLocationName
		{
			get { return this.deliveryLocationName; }
		}

		public string SupplyLocationName
		{
			get { return this.supplyLocationName; }
		}

		public bool CanSendEmailToSupplier
		{
			get
			{
				// False only for the Personal, PurchaseOrderReceiving and PurchaseOrderReturn
				// types, and true for every other type, including any added to the enum later.
				return this.Type != StockRequisition.StockRequisitionType.Personal && this.Type != StockRequisition.StockRequisitionType.PurchaseOrderReceiving && this.Type != StockRequisition.StockRequisitionType.PurchaseOrderReturn;
			}
		}
	}
}
