/*
 * Implements five actions on a purchase request order: cancelling, emailing, editing through a
 * pending revision, and manually completing or reopening invoicing. Each returns a success flag
 * plus localized messages in validationMessages. Each first rejects an order that does not exist,
 * and some apply further permission or status checks. Each then changes this object's fields in
 * memory and persists them with Update inside a transaction context, together with an
 * OrderAuditTrail entry. If anything throws inside that transaction, it is rolled back, the
 * exception is logged and the method returns false. Edit also builds and saves a separate revision
 * first, then links it to this order as its pending change.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using StaticProxy = VelneNix.Shared.BusinessLayer.StaticProxy;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public partial class PurchaseRequestOrder : ShAuditBase, ISinglePrimaryKeyEntity, IAttributeContainer, IApprovable, IGuidIdentifiable
    {
        #region Methods

        /// <summary>
        /// Cancels the specified reason for cancelling.
        /// </summary>
        /// <param name="reasonForCancelling">The reason for cancelling.</param>
        /// <param name="validationMessages">The validation messages.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public bool Cancel(string reasonForCancelling, out List<string> validationMessages)
        {
            // Checks run in a fixed order and stop at the first failure, so the caller gets one
            // message: existence, permission, status, received goods, then linked invoices.
            User Usr = (User)User.CurrentUser;
            validationMessages = new List<string>();

            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "PurchaseOrder_NotExists_Message"));
                return false;
            }
            else
            {
                if (!CanCancel())// check permissions
                {
                    validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "CancelOrder_InsufficientPermissions_Message"));
                    return false;
                }
                else
                {

                    // Only Unsent, Sent, PurchaseRequisition and Forwarded orders may be
                    // cancelled; any other status, including Cancelled itself, is refused here.
                    if ((Status == PurchaseOrderStatus.Unsent
                        || Status == PurchaseOrderStatus.Sent
                        || Status == PurchaseOrderStatus.PurchaseRequisition
                        || Status == PurchaseOrderStatus.Forwarded
                    ) == false)
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "CancelOrder_OrderCanNotBeCancelled_Message"));
                        return false;
                    }
                    else
                    {

                        #region Validate goods received

                        // Any received quantity above zero blocks cancellation; for example, 0.5
                        // units received is enough to refuse.
                        if (TotalQuantityReceived > decimal.Zero)
                        {
                            validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "CancelOrder_GoodsAlreadyReceived_Message"));
                            return false;
                        }

                        #endregion
                        #region Validate linked invoices

                        // The invoice item collection is loaded before counting so the check sees
                        // stored invoice lines; a single linked line is enough to refuse.
                        InvoiceItems.Load();
                        if (InvoiceItems.Count > 0)
                        {
                            validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "CancelOrder_OrderAlreadyInvoiced_Message"));
                            return false;
                        }
                        #endregion

                        // All writes below share this transaction, so the approvals, pending
                        // change, order, works-order links and audit entry are committed together
                        // or rolled back together when an exception is caught.
                        using (DatabaseAccessContext Ctx = DatabaseAccessContext.CreateTransactionContext())
                        {
                            try
                            {
                                #region Archive previous approvals if current is forwarded
                                // For a forwarded order, forwarded approvals at the current rule
                                // step that belong to other users are marked Archived. The current
                                // user's own approvals and approvals at other steps are left as
                                // they are.
                                if (this.Status == PurchaseOrderStatus.Forwarded)
                                {
                                    this.Approvals.Load();
                                    if (this.CurrentApprovalRuleStep != null && this.Approvals != null && this.Approvals.Count() > 0)
                                    {
                                        // ToList materialises the matches before the loop, so
                                        // changing each approval's status does not alter the
                                        // sequence being enumerated.
                                        foreach (PurchaseOrderApproval Approval in this.Approvals.Where(x => x.UserId != User.CurrentUser.Id && x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id && x.Status == PurchaseOrderApproval.ApprovalStatus.Forwarded).ToList())
                                        {
                                            Approval.Status = PurchaseOrderApproval.ApprovalStatus.Archived;
                                            Approval.Update();
                                        }
                                    }
                                }
                                #endregion

                                // An order with an empty OrderNumber is treated as a requisition
                                // and becomes CancelledRequisition; for example, an empty number
                                // gives CancelledRequisition and 'PO-12' gives Cancelled.
                                Status = PurchaseOrderStatus.Cancelled;
                                if (string.IsNullOrEmpty(this.OrderNumber)) Status = PurchaseOrderStatus.CancelledRequisition;
                                // The canceller's id, email and names are copied onto the order as
                                // a snapshot, along with the UTC time, and are written by the
                                // Update call below.
                                cancelledById = Usr.Id;
                                cancelledDate = DateTime.UtcNow;
                                cancelledEmail = Usr.Email;
                                cancelledFirstName = Usr.FirstName;
                                cancelledLastName = Usr.LastName;

                                //Cancel Pending change as well if any
                                if (this.PendingChange != null)
                                {
                                    // The linked pending revision is loaded and cancelled only
                                    // while its edit status is still Pending; other edit states
                                    // are left alone.
                                    this.PendingChange.Load();
                                    if (this.PendingChange.EditStatus == PurchaseOrderEditStatus.Pending)
                                    {
                                        this.PendingChange.Status = PurchaseOrderStatus.Cancelled;
                                        this.PendingChange.Update();
                                    }
                                }

                                // Persists the status and cancellation fields set above onto this
                                // order, within the transaction.
                                Update();

                                #region Cancel work order automatic links
                                // When the works order module is visible, each works-order link on
                                // each loaded item is deactivated and flagged deleted rather than
                                // removed, and each link is saved on its own.
                                if (this.IsModuleVisible(WORKSORDER_MODULE_NAME))
                                {
                                    OrderItems.Load();
                                    foreach (PurchaseRequestOrderItem pt in OrderItems)
                                    {
                                        pt.WorksOrderItems.Load();
                                        foreach (PurchaseRequestOrderItemWorksOrderItem Link in pt.WorksOrderItems)
                                        {
                                            Link.IsActive = false;
                                            Link.IsDeleted = true;
                                            Link.Update();
                                        }
                                    }
                                }
                                #endregion

                                // The audit message uses the requisition wording when OrderNumber
                                // is empty and the order wording otherwise, formatted with the
                                // user's full name; the free-text reason is stored in the entry as
                                // given.
                                using (OrderAuditTrail LogEntry = new OrderAuditTrail(Id, Usr.Id, Usr.FullName, reasonForCancelling, OrderAuditTrail.OrderEvent.Cancelled, string.Format((string.IsNullOrEmpty(this.OrderNumber) ? StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_CancelRequisition_Message") : StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_CancelOrder_Message")), Usr.FullName)))
                                {
                                    LogEntry.Save();
                                }

                                // Only reaching this commit makes the cancellation permanent; the
                                // method then falls through to return true.
                                Ctx.Transaction.Commit();
                            }
                            catch (Exception Ex1)
                            {
                                // Any exception undoes every write in the transaction, adds a
                                // message, logs the error and reports failure.
                                Ctx.Transaction.Rollback();
                                validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "CancelOrder_InsufficientPermissions_Message"));
                                StaticProxy.Logger.Log(Ex1);
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Emails the specified emails.
        /// </summary>
        /// <param name="emails">The emails.</param>
        /// <param name="validationMessages">The validation messages.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public bool Email(List<string> emails, out List<string> validationMessages, bool isAutomaticEmail = false)
        {
            // Emailing checks only that the order exists. Moving the status to Sent relies on the
            // enum's numeric order: any status ranked below Sent is promoted, and later statuses
            // are kept.
            User Usr = (User)User.CurrentUser;
            validationMessages = new List<string>();
            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "PurchaseOrder_NotExists_Message"));
                return false;
            }
            else
            {
                //If order was unsent Set it to email
                if((int)Status < (int)PurchaseOrderStatus.Sent)
                    Status = PurchaseOrderStatus.Sent;

                #region If configured to track email open, also reset supplier status

                // Supplier open-tracking applies only when the setting is on and the order has a
                // supplier. A Seen flag that was never set is initialised to false with
                // PONotViewed. For an edited revision (EditParentId set), the flag is reset
                // whenever at least one email audit entry exists for this order, marking the order
                // as not yet viewed again.
                if (PcApplicationSettings.Instance.ApplicationSettings.TrackIfSupplierHasOpenedEmail && SupplierId.HasValue)
                {
                    if (!Seen.HasValue)
                    {
                        Seen = false;
                        SupplierPOStatus = SupplierAcceptStatus.PONotViewed;
                    }
                    else if (EditParentId != null) {
                        // The filter uses this order's Id and the PurchaseOrder entity type, and
                        // leaves the remaining search parameters null.
                        EmailAuditTrailCollection emailAudit = new EmailAuditTrailCollection(EmailAuditTrailCollection.Filter.BySearchParameters, Id, EntityType.PurchaseOrder, null, null);
                        emailAudit.Load();
                        if (emailAudit != null && emailAudit.Count >= 1) {
                            Seen = false;
                            SupplierPOStatus = SupplierAcceptStatus.PONotViewed;
                        }
                    } 
                }

                #endregion

                // The status and tracking fields set above exist only in memory until Update runs
                // inside this transaction, alongside the audit entry.
                using (DatabaseAccessContext Ctx = DatabaseAccessContext.CreateTransactionContext())
                {
                    try
                    {
                        #region Save audit trail

                        // Update runs first, so the order's new status and tracking state are
                        // saved before the audit entry that records the email.
                        Update();

                        string revisionNumber = string.Empty;
                        // A revision suffix is added only when the revisions collection loads and
                        // holds at least one record other than this order. For example,
                        // EditRevisionNumber 3 gives a space, then the localized version label and
                        // 3 in parentheses; an order with no other revisions gets an empty suffix.
                        if (this.Revisions != null && this.Revisions.Load() && this.Revisions.Where(x => x.Id != this.Id).Count() > 0)
                        {
                            revisionNumber = string.Format(" ({0} {1})", StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_Version_Text"), this.EditRevisionNumber);
                        }
                        var approvalTypeProcess = StaticProxy.Local.GetString("Admin", "ApprovalRule_ApprovalProcessType_ManualCustomName");
                        
                        // The format arguments, in order, are: order number, revision suffix,
                        // localized process-type name, recipients joined with ';', and a person's
                        // name. Two recipients become 'first;second'. Manual emails credit the
                        // current user; automatic ones switch to the automatic process name and
                        // RequestedByFullName.
                        var auditTrailMsg = string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_OrderEmailedManually_Message"), new object[] { this.orderNumber, revisionNumber, StaticProxy.Local.GetString("Admin", "ApprovalRule_ApprovalProcessType_ManualCustomName"), String.Join(";", emails), Usr.FullName });
                        if(isAutomaticEmail)
                            auditTrailMsg = string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_OrderEmailedAutomatically_Message"), new object[] { this.orderNumber, revisionNumber, StaticProxy.Local.GetString("Admin", "ApprovalRule_ApprovalProcessType_AutomaticCustomName"), String.Join(";", emails), RequestedByFullName });

                        // The entry is recorded under the current user's id and name even for
                        // automatic emails, and its reason is empty.
                        using (OrderAuditTrail LogEntry = new OrderAuditTrail(Id, Usr.Id, Usr.FullName, string.Empty, OrderAuditTrail.OrderEvent.Emailed, auditTrailMsg))
                        {
                            LogEntry.Save();
                        }

                        Ctx.Transaction.Commit();
                        #endregion
                    }
                    catch (Exception Ex1)
                    {
                        // On an exception the transaction is rolled back and the error logged; no
                        // message is added, so false can come back with an empty list.
                        Ctx.Transaction.Rollback();
                        StaticProxy.Logger.Log(Ex1);
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Edits the specified reason for editing.
        /// </summary>
        /// <param name="reasonForEditing">The reason for editing.</param>
        /// <param name="validationMessages">The validation messages.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public bool Edit(string reasonForEditing, out List<string> validationMessages)
        {
            // Editing never changes this order's lines directly. It builds a new
            // PurchaseRequestOrder revision copied from this one, saves it, then records it on
            // this order as the pending change.
            User Usr = (User)User.CurrentUser;
            validationMessages = new List<string>();
            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "PurchaseOrder_NotExists_Message"));
                return false;
            }
            else
            {
                // Only one pending change may exist at a time. A positive EditPendingChangeId
                // means an earlier edit is still recorded, so a second edit is refused before any
                // copying starts.
                if (EditPendingChangeId != null && EditPendingChangeId > 0)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "EditOrder_OrderHasPendingChanges_Message"));
                    return false;
                }
                else
                {
                    if (!CanEdit())// check permissions
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "EditOrder_InsufficientPermissions_Message"));
                        return false;
                    }
                    else
                    {
                        // The header is copied field by field. The revision starts as a
                        // PurchaseRequisition with EditStatus Pending, points back through
                        // EditParentId, and takes the next revision number; for example, editing
                        // revision 2 produces revision 3.
                        PurchaseRequestOrder NewRevision = new PurchaseRequestOrder();
                        NewRevision.requestedById = RequestedById;
                        NewRevision.RequestedDate = RequestedDate;
                        NewRevision.OrderNumber = OrderNumber;
                        NewRevision.DepartmentId = DepartmentId;
                        NewRevision.DepartmentName = DepartmentName;
                        NewRevision.CompanyId = CompanyId;
                        NewRevision.CompanyCode = CompanyCode;
                        NewRevision.SupplierId = SupplierId;
                        NewRevision.SupplierName = SupplierName;
                        NewRevision.SupplierCode = SupplierCode;
                        NewRevision.SupplierAddress = SupplierAddress;
                        NewRevision.SupplierPhone = SupplierPhone;
                        NewRevision.SupplierEmail = SupplierEmail;
                        NewRevision.SupplierFax = SupplierFax;
                        NewRevision.SupplierFAO = SupplierFAO;
                        NewRevision.DeliveryId = DeliveryId;
                        NewRevision.DeliveryName = DeliveryName;
                        NewRevision.DeliveryAddress = DeliveryAddress;
                        NewRevision.DeliveryPhone = DeliveryPhone;
                        NewRevision.DeliveryDate = DeliveryDate;
                        NewRevision.DeliveryPaidBy = DeliveryPaidBy;
                        NewRevision.Terms = Terms;
                        NewRevision.VatStatus = VatStatus;
                        NewRevision.BaseCurrencyId = BaseCurrencyId;
                        NewRevision.OrderCurrencyId = OrderCurrencyId;
                        NewRevision.CurrencyConvRate = CurrencyConvRate;
                        NewRevision.Comments = Comments;
                        NewRevision.SupplierComments = SupplierComments;
                        NewRevision.OrderTotal = OrderTotal;
                        NewRevision.Status = PurchaseOrderStatus.PurchaseRequisition;
                        NewRevision.IsDeleted = IsDeleted;
                        NewRevision.SageImported = SageImported;
                        NewRevision.EditComment = reasonForEditing;
                        NewRevision.EditParentId = Id;
                        NewRevision.EditByUserId = Usr.Id;
                        NewRevision.EditStatus = PurchaseOrderEditStatus.Pending;
                        NewRevision.EditRevisionNumber = this.EditRevisionNumber + 1;
                        NewRevision.TermId = TermId;
                        NewRevision.BudgetingDate = BudgetingDate;
                        NewRevision.Seen = Seen;
                        NewRevision.SupplierPOStatus = SupplierPOStatus;
                        NewRevision.ConfirmedDeliveryDate = this.ConfirmedDeliveryDate;
                        NewRevision.Tax = Tax;
                        NewRevision.FromPunchOut = FromPunchOut;

                        #region Copy Attributes
                        // Only attributes present on the new revision are filled. Each is matched
                        // to this order's attribute by UniqueId, and only the first stored value
                        // (value, display name and export value) is copied. Attributes with no
                        // stored values stay empty.
                        foreach (ShSlAttribute attribute in NewRevision.Attributes)
                        {
                            ShSlAttribute Original = (ShSlAttribute)this.Attributes.Where(m => m.UniqueId == attribute.UniqueId).FirstOrDefault();
                            var Values = Original?.GetValues(true);
                            if (Original != null && Values != null && Values.Count() > 0)
                                attribute.AddValue(new ShSlAttributeValue(this, attribute.Definition, Values.FirstOrDefault().Value, Values.FirstOrDefault().DisplayName, Values.FirstOrDefault().ExportValue));
                        }
                        #endregion

                        #region New Order Items
                        // OrderItems is loaded before FilterItemsByPermissions is called, so the
                        // revision holds only the lines that filter returns, not necessarily every
                        // line of this order.
                        NewRevision.OrderItems = new PurchaseRequestOrderItemCollection();
                        this.OrderItems.Load();
                        foreach (PurchaseRequestOrderItem Original in FilterItemsByPermissions())
                        {
                            using (PurchaseRequestOrderItem NewItem = new PurchaseRequestOrderItem())
                            {
                                NewItem.PurchaseRequestOrderId = NewRevision.Id;
                                NewItem.Position = Original.Position;
                                NewItem.ItemId = Original.ItemId;
                                NewItem.Description = Original.Description;
                                NewItem.ChargeToId = Original.ChargeToId;
                                NewItem.ChargeToName = Original.ChargeToName;
                                NewItem.Price = Original.Price;
                                NewItem.Discount = Original.Discount;
                                NewItem.Quantity = Original.Quantity;
                                NewItem.QuantityReceived = Original.QuantityReceived;
                                NewItem.UnitOfMeasure = Original.UnitOfMeasure;
                                NewItem.UnitOfMeasureId = Original.UnitOfMeasureId;
                                NewItem.Code = Original.Code;
                                // PreviousRevisionId links each copied line to the line it came
                                // from; the received quantity and authorisation date carry over
                                // unchanged.
                                NewItem.PreviousRevisionId = Original.Id;
                                NewItem.DateAuthorized = Original.DateAuthorized;
                                NewItem.TaxId = Original.TaxId;
                                NewItem.TaxRate = Original.TaxRate;
                                NewItem.TaxCode = Original.TaxCode;
                                if (FromPunchOut) NewItem.PunchOutExternalReference = Original.PunchOutExternalReference; //Only copy for punchout purchase orders

                                #region Copy Attributes
                                // Item attributes are copied the same way as the header's: matched
                                // by UniqueId, first value only.
                                foreach (ShSlAttribute attribute in NewItem.Attributes)
                                {
                                    ShSlAttribute OriginalItem = (ShSlAttribute)Original.Attributes.Where(m => m.UniqueId == attribute.UniqueId).FirstOrDefault();
                                    var Values = OriginalItem?.GetValues(true);
                                    if (OriginalItem != null && Values != null && Values.Count() > 0)
                                        attribute.AddValue(new ShSlAttributeValue(NewItem, attribute.Definition, Values.FirstOrDefault().Value, Values.FirstOrDefault().DisplayName, Values.FirstOrDefault().ExportValue));
                                }
                                #endregion
                                #region Copy Work Order Link
                                // When the works order module is visible, each works-order link of
                                // the original line is recreated as a new active, undeleted link
                                // on the new line. The collection is created the first time a link
                                // is added.
                                if (IsModuleVisible(WORKSORDER_MODULE_NAME))
                                {
                                    Original.WorksOrderItems.Load();
                                    foreach (PurchaseRequestOrderItemWorksOrderItem WO in Original.WorksOrderItems)
                                    {
                                        PurchaseRequestOrderItemWorksOrderItem NewWO = new PurchaseRequestOrderItemWorksOrderItem();
                                        NewWO.WorksOrderItemId = WO.WorksOrderItemId;
                                        NewWO.IsActive = true;
                                        NewWO.IsDeleted = false;

                                        if (NewItem.WorksOrderItems == null)
                                            NewItem.WorksOrderItems = new PurchaseRequestOrderItemWorksOrderItemCollection();
                                        NewItem.WorksOrderItems.Add(NewWO);
                                    }
                                }
                                #endregion

                                NewRevision.OrderItems.Add(NewItem);
                            }
                        }
                        #endregion

                        // Save replaces validationMessages with its own list. If Save fails, the
                        // method returns false with those messages, before this order's
                        // EditPendingChangeId is touched.
                        if (!NewRevision.Save(out validationMessages)) return false;

                        User user = (User)User.CurrentUser;

                        // This transaction covers the follow-up work on this order: marking the
                        // pending change, deleting account rows, writing the audit entry and
                        // refreshing the details.
                        using (DatabaseAccessContext Ctx = DatabaseAccessContext.CreateTransactionContext())
                        {
                            try
                            {
                                #region Update current order

                                // Setting EditPendingChangeId is what makes the guard at the start
                                // of Edit refuse later edit calls on this order.
                                this.EditPendingChangeId = NewRevision.Id;

                                #region Delete Accounts
                                // Account rows filtered by the new revision's Id are loaded and
                                // deleted one by one.
                                PurchaseRequestOrderAccountCollection PurchaseOrderAccounts = new PurchaseRequestOrderAccountCollection(PurchaseRequestOrderAccountCollection.Filter.ByPurchaseOrder, NewRevision.Id);
                                PurchaseOrderAccounts.Load();
                                foreach (PurchaseRequestOrderAccount PurchaseOrderAccount in PurchaseOrderAccounts)
                                    PurchaseOrderAccount.Delete();
                                #endregion

                                Update();
                                #endregion
                                #region Create audit trail

                                using (OrderAuditTrail LogEntry = new OrderAuditTrail(Id, user.Id, user.FullName, reasonForEditing, OrderAuditTrail.OrderEvent.Edited, string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_OrderEdited_Message"), user.FullName)))
                                {
                                    LogEntry.Save();
                                }
                                #endregion

                                // This is called inside the transaction scope, after the audit
                                // entry and before the commit.
                                ExPurchaseRequestOrder.UpdatePurchaseOrderDetails(this);
                                Ctx.Transaction.Commit();
                            }
                            catch (Exception Ex1)
                            {
                                // On failure, a generic save error is added to the list that Save
                                // produced, and the exception is logged.
                                Ctx.Transaction.Rollback();
                                validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "Save_Error_Message"));
                                StaticProxy.Logger.Log(Ex1);
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Completes the invoicing.
        /// </summary>
        /// <param name="reasonForComplete">The reason for complete.</param>
        /// <param name="validationMessages">The validation messages.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public bool CompleteInvoicing(string reasonForComplete, out List<string> validationMessages)
        {
            // Marks invoicing as manually completed and records who did it and why. Only the
            // order's existence is checked; status and invoices are not.
            User Usr = (User)User.CurrentUser;
            validationMessages = new List<string>();

            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "PurchaseOrder_NotExists_Message"));
                return false;
            }
            else
            {
                // These three fields are set in memory first and persisted by Update inside the
                // transaction, together with the audit entry.
                IsInvoicingManuallyCompleted = true;
                InvoicingManuallyCompletedBy = Usr.Id;
                InvoicingManuallyCompletedComment = reasonForComplete;

                using (DatabaseAccessContext Ctx = DatabaseAccessContext.CreateTransactionContext())
                {
                    try
                    {
                        Update();

                        using (OrderAuditTrail LogEntry = new OrderAuditTrail(Id, Usr.Id, Usr.FullName, reasonForComplete, OrderAuditTrail.OrderEvent.CompleteInvoicing, string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_OrderInvoicingComplete_Message"), Usr.FullName)))
                        {
                            LogEntry.Save();
                        }
                        Ctx.Transaction.Commit();
                    }
                    catch (Exception Ex1)
                    {
                        // A failure is logged and returns false without adding any validation
                        // message.
                        Ctx.Transaction.Rollback();
                        StaticProxy.Logger.Log(Ex1);
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Opens the invoicing.
        /// </summary>
        /// <param name="validationMessages">The validation messages.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public bool OpenInvoicing(out List<string> validationMessages)
        {
            // Reverses CompleteInvoicing: clears the flag and the user id, and sets the comment to
            // an empty string. It then persists the change and audits it in one transaction.
            User Usr = (User)User.CurrentUser;
            validationMessages = new List<string>();

            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "PurchaseOrder_NotExists_Message"));
                return false;
            }
            else
            {
                IsInvoicingManuallyCompleted = false;
                InvoicingManuallyCompletedBy = null;
                InvoicingManuallyCompletedComment = "";

                using (DatabaseAccessContext Ctx = DatabaseAccessContext.CreateTransactionContext())
                {
                    try
                    {
                        Update();

                        // The audit entry's reason is empty because reopening takes no reason
                        // parameter.
                        using (OrderAuditTrail LogEntry = new OrderAuditTrail(Id, Usr.Id, Usr.FullName, "", OrderAuditTrail.OrderEvent.OpenInvoicing, string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_OrderInvoicingOpen_Message"), Usr.FullName)))
                        {
                            LogEntry.Save();
                        }
                        Ctx.Transaction.Commit();
                    }
                    catch (Exception Ex1)
                    {
                        // A failure is logged and returns false without adding any validation
                        // message.
                        Ctx.Transaction.Rollback();
                        StaticProxy.Logger.Log(Ex1);
                        return false;
                    }
                }

                return true;
            }
        }
        #endregion
    }
}
