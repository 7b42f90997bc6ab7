/*
 * Gives a purchase order its constructors, its property accessors and the values derived from its
 * fields, such as the base-currency total, open or closed state, emailed state and the latest
 * amendment. The constructors either set an id or record a filter and arguments for a later
 * lookup. Linked records and collections are built on first read. Some linked records are loaded
 * at once and others only get their id, leaving the loading to the caller. The methods work out
 * whether an approval completes the current approval step, draw the next order or requisition
 * number from the company's numbering scheme, and limit the order's lines to the item categories
 * the current user may view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// The rest of the order's mapped part: the accessors of the fields declared in
    /// PurchaseRequestOrder.cs, the constructors, and the linked records and collections, each
    /// read when first asked for.
    /// </summary>
    public partial class PurchaseRequestOrder
    {
        [Column("IsDeleted")]
        private bool isDeleted;

        /// <summary>
        /// Whether file uploads, deletions and moves are written to the order's audit trail; off
        /// while files are copied between revisions.
        /// </summary>
        private bool fileAuditTrailEnabled = true;

        /// <summary>
        /// Created only by Attributes, and only while the attribute container is active; otherwise
        /// it stays null.
        /// </summary>
        private ShAttributeCollection attributes;
        /// <summary>
        /// Cache for AmendmentAuditTrail; once an entry is found it is kept, so later edits added
        /// to AuditTrails don't replace it.
        /// </summary>
        private OrderAuditTrail amendmentAuditTrail;

        #region Constructors

        public PurchaseRequestOrder()
        {
        }

        /// <summary>
        /// Sets only the id; nothing is read until Load is called.
        /// </summary>
        public PurchaseRequestOrder(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Keeps the filter and its arguments for the later lookup; id stays 0, so nothing here
        /// picks a lookup by primary key.
        /// </summary>
        public PurchaseRequestOrder(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        /// <summary>
        /// Uses the ByGuid lookup, with the guid as its single argument.
        /// </summary>
        public PurchaseRequestOrder(Guid guid) : this(Filter.ByGuid, guid)
        {
        }

        /// <summary>
        /// Uses the ByGuidAndCompanyGuid lookup, with the order's guid first and the company guid
        /// second.
        /// </summary>
        public PurchaseRequestOrder(Guid guid, Guid companyGuid) : this(Filter.ByGuidAndCompanyGuid, guid, companyGuid)
        {
        }

        #endregion

        #region Accessors of the mapped fields

        public string AmendmentByEmail { get { return amendmentByEmail; } set { amendmentByEmail = value; } }
        public string AmendmentByFirstName { get { return amendmentByFirstName; } set { amendmentByFirstName = value; } }
        public string AmendmentByLastName { get { return amendmentByLastName; } set { amendmentByLastName = value; } }
        public int? CancelledById { get { return cancelledById; } set { cancelledById = value; } }
        public string CancelledFirstName { get { return cancelledFirstName; } set { cancelledFirstName = value; } }
        public string CancelledLastName { get { return cancelledLastName; } set { cancelledLastName = value; } }
        public string CancelledEmail { get { return cancelledEmail; } set { cancelledEmail = value; } }
        public DateTime? CancelledDate { get { return cancelledDate; } set { cancelledDate = value; } }
        public int SageImported { get { return sageImported; } set { sageImported = value; } }
        public string EditComment { get { return editComment; } set { editComment = value; } }
        public int? EditParentId { get { return editParentId; } set { editParentId = value; } }
        public int? EditByUserId { get { return editByUserId; } set { editByUserId = value; } }
        public int EditRevisionNumber { get { return editRevisionNumber; } set { editRevisionNumber = value; } }
        public PurchaseOrderEditStatus EditStatus { get { return editStatus; } set { editStatus = value; } }
        public int? EditPendingChangeId { get { return editPendingChangeId; } set { editPendingChangeId = value; } }
        public int? DuplicateOfId { get { return duplicateOfId; } set { duplicateOfId = value; } }
        public string DuplicateOfNumber { get { return duplicateOfNumber; } set { duplicateOfNumber = value; } }
        public int BaseCurrencyId { get { return baseCurrencyId; } set { baseCurrencyId = value; } }
        public int OrderCurrencyId { get { return orderCurrencyId; } set { orderCurrencyId = value; } }
        public int? CurrentApprovalRuleStepId { get { return currentApprovalRuleStepId; } set { currentApprovalRuleStepId = value; } }
        public DateTime? BudgetingDate { get { return budgetingDate; } set { budgetingDate = value; } }
        public bool IsInvoicingManuallyCompleted { get { return isInvoicingManuallyCompleted; } set { isInvoicingManuallyCompleted = value; } }
        public int? InvoicingManuallyCompletedBy { get { return invoicingManuallyCompletedBy; } set { invoicingManuallyCompletedBy = value; } }
        public string InvoicingManuallyCompletedComment { get { return invoicingManuallyCompletedComment; } set { invoicingManuallyCompletedComment = value; } }
        public bool FromPunchOut { get { return fromPunchOut; } set { fromPunchOut = value; } }
        public string PunchOutExternalReference { get { return punchOutExternalReference; } set { punchOutExternalReference = value; } }
        public decimal? Tax { get { return tax; } set { tax = value; } }
        public bool? Seen { get { return seen; } set { seen = value; } }
        public SupplierAcceptStatus SupplierPOStatus { get { return supplierPOStatus; } set { supplierPOStatus = value; } }
        public DateTime? ConfirmedDeliveryDate { get { return confirmedDeliveryDate; } set { confirmedDeliveryDate = value; } }
        public Guid Guid { get { return guid; } set { guid = value; } }
        public bool IsLastApprovalInStep { get { return isLastApprovalInStep; } set { isLastApprovalInStep = value; } }
        public bool IsAutomaticForward { get { return isAutomaticForward; } set { isAutomaticForward = value; } }
        public bool UseSupplierOrderAuditTrailMessage { get { return useSupplierOrderAuditTrailMessage; } set { useSupplierOrderAuditTrailMessage = value; } }
        public Guid EmailGuidForOrderAuditTrail { get { return emailGuidForOrderAuditTrail; } set { emailGuidForOrderAuditTrail = value; } }
        public PurchaseOrderApprovalCollection ForwardForApprovals { get { return forwardForApprovals; } set { forwardForApprovals = value; } }
        /// <summary>
        /// Only the stored base-currency total, null when none is stored;
        /// CalculatedOrderTotalBaseCurrency falls back to converting OrderTotal.
        /// </summary>
        public decimal? OrderTotalBaseCurrency { get { return totalInBaseCurrency; } }
        public string CompanyNameCode { get { return companyNameCode; } set { companyNameCode = value; } }
        public string DepartmentCode { get { return departmentCode; } set { departmentCode = value; } }
        public string DepartmentNameCode { get { return departmentNameCode; } set { departmentNameCode = value; } }
        /// <summary>
        /// Getter only, as is SupplierCodeCompanyCode, so these values are never set through
        /// properties.
        /// </summary>
        public string MasterDepartmentNameCode { get { return masterDepartmentNameCode; } }
        public string SupplierNameCode { get { return supplierNameCode; } set { supplierNameCode = value; } }
        public string SupplierCodeCompanyCode { get { return supplierCodeCompanyCode; } }
        public string SupplierInvoiceTemplateIdentifier { get { return supplierInvoiceTemplateIdentifier; } set { supplierInvoiceTemplateIdentifier = value; } }

        /// <summary>
        /// Both names go through FULL_NAME_FORMAT, first name before last; a null name formats as
        /// an empty string.
        /// </summary>
        public string AmendmentByFullName => string.Format(FULL_NAME_FORMAT, AmendmentByFirstName, AmendmentByLastName);
        public string CancelledByFullName => string.Format(FULL_NAME_FORMAT, CancelledFirstName, CancelledLastName);

        #endregion

        #region Values kept for one operation

        /// <summary>
        /// The user's comment on an edit, written with the audit-trail entry of the update.
        /// </summary>
        public string AuditComment { get; set; }

        public bool IsQuickApproval { get; set; }

        /// <summary>
        /// Whether the reason for cancelling goes into the e-mail to the supplier.
        /// </summary>
        public bool IncludeReasonForCancelling { get; set; }

        #endregion

        #region Derived values

        /// <summary>
        /// Fixed values that identify this object to the approval rules: the VelneNix application
        /// and the purchase order kind.
        /// </summary>
        public ApprovalRule.Application ApprovalApplication => ApprovalRule.Application.VelneNix;

        public ApprovalRule.ApprovalRuleObject ApprovalObject => ApprovalRule.ApprovalRuleObject.PurchaseOrder;

        /// <summary>
        /// The order total in the base currency: the stored figure, or the order total converted
        /// at the order's rate when none is stored yet.
        /// </summary>
        public decimal CalculatedOrderTotalBaseCurrency
        {
            get
            {
                // A stored figure always wins, even when it no longer matches OrderTotal and
                // CurrencyConvRate.
                if (totalInBaseCurrency.HasValue)
                    return totalInBaseCurrency.Value;
                // Divides by the rate and rounds to the configured decimal places: with OrderTotal
                // 1000 and a rate of 1.25 the result is 800. A rate of 0 returns OrderTotal
                // unconverted, which also avoids dividing by zero.
                return CurrencyConvRate != 0 ? Math.Round(OrderTotal / CurrencyConvRate, PcStaticProxy.DecimalPlaces) : OrderTotal;
            }
        }

        /// <summary>
        /// The OrderItems getter only gives null when the collection was set to null. Otherwise
        /// both sums cover just the lines held in the collection at that moment.
        /// </summary>
        public decimal TotalQuantityOrdered => OrderItems == null ? 0 : OrderItems.Sum(item => item.Quantity);

        public decimal TotalQuantityReceived => OrderItems == null ? 0 : OrderItems.Sum(item => item.QuantityReceived);

        /// <summary>
        /// Whether the order has been sent to its supplier: its audit trail holds a send by
        /// e-mail (read from the store when not read yet).
        /// </summary>
        public bool AlreadyEmailed
        {
            get
            {
                // Reads the trail from the store only for a saved order whose collection is empty.
                // A saved order with no entries is re-read on every call. An unsaved order checks
                // only the entries in memory.
                if (id != 0 && AuditTrails.Count == 0)
                    AuditTrails.Load();
                return AuditTrails.Any(entry => entry.Event == OrderAuditTrail.OrderEvent.Emailed);
            }
        }

        /// <summary>
        /// The latest edit of the order in its audit trail, with the user's comment on it.
        /// </summary>
        public OrderAuditTrail AmendmentAuditTrail
        {
            get
            {
                // Takes the Edited entry with the latest EventDate from the entries already held,
                // without loading them. When none is found the cache stays null, so the search
                // runs again on the next read.
                if (amendmentAuditTrail == null && AuditTrails != null)
                    amendmentAuditTrail = AuditTrails.Where(entry => entry.Event == OrderAuditTrail.OrderEvent.Edited).OrderByDescending(entry => entry.EventDate).FirstOrDefault();
                return amendmentAuditTrail;
            }
        }

        /// <summary>
        /// An order is open from approval until all its goods are received or it is closed,
        /// cancelled or replaced.
        /// </summary>
        public bool IsOpened => Status == PurchaseOrderStatus.Unsent || Status == PurchaseOrderStatus.Sent || Status == PurchaseOrderStatus.Partial;

        /// <summary>
        /// Closed and ClosedIncomplete both count as closed.
        /// </summary>
        public bool IsClosed => Status == PurchaseOrderStatus.Closed || Status == PurchaseOrderStatus.ClosedIncomplete;

        /// <summary>
        /// The documents attached to the order that go out with its e-mails.
        /// </summary>
        public IEnumerable<Document> AttachedDocuments
        {
            get
            {
                // An unsaved order has nothing attached, so it returns null rather than an empty
                // sequence.
                if (id == 0)
                    return null;
                var documents = new DocumentCollection(DocumentCollection.Filter.ByObject, id, EntityType.PurchaseOrder);
                // A failed load also gives null. On success the Where is deferred, so the
                // IsAttached filter runs when the caller enumerates it. Each read builds and loads
                // a new collection.
                return documents.Load() ? documents.Where(document => document.IsAttached) : null;
            }
        }

        #endregion

        #region Linked records

        public Department Department
        {
            // Loaded through LoadById on first read. A null or 0 id gives null, and nothing is
            // cached then, so each read tries again. The setter writes the id from the object, or
            // null. Company, Supplier and DeliveryLocation below follow the same pattern.
            get { return department ?? (department = LoadById<Department>(departmentId, i => new Department(i))); }
            set { department = value; departmentId = value?.Id; }
        }

        public Company Company
        {
            get { return company ?? (company = LoadById<Company>(companyId, i => new Company(i))); }
            set { company = value; companyId = value?.Id; }
        }

        public Supplier Supplier
        {
            get { return supplier ?? (supplier = LoadById<Supplier>(supplierId, i => new Supplier(i))); }
            set { supplier = value; supplierId = value?.Id; }
        }

        public DeliveryLocation DeliveryLocation
        {
            get { return deliveryLocation ?? (deliveryLocation = LoadById<DeliveryLocation>(deliveryLocationId, i => new DeliveryLocation(i))); }
            set { deliveryLocation = value; deliveryLocationId = value?.Id; }
        }

        /// <summary>
        /// A plain stored reference, with no id and no lazy creation.
        /// </summary>
        public ChargeTo ChargeTo
        {
            get { return chargeTo; }
            set { chargeTo = value; }
        }

        /// <summary>
        /// The currencies and the term are read by the caller (Load), as the stored names are
        /// copied from them.
        /// </summary>
        public Currency BaseCurrency
        {
            // A currency id of 0 means none. The Currency is built with its id only and not loaded
            // here. Setting null writes 0 to the id.
            get { return baseCurrency ?? (baseCurrencyId != 0 ? baseCurrency = new Currency(baseCurrencyId) : null); }
            set { baseCurrency = value; baseCurrencyId = value?.Id ?? 0; }
        }

        public Currency OrderCurrency
        {
            get { return orderCurrency ?? (orderCurrencyId != 0 ? orderCurrency = new Currency(orderCurrencyId) : null); }
            set { orderCurrency = value; orderCurrencyId = value?.Id ?? 0; }
        }

        public Term Term
        {
            get { return term ?? (termId != 0 ? term = new Term(termId) : null); }
            set { term = value; termId = value?.Id ?? 0; }
        }

        public User RequestedBy
        {
            // The requester's id is not nullable, so 0 stands for none. The User is built from the
            // id without loading.
            get { return requestedBy ?? (requestedById != 0 ? requestedBy = new User(requestedById) : null); }
            set { requestedBy = value; requestedById = value?.Id ?? 0; }
        }

        public User AuthorizedBy
        {
            // The approval users use nullable ids: any value, 0 included, builds a User, and
            // setting null clears the id to null. This holds for AuthorizedBy, ForwardTo,
            // RejectedBy and CancelledBy.
            get { return authorizedBy ?? (authorizedById.HasValue ? authorizedBy = new User(authorizedById.Value) : null); }
            set { authorizedBy = value; authorizedById = value?.Id; }
        }

        public User ForwardTo
        {
            get { return forwardTo ?? (forwardToId.HasValue ? forwardTo = new User(forwardToId.Value) : null); }
            set { forwardTo = value; forwardToId = value?.Id; }
        }

        public User RejectedBy
        {
            get { return rejectedBy ?? (rejectedById.HasValue ? rejectedBy = new User(rejectedById.Value) : null); }
            set { rejectedBy = value; rejectedById = value?.Id; }
        }

        public User CancelledBy
        {
            get { return cancelledBy ?? (cancelledById.HasValue ? cancelledBy = new User(cancelledById.Value) : null); }
            set { cancelledBy = value; cancelledById = value?.Id; }
        }

        /// <summary>
        /// The order this revision was edited from, and the pending revision of this order; read
        /// by the caller (Load).
        /// </summary>
        public PurchaseRequestOrder ParentOrder
        {
            // Built from editParentId without loading. Setting null detaches the revision from its
            // parent.
            get { return parentOrder ?? (editParentId.HasValue ? parentOrder = new PurchaseRequestOrder(editParentId.Value) : null); }
            set { parentOrder = value; editParentId = value?.Id; }
        }

        public PurchaseRequestOrder PendingChange
        {
            // Unlike ParentOrder, this needs the id to be above 0, so a stored 0 or a negative id
            // gives null.
            get { return pendingChange ?? (editPendingChangeId.HasValue && editPendingChangeId > 0 ? pendingChange = new PurchaseRequestOrder(editPendingChangeId.Value) : null); }
            set { pendingChange = value; editPendingChangeId = value?.Id; }
        }

        public ApprovalRuleStep CurrentApprovalRuleStep
        {
            get
            {
                // The step is loaded here, unlike the users above, so its
                // NumberOfRequiredApprovers is ready when CheckIsLastApprovalInStep reads it. Once
                // built it is cached, and no reload happens when the id changes.
                if (currentApprovalRuleStep == null && currentApprovalRuleStepId.HasValue)
                {
                    currentApprovalRuleStep = new ApprovalRuleStep(currentApprovalRuleStepId.Value);
                    currentApprovalRuleStep.Load();
                }
                return currentApprovalRuleStep;
            }
            set
            {
                // Keeps the id in step with the object; null clears both.
                currentApprovalRuleStep = value;
                currentApprovalRuleStepId = value?.Id;
            }
        }

        #endregion

        #region Linked collections

        /// <summary>
        /// The order's lines, approvals, accounts, invoice lines and audit trail; for a stored
        /// order each collection is set up on first read and loaded by the caller.
        /// </summary>
        public PurchaseRequestOrderItemCollection OrderItems
        {
            // Each collection takes the order's id when it is first read and is not loaded here.
            // If it is read before the order has an id, it keeps id 0 after a save until it is
            // replaced through its setter. Approvals, Accounts, InvoiceItems and AuditTrails
            // behave the same way.
            get { return orderItems ?? (orderItems = new PurchaseRequestOrderItemCollection(PurchaseRequestOrderItemCollection.Filter.ByPurchaseOrder, id)); }
            set { orderItems = value; }
        }

        public PurchaseOrderApprovalCollection Approvals
        {
            get { return approvals ?? (approvals = new PurchaseOrderApprovalCollection(PurchaseOrderApprovalCollection.Filter.ByPurchaseOrder, id)); }
            set { approvals = value; }
        }

        public PurchaseRequestOrderAccountCollection Accounts
        {
            get { return accounts ?? (accounts = new PurchaseRequestOrderAccountCollection(PurchaseRequestOrderAccountCollection.Filter.ByPurchaseOrder, id)); }
            set { accounts = value; }
        }

        public InvoiceItemCollection InvoiceItems
        {
            get { return invoiceItems ?? (invoiceItems = new InvoiceItemCollection(InvoiceItemCollection.Filter.ByPurchaseOrder, id)); }
            set { invoiceItems = value; }
        }

        public OrderAuditTrailCollection AuditTrails
        {
            get { return auditTrails ?? (auditTrails = new OrderAuditTrailCollection(OrderAuditTrailCollection.Filter.ByPurchaseOrder, id)); }
            set { auditTrails = value; }
        }

        /// <summary>
        /// Every revision of the order (those sharing its order number).
        /// </summary>
        public PurchaseRequestOrderCollection Revisions
        {
            // Keyed by the OrderNumber at first read; a later change of the number doesn't reach
            // an existing collection.
            get { return revisions ?? (revisions = new PurchaseRequestOrderCollection(PurchaseRequestOrderCollection.Filter.Revisions, OrderNumber)); }
            set { revisions = value; }
        }

        public ShAttributeContainerDefinition ContainerDefinition
        {
            // Looked up by the class's full name on every read; nothing is cached.
            get => StaticProxy.AttributeManager.ContainerManager.GetContainerByType(this.GetType().FullName);
        }

        public ShAttributeCollection Attributes
        {
            get
            {
                // Once created, the collection is kept even if the container later becomes
                // inactive. While it is inactive and nothing was created, the result is null.
                if (attributes == null && ContainerDefinition.IsActive)
                    attributes = new ShAttributeCollection(this, default(int?));
                return attributes;
            }
        }

        #endregion

        #region Methods

        public void LoadAttributes(bool loadValues = false)
        {
            // Does nothing when the container is inactive and Attributes is null.
            Attributes?.Load(loadValues);
        }

        private static T LoadById<T>(int? id, Func<int, T> create) where T : PersistentEntity
        {
            // Null and 0 both mean no link, and no entity is created for them.
            if (!id.HasValue || id.Value == 0)
                return null;
            T entity = create(id.Value);
            // The entity is returned whatever Load reports, so a failed read still yields an
            // instance that holds only its id.
            entity.Load();
            return entity;
        }

        /// <summary>
        /// Whether the current user's approval completes the current step: the approvals already
        /// given on the step, with this one, reach the number of approvers the step requires.
        /// </summary>
        public bool CheckIsLastApprovalInStep()
        {
            // An order with no current step has nothing left to wait for, so any approval
            // completes it.
            if (CurrentApprovalRuleStep == null)
                return true;

            // Reads the stored approvals afresh instead of using the Approvals property, so only
            // approvals already saved are counted.
            var approvals = new PurchaseOrderApprovalCollection(PurchaseOrderApprovalCollection.Filter.ByPurchaseOrder, id);
            approvals.Load();
            // Counts approvals by other users only, so a repeat approval by the current user isn't
            // counted twice; it is added once below as the "+ 1".
            int given = approvals.Count(approval => approval.ApprovalRuleStepId == CurrentApprovalRuleStep.Id
                                                    && approval.Status == PurchaseOrderApproval.ApprovalStatus.Approved
                                                    && approval.UserId != User.CurrentUser.Id);
            // Example: the step needs 3 approvers and 2 others have approved, so 2 + 1 >= 3 and
            // this approval completes it. A step needing 0 or 1 is raised to 1 by Math.Max, so any
            // single approval completes it.
            return given + 1 >= Math.Max(1, CurrentApprovalRuleStep.NumberOfRequiredApprovers);
        }

        /// <summary>
        /// The next number of the order scheme for the order's company and department; null, with
        /// a message, when there is no scheme or it can't be advanced.
        /// </summary>
        public string GenerateOrderNumber(out List<string> validationMessages)
        {
            return GenerateNumber(NumberScheme.SchemeType.Order, out validationMessages);
        }

        public string GenerateRequisitionNumber(out List<string> validationMessages)
        {
            return GenerateNumber(NumberScheme.SchemeType.Requisition, out validationMessages);
        }

        private string GenerateNumber(NumberScheme.SchemeType type, out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            // The scheme is chosen by the order's table name, the scheme type and the company. The
            // number is built from the company and department codes.
            var scheme = NumberScheme.GetScheme(TableAttribute.Name, type, CompanyId);
            string number = scheme?.GenerateNumber(CompanyCode, DepartmentCode);
            // Null and empty both add the message. The value itself is returned unchanged, so the
            // caller may get null or an empty string.
            if (string.IsNullOrEmpty(number))
                validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "NumberScheme_NotFound_Message"));
            return number;
        }

        /// <summary>
        /// The order's lines the current user may see: all of them, unless the user's view
        /// permission on items is limited to some categories, in which case the free-text lines
        /// and the lines of items in those categories.
        /// </summary>
        public IEnumerable<PurchaseRequestOrderItem> FilterItemsByPermissions()
        {
            var user = (User)User.CurrentUser;
            // A null result means no category limit applies; an empty list keeps only the
            // free-text lines.
            var categoryIds = user.GetPermittedCategoryIds(Permission.PermissionObjectType.ItemWithCategory);
            if (categoryIds == null)
                return OrderItems;

            return OrderItems.Where(item =>
            {
                // Lines with no ItemId are free-text lines and are always kept.
                if (!item.ItemId.HasValue)
                    return true;
                // Runs one category query per item line. The line is kept if any of its item's
                // categories is among the permitted ids.
                var itemCategories = new ItemCategoryCollection(ItemCategoryCollection.Filter.ByItem, item.ItemId.Value);
                itemCategories.Load();
                return itemCategories.Any(itemCategory => categoryIds.Contains(itemCategory.CategoryId));
            }).ToList();
        }

        #endregion
    }
}
