/*
 * Adds supplier actions, approval audit text and permission checks to the purchase request order
 * entity. The two supplier methods each open their own transaction and may write records
 * attributed to the user with id 1. On any exception they roll back, log and return false.
 * ApprovalProcessAuditTrail builds localized approval or forward text from the current approval
 * rule step and returns it through an out parameter; it saves a header audit entry only when no
 * approvals exist yet. The Can* methods combine User.CurrentUser with the order's requester,
 * department, status and approval step. The file upload handler keeps the order's audit trail and
 * Document rows in step with uploaded files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using NodaTime;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.StorageManagers.EventArguments;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.DAL.ObjectExtensions;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public partial class PurchaseRequestOrder : ShAuditBase, ISinglePrimaryKeyEntity, IAttributeContainer, IApprovable, IGuidIdentifiable
    {
        // add supplier comment for the order creator and record it in the audit trail
        public bool SupplierSendComment(EmailAuditTrail emailAuditTrail, string comment, string supplierName, ref Comment commentReference)
        {
            // Everything the method writes shares this transaction, so the comment and the audit
            // entry are committed together, or both are rolled back on any exception; the caller
            // only sees the bool result.
            using (var transaction = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    var user = (User)User.CurrentUser;

                    // The write happens when nobody is logged in or the current user is not a
                    // support user; for a support user the block is skipped, yet the empty
                    // transaction still commits and the method returns true.
                    if (user == null || (user != null && !user.IsSupportUser))
                    {
                        // The comment and the audit entry are attributed to the user with id 1
                        // rather than to the current user; Load fills in the FullName used for the
                        // audit entry below.
                        var currentUser = new User(1);
                        currentUser.Load();

                        // The user who created the email audit trail is loaded so it can be set as
                        // the only subscriber of the new comment.
                        var orderCreator = new User(emailAuditTrail.CreatedById);
                        orderCreator.Load();

                        var newComment = new Comment();
                        newComment.CommentDate = DateTime.UtcNow;
                        newComment.UserId = currentUser.Id;
                        newComment.SentTo = emailAuditTrail.To;
                        newComment.EntityType = (int)Base.EntityType.PurchaseOrder;
                        newComment.EntityId = Id;
                        // The confirmed delivery date is appended on its own line only when it is
                        // set, using the configured table date format. Example: comment "OK",
                        // supplier "S1" and no date give "Supplier comment: OK", a newline, then
                        // "Name: S1".
                        var confirmedDeliveryDate = ConfirmedDeliveryDate.HasValue ? Environment.NewLine + "Confirmed Delivery Date: " + ConfirmedDeliveryDate.Value.ToString(ShConfigurationManager.Instance.Formatting.TableDateFormat) : "";
                        newComment.Value = "Supplier comment: " + comment +
                                           Environment.NewLine + "Name: " + supplierName + confirmedDeliveryDate;
                        newComment.EventMessage = StaticProxy.Local.GetString("Shared", "AuditTrail_SupplierAddedComment_Message");
                        newComment.ToSubscribers = new UserCollection() { orderCreator };
                        
                        // Create fills this list through its out parameter; a null or empty list
                        // counts as success.
                        var error = new List<string>();
                        // Errors returned by Create are raised as an exception, so the catch block
                        // rolls back the transaction and the method returns false.
                        newComment.Create(out error, false);
                        if (error != null && error.Any())
                        {
                            throw new InvalidOperationException(string.Join(Environment.NewLine, error));
                        }
                        // The ref parameter is assigned only after Create succeeds, so on failure
                        // the caller's reference keeps the value it was passed with.
                        commentReference = newComment;

                        var versionMessage = string.Empty;

                        // Revisions is reloaded so the check sees the order's current revisions; a
                        // version suffix built from EditRevisionNumber is prepared when any
                        // revision with a different id exists.
                        Revisions.Load();

                        if (Revisions != null && Revisions.Count(x => x.Id != Id) > 0)
                        {
                            versionMessage = string.Format(" ({0} {1})", StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_Version_Text"), EditRevisionNumber);
                        }

                        var orderEvent = OrderAuditTrail.OrderEvent.NotificationSent;

                        // A null comment is stored as an empty string. The entry's event is
                        // NotificationSent and its message is the same localized text as the
                        // comment's EventMessage.
                        var purchaseOrderAuditTrail = new OrderAuditTrail(this.Id, currentUser.Id, currentUser.FullName, comment ?? String.Empty, orderEvent, newComment.EventMessage);
                       ExOrderAuditTrail.CreateOrderAuditTrail(purchaseOrderAuditTrail);
                    }

                    transaction.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    // Every failure ends here, including the InvalidOperationException raised from
                    // Create errors. The exception is logged and not rethrown, so callers must
                    // check the returned bool.
                    transaction.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);

                    return false;
                }

                return true;
            }
        }
        
        // record in the audit trail that the supplier has downloaded the order PDF
        public bool SupplierHasDownloadedOrderPDF(Guid emailGuid)
        {
            // Uses the same transaction, support-user gate and failure handling as
            // SupplierSendComment, but writes only an OrderAuditTrail row.
            using (var transaction = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    var user = (User)User.CurrentUser;

                    if (user == null || (user != null && !user.IsSupportUser))
                    {
                        var currentUser = new User(1);
                        currentUser.Load();

                        // The email audit trail is searched by the email guid for purchase-order
                        // entities; the two null entries fill the other positions of the filter's
                        // parameter array.
                        var emailAuditTrails = new EmailAuditTrailCollection(EmailAuditTrailCollection.Filter.BySearchParameters,
                            new object[] { null, EntityType.PurchaseOrder, null, emailGuid.ToString() });

                        // The entry is written only when exactly one email audit trail matches.
                        // With no match or several matches nothing is recorded, the transaction
                        // still commits and true is returned.
                        if (emailAuditTrails.Load() && emailAuditTrails.Count == 1)
                        {
                            var emailAuditTrail = emailAuditTrails[0];

                            var versionMessage = string.Empty;

                            Revisions.Load();

                            // When other revisions exist, the suffix is " (X n)", where X is the
                            // localized version text and n is EditRevisionNumber. Example:
                            // revision 2 gives " (X 2)". Otherwise the suffix stays empty.
                            if (Revisions != null && Revisions.Count(x => x.Id != Id) > 0)
                            {
                                versionMessage = string.Format(" ({0} {1})", StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_Version_Text"), EditRevisionNumber);
                            }

                            // The message placeholders receive, in order, the order number, the
                            // version suffix, the email recipient and the name of the user who
                            // created the email audit trail.
                            var purchaseOrderAuditTrail = new OrderAuditTrail(Id, currentUser.Id, currentUser.FullName,
                                string.Empty, OrderAuditTrail.OrderEvent.SupplierDownloadedPDF,
                                string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_SupplierDownloadedOrderPDF_Message"), 
                                this.orderNumber, versionMessage, emailAuditTrail.To, emailAuditTrail.CreatedByName));
                            ExOrderAuditTrail.CreateOrderAuditTrail(purchaseOrderAuditTrail);
                        }
                    }

                    transaction.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);

                    return false;
                }

                return true;
            }
        }

        private void CheckAndUpdateTotal()
        {
            // Item totals are summed, formatted with the configured decimal format and parsed
            // back, which rounds the sum to that format's precision. Example with format "0.00":
            // items 10.123 and 2.1 sum to 12.223, which formats as "12.22" and parses back to
            // 12.22. Both calls use the current culture. No items give 0.
            decimal total = decimal.Parse(OrderItems.Select(item => item.Total).Sum().ToString(ShConfigurationManager.Instance.Formatting.DecimalFormat));

            // OrderTotal is assigned only when the rounded sum differs from the stored value.
            if (!total.Equals(OrderTotal))
            {
                OrderTotal = total;
            }
        }
        
        private void ApprovalProcessAuditTrail(PurchaseOrderApproval approval, bool isFinalApproval, bool isQuickApproval, bool isForward, out string message)
        {
            // The current user is the actor named in every message and header entry. In forward
            // and proxy wording, approval.UserFullName names the other party.
            var currentUser = (User)User.CurrentUser;
            var approvals = new PurchaseOrderApprovalCollection(PurchaseOrderApprovalCollection.Filter.ByPurchaseOrder, new object[] { Id });
            var currentApproveStepNumber = 0;

            // The step number counts approvals on the current rule step that are no longer
            // Pending. A forward counts the in-memory Approvals. An approval reloads the approvals
            // by order id, and the count stays 0 if that load returns false.
            if (isForward)
                currentApproveStepNumber = Approvals.Where(x => x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id && x.Status != PurchaseOrderApproval.ApprovalStatus.Pending).Count();
            else
            {
                if (approvals.Load())
                    currentApproveStepNumber = approvals.Where(x => x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id && x.Status != PurchaseOrderApproval.ApprovalStatus.Pending).Count();
            }

            // This count of the in-memory Approvals decides below whether the header audit entry
            // is saved.
            var totalNumberOfAprrovals = Approvals.Count;
            // A forward always adds one. An approval adds one only when the count is 0. Example: 2
            // non-pending approvals give step 3 for a forward and step 2 for an approval, while 0
            // give step 1 in both cases.
            currentApproveStepNumber = (isForward || currentApproveStepNumber == 0) ? currentApproveStepNumber + 1 : currentApproveStepNumber;
            // An order with an EditParentId is a pending-changes instance. This switches the
            // wording and the audit event types to their pending-changes variants.
            var isEditInstance = this.EditParentId.HasValue;

            // Prepare message header messages
            var messageHeader = string.Format(PcApplicationSettings.Instance.ApplicationSettings.SelectedApprovalType == ApplicationSettings.ApprovalType.Advanced ?
                StaticProxy.Local.GetString("Shared", "AuditTrail_MessageHeader_AdvancedApproval") : StaticProxy.Local.GetString("Shared", "AuditTrail_MessageHeader_StandardApproval"),
                string.IsNullOrEmpty(CurrentApprovalRuleStep.ApprovalRule.DepartmentName) ? "All" : CurrentApprovalRuleStep.DepartmentName,
                CurrentApprovalRuleStep.ApprovalRule.Threshold.ConvertToFormatedNumberAtViewPage(""),
                CurrentApprovalRuleStep.ApprovalRule.ProcessType.ToLocalizedString(),
                CurrentApprovalRuleStep.ApprovalRule.NumberOfSteps,
                CurrentApprovalRuleStep.ApprovalRule.NumberOfRequiredApprovers);

            // The header above picks the Advanced or Standard template from the application's
            // approval type. It fills in the department ("All" when the rule's department name is
            // empty), the threshold, process type, number of steps and required approvers from the
            // current step's approval rule.
            var auditTrail = string.Empty;
            var messageSubBody1 = string.Empty;
            // The first body part, assigned next, names steps through the localized
            // "OrderNumber_{n}_DisplayName" entries, for both the computed step number and the
            // rule step's StepNumber. The final-approval text is inserted only when
            // isFinalApproval is true.
            var messageSubBody2 = string.Empty;

            // Prepare default message
            messageSubBody1 = string.Format(PcApplicationSettings.Instance.ApplicationSettings.SelectedApprovalType == ApplicationSettings.ApprovalType.Advanced ?
                StaticProxy.Local.GetString("Shared", "AuditTrail_MessageSubBody1_AdvancedApproval") : StaticProxy.Local.GetString("Shared", "AuditTrail_MessageSubBody1_StandardApproval"),
                StaticProxy.Local.GetString("Admin", string.Format("OrderNumber_{0}_DisplayName", currentApproveStepNumber)),
                isFinalApproval ? StaticProxy.Local.GetString("Shared", "AuditTrail_FinalApprove_Display") : string.Empty,
                StaticProxy.Local.GetString("Admin", string.Format("OrderNumber_{0}_DisplayName", this.CurrentApprovalRuleStep.StepNumber)));

            // The second body part is chosen in layers. Forward or approval wording comes first;
            // proxy wording replaces it when the approval has AsProxyOf set; quick-approve wording
            // replaces that again for a quick approval that is not a forward. The last matching
            // case wins.
            if (isForward)
            {
                //Prepare message for forward
                messageSubBody2 = string.Format(PcApplicationSettings.Instance.ApplicationSettings.SelectedApprovalType == ApplicationSettings.ApprovalType.Advanced ?
                StaticProxy.Local.GetString("Shared", "AuditTrail_MessageSubBody2Forwarded_AdvancedApproval") : StaticProxy.Local.GetString("Shared", "AuditTrail_MessageSubBody2Forwarded_StandardApproval"),
                isEditInstance ? StaticProxy.Local.GetString("Shared", "AuditTrail_PendingChanges_Display") : StaticProxy.Local.GetString("Shared", "AuditTrail_Requisition_Display"),
                this.IsAutomaticForward ? StaticProxy.Local.GetString("Admin", string.Format("ApprovalRule_ApprovalProcessType_{0}CustomName", ApprovalRule.ApprovalProcessType.Automatic.ToString())) : StaticProxy.Local.GetString("Admin", string.Format("ApprovalRule_ApprovalProcessType_{0}CustomName", ApprovalRule.ApprovalProcessType.Manual.ToString())),
                currentUser.FullName, approval.UserFullName);
            }
            else
            {
                //Prepare message for approval
                messageSubBody2 = string.Format(StaticProxy.Local.GetString("Shared", "AuditTrail_MessageSubBody2Approved_DisplayText"), isEditInstance ? StaticProxy.Local.GetString("Shared", "AuditTrail_PendingChanges_Display") : StaticProxy.Local.GetString("Shared", "AuditTrail_Requisition_Display"), currentUser.FullName);
            }

            // Proxy wording leaves the process-type slot empty under the Standard approval type.
            // Under Advanced it names Automatic or Manual according to IsAutomaticForward.
            if (approval.AsProxyOf != null)
            {
                messageSubBody2 = string.Format(isForward ? StaticProxy.Local.GetString("Shared", "AuditTrail_MessageSubBody2ForwardedProxy_DisplayText") : StaticProxy.Local.GetString("Shared", "AuditTrail_MessageSubBody2ApprovedProxy_DisplayText"),
                isEditInstance ? StaticProxy.Local.GetString("Shared", "AuditTrail_PendingChanges_Display") : StaticProxy.Local.GetString("Shared", "AuditTrail_Requisition_Display"),
                PcApplicationSettings.Instance.ApplicationSettings.SelectedApprovalType != ApplicationSettings.ApprovalType.Advanced ? string.Empty :
                this.IsAutomaticForward ? StaticProxy.Local.GetString("Admin", string.Format("ApprovalRule_ApprovalProcessType_{0}CustomName", ApprovalRule.ApprovalProcessType.Automatic.ToString())) : StaticProxy.Local.GetString("Admin", string.Format("ApprovalRule_ApprovalProcessType_{0}CustomName", ApprovalRule.ApprovalProcessType.Manual.ToString())),
                currentUser.FullName, approval.UserFullName, approval.AsProxyOfFullName);
            }

            // Quick approval overrides the earlier choices and uses its proxy variant when
            // AsProxyOf is set; forwards never reach this branch.
            if (isQuickApproval && !isForward)
            {
                messageSubBody2 = string.Format(approval.AsProxyOf != null ? StaticProxy.Local.GetString("Shared", "AuditTrail_MessageSubBody2QuickApproveProxy_DisplayText") : StaticProxy.Local.GetString("Shared", "AuditTrail_MessageSubBody2QuickApprove_DisplayText"),
                isEditInstance ? StaticProxy.Local.GetString("Shared", "AuditTrail_PendingChanges_Display") : StaticProxy.Local.GetString("Shared", "AuditTrail_Requisition_Display"),
                currentUser.FullName, approval.AsProxyOfFullName);
            }

            // Combine all messages
            auditTrail = messageSubBody1 + messageSubBody2;

            // Add message to PO Audit trail
            var firstUserFromForwardToList = this.ForwardForApprovals != null ? this.ForwardForApprovals.First().UserId : 0;

            // The header entry is saved only when Approvals is empty. For a forward, the
            // approval's user must also be the first entry of ForwardForApprovals, which is
            // treated as user 0 when that list is null.
            if (isForward)
            {
                if (approval.UserId == firstUserFromForwardToList && totalNumberOfAprrovals == 0)
                {
                    using (var orderAuditTrail = new OrderAuditTrail(
                    Id,
                    currentUser.Id,
                    currentUser.FullName,
                    null,
                    isEditInstance ? OrderAuditTrail.OrderEvent.PendingChangesForwarded : OrderAuditTrail.OrderEvent.Forwarded, messageHeader))
                    {
                        orderAuditTrail.Save();
                    }
                }
                // The combined body is not saved here; it is handed back through message in both
                // branches.
                message = auditTrail;
            }
            else
            {
                if (totalNumberOfAprrovals == 0)
                {
                    using (var orderAuditTrail = new OrderAuditTrail(
                    Id,
                    currentUser.Id,
                    currentUser.FullName,
                    null,
                    isEditInstance ? OrderAuditTrail.OrderEvent.PendingChangesApproved : OrderAuditTrail.OrderEvent.Approved, messageHeader))
                    {
                        orderAuditTrail.Save();
                    }
                }
                message = auditTrail;
            }
        }

        /// <summary>
        /// Deletion is delegated in full; the result and the error text come straight from
        /// DeletePOData.
        /// </summary>
        public bool DeleteAllPOData(out string errorMessage)
        {
            return ExPurchaseRequestOrder.DeletePOData(this, out errorMessage);
        }

        /// <summary>
        /// Update is allowed for system users and for users holding any of the listed PO, PR,
        /// cancellation, on-behalf or goods-received rights. The order's requester and department
        /// are not consulted.
        /// </summary>
        public override bool CanUpdate()
        {
            var currentUser = (User)User.CurrentUser;

            return currentUser.IsSystem || currentUser.HasEditPermissionForPO || currentUser.HasEditPermissionForPR
                || currentUser.HasDeletePermissionForPR || currentUser.HasDeletePermissionForPO || currentUser.HasAnyEditPurchaseOrderRights
                || currentUser.HasAnyEditPurchaseRequisitionRights || currentUser.HasAnyOrderCancellationRights || currentUser.HasAnyOrderBehalfRights
                || currentUser.HasAnyGRNRights;
        }

        /// <summary>
        /// Only system users pass this delete check.
        /// </summary>
        public override bool CanDelete()
        {
            var currentUser = (User)User.CurrentUser;

            return currentUser.IsSystem;
        }

        /// <summary>
        /// Insert requires system status or add permission for either purchase orders or purchase
        /// requisitions.
        /// </summary>
        public override bool CanInsert()
        {
            var currentUser = (User)User.CurrentUser;

            return currentUser.IsSystem || currentUser.HasAddPermissionForPO || currentUser.HasAddPermissionForPR;
        }

        /// <summary>
        /// Four alternatives grant cancel rights: system user, cancel permission with All access,
        /// Own access when the current user requested the order, or a department cancel permission
        /// for the order's department (0 when DepartmentId is null). Evaluation stops at the first
        /// true condition.
        /// </summary>
        public bool CanCancel()
        {
            var currentUser = (User)User.CurrentUser;
            var currentUserHasPermission =
                    currentUser.IsSystem ||
                    currentUser.HasCancelPermission(Permission.PermissionObjectType.PurchaseOrderInstance, Permission.PermissionAccessType.All) ||
                    (RequestedById == currentUser.Id && currentUser.HasCancelPermission(Permission.PermissionObjectType.PurchaseOrderInstance, Permission.PermissionAccessType.Own)) ||
                    currentUser.GetUserPermissionDepartmentByPermissionAndDepartment(Permission.PermissionOperation.Cancel, Permission.PermissionObjectType.PurchaseOrderInstance, DepartmentId.HasValue ? DepartmentId.Value : 0) != null;

            return currentUserHasPermission;
        }

        /// <summary>
        /// Uses the same four alternatives as CanCancel, checked against edit permissions.
        /// </summary>
        public bool CanEdit()
        {
            var currentUser = (User)User.CurrentUser;
            var currentUserHasPermission =
                   currentUser.IsSystem ||
                    currentUser.HasEditPermission(Permission.PermissionObjectType.PurchaseOrderInstance, Permission.PermissionAccessType.All) ||
                    (RequestedById == currentUser.Id && currentUser.HasEditPermission(Permission.PermissionObjectType.PurchaseOrderInstance, Permission.PermissionAccessType.Own)) ||
                    currentUser.GetUserPermissionDepartmentByPermissionAndDepartment(Permission.PermissionOperation.Edit, Permission.PermissionObjectType.PurchaseOrderInstance, DepartmentId.HasValue ? DepartmentId.Value : 0) != null;

            return currentUserHasPermission;
        }

        /// <summary>
        /// Archiving is tracked through IsDeleted. It is allowed on a non-deleted, non-Historic
        /// order, for system users or for users who can order on behalf of the order's department
        /// (0 when none).
        /// </summary>
        public bool CanArchive()
        {
            var currentUser = (User)User.CurrentUser;
            var currentUserHasPermission =
                   IsDeleted == false && (currentUser.IsSystem || currentUser.CanOrderOnBehalfByDepartment(DepartmentId.HasValue ? DepartmentId.Value : 0)) &&
                  EditStatus != PurchaseOrderEditStatus.Historic;

            return currentUserHasPermission;
        }

        /// <summary>
        /// Mirrors CanArchive for an order that is already flagged IsDeleted.
        /// </summary>
        public bool CanUnArchive()
        {
            var currentUser = (User)User.CurrentUser;
            var currentUserHasPermission =
                   IsDeleted == true && (currentUser.IsSystem || currentUser.CanOrderOnBehalfByDepartment(DepartmentId.HasValue ? DepartmentId.Value : 0)) &&
                  EditStatus != PurchaseOrderEditStatus.Historic;

            return currentUserHasPermission;
        }

        /// <summary>
        /// Unlike CanEdit, the Own-access case here compares the user's department with the order's
        /// department instead of checking who requested the order.
        /// </summary>
        public bool CanDuplicate()
        {
            var currentUser = (User)User.CurrentUser;
            var currentUserHasPermission =
                    currentUser.IsSystem ||
                    currentUser.HasAddPermission(Permission.PermissionObjectType.PurchaseOrderInstance, Permission.PermissionAccessType.All) ||
                    (currentUser.DepartmentId == DepartmentId && currentUser.HasAddPermission(Permission.PermissionObjectType.PurchaseOrderInstance, Permission.PermissionAccessType.Own)) ||
                    currentUser.GetUserPermissionDepartmentByPermissionAndDepartment(Permission.PermissionOperation.Add, Permission.PermissionObjectType.PurchaseOrderInstance, DepartmentId.HasValue ? DepartmentId.Value : 0) != null;

            return currentUserHasPermission;
        }

        public bool CanApprove()
        {
            // Without a current approval rule step there is nothing to approve, so every user gets
            // false, system users included.
            if (CurrentApprovalRuleStep == null)
            {
                return false;
            }

            // The query is keyed by the account, department, order total in base currency, order
            // id, EditParentId and current step id; Load returning true grants approval.
            var userPermission = new QvUserOrderApprovePermissionForDepartment(QvUserOrderApprovePermissionForDepartment.Filter.Default,
                    new object[] 
                    { 
                        ((User)User.CurrentUser).AccountId,
                        this.DepartmentId,
                        this.CalculatedOrderTotalBaseCurrency,
                        Id, 
                        EditParentId,
                        CurrentApprovalRuleStep.Id, 
                    });

            // For system users the || short-circuits, so the permission query is never loaded.
            return User.CurrentUser.IsSystem || userPermission.Load();
        }

        public bool CanApproveSpecific(ApprovalRule.ApprovalRuleType approvalRuleType)
        {
            if (CurrentApprovalRuleStep == null)
            {
                return false;
            }

            // Capital and Material rules check whether the current user is among the step's
            // approvers for the matching item tag; Generic and every other rule type fall back to
            // CanApprove.
            switch (approvalRuleType)
            {
                // check if has permissions for a specific approval rule 
                case ApprovalRule.ApprovalRuleType.Generic:
                    return CanApprove();
                case ApprovalRule.ApprovalRuleType.Capital:
                    var approversCapital = new UserCollection(UserCollection.Filter.PurchaseOrderSpecificApprovers,
                        new object[] 
                        { 
                            Id,
                            Permission.PermissionObjectType.PurchaseItemWithCapitalTag,
                            CurrentApprovalRuleStep.Id, 
                        });
                    // The approver list is loaded before the system-user check, so the query also
                    // runs for system users.
                    approversCapital.Load();
                    return User.CurrentUser.IsSystem || approversCapital.Count(x => x.Id == User.CurrentUser.Id) > 0;
                case ApprovalRule.ApprovalRuleType.Material:
                    var approversMaterial = new UserCollection(UserCollection.Filter.PurchaseOrderSpecificApprovers,
                        new object[] 
                        { 
                            Id,
                            Permission.PermissionObjectType.PurchaseItemWithMaterialTag,
                            CurrentApprovalRuleStep.Id, 
                        });
                    approversMaterial.Load();
                    return User.CurrentUser.IsSystem || approversMaterial.Count(x => x.Id == User.CurrentUser.Id) > 0;
                default:
                    return CanApprove();
                    
            }
		}

        /// <summary>
        /// Entering goods received is gated by View permission on goods received, using the same
        /// system, All, Own-requester and department alternatives.
        /// </summary>
        public bool CanEnterGoodsReceived()
        {
            var currentUser = (User)User.CurrentUser;
            var currentUserHasPermission =
                   currentUser.IsSystem ||
                    currentUser.HasViewPermission(Permission.PermissionObjectType.PurchaseGoodsReceived, Permission.PermissionAccessType.All) ||
                    (RequestedById == currentUser.Id && currentUser.HasViewPermission(Permission.PermissionObjectType.PurchaseGoodsReceived, Permission.PermissionAccessType.Own)) ||
                    currentUser.GetUserPermissionDepartmentByPermissionAndDepartment(Permission.PermissionOperation.View, Permission.PermissionObjectType.PurchaseGoodsReceived, DepartmentId.HasValue ? DepartmentId.Value : 0) != null;

            return currentUserHasPermission;
        }

        public bool CanView()
        {
            var currentUser = (User)User.CurrentUser;
            var currentUserHasPermission =
                    currentUser.IsSystem ||
                    currentUser.HasViewPermission(Permission.PermissionObjectType.PurchaseOrderInstance, Permission.PermissionAccessType.All) ||
                    (RequestedById == currentUser.Id && currentUser.HasViewPermission(Permission.PermissionObjectType.PurchaseOrderInstance, Permission.PermissionAccessType.Own)) ||
                    currentUser.GetUserPermissionDepartmentByPermissionAndDepartment(Permission.PermissionOperation.View, Permission.PermissionObjectType.PurchaseOrderInstance, DepartmentId.HasValue ? DepartmentId.Value : 0) != null;

            //check if user is in approval list
            if (!currentUserHasPermission && (Status == PurchaseOrderStatus.Forwarded || AuthorizedById == currentUser.Id || RejectedById == currentUser.Id))
            {
                // If no permission matched and the order is Forwarded, or the user authorized or
                // rejected it, view is granted when a PurchaseOrderApproval for this order and
                // user loads.
                var poApproval = new PurchaseOrderApproval(
                    PurchaseOrderApproval.Filter.ByOrderUserInheritProxy,
                    new object[]
                    {
                        Id,
                        currentUser.Id
                    });
                currentUserHasPermission = poApproval.Load();
            }

            //check if user is in approval list for pending change instance
            if (!currentUserHasPermission && PendingChange != null)
            {
                // As a last step, the pending-change instance is loaded and the same status,
                // authorizer and rejecter checks are applied to it. The approval lookup then uses
                // the pending change's id.
                if ((PendingChange.Load() && (PendingChange.Status == PurchaseOrderStatus.Forwarded || PendingChange.AuthorizedById == currentUser.Id || PendingChange.RejectedById == currentUser.Id)))
                {
                    var poApproval = new PurchaseOrderApproval(
                    PurchaseOrderApproval.Filter.ByOrderUserInheritProxy,
                    new object[]
                    {
                        PendingChange.Id,
                        currentUser.Id
                    });
                    currentUserHasPermission = poApproval.Load();
                }
            }

            return currentUserHasPermission;
        }

        public bool CanCloseInvoicing()
        {
            var hasPermission = false;
            var currentUser = (User)User.CurrentUser;

            // Closing invoicing is refused outright while a pending change exists, for cancelled
            // orders and cancelled requisitions, and for deleted orders. Only otherwise is the
            // Complete permission checked with the usual four alternatives.
            if (EditPendingChangeId == null && Status != PurchaseOrderStatus.Cancelled && Status != PurchaseOrderStatus.CancelledRequisition && !IsDeleted)
            {
                var currentUserHasPermission =
                    currentUser.IsSystem ||
                    currentUser.GetUserPermissionByPermission(Permission.PermissionOperation.Complete, Permission.PermissionObjectType.PurchaseOrderInstance, Permission.PermissionAccessType.All) != null ||
                    (RequestedById == currentUser.Id && currentUser.GetUserPermissionByPermission(Permission.PermissionOperation.Complete, Permission.PermissionObjectType.PurchaseOrderInstance, Permission.PermissionAccessType.Own) != null) ||
                    currentUser.GetUserPermissionDepartmentByPermissionAndDepartment(Permission.PermissionOperation.Complete, Permission.PermissionObjectType.PurchaseOrderInstance, DepartmentId.HasValue ? DepartmentId.Value : 0) != null;

                hasPermission = currentUserHasPermission;
            }

            return hasPermission;
        }

        public bool HasActiveCompany()
        {
            // True only for a company with a non-zero id that is active and not deleted; a null
            // company gives false.
            return company != null && company.Id != 0 && company.IsActive == true && company.IsDeleted == false;
        }

        public override void PersistentEntity_FileUploaded(object sender, FileEventArgs args)
        {
            // The base handler runs first. Any exception raised by the audit or document steps
            // below is logged and not rethrown to the caller.
            base.PersistentEntity_FileUploaded(sender, args);

            try
            {
                // The audit entry is written only when fileAuditTrailEnabled is set. It records
                // DocumentUpdated for a replaced file and DocumentUploaded otherwise, naming the
                // file and the current user either way.
                if (fileAuditTrailEnabled)
                {
                    var orderEvent = OrderAuditTrail.OrderEvent.DocumentUploaded;
                    string messageText = string.Format(StaticProxy.Local.GetString("Shared", "AuditTrail_DocumentUploaded_Message"), args.FileName, StaticProxy.UserManager.CurrentUser.FullName);

                    if (args.IsUpdated)
                    {
                        orderEvent = OrderAuditTrail.OrderEvent.DocumentUpdated;
                        messageText = string.Format(StaticProxy.Local.GetString("Shared", "AuditTrail_DocumentUpdated_Message"), args.FileName, StaticProxy.UserManager.CurrentUser.FullName);
                    }

                    using (OrderAuditTrail auditTrail = new OrderAuditTrail(Id, StaticProxy.UserManager.CurrentUser.Id, StaticProxy.UserManager.CurrentUser.FullName, null, orderEvent, messageText))
                    {
                        auditTrail.Save();
                    }
                }

                // A new upload creates a Document row with a fresh Guid. An update looks up the
                // existing row by this order's id, file name, attachment flag and entity type.
                if (!args.IsUpdated)
                {
                    Document document = new Document
                    {
                        ObjectType = EntityType.PurchaseOrder,
                        ObjectId = Id,
                        Size = args.FileSize,
                        Name = args.FileName,
                        IsAttached = args.IsAttached,
                        Guid = Guid.NewGuid(),
                    };
                    document.Save();
                }
                else
                {
                    Document document = new Document(Document.Filter.ByObjectAndName, new object[]
                    {
                        id,
                        args.FileName,
                        args.IsAttached,
                        EntityType.PurchaseOrder,
                    });

                    // When no matching row loads, the size and attachment flag are not updated and
                    // nothing else is written.
                    if(document.Load())
                    {
                        document.Size = args.FileSize;
                        document.IsAttached = args.IsAttached;
                        document.Update();
                    }
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }
        }
    }
}
