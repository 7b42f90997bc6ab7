/*
 * Holds a works order row together with its approval workflow. Forward sends an order to the first
 * step of the approval rules, or approves it at once when no step applies. For each step,
 * AskApprovers writes Forwarded approval rows for that step's approvers. Approve and Reject record
 * the current user's answer through AnswerOfCurrentUser, then move to the next step, authorize the
 * order or close it. Approve, Reject, Save and Update wrap their writes in a database transaction.
 * Related rows, users and collections are built lazily from stored ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.StorageManagers.Enums;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A works order with its lines and approval.
    /// </summary>
    [Table("WorksOrder")]
    public class WorksOrder : PersistentEntity, ISinglePrimaryKeyEntity, IAttributeContainer, IApprovable
    {
        #region Fields

        /// <summary>
        /// Set only by the int constructor. Id 0 marks an order with no row yet; the lazy
        /// collections below stay null while Id is 0.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Cached approval rows of this order. AnswerOfCurrentUser searches them for the current
        /// user's pending request.
        /// </summary>
        private WorksOrderApprovalCollection approvals;
        [VirtualColumn("ApprovedByFullName")]
        private string approvedByFullName;
        private ShAttributeCollection attributes;
        private WorksOrderAuditTrailCollection auditTrails;
        private User authorizedBy;
        [Column("AuthorizedById")]
        private int? authorizedById;
        [Column("AuthorizedDate")]
        private DateTime? authorizedDate;
        private User cancelledBy;
        [VirtualColumn("CancelledByFullName")]
        private string cancelledByFullName;
        [Column("CancelledById")]
        private int? cancelledById;
        [Column("CancelledDate")]
        private DateTime? cancelledDate;
        private Company company;
        /// <summary>
        /// Marked VirtualColumn, unlike the other ids, and exposed only through getters. This class
        /// never writes it, so the order's company follows what is read in.
        /// </summary>
        [VirtualColumn("CompanyId")]
        private int? companyId;
        [Column("CompanyNameCode")]
        private string companyNameCode;
        private ApprovalRuleStep currentApprovalRuleStep;
        [Column("CurrentApprovalRuleStepId")]
        private int? currentApprovalRuleStepId;
        [Column("DeliveryAddress")]
        private string deliveryAddress;
        [Column("DeliveryId")]
        private int? deliveryId;
        [Column("DeliveryLocationId")]
        private int? deliveryLocationId;
        private DeliveryLocation deliveryLocation;
        [VirtualColumn("DeliveryName")]
        private string deliveryName;
        private Department department;
        [Column("DepartmentId")]
        private int? departmentId;
        [Column("DepartmentNameCode")]
        private string departmentNameCode;
        [VirtualColumn("DepartmentNameCodeCompanyCode")]
        private string departmentNameCodeCompanyCode;
        [Column("DuplicateOfId")]
        private int? duplicateOfId;
        [VirtualColumn("DuplicateOfNumber")]
        private string duplicateOfNumber;
        [Column("EmailGuidForOrderAuditTrail")]
        private Guid emailGuidForOrderAuditTrail;
        /// <summary>
        /// Approvals to request at the next step. When this list holds unsaved entries,
        /// AskApprovers uses them as they are; otherwise it rebuilds the list from the step's
        /// users.
        /// </summary>
        private WorksOrderApprovalCollection forwardForApprovals;
        [Column("ForwardedToEmail")]
        private string forwardedToEmail;
        [Column("ForwardedToFullName")]
        private string forwardedToFullName;
        [Column("IncludeReasonForCancelling")]
        private bool includeReasonForCancelling;
        [Column("IsAutomaticForward")]
        private bool isAutomaticForward;
        [Column("IsDeleted")]
        private bool isDeleted;
        [Column("IsLastApprovalInStep")]
        private bool isLastApprovalInStep;
        [Column("IsQuickApproval")]
        private bool isQuickApproval;
        private WorksOrderItemCollection orderItems;
        private User rejectedBy;
        [VirtualColumn("RejectedByFullName")]
        private string rejectedByFullName;
        [Column("RejectedById")]
        private int? rejectedById;
        [Column("RejectedDate")]
        private DateTime? rejectedDate;
        private User requestedBy;
        [VirtualColumn("RequestedByFullName")]
        private string requestedByFullName;
        /// <summary>
        /// Not nullable, so 0 stands for no requester. The RequestedBy setter writes 0 when given
        /// null.
        /// </summary>
        [Column("RequestedById")]
        private int requestedById;
        [Column("RequestedDate")]
        private DateTime requestedDate;
        [Column("RequestedDeliveryDate")]
        private DateTime? requestedDeliveryDate;
        [Column("Status")]
        private WorksOrder.WorksOrderStatus status;
        [Column("WorksOrderNumber")]
        private string worksOrderNumber;

        #endregion

        #region Constructors

        public WorksOrder()
        {
        }

        public WorksOrder(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public WorksOrderApprovalCollection Approvals
        {
            get
            {
                // With Id 0 there is nothing to filter by, so the getter returns null unless a
                // collection was assigned.
                if (approvals == null && Id != 0)
                {
                    approvals = new WorksOrderApprovalCollection(WorksOrderApprovalCollection.Filter.ByWorksOrder, Id);
                }

                return approvals;
            }
            set { approvals = value; }
        }

        public string ApprovedByFullName => approvedByFullName;

        public ShAttributeCollection Attributes
        {
            get
            {
                // Null while the container definition is inactive, as for the other attribute containers.
                if (attributes == null && ContainerDefinition.IsActive)
                {
                    attributes = new ShAttributeCollection(this, default(int?));
                }

                return attributes;
            }
        }

        public void LoadAttributes(bool loadValues = false)
        {
            // Does nothing while Attributes is null, that is, while the container definition is
            // inactive.
            Attributes?.Load(loadValues);
        }

        public WorksOrderAuditTrailCollection AuditTrails
        {
            get
            {
                if (auditTrails == null && Id != 0)
                {
                    auditTrails = new WorksOrderAuditTrailCollection(WorksOrderAuditTrailCollection.Filter.ByWorksOrder, Id);
                }

                return auditTrails;
            }
            set { auditTrails = value; }
        }

        public User AuthorizedBy
        {
            get
            {
                // A null or 0 AuthorizedById gives null. A set id builds the User once and keeps
                // it.
                if (authorizedBy == null && authorizedById.HasValue && authorizedById.Value != 0)
                {
                    authorizedBy = new User(authorizedById.Value);
                }

                return authorizedBy;
            }
            set
            {
                // Clearing stores null, not 0, because the id is nullable.
                authorizedById = value?.Id;
                authorizedBy = value;
            }
        }

        public int? AuthorizedById
        {
            get { return authorizedById; }
            set { authorizedById = value; }
        }

        public DateTime? AuthorizedDate
        {
            get { return authorizedDate; }
            set { authorizedDate = value; }
        }

        public User CancelledBy
        {
            get
            {
                if (cancelledBy == null && cancelledById.HasValue && cancelledById.Value != 0)
                {
                    cancelledBy = new User(cancelledById.Value);
                }

                return cancelledBy;
            }
            set
            {
                cancelledById = value?.Id;
                cancelledBy = value;
            }
        }

        public string CancelledByFullName => cancelledByFullName;

        public int? CancelledById
        {
            get { return cancelledById; }
            set { cancelledById = value; }
        }

        public DateTime? CancelledDate
        {
            get { return cancelledDate; }
            set { cancelledDate = value; }
        }

        public Company Company
        {
            get
            {
                // The company here is read-only. It follows companyId, which this class never
                // writes, and the first object built is kept.
                if (company == null && companyId.HasValue && companyId.Value != 0)
                {
                    company = new Company(companyId.Value);
                }

                return company;
            }
        }

        public int? CompanyId => companyId;

        public string CompanyNameCode
        {
            get { return companyNameCode; }
            set { companyNameCode = value; }
        }

        /// <summary>
        /// Looked up again on every read, keyed by the full name of the runtime type.
        /// </summary>
        public ShAttributeContainerDefinition ContainerDefinition => StaticProxy.AttributeManager.ContainerManager.GetContainerByType(this.GetType().FullName);

        public ApprovalRuleStep CurrentApprovalRuleStep
        {
            get
            {
                // A read builds the step from the id only once. The id setter below clears the
                // cache so that the next read rebuilds it.
                if (currentApprovalRuleStep == null && currentApprovalRuleStepId.HasValue && currentApprovalRuleStepId.Value != 0)
                {
                    currentApprovalRuleStep = new ApprovalRuleStep(currentApprovalRuleStepId.Value);
                }

                return currentApprovalRuleStep;
            }
            set
            {
                currentApprovalRuleStepId = value?.Id;
                currentApprovalRuleStep = value;
            }
        }

        public int? CurrentApprovalRuleStepId
        {
            get { return currentApprovalRuleStepId; }
            // The step read before belongs to the old id.
            set { currentApprovalRuleStepId = value; currentApprovalRuleStep = null; }
        }

        public string DeliveryAddress
        {
            get { return deliveryAddress; }
            set { deliveryAddress = value; }
        }

        public int? DeliveryId
        {
            get { return deliveryId; }
            set { deliveryId = value; }
        }

        public DeliveryLocation DeliveryLocation
        {
            get
            {
                if (deliveryLocation == null && deliveryLocationId.HasValue && deliveryLocationId.Value != 0)
                {
                    deliveryLocation = new DeliveryLocation(deliveryLocationId.Value);
                }

                return deliveryLocation;
            }
            set
            {
                deliveryLocationId = value?.Id;
                deliveryLocation = value;
            }
        }

        public string DeliveryName
        {
            get { return deliveryName; }
            set { deliveryName = value; }
        }

        public Department Department
        {
            get
            {
                if (department == null && departmentId.HasValue && departmentId.Value != 0)
                {
                    department = new Department(departmentId.Value);
                }

                return department;
            }
            set
            {
                departmentId = value?.Id;
                department = value;
            }
        }

        public int? DepartmentId
        {
            get { return departmentId; }
            // Unlike CurrentApprovalRuleStepId, this setter keeps the cached Department. The Can*
            // checks read the id, so they see a new value at once.
            set { departmentId = value; }
        }

        public string DepartmentNameCode
        {
            get { return departmentNameCode; }
            set { departmentNameCode = value; }
        }

        public string DepartmentNameCodeCompanyCode => departmentNameCodeCompanyCode;

        public int? DuplicateOfId
        {
            get { return duplicateOfId; }
            set { duplicateOfId = value; }
        }

        public string DuplicateOfNumber
        {
            get { return duplicateOfNumber; }
            set { duplicateOfNumber = value; }
        }

        public Guid EmailGuidForOrderAuditTrail
        {
            get { return emailGuidForOrderAuditTrail; }
            set { emailGuidForOrderAuditTrail = value; }
        }

        public WorksOrderApprovalCollection ForwardForApprovals
        {
            get
            {
                // Loads with the same filter as Approvals. Reading it on a saved order therefore
                // fills it with the approvals already stored, so AskApprovers finds no unsaved
                // entry and asks the step's users instead.
                if (forwardForApprovals == null && Id != 0)
                {
                    forwardForApprovals = new WorksOrderApprovalCollection(WorksOrderApprovalCollection.Filter.ByWorksOrder, Id);
                }

                return forwardForApprovals;
            }
            set { forwardForApprovals = value; }
        }

        public string ForwardedToEmail
        {
            get { return forwardedToEmail; }
            set { forwardedToEmail = value; }
        }

        public string ForwardedToFullName
        {
            get { return forwardedToFullName; }
            set { forwardedToFullName = value; }
        }

        public bool IncludeReasonForCancelling
        {
            get { return includeReasonForCancelling; }
            set { includeReasonForCancelling = value; }
        }

        public bool IsAutomaticForward
        {
            get { return isAutomaticForward; }
            set { isAutomaticForward = value; }
        }

        public bool IsDeleted
        {
            get { return isDeleted; }
            set { isDeleted = value; }
        }

        public bool IsLastApprovalInStep
        {
            get { return isLastApprovalInStep; }
            set { isLastApprovalInStep = value; }
        }

        public bool IsQuickApproval
        {
            get { return isQuickApproval; }
            set { isQuickApproval = value; }
        }

        public WorksOrderItemCollection OrderItems
        {
            get
            {
                // Stays null until it is read on a saved order or assigned. SaveNewItems reads the
                // field directly, so it has lines to save only after one of these has happened.
                if (orderItems == null && Id != 0)
                {
                    orderItems = new WorksOrderItemCollection(WorksOrderItemCollection.Filter.ByWorksOrder, Id);
                }

                return orderItems;
            }
            set { orderItems = value; }
        }

        public User RejectedBy
        {
            get
            {
                if (rejectedBy == null && rejectedById.HasValue && rejectedById.Value != 0)
                {
                    rejectedBy = new User(rejectedById.Value);
                }

                return rejectedBy;
            }
            set
            {
                rejectedById = value?.Id;
                rejectedBy = value;
            }
        }

        public string RejectedByFullName => rejectedByFullName;

        public int? RejectedById
        {
            get { return rejectedById; }
            set { rejectedById = value; }
        }

        public DateTime? RejectedDate
        {
            get { return rejectedDate; }
            set { rejectedDate = value; }
        }

        public User RequestedBy
        {
            get
            {
                // A requestedById of 0 means no requester, so the getter returns null.
                if (requestedBy == null && requestedById != 0)
                {
                    requestedBy = new User(requestedById);
                }

                return requestedBy;
            }
            set
            {
                requestedById = value?.Id ?? 0;
                requestedBy = value;
            }
        }

        public string RequestedByFullName => requestedByFullName;

        public int RequestedById
        {
            get { return requestedById; }
            set { requestedById = value; }
        }

        public DateTime RequestedDate
        {
            get { return requestedDate; }
            set { requestedDate = value; }
        }

        public DateTime? RequestedDeliveryDate
        {
            get { return requestedDeliveryDate; }
            set { requestedDeliveryDate = value; }
        }

        public WorksOrder.WorksOrderStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        public string WorksOrderNumber
        {
            get { return worksOrderNumber; }
            set { worksOrderNumber = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Records the current user's approval at the current step and moves the record to the
        /// next step; after the last step the record is authorized.
        /// </summary>
        public ApproveValidationResult Approve(out List<string> validationMessages)
        {
            // A fresh list on each call. It gets at most one message, because every failing path
            // adds one and returns.
            validationMessages = new List<string>();

            // Checked before CanApprove, so a wrong status reports StatusNotCorrect rather than
            // HasNoApprovalRights, even though CanApprove also tests the status.
            if (Status != WorksOrderStatus.InApprovalProcess)
            {
                validationMessages.Add(StaticProxy.Local.GetString("WorksOrder", "WorksOrder_StatusNotCorrect_Message"));
                return ApproveValidationResult.StatusNotCorrect;
            }

            if (!CanApprove())
            {
                validationMessages.Add(StaticProxy.Local.GetString("WorksOrder", "WorksOrder_HasNoApprovalRights_Message"));
                return ApproveValidationResult.HasNoApprovalRights;
            }

            // Opened before any write. Each failure path rolls it back, and only the success path
            // commits.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Must run while CurrentApprovalRuleStep still names the step being answered,
                    // because the approval is matched or built by that step's id.
                    var approval = AnswerOfCurrentUser(WorksOrderApproval.ApprovalStatus.Approved);

                    // Worked out from the current step before the step id changes below. For
                    // example, at step 2 of 3 this returns step 3 and the order stays
                    // InApprovalProcess. At step 3 it returns null, and the order becomes Approved
                    // with the current user as authorizer.
                    var nextStep = GetNextApprovalRuleStep(CurrentApprovalRuleStep);
                    if (nextStep == null)
                    {
                        Status = WorksOrderStatus.Approved;
                        AuthorizedById = User.CurrentUser.Id;
                        AuthorizedDate = DateTime.UtcNow;
                    }
                    else
                    {
                        // This setter also clears the cached step, so later reads of
                        // CurrentApprovalRuleStep return the new step.
                        CurrentApprovalRuleStepId = nextStep.Id;
                    }

                    // Writes run in this order: the answer (Update if it already had a row as a
                    // Forwarded request, Save if new), then the request rows for the next step's
                    // approvers, then the order row. The first false stops the rest. The rollback
                    // undoes database writes only; the Status, authorizer and step id set above
                    // stay changed on this object.
                    if (!(approval.Exists ? approval.Update() : approval.Save()) || (nextStep != null && !AskApprovers(nextStep)) || !Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("WorksOrder", "WorksOrder_ApproveError_Message"));
                        return ApproveValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    // Authorize tells the caller that the last step passed; Success means another
                    // step is waiting.
                    return nextStep == null ? ApproveValidationResult.Authorize : ApproveValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // An exception is rolled back, logged and reported as Error, so the caller
                    // sees the same result as a failed write.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("WorksOrder", "WorksOrder_ApproveError_Message"));
                    return ApproveValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Only a record waiting in a step can be approved, by the system user or by one of the
        /// step's approvers.
        /// </summary>
        public bool CanApprove()
        {
            // A null step covers an order whose step id is missing or 0.
            if (Status != WorksOrderStatus.InApprovalProcess || CurrentApprovalRuleStep == null)
            {
                return false;
            }

            // The current user is cast to this layer's User type before the step checks it.
            return CurrentApprovalRuleStep.CanBeApprovedBy((User)User.CurrentUser);
        }

        public bool CanCancel()
        {
            var user = (User)User.CurrentUser;
            // Passes whether the current user requested the order, and the department id, using 0
            // when the order has none.
            return user.HasPermissionForRecord(Permission.PermissionOperation.Cancel, Permission.PermissionObjectType.WorksOrderInstance, RequestedById == user.Id, DepartmentId ?? 0);
        }

        public bool CanDuplicate()
        {
            var user = (User)User.CurrentUser;
            // Duplicating is checked as an Add permission on the works order, with the same
            // own-record and department arguments as CanCancel.
            return user.HasPermissionForRecord(Permission.PermissionOperation.Add, Permission.PermissionObjectType.WorksOrderInstance, RequestedById == user.Id, DepartmentId ?? 0);
        }

        public bool CanEdit()
        {
            var user = (User)User.CurrentUser;
            // Same arguments as CanCancel, checked for the Edit operation.
            return user.HasPermissionForRecord(Permission.PermissionOperation.Edit, Permission.PermissionObjectType.WorksOrderInstance, RequestedById == user.Id, DepartmentId ?? 0);
        }

        public bool CanView()
        {
            var user = (User)User.CurrentUser;
            // Same arguments as CanCancel, checked for the View operation.
            return user.HasPermissionForRecord(Permission.PermissionOperation.View, Permission.PermissionObjectType.WorksOrderInstance, RequestedById == user.Id, DepartmentId ?? 0);
        }

        public bool Cancel(string reasonForCancelling, out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Only permission is checked, so the order is cancelled from whatever status it has.
            if (!CanCancel())
            {
                validationMessages.Add(StaticProxy.Local.GetString("WorksOrder", "WorksOrder_NoPermissions_Message"));
                return false;
            }

            Status = WorksOrderStatus.Cancelled;
            CancelledById = User.CurrentUser.Id;
            CancelledDate = DateTime.UtcNow;
            // The reason goes to AuditMessage so that the Update below carries it. No transaction
            // is opened, so that single Update writes the change.
            AuditMessage = reasonForCancelling;

            try
            {
                if (Update())
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // On an exception or a false Update, the status fields set above remain on the
                // object, and the caller gets false with the cancel error message.
                StaticProxy.Logger.Log(ex);
            }

            validationMessages.Add(StaticProxy.Local.GetString("WorksOrder", "WorksOrder_CancelError_Message"));
            return false;
        }

        /// <summary>
        /// Sends the record into approval at the rule's first step; with no step to pass it is
        /// approved at once.
        /// </summary>
        public ForwardValidationResult Forward(out List<string> validationMessages, string comment)
        {
            validationMessages = new List<string>();

            // Forward itself checks neither the current status nor any permission.
            try
            {
                // Called without a step, which asks for the first step.
                var firstStep = GetNextApprovalRuleStep();
                // With no applicable step, the order skips approval and the current user is
                // recorded as authorizer.
                if (firstStep == null)
                {
                    Status = WorksOrderStatus.Approved;
                    AuthorizedById = User.CurrentUser.Id;
                    AuthorizedDate = DateTime.UtcNow;
                }
                else
                {
                    Status = WorksOrderStatus.InApprovalProcess;
                    // Also clears any cached step, so AskApprovers and later reads use the first
                    // step.
                    CurrentApprovalRuleStepId = firstStep.Id;
                }

                AuditMessage = comment;
                // Approvers are asked before the order row is updated; that part is skipped when
                // firstStep is null. No transaction is opened here, so approvals saved by
                // AskApprovers stay saved if Update then returns false or throws.
                if ((firstStep == null || AskApprovers(firstStep)) && Update())
                {
                    return ForwardValidationResult.Success;
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            validationMessages.Add(StaticProxy.Local.GetString("WorksOrder", "WorksOrder_ForwardError_Message"));
            return ForwardValidationResult.Error;
        }

        /// <summary>
        /// The step that follows the given one among the steps of the rules that apply to this
        /// record's department; with no step given, the first step. Null when there is none.
        /// </summary>
        public ApprovalRuleStep GetNextApprovalRuleStep(ApprovalRuleStep currentStep = null)
        {
            return Extensions.GetNextApprovalRuleStep(this, currentStep);
        }

        /// <summary>
        /// Both values are fixed to WorksOrder for every instance.
        /// </summary>
        public ApprovalRule.Application ApprovalApplication => ApprovalRule.Application.WorksOrder;

        public ApprovalRule.ApprovalRuleObject ApprovalObject => ApprovalRule.ApprovalRuleObject.WorksOrder;

        /// <summary>
        /// Whether a line's item carries the tag (material and capital steps apply only then).
        /// </summary>
        public bool HasItemsWithControlTag(ControlTag.TagType controlTag)
        {
            // OrderItems is null for an order with Id 0 and no assigned lines, so this needs a
            // saved order or assigned lines.
            OrderItems.Load();
            // Lines without an item id are skipped. Any stops at the first line whose item carries
            // the tag, so tag collections are loaded only up to that line. A tag collection that
            // fails to load counts as having no tag.
            return OrderItems.Where(item => item.ItemId.HasValue).Any(item =>
            {
                var tags = new ItemControlTagCollection(ItemControlTagCollection.Filter.ByItem, item.ItemId.Value);
                return tags.Load() && tags.Any(tag => tag.Type == controlTag);
            });
        }

        /// <summary>
        /// Asks the step's approvers, or those the caller chose (ForwardForApprovals), for their
        /// approval: a Forwarded approval each, saved and read back with the approver's name and
        /// e-mail for the request mails.
        /// </summary>
        private bool AskApprovers(ApprovalRuleStep step)
        {
            // The current list is kept only while it still holds an unsaved approval, such as
            // approvers chosen by the caller. A null list, or one whose approvals all have rows
            // (for example, rows read through ForwardForApprovals or asked at an earlier step), is
            // replaced. The replacement holds one new approval per step user that has a UserId.
            if (forwardForApprovals == null || !forwardForApprovals.Any(approval => !approval.Exists))
            {
                step.ApprovalRuleStepUsers.Load();
                forwardForApprovals = new WorksOrderApprovalCollection();
                foreach (var stepUser in step.ApprovalRuleStepUsers.Where(stepUser => stepUser.UserId.HasValue))
                {
                    forwardForApprovals.Add(new WorksOrderApproval { UserId = stepUser.UserId.Value });
                }
            }

            // The unsaved set is taken once with ToList before any Save runs. All stops at the
            // first approval that fails to save or reload, leaving the rest unsaved, and returns
            // true when there are no approvers. For example, a step with users 7 and 9 gets two
            // Forwarded rows carrying this order's id and the step's id, number and type.
            return forwardForApprovals.Where(approval => !approval.Exists).ToList().All(approval =>
            {
                approval.WorksOrderId = Id;
                approval.ApprovalRuleStepId = step.Id;
                approval.StepNumber = step.StepNumber;
                approval.ApprovalType = step.StepType;
                approval.Status = WorksOrderApproval.ApprovalStatus.Forwarded;
                approval.Date = DateTime.UtcNow;
                return approval.Save() && approval.Load();
            });
        }

        /// <summary>
        /// The current user's answer at the current step: the approval asked of them, else a new one.
        /// </summary>
        private WorksOrderApproval AnswerOfCurrentUser(WorksOrderApproval.ApprovalStatus answer)
        {
            // Needs CurrentApprovalRuleStep to be non-null. Approve and Reject call this only
            // after CanApprove has confirmed that.
            Approvals.Load();
            // The match must be Forwarded, for the current user and at the current step. A user
            // with no request at this step gets a new, unsaved approval instead.
            var approval = Approvals.FirstOrDefault(asked => asked.Status == WorksOrderApproval.ApprovalStatus.Forwarded
                               && asked.UserId == User.CurrentUser.Id && asked.ApprovalRuleStepId == CurrentApprovalRuleStep.Id)
                           ?? new WorksOrderApproval { WorksOrderId = Id, UserId = User.CurrentUser.Id, ApprovalRuleStepId = CurrentApprovalRuleStep.Id };
            // Status and date are set on either kind of approval; the caller then chooses Update
            // or Save by Exists.
            approval.Status = answer;
            approval.Date = DateTime.UtcNow;
            return approval;
        }

        /// <summary>
        /// Saves the order's lines that have no row yet.
        /// </summary>
        private bool SaveNewItems()
        {
            // Reads the field, not OrderItems, so lines are saved only if the collection was read
            // or assigned; a null field counts as success. Each new line is stamped with the
            // current Id, so this must run after the order row is written. All stops at the first
            // line that fails to save.
            return orderItems == null || orderItems.Where(item => !item.Exists).All(item => { item.WorksOrderId = Id; return item.Save(); });
        }

        public bool HasActiveCompany()
        {
            // Company returns the same cached object each time, so Load and IsActive apply to one
            // instance. No company id, or a failed load, gives false.
            return Company != null && Company.Load() && Company.IsActive;
        }

        /// <summary>
        /// Writes an audit entry recording that the works order was printed.
        /// </summary>
        public bool InsertAuditTrailPrint()
        {
            // Saved on its own, outside any transaction, and only the result of Save is returned.
            return new WorksOrderAuditTrail(Id, WorksOrderAuditTrail.AuditTrailEvent.Printed).Save();
        }

        /// <summary>
        /// Records the current user's rejection at the current step and closes the approval.
        /// </summary>
        public ApproveValidationResult Reject(out List<string> validationMessages, string comments)
        {
            validationMessages = new List<string>();

            // Same gates as Approve, checked in the same order.
            if (Status != WorksOrderStatus.InApprovalProcess)
            {
                validationMessages.Add(StaticProxy.Local.GetString("WorksOrder", "WorksOrder_StatusNotCorrect_Message"));
                return ApproveValidationResult.StatusNotCorrect;
            }

            if (!CanApprove())
            {
                validationMessages.Add(StaticProxy.Local.GetString("WorksOrder", "WorksOrder_HasNoApprovalRights_Message"));
                return ApproveValidationResult.HasNoApprovalRights;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Fetched before the status changes, while the current step still identifies
                    // the request. The comments go on the rejection row as Notes.
                    var rejection = AnswerOfCurrentUser(WorksOrderApproval.ApprovalStatus.Rejected);
                    rejection.Notes = comments;

                    // A rejection ends the approval at once: no further step is looked up and no
                    // approvers are asked, whatever step the order was on.
                    Status = WorksOrderStatus.Rejected;
                    RejectedById = User.CurrentUser.Id;
                    RejectedDate = DateTime.UtcNow;

                    // The answer is written before the order row, and a failure in either rolls
                    // both back. The status fields set above stay on the object.
                    if (!(rejection.Exists ? rejection.Update() : rejection.Save()) || !Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("WorksOrder", "WorksOrder_RejectError_Message"));
                        return ApproveValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    // Reject reports Success, never Authorize.
                    return ApproveValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("WorksOrder", "WorksOrder_RejectError_Message"));
                    return ApproveValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Inserts a new row or updates the existing one, then moves the files staged under the
        /// temporary folder into this record's folder. A failed move rolls the row back.
        /// </summary>
        public bool Save(out List<string> validationMessages, Guid guid)
        {
            validationMessages = new List<string>();

            // Id 0 selects the insert permission and path; any other Id selects the update ones.
            // For example, a new order with Id 0 needs CanInsert and is written with Save, while
            // order 12 needs CanUpdate and is written with Update.
            if (Id == 0 ? !CanInsert() : !CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "WorksOrder_NoPermissions_Message"));
                return false;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // New lines are saved only after the order row, so they get the order's Id.
                    // Lines that already have rows are not written here.
                    if (!(Id == 0 ? Save() : Update()) || !SaveNewItems())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "WorksOrder_EditError_Message"));
                        return false;
                    }

                    List<string> fileMessages;
                    // Files staged under the guid are moved only after the rows are written. A
                    // move that does not return Success rolls the rows back and passes on its
                    // messages, which may be null.
                    if (CopyFromTempToEntityDirectory(guid, out fileMessages) != FileMoveValidationResult.Success)
                    {
                        dbContext.Transaction.Rollback();
                        if (fileMessages != null) validationMessages.AddRange(fileMessages);
                        return false;
                    }

                    dbContext.Transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "WorksOrder_EditError_Message"));
                    return false;
                }
            }
        }

        public bool Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Permission comes from the user's HasEditPermissionForWorksOrder flag, not from the
            // per-record check in CanEdit.
            if (!((User)User.CurrentUser).HasEditPermissionForWorksOrder)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "WorksOrder_NoPermissions_Message"));
                return false;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Only the order row is written; unlike Save, this path leaves new lines and
                    // staged files alone.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "WorksOrder_EditError_Message"));
                        return false;
                    }

                    dbContext.Transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "WorksOrder_EditError_Message"));
                    return false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Forward sets InApprovalProcess or Approved, Approve sets Approved, Reject sets Rejected
        /// and Cancel sets Cancelled. Approve and Reject act only on InApprovalProcess, and no code
        /// in this class sets InCreation.
        /// </summary>
        public enum WorksOrderStatus
        {
            InCreation = 1,
            InApprovalProcess = 2,
            Approved = 3,
            Rejected = 4,
            Cancelled = 5
        }

        /// <summary>
        /// From Approve, Authorize marks an order whose last step was just approved, and Success
        /// means another step remains. From Reject, Success means the rejection was stored.
        /// </summary>
        public enum ApproveValidationResult
        {
            AlreadyApproved = 0,
            StatusNotCorrect = 1,
            HasNoApprovalRights = 2,
            Success = 3,
            Authorize = 4,
            Error = 5
        }

        public enum ForwardValidationResult
        {
            Success = 0,
            Error = 1,
            RequiredListedApproversError = 2
        }
    }
}
