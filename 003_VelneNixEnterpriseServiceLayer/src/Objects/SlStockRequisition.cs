using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer;
using VelneNix.Enterprise.BusinessLayer.Email;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Email;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.ServiceLayer.Base;
using System.ComponentModel;
using VelneNix.Shared.StorageManagers.Base;
using FileMoveValidationResult = VelneNix.Shared.StorageManagers.Enums.FileMoveValidationResult;
using FileDownloadValidationResult = VelneNix.Shared.StorageManagers.Enums.FileDownloadValidationResult;
using FileDeleteValidationResult = VelneNix.Shared.StorageManagers.Enums.FileDeleteValidationResult;
using FileUploadValidationResult = VelneNix.Shared.StorageManagers.Enums.FileUploadValidationResult;
using System.ComponentModel.DataAnnotations;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.BusinessLayer.Factories;

using PcApplicationSettings = VelneNix.Enterprise.BusinessLayer.ConfigurationManagement.PcApplicationSettings;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using System.Linq;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using StaticProxy = VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.WebCommon.Extensions;
using ISinglePrimaryKeyEntity = VelneNix.Shared.BusinessLayer.Interfaces.ISinglePrimaryKeyEntity;
using IAttributeContainer = VelneNix.Shared.BusinessLayer.Attributes.Interfaces.IAttributeContainer;
using EntityType = VelneNix.Enterprise.BusinessLayer.Base.EntityType;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Wraps the business-layer StockRequisition (Target). Most members pass straight through to
    /// it. This layer adds the in-app notifications and emails that follow approval, forwarding,
    /// rejection and cancellation.
    /// </summary>
    public class SlStockRequisition : SlAuditBase<StockRequisition>, ISinglePrimaryKeyEntity, IAttributeContainer
    {
        #region Constants

        /// <summary>
        /// URL for viewing the stock requisition.
        /// Parameters: web server, stock requisition ID.
        /// </summary>
        public const string REQUISITION_VIEW_URL = "{0}/StockRequisition/View/{1}";

        /// <summary>
        /// URL for next steps on the stock requisition.
        /// Parameters: web server, stock requisition ID, person to login as.
        /// </summary>
        public const string REQUISITION_QUICKACTION_URL = "{0}/Login/ActionLogin/{1}/3/{2}";

        /// <summary>
        /// URL for tracking department allocation.
        /// Parameters: web server, department ID.
        /// </summary>
        public const string DEPARTMENT_INCREASEBUDGET_URL = "{0}/Administration/Department/{1}";

        #endregion

        #region Properties

        #region Base Object Properties

        /// <summary>
        /// Value indicating database table record unique identifier value.
        /// </summary>
        public int Id
        {
            get { return Target.Id; }
        }

        /// <summary>
        /// The generated requisition number.
        /// </summary>
        /// <remarks>Generated in the BL layer.</remarks>
        public string RequisitionNumber
        {
            get { return Target.RequisitionNumber; }
        }

        /// <summary>
        /// The requisition number for linking edited SRs.
        /// </summary>
        /// <remarks>Generated in the BL layer.</remarks>
        public string GroupNumber
        {
            get { return Target.GroupNumber; }
        }

        /// <summary>
        /// Gets or sets the status. (Backed by stored property: user_pref_int_1).
        /// </summary>
        /// <value>The status.</value>
        public StockRequisitionStatus Status
        {
            get { return (StockRequisitionStatus)Target.Status; }
            set { Target.Status = EnumMap.ByName<StockRequisition.StockRequisitionStatus>(value); }
        }

        /// <summary>
        /// Gets or sets the requistion. (Backed by stored property: user_pref_int).
        /// </summary>
        /// <value>The requistion.</value>
        public StockRequisitionType Type
        {
            get { return (StockRequisitionType)Target.Type; }
            set { Target.Type = (StockRequisition.StockRequisitionType)value; }
        }

        /// <summary>
        /// Gets or sets the purchase order identifier (Backed by stored property: user_pref_int).
        /// </summary>
        public int? PurchaseOrderId
        {
            get { return Target.PurchaseOrderId; }
            set { Target.PurchaseOrderId = value; }
        }

        /// <summary>
        /// Gets or sets the reason identifier (Backed by stored property: user_pref_int_3).
        /// </summary>
        public int ReasonId
        {
            get { return Target.ReasonId; }
            set { Target.ReasonId = value; }
        }

        /// <summary>
        /// Gets or sets the reason comment.
        /// </summary>
        /// <value>The reason comment.</value>
        public string ReasonComment
        {
            get { return Target.ReasonComment; }
            set { Target.ReasonComment = value; }
        }

        /// <summary>
        /// Gets or sets the Department ID. (Backed by stored property: user_pref_int_4).
        /// </summary>
        /// <value>The Department ID.</value>
        public int? DepartmentId
        {
            get { return Target.DepartmentId; }
            set { Target.DepartmentId = value; }
        }

        /// <summary>
        /// Gets or sets the requisitionded for ID. (Backed by stored property: user_pref_int_5).
        /// </summary>
        /// <value>The requisitionded for ID.</value>
        public int? RequisitionedForId
        {
            get { return Target.RequisitionedForId; }
            set { Target.RequisitionedForId = value; }
        }

        /// <summary>
        /// Gets or sets the company identifier (Backed by stored property: user_pref_int_9).
        /// </summary>
        public int? CompanyId
        {
            get { return Target.CompanyId; }
            set { Target.CompanyId = value; }
        }

        /// <summary>
        /// Gets or sets the company code (Backed by stored property: user_pref_string).
        /// </summary>
        public string CompanyCode
        {
            get { return Target.CompanyCode; }
            set { Target.CompanyCode = value; }
        }

        /// <summary>
        /// Gets or sets the delivery location ID. (Backed by stored property: user_pref_int_7).
        /// </summary>
        /// <value>The delivery location ID.</value>
        public int? DeliveryLocationId
        {
            get { return Target.DeliveryLocationId; }
            set { Target.DeliveryLocationId = value; }
        }

        /// <summary>
        /// Gets or sets the name of the delivery location (Backed by stored property: user_pref_string_1).
        /// </summary>
        /// <value>The name of the delivery location.</value>
        [Required, StringLength(50)]
        public string DeliveryName
        {
            get { return Target.DeliveryName; }
            set { Target.DeliveryName = value; }
        }

        /// <summary>
        /// Gets or sets the delivery address (Backed by stored property: user_pref_string_6).
        /// </summary>
        public string DeliveryAddress
        {
            get { return Target.DeliveryAddress; }
            set { Target.DeliveryAddress = value; }
        }


        /// <summary>
        /// Gives one line for export. Personal and Department requisitions use the first line of
        /// their free-text address. Other types use the delivery location's name.
        /// </summary>
        public string DeliveryLocationForExport
        {
            get
            {
                if (Type == StockRequisitionType.Personal || Type == StockRequisitionType.Department)
                {
                    if (!string.IsNullOrEmpty(DeliveryAddress))
                    {
                        // Splits only on "\r\n". "Main St\r\nCity" gives "Main St", while an
                        // address joined with a bare "\n" comes back whole.
                        var parsedAddress = DeliveryAddress.Split(new[]{"\r\n"}, StringSplitOptions.None);
                        if(parsedAddress != null && parsedAddress.Length > 0)
                        {
                            return parsedAddress[0];
                        }
                    }
                }
                else
                {
                    // A location Id of 0 is treated the same as no location.
                    if (DeliveryLocationId != null && DeliveryLocationId != 0)
                    {
                        return DeliveryLocationName;
                    }
                }
                // Empty string, never null, when none of the cases above supplies a value.
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the delivery date (Backed by stored property: user_pref_date_1).
        /// </summary>
        [Required]
        public DateTime DeliveryDate
        {
            get { return Target.DeliveryDate; }
            set { Target.DeliveryDate = value; }
        }

        /// <summary>
        /// Gets or sets the supply location ID. (Backed by stored property: user_pref_int_8).
        /// </summary>
        /// <value>The supply location ID.</value>
        public int? SupplyLocationId
        {
            get { return Target.SupplyLocationId; }
            set { Target.SupplyLocationId = value; }
        }

        /// <summary>
        /// Gets or sets the requested by ID (Backed by stored property: user_pref_int_2).
        /// </summary>
        public int RequestedById
        {
            get { return Target.RequestedById; }
            set { Target.RequestedById = value; }
        }

        /// <summary>
        /// Gets the requested by user firstname.
        /// </summary>
        public string RequestedFirstName
        {
            get { return Target.RequestedFirstName; }
        }

        /// <summary>
        /// Gets the requested by user lastname.
        /// </summary>
        public string RequestedLastName
        {
            get { return Target.RequestedLastName; }
        }

        /// <summary>
        /// Gets the requested by user fullname.
        /// </summary>
        public string RequestedByFullName
        {
            get { return Target.RequestedByFullName; }
        }

        /// <summary>
        /// Gets the requested by user email.
        /// </summary>
        public string RequestedEmail
        {
            get { return Target.RequestedEmail; }
        }

        /// <summary>
        /// Gets the requested date.
        /// </summary>
        public DateTime RequestedDate
        {
            get { return Target.RequestedDate; }
        }

        /// <summary>
        /// Gets or sets the authorized by ID. (Backed by stored property: user_pref_int_4).
        /// </summary>
        public int? AuthorizedById
        {
            get { return Target.AuthorizedById; }
            set { Target.AuthorizedById = value; }
        }

        /// <summary>
        /// Gets the authorized by user firstname.
        /// </summary>
        public string AuthorizedFirstName
        {
            get { return Target.AuthorizedFirstName; }
        }

        /// <summary>
        /// Gets the authorized by user lastname.
        /// </summary>
        public string AuthorizedLastName
        {
            get { return Target.AuthorizedLastName; }
        }

        /// <summary>
        /// Gets the authorized by user fullname.
        /// </summary>
        public string AuthorizedByFullName
        {
            get { return Target.AuthorizedByFullName; }
        }

        /// <summary>
        /// Gets the authorized by user email.
        /// </summary>
        public string AuthorizedEmail
        {
            get { return Target.AuthorizedEmail; }
        }

        /// <summary>
        /// Gets the authorized date.
        /// </summary>
        public DateTime? AuthorizedDate
        {
            get { return Target.AuthorizedDate; }
        }

        /// <summary>
        /// Gets or sets the forward to ID. (Backed by stored property: user_pref_int_5).
        /// </summary>
        public int? ForwardToId
        {
            get { return Target.ForwardToId; }
            set { Target.ForwardToId = value; }
        }

        /// <summary>
        /// Gets the forward to firstname.
        /// </summary>
        public string ForwardToFirstName
        {
            get { return Target.ForwardToFirstName; }
        }

        /// <summary>
        /// Gets the forward to lastname.
        /// </summary>
        public string ForwardToLastName
        {
            get { return Target.ForwardToLastName; }
        }

        /// <summary>
        /// Gets the forward to fullname.
        /// </summary>
        public string ForwardToFullName
        {
            get { return Target.ForwardToFullName; }
        }

        /// <summary>
        /// Gets the forward to email.
        /// </summary>
        public string ForwardToEmail
        {
            get { return Target.ForwardToEmail; }
        }

        /// <summary>
        /// Gets or sets the rejected by ID. (Backed by stored property: user_pref_int_6).
        /// </summary>
        public int? RejectedById
        {
            get { return Target.RejectedById; }
            set { Target.RejectedById = value; }
        }

        /// <summary>
        /// Gets the rejected by firstname.
        /// </summary>
        public string RejectedByFirstName
        {
            get { return Target.RejectedByFirstName; }
        }

        /// <summary>
        /// Gets the rejected by lastname.
        /// </summary>
        public string RejectedByLastName
        {
            get { return Target.RejectedByLastName; }
        }

        /// <summary>
        /// Gets the rejected by fullname.
        /// </summary>
        public string RejectedByFullName
        {
            get { return Target.RejectedByFullName; }
        }

        /// <summary>
        /// Gets the rejected by email.
        /// </summary>
        public string RejectedByEmail
        {
            get { return Target.RejectedByEmail; }
        }

        /// <summary>
        /// Gets the rejected date.
        /// </summary>
        public DateTime? RejectedDate
        {
            get { return Target.RejectedDate; }
        }

        /// <summary>
        /// Gets or sets the cancelled by ID. (Backed by stored property: user_pref_int_7).
        /// </summary>
        public int? CancelledById
        {
            get { return Target.CancelledById; }
            set { Target.CancelledById = value; }
        }

        /// <summary>
        /// Gets the cancelled by firstname.
        /// </summary>
        public string CancelledFirstName
        {
            get { return Target.CancelledFirstName; }
        }

        /// <summary>
        /// Gets the cancelled by lastname.
        /// </summary>
        public string CancelledLastName
        {
            get { return Target.CancelledLastName; }
        }

        /// <summary>
        /// Gets the cancelled by fullname.
        /// </summary>
        public string CancelledByFullName
        {
            get { return Target.CancelledByFullName; }
        }

        /// <summary>
        /// Gets the cancelled by email.
        /// </summary>
        public string CancelledEmail
        {
            get { return Target.CancelledEmail; }
        }

        /// <summary>
        /// Gets the cancelled date.
        /// </summary>
        public DateTime? CancelledDate
        {
            get { return Target.CancelledDate; }
        }

        /// <summary>
        /// Gets the edited by user ID.
        /// </summary>
        public int? EditById
        {
            get { return Target.EditById; }
            set { Target.EditById = value; }
        }

        /// <summary>
        /// Gets the latest pending change for this requisition.
        /// </summary>
        public int? EditPendingChangeId
        {
            get { return Target.EditPendingChangeId; }
            set { Target.EditPendingChangeId = value; }
        }

        /// <summary>
        /// Gets the parent revision for this variation of the edit chain.
        /// </summary>
        /// <value>The parent edit id.</value>
        public int? EditParentId
        {
            get { return Target.EditParentId; }
            set { Target.EditParentId = value; }
        }

        /// <summary>
        /// Gets the edit revision number.
        /// </summary>
        /// <value>The edit revision number.</value>
        public int EditRevisionNumber
        {
            get { return Target.EditRevisionNumber; }
            set { Target.EditRevisionNumber = value; }
        }

        /// <summary>
        /// Gets the edit comment.
        /// </summary>
        public string EditComment
        {
            get { return Target.EditComment; }
            set { Target.EditComment = value; }
        }

        /// <summary>
        /// Gets the edit status.
        /// </summary>
        public StockRequisitionEditStatus EditStatus
        {
            get { return (StockRequisitionEditStatus)Target.EditStatus; }
            set { Target.EditStatus = (StockRequisition.StockRequisitionEditStatus)value; }
        }

        /// <summary>
        /// Gets or sets the Requisition Comments field (Backed by stored property: user_pref_string_2).
        /// </summary>
        public string Comments
        {
            get { return Target.Comments; }
            set { Target.Comments = value; }
        }

        /// <summary>
        /// Id for the requisition it's a duplicate of.
        /// </summary>
        public int? DuplicateOfId
        {
            get { return Target.DuplicateOfId; }
            set { Target.DuplicateOfId = value; }
        }

        /// <summary>
        /// Number for the requisition it's a duplicate of.
        /// </summary>
        public string DuplicateOfNumber
        {
            get { return Target.DuplicateOfNumber; }
            set { Target.DuplicateOfNumber = value; }
        }

        /// <summary>
        /// Determines whether requisition is in any of the deleted states.
        /// </summary>
        /// <value><c>true</c> if this instance is deleted; otherwise, <c>false</c>.</value>
        public bool IsDeleted
        {
            get { return Target.IsDeleted; }
        }

        /// <summary>
        /// Determines whether this instance is opened.
        /// </summary>
        /// <value><c>true</c> if this instance is opened; otherwise, <c>false</c>.</value>
        public bool IsOpened
        {
            get { return Target.IsOpened; }
        }

        /// <summary>
        /// Determines whether this instance is closed.
        /// </summary>
        /// <value><c>true</c> if this instance is closed; otherwise, <c>false</c>.</value>
        public bool IsClosed
        {
            get { return Target.IsClosed; }
        }

        /// <summary>
        /// Gets the name of the dep.
        /// </summary>
        /// <value>The name of the dep.</value>
        public string DepartmentName
        {
            get { return Target.DepartmentName; }
        }
        
        /// <summary>
        /// Creatd by email.
        /// </summary>
        public string CreatedByEmail 
        {
            get { return Target.CreatedByEmail; }
        }

        /// <summary>
        /// Target for full name of user
        /// </summary>
        public string RequisitionedForName 
        {
            get { return Target.RequisitionedForName; }
        }

        /// <summary>
        /// Gets the name of the delivery location.
        /// </summary>
        /// <value>The name of the delivery location.</value>
        public string DeliveryLocationName
        {
            get { return Target.DeliveryLocationName; }
        }

        /// <summary>
        /// Gets the name of the supply location.
        /// </summary>
        /// <value>The name of the supply location.</value>
        public string SupplyLocationName
        {
            get { return Target.SupplyLocationName; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can send email to supplier.
        /// </summary>
        /// <value><c>true</c> if this instance can send email to supplier; otherwise, <c>false</c>.</value>
        public bool CanSendEmailToSupplier
        {
            get { return Target.CanSendEmailToSupplier; }
        }

        /// <summary>
        /// Gets the total quantity ordered.
        /// </summary>
        /// <value>The total quantity ordered.</value>
        public decimal TotalQuantityOrdered
        {
            get { return Target.TotalQuantityOrdered; }
        }

        /// <summary>
        /// Gets the total quantity sent.
        /// </summary>
        /// <value>The total quantity sent.</value>
        public decimal TotalQuantitySent
        {
            get { return Target.TotalQuantitySent; }
        }

        /// <summary>
        /// Gets the total quantity received.
        /// </summary>
        /// <value>The total quantity received.</value>
        public decimal TotalQuantityReceived
        {
            get { return Target.TotalQuantityReceived; }
        }

        #endregion

        #region Member Properties

        /// <summary>
        /// Gets or sets the current approval rule step.
        /// </summary>
        /// <value>The current approval rule step.</value>
        public int? CurrentApprovalRuleStepId
        {
            get { return Target.CurrentApprovalRuleStepId; }
            set { Target.CurrentApprovalRuleStepId = value; }
        }

        /// <summary>
        /// Gets or sets the approval rule current step ID.
        /// </summary>
        public SlApprovalRuleStep CurrentApprovalRuleStep
        {
            get { return Target.CurrentApprovalRuleStep; }
            set { Target.CurrentApprovalRuleStep = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is automatic forward.
        /// </summary>
        /// <value><c>true</c> if this instance is automatic forward; otherwise, <c>false</c>.</value>
        public bool IsAutomaticForward
        {
            get { return Target.IsAutomaticForward; }
            set { Target.IsAutomaticForward = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is last approval in step.
        /// </summary>
        /// <value><c>true</c> if this instance is last approval in step; otherwise, <c>false</c>.</value>
        public bool IsLastApprovalInStep
        {
            get { return Target.IsLastApprovalInStep; }
            set { Target.IsLastApprovalInStep = value; }
        }

        /// <summary>
        /// Adds item to the collection of forward for approvals StockRequisitionApproval objects
        /// </summary>
        /// <param name="item">Item to add</param>
        public void AddForwardForApproval(SlStockRequisitionApproval item)
        {
            // The collection is created on first use, so a newly built requisition can collect
            // forward targets before any load.
            if (Target.ForwardForApprovals == null)
                Target.ForwardForApprovals = new StockRequisitionApprovalCollection();

            Target.ForwardForApprovals.Add(item);
        }

        /// <summary>
        /// Gets or sets the number of steps left.
        /// </summary>
        /// <value>The number of steps left.</value>
        public int NumberOfStepsLeft
        {
            get
            {
                // Counts the current step and every step after it in the rule's ordered list. For
                // example, with 4 steps and the current one at index 1, the result is 3.
                if (CurrentApprovalRuleStep != null)
                {
                    var approvalRule = CurrentApprovalRuleStep.ApprovalRule;
                    // The rule is loaded before its steps are read, so GetApprovalRuleSteps works
                    // on fresh data.
                    approvalRule.Load();

                    var steps = approvalRule.GetApprovalRuleSteps(true) as List<SlApprovalRuleStep>;
                    // FindIndex returns -1 when the current step's Id is not in the list, and the
                    // subtraction below then gives Count + 1.
                    var lastApprovedStepIndex = steps.FindIndex((m) => m.Id == CurrentApprovalRuleStep.Id);
                    return steps.Count() - lastApprovedStepIndex;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets or sets the number of approvers left.
        /// </summary>
        /// <value>The number of approvers left.</value>
        public int NumberOfApproversLeft
        {
            get
            {
                // Forces a reload of the approvals on every read, so each use of this property
                // goes back to the store.
                var approvals = GetApprovals(true);
                var numberOfApprovers = 0;
                if (CurrentApprovalRuleStep != null && approvals != null)
                {
                    // Only approvals on the current step with status Approved count. For example,
                    // 3 required and 1 approved gives 2. Approvals from earlier steps or in other
                    // states do not reduce the count.
                    numberOfApprovers =
                        CurrentApprovalRuleStep.NumberOfRequiredApprovers -
                        approvals.Where(
                            (model) =>
                                model.ApprovalRuleStepId == CurrentApprovalRuleStep.Id &&
                                model.Status == SlStockRequisitionApproval.ApprovalStatus.Approved).Count();
                }
                else if (CurrentApprovalRuleStep != null)
                {
                    numberOfApprovers = CurrentApprovalRuleStep.NumberOfRequiredApprovers;
                }

                // Never returns less than 1. No current step, or more recorded approvals than
                // required, both come out as 1 rather than 0 or a negative number.
                return numberOfApprovers > 0 ? numberOfApprovers : 1;
            }
        }

        /// <summary>
        /// Determines whether this instance is final approval.
        /// </summary>
        /// <value><c>true</c> if this instance is final approval; otherwise, <c>false</c>.</value>
        public bool IsFinalApproval
        {
            get { return Target.IsFinalApproval; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether include reason for cancelling.
        /// </summary>
        /// <value>
        /// <c>true</c> if include reason for cancelling; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeReasonForCancelling
        {
            get { return Target.IncludeReasonForCancelling; }
            set { Target.IncludeReasonForCancelling = value; }
        }

        /// <summary>
        /// Gets the delivery location address.
        /// </summary>
        /// <value>The delivery location address.</value>
        public string DeliveryLocationAddress
        {
            get { return Target.DeliveryLocationAddress; }
        }

        /// <summary>
        /// Gets the supply location address.
        /// </summary>
        /// <value>The supply location address.</value>
        public string SupplyLocationAddress
        {
            get { return Target.SupplyLocationAddress; }
        }

        /// <summary>
        /// Gets or sets the queuing status of the requisition.
        /// </summary>
        /// <value>The queue status.</value>
        public StockRequisition.QueueStatus StockQueueStatus
        {
            get { return Target.StockQueueStatus; }
            set { Target.StockQueueStatus = value; }
        }

        /// <summary>
        /// Gets the status string with queue status included if applicable.
        /// </summary>
        /// <value>The status with queue status.</value>
        public string StatusWithStockQueueStatus
        {
            get
            {
                // The queue state is appended only while it is Pending or Error, e.g. "<status> /
                // <queue state>". None and Completed show the status alone.
                return (StockQueueStatus != StockRequisition.QueueStatus.None && StockQueueStatus != StockRequisition.QueueStatus.Completed) 
                    ? string.Format("{0} / {1}", Status.ToLocalizedString(), StockQueueStatus.ToLocalizedString()) 
                    : Status.ToLocalizedString();
            }
        }

        #endregion

        #region Member Objects

        /// <summary>
        /// Gets or sets the requested by user.
        /// </summary>
        public SlUser RequestedBy
        {
            get { return Target.RequestedBy; }
            set { Target.RequestedBy = value; }
        }

        /// <summary>
        /// Gets or sets the authorized by user.
        /// </summary>
        public SlUser AuthorizedBy
        {
            get { return Target.AuthorizedBy; }
            set { Target.AuthorizedBy = value; }
        }

        /// <summary>
        /// Gets or sets the forward to user.
        /// </summary>
        public SlUser ForwardTo
        {
            get { return Target.ForwardTo; }
            set { Target.ForwardTo = value; }
        }

        /// <summary>
        /// Gets or sets the rejected by user.
        /// </summary>
        public SlUser RejectedBy
        {
            get { return Target.RejectedBy; }
            set { Target.RejectedBy = value; }
        }

        /// <summary>
        /// Gets or sets the cancelled by user.
        /// </summary>
        public SlUser CancelledBy
        {
            get { return Target.CancelledBy; }
            set { Target.CancelledBy = value; }
        }

        /// <summary>
        ///  Gets or sets the Department (Backed Member Object).
        /// </summary>
        public SlDepartment Department
        {
            get { return Target.Department; }
            set { Target.Department = value; }
        }

        /// <summary>
        ///  Gets or sets the RequisitionedFor User (Backed Member Object).
        /// </summary>
        public SlUser RequisitionedFor
        {
            get { return Target.RequisitionedFor; }
            set { Target.RequisitionedFor = value; }
        }

        /// <summary>
        /// Gets or sets the company.
        /// </summary>
        /// <value>The company.</value>
        public SlCompany Company
        {
            get { return Target.Company; }
            set { Target.Company = value; }
        }

        /// <summary>
        ///  Gets or sets the delivery location (backed member object).
        /// </summary>
        public SlDeliveryLocation DeliveryLocation
        {
            get { return Target.DeliveryLocation; }
            set { Target.DeliveryLocation = value; }
        }

        /// <summary>
        ///  Gets or sets the supply location (backed member object).
        /// </summary>
        public SlDeliveryLocation SupplyLocation
        {
            get { return Target.SupplyLocation; }
            set { Target.SupplyLocation = value; }
        }
        /// <summary>
        /// Gets or sets the reason for the requisition
        /// </summary>
        public SlStockRequisitionReason Reason
        {
            get { return Target.Reason; }
            set { Target.Reason = value; }
        }
        #endregion

        #region Member Objects Collections

        /// <summary>
        /// Returns null for an unsaved requisition (Id 0) and when a reload fails. Callers must
        /// handle null here, unlike GetRequisitionItems.
        /// </summary>
        public IEnumerable<SlStockRequisitionApproval> GetApprovals(bool reload = false)
        {
            if (Target.Id == 0)
                return null;

            // If not specified to reload the collection and it's loaded
            // return what's loaded already
            if (!reload)
            {
                // Without reload this wraps whatever Target.Approvals already holds, which may not
                // have been loaded yet.
                return ObjectCollections.SlStockRequisitionApprovalCollection.FillList(Target.Approvals);
            }

            // If collection is not empty, then reload all the data
            if (Target.Approvals.Load())
            {
                // Reload subcollection data
                return ObjectCollections.SlStockRequisitionApprovalCollection.FillList(Target.Approvals);
            }

            // Load failed
            return null;
        }
        
        public void AddApprovals(IEnumerable<SlStockRequisitionApproval> items, bool clear = false)
        {
            SlStockRequisitionApprovalCollection.AddItems(Target.Approvals, items, clear);
        }
        
        /// <summary>
        /// Creates the collection lazily like AddForwardForApproval. AddApprovals relies on
        /// Target.Approvals already existing.
        /// </summary>
        public void AddApproval(SlStockRequisitionApproval item)
        {
            if (Target.Approvals == null)
                Target.Approvals = new StockRequisitionApprovalCollection();

            Target.Approvals.Add(item);
        }

        /// <summary>
        /// Never returns null from this method. An unsaved requisition or a failed reload both give
        /// the items currently held in memory.
        /// </summary>
        public IEnumerable<SlStockRequisitionItem> GetRequisitionItems(bool reload = false)
        {
            // An unsaved requisition still returns its in-memory items, so items added before the
            // first save stay visible.
            if (Target.Id == 0)
                return SlStockRequisitionItemCollection.FillList(Target.RequisitionItems);

            // If not specified to reload the collection and it's loaded
            // return what's loaded already
            if (!reload)
            {
                return SlStockRequisitionItemCollection.FillList(Target.RequisitionItems);
            }

            // If collection is not empty, then reload all the data
            if (Target.RequisitionItems.Load())
            {
                // Reload subcollection data
                return SlStockRequisitionItemCollection.FillList(Target.RequisitionItems);
            }

            // Load failed
            return SlStockRequisitionItemCollection.FillList(Target.RequisitionItems);
        }
        
        public void AddRequisitionItems(IEnumerable<SlStockRequisitionItem> items, bool clear = false)
        {
            if (Target.RequisitionItems == null)
            Target.RequisitionItems = new StockRequisitionItemCollection();
            
            SlStockRequisitionItemCollection.AddItems(Target.RequisitionItems, items, clear);
        }
        
        public void AddRequisitionItem(SlStockRequisitionItem item)
        {
            if (Target.RequisitionItems == null)
                Target.RequisitionItems = new StockRequisitionItemCollection();

            Target.RequisitionItems.Add(item);
        }

        public IEnumerable<SlStockRequisitionAuditTrail> GetAuditTrails(bool reload = false)
        {
            if (Target.Id == 0)
                return null;

            // If not specified to reload the collection and it's loaded
            // return what's loaded already
            if (!reload)
            {
                return ObjectCollections.SlStockRequisitionAuditTrailCollection.FillList(Target.AuditTrails);
            }

            // If collection is not empty, then reload all the data
            if (Target.AuditTrails.Load())
            {
                // Reload subcollection data
                return ObjectCollections.SlStockRequisitionAuditTrailCollection.FillList(Target.AuditTrails);
            }

            // Load failed
            return null;
        }
        
        public void AddAuditTrails(IEnumerable<SlStockRequisitionAuditTrail> items, bool clear = false)
        {
            SlStockRequisitionAuditTrailCollection.AddItems(Target.AuditTrails, items, clear);
        }
        
        public void AddAuditTrail(SlStockRequisitionAuditTrail item)
        {
            if (Target.AuditTrails == null)
                Target.AuditTrails = new StockRequisitionAuditTrailCollection();

            Target.AuditTrails.Add(item);
        }

        public IEnumerable<SlStockRequisition> GetRevisions(bool reload = false)
        {
            if (Target.Id == 0)
                return null;

            // If not specified to reload the collection and it's loaded
            // return what's loaded already
            if (!reload)
            {
                return ObjectCollections.SlStockRequisitionCollection.FillList(Target.Revisions);
            }

            // If collection is not empty, then reload all the data
            if (Target.Revisions.Load())
            {
                // Reload subcollection data
                return ObjectCollections.SlStockRequisitionCollection.FillList(Target.Revisions);
            }

            // Load failed
            return null;
        }
        
        public void AddRevisions(IEnumerable<SlStockRequisition> items, bool clear = false)
        {
            SlStockRequisitionCollection.AddItems(Target.Revisions, items, clear);
        }
        
        public void AddRevision(SlStockRequisition item)
        {
            if (Target.Revisions == null)
                Target.Revisions = new StockRequisitionCollection();

            Target.Revisions.Add(item);
        }

        /// <summary>
        /// Get a reference to the pending change for a requsiition marked as the current requisition
        /// </summary>
        public SlStockRequisition PendingChange
        {
            get { return Target.PendingChange; }
        }

        /// <summary>
        /// Get a reference to to the original marked as a current revision
        /// </summary>
        public SlStockRequisition ParentRequisition
        {
            get { return Target.ParentRequisition; }
        }

        /// <summary>
        /// Gets the approvers. Just in case someone forgot to pre-select the approval rule steps before selecting the 
        /// SR, select it implicitly.
        /// </summary>
        public IEnumerable<SlUser> GetApprovers()
        {
            // Returns null for an unsaved requisition. With no current step it asks Target for the
            // next step, so the list names whoever approves next.
            if (Target.Id != 0)
            {
                // Sorted by first name joined to last name, e.g. "Ann" + "Lee" sorts as "AnnLee".
                var descriptor = new SlObjectCollectionDescriptor
                {
                    OrderDirection = VelneNix.Shared.BusinessLayer.DAL.Base.DbObject.OrderByDirection.Ascending,
                    PageNumber = 1,
                    RowsPerPage = -1,
                    OrderBy = "UM.user_firstname+UM.user_lastname"
                };

                // Arguments are the requisition Id and a step Id, in the order the
                // StockRequisitionApprovers filter reads them.
                var args = new object[] { Id, CurrentApprovalRuleStepId ?? Target.GetNextApprovalRuleStep().Id };
                return SlUserCollection.Load(descriptor, SlUserCollection.Filter.StockRequisitionApprovers, args);
            }

            return null;
        }

        public IEnumerable<SlUser> GetAllApprovers()
        {
            if (Target.Id != 0)
            {
                var descriptor = new SlObjectCollectionDescriptor
                {
                    OrderDirection = VelneNix.Shared.BusinessLayer.DAL.Base.DbObject.OrderByDirection.Ascending,
                    PageNumber = 1,
                    RowsPerPage = -1,
                    OrderBy = "UM.user_firstname+UM.user_lastname"
                };

                var args = new object[] { Id };
                return SlUserCollection.Load(descriptor, SlUserCollection.Filter.StockRequisitionAllApprovers, args);
            }

            return null;
        }

        public IEnumerable<SlUser> GetSpecificApprovers(SlApprovalRule.ApprovalRuleType approvalRuleType)
        {
            var descriptor = new SlObjectCollectionDescriptor
            {
                OrderDirection = VelneNix.Shared.BusinessLayer.DAL.Base.DbObject.OrderByDirection.Ascending,
                PageNumber = 1,
                RowsPerPage = -1,
                OrderBy = "UM.user_firstname+UM.user_lastname"
            };

            // A Capital rule uses the CAPEX specific-approver permission type. Every other rule
            // type uses the standard one.
            var objectType = approvalRuleType == SlApprovalRule.ApprovalRuleType.Capital
                ? Permission.PermissionObjectType.StockRequisitionSpecificCAPEXApproverType
                : Permission.PermissionObjectType.StockRequisitionSpecificApproverType;

            // Unlike GetApprovers there is no Id check and no fallback step.
            // CurrentApprovalRuleStep must be set before calling this.
            var args = new object[] { Id, objectType, CurrentApprovalRuleStep.Id};
            return SlUserCollection.Load(descriptor, SlUserCollection.Filter.StockRequisitionSpecificApprovers, args);
        }

        public IEnumerable<SlUser> GetAllSpecificApprovers(SlApprovalRule.ApprovalRuleType approvalRuleType)
        {
            var descriptor = new SlObjectCollectionDescriptor
            {
                OrderDirection = VelneNix.Shared.BusinessLayer.DAL.Base.DbObject.OrderByDirection.Ascending,
                PageNumber = 1,
                RowsPerPage = -1,
                OrderBy = "UM.user_firstname+UM.user_lastname"
            };

            // Passes the rule type as an int rather than the permission object type used by
            // GetSpecificApprovers.
            var args = new object[] { Id, (int) approvalRuleType};
            return SlUserCollection.Load(descriptor, SlUserCollection.Filter.StockRequisitionAllSpecificApprovers, args);
        }

        #endregion

        /// <summary>
        /// Reads the application-wide setting. It is the same for every requisition.
        /// </summary>
        public bool EmailNotificationsEnabled
        {
            get { return ShConfigurationManager.Instance.ClientApp.EmailNotificationsEnabled; }
        }

        #endregion

        #region Subproperties

        /// <summary>
        /// Adding a document to SR
        /// </summary>
        public bool AddAttachment(string filename, out List<string> validationMessages)
        {
            // Add and remove share one call and differ only in the flag. Both apply the configured
            // maximum attachment size and report true only for Success.
            return Target.ChangeAttachmentStatus(filename, true, PcApplicationSettings.Instance.ApplicationSettings.MaximumAttachmentFilesSize, out validationMessages) == FileMoveValidationResult.Success;
        }

        /// <summary>
        /// Removing documen from SR
        /// </summary>
        public bool RemoveAttachment(string filename, out List<string> validationMessages)
        {
            // The same size limit as adding is passed here.
            return Target.ChangeAttachmentStatus(filename, false, PcApplicationSettings.Instance.ApplicationSettings.MaximumAttachmentFilesSize, out validationMessages) == FileMoveValidationResult.Success;
        }

        /// <summary>
        /// Downloads a document of the SR.
        /// </summary>
        public bool DownloadDocument(string filename, out string path, out List<string> validationMessages)
        {
            return Target.DownloadFile(filename, out path, out validationMessages) == FileDownloadValidationResult.Success;
        }

        /// <summary>
        /// Deletes a document of the SR.
        /// </summary>
        public bool DeleteDocument(string filename, out List<string> validationMessages)
        {
            return Target.DeleteFile(filename, out validationMessages) == FileDeleteValidationResult.Success;
        }

        /// <summary>
        /// Uploads a document to the SR.
        /// </summary>
        public bool UploadDocument(FileMetadata file, out List<string> validationMessages)
        {
            return Target.UploadFile(file, out validationMessages) == FileUploadValidationResult.Success;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Constructs object.
        /// </summary>
        public SlStockRequisition()
        {
        }

        /// <summary>
        /// Constructs object based on object identifier.
        /// </summary>
        /// <param name="id">Object identifier.</param>
        public SlStockRequisition(int id)
            : base(id)
        {
        }

        /// <summary>
        /// Copy internal object.
        /// </summary>
        /// <param name="requisition">Initializes object.</param>
        /// <remarks>Internal metod. Should not be accessed from DL layer or SL layer modules.</remarks>
        protected internal SlStockRequisition(StockRequisition requisition)
            : base(requisition)
        {
        }

        /// <summary>
        /// Constructs object based on object filter.
        /// </summary>
        /// <param name="filter">Filter type.</param>
        /// <param name="args">Filter parameters.</param>
        public SlStockRequisition(Filter filter, params object[] args)
        {
            // Stores the filter arguments.
            targetEntity = new VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition((StockRequisition.Filter)filter, args);
        }

        /// <summary>
        /// Constructs object for a type of requisition.
        /// </summary>
        /// <param name="type">Requistion type.</param>
        public SlStockRequisition(StockRequisitionType type)
        {
            // The factory picks the entity for the given type. The parameterless constructor
            // leaves that to the base class.
            targetEntity = StockRequisitionFactory.CreateStockRequisition((StockRequisition.StockRequisitionType)type);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Loads the linked data.
        /// </summary>
        public override void LoadLinkedData()
        {
            // Load stock requisition items.
            var requisitionItems = GetRequisitionItems(true);
            // This loop relies on GetRequisitionItems returning a list in every branch.
            // Distributions are checked for null because their getter may return null.
            foreach (var item in requisitionItems)
            {
                // Load stock requisition item distribution collections.
                var itemDistributions = item.GetStockRequisitionItemDistributions(true);
                if (itemDistributions != null)
                {
                    foreach (var itemDistribution in itemDistributions)
                    {
                        // Load stock requisition item distribution detail collections.
                        itemDistribution.GetStockRequisitionItemDistributionDetails(true);
                    }
                }
            }
        }

        public IEnumerable<ShSlAttribute> GetAttributes()
        {
            List<ShSlAttribute> result = new List<ShSlAttribute>();
            // Builds a new list on every call, casting each attribute to ShSlAttribute. The
            // filtered getters below each repeat this.
            foreach (ShAttribute attribute in Target.Attributes)
            {
                ShSlAttribute shSlAttribute = (ShSlAttribute)attribute;
                result.Add(shSlAttribute);
            }
            return result;
        }

        public IEnumerable<ShSlAttribute> GetSearchableAttributes()
        {
            var attributes = GetAttributes();
            return attributes.Where(m => m.IsSearchable == true);
        }

        public IEnumerable<ShSlAttribute> GetExportableAttributes()
        {
            var attributes = GetAttributes();
            return attributes.Where(m => m.IsExportable == true);
        }

        public IEnumerable<ShSlAttribute> GetPrintableAttributes()
        {
            var attributes = GetAttributes();
            return attributes.Where(m => m.IsPrintable == true);
        }

        public void AddAttributes(IEnumerable<ShSlAttribute> attributes, bool clear = false)
        {
            if (clear)
                Target.Attributes.Clear();

            // Each attribute is appended in order. Duplicates are added again.
            foreach(ShSlAttribute attribute in attributes)
            {
                Target.Attributes.Add(attribute);
            }
        }

        public void AddAttribute(ShSlAttribute attribute)
        {
            Target.Attributes.Add(attribute);
        }

        #endregion

        public bool Save(out List<string> validationMessages, Guid guid = default(Guid))
        {
            // Save and Update both rebuild the entity through the factory first. Any state the
            // factory does not carry over from Target is not what gets saved.
            targetEntity = StockRequisitionFactory.CreateStockRequisition(Target);
            return Target.Save(out validationMessages, guid);
        }

        public bool Update(out List<string> validationMessages)
        {
            // Same factory rebuild as Save, before the update call.
            targetEntity = StockRequisitionFactory.CreateStockRequisition(Target);
            return Target.Update(out validationMessages);
        }

        /// <summary>
        /// Load requisition object physically for internal use.
        /// Use this method in the web or subject areas to retrieve the actual object.
        /// </summary>
        public override bool Load()
        {
            // Sets the stock requistion object based on its type. such as Personal or Write off
            targetEntity = StockRequisitionFactory.CreateStockRequisition(targetEntity,Target.GetTypeOfRequisition(), Id);
            // The factory uses the requisition's type and Id to choose the entity before the base
            // load fills it. Loading first and rebuilding afterwards would discard the loaded
            // data.
            return base.Load();
        }

        /// <summary>
        /// Sets the status of Authorised SR to 'Sent'
        /// </summary>
        public bool SetToSent(bool changestatus)
        {
            return Target.SetToSent(changestatus);
        }

        /// <summary>
        /// Approves stock requisition.
        /// </summary>
        public ApproveValidationResult Approve(out List<string> validationMessages)
        {
            // The entity is rebuilt through the factory from the current Target before approving.
            // Approve then runs on whatever the factory returns for this requisition.
            targetEntity = StockRequisitionFactory.CreateStockRequisition(Target);
            // Approve
            ApproveValidationResult result = (ApproveValidationResult)Target.Approve(out validationMessages);
            // Handle notifications based on the approve status
            HandleApprovalResult(ref result);
            // The result is returned unchanged after notifications. Callers see the business-layer
            // result even when no message was sent for it.
            return result;
        }

        /// <summary>
        /// Handles the approval result.
        /// </summary>
        /// <param name="result">The result.</param>
        private void HandleApprovalResult(ref ApproveValidationResult result)
        {
            // Approve and Success send the same SR_APPROVED set. Authorize sends SR_AUTHORISED.
            // PartiallyAuthorize and every other result send nothing.
            SlNotification notification = new SlNotification();

            // Handle notificaitons based on the approval result
            if (result == ApproveValidationResult.Approve)
            {
                // Send notification and email to user that made the requision
                var emailRecipientListRequested = Target.RequestedEmail != SlUser.CurrentUser.Email && IsValidUser(Target.RequestedById) ? new List<string> { Target.RequestedEmail } : null;
                // The requester list is null when the requester's email equals the current user's,
                // or when IsValidUser rejects the requester. In-app notifications are created from
                // the unfiltered list. UsersToEmail then narrows it for the email only.
                notification.HanldeStandardExNotifications(emailRecipientListRequested, (int)Notification.NotificationTypes.InventoryMyOrderApproved, Target.Id, EntityType.StockRequisition, RequisitionNumber);
                Notification.CreateForListOfUsers(emailRecipientListRequested, Notification.NotificationTypes.InventoryMyOrderApproved, Target.Id, EntityType.StockRequisition, null, RequisitionNumber);
                emailRecipientListRequested = NotificationChannel.UsersToEmail(emailRecipientListRequested, Notification.NotificationTypes.InventoryMyOrderApproved);

                // BCC recipients get an in-app notification as well as the blind copy. Their list
                // is narrowed by UsersToEmail before it reaches the email.
                var emailBccList = GetUserBccEmailList(SlPermission.PermissionObjectType.StockRequisitionInstance, EmailNotificationEvent.StockRequisitionApproval);
                Notification.CreateForListOfUsers(emailBccList, Notification.NotificationTypes.InventoryMyOrderApproved, Target.Id, EntityType.StockRequisition, null, RequisitionNumber);
                emailBccList = NotificationChannel.UsersToEmail(emailBccList, Notification.NotificationTypes.InventoryMyOrderApproved);
                EmailProxy.SendStockRequisitionEmail(StockRequisitionEmail.EmailType.StockRequisitionApproval, Target.Id, emailRecipientListRequested, emailBccList);

                // Send notification and email to original author of requisition if not the same as the user who's approving.
                if (Target.CreatedByEmail != null && Target.CreatedByEmail != SlUser.CurrentUser.Email && (Target.CreatedByEmail != Target.RequestedEmail))
                {
                    // The creator is handled only when their address is non-null and differs from
                    // both the current user and the requester. This stops a second message going
                    // to an address the requester branch already covered.
                    var emailRecipientListCreated = IsValidUser(Target.CreatedById) ? new List<string> { Target.CreatedByEmail } : null;
                    // Here UsersToEmail runs before the notifications are created. The creator's
                    // in-app notification is therefore subject to the same filter as the email,
                    // unlike the requester's.
                    emailRecipientListCreated = NotificationChannel.UsersToEmail(emailRecipientListCreated, Notification.NotificationTypes.InventoryMyOrderApproved);
                    notification.HanldeStandardExNotifications(emailRecipientListCreated, (int)Notification.NotificationTypes.InventoryMyOrderApproved, Target.Id, EntityType.StockRequisition, RequisitionNumber);
                    Notification.CreateForListOfUsers(emailRecipientListCreated, Notification.NotificationTypes.InventoryMyOrderApproved, Target.Id, EntityType.StockRequisition, null, RequisitionNumber);
                    EmailProxy.SendStockRequisitionEmail(StockRequisitionEmail.EmailType.StockRequisitionApproval, Target.Id, emailRecipientListCreated, null);
                }
            }
            else if (result == ApproveValidationResult.Authorize)
            {
                // Send notification and email to user that made the requision
                var emailRecipientListRequested = Target.RequestedEmail != Target.AuthorizedEmail && IsValidUser(Target.RequestedById) ? new List<string> { Target.RequestedEmail } : null;
                // In this branch the requester is compared with the authorizing user's email
                // rather than the current user's. The creator check further down still uses the
                // current user.
                notification.HanldeStandardExNotifications(emailRecipientListRequested, (int)Notification.NotificationTypes.InventoryMyOrderFinallyApproved, Target.Id, EntityType.StockRequisition, RequisitionNumber);
                Notification.CreateForListOfUsers(emailRecipientListRequested, Notification.NotificationTypes.InventoryMyOrderFinallyApproved, Target.Id, EntityType.StockRequisition, null, RequisitionNumber);
                emailRecipientListRequested = NotificationChannel.UsersToEmail(emailRecipientListRequested, Notification.NotificationTypes.InventoryMyOrderFinallyApproved);

                var emailBccList = GetUserBccEmailList(SlPermission.PermissionObjectType.StockRequisitionInstance, EmailNotificationEvent.StockRequisitionAuthorisation);
                Notification.CreateForListOfUsers(emailBccList, Notification.NotificationTypes.InventoryMyOrderFinallyApproved, Target.Id, EntityType.StockRequisition, null, RequisitionNumber);
                emailBccList = NotificationChannel.UsersToEmail(emailBccList, Notification.NotificationTypes.InventoryMyOrderFinallyApproved);
                EmailProxy.SendStockRequisitionEmail(StockRequisitionEmail.EmailType.StockRequisitionAuthorisation, Target.Id, emailRecipientListRequested, emailBccList);

                // Send notification and email to original author of requisition if not the same as the user who's approving.
                if (Target.CreatedByEmail != null && Target.CreatedByEmail != SlUser.CurrentUser.Email && (Target.CreatedByEmail != Target.RequestedEmail))
                {
                    var emailRecipientListCreated = IsValidUser(Target.CreatedById) ? new List<string> { Target.CreatedByEmail } : null;
                    emailRecipientListCreated = NotificationChannel.UsersToEmail(emailRecipientListCreated, Notification.NotificationTypes.InventoryMyOrderFinallyApproved);
                    notification.HanldeStandardExNotifications(emailRecipientListCreated, (int)Notification.NotificationTypes.InventoryMyOrderFinallyApproved, Target.Id, EntityType.StockRequisition, RequisitionNumber);
                    Notification.CreateForListOfUsers(emailRecipientListCreated, Notification.NotificationTypes.InventoryMyOrderFinallyApproved, Target.Id, EntityType.StockRequisition, null, RequisitionNumber);
                    EmailProxy.SendStockRequisitionEmail(StockRequisitionEmail.EmailType.StockRequisitionAuthorisation, Target.Id, emailRecipientListCreated, null);
                }
            }
            else if (result == ApproveValidationResult.Success)
            {
                // Send notification and email to user that made the requision
                var emailRecipientListRequested = Target.RequestedEmail != SlUser.CurrentUser.Email && IsValidUser(Target.RequestedById) ? new List<string> { Target.RequestedEmail } : null;
                // Same recipients and messages as the Approve branch above.
                notification.HanldeStandardExNotifications(emailRecipientListRequested, (int)Notification.NotificationTypes.InventoryMyOrderApproved, Target.Id, EntityType.StockRequisition, RequisitionNumber);
                Notification.CreateForListOfUsers(emailRecipientListRequested, Notification.NotificationTypes.InventoryMyOrderApproved, Target.Id, EntityType.StockRequisition, null, RequisitionNumber);
                emailRecipientListRequested = NotificationChannel.UsersToEmail(emailRecipientListRequested, Notification.NotificationTypes.InventoryMyOrderApproved);

                var emailBccList = GetUserBccEmailList(SlPermission.PermissionObjectType.StockRequisitionInstance, EmailNotificationEvent.StockRequisitionApproval);
                Notification.CreateForListOfUsers(emailBccList, Notification.NotificationTypes.InventoryMyOrderApproved, Target.Id, EntityType.StockRequisition, null, RequisitionNumber);
                emailBccList = NotificationChannel.UsersToEmail(emailBccList, Notification.NotificationTypes.InventoryMyOrderApproved);
                EmailProxy.SendStockRequisitionEmail(StockRequisitionEmail.EmailType.StockRequisitionApproval, Target.Id, emailRecipientListRequested, emailBccList);

                // Send notification and email to original author of requisition if not the same as the user who's approving.
                if (Target.CreatedByEmail != null && Target.CreatedByEmail != SlUser.CurrentUser.Email && (Target.CreatedByEmail != Target.RequestedEmail))
                {
                    var emailRecipientListCreated = IsValidUser(Target.CreatedById) ? new List<string> { Target.CreatedByEmail } : null;
                    emailRecipientListCreated = NotificationChannel.UsersToEmail(emailRecipientListCreated, Notification.NotificationTypes.InventoryMyOrderApproved);
                    notification.HanldeStandardExNotifications(emailRecipientListCreated, (int)Notification.NotificationTypes.InventoryMyOrderApproved, Target.Id, EntityType.StockRequisition, RequisitionNumber);
                    Notification.CreateForListOfUsers(emailRecipientListCreated, Notification.NotificationTypes.InventoryMyOrderApproved, Target.Id, EntityType.StockRequisition, null, RequisitionNumber);
                    EmailProxy.SendStockRequisitionEmail(StockRequisitionEmail.EmailType.StockRequisitionApproval, Target.Id, emailRecipientListCreated, null);
                }
            }
        }
        /// <summary>
        /// Builds the blind-copy address list from the current user's BCC rights, not from anything
        /// on this requisition. A detail matches when its ObjectType equals the given type and its
        /// EventId is the requested event, 0 or null. A detail stored with EventId 0 or null
        /// therefore applies to every event.
        /// </summary>
        private List<string> GetUserBccEmailList(
                                                    SlPermission.PermissionObjectType objectType, 
                                                    EmailNotificationEvent? eventName = null
                                                )
        {

            // Returns null, not an empty list, when the current user has no BCC rights record (Id
            // 0). Callers pass that null straight on as the blind-copy list.
            var userBccEmailDetails = SlUser.CurrentUser.BccRights.Id != 0 ? SlUser.CurrentUser.BccRights.GetDetails(false) : null;
            // With no eventName the comparison value is 0 (EmailNotificationEvent.All). Only the
            // catch-all details match then, e.g. EventId 20 is skipped and EventId 0 is kept.
            var emailBccList =  ( userBccEmailDetails!= null) ? new List<string>(userBccEmailDetails
                .Where(x => (x.ObjectType == (int)objectType 
                            && (x.EventId == (int?)(eventName ?? 0) || x.EventId == 0 || x.EventId == null)
                            )
                            ).Select(x => x.Email)) : null;
            // EventId == 0 stands for all events
            return emailBccList;
        }

        /// <summary>
        /// Determines whether [has items with control tag] [the specified item control tag].
        /// </summary>
        /// <param name="itemControlTag">The item control tag.</param>
        public bool HasItemsWithControlTag(SlItemControlTag.TagType itemControlTag)
        {
            return Target.HasItemsWithControlTag((ControlTag.TagType)itemControlTag);
        }


        /// <summary>
        /// Forwards the stock requisition for approval.
        /// </summary>
        /// <param name="validationMessages">The validation messages.</param>
        /// <param name="comment">The comment.</param>
        public ForwardValidationResult Forward(out List<string> validationMessages, string comment, SlApprovalRule.ApprovalRuleType approvalType)
        {
            // Forward
            ForwardValidationResult result = (ForwardValidationResult)Target.Forward(out validationMessages, comment);
            // Status is read after Target.Forward has run, so this reflects the state the forward
            // left behind. It decides which documents are attached.
            bool isStockRequisition = Status == StockRequisitionStatus.StockRequisition || Status == StockRequisitionStatus.Forwarded;

            // Attachments are gathered before the result is checked, so this runs even when the
            // forward fails. They go only on the forward-request emails below.
            List<FileMetadata> fileMetadataForUpload = this.GetAttachedDocuments(PcApplicationSettings.Instance.ApplicationSettings.IsAttachmentForApprovalEnabled, isStockRequisition);

            SlNotification notification = new SlNotification();

            // Each forward target gets a notification and an email. The current user is skipped
            // when they forwarded to themselves.
            if (result == ForwardValidationResult.Success)
            {
                foreach (StockRequisitionApproval item in Target.ForwardForApprovals)
                {
                    SlStockRequisitionApproval approval = item;

                    // Send notification and email to forward/approver/authorizer that the user has forwarded to.
                    if (approval.UserEmail != SlUser.CurrentUser.Email)
                    {
                        // The address is not passed through IsValidUser here, unlike the requester
                        // and creator lists. The approver's own address is also handed to the
                        // email as its last argument.
                        var sendToAuthorisersEmail = new List<string> { approval.UserEmail };
                        notification.HanldeStandardExNotifications(sendToAuthorisersEmail, (int)Notification.NotificationTypes.InventoryOrderApprovalRequestSentToMe, Target.Id, EntityType.StockRequisition, RequisitionNumber, comment);
                        Notification.CreateForListOfUsers(sendToAuthorisersEmail, Notification.NotificationTypes.InventoryOrderApprovalRequestSentToMe, Target.Id, EntityType.StockRequisition, comment, RequisitionNumber);
                        sendToAuthorisersEmail = NotificationChannel.UsersToEmail(sendToAuthorisersEmail, Notification.NotificationTypes.InventoryOrderApprovalRequestSentToMe);

                        // Sends the forward request with attachments, the proxy's full name and
                        // the comment.
                        EmailProxy.SendStockRequisitionEmail(
                                                   StockRequisitionEmail.EmailType.StockRequisitionRequest
                                                 , Target.Id
                                                 , sendToAuthorisersEmail
                                                 , null
                                                 , fileMetadataForUpload
                                                 , approval.AsProxyOfFullName
                                                 , comment
                                                 , null
                                                 , approval.UserEmail);

                        // Send notification and email to original author of requisition if not the same as the user who's approving.
                        if (Target.CreatedByEmail != null && Target.CreatedByEmail != SlUser.CurrentUser.Email && (Target.CreatedByEmail != Target.RequestedEmail))
                        {
                            // This sits inside the loop, so the creator receives one originator
                            // notice per forward target. Each notice carries that approval's
                            // UserId.
                            var emailRecipientListCreated = IsValidUser(Target.CreatedById) ? new List<string> { Target.CreatedByEmail } : null;
                            emailRecipientListCreated = NotificationChannel.UsersToEmail(emailRecipientListCreated, Notification.NotificationTypes.InventoryMyOrderForwarded);
                            notification.HanldeStandardExNotifications(emailRecipientListCreated, (int)Notification.NotificationTypes.InventoryMyOrderForwarded, Target.Id, EntityType.StockRequisition, RequisitionNumber, comment, approval.UserId);
                            Notification.CreateForListOfUsers(emailRecipientListCreated, Notification.NotificationTypes.InventoryMyOrderForwarded, Target.Id, EntityType.StockRequisition, null, RequisitionNumber, approval.UserId);
                            EmailProxy.SendStockRequisitionEmail(StockRequisitionEmail.EmailType.StockRequisitionRequestNotify, Target.Id, emailRecipientListCreated);
                        }
                    }
                }

                // Send email to requisitioner all requisitions will need to have requisitioner
                if (Target.RequestedEmail != SlUser.CurrentUser.Email && Target.ForwardForApprovals.FirstOrDefault(x => x.UserEmail == Target.RequestedEmail) == null)
                {
                    // The requester gets only an email here, with no in-app notification. It is
                    // skipped when they are the current user or already among the forward targets.
                    // In that case they have had the forward request itself.
                    var emailRecipientListRequested = IsValidUser(Target.RequestedById) ? new List<string> { Target.RequestedEmail } : null;
                    emailRecipientListRequested = NotificationChannel.UsersToEmail(emailRecipientListRequested, Notification.NotificationTypes.InventoryMyOrderForwarded);
                    EmailProxy.SendStockRequisitionEmail(StockRequisitionEmail.EmailType.StockRequisitionRequestNotify, Target.Id, emailRecipientListRequested);
                }
            }
            if (result == ForwardValidationResult.RequiredListedApproversError)
            {
                //Send Notification and email to the requestion to tell them there is an error and they need to check the requisition
                if (Target.RequestedEmail.ToUpper() != SlUser.CurrentUser.Email.ToUpper())
                {
                    // This comparison is case-insensitive via ToUpper, while the success path
                    // compares addresses exactly.
                    var emailRecipientList = IsValidUser(Target.RequestedById) ? new List<string> { Target.RequestedEmail } : null;
                    notification.HanldeStandardExNotifications(emailRecipientList, (int)Notification.NotificationTypes.InventoryMyOrderAutomaticApprovalError, Target.Id, EntityType.StockRequisition, RequisitionNumber, comment);
                    Notification.CreateForListOfUsers(emailRecipientList, Notification.NotificationTypes.InventoryMyOrderAutomaticApprovalError, Target.Id, EntityType.StockRequisition, comment, RequisitionNumber);
                    emailRecipientList = NotificationChannel.UsersToEmail(emailRecipientList, Notification.NotificationTypes.InventoryMyOrderAutomaticApprovalError);
                    EmailProxy.SendStockRequisitionEmail(StockRequisitionEmail.EmailType.StockRequisitionAutomaticApprovalError, Target.Id, emailRecipientList);
                }
            }

            return result;
        }

        /// <summary>
        /// Send out of the office notifications to the authorised user.
        /// </summary>
        /// <param name="validationMessages">Validation messages.</param>
        public bool SendOutOfTheOfficeNotification(out List<string> validationMessages)
        {
            // Initialize validation messages list.
            validationMessages = new List<string>();

            // Send the out of the office notifications.
            bool result = true;

            SlNotification notification = new SlNotification();

            // Only the requester is notified, and only when someone other than them triggers this.
            // The comparison ignores case.
            if (Target.RequestedEmail.ToUpper() != SlUser.CurrentUser.Email.ToUpper())
            {
                var emailRecipientListRequested = IsValidUser(Target.RequestedById) ? new List<string> { Target.RequestedEmail } : null;
                notification.HanldeStandardExNotifications(emailRecipientListRequested, (int)Notification.NotificationTypes.InventoryMyOrderApprovalOutOfOfficeError, Target.Id, EntityType.StockRequisition, RequisitionNumber);
                Notification.CreateForListOfUsers(emailRecipientListRequested, Notification.NotificationTypes.InventoryMyOrderApprovalOutOfOfficeError, Target.Id, EntityType.StockRequisition, null,  RequisitionNumber);

                emailRecipientListRequested = NotificationChannel.UsersToEmail(emailRecipientListRequested, Notification.NotificationTypes.InventoryMyOrderApprovalOutOfOfficeError);
                EmailProxy.SendStockRequisitionEmail(StockRequisitionEmail.EmailType.StockRequisitionApprovalOutOfTheOfficeError, Target.Id, emailRecipientListRequested);
            }

            if (!result)
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "EmailIsNotSent_Error_Message"));

            // Return the result.
            return result;
        }

        /// <summary>
        /// Closes the stock requisition.
        /// </summary>
        public bool Close(string comments)
        {
            // Close
            return Target.Close(comments);
        }

        /// <summary>
        /// Rejects stock requisition based on done by the requestie or by other approvers for all xml and non-xml type of requisitons. Returns validaiton list as reference.
        /// Set the cancelled date and user as well.
        /// </summary>
        public ApproveValidationResult Reject(out List<string> validationMessages, string comments)
        {
            // Reject user for own requisition
            ApproveValidationResult result = (ApproveValidationResult)Target.Reject(out validationMessages, comments);

            SlNotification notification = new SlNotification();

            if (result == ApproveValidationResult.Success)
            {
                // Send notification and email to own user that made the requision
                var emailRecipientListRequested = Target.RequestedEmail != Target.RejectedByEmail ? new List<string> { Target.RequestedEmail } : null;
                // The requester is left out when they rejected the requisition themselves. This
                // list is not checked with IsValidUser.
                notification.HanldeStandardExNotifications(emailRecipientListRequested, (int)Notification.NotificationTypes.InventoryMyOrderRejected, Target.Id, EntityType.StockRequisition, RequisitionNumber, comments);
                Notification.CreateForListOfUsers(emailRecipientListRequested, Notification.NotificationTypes.InventoryMyOrderRejected, Target.Id, EntityType.StockRequisition, comments, RequisitionNumber);

                emailRecipientListRequested = NotificationChannel.UsersToEmail(emailRecipientListRequested, Notification.NotificationTypes.InventoryMyOrderRejected);
                // The rejection comments go in the eighth argument of the email call. Every
                // argument between is null.
                EmailProxy.SendStockRequisitionEmail(StockRequisitionEmail.EmailType.StockRequisitionRejection, Target.Id, emailRecipientListRequested, null,null,null,null,comments);
            }

            return result;
        }

        /// <summary>
        /// Set the requisition to reopened for the requisitions that is closed.
        /// Set cancelled date and user as well
        /// </summary>
        public bool Reopen(string comments)
        {
            return Target.Reopen(comments);
        }

        /// <summary>
        /// Cancels the stock requisition based on done by the requestie for both xml and non-xml type of requisitons. Returns validaiton list as reference.
        /// Set the cancelled date and user as well.
        /// </summary>
        public bool Cancel(string reasonForCancelling, out List<string> validationMessages)
        {
            // Cancel user for own requisition
            bool result = Target.Cancel(reasonForCancelling, out validationMessages);

            SlNotification notification = new SlNotification();

            // Notifications go out only when the business-layer cancel succeeded. A failed cancel
            // returns false with its validation messages and sends nothing.
            if (result)
            {
                // Notify the requester when the requisition was cancelled by someone else
                if (SlUser.CurrentUser.Id != RequestedById)
                {
                    // This overload decides by user Id against RequestedById. The overload below
                    // compares the requester's email with the cancelling user's email.
                    var emailRecipientListRequested = IsValidUser(Target.RequestedById) ? new List<string> { Target.RequestedEmail } : null;
                    notification.HanldeStandardExNotifications(emailRecipientListRequested, (int)Notification.NotificationTypes.InventoryMyOrderCancelled, Target.Id, EntityType.StockRequisition, RequisitionNumber, reasonForCancelling);
                    Notification.CreateForListOfUsers(emailRecipientListRequested, Notification.NotificationTypes.InventoryMyOrderCancelled, Target.Id, EntityType.StockRequisition, reasonForCancelling, RequisitionNumber);

                    emailRecipientListRequested = NotificationChannel.UsersToEmail(emailRecipientListRequested, Notification.NotificationTypes.InventoryMyOrderCancelled);

                    EmailProxy.SendStockRequisitionEmail(StockRequisitionEmail.EmailType.StockRequisitionCancellation, Target.Id, emailRecipientListRequested);
                }
            }
            return result;
        }

        public ApproveValidationResult Cancel(out List<string> validationMessages, string reasonForCancelling)
        {
            // Cancel user for own requisition
            ApproveValidationResult result = (ApproveValidationResult)Target.Cancel(out validationMessages, reasonForCancelling);

            SlNotification notification = new SlNotification();

            if (result == ApproveValidationResult.Success)
            {
                // Send notification and email to own user that made the requision
                var emailRecipientListRequested = Target.RequestedEmail != Target.CancelledEmail ? new List<string> { Target.RequestedEmail } : null;
                // The requester is notified unless they cancelled it themselves. The reason is
                // passed both to the notifications and as the seventh email argument.
                notification.HanldeStandardExNotifications(emailRecipientListRequested, (int)Notification.NotificationTypes.InventoryMyOrderCancelled, Target.Id, EntityType.StockRequisition, RequisitionNumber, reasonForCancelling);
                Notification.CreateForListOfUsers(emailRecipientListRequested, Notification.NotificationTypes.InventoryMyOrderCancelled, Target.Id, EntityType.StockRequisition, reasonForCancelling, RequisitionNumber);
                emailRecipientListRequested = NotificationChannel.UsersToEmail(emailRecipientListRequested, Notification.NotificationTypes.InventoryMyOrderCancelled);
                EmailProxy.SendStockRequisitionEmail(StockRequisitionEmail.EmailType.StockRequisitionCancellation, Target.Id, emailRecipientListRequested, null,null,null,reasonForCancelling);
            }

            return result;
        }


        /// <summary>
        /// Edits the current stock requisition.
        /// </summary>
        /// <param name="reasonForEditing">The reason for editing.</param>
        public bool Edit(string reasonForEditing, out List<string> validationMessages)
        {
            return Target.Edit(reasonForEditing, out validationMessages);
        }

        /// <summary>
        /// Emails the specified email addresses.
        /// </summary>
        /// <param name="emails">The email addresses.</param>
        public bool Email(List<string> emails, out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // The addresses go in the position other calls use for blind copies, with no direct
            // recipients. The attachment choice passes false for the stock-requisition flag.
            bool result =
                EmailProxy.SendStockRequisitionEmail(
                    StockRequisitionEmail.EmailType.StockRequisitionNotification,
                    Target.Id,
                    null,
                    emails,
                    GetAttachedDocuments(PcApplicationSettings.Instance.ApplicationSettings.IsAttachmentForApprovalEnabled, false));

            // Target.Email runs only after the send succeeded. On a failed send it is never called
            // and one localized error message is returned instead.
            if (result)
                result = Target.Email(emails, out validationMessages);
            else
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Email_Error_Message"));

            return result;
        }

        /// <summary>
        /// Checks whether the user with the given ID is a valid user.
        /// </summary>
        public bool IsValidUser(int userID)
        {
            // Ids of 0 or below return false without touching the store. Any other Id loads the
            // user afresh on every call.
            if (userID > 0)
            {
                var user = new SlUser(userID);
                var result = user.Load();
                return user.IsValidUser;
            }
            return false;
        }

        /// <summary>
        /// Checks whether two email addresses are equal.
        /// </summary>
        public bool SplitRecipients(string emailaddress, string emailToCompareWith)
        {
            // Ordinary string equality: case-sensitive and ordinal. Two nulls compare equal.
            return emailaddress == emailToCompareWith;
        }

        /// <summary>
        /// Gets the next rule step.
        /// </summary>
        /// <param name="currentStep">The current step.</param>
        public SlApprovalRuleStep GetNextApprovalRuleStep(SlApprovalRuleStep currentStep)
        {
            return Target.GetNextApprovalRuleStep(currentStep);
        }

        /// <summary>
        /// Convert a StockRequisition object to a ShRequisitionRequisition type.
        /// </summary>
        /// <param name="slRequisition"></param>
        public static implicit operator StockRequisition(SlStockRequisition slRequisition)
        {
            // A null wrapper converts to a null entity rather than throwing.
            return slRequisition != null ? slRequisition.Target : null;
        }

        /// <summary>
        /// Convert a Requisition object to a ShRequisitionRequisition type.
        /// </summary>
        /// <param name="requisition"></param>
        public static implicit operator SlStockRequisition(StockRequisition requisition)
        {
            // Each conversion creates a new wrapper. Two conversions of the same entity give
            // different SlStockRequisition objects over one Target.
            return requisition != null ? new SlStockRequisition(requisition) : null;
        }

        /// <summary>
        /// Determines whether this instance can edit for the current user.
        /// </summary>
        public bool CanEdit()
        {
            return Target.CanEdit();
        }

        /// <summary>
        /// Determines whether this instance can duplicate for the current user.
        /// </summary>
        public bool CanDuplicate()
        {
            return Target.CanDuplicate();
        }

        /// <summary>
        /// Determines whether this instance can cancel for the current user.
        /// </summary>
        public bool CanCancel()
        {
            return Target.CanCancel();
        }

        /// <summary>
        /// Determines whether this instance can approve an AR step for the current user.
        /// </summary>
        public bool CanApprove()
        {
            return Target.CanApprove();
        }

        /// <summary>
        /// Determines whether this instance can approve a specific AR step for the current user.
        /// </summary>
        public bool CanApproveSpecific(SlApprovalRule.ApprovalRuleType approvalRuleType)
        {
            return Target.CanApproveSpecific((ApprovalRule.ApprovalRuleType)approvalRuleType);
        }

        /// <summary>
        /// Determines whether this instance can enter goods received for the current user.
        /// </summary>
        public bool CanEnterGoodsReceived()
        {
            return Target.CanEnterGoodsReceived();
        }

        /// <summary>
        /// Determines whether this instance can view the current user.
        /// </summary>
        public bool CanView()
        {
            return Target.CanView();
        }

        /// <summary>
        /// Determines whether this instance can send a shipment.
        /// </summary>
        public bool CanSendShipment()
        {
            return Target.CanSendShipment();
        }

        /// <summary>
        /// Determines whether this instance can receive a shipment.
        /// </summary>
        public bool CanReceiveShipment()
        {
            return Target.CanReceiveShipment();
        }

        /// <summary>
        /// Determines whether [has access permissions] [the specified user].
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="requestedById">The requested by identifier.</param>
        /// <param name="departmentId">The department identifier.</param>
        /// <returns>
        ///   <c>true</c> if [has access permissions] [the specified user]; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasAccessPermissions(User user, int requestedById, int? departmentId)
        {
            return StockRequisition.HasAccessPermissions(user, requestedById, departmentId);
        }

        #region Attributes

        /// <summary>
        /// Gets the attribute container definition explaining all the attributes.
        /// </summary>
        /// <value>The container definition.</value>
        public ShAttributeContainerDefinition ContainerDefinition
        {
            get { return Target.ContainerDefinition; }
        }

        /// <summary>
        /// Gets the attributes of the attribute container.
        /// </summary>
        /// <value>The attributes.</value>
        public ShAttributeCollection Attributes
        {
            get { return Target.Attributes; }
        }

        /// <summary>
        /// Loads the attributes.
        /// </summary>
        /// <param name="loadValues">if set to <c>true</c> [load values].</param>
        public void LoadAttributes(bool loadValues = false)
        {
            // Does nothing when the requisition has no attribute collection.
            if (Attributes != null)
                Attributes.Load(loadValues);
        }

        #endregion

        #region Inner types

        /// <summary>
        /// Members have no explicit numbers, so their values follow declaration order. Inserting a
        /// member shifts every later value.
        /// </summary>
        public enum ApproveValidationResult
        {
            AlreadyApproved,
            StatusNotCorrect,
            HasNoApprovalRights,
            Success,
            Approve, //Used to email members
            Authorize, //Used to email members
            PartiallyAuthorize,
            Error,

        }

        /// <summary>
        /// Enumerator for filters based on for instance, by purchase ordering.
        /// </summary>
        public enum Filter
        {
            ByStockRequisitionNumber,
            ByPurchaseOrder
        }

        /// <summary>
        /// Result of forwarding a stock requisition.
        /// </summary>
        public enum ForwardValidationResult
        {
            Success,
            Error,
            RequiredListedApproversError
        }

        /// <summary>
        /// Reasons for a stock requisition.
        /// </summary>
        public enum StockRequisitionReasonType
        {
            [Description("This is reason for personal requisitions")]
            RequisitionPersonal = 1,
            [Description("This is reason for external requisitions")]
            Purchase = 2,
            [Description("This is reason for write off of malfunctioning items")]
            WriteOffMalfunction = 3,
            [Description("This is reason for write off of expired items")]
            WriteOffExpiration = 4,
            [Description("This is reason for goods intake in case of donation")]
            IntakeDonation = 5,
            [Description("This is reason for goods intake in case of data import")]
            IntakeImport = 6,
            [Description("This is reason for return of malfunctioning items")]
            ReturnMalfunction = 7,
            [Description("This is reason for return of expired items")]
            ReturnExpiration= 8,
            [Description("This is reason for return of items in case of discharge")]
            ReturnDischarge = 9,
            [Description("This is reason for write off in case of theft")]
            WriteOffTheft = 10,
            [Description("This is reason for write off in case of loss")]
            WriteOffLoss = 11,
            [Description("This is reason for goods intake in case of purchase")]
            IntakePurchase = 12,
            [Description("This is reason for department requisitions")]
            RequisitionLocation2Location=13,
            [Description("This is reason for department requisitions")]
            RequisitionDepartment = 14
        }

        /// <summary>
        /// Personal and Department take their export delivery line from the free-text address. All
        /// other types use the delivery location.
        /// </summary>
        public enum StockRequisitionType
        {
            [Description("Requisition for user")]
            Personal = 1,
            [Description("Internal requisition from one department/location to another")]
            Location2Location = 2,
            [Description("External requisition for department from an external source")]
            Location2External = 3,
            [Description("Requisition object for writing off items from the stock")]
            WriteOff = 4,
            [Description("Requisition object for intake of items into the stock")]
            GoodsIntake = 5,
            [Description("Requisition object for return of items into the stock")]
            PersonalReturn = 6,
            [Description("Requisition object for purchase order receiving")]
            PurchaseOrderReceiving = 7,
            [Description("Requisition object for purchase order return")]
            PurchaseOrderReturn = 8,
            [Description("Requisition for department")]
            Department = 9,
            [Description("Requisition object for return of items into the stock")]
            DepartmentReturn = 10
        }

        /// <summary>
        ///  This type enumerates the different states that a requisition can be in at any point in time.
        /// </summary>
        public enum StockRequisitionStatus
        {
            /// <summary>
            /// Members carry explicit numbers and 11 is not used. Any number already held for a
            /// status keeps its meaning only while these stay fixed.
            /// </summary>
            [Description("Stock Requisition that has not been authorized.")]
            StockRequisition = 1,
            [Description("Stock Requisition that has been rejected by an authorising user.")]
            RejectedStockRequisition = 2,
            [Description("Forwarded Stock Requisition.")]
            Forwarded = 3,
            [Description("Authorised SR which has not been sent.")]
            Unsent = 4,
            [Description("Authorised SR, which has been sent to the supplier but for which no goods have yet been received")]
            Sent = 5,
            [Description("Some but not all goods have been received against the requistion")]
            Partial = 6,
            [Description("All requested goods have been received.")]
            Closed = 7,
            [Description("All requested goods have not been received but the user wants to mark the requistion as closed nonetheless")]
            ClosedIncomplete = 8,
            [Description("Requistions which have been cancelled.")]
            Cancelled = 9,
            [Description("Requistions that have been replaced by an edited requistion.")]
            Historic = 10,
            [Description("Some but not all goods have been sent against the requistion")]
            PartiallySent = 12,
            [Description("Pending for validation")]
            Pending = 13,
            [Description("Rejected as invalid")]
            Invalid =  14
        }

        /// <summary>
        /// Enum for groups of data related to stock requisition status.
        /// </summary>
        public enum StockRequisitionStatusGroup
        {
            Open = 1,
            WaitingForApproval = 2,
            Approved = 3,
            EditedNotApproved = 4,
            Closed = 5,
            Cancelled = 6,
            Rejected = 7,
            Partial = 8,
            ApprovedNotClosed = 9,
            Sent = 10,
            Unsent = 11,
            Shipment = 12,
        }

        /// <summary>
        /// Determines the status of a stock requisition edit as well as color coding throughout the system.
        /// </summary>
        public enum StockRequisitionEditStatus
        {
            /// <summary>
            /// Only Current appears in searches. Pending and Historic are reached through the
            /// revision history.
            /// </summary>
            [Description("SR is the most recently edited. It will appear in searches.")] 
            Current = 1,
            [Description("SR has changed, but not yet accepted. It will NOT appear in searches, only visible vis the revision history.")] 
            Pending = 2,
            [Description("SR has been replaced by a later edit. It will NOT appear in searches, only visible vis the revision history.")] 
            Historic = 3,
            [Description("Pending SR has been rejected.")] 
            Rejected = 4

        }

        /// <summary>
        /// Receive goods change validation conditions.
        /// </summary>
        public enum ReceiveGoodsChangeValidationCondition
        {
            AtLeastOneValueRequired,
            ItemQuantityMissing,
            ItemQuantityInvalid,
            ItemQuantityNegative,
            QuantityTooLarge,
            UnhandledException
        }

        /// <summary>
        /// None and Completed are the states StatusWithStockQueueStatus treats as nothing to show.
        /// </summary>
        public enum QueueStatus
        {
            None,
            Pending,
            Completed,
            Error
        }

        /// <summary>
        /// All is implicitly 0, the value GetUserBccEmailList treats as matching every event. The
        /// explicit numbers are compared with stored EventId values and must stay as they are.
        /// </summary>
        public enum EmailNotificationEvent
        {
            All,
            StockRequisitionApproval = 20,
            StockRequisitionAuthorisation = 18,
        }

        #endregion
    }
}
