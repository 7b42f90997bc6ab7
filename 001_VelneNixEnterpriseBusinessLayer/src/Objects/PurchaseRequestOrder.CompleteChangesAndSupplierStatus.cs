/*
 * Completes a purchase order that has been authorised or revised, and records what happens to it
 * after it leaves the buyer: being sent or printed, viewed, accepted or rejected by the supplier,
 * and supplier changes to the delivery date. CompleteChanges checks the order's state and copies
 * the authoriser and requester details from ParentOrder. When the order is a revision
 * (EditParentId set), it also retires the parent order as Historic and carries the parent's files
 * and approvals over. SetToSent, UpdateSupplierAcceptanceStatus and SupplierUpdateDeliveryDate
 * write OrderAuditTrail entries inside transaction contexts, and the last two may also create a
 * Comment addressed to the user who sent the supplier email. Exceptions raised inside their try
 * blocks are logged, rolled back and turned into a false or Error result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Xml;
using Newtonsoft.Json;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.DAL.ObjectExtensions;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Shared;
using static VelneNix.Enterprise.BusinessLayer.Shared.ControlTag;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using StaticProxy = VelneNix.Shared.BusinessLayer.StaticProxy;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
  public partial class PurchaseRequestOrder : ShAuditBase, Interfaces.IApprovable, Interfaces.IGuidIdentifiable
  {
    /// <summary>
    /// Returns Success only after every check passes and the transaction commits, and collects the
    /// messages for the caller in validationMessages. The three guard checks run before any
    /// transaction is opened, so a failure there leaves no database changes behind.
    /// </summary>
    public ApproveValidationResult CompleteChanges(out List<string> validationMessages)
    {
      var parentFilesInfos = new List<string>();
      validationMessages = new List<string>();
      var currentUser = (User)User.CurrentUser;

      if (!Exists)
      {
        validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "PurchaseOrder_NotExists_Message"));
        return ApproveValidationResult.Error;
      }

      if (IsDeleted)
      {
        // The order is identified by OrderNumber, falling back to RequisitionNumber while no order
        // number has been generated.
        validationMessages.Add(string.Format(StaticProxy.Local.GetString("PurchaseOrder", "Approve_OrderArchived_Message"), string.IsNullOrEmpty(OrderNumber) ? RequisitionNumber : OrderNumber));
        return ApproveValidationResult.StatusNotCorrect;
      }

      if (Status != PurchaseOrderStatus.Forwarded && Status != PurchaseOrderStatus.PurchaseRequisition)
      {
        validationMessages.Add(string.Format(StaticProxy.Local.GetString("PurchaseOrder", "Approve_StatusNotCorrect_Message"), string.IsNullOrEmpty(OrderNumber) ? RequisitionNumber : OrderNumber));
        return ApproveValidationResult.StatusNotCorrect;
      }

      // ParentOrder must load with AuthorizedById set, because SetAccounts reads
      // AuthorizedById.Value. These two calls sit outside the try block, so an exception here
      // reaches the caller instead of becoming an Error result.
      ParentOrder.Load();

      ExPurchaseRequestOrder.SetAccounts(this, ParentOrder.AuthorizedById.Value);

      // Everything from here to Commit runs in one transaction context, so the item saves, the
      // parent's retirement and the copied approvals are committed together at the end.
      using (var context = DatabaseAccessContext.CreateTransactionContext())
      {
        try
        {
          // Only an order that is not a revision gets a new order number; a revision keeps the
          // number it already has. An empty result means generation failed, and the out parameter
          // replaces validationMessages with GenerateOrderNumber's own messages.
          if (!EditParentId.HasValue)
          {
            OrderNumber = GenerateOrderNumber(out validationMessages);

            if (string.IsNullOrEmpty(OrderNumber))
            {
              return ApproveValidationResult.Error;
            }
          }

          // Items are loaded from the database only when none are in memory, so items already held
          // by this instance are used as they are.
          if (OrderItems.Count() == 0) OrderItems.Load();

          foreach (var item in OrderItems)
          {
            // An item that has received more than its ordered quantity stops completion. For
            // example, Quantity 5 with QuantityReceived 7 rolls back and fails, while
            // QuantityReceived 0 is skipped by the first test.
            if (item.QuantityReceived != decimal.Zero && item.QuantityReceived > item.Quantity)
            {
              context.Transaction.Rollback();
              validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "Approve_Quantity_GreaterThanReceived_Message"));
              return ApproveValidationResult.Error;
            }

            // Each item that passes is stamped with the UTC time and saved at once. A later item
            // that fails the check therefore triggers a rollback after earlier items were already
            // updated in this transaction.
            item.DateAuthorized = DateTime.UtcNow;
            item.Update();
          }

          // AuthorizedBy is loaded before its Email, FirstName and LastName are copied into this
          // order's authoriser fields.
          EditStatus = PurchaseOrderEditStatus.Current;
          ParentOrder.AuthorizedBy.Load();

          AuthorizedById = ParentOrder.AuthorizedById.Value;
          authorizedEmail = ParentOrder.AuthorizedBy.Email;
          authorizedDate = ParentOrder.BudgetingDate;
          authorizedFirstName = ParentOrder.AuthorizedBy.FirstName;
          authorizedLastName = ParentOrder.AuthorizedBy.LastName;

          requestedById = ParentOrder.RequestedById;
          requestedEmail = ParentOrder.RequestedEmail;
          requestedDate = ParentOrder.RequestedDate;
          requestedFirstName = ParentOrder.RequestedFirstName;
          requestedLastName = ParentOrder.RequestedLastName;

          // An existing BudgetingDate is kept; otherwise it takes the parent's BudgetingDate,
          // which was copied into authorizedDate just above.
          if (!BudgetingDate.HasValue) BudgetingDate = authorizedDate;

          // Runs before Update, so any change it makes to this order is saved by that call.
          UpdateGoodsReceivedStatus();

          Update();

          // For a revision, the order it replaces is retired. Its received lines must still be
          // covered and the user must be able to view it; it is then marked Historic, and its
          // files and approvals are copied to this order.
          if (EditParentId.HasValue)
          {
            var parent = new PurchaseRequestOrder(EditParentId.Value);

            // If the parent cannot be loaded, this whole block is skipped and completion still
            // reaches Commit and Success.
            if (parent.Load())
            {
              if (parent.IsDeleted)
              {
                validationMessages.Add(string.Format(StaticProxy.Local.GetString("PurchaseOrder", "Approve_OrderArchived_Message"), string.IsNullOrEmpty(OrderNumber) ? RequisitionNumber : OrderNumber));
                return ApproveValidationResult.StatusNotCorrect;
              }

              parent.OrderItems.Load();

              if (OrderItems.Count() == 0)
              {
                OrderItems.Load();
              }

              foreach (var parentItem in parent.OrderItems)
              {
                // Every parent line with received goods needs a line in this revision whose
                // PreviousRevisionId equals its Id. For example, a parent line with 3 received and
                // no matching revision line rolls back, and the message names that line's
                // description.
                if (parentItem.QuantityReceived > 0)
                {
                  if (OrderItems.Where(x => x.PreviousRevisionId == parentItem.Id).Count() == 0)
                  {
                    context.Transaction.Rollback();
                    validationMessages.Add(string.Format(StaticProxy.Local.GetString("PurchaseOrder", "Approve_RemovedReceivedQuantity_Message"), parentItem.Description));
                    return ApproveValidationResult.Error;
                  }
                }
              }

              // The view check comes before the parent is modified, so a user without view rights
              // on the parent leaves it untouched.
              if (!parent.CanView())
              {
                context.Transaction.Rollback();
                validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "Approve_NoViewPermissionsOnParentOrder_Message"));
                return ApproveValidationResult.Error;
              }

              // Clearing EditPendingChangeId and setting Historic retires the parent.
              // UpdateRevisions then runs with this order as the current one.
              parent.EditPendingChangeId = null;
              parent.Status = PurchaseOrderStatus.Historic;

              parent.Update();

              ExPurchaseRequestOrder.UpdateRevisions(this);

              // The file audit trail is switched off only while the parent's files are copied. The
              // finally block switches it back on even if the copy throws.
              try
              {
                fileAuditTrailEnabled = false;
                CopyFromParentToEntityDirectory(parent, out parentFilesInfos);
              }
              finally
              {
                fileAuditTrailEnabled = true;
              }

              // Each parent approval is recreated under this order's Id with the same date, user,
              // notes, type, rule step, status and proxy settings, so the revision keeps the
              // parent's approval history.
              if (parent.Approvals.Load())
              {
                foreach (var approve in parent.Approvals)
                {
                  new PurchaseOrderApproval
                  {
                    PurchaseRequestOrderId = Id,
                    Date = approve.Date,
                    UserId = approve.UserId,
                    Notes = approve.Notes,
                    ApprovalType = approve.ApprovalType,
                    ApprovalRuleStepId = approve.ApprovalRuleStepId,
                    Status = approve.Status,
                    AsProxyOf = approve.AsProxyOf,
                    InheritApprovePermissions = approve.InheritApprovePermissions
                  }.Save();
                }
              }
            }
          }

          // Runs for both new orders and revisions, just before the single commit.
          ExPurchaseRequestOrder.UpdatePurchaseOrderDetails(this);

          context.Transaction.Commit();

          return ApproveValidationResult.Success;
        }
        catch (Exception ex)
        {
          // Any exception rolls the transaction back and is logged, and the caller receives a
          // generic localized message rather than the exception text.
          context.Transaction.Rollback();
          validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "ApproveOrder_Error_Message"));
          StaticProxy.Logger.Log(ex);

          return ApproveValidationResult.Error;
        }
      }
    }
    /// <summary>
    /// When items are in memory, the method asks the supplier-item filter whether any of their
    /// ItemIds carry the tag. Items without an ItemId are left out, so ItemIds 4 and 9 become
    /// "4,9". When no items are in memory, it queries this order's items by Id and tag instead.
    /// </summary>
    public bool HasItemsWithControlTag(TagType itemControlTag)
    {
      if (OrderItems.Count() != 0)
      {
        string itemIds = string.Join(",", OrderItems.Where(x => x.ItemId.HasValue).Select(x => x.ItemId.Value.ToString()));

        var supplierItemsControlTags = new SupplierItemCollection(SupplierItemCollection.Filter.ByItemListAndControlTag, itemIds, itemControlTag);

        supplierItemsControlTags.Load();

        return supplierItemsControlTags.Count > 0;
      }
      else
      {
        var orderItemCollection = new PurchaseRequestOrderItemCollection(PurchaseRequestOrderItemCollection.Filter.ByOrderAndControlTag, Id, itemControlTag);
        orderItemCollection.Load();
        return orderItemCollection.Count > 0;
      }
    }
    /// <summary>
    /// Takes one of three paths: punch-out orders, orders whose supplier email opening is tracked,
    /// and all others. Where an audit entry is written, it is committed in its own transaction
    /// before Status changes, so a failed audit write returns false with the status untouched.
    /// Returns Update's result when the status is saved, otherwise true.
    /// </summary>
    public bool SetToSent(bool changeStatus)
    {
      if (FromPunchOut)
      {
        // Punch-out orders log only when changeStatus is set and the order is Unsent. The entry is
        // recorded as Emailed with the automatic-send message, and this path does not exclude
        // support users.
        if (changeStatus && Status == PurchaseOrderStatus.Unsent)
        {
          using (var context = DatabaseAccessContext.CreateTransactionContext())
          {
            try
            {
              var user = (User)User.CurrentUser;
              using (var auditTrail = new OrderAuditTrail(
                  Id,
                  user.Id,
                  user.FullName,
                  string.Empty,
                  OrderAuditTrail.OrderEvent.Emailed,
                  string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_PunchOutAutomaticallySent_Message"), user.FullName)))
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

          // Status is checked again after the audit commit. Moving to Sent makes Update's result
          // the method's result.
          if (Status == PurchaseOrderStatus.Unsent)
          {
            Status = PurchaseOrderStatus.Sent;
            return Update();
          }
          else
          {
            return true;
          }
        }
        else
          return true;
      }
      // When settings track whether the supplier opened the email and the order has a supplier,
      // the path depends on changeStatus and Seen. With changeStatus set and Seen empty, the print
      // may also mark the order sent; otherwise only a Printed entry is logged.
      if (ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.TrackIfSupplierHasOpenedEmail
          && SupplierId.HasValue)
      {
        if (changeStatus && !Seen.HasValue)
        {
          using (var context = DatabaseAccessContext.CreateTransactionContext())
          {
            try
            {
              var user = (User)User.CurrentUser;
              // Support users leave no audit entry, but the status change after this block still
              // runs for them.
              if (!user.IsSupportUser)
              {
                var message = "AuditTrail_Printed_Message";

                var orderAuditTrail = OrderAuditTrail.OrderEvent.Printed;
                // A live Unsent order is logged as PrintedSent with its own message; any other
                // order is logged as a plain print.
                if (!IsDeleted && Status == PurchaseOrderStatus.Unsent)
                {
                  message = "AuditTrail_PrintedSentPrinted_Message";
                  orderAuditTrail = OrderAuditTrail.OrderEvent.PrintedSent;
                }

                using (var auditTrail = new OrderAuditTrail(
                      Id,
                      user.Id,
                      user.FullName,
                      string.Empty,
                      orderAuditTrail,
                      string.Format(StaticProxy.Local.GetString("PurchaseOrder", message), user.FullName)))
                {
                  auditTrail.Save();
                }

                context.Transaction.Commit();
              }
            }
            catch (Exception ex)
            {
              context.Transaction.Rollback();
              StaticProxy.Logger.Log(ex);
              return false;
            }
          }

          // Only a live Unsent order moves to Sent and is saved; other orders return true without
          // an Update.
          if (!IsDeleted && Status == PurchaseOrderStatus.Unsent)
          {
            Status = PurchaseOrderStatus.Sent;
            return Update();
          }

          return true;
        }
        else
        {
          // Reached when changeStatus is false or Seen already has a value, so the print is logged
          // and the status is left as it is.
          using (var context = DatabaseAccessContext.CreateTransactionContext())
          {
            try
            {
              var user = (User)User.CurrentUser;
              if (!user.IsSupportUser)
              {
                using (var auditTrail = new OrderAuditTrail(
                  Id,
                  user.Id,
                  user.FullName,
                  string.Empty,
                  OrderAuditTrail.OrderEvent.Printed,
                  string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_Printed_Message"), user.FullName)))
                {
                  auditTrail.Save();
                }

                context.Transaction.Commit();
              }
            }
            catch (Exception ex)
            {
              context.Transaction.Rollback();
              StaticProxy.Logger.Log(ex);
              return false;
            }
          }
        }

        return true;
      }
      else
      {
        // Without punch-out or tracking, an Unsent order with changeStatus set is logged as
        // PrintedSent. It then becomes Sent unless it is deleted or Cancelled.
        if (Status == PurchaseOrderStatus.Unsent & changeStatus)
        {
          using (var context = DatabaseAccessContext.CreateTransactionContext())
          {
            try
            {
              var user = (User)User.CurrentUser;
              if (!user.IsSupportUser)
              {
                using (var auditTrail = new OrderAuditTrail(
                  Id,
                  user.Id,
                  user.FullName,
                  string.Empty,
                  OrderAuditTrail.OrderEvent.PrintedSent,
                  string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_PrintedSent_Message"), user.FullName)))
                {
                  auditTrail.Save();
                }

                context.Transaction.Commit();
              }
            }
            catch (Exception ex)
            {
              context.Transaction.Rollback();
              StaticProxy.Logger.Log(ex);
              return false;
            }
          }

          if (!IsDeleted && Status != PurchaseOrderStatus.Cancelled)
          {
            Status = PurchaseOrderStatus.Sent;
          }

          // Update runs even when the status was not changed, and its result is returned.
          return Update();
        }
        else
        {
          // In every remaining case, only a Printed entry is logged, for non-support users, and
          // the method returns true.
          using (var context = DatabaseAccessContext.CreateTransactionContext())
          {
            try
            {
              var user = (User)User.CurrentUser;
              if (!user.IsSupportUser)
              {
                using (var auditTrail = new OrderAuditTrail(
                  Id,
                  user.Id,
                  user.FullName,
                  string.Empty,
                  OrderAuditTrail.OrderEvent.Printed,
                  string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_Printed_Message"), user.FullName)))
                {
                  auditTrail.Save();
                }

                context.Transaction.Commit();
              }
            }
            catch (Exception ex)
            {
              context.Transaction.Rollback();
              StaticProxy.Logger.Log(ex);
              return false;
            }
          }
        }

        return true;
      }
    }
    /// <summary>
    /// Records a supplier's response to an emailed order. Status fields change only while the order
    /// is Sent, but the audit entry and optional comment are written whatever the status unless the
    /// current user is a support user. commentReference is set only when a comment is created, and
    /// the method returns false after a rollback if anything throws.
    /// </summary>
    public bool UpdateSupplierAcceptanceStatus(EmailAuditTrail emailAuditTrail, SupplierAcceptStatus status, string comment, string supplierName, ref Comment commentReference)
    {
      using (var context = DatabaseAccessContext.CreateTransactionContext())
      {
        try
        {
          // SupplierPOStatus and Seen are set only on Sent orders and then passed to
          // ExPurchaseRequestOrder.UpdateSupplierAcceptanceStatus; orders in other statuses keep
          // their values.
          if (Status == PurchaseOrderStatus.Sent)
          {
            SupplierPOStatus = status;
            Seen = true;
            ExPurchaseRequestOrder.UpdateSupplierAcceptanceStatus(this);
          }

          var currentUser = User.CurrentUser as User;

          // A null current user counts the same as a non-support user, so logging happens in both
          // cases.
          if (currentUser == null || (currentUser != null && !currentUser.IsSupportUser))
          {
            // The audit entry and comment are attributed to the user loaded with Id 1, not to the
            // current user.
            var supplier = new User(1);

            supplier.Load();

            // A version suffix is added only when the order has revisions other than itself. For
            // example, EditRevisionNumber 2 yields " (<version text> 2)" inside the message.
            var revision = string.Empty;
            Revisions.Load();

            if (Revisions != null && Revisions.Where(x => x.Id != this.Id).Count() > 0)
            {
              revision = string.Format(" ({0} {1})",
                StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_Version_Text"),
                this.EditRevisionNumber);
            }

            // Starts with the viewed event and message, so a status outside the three cases below
            // is logged as viewed.
            var eventType = OrderAuditTrail.OrderEvent.ViewedBySupplier;
            var message = string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_ViewedBySupplier_Message"), orderNumber, revision, emailAuditTrail.To, emailAuditTrail.CreatedByName);

            switch (status)
            {
              case SupplierAcceptStatus.POViewed:
                eventType = OrderAuditTrail.OrderEvent.ViewedBySupplier;
                message = string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_ViewedBySupplier_Message"), orderNumber, revision, emailAuditTrail.To, emailAuditTrail.CreatedByName);
                break;
              // The accepted message reads ConfirmedDeliveryDate.Value, so acceptance needs a
              // confirmed delivery date already on the order. Without one, the exception goes to
              // the catch block and the method returns false.
              case SupplierAcceptStatus.POAccepted:
                eventType = OrderAuditTrail.OrderEvent.AcceptedBySupplier;
                message = string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_AcceptedBySupplier_Message"),
                    orderNumber,
                    revision,
                    emailAuditTrail.To,
                    emailAuditTrail.CreatedByName,
                    supplierName,
                    ConfirmedDeliveryDate.Value.ToString(global::VelneNix.Shared.BusinessLayer.ConfigurationManagement.ShConfigurationManager.Instance.Formatting.TableDateFormat));
                break;
              case SupplierAcceptStatus.PORejected:
                eventType = OrderAuditTrail.OrderEvent.RejectedBySupplier;
                message = string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_RejectedBySupplier_Message"), orderNumber, revision, emailAuditTrail.To, emailAuditTrail.CreatedByName, supplierName);
                break;
            }

            // A null comment is stored as an empty string in the audit entry.
            OrderAuditTrail orderAuditTrail = new OrderAuditTrail(Id,
            supplier.Id,
            supplier.FullName,
            comment != null ? comment : string.Empty,
            eventType,
            message);

            orderAuditTrail.CreateOrderAuditTrail();

            // A Comment is created only for an acceptance or rejection that carries text. It is
            // addressed to the user who sent the email (CreatedById), so that user is the
            // subscriber notified.
            if ((status == SupplierAcceptStatus.POAccepted || status == SupplierAcceptStatus.PORejected) && !string.IsNullOrEmpty(comment))
            {
              var userToNotify = new User(emailAuditTrail.CreatedById);
              userToNotify.Load();

              var newComment = new Comment()
              {
                CommentDate = DateTime.UtcNow,
                UserId = supplier.Id,
                SentTo = emailAuditTrail.To,
                EntityType = (int)VelneNix.Enterprise.BusinessLayer.Base.EntityType.PurchaseOrder,
                EntityId = Id,
                Value = message + Environment.NewLine + "Supplier comment: " + comment,
                EventMessage = StaticProxy.Local.GetString("Shared", "AuditTrail_CommentAdded_Message"),
                ToSubscribers = new UserCollection()
                {
                  userToNotify
                }
              };

              var errorMessages = new List<string>();
              newComment.Create(out errorMessages, false);

              commentReference = newComment;
            }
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
    /// Saves a supplier's new confirmed delivery date and logs it as a NotificationSent audit
    /// entry, with an optional comment to the user who sent the email. Unlike the acceptance
    /// method, it does not depend on the order's status. For a support user nothing changes, not
    /// even the date.
    /// </summary>
    public bool SupplierUpdateDeliveryDate(EmailAuditTrail emailAuditTrail, DateTime confirmedDeliveryDate, string comment, string supplierName, ref Comment commentReference)
    {
      using (var context = DatabaseAccessContext.CreateTransactionContext())
      {
        try
        {
          var currentUser = User.CurrentUser as User;

          if (currentUser == null || (currentUser != null && !currentUser.IsSupportUser))
          {
            var supplier = new User(1);
            supplier.Load();

            // The message is built before the assignment, so it shows the old
            // ConfirmedDeliveryDate (which must already have a value) next to the new one, both in
            // TableDateFormat.
            var message =
              string.Format(StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_UpdateDeliveryDateBySupplier_Message"),
                ConfirmedDeliveryDate.Value.ToString(global::VelneNix.Shared.BusinessLayer.ConfigurationManagement.ShConfigurationManager.Instance.Formatting.TableDateFormat),
                confirmedDeliveryDate.ToString(global::VelneNix.Shared.BusinessLayer.ConfigurationManagement.ShConfigurationManager.Instance.Formatting.TableDateFormat),
                supplierName);

            ConfirmedDeliveryDate = confirmedDeliveryDate;

            // The new date is saved before the audit entry is written.
            Update();

            var revision = string.Empty;
            Revisions.Load();

            if (Revisions != null && Revisions.Where(x => x.Id != this.Id).Count() > 0)
            {
              revision = string.Format(" ({0} {1})",
                StaticProxy.Local.GetString("PurchaseOrder", "AuditTrail_Version_Text"),
                this.EditRevisionNumber);
            }

            var eventType = OrderAuditTrail.OrderEvent.NotificationSent;

            OrderAuditTrail orderAuditTrail = new OrderAuditTrail(Id,
              supplier.Id,
              supplier.FullName,
              comment != null ? comment : string.Empty,
              eventType,
              message);

            orderAuditTrail.CreateOrderAuditTrail();

            // Only a non-empty comment produces a Comment. Its text adds the supplier's comment,
            // name and new confirmed date, while EventMessage carries the audit message itself.
            if (!string.IsNullOrEmpty(comment))
            {
              var userToNotify = new User(emailAuditTrail.CreatedById);
              userToNotify.Load();

              var deliveryDateText = (ConfirmedDeliveryDate.HasValue) ? Environment.NewLine + "Confirmed Delivery Date: " + ConfirmedDeliveryDate.Value.ToString(global::VelneNix.Shared.BusinessLayer.ConfigurationManagement.ShConfigurationManager.Instance.Formatting.TableDateFormat) : "";

              var newComment = new Comment()
              {
                CommentDate = DateTime.UtcNow,
                UserId = supplier.Id,
                SentTo = emailAuditTrail.To,
                EntityType = (int)VelneNix.Enterprise.BusinessLayer.Base.EntityType.PurchaseOrder,
                EntityId = Id,
                Value = message + Environment.NewLine + "Supplier comment: " + comment + Environment.NewLine + "Name: " + supplierName + deliveryDateText,
                EventMessage = message,
                ToSubscribers = new UserCollection()
                {
                  userToNotify
                }
              };

              var errorMessages = new List<string>();
              newComment.Create(out errorMessages, false);

              commentReference = newComment;
            }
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
  }
}
