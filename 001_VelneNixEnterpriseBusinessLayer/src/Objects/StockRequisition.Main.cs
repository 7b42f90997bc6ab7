using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Reflection;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// The rest of the requisition's mapped part: the constructors, the linked records and
    /// collections (each read when first asked for), numbering, and the stock hooks the kinds of
    /// requisition override.
    /// </summary>
    public partial class StockRequisition
    {
        /// <summary>
        /// Where the requisition's stock movements stand in the stock queue.
        /// </summary>
        [Column("StockQueueStatus")]
        protected QueueStatus stockQueueStatus;

        private ShAttributeCollection attributes;

        #region Constructors

        public StockRequisition()
        {
        }

        public StockRequisition(int id)
        {
            this.id = id;
        }

        public StockRequisition(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        /// <summary>
        /// A requisition of a given kind made from a loaded one: every stored value and state
        /// (loaded, linked records) is copied, event handlers excepted.
        /// </summary>
        protected StockRequisition(StockRequisition requisition) : this()
        {
            for (Type type = typeof(StockRequisition); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(Delegate).IsAssignableFrom(field.FieldType))
                        field.SetValue(this, field.GetValue(requisition));
                }
            }
        }

        #endregion

        #region Values

        public string DeliveryLocationAddress { get { return deliveryLocationAddress; } }
        public string SupplyLocationAddress { get { return supplyLocationAddress; } }

        public ApprovalRule.Application ApprovalApplication => ApprovalRule.Application.StockRoom;
        public ApprovalRule.ApprovalRuleObject ApprovalObject => ApprovalRule.ApprovalRuleObject.StockRequisition;

        public bool IsAutomaticForward { get { return isAutomaticForward; } set { isAutomaticForward = value; } }
        public bool IsLastApprovalInStep { get { return isLastApprovalInStep; } set { isLastApprovalInStep = value; } }

        /// <summary>
        /// The status before the change under way, kept to tell what the change was.
        /// </summary>
        public StockRequisitionStatus CurrentStatus { get; set; }

        /// <summary>
        /// Whether the reason for cancelling goes into the e-mails about it.
        /// </summary>
        public bool IncludeReasonForCancelling { get; set; }

        /// <summary>
        /// Whether the approval under way is the one that authorises the requisition.
        /// </summary>
        public bool IsFinalApproval { get; set; }

        /// <summary>
        /// The letter the kind of requisition puts before its numbers.
        /// </summary>
        protected virtual string SchemePrefix => SCHEME_PREFIX;

        #endregion

        #region Linked records

        public User RequestedBy
        {
            get { return requestedBy ?? (requestedById != 0 ? requestedBy = new User(requestedById) : null); }
            set { requestedBy = value; requestedById = value?.Id ?? 0; }
        }

        public User AuthorizedBy
        {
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

        public User RequisitionedFor
        {
            get { return requisitionedFor ?? (requisitionedForId.HasValue ? requisitionedFor = new User(requisitionedForId.Value) : null); }
            set { requisitionedFor = value; requisitionedForId = value?.Id; }
        }

        public Stock RequisitionForStock
        {
            get { return requisitionForStock ?? (requisitionForStockId != 0 ? requisitionForStock = new Stock(requisitionForStockId) : null); }
            set { requisitionForStock = value; requisitionForStockId = value?.Id ?? 0; }
        }

        public Stock RequisitionFromStock
        {
            get { return requisitionFromStock ?? (requisitionFromStockId != 0 ? requisitionFromStock = new Stock(requisitionFromStockId) : null); }
            set { requisitionFromStock = value; requisitionFromStockId = value?.Id ?? 0; }
        }

        public Department Department
        {
            get { return department ?? (department = LoadById(departmentId, i => new Department(i))); }
            set { department = value; departmentId = value?.Id; }
        }

        public Company Company
        {
            get { return company ?? (company = LoadById(companyId, i => new Company(i))); }
            set { company = value; companyId = value?.Id; }
        }

        public DeliveryLocation DeliveryLocation
        {
            get { return deliveryLocation ?? (deliveryLocation = LoadById(deliveryLocationId, i => new DeliveryLocation(i))); }
            set { deliveryLocation = value; deliveryLocationId = value?.Id; }
        }

        public DeliveryLocation SupplyLocation
        {
            get { return supplyLocation ?? (supplyLocation = LoadById(supplyLocationId, i => new DeliveryLocation(i))); }
            set { supplyLocation = value; supplyLocationId = value?.Id; }
        }

        public StockRequisitionReason Reason
        {
            get { return reason ?? (reason = LoadById(reasonId, i => new StockRequisitionReason(i))); }
            set { reason = value; reasonId = value?.Id ?? 0; }
        }

        /// <summary>
        /// The requisition this revision was edited from, and the pending revision of this one;
        /// read by the caller (Load).
        /// </summary>
        public StockRequisition ParentRequisition
        {
            get { return parentRequisition ?? (editParentId.HasValue ? parentRequisition = new StockRequisition(editParentId.Value) : null); }
            set { parentRequisition = value; editParentId = value?.Id; }
        }

        public StockRequisition PendingChange
        {
            get { return pendingChange ?? (editPendingChangeId.HasValue && editPendingChangeId > 0 ? pendingChange = new StockRequisition(editPendingChangeId.Value) : null); }
            set { pendingChange = value; editPendingChangeId = value?.Id; }
        }

        public ApprovalRuleStep CurrentApprovalRuleStep
        {
            get
            {
                if (currentApprovalRuleStep == null && currentApprovalRuleStepId.HasValue)
                {
                    currentApprovalRuleStep = new ApprovalRuleStep(currentApprovalRuleStepId.Value);
                    currentApprovalRuleStep.Load();
                }
                return currentApprovalRuleStep;
            }
            set
            {
                currentApprovalRuleStep = value;
                currentApprovalRuleStepId = value?.Id;
            }
        }

        #endregion

        #region Linked collections

        /// <summary>
        /// The requisition's lines, approvals, revisions and audit trail; each collection is set up
        /// on first read and loaded by the caller.
        /// </summary>
        public StockRequisitionItemCollection RequisitionItems
        {
            get { return requisitionItems ?? (requisitionItems = new StockRequisitionItemCollection(StockRequisitionItemCollection.Filter.ByStockRequisition, id)); }
            set { requisitionItems = value; }
        }

        public StockRequisitionApprovalCollection Approvals
        {
            get { return approvals ?? (approvals = new StockRequisitionApprovalCollection(StockRequisitionApprovalCollection.Filter.ByStockRequisition, id)); }
            set { approvals = value; }
        }

        public StockRequisitionApprovalCollection ForwardForApprovals
        {
            get { return forwardForApprovals; }
            set { forwardForApprovals = value; }
        }

        public StockRequisitionAuditTrailCollection AuditTrails
        {
            get { return auditTrails ?? (auditTrails = new StockRequisitionAuditTrailCollection(StockRequisitionAuditTrailCollection.Filter.ByStockRequisition, id)); }
            set { auditTrails = value; }
        }

        /// <summary>
        /// Every revision of the requisition (those sharing its group number).
        /// </summary>
        public StockRequisitionCollection Revisions
        {
            get { return revisions ?? (revisions = new StockRequisitionCollection(StockRequisitionCollection.Filter.Revisions, GroupNumber)); }
            set { revisions = value; }
        }

        public ShAttributeContainerDefinition ContainerDefinition
        {
            get => StaticProxy.AttributeManager.ContainerManager.GetContainerByType(typeof(StockRequisition).FullName);
        }

        public ShAttributeCollection Attributes
        {
            get
            {
                if (attributes == null && ContainerDefinition.IsActive)
                    attributes = new ShAttributeCollection(this, default(int?));
                return attributes;
            }
        }

        #endregion

        #region Methods

        public void LoadAttributes(bool loadValues = false)
        {
            Attributes?.Load(loadValues);
        }

        private static T LoadById<T>(int? id, Func<int, T> create) where T : PersistentEntity
        {
            if (!id.HasValue || id.Value == 0)
                return null;
            T entity = create(id.Value);
            entity.Load();
            return entity;
        }

        /// <summary>
        /// Whether the current user's approval completes the current step: the approvals already
        /// given on the step, with this one, reach the number of approvers the step requires.
        /// </summary>
        public bool CheckIsLastApprovalInStep()
        {
            if (CurrentApprovalRuleStep == null)
                return true;

            var approvals = new StockRequisitionApprovalCollection(StockRequisitionApprovalCollection.Filter.ByStockRequisition, id);
            approvals.Load();
            int given = approvals.Count(approval => approval.ApprovalRuleStepId == CurrentApprovalRuleStep.Id
                                                    && approval.Status == StockRequisitionApproval.ApprovalStatus.Approved
                                                    && approval.UserId != User.CurrentUser.Id);
            return given + 1 >= Math.Max(1, CurrentApprovalRuleStep.NumberOfRequiredApprovers);
        }

        /// <summary>
        /// The next number of the stock requisition scheme; null, with a message, when there is no
        /// scheme or it can't be advanced.
        /// </summary>
        public string GenerateRequisitionNumber(out List<string> validationMessages)
        {
            return GenerateNumber(NumberScheme.SchemeType.StockRequisition, out validationMessages);
        }

        /// <summary>
        /// A requisition number led by the letter of the kind of requisition.
        /// </summary>
        public string GenerateGenericRequisitionNumber(out List<string> validationMessages)
        {
            string number = GenerateRequisitionNumber(out validationMessages);
            return string.IsNullOrEmpty(number) ? number : SchemePrefix + number;
        }

        /// <summary>
        /// The number shared by the requisitions sent together (the revisions of one requisition).
        /// </summary>
        public string GenerateGroupNumber(out List<string> validationMessages)
        {
            return GenerateNumber(NumberScheme.SchemeType.SRGroup, out validationMessages);
        }

        private string GenerateNumber(NumberScheme.SchemeType type, out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            var scheme = NumberScheme.GetScheme(TableAttribute.Name, type, CompanyId);
            string number = scheme?.GenerateNumber(CompanyCode, Department?.Code);
            if (string.IsNullOrEmpty(number))
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "NumberScheme_NotFound_Message"));
            return number;
        }

        /// <summary>
        /// The requisition's lines the current user may see: all of them, unless the user's view
        /// permission on items is limited to some categories, in which case the free-text lines
        /// and the lines of items in those categories.
        /// </summary>
        public IEnumerable<StockRequisitionItem> FilterItemsByPermissions()
        {
            var user = (User)User.CurrentUser;
            var categoryIds = user.GetPermittedCategoryIds(Permission.PermissionObjectType.ItemWithCategory);
            if (categoryIds == null)
                return RequisitionItems;

            return RequisitionItems.Where(item =>
            {
                if (!item.ItemId.HasValue)
                    return true;
                var itemCategories = new ItemCategoryCollection(ItemCategoryCollection.Filter.ByItem, item.ItemId.Value);
                itemCategories.Load();
                return itemCategories.Any(itemCategory => categoryIds.Contains(itemCategory.CategoryId));
            }).ToList();
        }

        /// <summary>
        /// The stock the requisition takes from and the one it fills; each kind of requisition
        /// sets its own. A plain requisition moves no stock.
        /// </summary>
        protected virtual bool SetStockInfo(ref List<string> validationMessages)
        {
            return true;
        }

        /// <summary>
        /// Add the requisition's items to its stock, and queue work after a save, an approval or a
        /// cancel; each kind of requisition does its own. A plain requisition moves no stock.
        /// </summary>
        protected virtual bool AddStockItems(ref List<string> validationMessages)
        {
            return true;
        }

        protected virtual bool PostSaveEnqueue(ref List<string> validationMessages)
        {
            return true;
        }

        protected virtual bool PostApproveEnqueue(ref List<string> validationMessages)
        {
            return true;
        }

        protected virtual bool PostCancelEnqueue(ref List<string> validationMessages)
        {
            return true;
        }

        #endregion
    }
}
