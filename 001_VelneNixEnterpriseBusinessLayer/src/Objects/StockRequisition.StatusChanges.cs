/*
 * Moves a stock requisition between statuses. It rejects or cancels a requisition while it is
 * still in approval, closes and reopens it, cancels it after approval, and records that it was
 * emailed or printed. Most transitions check that the row exists and that the current Status
 * allows the change. They then update the row and write a StockRequisitionAuditTrail entry inside
 * one transaction from DatabaseAccessContext.CreateTransactionContext, and on an exception they
 * roll back, log and report failure. The approval-stage methods also handle pending changes: when
 * EditParentId is set, they clear the parent's EditPendingChangeId and record the audit entry
 * against the parent.
 */
namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VelneNix.Shared.BusinessLayer;
    using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
    using VelneNix.Shared.BusinessLayer.DAL;
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using VelneNix.Shared.BusinessLayer.Interfaces;
    using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
    using Shared;
    using static VelneNix.Enterprise.BusinessLayer.Shared.ControlTag;

    /// <summary>
    ///     Represents the <see cref="StockRequisition"/> table.
    /// </summary>
    public partial class StockRequisition : ShAuditBase, ISinglePrimaryKeyEntity, Interfaces.IApprovable, IAttributeContainer
    {
        /// <summary>
        ///     Rejects this instance.
        /// </summary>
        /// <param name="validationMessages">The validation message if the method was not successful.</param>
        /// <param name="comment">The comments.</param>
        /// <returns>
        ///     The result of the rejection.
        /// </returns>
        public virtual ApproveValidationResult Reject(
            out List<string> validationMessages,
            string comment)
        {
            // The list is created before any return, so callers always get a non-null list, and it
            // stays empty when the result is Success.
            validationMessages = new List<string>();

            // A requisition with no stored row cannot be rejected, and nothing is written in that
            // case.
            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));

                return ApproveValidationResult.Error;
            }

            // The current user is cast to User because its Id and FullName are needed for the
            // approval row and the audit text below.
            var user = (User)User.CurrentUser;

            // Only the two in-approval statuses, Forwarded and StockRequisition, can be rejected;
            // any other status returns StatusNotCorrect before anything is changed.
            if (Status != StockRequisitionStatus.Forwarded && Status != StockRequisitionStatus.StockRequisition)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "RejectStockRequisition_StatusNotCorrect_Message"));

                return ApproveValidationResult.StatusNotCorrect;
            }

            // When no step is assigned yet, the first step is found by passing null and 0m to
            // GetNextApprovalRuleStep, and it is stored on the instance so the approval row and
            // the archiving below use it.
            if (CurrentApprovalRuleStep == null)
            {
                CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep, 0m);

                if (CurrentApprovalRuleStep == null)
                {
                    // With no applicable approval rule there is no step to record a rejection
                    // against, so the call ends with Error.
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NoApprovalRule_DisplayName"));

                    return ApproveValidationResult.Error;
                }
            }

            // Check whether the user has already approved this stock requisition
            Approvals.Load();

            // A user who has already approved may not reject; only the first of this user's
            // approval rows is checked, so a user with several rows is judged by whichever
            // FirstOrDefault returns.
            if (Approvals != null && Approvals.Count(x => x.UserId == user.Id) > 0)
            {
                var approval = Approvals.Where(x => x.UserId == user.Id).FirstOrDefault();

                if (approval.Status == StockRequisitionApproval.ApprovalStatus.Approved)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "RejectStockRequisition_AllreadyApproved_Message"));

                    return ApproveValidationResult.AlreadyApproved;
                }
            }
            // Check if this is a pending change
            var oldRequisition = new StockRequisition(EditParentId ?? Id);
            // The row at EditParentId, or at this Id when there is no parent, must still load;
            // otherwise the call ends with Error before any write.
            if (!oldRequisition.Load())
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));

                return ApproveValidationResult.Error;
            }

            oldRequisition.RequisitionItems.Load();
            RequisitionItems.Load();

            // Every write from here to the commit shares one transaction, so a failure in any of
            // them undoes them all.
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // CurrentStatus keeps the status the requisition had before rejection, which
                    // is either Forwarded or StockRequisition.
                    CurrentStatus = Status;
                    Status = StockRequisitionStatus.RejectedStockRequisition;
                    SetRejectedBy(user);
                    // Update stores the new status and the rejecter set by SetRejectedBy.
                    Update();

                    // A rejected pending change must no longer be linked from its parent, so the
                    // parent's EditPendingChangeId is cleared; if the parent fails to load, this
                    // step is skipped without an error.
                    if (EditParentId.HasValue)
                    {
                        var parentRequisition = new StockRequisition(EditParentId.Value);
                        if (parentRequisition.Load())
                        {
                            parentRequisition.EditPendingChangeId = null;
                            parentRequisition.Update();
                        }
                    }

                    StockRequisitionApproval rejection;

                    if (CurrentApprovalRuleStep == null)
                    {
                        var ruleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep, 0m);

                        rejection = new StockRequisitionApproval
                        {
                            StockRequisitionId = Id,
                            ApplicationId = 2,
                            Status = StockRequisitionApproval.ApprovalStatus.Rejected,
                            ApprovalRuleStepId = ruleStep.Id,
                            UserId = User.CurrentUser.Id,
                            ApprovalType = ruleStep.StepType
                        };
                        rejection.Save();
                    }
                    else
                    {
                        // The user's existing row for the current step is reused when there is
                        // one, so a rejection changes that row instead of adding a second row for
                        // the same user and step.
                        rejection = Approvals
                            .Where(x => x.UserId == User.CurrentUser.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id)
                            .FirstOrDefault();

                        if (rejection != null)
                        {
                            // A row that is not marked as existing is loaded first, so that Update
                            // works on the stored record.
                            if (!rejection.Exists)
                            {
                                rejection.Load();
                            }

                            rejection.Status = StockRequisitionApproval.ApprovalStatus.Rejected;
                            rejection.Update();
                        }
                        else
                        {
                            // When the user has no row for this step, a new Rejected row is
                            // created with the step's Id and StepType.
                            rejection = new StockRequisitionApproval
                            {
                                StockRequisitionId = Id,
                                ApplicationId = 2,
                                Status = StockRequisitionApproval.ApprovalStatus.Rejected,
                                ApprovalRuleStepId = CurrentApprovalRuleStep.Id,
                                UserId = User.CurrentUser.Id,
                                ApprovalType = CurrentApprovalRuleStep.StepType
                            };
                            rejection.Save();
                        }
                    }

                    // Audit entries for a pending change go to the parent, so an edit whose
                    // EditParentId is 40 is logged under requisition 40 with the
                    // PendingChangesRejected event.
                    var auditRequisitionId = EditParentId ?? Id;
                    var auditEvent = EditParentId.HasValue
                        ? StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesRejected
                        : StockRequisitionAuditTrail.StockRequisitionEvent.Rejected;
                    string auditMessage;

                    // When the rejection row carries an AsProxyOf value, the message format takes
                    // AsProxyOfFullName as a second argument after the user's name.
                    if (!rejection.AsProxyOf.HasValue)
                    {
                        auditMessage = EditParentId.HasValue
                            ? string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_PendingChangeRejected_Message"), user.FullName)
                            : string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_Rejected_Message"), user.FullName);
                    }
                    else
                    {
                        auditMessage = EditParentId.HasValue
                            ? string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_PendingChangeRejectedAsProxyOf_Message"), user.FullName, rejection.AsProxyOfFullName)
                            : string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_RejectedAsProxyOf_Message"), user.FullName, rejection.AsProxyOfFullName);
                    }

                    // The audit trail object is disposed once it has been saved.
                    using (var auditTrail = new StockRequisitionAuditTrail(auditRequisitionId, user.Id, user.FullName, comment, auditEvent, auditMessage))
                    {
                        auditTrail.Save();
                    }

                    // Archive the approvals still forwarded to other users on this step
                    var otherApprovals = Approvals
                        .Where(x => x.UserId != User.CurrentUser.Id
                                    && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id
                                    && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded)
                        .ToList();

                    foreach (var otherApproval in otherApprovals)
                    {
                        otherApproval.Status = StockRequisitionApproval.ApprovalStatus.Archived;
                        otherApproval.Update();
                    }

                    // The commit comes only after the requisition, the parent, the approval rows
                    // and the audit entry have all been written.
                    context.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    // After the rollback the instance still holds the in-memory values set above,
                    // such as Status and CurrentStatus, and the caller receives Error together
                    // with a generic message.
                    context.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Reject_Error_Message"));
                    StaticProxy.Logger.Log(ex);

                    return ApproveValidationResult.Error;
                }
            }

            return ApproveValidationResult.Success;
        }

        /// <summary>
        ///     Determines whether this stock requisition has items with the given control tag.
        /// </summary>
        /// <param name="itemControlTag">The item control tag.</param>
        /// <returns><c>true</c> if any item has the control tag; otherwise, <c>false</c>.</returns>
        public bool HasItemsWithControlTag(TagType itemControlTag)
        {
            // When the RequisitionItems collection holds any items, their non-null ItemIds are
            // joined with commas, so items with ItemId 5, null and 9 give "5,9", and supplier
            // items are then filtered by that list and the tag.
            if (RequisitionItems.Any())
            {
                var itemIds = string.Join(",", RequisitionItems.Where(x => x.ItemId.HasValue).Select(x => x.ItemId.Value.ToString()));

                var supplierItems = new SupplierItemCollection(SupplierItemCollection.Filter.ByItemListAndControlTag, new object[] { itemIds, itemControlTag });
                supplierItems.Load();

                return supplierItems.Count > 0;
            }

            // With no items in the collection, the check queries requisition items by this Id and
            // the tag instead; either way the result is true only when at least one row matches.
            var requisitionItems = new StockRequisitionItemCollection(StockRequisitionItemCollection.Filter.ByRequisitionAndControlTag, new object[] { Id, itemControlTag });
            requisitionItems.Load();

            return requisitionItems.Count > 0;
        }

        /// <summary>
        ///     Closes this instance.
        /// </summary>
        /// <param name="comment">The comment.</param>
        /// <returns><c>true</c> if the stock requisition was closed; otherwise, <c>false</c>.</returns>
        public virtual bool Close(string comment)
        {
            var user = (User)User.CurrentUser;

            // Close returns false without any write when the row does not exist.
            if (!Exists)
            {
                return false;
            }

            // The items are loaded before the switch, which compares TotalQuantityOrdered with
            // TotalQuantityReceived.
            RequisitionItems.Load();

            // Only Partial, Sent and Unsent can be closed. For example, 10 ordered against 7
            // received gives ClosedIncomplete, while 10 against 10, or 10 against 12, gives
            // Closed.
            switch (Status)
            {
                case StockRequisitionStatus.Partial:
                case StockRequisitionStatus.Sent:
                case StockRequisitionStatus.Unsent:
                    Status = TotalQuantityOrdered > TotalQuantityReceived
                        ? StockRequisitionStatus.ClosedIncomplete
                        : StockRequisitionStatus.Closed;
                    break;

                default:
                    // Any other status returns false, and no audit entry is written.
                    return false;
            }

            // Status has already been changed in memory, so if the transaction fails the instance
            // keeps the closed status even though the row is rolled back.
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    Update();

                    // The message key follows the new status and is read from the
                    // StockRoomGoodsReceived resource group, not from StockRequisition.
                    var auditMessage = string.Format(
                        StaticProxy.Local.GetString("StockRoomGoodsReceived", Status == StockRequisitionStatus.ClosedIncomplete ? "AuditTrail_ClosedIncomplete_Message" : "AuditTrail_ClosedComplete_Message"),
                        user.FullName);

                    // The audit event matches the status chosen above, so the event and the
                    // message always agree.
                    var auditEvent = Status == StockRequisitionStatus.Closed
                        ? StockRequisitionAuditTrail.StockRequisitionEvent.Closed
                        : StockRequisitionAuditTrail.StockRequisitionEvent.ClosedIncomplete;

                    using (var auditTrail = new StockRequisitionAuditTrail(Id, user.Id, user.FullName, comment, auditEvent, auditMessage))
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
        ///     Re-opens this instance.
        /// </summary>
        /// <param name="comments">The comments.</param>
        /// <returns><c>true</c> if the stock requisition was re-opened; otherwise, <c>false</c>.</returns>
        public virtual bool Reopen(string comments)
        {
            var user = (User)User.CurrentUser;

            if (!Exists)
            {
                return false;
            }

            // Only Closed and ClosedIncomplete can be reopened; any other status returns false
            // with no write.
            switch (Status)
            {
                case StockRequisitionStatus.Closed:
                case StockRequisitionStatus.ClosedIncomplete:
                    // Goods are still outstanding when ordered is more than received, for example
                    // 10 against 7, so the status becomes Unsent. When everything has been
                    // received, the status becomes Sent if the requisition was emailed before and
                    // Partial otherwise.
                    Status = TotalQuantityOrdered > TotalQuantityReceived
                        ? StockRequisitionStatus.Unsent
                        : AlreadyEmailed
                            ? StockRequisitionStatus.Sent
                            : StockRequisitionStatus.Partial;
                    break;

                default:
                    return false;
            }

            // The new status and its audit entry are written in one transaction, so a failure
            // leaves neither of them stored.
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    Update();

                    // Like Close, the reopen message comes from the StockRoomGoodsReceived
                    // resource group.
                    var auditMessage = string.Format(StaticProxy.Local.GetString("StockRoomGoodsReceived", "AuditTrail_RequisitionReopened_Message"), user.FullName);

                    using (var auditTrail = new StockRequisitionAuditTrail(Id, user.Id, user.FullName, comments, StockRequisitionAuditTrail.StockRequisitionEvent.Reopened, auditMessage))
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
        ///     Cancels this instance.
        /// </summary>
        /// <param name="reasonForCancelling">The reason for cancelling.</param>
        /// <param name="validationMessages">The validation messages if the method was not successful.</param>
        /// <returns><c>true</c> if the stock requisition was cancelled; otherwise, <c>false</c>.</returns>
        public virtual bool Cancel(string reasonForCancelling, out List<string> validationMessages)
        {
            var user = (User)User.CurrentUser;
            // The list is created before any return, and every failure below adds exactly one
            // message to it before returning false.
            validationMessages = new List<string>();

            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));

                return false;
            }

            // The permission check runs before the status check, so a user without rights sees the
            // permission message whatever the status is.
            if (!CanCancel())
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "CancelStockRequisition_InsufficientPermissions_Message"));

                return false;
            }

            // This overload cancels only requisitions that are past approval, in Unsent, Partial
            // or Sent.
            if (Status != StockRequisitionStatus.Unsent && Status != StockRequisitionStatus.Partial && Status != StockRequisitionStatus.Sent)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "CancelStockRequisition_StockRequisitionCanNotBeCancelled_Message"));

                return false;
            }

            // Any received quantity above zero blocks cancelling; even 0.5 received stops it.
            if (TotalQuantityReceived > decimal.Zero)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "CancelStockRequisition_GoodsAlreadyReceived_Message"));

                return false;
            }

            // These fields are set in memory before the transaction opens, so CancelChangeStatus
            // and Update see the cancelled state.
            Status = StockRequisitionStatus.Cancelled;
            StockQueueStatus = QueueStatus.Pending;
            SetCancelledBy(user);

            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // CancelChangeStatus runs inside the same transaction and before Update, so
                    // its writes are undone together with the rest if a later step fails.
                    CancelChangeStatus();
                    Update();

                    var auditMessage = string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_CancelStockRequisition_Message"), user.FullName);

                    using (var auditTrail = new StockRequisitionAuditTrail(Id, user.Id, user.FullName, reasonForCancelling, StockRequisitionAuditTrail.StockRequisitionEvent.Cancelled, auditMessage))
                    {
                        auditTrail.Save();
                    }

                    // PostCancelEnqueue may add its own messages through the ref list; when it
                    // returns false, the status change and the audit entry are rolled back, and
                    // Save_Error_Message is added after any messages it supplied.
                    if (!PostCancelEnqueue(ref validationMessages))
                    {
                        context.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));

                        return false;
                    }

                    // The commit is reached only after the enqueue step has succeeded.
                    context.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    context.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Cancel_Error_Message"));
                    StaticProxy.Logger.Log(ex);

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        ///     Cancels this instance while it is in the approval process.
        /// </summary>
        /// <param name="validationMessages">The validation messages if the method was not successful.</param>
        /// <param name="reasonForCancelling">The reason for cancelling.</param>
        /// <returns>
        ///     The result of the cancellation.
        /// </returns>
        public virtual ApproveValidationResult Cancel(
            out List<string> validationMessages,
            string reasonForCancelling)
        {
            // The list is always non-null, and it stays empty when the result is Success.
            validationMessages = new List<string>();

            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));

                return ApproveValidationResult.Error;
            }

            var user = (User)User.CurrentUser;

            // As with Reject, only the in-approval statuses Forwarded and StockRequisition can be
            // cancelled by this overload.
            if (Status != StockRequisitionStatus.Forwarded && Status != StockRequisitionStatus.StockRequisition)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "CancelStockRequisition_StatusNotCorrect_Message"));

                return ApproveValidationResult.StatusNotCorrect;
            }

            // A failed CanCancel is reported here as HasNoApprovalRights, while the other Cancel
            // overload reports it as insufficient permissions.
            if (!CanCancel())
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "CancelStockRequisition_NoApprovalRights_Message"));

                return ApproveValidationResult.HasNoApprovalRights;
            }

            // Check whether the user has already approved this stock requisition
            Approvals.Load();

            // The already-approved check matches the one in Reject and reuses Reject's message
            // key.
            if (Approvals != null && Approvals.Count(x => x.UserId == user.Id) > 0)
            {
                var approval = Approvals.Where(x => x.UserId == user.Id).FirstOrDefault();

                if (approval.Status == StockRequisitionApproval.ApprovalStatus.Approved)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "RejectStockRequisition_AllreadyApproved_Message"));

                    return ApproveValidationResult.AlreadyApproved;
                }
            }

            // Check if this is a pending change
            var oldRequisition = new StockRequisition(EditStatus != StockRequisitionEditStatus.Pending ? Id : EditParentId.Value);
            // The parent row is loaded when EditStatus is Pending and this row otherwise; when
            // that row cannot be loaded, the call ends with Error before any write.
            if (!oldRequisition.Load())
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));

                return ApproveValidationResult.Error;
            }

            oldRequisition.RequisitionItems.Load();
            RequisitionItems.Load();

            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Unlike Reject, this path does not save CurrentStatus and writes no approval
                    // row; it only sets the status and the canceller.
                    Status = StockRequisitionStatus.Cancelled;
                    SetCancelledBy(user);
                    Update();

                    // A cancelled pending change is unlinked from its parent in the same way as a
                    // rejected one.
                    if (EditParentId.HasValue)
                    {
                        var parentRequisition = new StockRequisition(EditParentId.Value);
                        if (parentRequisition.Load())
                        {
                            parentRequisition.EditPendingChangeId = null;
                            parentRequisition.Update();
                        }
                    }

                    // The audit entry is recorded under the parent for a pending change, with the
                    // PendingChangesCancelled event, and under this requisition otherwise.
                    var auditRequisitionId = EditParentId ?? Id;
                    var auditEvent = EditParentId.HasValue
                        ? StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesCancelled
                        : StockRequisitionAuditTrail.StockRequisitionEvent.Cancelled;
                    var auditMessage = EditParentId.HasValue
                        ? string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_PendingChangeCancelled_Message"), user.FullName)
                        : string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_Cancelled_Message"), user.FullName);

                    using (var auditTrail = new StockRequisitionAuditTrail(auditRequisitionId, user.Id, user.FullName, reasonForCancelling, auditEvent, auditMessage))
                    {
                        auditTrail.Save();
                    }

                    // The commit covers this row, the parent's cleared link and the audit entry
                    // together.
                    context.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    context.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Cancel_Error_Message"));
                    StaticProxy.Logger.Log(ex);

                    return ApproveValidationResult.Error;
                }
            }

            return ApproveValidationResult.Success;
        }

        /// <summary>
        ///     Records that this stock requisition has been emailed.
        /// </summary>
        /// <param name="emails">The email addresses.</param>
        /// <param name="validationMessages">The validation messages if the method was not successful.</param>
        /// <returns><c>true</c> if the email was recorded; otherwise, <c>false</c>.</returns>
        public virtual bool Email(List<string> emails, out List<string> validationMessages)
        {
            var user = (User)User.CurrentUser;
            validationMessages = new List<string>();

            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));

                return false;
            }

            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Email changes no field itself; Update stores whatever in-memory state the
                    // instance already holds before the audit entry is written.
                    Update();

                    // The recipients are joined with semicolons into one argument, so a list of
                    // two entries becomes one string with a semicolon between them; a null list
                    // makes string.Join throw ArgumentNullException, which the catch below turns
                    // into false.
                    var auditMessage = string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_StockRequisitionEmailed_Message"), string.Join(";", emails), user.FullName);

                    // An emailed event carries an empty comment.
                    using (var auditTrail = new StockRequisitionAuditTrail(Id, user.Id, user.FullName, string.Empty, StockRequisitionAuditTrail.StockRequisitionEvent.Emailed, auditMessage))
                    {
                        auditTrail.Save();
                    }

                    context.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    // Unlike the validation failures above, an exception here adds no message, so
                    // the caller gets false with an empty list.
                    context.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        ///     Records that this stock requisition has been printed and optionally sets it to sent.
        /// </summary>
        /// <param name="changeStatus">if set to <c>true</c> an unsent stock requisition is set to sent.</param>
        /// <returns><c>true</c> if successful; otherwise, <c>false</c>.</returns>
        public virtual bool SetToSent(bool changeStatus)
        {
            // SetToSent does not check Exists; the Printed audit entry is written and committed
            // first, in its own transaction.
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    var user = (User)User.CurrentUser;

                    var auditMessage = string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_Printed_Message"), user.FullName);

                    using (var auditTrail = new StockRequisitionAuditTrail(Id, user.Id, user.FullName, string.Empty, StockRequisitionAuditTrail.StockRequisitionEvent.Printed, auditMessage))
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

            // The status change happens after the commit and outside the transaction, so a failed
            // Update returns false while the Printed entry stays stored; when the status is not
            // Unsent or changeStatus is false, the result is true.
            if (Status == StockRequisitionStatus.Unsent && changeStatus)
            {
                Status = StockRequisitionStatus.Sent;

                return Update();
            }

            return true;
        }
    }
}
