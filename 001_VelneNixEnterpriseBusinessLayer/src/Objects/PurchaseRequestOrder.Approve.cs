/*
 * Approves a purchase request order on behalf of the current user, inside one database
 * transaction. Checks run first and each returns early with a result code and a localized message:
 * the order must exist, must not be deleted, must be Forwarded or PurchaseRequisition, must have
 * an approval rule step, the user's earlier approval records must allow it, and the user must have
 * rights for the step type. If this is the last step of the rule and the last approval that step
 * needs, the order is authorized and Authorize is returned; for a revision, the parent becomes
 * Historic and its data is copied across. Otherwise the approval is only recorded, the order stays
 * Forwarded, the step may advance, and Success is returned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Newtonsoft.Json;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Audit;
using VelneNix.Shared.BusinessLayer.Audit.Interfaces;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
public partial class PurchaseRequestOrder : ShAuditBase, ISinglePrimaryKeyEntity, IAttributeContainer, IApprovable, IGuidIdentifiable
{
#region Public

/// <summary>
/// Approves the specified order for the given user
/// </summary>
/// <param name="validationMessages">The validation messages.</param>
/// <returns></returns>
public ApproveValidationResult Approve(out List<string> validationMessages)
{
// Filled only by CopyFromParentToEntityDirectory when a revision is authorized.
List<string> copyMessages = null;

// Assigned before any check, so the out parameter is set on every early return.
validationMessages = new List<string>();

if (!this.Exists)
{
validationMessages.Add(PcStaticProxy.Local.GetString("PurchaseOrder", "PurchaseOrder_NotExists_Message"));

return ApproveValidationResult.Error;
}

// The user's Id is used to match approval records, and the Email and names fill the authorizer
// fields.
var user = (User)User.CurrentUser;

if (IsDeleted)
{
validationMessages.Add(
string.Format(
PcStaticProxy.Local.GetString("PurchaseOrder", "Approve_OrderArchived_Message"),
string.IsNullOrEmpty(OrderNumber) ? RequisitionNumber : OrderNumber));

return ApproveValidationResult.StatusNotCorrect;
}

// The message shows the order number, or the requisition number when no order number has been
// generated yet.
if (Status != PurchaseOrderStatus.Forwarded && Status != PurchaseOrderStatus.PurchaseRequisition)
{
validationMessages.Add(
string.Format(
PcStaticProxy.Local.GetString("PurchaseOrder", "Approve_StatusNotCorrect_Message"),
string.IsNullOrEmpty(OrderNumber) ? RequisitionNumber : OrderNumber));

return ApproveValidationResult.StatusNotCorrect;
}

// With no current step, the first step is chosen from the order total in base currency; if none
// applies, the order has no approval rule and Error is returned.
if (this.CurrentApprovalRuleStep == null)
{
this.CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep, CalculatedOrderTotalBaseCurrency);

if (this.CurrentApprovalRuleStep == null)
{
validationMessages.Add(
PcStaticProxy.Local.GetString("PurchaseOrder", "Approve_NoApprovalRule_DisplayName"));

return ApproveValidationResult.Error;
}
}

// Approvals are reloaded so the checks below see this user's existing records for the current
// step.
this.Approvals.Load();

// A user with no records on this step passes. A user who has an Approved record and no Forwarded
// record gets AlreadyApproved. A user whose records include no Forwarded one also gets
// AlreadyApproved, with the not-forwarded message. Example: one Approved and one Forwarded record
// lets the user continue.
if (this.Approvals != null &&
this.Approvals.Count(x => x.UserId == user.Id && x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id) > 0)
{
if (this.Approvals.Any(x =>
x.UserId == user.Id && x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id &&
x.Status == PurchaseOrderApproval.ApprovalStatus.Approved) &&
!this.Approvals.Any(x =>
x.UserId == user.Id && x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id &&
x.Status == PurchaseOrderApproval.ApprovalStatus.Forwarded))
{
validationMessages.Add(PcStaticProxy.Local.GetString("PurchaseOrder", "Approve_AllreadyApproved_Message"));

return ApproveValidationResult.AlreadyApproved;
}

if (!this.Approvals.Any(x =>
x.UserId == user.Id && x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id &&
x.Status == PurchaseOrderApproval.ApprovalStatus.Forwarded))
{
validationMessages.Add(PcStaticProxy.Local.GetString("PurchaseOrder", "Approve_NotForwardedForApproval_Message"));

return ApproveValidationResult.AlreadyApproved;
}
}

// Runs before the Financial branch below loads the accounts breached by this order for this user.
ExPurchaseRequestOrder.SetAccounts(this, user.Id);

// Check if the user have rights to approve this order
switch (this.CurrentApprovalRuleStep.StepType)
{
// Material, Capital and Generic steps are checked with CanApproveSpecific for the step type, and
// Financial steps with the budget check and CanApprove. Any other step type skips the rights
// check.
case ApprovalRule.ApprovalRuleType.Material:
case ApprovalRule.ApprovalRuleType.Capital: case ApprovalRule.ApprovalRuleType.Generic:
if (!this.CanApproveSpecific(this.CurrentApprovalRuleStep.StepType))
{
validationMessages.Add(PcStaticProxy.Local.GetString("PurchaseOrder", "Approve_NoApprovalRights_Message"));

return ApproveValidationResult.HasNoApprovalRights;
}
break;
case ApprovalRule.ApprovalRuleType.Financial:
{
// Any breached account blocks approval. If at least one has PeriodicBudgetExceededBy above zero
// the result is MontlyLimitExceeded, otherwise AccountsBreached. Example: two breached accounts,
// one over its periodic budget by 50, gives MontlyLimitExceeded.
var accountCollection = new AccountCollection(AccountCollection.Filter.BreachedByPurchaseOrder, Id, user.Id);
accountCollection.Load();
if (accountCollection.Count > 0)
{
if (accountCollection.Where(x => x.PeriodicBudgetExceededBy > 0).FirstOrDefault() != null)
{
validationMessages.Add(PcStaticProxy.Local.GetString("PurchaseOrder", "Approve_AccountsBreached_PeriodicalBudgetExceeded_Message"));

return ApproveValidationResult.MontlyLimitExceeded;
}
else
{
validationMessages.Add(PcStaticProxy.Local.GetString("PurchaseOrder", "Approve_AccountsBreached_Message"));

return ApproveValidationResult.AccountsBreached;
}
}

if (!CanApprove())
{
validationMessages.Add(PcStaticProxy.Local.GetString("PurchaseOrder", "Approve_NoApprovalRights_Message"));

return ApproveValidationResult.HasNoApprovalRights;
}
break;
}
}

// The catch at the end rolls back, logs the exception and returns Error.
using (var context = DatabaseAccessContext.CreateTransactionContext())
{
try
{
// Kept in a field rather than a local; the non-final path reads it again to decide whether to
// archive forwarded approvals and advance the step.
this.isLastApprovalInStep = this.CheckIsLastApprovalInStep();

var isLastStep = this.CheckIsLastStepInApprovalRule(this.CalculatedOrderTotalBaseCurrency);

// Full authorization happens only when this is the rule's last step and also the last approval
// that step needs.
if (isLastStep && this.isLastApprovalInStep)
{
// Only an order that is not a revision (EditParentId null) gets a new order number; if none is
// produced, Error is returned with the generator's messages.
if (EditParentId == null)
{
OrderNumber = GenerateOrderNumber(out validationMessages);

if (string.IsNullOrEmpty(orderNumber))
{
return ApproveValidationResult.Error;
}
}

if (this.CurrentApprovalRuleStep == null)
this.CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep, CalculatedOrderTotalBaseCurrency);

if(OrderItems.Count() == 0)
OrderItems.Load();

// An item whose received quantity is above its ordered quantity rolls back the authorization. For
// example, Quantity 10 with QuantityReceived 12 fails. Otherwise every item is stamped with the
// authorization time in UTC.
foreach (var item in OrderItems)
{
if (item.QuantityReceived != 0 && item.QuantityReceived > item.Quantity)
{
context.Transaction.Rollback();
validationMessages.Add(PcStaticProxy.Local.GetString("PurchaseOrder", "Approve_Quantity_GreaterThanReceived_Message"));

return ApproveValidationResult.Error;
}

item.DateAuthorized = DateTime.UtcNow;
item.Update();
}

// The authorizer's details are stored on the order itself, and the order is marked as the current
// edit.
EditStatus = PurchaseOrderEditStatus.Current;
AuthorizedById = user.Id;
authorizedEmail = user.Email;
authorizedDate = DateTime.UtcNow;
authorizedFirstName = user.FirstName;
authorizedLastName = user.LastName;

// Only when unset, BudgetingDate takes the authorization moment converted from UTC to the default
// time zone.
if (!BudgetingDate.HasValue)
BudgetingDate = TimeZoneInfo.ConvertTimeFromUtc(authorizedDate.Value, PcStaticProxy.DefaultTimeZone);

// Called before Update so whatever it changes is saved with the order.
UpdateGoodsReceivedStatus();
Update();

// For a revision, the parent is validated and then retired. An archived parent returns
// StatusNotCorrect.
if (EditParentId != null)
{
var editMainOrder = new PurchaseRequestOrder(EditParentId.Value);

if (editMainOrder.Load())
{
if (editMainOrder.IsDeleted)
{
validationMessages.Add(
string.Format(
PcStaticProxy.Local.GetString("PurchaseOrder", "Approve_OrderArchived_Message"),
string.IsNullOrEmpty(OrderNumber) ? RequisitionNumber : OrderNumber));

return ApproveValidationResult.StatusNotCorrect;
}

editMainOrder.OrderItems.Load();

if (OrderItems.Count() == 0)
{
OrderItems.Load();
}

// Each parent item with a received quantity must have an item in this revision whose
// PreviousRevisionId points to it. Example: a parent item with 5 received and no successor rolls
// back, and its description is shown in the message.
foreach (var parentItem in editMainOrder.OrderItems)
{
if (parentItem.QuantityReceived > 0)
{
if (OrderItems.Where(x => x.PreviousRevisionId == parentItem.Id).Count() == 0)
{
context.Transaction.Rollback();
validationMessages.Add(
string.Format(
PcStaticProxy.Local.GetString("PurchaseOrder", "Approve_RemovedReceivedQuantity_Message"),
parentItem.Description));

return ApproveValidationResult.Error;
}
}
}

// The user must be able to view the parent before it is changed.
if (!editMainOrder.CanView())
{
context.Transaction.Rollback();
validationMessages.Add(
PcStaticProxy.Local.GetString("PurchaseOrder", "Approve_NoViewPermissionsOnParentOrder_Message"));

return ApproveValidationResult.Error;
}

// The parent becomes Historic and loses its pending-change link, so this revision takes its place.
editMainOrder.EditPendingChangeId = null;
editMainOrder.Status = PurchaseOrderStatus.Historic;

editMainOrder.Update();

// With the works order module visible, the works order items under the parent's items are
// deactivated and marked deleted.
if (IsModuleVisible(WORKSORDER_MODULE_NAME))
{
editMainOrder.OrderItems.Load();

foreach (var item in editMainOrder.OrderItems)
{
item.WorksOrderItems.Load();

foreach (var childItem in item.WorksOrderItems)
{
childItem.IsActive = false;
childItem.IsDeleted = true;
childItem.Update();
}
}
}

if (IsModuleVisible(STOCKROOM_MODULE_NAME))
{
ExPurchaseRequestOrder.UpdateStockRequisitions(this);
}

ExPurchaseRequestOrder.UpdateRevisions(this);

// The file audit trail is off only while the parent's directory is copied; finally turns it back
// on even if the copy throws.
try
{
this.fileAuditTrailEnabled = false;

this.CopyFromParentToEntityDirectory((PersistentEntity)editMainOrder, out copyMessages, false);
}
finally
{
this.fileAuditTrailEnabled = true;
}
}
}

// If the user has a Forwarded record on this step, it becomes Approved. Otherwise a new Approved
// record is saved for the step, or for the first step found when none is set.
PurchaseOrderApproval approve;

if (this.CurrentApprovalRuleStep == null)
{
var approvalRuleStep = this.GetNextApprovalRuleStep(this.CurrentApprovalRuleStep, this.CalculatedOrderTotalBaseCurrency);

approve = new PurchaseOrderApproval
{
PurchaseRequestOrderId = this.Id,
Status = PurchaseOrderApproval.ApprovalStatus.Approved,
ApprovalRuleStepId = approvalRuleStep.Id,
UserId = User.CurrentUser.Id,
ApprovalType = approvalRuleStep.StepType
};

approve.Save();
}
else
{
approve = this.Approvals.Where(x => x.UserId == User.CurrentUser.Id &&
x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id &&
x.Status == PurchaseOrderApproval.ApprovalStatus.Forwarded).FirstOrDefault();

if (approve != null)
{
if (!approve.Exists)
approve.Load();

approve.Status = PurchaseOrderApproval.ApprovalStatus.Approved;
approve.Update();
}
else
{
approve = new PurchaseOrderApproval
{
PurchaseRequestOrderId = this.Id,
Status = PurchaseOrderApproval.ApprovalStatus.Approved,
ApprovalRuleStepId = this.CurrentApprovalRuleStep.Id,
UserId = User.CurrentUser.Id,
ApprovalType = CurrentApprovalRuleStep.StepType
};

approve.Save();
}
}

//Update approval strategy data
CurrentApprovalRuleStep.ApprovalRule.Load();

var fileAudit = string.Empty;

// The file audit text returned here becomes the system comment of the order audit entry. The event
// is PendingChangesApproved for revisions and Approved otherwise.
ApprovalProcessAuditTrail(approve, isLastStep && this.isLastApprovalInStep, IsQuickApproval, false, out fileAudit);

using (var poat =
new OrderAuditTrail(
Id,
user.Id,
user.FullName,
orderEvent: EditParentId != null ? OrderAuditTrail.OrderEvent.PendingChangesApproved : OrderAuditTrail.OrderEvent.Approved,
comment: null, systemComment: fileAudit))
{
poat.Save();
}

// Forwarded approvals archivations
foreach (var approval in this.Approvals.Where(x => x.UserId != User.CurrentUser.Id && x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id &&
x.Status == PurchaseOrderApproval.ApprovalStatus.Forwarded).ToList())
{
approval.Status = PurchaseOrderApproval.ApprovalStatus.Archived;

approval.Update();
}

ExPurchaseRequestOrder.UpdatePurchaseOrderDetails(this);

// Commits only after the order details are updated, and reports Authorize.
context.Transaction.Commit();

return ApproveValidationResult.Authorize;
}

// Non-final approval: the user's approval record is created or updated the same way as above, but
// the order is not authorized.
PurchaseOrderApproval thisApprove;

if (this.CurrentApprovalRuleStep == null)
{
CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep, CalculatedOrderTotalBaseCurrency);

thisApprove = new PurchaseOrderApproval
{
PurchaseRequestOrderId = Id,
Status = PurchaseOrderApproval.ApprovalStatus.Approved,
ApprovalRuleStepId = CurrentApprovalRuleStep.Id,
UserId = User.CurrentUser.Id,
ApprovalType = CurrentApprovalRuleStep.StepType
};

thisApprove.Save();
}
else
{
thisApprove = this.Approvals.Where(x => x.UserId == User.CurrentUser.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id &&
x.Status == PurchaseOrderApproval.ApprovalStatus.Forwarded).FirstOrDefault();

if (thisApprove != null)
{
if (!thisApprove.Exists)
thisApprove.Load();

thisApprove.Status = PurchaseOrderApproval.ApprovalStatus.Approved;
thisApprove.Update();
}
else
{
thisApprove = new PurchaseOrderApproval
{
PurchaseRequestOrderId = Id,
Status = PurchaseOrderApproval.ApprovalStatus.Approved,
ApprovalRuleStepId = CurrentApprovalRuleStep.Id,
UserId = User.CurrentUser.Id,
ApprovalType = CurrentApprovalRuleStep.StepType
};

thisApprove.Save();
}
}

// Same received-quantity check as on the authorizing path, but the items are not stamped here.
if(OrderItems.Count() == 0)
OrderItems.Load();

foreach (var item in OrderItems)
{
if (item.QuantityReceived != 0 && item.QuantityReceived > item.Quantity)
{
context.Transaction.Rollback();
validationMessages.Add(PcStaticProxy.Local.GetString("PurchaseOrder", "Approve_Quantity_GreaterThanReceived_Message"));

return ApproveValidationResult.Error;
}
}

// The order stays Forwarded while approval continues.
if (this.Status != PurchaseOrderStatus.Forwarded)
this.Status = PurchaseOrderStatus.Forwarded;

// Here the parent of a revision is only validated and not retired. View rights are checked before
// the received-item rule.
if (EditParentId != null)
{
var editMainOrder = new PurchaseRequestOrder(EditParentId.Value);

if (editMainOrder.Load())
{
if (!editMainOrder.CanView())
{
context.Transaction.Rollback();
validationMessages.Add(
PcStaticProxy.Local.GetString("PurchaseOrder", "Approve_NoViewPermissionsOnParentOrder_Message"));

return ApproveValidationResult.Error;
}

editMainOrder.OrderItems.Load();

if (OrderItems.Count() == 0)
{
OrderItems.Load();
}

foreach (var parentItem in editMainOrder.OrderItems)
{
if (parentItem.QuantityReceived > 0)
{
if (OrderItems.Where(x => x.PreviousRevisionId == parentItem.Id).Count() == 0)
{
context.Transaction.Rollback();
validationMessages.Add(
string.Format(
PcStaticProxy.Local.GetString("PurchaseOrder", "Approve_RemovedReceivedQuantity_Message"),
parentItem.Description));

return ApproveValidationResult.Error;
}
}
}
}
}

//Update approval strategy data
CurrentApprovalRuleStep.ApprovalRule.Load();

// Proxy and non-proxy approvals write the same kind of audit entry.
if (!thisApprove.AsProxyOf.HasValue)
{
var fileAudit = string.Empty;

ApprovalProcessAuditTrail(thisApprove, isLastStep && this.isLastApprovalInStep, IsQuickApproval, false, out fileAudit);

using (var poat =
new OrderAuditTrail(
Id,
user.Id,
user.FullName,
orderEvent: EditParentId != null ? OrderAuditTrail.OrderEvent.PendingChangesApproved : OrderAuditTrail.OrderEvent.Approved,
comment: null, systemComment: fileAudit))
{
poat.Save();
}
}
else //Proxies order approvals...
{
var fileAudit = string.Empty;

ApprovalProcessAuditTrail(thisApprove, isLastStep && this.isLastApprovalInStep, IsQuickApproval, false, out fileAudit);

using (var poat =
new OrderAuditTrail(
Id,
user.Id,
user.FullName,
orderEvent: EditParentId != null ? OrderAuditTrail.OrderEvent.PendingChangesApproved : OrderAuditTrail.OrderEvent.Approved,
comment: null, systemComment: fileAudit))
{
poat.Save();
}
}

// Other users' forwarded approvals are archived only when this approval completes the step.
if (this.isLastApprovalInStep)
{
// Forwarded approvals archivations
foreach (var approval in this.Approvals.Where(x => x.UserId != User.CurrentUser.Id && x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id &&
x.Status == PurchaseOrderApproval.ApprovalStatus.Forwarded).ToList())
{
approval.Status = PurchaseOrderApproval.ApprovalStatus.Archived;

approval.Update();
}
}

// When the step is complete, the next step is chosen from the order total; Update then saves it
// together with the Forwarded status before the commit.
if (this.isLastApprovalInStep || this.CurrentApprovalRuleStep == null)
{
this.CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(this.CurrentApprovalRuleStep, this.CalculatedOrderTotalBaseCurrency);
}

Update();

context.Transaction.Commit();

return ApproveValidationResult.Success;
}
catch (Exception exception)
{
// Any exception rolls back the transaction, adds a generic error message and is logged.
context.Transaction.Rollback();
validationMessages.Add(
PcStaticProxy.Local.GetString("PurchaseOrder", "ApproveOrder_Error_Message"));
PcStaticProxy.Logger.Log(exception);
return ApproveValidationResult.Error;
}
}
}
#endregion

}
}
