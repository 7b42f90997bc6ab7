/*
 * Maps a fleet assignment row, with read-only values that arrive with the load, and drives its
 * life cycle. That cycle covers saving with staged files, forwarding into approval steps,
 * approving or rejecting at each step, editing, cancelling, marking as sent, and booking returned
 * lines until the assignment closes. Related users, company, department, locations, approval step
 * and reason are built from their id fields on first read and cached, and setting such an object
 * also sets its id. Most state changes write the row through Update and then an audit entry
 * through Record, and Approve, Reject, ReturnItems and Save(out) do both inside one transaction.
 * Approve and Reject accept only a record that Forward has put into a step.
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
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.StorageManagers.Enums;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A request to assign fleet vehicles to a user or department, or to take them back, with its
    /// approval.
    /// </summary>
    [Table("stockroom.FleetAssignment")]
    [FilePathAttibute("FleetAssignments", 5)]
    [UrlPath("FleetAssignment/View")]
    public class FleetAssignment : ShAuditBase, ISinglePrimaryKeyEntity, IApprovable
    {
        #region Constants

        /// <summary>
        /// Names of the lookups that Load hands to the base Load, one per Filter value, each paired
        /// with one named parameter.
        /// </summary>
        private const string BY_FLEET_ASSIGNMENT_NUMBER_FILTER = "ByFleetAssignmentNumber";
        private const string BY_PURCHASE_ORDER_FILTER = "ByPurchaseOrder";

        #endregion

        #region Fields

        /// <summary>
        /// Zero until the row is stored. While it is zero, Approvals, AssignmentItems, AuditTrails
        /// and ForwardForApprovals stay null. Save(out) checks insert rights and inserts instead of
        /// updating.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Read by this assignment's id on first access of Approvals. AnswerOfCurrentUser searches
        /// it for the request made of the current user.
        /// </summary>
        private FleetAssignmentApprovalCollection approvals;
        private User assignedFor;
        [Column("AssignedForId")]
        private int? assignedForId;
        /// <summary>
        /// VirtualColumn fields hold values that come with a load, such as names and e-mails of
        /// related users. Apart from a few names and the company code, they have getters only, so
        /// changing an id here does not change them.
        /// </summary>
        [VirtualColumn("AssignedForName")]
        private string assignedForName;
        private FleetAssignmentItemCollection assignmentItems;
        [VirtualColumn("AssignmentNumber")]
        private string assignmentNumber;
        private FleetAssignmentAuditTrailCollection auditTrails;
        private User authorizedBy;
        [VirtualColumn("AuthorizedByFullName")]
        private string authorizedByFullName;
        [Column("AuthorizedById")]
        private int? authorizedById;
        [Column("AuthorizedDate")]
        private DateTime? authorizedDate;
        [VirtualColumn("AuthorizedEmail")]
        private string authorizedEmail;
        [VirtualColumn("AuthorizedFirstName")]
        private string authorizedFirstName;
        [VirtualColumn("AuthorizedLastName")]
        private string authorizedLastName;
        private User cancelledBy;
        [VirtualColumn("CancelledByFullName")]
        private string cancelledByFullName;
        [Column("CancelledById")]
        private int? cancelledById;
        [Column("CancelledDate")]
        private DateTime? cancelledDate;
        [VirtualColumn("CancelledEmail")]
        private string cancelledEmail;
        [VirtualColumn("CancelledFirstName")]
        private string cancelledFirstName;
        [VirtualColumn("CancelledLastName")]
        private string cancelledLastName;
        [Column("Comments")]
        private string comments;
        private Company company;
        [VirtualColumn("CompanyCode")]
        private string companyCode;
        [Column("CompanyId")]
        private int? companyId;
        private ApprovalRuleStep currentApprovalRuleStep;
        [Column("CurrentApprovalRuleStepId")]
        private int? currentApprovalRuleStepId;
        [Column("DeliveryDate")]
        private DateTime deliveryDate;
        private DeliveryLocation deliveryLocation;
        [Column("DeliveryLocationId")]
        private int? deliveryLocationId;
        [VirtualColumn("DeliveryLocationName")]
        private string deliveryLocationName;
        [Column("DeliveryName")]
        private string deliveryName;
        private Department department;
        [Column("DepartmentId")]
        private int? departmentId;
        [VirtualColumn("DepartmentName")]
        private string departmentName;
        [Column("EditById")]
        private int? editById;
        [Column("EditComment")]
        private string editComment;
        [Column("EditParentId")]
        private int? editParentId;
        [Column("EditPendingChangeId")]
        private int? editPendingChangeId;
        /// <summary>
        /// Raised by one on each Edit and stored with the row.
        /// </summary>
        [Column("EditRevisionNumber")]
        private int editRevisionNumber;
        [Column("EditStatus")]
        private FleetAssignment.FleetAssignmentEditStatus editStatus;
        /// <summary>
        /// Separate cache from approvals even though it is read by the same filter. AskApprovers
        /// works on this field directly.
        /// </summary>
        private FleetAssignmentApprovalCollection forwardForApprovals;
        private User forwardTo;
        [VirtualColumn("ForwardToEmail")]
        private string forwardToEmail;
        [VirtualColumn("ForwardToFirstName")]
        private string forwardToFirstName;
        [VirtualColumn("ForwardToFullName")]
        private string forwardToFullName;
        [Column("ForwardToId")]
        private int? forwardToId;
        [VirtualColumn("ForwardToLastName")]
        private string forwardToLastName;
        [VirtualColumn("GroupNumber")]
        private string groupNumber;
        [Column("IsAutomaticForward")]
        private bool isAutomaticForward;
        [Column("IsClosed")]
        private bool isClosed;
        [VirtualColumn("IsDeleted")]
        private bool isDeleted;
        [Column("IsLastApprovalInStep")]
        private bool isLastApprovalInStep;
        [Column("IsOpened")]
        private bool isOpened;
        /// <summary>
        /// ParentAssignment and PendingChange are built from these ids but have no setters, so they
        /// change only when the fields are loaded.
        /// </summary>
        [Column("ParentAssignmentId")]
        private int? parentAssignmentId;
        private FleetAssignment parentAssignment;
        [Column("PendingChangeId")]
        private int? pendingChangeId;
        private FleetAssignment pendingChange;
        private FleetAssignmentReason reason;
        [Column("ReasonComment")]
        private string reasonComment;
        /// <summary>
        /// Not nullable, unlike most foreign keys here, so 0 means no reason. The Reason setter
        /// stores 0 for null, and the getter builds nothing for 0. requestedById follows the same
        /// rule.
        /// </summary>
        [Column("ReasonId")]
        private int reasonId;
        private User rejectedBy;
        [VirtualColumn("RejectedByEmail")]
        private string rejectedByEmail;
        [VirtualColumn("RejectedByFirstName")]
        private string rejectedByFirstName;
        [VirtualColumn("RejectedByFullName")]
        private string rejectedByFullName;
        [Column("RejectedById")]
        private int? rejectedById;
        [VirtualColumn("RejectedByLastName")]
        private string rejectedByLastName;
        [Column("RejectedDate")]
        private DateTime? rejectedDate;
        private User requestedBy;
        [VirtualColumn("RequestedByFullName")]
        private string requestedByFullName;
        [Column("RequestedById")]
        private int requestedById;
        [VirtualColumn("RequestedDate")]
        private DateTime requestedDate;
        [VirtualColumn("RequestedEmail")]
        private string requestedEmail;
        [VirtualColumn("RequestedFirstName")]
        private string requestedFirstName;
        [VirtualColumn("RequestedLastName")]
        private string requestedLastName;
        private FleetAssignmentCollection revisions;
        [Column("Status")]
        private FleetAssignment.FleetAssignmentStatus status;
        private DeliveryLocation supplyLocation;
        [Column("SupplyLocationId")]
        private int? supplyLocationId;
        [VirtualColumn("SupplyLocationName")]
        private string supplyLocationName;
        [VirtualColumn("TotalQuantityOrdered")]
        private decimal totalQuantityOrdered;
        [VirtualColumn("TotalQuantityReceived")]
        private decimal totalQuantityReceived;
        [VirtualColumn("TotalQuantitySent")]
        private decimal totalQuantitySent;
        [Column("Type")]
        private FleetAssignment.FleetAssignmentType type;
        [VirtualColumn("TypeOfAssignee")]
        private FleetAssignment.AssigneeType typeOfAssignee;
        /// <summary>
        /// Set only by the filtered constructor and read by Load when id is zero.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public FleetAssignment()
        {
        }

        public FleetAssignment(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// args must hold exactly one value for either filter, or Load throws.
        /// </summary>
        public FleetAssignment(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int Id => id;

        /// <summary>
        /// Only constructs the filtered collection. Callers such as AnswerOfCurrentUser call Load
        /// on it before reading rows.
        /// </summary>
        public FleetAssignmentApprovalCollection Approvals
        {
            get
            {
                if (approvals == null && Id != 0)
                {
                    approvals = new FleetAssignmentApprovalCollection(FleetAssignmentApprovalCollection.Filter.ByFleetAssignment, Id);
                }

                return approvals;
            }
            set { approvals = value; }
        }

        /// <summary>
        /// Builds the user on first read when the id is set and non-zero, then returns the cached
        /// object. The setter keeps the id and the object in step, and null clears both. The other
        /// User, Company, Department and location properties follow the same pattern.
        /// </summary>
        public User AssignedFor
        {
            get
            {
                if (assignedFor == null && assignedForId.HasValue && assignedForId.Value != 0)
                {
                    assignedFor = new User(assignedForId.Value);
                }

                return assignedFor;
            }
            set
            {
                assignedForId = value?.Id;
                assignedFor = value;
            }
        }

        public int? AssignedForId
        {
            get { return assignedForId; }
            set { assignedForId = value; }
        }

        public string AssignedForName => assignedForName;

        public FleetAssignmentItemCollection AssignmentItems
        {
            get
            {
                if (assignmentItems == null && Id != 0)
                {
                    assignmentItems = new FleetAssignmentItemCollection(FleetAssignmentItemCollection.Filter.ByFleetAssignment, Id);
                }

                return assignmentItems;
            }
            set { assignmentItems = value; }
        }

        public string AssignmentNumber => assignmentNumber;

        public FleetAssignmentAuditTrailCollection AuditTrails
        {
            get
            {
                if (auditTrails == null && Id != 0)
                {
                    auditTrails = new FleetAssignmentAuditTrailCollection(FleetAssignmentAuditTrailCollection.Filter.ByFleetAssignment, Id);
                }

                return auditTrails;
            }
            set { auditTrails = value; }
        }

        public User AuthorizedBy
        {
            get
            {
                if (authorizedBy == null && authorizedById.HasValue && authorizedById.Value != 0)
                {
                    authorizedBy = new User(authorizedById.Value);
                }

                return authorizedBy;
            }
            set
            {
                authorizedById = value?.Id;
                authorizedBy = value;
            }
        }

        public string AuthorizedByFullName => authorizedByFullName;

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

        public string AuthorizedEmail => authorizedEmail;

        public string AuthorizedFirstName => authorizedFirstName;

        public string AuthorizedLastName => authorizedLastName;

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

        public string CancelledEmail => cancelledEmail;

        public string CancelledFirstName => cancelledFirstName;

        public string CancelledLastName => cancelledLastName;

        public string Comments
        {
            get { return comments; }
            set { comments = value; }
        }

        public Company Company
        {
            get
            {
                if (company == null && companyId.HasValue && companyId.Value != 0)
                {
                    company = new Company(companyId.Value);
                }

                return company;
            }
            set
            {
                companyId = value?.Id;
                company = value;
            }
        }

        public string CompanyCode
        {
            get { return companyCode; }
            set { companyCode = value; }
        }

        public int? CompanyId
        {
            get { return companyId; }
            set { companyId = value; }
        }

        /// <summary>
        /// The step the record waits in. CanApprove, Approve, Reject and AnswerOfCurrentUser read
        /// it, and Approve and Forward move it through its id.
        /// </summary>
        public ApprovalRuleStep CurrentApprovalRuleStep
        {
            get
            {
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

        public DateTime DeliveryDate
        {
            get { return deliveryDate; }
            set { deliveryDate = value; }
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

        public int? DeliveryLocationId
        {
            get { return deliveryLocationId; }
            set { deliveryLocationId = value; }
        }

        public string DeliveryLocationName
        {
            get { return deliveryLocationName; }
            set { deliveryLocationName = value; }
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
            set { departmentId = value; }
        }

        public string DepartmentName => departmentName;

        public int? EditById
        {
            get { return editById; }
            set { editById = value; }
        }

        public string EditComment
        {
            get { return editComment; }
            set { editComment = value; }
        }

        public int? EditParentId
        {
            get { return editParentId; }
            set { editParentId = value; }
        }

        public int? EditPendingChangeId
        {
            get { return editPendingChangeId; }
            set { editPendingChangeId = value; }
        }

        public int EditRevisionNumber
        {
            get { return editRevisionNumber; }
            set { editRevisionNumber = value; }
        }

        public FleetAssignment.FleetAssignmentEditStatus EditStatus
        {
            get { return editStatus; }
            set { editStatus = value; }
        }

        /// <summary>
        /// A caller can assign its own set here before Forward or Approve to choose the approvers.
        /// If the set is left unassigned and unread, the field stays null and AskApprovers asks the
        /// step's users.
        /// </summary>
        public FleetAssignmentApprovalCollection ForwardForApprovals
        {
            get
            {
                if (forwardForApprovals == null && Id != 0)
                {
                    forwardForApprovals = new FleetAssignmentApprovalCollection(FleetAssignmentApprovalCollection.Filter.ByFleetAssignment, Id);
                }

                return forwardForApprovals;
            }
            set { forwardForApprovals = value; }
        }

        public User ForwardTo
        {
            get
            {
                if (forwardTo == null && forwardToId.HasValue && forwardToId.Value != 0)
                {
                    forwardTo = new User(forwardToId.Value);
                }

                return forwardTo;
            }
            set
            {
                forwardToId = value?.Id;
                forwardTo = value;
            }
        }

        public string ForwardToEmail => forwardToEmail;

        public string ForwardToFirstName => forwardToFirstName;

        public string ForwardToFullName => forwardToFullName;

        public int? ForwardToId
        {
            get { return forwardToId; }
            set { forwardToId = value; }
        }

        public string ForwardToLastName => forwardToLastName;

        public string GroupNumber => groupNumber;

        public bool IsAutomaticForward
        {
            get { return isAutomaticForward; }
            set { isAutomaticForward = value; }
        }

        public bool IsClosed
        {
            get { return isClosed; }
            set { isClosed = value; }
        }

        public bool IsDeleted => isDeleted;

        public bool IsLastApprovalInStep
        {
            get { return isLastApprovalInStep; }
            set { isLastApprovalInStep = value; }
        }

        public bool IsOpened
        {
            get { return isOpened; }
            set { isOpened = value; }
        }

        public FleetAssignment ParentAssignment
        {
            get
            {
                if (parentAssignment == null && parentAssignmentId.HasValue && parentAssignmentId.Value != 0)
                {
                    parentAssignment = new FleetAssignment(parentAssignmentId.Value);
                }

                return parentAssignment;
            }
        }

        public FleetAssignment PendingChange
        {
            get
            {
                if (pendingChange == null && pendingChangeId.HasValue && pendingChangeId.Value != 0)
                {
                    pendingChange = new FleetAssignment(pendingChangeId.Value);
                }

                return pendingChange;
            }
        }

        public FleetAssignmentReason Reason
        {
            get
            {
                if (reason == null && reasonId != 0)
                {
                    reason = new FleetAssignmentReason(reasonId);
                }

                return reason;
            }
            set
            {
                reasonId = value?.Id ?? 0;
                reason = value;
            }
        }

        public string ReasonComment
        {
            get { return reasonComment; }
            set { reasonComment = value; }
        }

        public int ReasonId
        {
            get { return reasonId; }
            set { reasonId = value; }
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

        public string RejectedByEmail => rejectedByEmail;

        public string RejectedByFirstName => rejectedByFirstName;

        public string RejectedByFullName => rejectedByFullName;

        public int? RejectedById
        {
            get { return rejectedById; }
            set { rejectedById = value; }
        }

        public string RejectedByLastName => rejectedByLastName;

        public DateTime? RejectedDate
        {
            get { return rejectedDate; }
            set { rejectedDate = value; }
        }

        public User RequestedBy
        {
            get
            {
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

        public DateTime RequestedDate => requestedDate;

        public string RequestedEmail => requestedEmail;

        public string RequestedFirstName => requestedFirstName;

        public string RequestedLastName => requestedLastName;

        /// <summary>
        /// Not filled lazily like the other collections. It stays null until a caller assigns it.
        /// </summary>
        public FleetAssignmentCollection Revisions
        {
            get { return revisions; }
            set { revisions = value; }
        }

        public FleetAssignment.FleetAssignmentStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        public DeliveryLocation SupplyLocation
        {
            get
            {
                if (supplyLocation == null && supplyLocationId.HasValue && supplyLocationId.Value != 0)
                {
                    supplyLocation = new DeliveryLocation(supplyLocationId.Value);
                }

                return supplyLocation;
            }
            set
            {
                supplyLocationId = value?.Id;
                supplyLocation = value;
            }
        }

        public int? SupplyLocationId
        {
            get { return supplyLocationId; }
            set { supplyLocationId = value; }
        }

        public string SupplyLocationName
        {
            get { return supplyLocationName; }
            set { supplyLocationName = value; }
        }

        public decimal TotalQuantityOrdered => totalQuantityOrdered;

        public decimal TotalQuantityReceived => totalQuantityReceived;

        public decimal TotalQuantitySent => totalQuantitySent;

        public FleetAssignment.FleetAssignmentType Type
        {
            get { return type; }
            set { type = value; }
        }

        public FleetAssignment.AssigneeType TypeOfAssignee => typeOfAssignee;

        #endregion

        #region Methods

        public override bool Load()
        {
            // A known id loads by primary key; otherwise the filter given to the constructor picks
            // the lookup.
            if (id != 0)
            {
                return base.Load();
            }

            // Example: new FleetAssignment(Filter.ByPurchaseOrder, "PO-1") runs the
            // ByPurchaseOrder lookup with PurchaseOrder = "PO-1", and any other count of args
            // throws. ByFleetAssignmentNumber is the enum's default, so an object with id 0
            // reaches the final false only with a Filter value outside the enum.
            switch (filter)
            {
                case Filter.ByFleetAssignmentNumber:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_FLEET_ASSIGNMENT_NUMBER_FILTER, new KeyValuePair<string, object>("FleetAssignmentNumber", args[0]));
                case Filter.ByPurchaseOrder:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_PURCHASE_ORDER_FILTER, new KeyValuePair<string, object>("PurchaseOrder", args[0]));
            }

            return false;
        }

        /// <summary>
        /// Records the current user's approval at the current step and moves the record to the
        /// next step; after the last step the record is authorized.
        /// </summary>
        public ApproveValidationResult Approve(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Checked ahead of CanApprove, which tests the status too, so a record outside
            // approval reports StatusNotCorrect rather than a rights problem.
            if (Status != FleetAssignmentStatus.Forwarded)
            {
                validationMessages.Add(StaticProxy.Local.GetString("FleetAssignment", "FleetAssignment_StatusNotCorrect_Message"));
                return ApproveValidationResult.StatusNotCorrect;
            }

            if (!CanApprove())
            {
                validationMessages.Add(StaticProxy.Local.GetString("FleetAssignment", "FleetAssignment_HasNoApprovalRights_Message"));
                return ApproveValidationResult.HasNoApprovalRights;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Built before the step may move on, because AnswerOfCurrentUser matches the
                    // request at CurrentApprovalRuleStep, which the lines below can change.
                    var approval = AnswerOfCurrentUser(FleetAssignmentApproval.ApprovalStatus.Approved);

                    // Example: with steps 1, 2 and 3 and the record at step 2, nextStep is step 3,
                    // the record stays Forwarded there, and the result is Approve. At step 3
                    // nextStep is null, the record becomes Unsent with the current user as
                    // authorizer, and the result is Authorize.
                    var nextStep = GetNextApprovalRuleStep(CurrentApprovalRuleStep);
                    if (nextStep == null)
                    {
                        Status = FleetAssignmentStatus.Unsent;
                        AuthorizedById = User.CurrentUser.Id;
                        AuthorizedDate = DateTime.UtcNow;
                    }
                    else
                    {
                        CurrentApprovalRuleStepId = nextStep.Id;
                    }

                    // The conditions short-circuit in order: the answer, then the next step's
                    // approvers, then the record, then the audit entry. The first false skips the
                    // rest and rolls the whole transaction back. Exists chooses update for a
                    // request already saved and insert for a new answer.
                    if (!(approval.Exists ? approval.Update() : approval.Save()) || (nextStep != null && !AskApprovers(nextStep)) || !Update() || !Record(nextStep == null ? FleetAssignmentAuditTrail.FleetAssignmentEvent.FleetAssignmentAuthorised : FleetAssignmentAuditTrail.FleetAssignmentEvent.Approved, null))
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("FleetAssignment", "FleetAssignment_ApproveError_Message"));
                        return ApproveValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return nextStep == null ? ApproveValidationResult.Authorize : ApproveValidationResult.Approve;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("FleetAssignment", "FleetAssignment_ApproveError_Message"));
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
            if (Status != FleetAssignmentStatus.Forwarded || CurrentApprovalRuleStep == null)
            {
                return false;
            }

            return CurrentApprovalRuleStep.CanBeApprovedBy((User)User.CurrentUser);
        }

        public bool CanApproveSpecific(ApprovalRule.ApprovalRuleType approvalRuleType)
        {
            return CanApprove();
        }

        public bool CanCancel()
        {
            var user = (User)User.CurrentUser;
            // The four Can checks differ only in the operation asked. Each passes whether the
            // current user is the requester and the department id, 0 when there is none, to
            // HasPermissionForRecord.
            return user.HasPermissionForRecord(Permission.PermissionOperation.Cancel, Permission.PermissionObjectType.FleetAssignmentInstance, RequestedById == user.Id, DepartmentId ?? 0);
        }

        public bool CanDuplicate()
        {
            var user = (User)User.CurrentUser;
            return user.HasPermissionForRecord(Permission.PermissionOperation.Add, Permission.PermissionObjectType.FleetAssignmentInstance, RequestedById == user.Id, DepartmentId ?? 0);
        }

        public bool CanEdit()
        {
            var user = (User)User.CurrentUser;
            return user.HasPermissionForRecord(Permission.PermissionOperation.Edit, Permission.PermissionObjectType.FleetAssignmentInstance, RequestedById == user.Id, DepartmentId ?? 0);
        }

        public bool CanView()
        {
            var user = (User)User.CurrentUser;
            return user.HasPermissionForRecord(Permission.PermissionOperation.View, Permission.PermissionObjectType.FleetAssignmentInstance, RequestedById == user.Id, DepartmentId ?? 0);
        }

        public bool Cancel(string reasonForCancelling, out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanCancel())
            {
                validationMessages.Add(StaticProxy.Local.GetString("FleetAssignment", "FleetAssignment_NoPermissions_Message"));
                return false;
            }

            // No status test comes first, so any record the user may cancel is cancelled whatever
            // its state. The reason becomes both the audit message and the text of the trail
            // entry.
            Status = FleetAssignmentStatus.Cancelled;
            CancelledById = User.CurrentUser.Id;
            CancelledDate = DateTime.UtcNow;
            AuditMessage = reasonForCancelling;

            try
            {
                if (Update() && Record(FleetAssignmentAuditTrail.FleetAssignmentEvent.Cancelled, reasonForCancelling))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            validationMessages.Add(StaticProxy.Local.GetString("FleetAssignment", "FleetAssignment_CancelError_Message"));
            return false;
        }

        /// <summary>
        /// Opens an approved record for change: it goes back to its first state and has to be
        /// forwarded for approval again.
        /// </summary>
        public bool Edit(string reasonForEditing, out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanEdit())
            {
                validationMessages.Add(StaticProxy.Local.GetString("FleetAssignment", "FleetAssignment_NoPermissions_Message"));
                return false;
            }

            // Clearing the step id leaves the record outside any step, so CanApprove is false
            // until Forward sets a first step again. Example: EditRevisionNumber 2 becomes 3.
            Status = FleetAssignmentStatus.FleetAssignment;
            CurrentApprovalRuleStepId = null;
            EditComment = reasonForEditing;
            EditRevisionNumber++;

            try
            {
                if (Update() && Record(FleetAssignmentAuditTrail.FleetAssignmentEvent.Edited, reasonForEditing))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            validationMessages.Add(StaticProxy.Local.GetString("FleetAssignment", "FleetAssignment_EditError_Message"));
            return false;
        }

        /// <summary>
        /// Sends the record into approval at the rule's first step; with no step to pass it is
        /// approved at once.
        /// </summary>
        public ForwardValidationResult Forward(out List<string> validationMessages, string comment)
        {
            validationMessages = new List<string>();

            try
            {
                // With no first step the record skips approval: it becomes Unsent, is authorized
                // by the current user, and the trail says FleetAssignmentAuthorised. Otherwise it
                // becomes Forwarded at the first step.
                var firstStep = GetNextApprovalRuleStep();
                if (firstStep == null)
                {
                    Status = FleetAssignmentStatus.Unsent;
                    AuthorizedById = User.CurrentUser.Id;
                    AuthorizedDate = DateTime.UtcNow;
                }
                else
                {
                    Status = FleetAssignmentStatus.Forwarded;
                    CurrentApprovalRuleStepId = firstStep.Id;
                }

                AuditMessage = comment;
                // The calls short-circuit: approvers are asked only when a step exists, and the
                // record is written only after every request was saved. The trail entry is written
                // last.
                if ((firstStep == null || AskApprovers(firstStep)) && Update() && Record(firstStep == null ? FleetAssignmentAuditTrail.FleetAssignmentEvent.FleetAssignmentAuthorised : FleetAssignmentAuditTrail.FleetAssignmentEvent.Forwarded, comment))
                {
                    return ForwardValidationResult.Success;
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            validationMessages.Add(StaticProxy.Local.GetString("FleetAssignment", "FleetAssignment_ForwardError_Message"));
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

        public ApprovalRule.Application ApprovalApplication => ApprovalRule.Application.FleetManager;

        public ApprovalRule.ApprovalRuleObject ApprovalObject => ApprovalRule.ApprovalRuleObject.FleetAssignment;

        bool IApprovable.IsQuickApproval { get; set; }

        public bool HasItemsWithControlTag(ControlTag.TagType controlTag)
        {
            // Follows each line to its supplier item and that item's control tags. A line without
            // a supplier item, or whose supplier item fails to load, is passed over. The first tag
            // of the asked type ends the search with true. Example: with line A lacking a supplier
            // item and line B whose item carries the tag, the result is true after skipping A.
            AssignmentItems.Load();
            foreach (FleetAssignmentItem item in AssignmentItems)
            {
                if (!item.SupplierItemId.HasValue)
                {
                    continue;
                }

                var supplierItem = new SupplierItem(item.SupplierItemId.Value);
                if (!supplierItem.Load())
                {
                    continue;
                }

                var tags = new ItemControlTagCollection(ItemControlTagCollection.Filter.ByItem, supplierItem.ItemId);
                if (tags.Load() && tags.Any(tag => tag.Type == controlTag))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Saves the assignment's lines that have no row yet.
        /// </summary>
        public bool ImportItems(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Every line gets this assignment's id, but only lines with Id 0 are saved, so the
            // method belongs after the assignment itself has an Id. It stops at the first failed
            // save, and lines saved before that stay saved because no transaction is opened here.
            foreach (FleetAssignmentItem item in AssignmentItems)
            {
                item.FleetAssignmentId = Id;
                if (item.Id == 0 && !item.Save())
                {
                    validationMessages.Add(StaticProxy.Local.GetString("FleetAssignment", "FleetAssignment_ImportItemsError_Message"));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Records the current user's rejection at the current step and closes the approval.
        /// </summary>
        public ApproveValidationResult Reject(out List<string> validationMessages, string comments)
        {
            validationMessages = new List<string>();

            if (Status != FleetAssignmentStatus.Forwarded)
            {
                validationMessages.Add(StaticProxy.Local.GetString("FleetAssignment", "FleetAssignment_StatusNotCorrect_Message"));
                return ApproveValidationResult.StatusNotCorrect;
            }

            if (!CanApprove())
            {
                validationMessages.Add(StaticProxy.Local.GetString("FleetAssignment", "FleetAssignment_HasNoApprovalRights_Message"));
                return ApproveValidationResult.HasNoApprovalRights;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // The comment goes on the answer as its notes. The record keeps its step id,
                    // and status RejectedFleetAssignment makes CanApprove false from then on. The
                    // result is Success, not Approve or Authorize.
                    var rejection = AnswerOfCurrentUser(FleetAssignmentApproval.ApprovalStatus.Rejected);
                    rejection.Notes = comments;

                    Status = FleetAssignmentStatus.RejectedFleetAssignment;
                    RejectedById = User.CurrentUser.Id;
                    RejectedDate = DateTime.UtcNow;

                    if (!(rejection.Exists ? rejection.Update() : rejection.Save()) || !Update() || !Record(FleetAssignmentAuditTrail.FleetAssignmentEvent.Rejected, comments))
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("FleetAssignment", "FleetAssignment_RejectError_Message"));
                        return ApproveValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ApproveValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("FleetAssignment", "FleetAssignment_RejectError_Message"));
                    return ApproveValidationResult.Error;
                }
            }
        }

        public bool ReturnAllItems(string comment)
        {
            // Loads every line and hands all of them to ReturnItems.
            AssignmentItems.Load();
            return ReturnItems(AssignmentItems.ToList(), comment);
        }

        /// <summary>
        /// Books the given quantities as returned on the assignment's lines and closes the
        /// assignment once nothing is left out.
        /// </summary>
        public bool ReturnItems(List<FleetAssignmentItem> itemsToReturn, string comment)
        {
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    foreach (FleetAssignmentItem item in itemsToReturn)
                    {
                        // Books each line's whole outstanding quantity: with 2 received and
                        // QuantityRemainingToReceive 5, QuantityReceived becomes 7. Any failed
                        // line update rolls back the lines updated before it.
                        item.QuantityReceived += item.QuantityRemainingToReceive;
                        if (!item.Update())
                        {
                            dbContext.Transaction.Rollback();
                            return false;
                        }
                    }

                    // The collection is loaded again before the test, since itemsToReturn may be
                    // other objects than those it holds.
                    AssignmentItems.Load();
                    // All is true for an empty collection as well, so an assignment without lines
                    // closes. An IsClosed already true from earlier also makes the trail record
                    // Closed rather than GoodsReturned.
                    if (AssignmentItems.All(item => item.QuantityRemainingToReceive <= 0))
                    {
                        Status = FleetAssignmentStatus.Closed;
                        IsClosed = true;
                    }

                    AuditMessage = comment;
                    if (!Update() || !Record(IsClosed ? FleetAssignmentAuditTrail.FleetAssignmentEvent.Closed : FleetAssignmentAuditTrail.FleetAssignmentEvent.GoodsReturned, comment))
                    {
                        dbContext.Transaction.Rollback();
                        return false;
                    }

                    dbContext.Transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Asks the step's approvers, or those the caller chose (ForwardForApprovals), for their
        /// approval: a Forwarded approval each, saved and read back with the approver's name and
        /// e-mail for the request mails.
        /// </summary>
        private bool AskApprovers(ApprovalRuleStep step)
        {
            // A set the caller built is kept only while it holds at least one unsaved approval.
            // Otherwise, including when all of its entries were saved at an earlier step, the set
            // is rebuilt from the step's users, skipping any step user without a UserId.
            if (forwardForApprovals == null || !forwardForApprovals.Any(approval => !approval.Exists))
            {
                step.ApprovalRuleStepUsers.Load();
                forwardForApprovals = new FleetAssignmentApprovalCollection();
                foreach (var stepUser in step.ApprovalRuleStepUsers.Where(stepUser => stepUser.UserId.HasValue))
                {
                    forwardForApprovals.Add(new FleetAssignmentApproval { UserId = stepUser.UserId.Value });
                }
            }

            // ToList fixes which approvals are unsaved before the first Save runs. All stops at
            // the first failed save or reload and leaves later approvers unasked. An empty set
            // gives true.
            return forwardForApprovals.Where(approval => !approval.Exists).ToList().All(approval =>
            {
                approval.FleetAssignmentId = Id;
                approval.ApprovalRuleStepId = step.Id;
                approval.StepNumber = step.StepNumber;
                approval.Status = FleetAssignmentApproval.ApprovalStatus.Forwarded;
                approval.Date = DateTime.UtcNow;
                return approval.Save() && approval.Load();
            });
        }

        /// <summary>
        /// The current user's answer at the current step: the approval asked of them, else a new one.
        /// </summary>
        private FleetAssignmentApproval AnswerOfCurrentUser(FleetAssignmentApproval.ApprovalStatus answer)
        {
            Approvals.Load();
            // Matches the open request by Forwarded status, user and current step. A user without
            // one gets a new unsaved approval, which Approve or Reject then inserts. Callers have
            // passed CanApprove, which requires CurrentApprovalRuleStep to be set.
            var approval = Approvals.FirstOrDefault(asked => asked.Status == FleetAssignmentApproval.ApprovalStatus.Forwarded
                               && asked.UserId == User.CurrentUser.Id && asked.ApprovalRuleStepId == CurrentApprovalRuleStep.Id)
                           ?? new FleetAssignmentApproval { FleetAssignmentId = Id, UserId = User.CurrentUser.Id, ApprovalRuleStepId = CurrentApprovalRuleStep.Id };
            approval.Status = answer;
            approval.Date = DateTime.UtcNow;
            return approval;
        }

        /// <summary>
        /// Records the event in the assignment's audit trail as the current user's.
        /// </summary>
        private bool Record(FleetAssignmentAuditTrail.FleetAssignmentEvent assignmentEvent, string comment)
        {
            // Passes the current user's full name as well as the id.
            return new FleetAssignmentAuditTrail(Id, User.CurrentUser.Id, User.CurrentUser.FullName, comment, assignmentEvent).Save();
        }

        /// <summary>
        /// Inserts a new row or updates the existing one, then moves the files staged under the
        /// temporary folder into this record's folder. A failed move rolls the row back.
        /// </summary>
        public bool Save(out List<string> validationMessages, Guid guid)
        {
            validationMessages = new List<string>();

            // Insert rights apply when Id is zero and update rights otherwise.
            if (Id == 0 ? !CanInsert() : !CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetAssignment_NoPermissions_Message"));
                return false;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Only an insert writes a trail entry, Created, with Comments as its text; an
                    // update writes none.
                    if (!(Id == 0 ? Save() && Record(FleetAssignmentAuditTrail.FleetAssignmentEvent.Created, Comments) : Update()))
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetAssignment_EditError_Message"));
                        return false;
                    }

                    List<string> fileMessages;
                    // The guid identifies the temporary folder the files were staged under. When
                    // the move fails, its own messages, if any, are returned in place of the
                    // edit-error text, and the row is rolled back.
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
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetAssignment_EditError_Message"));
                    return false;
                }
            }
        }

        /// <summary>
        /// Marks an approved assignment as sent; with changestatus false only the flag of being
        /// opened is set.
        /// </summary>
        public bool SetToSent(bool changestatus)
        {
            if (changestatus)
            {
                Status = FleetAssignmentStatus.Sent;
            }

            // IsOpened is set either way, and no trail entry is written.
            IsOpened = true;
            return Update();
        }

        /// <summary>
        /// The same transaction pattern as Save(out), with update rights only and without files or
        /// a trail entry.
        /// </summary>
        public bool Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetAssignment_NoPermissions_Message"));
                return false;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetAssignment_EditError_Message"));
                        return false;
                    }

                    dbContext.Transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetAssignment_EditError_Message"));
                    return false;
                }
            }
        }

        #endregion

        public enum EmailNotificationEvent
        {
            All = 0,
            FleetAssignmentApproval = 45,
            FleetAssignmentAuthorisation = 43
        }

        public enum FleetAssignmentEditStatus
        {
            Current = 1,
            Pending = 2,
            Historic = 3,
            Rejected = 4
        }

        /// <summary>
        /// Stored in the Status column. Forwarded is 3, Sent 5, ClosedIncomplete 8, Cancelled 9 and
        /// Historic 10, and no member has 6. Inserting a member before one without an explicit
        /// value shifts that member's stored number. The methods here move a record from
        /// FleetAssignment through Forwarded to Unsent, then Sent and Closed.
        /// RejectedFleetAssignment and Cancelled end the flow, and Edit returns a record to
        /// FleetAssignment.
        /// </summary>
        public enum FleetAssignmentStatus
        {
            FleetAssignment = 1,
            RejectedFleetAssignment,
            Forwarded,
            Unsent = 4,
            Sent,
            Closed = 7,
            ClosedIncomplete,
            Cancelled,
            Historic
        }

        public enum FleetAssignmentType
        {
            Assignment = 1,
            Return
        }

        public enum AssigneeType
        {
            User = 1,
            Department = 2
        }

        /// <summary>
        /// Approve returns Approve or Authorize when it succeeds, and Reject returns Success.
        /// </summary>
        public enum ApproveValidationResult
        {
            AlreadyApproved,
            StatusNotCorrect,
            HasNoApprovalRights,
            Success,
            Approve,
            Authorize,
            Error
        }

        public enum ForwardValidationResult
        {
            Success = 0,
            Error = 1,
            RequiredListedApproversError = 2
        }

        /// <summary>
        /// ByFleetAssignmentNumber is the default value, which the id and parameterless
        /// constructors leave in place.
        /// </summary>
        public enum Filter
        {
            ByFleetAssignmentNumber,
            ByPurchaseOrder
        }
    }
}
