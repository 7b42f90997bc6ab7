/*
 * Implements the workflow transitions of a purchase requisition or order: closing, reopening,
 * rejecting, sending back to the requester, forwarding to approvers, and posting a request to
 * another user. The methods take the acting user from User.CurrentUser and, except for
 * SendRequest, check that the record exists and that its Status allows the step. Each then
 * performs its writes inside one database transaction context: the order is updated, approval and
 * works-order rows are changed, and one or more OrderAuditTrail rows are saved with localized
 * messages. The transaction is committed only at the end; any exception rolls it back, is logged,
 * and is reported as false or as an Error result. The approval-related methods also return
 * localized messages to the caller through an out list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Shared;
using VelneNix.Shared.WebCommon.Extensions;


namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public partial class PurchaseRequestOrder
    {
        /// <summary>
        /// Closes a Purchase Requisition
        /// This will mean that it can no longer be edited
        /// </summary>
        /// <param name="comment"></param>
        public bool Close(String comment)
        {
            // The acting user is read before the existence check, so it is available to the audit
            // message further down.
            User actingUser = (User)User.CurrentUser;
            if (!Exists)
            {
                return false;
            }
            // Items are loaded first because the ordered and received totals are compared right
            // after this.
            OrderItems.Load();
            // Only an Unsent, Sent or Partial order can be closed; any other status returns false
            // before anything is written.
            switch (Status)
            {
                case PurchaseOrderStatus.Unsent:
                case PurchaseOrderStatus.Sent:
                case PurchaseOrderStatus.Partial:
                    // Example: 10 ordered and 6 received gives ClosedIncomplete, while 10 ordered
                    // and 10 or 12 received gives Closed.
                    Status = TotalQuantityOrdered > TotalQuantityReceived ? PurchaseOrderStatus.ClosedIncomplete : PurchaseOrderStatus.Closed;
                    break;
                default:
                    return false;
            }

            // Status was already changed in memory above. The transaction covers only the database
            // writes, so a rollback here does not restore the property.
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    Update();

                    // The message key follows the new status, and the acting user's full name
                    // fills placeholder {0}.
                    var message = String.Format(StaticProxy.Local.GetString("GoodsReceived", Status == PurchaseOrderStatus.ClosedIncomplete ? "AuditTrail_ClosedIncomplete_Message" : "AuditTrail_ClosedComplete_Message"), actingUser.FullName);
                    // The audit event is chosen from the same status, so it always matches the
                    // message picked on the line above.
                    using (var auditTrail = new OrderAuditTrail(Id, actingUser.Id, actingUser.FullName, comment, Status == PurchaseOrderStatus.Closed ? OrderAuditTrail.OrderEvent.Closed : OrderAuditTrail.OrderEvent.ClosedIncomplete, message))
                    {
                        auditTrail.Save();
                    }
                    // The order update and the audit row are committed together; if either throws,
                    // both are rolled back and false is returned.
                    context.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    context.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reopens a Purchase Requisition
        /// </summary>
        /// <param name="comments"></param>
        public bool Reopen(String comments)
        {
            User actingUser = (User)User.CurrentUser;
            if (!Exists)
            {
                return false;
            }
            OrderItems.Load();
            // Only Closed or ClosedIncomplete orders can be reopened; all other statuses return
            // false without changes.
            switch (Status)
            {
                case PurchaseOrderStatus.Closed:
                case PurchaseOrderStatus.ClosedIncomplete:
                    // Partial is chosen only when some goods were received but fewer than were
                    // ordered. Otherwise the status depends on AlreadyEmailed. Examples: 10
                    // ordered and 4 received gives Partial; 0 received on an emailed order gives
                    // Sent; 10 of 10 received on an order never emailed gives Unsent.
                    Status = TotalQuantityReceived > 0 && TotalQuantityOrdered > TotalQuantityReceived ? PurchaseOrderStatus.Partial : AlreadyEmailed ? PurchaseOrderStatus.Sent : PurchaseOrderStatus.Unsent;
                    break;
                default:
                    return false;
            }

            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    Update();

                    // This uses the same update-then-audit pattern as Close, inside a single
                    // transaction.
                    var message = String.Format(StaticProxy.Local.GetString("GoodsReceived", "AuditTrail_OrderReopened_Message"), actingUser.FullName);
                    using (var auditTrail = new OrderAuditTrail(Id, actingUser.Id, actingUser.FullName, comments, OrderAuditTrail.OrderEvent.Reopened, message))
                    {
                        auditTrail.Save();
                    }
                    context.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    context.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Rejects a Requisition
        /// </summary>
        /// <param name="validationMessages"></param>
        /// <param name="comment"></param>
        /// <returns></returns> 
        public ApproveValidationResult Reject(out List<string> validationMessages, string comment)
        {
            // The list is created before any return, so callers always receive a non-null list,
            // even on success.
            validationMessages = new List<string>();

            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "PurchaseOrder_NotExists_Message"));
                return ApproveValidationResult.Error;
            }

            User actingUser = (User)User.CurrentUser;

            // Rejection is allowed only while the order is a requisition or has been forwarded for
            // approval.
            if (Status != PurchaseOrderStatus.Forwarded && Status != PurchaseOrderStatus.PurchaseRequisition)
            {
                validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "RejectOrder_StatusNotCorrect_Message"));
                return ApproveValidationResult.StatusNotCorrect;
            }

            // Approvals must be loaded before the duplicate check and the approval lookups further
            // down.
            Approvals.Load();
            //if user has already approved
            if (Approvals != null && Approvals.Count(x => x.UserId == actingUser.Id)>0 )
            {
                        //check if they have already approved, if so we return approved message
                var checkUserApproveStatus = Approvals.Where(x => x.UserId == actingUser.Id).FirstOrDefault();
                // Only the user's first approval record in the collection is checked. If that
                // record is Approved, the reject is refused with AlreadyApproved and nothing is
                // written.
                if (checkUserApproveStatus.Status == PurchaseOrderApproval.ApprovalStatus.Approved )
                { 
                      validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "Approve_AllreadyApproved_Message"));
                      return ApproveValidationResult.AlreadyApproved;
                } 
            }

            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // The rejector's details are copied onto the order and the time is stored in
                    // UTC, all before the single Update call.
                    Status = PurchaseOrderStatus.RejectedPurchaseRequisition;
                    RejectedById = actingUser.Id;
                    rejectedByLastName = actingUser.LastName;
                    rejectedByEmail = actingUser.Email;
                    rejectedByFirstName = actingUser.FirstName;
                    rejectedDate = DateTime.UtcNow;
                    Update();

                    // A non-null EditParentId marks this order as a pending edit of another order.
                    // The parent's EditPendingChangeId is cleared. If the parent does not load,
                    // this step is skipped.
                    if (EditParentId != null)
                    {
                        var editParent = new PurchaseRequestOrder(EditParentId.Value);
                        if (editParent.Load())
                        {
                            // If the user cannot view the parent, the rejection Update above is
                            // rolled back and Error is returned.
                            if (!editParent.CanView())
                            {
                                // refuse access
                                context.Transaction.Rollback();
                                validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "Approve_NoViewPermissionsOnParentOrder_Message"));
                                return ApproveValidationResult.Error;
                            }
                            editParent.EditPendingChangeId = null;
                            editParent.Update();
                        }
                    }
                   
                   
                    PurchaseOrderApproval approval;

                    // if there is no current approval rule step then it has been rejected on purchase requisition
                    // we still need to create an approval rejected record
                    // because there is no approvals records against it
                    // and therefore it cant be located on the action requiredpage
                    if(CurrentApprovalRuleStep == null)
                    {
                        // With no current step, the next rule step is calculated from the order
                        // and its base-currency total, and its Id and type go on the new Rejected
                        // row. If that call yields null, the property access throws and the whole
                        // reject rolls back.
                        var currentStep = Shared.Extensions.GetNextApprovalRuleStep(this, CurrentApprovalRuleStep, CalculatedOrderTotalBaseCurrency);

                        approval = new PurchaseOrderApproval
                        {
                            PurchaseRequestOrderId = Id,
                            Status = PurchaseOrderApproval.ApprovalStatus.Rejected,
                            ApprovalRuleStepId = currentStep.Id,
                            UserId = User.CurrentUser.Id,
                            ApprovalType = currentStep.StepType,
                        };

                        approval.Save();
                    }
                    else
                    {
                        // When a step is current, the user's own approval row for that step is
                        // reused if present; otherwise a new Rejected row is created for the step.
                        approval = Approvals
                     .Where(x => x.UserId == User.CurrentUser.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id)
                     .FirstOrDefault();

                        if (approval != null)
                        {
                            // A row taken from the collection may not be loaded yet, so it is
                            // loaded before its status is changed.
                            if (!approval.Exists) approval.Load();
                            approval.Status = PurchaseOrderApproval.ApprovalStatus.Rejected;
                            approval.Update();
                        }
                        else
                        {
                            approval = new PurchaseOrderApproval
                            {
                                PurchaseRequestOrderId = Id,
                                Status = PurchaseOrderApproval.ApprovalStatus.Rejected,
                                ApprovalRuleStepId = CurrentApprovalRuleStep.Id,
                                UserId = User.CurrentUser.Id,
                                ApprovalType = CurrentApprovalRuleStep.StepType,
                            };
                            approval.Save();
                        }
                    }


                    
                
                    // For a pending edit, the audit row is written against the parent's Id with
                    // the PendingChangesRejected event.
                    var orderId = EditParentId == null ? Id : EditParentId.Value;
                    var eventType = EditParentId != null ? OrderAuditTrail.OrderEvent.PendingChangesRejected : OrderAuditTrail.OrderEvent.Rejected;
                    string message = string.Empty;

                    // When the approval was made as a proxy, the proxy-variant message is used,
                    // and the represented user's name fills placeholder {1}.
                    if(approval.AsProxyOf == null)
                    {
                        message = EditParentId != null ? string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_PendingChangeRejected_Message"), actingUser.FullName) :
                                                                      string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_Rejected_Message"), actingUser.FullName);
                    }
                    else
                    {
                        message = EditParentId != null ? string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_PendingChangeRejectedAsProxyOf_Message"), actingUser.FullName, approval.AsProxyOfFullName) :
                                                                      string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_RejectedAsProxyOf_Message"), actingUser.FullName, approval.AsProxyOfFullName);
                    }
                    using (var trail = new OrderAuditTrail(orderId, actingUser.Id, actingUser.FullName, comment, eventType, message))
                    {
                        trail.Save();
                    }

                    // Other users' rows at the current step that are still Forwarded are archived.
                    // ToList copies the matches first, so updating them does not change the
                    // sequence being enumerated.
                    foreach (var a in Approvals.Where(x => x.UserId != User.CurrentUser.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status == PurchaseOrderApproval.ApprovalStatus.Forwarded).ToList())
                    {
                        a.Status = PurchaseOrderApproval.ApprovalStatus.Archived;
                        a.Update();
                    }

                    #region Works Order
                    // When the works order module is visible, every works-order item under every
                    // order item is marked inactive and deleted instead of being removed.
                    if (IsModuleVisible(WORKSORDER_MODULE_NAME))
                    {
                        OrderItems.Load();
                        foreach (var orderItem in OrderItems)
                        {
                            orderItem.WorksOrderItems.Load();
                            foreach (var worksOrderItem in orderItem.WorksOrderItems)
                            {
                                worksOrderItem.IsActive = false;
                                worksOrderItem.IsDeleted = true;
                                worksOrderItem.Update();
                            }
                        }
                    }
                    #endregion

                    // Only here do the status change, the parent update, the approval rows, the
                    // audit row and the works-order changes become permanent.
                    context.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    context.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "Reject_Error_Message"));
                    StaticProxy.Logger.Log(ex);
                    return ApproveValidationResult.Error;
                }
            }
            return ApproveValidationResult.Success;
        }



        /// <summary>
        /// Sends a Requisition back to a Requester
        /// </summary>
        /// <param name="validationMessages"></param>
        /// <param name="comment"></param>
        /// <returns></returns> 
        public ApproveValidationResult SendOrderBackToRequester(out List<string> validationMessages, string comment)
        {
            // As in Reject, the out list always exists, even on success.
            validationMessages = new List<string>();

            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "PurchaseOrder_NotExists_Message"));
                return ApproveValidationResult.Error;
            }

            User actingUser = (User)User.CurrentUser;

            // Sending back is allowed only in the same two statuses that allow rejection.
            if (Status != PurchaseOrderStatus.Forwarded && Status != PurchaseOrderStatus.PurchaseRequisition)
            {
                validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "SendORderBackToRequester_StatusNotCorrect_Message"));
                return ApproveValidationResult.StatusNotCorrect;
            }

            Approvals.Load();
            //if user has already approved
            if (Approvals != null && Approvals.Count(x => x.UserId == actingUser.Id) > 0)
            {
                //check if they have already approved, if so we return approved message
                var checkUserApproveStatus = Approvals.Where(x => x.UserId == actingUser.Id).FirstOrDefault();
                // A user whose first approval row is Approved gets AlreadyApproved, and nothing is
                // changed.
                if (checkUserApproveStatus.Status == PurchaseOrderApproval.ApprovalStatus.Approved)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "Approve_AllreadyApproved_Message"));
                    return ApproveValidationResult.AlreadyApproved;
                }
            }

            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    string message = string.Empty;
                    // The user's row at the current step is looked up only to choose between the
                    // plain and the proxy message wording.
                    var approval = Approvals
                        .Where(x => x.UserId == User.CurrentUser.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id)
                        .FirstOrDefault();

                    // The plain wording is used when the user has no row at this step or the row
                    // has no proxy.
                    if (approval == null ||!(approval.AsProxyOf.HasValue))
                    {
                        message = EditParentId != null ? string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_PendingChangeSentBackToRequester_Message"), actingUser.FullName) :
                                                                    string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_SendRequisitionBackToRequester_Message"), actingUser.FullName);
                    }

                    else
                    {
                        message = EditParentId != null ? string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_PendingChangeSentBackToRequesterAsProxyOf_Message"), actingUser.FullName, approval.AsProxyOfFullName) :
                                                                      string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_SendBackToRequesterAsProxyOf_Message"), actingUser.FullName, approval.AsProxyOfFullName);
                   }

                    // The order returns to requisition status, the amending user is recorded, and
                    // the current step Id is cleared, all in one Update.
                    Status = PurchaseOrderStatus.PurchaseRequisition;
                    amendmentById = actingUser.Id;
                    amendmentByLastName = actingUser.LastName;
                    amendmentByEmail = actingUser.Email;
                    amendmentByFirstName = actingUser.FirstName;
                    currentApprovalRuleStepId = null;
                    Update();
                    // For a pending edit, the audit row goes to the parent order, as in Reject.
                    var orderId = EditParentId == null ? Id : EditParentId.Value;
                   
                    var eventType = EditParentId != null ? OrderAuditTrail.OrderEvent.PendingChangesSentBackToRequester : OrderAuditTrail.OrderEvent.SentBackToRequester;
                    using (var trail = new OrderAuditTrail(orderId, actingUser.Id, actingUser.FullName, comment, eventType, message))
                    {
                        trail.Save();
                    }

                    // Approved and Forwarded approval rows are deleted, while rows in any other
                    // status are kept. ToList copies the matches first, so deleting them does not
                    // change the sequence being enumerated.
                    foreach (var a in Approvals.Where(x => x.Status == PurchaseOrderApproval.ApprovalStatus.Approved||x.Status == PurchaseOrderApproval.ApprovalStatus.Forwarded).ToList())
                    {
                        a.Delete();
                    }

                    #region Works Order
                    // Works-order items are soft-deleted here in the same way as in Reject.
                    if (IsModuleVisible(WORKSORDER_MODULE_NAME))
                    {
                        OrderItems.Load();
                        foreach (var orderItem in OrderItems)
                        {
                            orderItem.WorksOrderItems.Load();
                            foreach (var worksOrderItem in orderItem.WorksOrderItems)
                            {
                                worksOrderItem.IsActive = false;
                                worksOrderItem.IsDeleted = true;
                                worksOrderItem.Update();
                            }
                        }
                    }
                    #endregion

                    context.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    context.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "SendOrderBackToRequester_Error_Message"));
                    StaticProxy.Logger.Log(ex);
                    return ApproveValidationResult.Error;
                }
            }
            return ApproveValidationResult.Success;
        }



        /// <summary>
        /// Forwards a purchase order to the listed approvers
        /// </summary>
        /// <param name="validationMessages"></param>
        /// <param name="comment"></param>
        /// <returns></returns>
        public ForwardValidationResult Forward( out List<string> validationMessages, string comment)
        {
            // The out list is created before any return, so callers always get a non-null list.
            validationMessages = new List<string>();
            User actingUser = (User)User.CurrentUser;
            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "PurchaseOrder_NotExists_Message"));
                return ForwardValidationResult.Error;
            }

            // A second instance is loaded from storage by Id. The status check below compares its
            // stored Status and the in-memory Status of this instance.
            var order = new PurchaseRequestOrder(Id);
            order.Load(); // should have data from the point of view of the user

            // we may not actually have a step as it maybe a request
            // only set it if it has and it is not set
            if (order.CurrentApprovalRuleStep == null && CurrentApprovalRuleStep != null)
            {
                order.CurrentApprovalRuleStep = CurrentApprovalRuleStep;
            }

            // Example: a stored PurchaseRequisition passes. A stored Sent status with an in-memory
            // Sent status fails and gets a message with a link to the order.
            if (order.Status != PurchaseOrderStatus.PurchaseRequisition && Status != PurchaseOrderStatus.Forwarded)
            {
                var request = HttpContext.Current.Request;
                var appPath = string.Format("{0}://{1}{2}", request.Url.Scheme, request.Url.Authority, request.ApplicationPath.TrimEnd('/'));
                // The localized view-action text and the order Id are appended to the site root to
                // form the order's link.
                var orderUrl = appPath + StaticProxy.Local.GetString("PurchaseOrder", "PurchaseOrder_ViewAction_Text") + order.Id;
                validationMessages.Add(string.Format(StaticProxy.Local.GetString("PurchaseOrder", "PurchaseOrder_ForwardAlreadyApproved_Message"), string.Format(StaticProxy.Local.GetString("PurchaseOrder", "PurchaseOrder_ForwardAlreadyApprovedLink_Text"), orderUrl)));
                return ForwardValidationResult.Error;
            }

            // Approvals is loaded when it is not null; the checks below use it either way.
            if (Approvals != null)
                Approvals.Load();

            //Here we should be checking if the approvals are less than required approvals.
            if (IsAutomaticForward && PcApplicationSettings.Instance.ApplicationSettings.SelectedApprovalType == ApplicationSettings.ApprovalType.Advanced && (ForwardForApprovals == null || CurrentApprovalRuleStep.NumberOfRequiredApprovers - Approvals.Where(model => model.Status == PurchaseOrderApproval.ApprovalStatus.Approved && model.ApprovalRuleStepId == CurrentApprovalRuleStep.Id).Count() != ForwardForApprovals.Count))
            {
                // The error is reported whatever happens next; the transaction below only records
                // an audit entry, and the order itself is not updated.
                validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "Forward_ApproversListedApproversError_Message"));
                using (var context = DatabaseAccessContext.CreateTransactionContext())
                {
                    try
                    {
                        //Used to determine the BtnDisplayIndex to be displayed in the message
                        var btnDisplayIndex = 1;
                        //if we are approving for more than one step number to get the required status so we can determine what step
                        // whether approving or rejecting for we get the next step number should be used to display on the message
                        if(ForwardForApprovals != null)
                        {
                            //we only want the purchase order's current step checked
                            var lastApprovalStepNumber = Approvals.Where(x => x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status != PurchaseOrderApproval.ApprovalStatus.Undecided).Count();

                            if (lastApprovalStepNumber != 0) btnDisplayIndex = lastApprovalStepNumber;
                        }
                        
                        var strMessage = string.Empty;

                        // The standard-approval header is added only when the order has no
                        // approval rows at all.
                        if (Approvals.Count == 0)
                        {
                            strMessage = string.Format(
                                   StaticProxy.Local.GetString("Shared", "AuditTrail_MessageHeader_StandardApproval"),
                                   string.IsNullOrEmpty(CurrentApprovalRuleStep.ApprovalRule.DepartmentName) ? "All" : CurrentApprovalRuleStep.DepartmentName,
                                   CurrentApprovalRuleStep.ApprovalRule.Threshold,
                                   CurrentApprovalRuleStep.ApprovalRule.ProcessType.ToLocalizedString(),
                                   CurrentApprovalRuleStep.ApprovalRule.NumberOfSteps);
                        }

                        // Display names are looked up from keys built from numbers, such as
                        // OrderNumber_2_DisplayName, one for the current step and one for
                        // btnDisplayIndex.
                        var message = strMessage + string.Format(StaticProxy.Local.GetString("PurchaseOrder", "Forward_AuditTrailListedApproversError_EventMessage"),
                                                       StaticProxy.Local.GetString("Admin", string.Format("OrderNumber_{0}_DisplayName", CurrentApprovalRuleStep.StepNumber)),
                                                       StaticProxy.Local.GetString("Admin", string.Format("OrderNumber_{0}_DisplayName", btnDisplayIndex)),
                                                       EditParentId != null ? StaticProxy.Local.GetString("Shared", "AuditTrail_PendingChanges_Display") : StaticProxy.Local.GetString("Shared", "AuditTrail_Requisition_Display"));
                        // The audit row uses the Updated event with an empty comment.
                        using (var auditTrail = new OrderAuditTrail(Id, actingUser.Id, actingUser.FullName, string.Empty, OrderAuditTrail.OrderEvent.Updated, message))
                        {
                            auditTrail.Save();
                        }

                        context.Transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        context.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "Forward_Error_Message"));
                        StaticProxy.Logger.Log(ex);
                        return ForwardValidationResult.Error;
                    }
                }

                // This is reached only after the audit row is committed; a failure while saving it
                // returns Error instead.
                return ForwardValidationResult.RequiredListedApproversError;
            }
            else
            {
                //If these are present they will be used to overwrite the forward to ID.
                if (ForwardForApprovals != null && ForwardForApprovals.Count > 0)
                {
                    // The last listed approver becomes the forward-to user and must load, be
                    // active and not be deleted. These checks run before any transaction, and a
                    // failure returns Error with nothing written.
                    User u = new User(ForwardForApprovals.Last().UserId);
                    if (!u.Load())
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "Forward_NoForwardToUserException_Message"));
                        return ForwardValidationResult.Error;
                    }
                    if (!u.IsActive || u.IsDeleted)
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "Forward_NoForwardToUserException_Message"));
                        return ForwardValidationResult.Error;
                    }
                    // The forward-to fields are set in memory here and are saved by the Update
                    // inside the transaction.
                    forwardToId = u.Id;
                    forwardToLastName = u.LastName;
                    forwardToFirstName = u.FirstName;
                    forwardToEmail = u.Email;
                    
                }
                else
                {
                    // A null or empty approver list is rejected with the same message as an
                    // unusable user.
                    validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "Forward_NoForwardToUserException_Message"));
                    return ForwardValidationResult.Error;
                }

                using (var context = DatabaseAccessContext.CreateTransactionContext())
                {
                    try
                    {

                        // finally for a proper forward we need to set the current status
                        // so that the order knows how to proceed asynchronously
                        Status = PurchaseOrderStatus.Forwarded;
                        
                        // The status and the forward-to fields are saved before the approval rows,
                        // all in the same transaction.
                        Update();

                        // we need to create an order approval record for everyone in the approval list
                        foreach (var app in ForwardForApprovals)
                        {
                            // An existing row for the same order, step, user and proxy is loaded.
                            // If it exists, that loaded row is written back as it is, and the
                            // values in app are not copied onto it; otherwise app is inserted.
                            var existing = new PurchaseOrderApproval(PurchaseOrderApproval.Filter.ByOrderStepUser, app.PurchaseRequestOrderId, app.ApprovalRuleStepId, app.UserId,app.AsProxyOf);

                            if (existing.Load())
                                existing.Update();
                            else
                                app.Save();

                        
                            OrderAuditTrail.OrderEvent eventType = EditParentId != null ? OrderAuditTrail.OrderEvent.PendingChangesForwarded : OrderAuditTrail.OrderEvent.Forwarded;
                            var message = string.Empty;
                            // we need the current approval rule loaded
                            order.CurrentApprovalRuleStep.ApprovalRule.Load();

                            // The out parameter fills the message for this approver's audit row.
                            ApprovalProcessAuditTrail(app, false, IsQuickApproval,true, out message);

                            // One audit row is written per listed approver, naming both the acting
                            // user and the target approver.
                            using (var auditTrail = new OrderAuditTrail(Id, actingUser.Id, app.UserId, actingUser.FullName, app.UserFullName, comment, eventType, message))
                            {
                                auditTrail.Save();
                            }
                        }

                        context.Transaction.Commit();
                        // Success is returned only after the status update, every approval row and
                        // every audit row have been committed.
                        return ForwardValidationResult.Success;
                    }
                    catch (Exception ex)
                    {
                        context.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "Forward_Error_Message"));
                        StaticProxy.Logger.Log(ex);
                        return ForwardValidationResult.Error;
                    }

                }
            }
        }

                                       

        

        /// <summary>
        /// Sends a request about the order to the specified user
        /// </summary>
        /// <param name="validationMessages"></param>
        /// <param name="comment"></param>
        /// <param name="sendTo"></param>
        /// <returns></returns> 
        public bool SendRequest(out List<string> validationMessages, string comment,User sendTo)
        {
            // The out list is created first, so it is non-null on both return paths.
            validationMessages = new List<string>();

         
            // No existence or status check is made, and the order itself is not modified; only one
            // audit row is written.
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // If the current user or sendTo is null, the property access throws, the catch
                    // rolls back, and false is returned.
                    User actingUser = (User)User.CurrentUser;
                    
                    using (var auditTrail = new OrderAuditTrail(Id,
                                                                actingUser.Id,
                                                                sendTo.Id,
                                                                actingUser.FullName,
                                                                sendTo.FullName,
                                                                comment,
                                                                OrderAuditTrail.OrderEvent.IncreaseDepartmentBudget,
                                                               String.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_SendRequest_Message"), ((User)User.CurrentUser).FullName)))
                    {
                        auditTrail.Save();
                    }
                    context.Transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    // Rollback leaves no audit row; the caller gets false with one localized error
                    // message.
                    context.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "SendRequest_Error_Message"));
                    StaticProxy.Logger.Log(ex);
                    return false;
                }
            }
        }
    }
}
