using NodaTime;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.QueryObjects;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.WebCommon.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Web.UI.WebControls;
using StaticProxy = VelneNix.Shared.BusinessLayer.StaticProxy;
using StockRequisitionItem = VelneNix.Enterprise.BusinessLayer.Objects.StockRequisitionItem;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    #region Class StockRequisition
    public partial class StockRequisition : ShAuditBase, ISinglePrimaryKeyEntity, IApprovable, IAttributeContainer
    {
        /// <summary>
        /// 轉發方法
        /// </summary>
        /// <param name="validationMessages"></param>
        /// <param name="comment"></param>
        /// <returns></returns>
        public virtual ForwardValidationResult Forward(out List<string> validationMessages, string comment)
        {
            // The out list is created before any check, so every return path, early failures
            // included, hands back a non-null list of localized messages.
            validationMessages = new List<string>();
            User user = (User)User.CurrentUser;

            // A requisition that is not persisted cannot be forwarded, and nothing is written in
            // this case.
            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return ForwardValidationResult.Error;
            }

            // Approvals are loaded here because both the listed-approver check and the audit
            // message below count existing approvals at the current rule step.
            if (Approvals != null)
                Approvals.Load();

            // 自動轉發，但授權人手動
            if (IsAutomaticForward && ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.SelectedApprovalType == ConfigurationManagement.ApplicationSettings.ApprovalType.Advanced && 
                (ForwardForApprovals == null || CurrentApprovalRuleStep.NumberOfRequiredApprovers - Approvals.Where(model => model.Status == StockRequisitionApproval.ApprovalStatus.Approved && model.ApprovalRuleStepId == CurrentApprovalRuleStep.Id).Count() != ForwardForApprovals.Count))
            {
                // This branch runs when automatic forwarding is on under the advanced approval
                // type and the listed approvers do not match the approvers still needed. For
                // example, 3 required minus 1 already approved at this step leaves 2, so a list of
                // 1 lands here and a list of 2 goes on. A null list always lands here.
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Forward_ApproversListedApproversError_Message"));
                // audit events
                using DatabaseAccessContext ctx = DatabaseAccessContext.CreateTransactionContext();
                // The audit entry for the refused forward is committed in its own transaction, so
                // the attempt is recorded even though the requisition itself is not changed.
                try
                {
                    // iCount is the ordinal shown in the audit message and stays 1 unless a list
                    // was supplied. If the current step already has approvals whose status is not
                    // N, it becomes their count, so two such approvals give
                    // OrderNumber_2_DisplayName.
                    int iCount = 1;
                    if (ForwardForApprovals != null)
                    {
                        var approvalersCount = Approvals.Where(x => x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status != StockRequisitionApproval.ApprovalStatus.N).Count();
                        if (approvalersCount > 0)
                        {
                            iCount = approvalersCount;
                        }
                    }

                    string eventMessage = string.Empty;
                    // The event separates forwarding a pending-change copy (EditParentId set) from
                    // forwarding an ordinary requisition.
                    var auditEvent = (StockRequisitionAuditTrail.StockRequisitionEvent)(EditParentId.HasValue ? StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesForwarded : StockRequisitionAuditTrail.StockRequisitionEvent.Forwarded);
                    // With no approvals recorded yet, a header describing the approval rule is put
                    // in front of the message. The department slot falls back to All when the
                    // rule's department name is empty.
                    if (Approvals.Count == 0)
                    {
                        CurrentApprovalRuleStep.ApprovalRule.Load();
                        eventMessage = string.Format(StaticProxy.Local.GetString("Shared", CurrentApprovalRuleStep.ApprovalRule.ProcessType == ApprovalRule.ApprovalProcessType.Automatic ? "StockAuditTrail_MessageHeader_AdvancedApproval" : "StockAuditTrail_MessageHeader_StandardApproval"),
                                                            string.IsNullOrEmpty(CurrentApprovalRuleStep.ApprovalRule.DepartmentName) ? "All" : CurrentApprovalRuleStep.DepartmentName,
                                                            CurrentApprovalRuleStep.ApprovalRule.Threshold,
                                                            CurrentApprovalRuleStep.ApprovalRule.ProcessType.ToLocalizedString(),
                                                            CurrentApprovalRuleStep.ApprovalRule.NumberOfSteps,
                                                            CurrentApprovalRuleStep.ApprovalRule.NumberOfRequiredApprovers);
                    }
                    // The step number and the iCount ordinal are rendered through localized
                    // OrderNumber_n_DisplayName keys; StepNumber 2 and iCount 1 look up
                    // OrderNumber_2_DisplayName and OrderNumber_1_DisplayName.
                    eventMessage += string.Format(StaticProxy.Local.GetString("StockRequisition", "Forward_AuditTrailListedApproversError_EventMessage"),
                        StaticProxy.Local.GetString("Admin", $"OrderNumber_{CurrentApprovalRuleStep.StepNumber}_DisplayName"),
                        StaticProxy.Local.GetString("Admin", $"OrderNumber_{iCount}_DisplayName"),
                        EditParentId.HasValue
                            ? StaticProxy.Local.GetString("Shared", "AuditTrail_PendingChanges_Display")
                            : StaticProxy.Local.GetString("Shared", "AuditTrail_Requisition_Display"));

                    // Both user ids are the current user because no forward target has been chosen
                    // on this path.
                    using (var auditTrail = new StockRequisitionAuditTrail(
                        Id,
                        user.Id,
                        user.Id,
                        user.FullName,
                        string.Empty,
                        comment,
                        auditEvent,
                        eventMessage))
                    {
                        auditTrail.Save();
                    }

                    ctx.Transaction.Commit();
                }
                catch (Exception e)
                {
                    // If writing the audit entry fails, it is rolled back and Error is returned in
                    // place of the listed-approver error.
                    ctx.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "Forward_Error_Message"));
                    StaticProxy.Logger.Log(e);
                    return ForwardValidationResult.Error;
                }

                // Even when the audit entry is saved, the caller receives
                // RequiredListedApproversError rather than Success, and the requisition status is
                // untouched.
                return ForwardValidationResult.RequiredListedApproversError;
            }

            // The forward target is the last entry of the approver list. It must load, be active
            // and not be deleted, otherwise Error is returned before any write.
            if (ForwardForApprovals != null && ForwardForApprovals.Count > 0)
            {
                // The user is loaded fresh from its id, so the active and deleted flags tested
                // next reflect what is stored.
                User newForwardUser = new User(ForwardForApprovals.Last().UserId);
                if (!newForwardUser.Load())
                {
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Forward_NoForwardToUserException_Message"));
                    return ForwardValidationResult.Error;
                }

                if (!newForwardUser.IsActive || newForwardUser.IsDeleted)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Forward_NoForwardToUserException_Message"));
                    return ForwardValidationResult.Error;
                }

                // The forward-to fields are set on this instance so the Update inside the
                // transaction below stores them together with the Forwarded status.
                forwardToId = newForwardUser.Id;
                forwardToLastName = newForwardUser.LastName;
                forwardToFirstName = newForwardUser.FirstName;
                forwardToEmail = newForwardUser.Email;
            }
            else
            {
                // A null or empty approver list leaves nobody to forward to.
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Forward_NoForwardToUserException_Message"));
                return ForwardValidationResult.Error;
            }

            using DatabaseAccessContext db = DatabaseAccessContext.CreateTransactionContext();
            try
            {
                // The previous status is kept in CurrentStatus before switching to Forwarded.
                // CanUpdate opens its approver path only when CurrentStatus is Forwarded, which
                // holds here only if the requisition was already Forwarded before this call.
                CurrentStatus = Status;
                Status = StockRequisitionStatus.Forwarded;
                Update();

                foreach (StockRequisitionApproval approval in ForwardForApprovals)
                {
                    // Each listed approval is matched to a stored one by requisition, rule step,
                    // user and proxy. A match is updated in place with the new status, type and
                    // date; otherwise the listed approval is inserted, so forwarding again does
                    // not add a second row for the same key.
                    StockRequisitionApproval approvalLoad = new StockRequisitionApproval(StockRequisitionApproval.Filter.ByRequisitionStepUser,
                        approval.StockRequisitionId,
                        approval.ApprovalRuleStepId,
                        approval.UserId,
                        approval.AsProxyOf);

                    if (approvalLoad.Load())
                    {
                        approvalLoad.Status = approval.Status;
                        approvalLoad.ApprovalType = approval.ApprovalType;
                        approvalLoad.Date = approval.Date;
                        approvalLoad.Update();
                    }
                    else
                    {
                        approval.Save();
                    }

                    // One audit entry is written per listed approval, addressed to that approver,
                    // with the message produced by ApprovalProcessAuditTrail.
                    StockRequisitionAuditTrail.StockRequisitionEvent auditEvent = (StockRequisitionAuditTrail.StockRequisitionEvent)(EditParentId.HasValue ? StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesForwarded : StockRequisitionAuditTrail.StockRequisitionEvent.Forwarded);
                    string eventMessage = string.Empty;
                    ApprovalProcessAuditTrail(approval, false, IsQuickApproval, true, out eventMessage);

                    using (var auditTrail = new StockRequisitionAuditTrail(
                        Id,
                        user.Id,
                        approval.UserId,
                        user.FullName,
                        approval.UserFullName,
                        comment,
                        auditEvent,
                        eventMessage))
                    {
                        auditTrail.Save();
                    }
                }

                // The status change, approval rows and audit entries commit together, or all are
                // rolled back in the catch.
                db.Transaction.Commit();
            }
            catch (Exception e)
            {
                db.Transaction.Rollback();
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Forward_Error_Message"));
                StaticProxy.Logger.Log(e);
                return ForwardValidationResult.Error;
            }

            return ForwardValidationResult.Success;
        }

        /// <summary>
        /// 傳送請求
        /// </summary>
        /// <param name="validationMessages"></param>
        /// <param name="comment"></param>
        /// <param name="sendTo"></param>
        /// <returns></returns>
        public virtual bool SendRequest(out List<string> validationMessages, string comment, User sendTo)
        {
            validationMessages = new List<string>();

            using DatabaseAccessContext db = DatabaseAccessContext.CreateTransactionContext();
            // Only an IncreaseDepartmentBudget audit entry from the current user to sendTo is
            // written, and the requisition itself is not updated. A null sendTo fails inside the
            // try and returns false with the error message.
            try
            {
                User user = (User)User.CurrentUser;

                using (var auditTrail = new StockRequisitionAuditTrail(
                        Id,
                        user.Id,
                        sendTo.Id,
                        user.FullName,
                        sendTo.FullName,
                        comment,
                        StockRequisitionAuditTrail.StockRequisitionEvent.IncreaseDepartmentBudget,
                        string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_SendRequest_Message"), ((User)User.CurrentUser).FullName)))
                {
                    auditTrail.Save();
                }

                db.Transaction.Commit();
            }
            catch (Exception e)
            {
                db.Transaction.Rollback();
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "SendRequest_Error_Message"));
                StaticProxy.Logger.Log(e);
                return false;
            }

            return true;
        }

       

        /// <summary>
        /// 編輯方法
        /// </summary>
        /// <param name="reasonForEditing"></param>
        /// <param name="validationMessages"></param>
        /// <returns></returns>
        public virtual bool Edit(string reasonForEditing, out List<string> validationMessages)
        {
            User user = (User)User.CurrentUser;

            validationMessages = new List<string>();

            // Edit leaves this requisition's lines untouched; it creates a new requisition holding
            // the proposed changes and links the two.
            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return false;
            }

            // Only one pending change may exist at a time; a null or non-positive
            // EditPendingChangeId passes this check.
            if (EditPendingChangeId is > 0)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "EditStockRequisition_StockRequisitionHasPendingChanges_Message"));
                return false;
            }

            // Besides permissions, CanEdit refuses while the stock queue is pending or in error,
            // for return and purchase-order types, and once any shipment is sent or received.
            if (!CanEdit())
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "EditStockRequisition_InsufficientPermissions_Message"));
                return false;
            }

            // 生成修改需求要單
            StockRequisition editStockRequistion = new StockRequisition
            {
                // 主要信息
                RequestedById = RequestedById,
                RequestedFirstName = RequestedFirstName,
                RequestedLastName = RequestedLastName,
                RequestedEmail = RequestedEmail,
                RequestedDate = RequestedDate,
                RequisitionNumber = RequisitionNumber,
                GroupNumber = GroupNumber,
                DepartmentId = DepartmentId,
                CompanyCode = CompanyCode,
                DeliveryLocationId = DeliveryLocationId,
                CurrencyConvRate = CurrencyConvRate,
                RequisitionTotal = RequisitionTotal,
                Status = StockRequisitionStatus.StockRequisition,
                IsDeleted = IsDeleted,
                EditComment = reasonForEditing,
                EditParentId = Id,
                EditById = user.Id,
                EditStatus = StockRequisitionEditStatus.Pending,
                EditRevisionNumber = EditRevisionNumber + 1,
                DeliveryName = DeliveryName,
                DeliveryAddress = DeliveryAddress,
                DeliveryDate = DeliveryDate,
                Type = Type,
                SupplyLocationId = SupplyLocationId,
                CompanyId = CompanyId,
                Comments = Comments
            };

            // The copy starts with Status StockRequisition, points back through EditParentId, is
            // marked Pending and takes the next revision number, so revision 2 produces 3. For
            // each of its attributes the old attribute with the same UniqueId is found, and only
            // its first value is carried over; attributes with no old values stay empty.
            foreach (ShSlAttribute attribute in editStockRequistion.Attributes)
            {
                ShSlAttribute oldAttribute = (ShSlAttribute)Attributes.Where(m => m.UniqueId == attribute.UniqueId).FirstOrDefault();
                var oldAttributeValues = oldAttribute?.GetValues(true);
                if (oldAttribute != null && oldAttributeValues != null && oldAttributeValues.Count() > 0)
                    attribute.AddValue(new ShSlAttributeValue(this, (ShAttributeDefinition)attribute.Definition, oldAttributeValues.FirstOrDefault().Value, oldAttributeValues.FirstOrDefault().DisplayName, oldAttributeValues.FirstOrDefault().ExportValue));
            }

            // The copy gets its own new item collection instead of sharing the original's.
            editStockRequistion.RequisitionItems = new StockRequisitionItemCollection();

            // Items are loaded before FilterItemsByPermissions is called, and only the lines it
            // returns are copied into the pending change.
            RequisitionItems.Load();
            foreach (StockRequisitionItem item in FilterItemsByPermissions())
            {
                using (var stockRequistionItem = new StockRequisitionItem())
                {
                    stockRequistionItem.StockRequisitionId = editStockRequistion.Id;
                    stockRequistionItem.ItemId = item.ItemId;
                    stockRequistionItem.Name = item.Name;
                    stockRequistionItem.Price = item.Price;
                    stockRequistionItem.Discount = item.Discount;
                    stockRequistionItem.Quantity = item.Quantity;
                    stockRequistionItem.QuantitySent = item.QuantitySent;
                    stockRequistionItem.QuantityReceived = item.QuantityReceived;
                    // PreviousRevisionId links each copied line back to the line it revises.
                    stockRequistionItem.PreviousRevisionId = item.Id;
                    stockRequistionItem.DateAuthorized = item.DateAuthorized;
                    stockRequistionItem.UnitOfMeasure = item.UnitOfMeasure;
                    stockRequistionItem.UnitOfMeasureId = item.UnitOfMeasureId;
                    stockRequistionItem.ItemAccountId = item.ItemAccountId;
                    stockRequistionItem.Comment = item.Comment;
                    editStockRequistion.RequisitionItems.Add(stockRequistionItem);
                }
            }

            // Save changes
            if (!editStockRequistion.Save(out validationMessages))
                return false;

            // The copy has already been saved outside the transaction below, so a rollback there
            // leaves it stored. validationMessages now holds the list returned by Save.
            User userSaveHistory = (User)User.CurrentUser;

            using DatabaseAccessContext db = DatabaseAccessContext.CreateTransactionContext();
            try
            {
                // Storing the copy's id on the parent is what makes the pending-change check above
                // refuse a second edit.
                EditPendingChangeId = editStockRequistion.Id;
                Update();

                using (var auditTrail = new StockRequisitionAuditTrail(
                    Id,
                    RequestedById,
                    userSaveHistory.FullName,
                    reasonForEditing,
                    StockRequisitionAuditTrail.StockRequisitionEvent.Edited,
                    string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_StockRequisitionEdited_Message"), userSaveHistory.FullName)))
                {
                    auditTrail.Save();
                }

                db.Transaction.Commit();
            }
            catch (Exception e)
            {
                db.Transaction.Rollback();
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
                StaticProxy.Logger.Log(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 重塑拒絕人
        /// 
        /// </summary>
        /// <param name="user"></param>
        protected void SetRejectedBy(User user)
        {
            // The id goes through the property while name and email go to the backing fields,
            // stamped with the current UTC time.
            RejectedById = user.Id;
            rejectedByLastName = user.LastName;
            rejectedByEmail = user.Email;
            rejectedByFirstName = user.FirstName;
            rejectedDate = DateTime.UtcNow;
        }

        /// <summary>
        /// 重設取消人
        /// </summary>
        /// <param name="user"></param>
        protected void SetCancelledBy(User user)
        {
            // Same pattern as SetRejectedBy, for the cancelling user and cancel time.
            CancelledById = user.Id;
            cancelledLastName = user.LastName;
            cancelledEmail = user.Email;
            cancelledFirstName = user.FirstName;
            cancelledDate = DateTime.UtcNow;
        }

        /// <summary>
        /// 重設授權人
        /// </summary>
        /// <param name="user"></param>
        protected void SetAuthorizedBy(User user)
        {
            // Same pattern as SetRejectedBy, for the authorizing user and authorization time.
            AuthorizedById = user.Id;
            authorizedEmail = user.Email;
            authorizedDate = DateTime.UtcNow;
            authorizedFirstName = user.FirstName;
            authorizedLastName = user.LastName;
        }

        /// <summary>
        /// 重設轉發到指定的用戶
        /// </summary>
        /// <param name="user"></param>
        protected void SetForwardTo(User user)
        {
            // Unlike the rejected, cancelled and authorized setters, no timestamp is recorded for
            // the forward target.
            ForwardToId = user.Id;
            forwardToLastName = user.LastName;
            forwardToFirstName = user.FirstName;
            forwardToEmail = user.Email;
        }

        /// <summary>
        /// 重設請求者
        /// </summary>
        /// <param name="user"></param>
        protected void SetRequestedBy(User user)
        {
            // All four values, the id included, are written to backing fields instead of
            // properties.
            requestedFirstName = user.FirstName;
            requestedLastName = user.LastName;
            requestedById = user.Id;
            requestedEmail = user.Email;
        }

        /// <summary>
        /// 復制申請單(淺拷貝)
        /// </summary>
        /// <param name="requisition"></param>
        protected void CopyRequisition(StockRequisition requisition)
        {
            // Only header values are copied; Id, attributes, approvals and CurrentStatus are not.
            // The item collection is assigned as a whole rather than copied line by line.
            RequisitionNumber = requisition.RequisitionNumber;
            GroupNumber = requisition.GroupNumber;
            Status = requisition.Status;
            Type = requisition.Type;
            ReasonId = requisition.ReasonId;
            DepartmentId = requisition.DepartmentId;
            RequisitionedForId = requisition.RequisitionedForId;
            DeliveryLocationId = requisition.DeliveryLocationId;
            DeliveryName = requisition.DeliveryName;
            DeliveryAddress = requisition.DeliveryAddress;
            DeliveryDate = requisition.DeliveryDate;
            SupplyLocationId = requisition.SupplyLocationId;
            RequestedById = requisition.RequestedById;
            IsQuickApproval = requisition.IsQuickApproval;
            AuthorizedById = requisition.AuthorizedById;
            ForwardToId = requisition.ForwardToId;
            RejectedById = requisition.RejectedById;
            CancelledById = requisition.CancelledById;
            EditById = requisition.EditById;
            EditPendingChangeId = requisition.EditPendingChangeId;
            EditParentId = requisition.EditParentId;
            EditRevisionNumber = requisition.EditRevisionNumber;
            EditComment = requisition.EditComment;
            EditStatus = requisition.EditStatus;
            RequisitionTotal = requisition.RequisitionTotal;
            DuplicateOfId = requisition.DuplicateOfId;
            DuplicateOfNumber = requisition.DuplicateOfNumber;
            CompanyId = requisition.CompanyId;
            CompanyCode = requisition.CompanyCode;
            IsDeleted = requisition.IsDeleted;
            CurrentApprovalRuleStepId = requisition.CurrentApprovalRuleStepId;
            IncludeReasonForCancelling = requisition.IncludeReasonForCancelling;
            Comments = requisition.Comments;
            RequisitionItems = requisition.RequisitionItems;
        }

        /// <summary>
        /// Empty virtual hook; the base implementation does nothing when it is called.
        /// </summary>
        protected virtual void CancelChangeStatus()
        {
        }

        #region IPersistent overrides

        #region Crud

        /// <summary>
        /// 檢查是否可以被更改
        /// </summary>
        /// <returns></returns>
        public override bool CanUpdate()
        {
            // Location2External requisitions skip every update permission check.
            if (Type == StockRequisitionType.Location2External)
                return true;

            User user = User.CurrentUser as User;

            // A system user or any broad edit, cancel, on-behalf or manage right allows updating
            // regardless of status.
            bool canUpdate = user.IsSystem || user.HasAnyStockRequisitionEditRights || user.HasAnyStockRequisitionCancelRights || user.HasAnyStockRequisitionOnBehalfRights || user.HasAnyStockManageRights;

            if (canUpdate)
                return canUpdate;

            // Without those rights, only a Forwarded CurrentStatus opens another path. There the
            // user must hold approve permission for this department and the current approval step,
            // which holds when the permission query loads a row; any other status refuses.
            if (CurrentStatus == StockRequisitionStatus.Forwarded)
            {
                QvUserRequisitionApprovePermissionForDepartment query = new QvUserRequisitionApprovePermissionForDepartment(
                    QvUserRequisitionApprovePermissionForDepartment.Filter.Default,
                    user.Id,
                    DepartmentId,
                    0,
                    Id,
                    EditParentId,
                    CurrentApprovalRuleStep.Id);

                return query.Load();
            }

            return canUpdate;
        }

        /// <summary>
        /// Deleting is limited to Location2External requisitions and system users.
        /// </summary>
        public override bool CanDelete()
        {
            if (Type == StockRequisitionType.Location2External)
                return true;

            User user = User.CurrentUser as User ;

            return user.IsSystem;
        }

        /// <summary>
        /// Inserting needs a system user or any stock requisition add right, except for
        /// Location2External, which is always allowed.
        /// </summary>
        public override bool CanInsert()
        {
            if (Type == StockRequisitionType.Location2External)
                return true;

            User user = User.CurrentUser as User ;
            return user.IsSystem || user.HasAnyStockRequisitionAddRights;
        }
        #endregion
        #endregion

        #region StockRequisition 界面右邊設定權限
        /// <summary>
        /// A pending or failed stock queue blocks cancelling even for Location2External. Otherwise
        /// system users, holders of the all-records cancel right, the requester with the
        /// own-records right, or anyone with a cancel permission for this department may cancel; a
        /// null DepartmentId is looked up as 0.
        /// </summary>
        public bool CanCancel()
        {
            if (StockQueueStatus == QueueStatus.Pending || StockQueueStatus == QueueStatus.Error)
            {
                return false;
            }
            if (Type == StockRequisitionType.Location2External)
                return true;

            if (Type == StockRequisitionType.PurchaseOrderReceiving || Type == StockRequisitionType.PurchaseOrderReturn)
                return false;

            User user = User.CurrentUser as User;
            return user.IsSystem || user.HasCancelPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.All) || RequestedById == user.Id && user.HasCancelPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.Own) || user.GetUserPermissionDepartmentByPermissionAndDepartment(Permission.PermissionOperation.Cancel, Permission.PermissionObjectType.StockRequisitionInstance, DepartmentId ?? 0) != null;
        }

        /// <summary>
        /// Returns false when a Personal, Department or Location2Location requisition has any
        /// shipment that is sent, partially received or fully received. Other types, and
        /// requisitions whose shipment query loads nothing, return true.
        /// </summary>
        public bool CheckShipmentStatusForCancelAndEdit()
        {
            if (Type == StockRequisitionType.Personal || Type == StockRequisitionType.Department || Type == StockRequisitionType.Location2Location)
            {
                ShipmentCollection shipmentForRequisition = new ShipmentCollection(ShipmentCollection.Filter.ByStockRequisition, Id);
                if (shipmentForRequisition.Load())
                {
                    foreach (Shipment shipment in shipmentForRequisition)
                    {
                        if ((shipment.ShipmentStatus == Shipment.Status.Sent || shipment.ShipmentStatus == Shipment.Status.PartiallyReceived) || shipment.ShipmentStatus == Shipment.Status.FullyReceived)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Uses the same gates as CanCancel, and also refuses department and personal returns. The
        /// shipment test here runs for every remaining type, not only the three types that
        /// CheckShipmentStatusForCancelAndEdit covers.
        /// </summary>
        public bool CanEdit()
        {
            if (StockQueueStatus == QueueStatus.Pending || StockQueueStatus == QueueStatus.Error)
            {
                return false;
            }

            if (Type == StockRequisitionType.Location2External)
                return true;

            if (Type == StockRequisitionType.PurchaseOrderReceiving || Type == StockRequisitionType.PurchaseOrderReturn || Type == StockRequisitionType.DepartmentReturn || Type == StockRequisitionType.PersonalReturn)
                return false;

            User user = User.CurrentUser as User;

            ShipmentCollection shipmentForRequisition = new ShipmentCollection(ShipmentCollection.Filter.ByStockRequisition, Id);
            if (shipmentForRequisition.Load())
            {
                foreach (Shipment shipment in shipmentForRequisition)
                {
                    if ((shipment.ShipmentStatus == Shipment.Status.Sent || shipment.ShipmentStatus == Shipment.Status.PartiallyReceived) || shipment.ShipmentStatus == Shipment.Status.FullyReceived)
                    {
                        return false;
                    }
                }
            }

            // Edit rights use the same four-way test as cancel, with the edit operation in place
            // of cancel.
            return user.IsSystem || user.HasEditPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.All) || RequestedById == user.Id && user.HasEditPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.Own) || user.GetUserPermissionDepartmentByPermissionAndDepartment(Permission.PermissionOperation.Edit, Permission.PermissionObjectType.StockRequisitionInstance, DepartmentId ?? 0) != null;
        }

        /// <summary>
        /// No stock queue check applies to duplicating. Because &amp;&amp; binds tighter than ||, a
        /// system user passes even when bUser is false. For others, the own-records add right
        /// depends on belonging to the same department, not on being the requester.
        /// </summary>
        public bool CanDuplicate()
        {
            bool bUser = true;
            if (Type == StockRequisitionType.Location2External)
                return true;

            if (Type == StockRequisitionType.PurchaseOrderReceiving || Type == StockRequisitionType.PurchaseOrderReturn)
                return false;

            User user = User.CurrentUser as User;

            // For a personal return, only the user who created it may duplicate it.
            if (Type == StockRequisitionType.PersonalReturn)
            {
                bUser = CreatedById == user.Id;
            }

            return user.IsSystem || (user.HasAddPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.All) || user.DepartmentId == DepartmentId && user.HasAddPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.Own) || user.GetUserPermissionDepartmentByPermissionAndDepartment(Permission.PermissionOperation.Add, Permission.PermissionObjectType.StockRequisitionInstance, DepartmentId ?? 0) != null) && bUser;
        }

        /// <summary>
        /// Approving also needs a current rule step. The queue and step checks run before the
        /// Location2External shortcut, so even those requisitions are refused without a step.
        /// </summary>
        public bool CanApprove()
        {
            if (StockQueueStatus == QueueStatus.Pending || StockQueueStatus == QueueStatus.Error || CurrentApprovalRuleStep == null)
            {
                return false;
            }

            if (Type == StockRequisitionType.Location2External)
                return true;

            if (Type == StockRequisitionType.PurchaseOrderReceiving || Type == StockRequisitionType.PurchaseOrderReturn)
                return false;

            User user = User.CurrentUser as User;

            QvUserRequisitionApprovePermissionForDepartment query = new QvUserRequisitionApprovePermissionForDepartment(
                QvUserRequisitionApprovePermissionForDepartment.Filter.Default,
                user.Id,
                DepartmentId,
                0,
                Id,
                EditParentId,
                CurrentApprovalRuleStep.Id);
            // The query is built for every remaining user, but short-circuiting means it is loaded
            // only for users who are not system users.
            return user.IsSystem || query.Load();
        }

        #endregion
    }
    #endregion
}
