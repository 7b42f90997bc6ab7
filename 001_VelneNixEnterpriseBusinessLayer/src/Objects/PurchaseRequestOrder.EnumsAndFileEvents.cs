/*
 * Declares the enumerations used by purchase requisitions and orders, and overrides three
 * file-event handlers that react when a file on an order is deleted, moved or downloaded. Each
 * handler takes the current user, saves an OrderAuditTrail entry with a localized message, and for
 * delete and move also loads the matching Document record by order id and file name and updates
 * its flags. The download handler depends on the fields fileAuditTrailEnabled,
 * useSupplierOrderAuditTrailMessage and emailGuidForOrderAuditTrail being set before it runs. In
 * all three handlers, exceptions are logged and not rethrown.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Audit.Interfaces;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer;
using VelneNix.Shared.StorageManagers;
using VelneNix.Shared.StorageManagers.EventArguments;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public partial class PurchaseRequestOrder : ShAuditBase, ISinglePrimaryKeyEntity, IAttributeContainer, IApprovable, IGuidIdentifiable
    {
        #region Filter Enum
        /// <summary>
        /// Query modes for loading an order. Because each value is explicit, reordering the members
        /// does not change their numbers.
        /// </summary>
        public enum Filter
        {
            ByPurchaseOrderNumber = 0,
            ByCurrency = 1,
            ByOrderGuidAndSupplierGuid = 2,
            ByGuid = 3,
            ByGuidAndCompanyGuid = 4,
        }
        #endregion

        #region ApproveValidationResult Enum

        /// <summary>
        /// Outcomes of an approval check. Success is 4 rather than 0, so an unassigned value of
        /// this type defaults to AlreadyApproved, not Success.
        /// </summary>
        public enum ApproveValidationResult
        {
            AlreadyApproved = 0,
            StatusNotCorrect = 1,
            HasNoApprovalRights = 2,
            AccountsBreached = 3,
            Success = 4,
            Authorize = 5,
            Error = 6,
            MontlyLimitExceeded = 7,
        }

        #endregion

        #region ForwardValidationResult Enum

        /// <summary>
        /// Here Success is 0, so an unassigned value of this type defaults to Success.
        /// </summary>
        public enum ForwardValidationResult
        {
            Success = 0,
            Error = 1,
            RequiredListedApproversError = 2
        }

        #endregion

        #region ReceiveGoodsChangeValidationCondition Enum
        /// <summary>
        /// Conditions that can be reported when validating a change to received goods. The first
        /// member is 0, so it is also this type's default value.
        /// </summary>
        public enum ReceiveGoodsChangeValidationCondition
        {
            AtLeastOneValueRequired = 0,
            ItemQuantityMissing = 1,
            ItemQuantityInvalid = 2,
            ItemQuantityNegative = 3,
            QuantityTooLarge = 4,
            UnhandledException = 5,
            HasNoInventoryRights = 6,
            ReturnedInAnotherProcess = 7,
            NoNumberingScheme = 8,
        }
        #endregion
        #region EmailNotificationEvent Enum
        /// <summary>
        /// The values are not contiguous (0, 6, 8). Casting another number such as 7 to this type
        /// gives a value with no named member.
        /// </summary>
        public enum EmailNotificationEvent
        {
            All = 0,
            PurchaseOrderAuthorisation = 6,
            PurchaseOrderApproval = 8,
        }

        #endregion

        #region PurchaseOrderStatus Enum
        /// <summary>
        /// Numbering starts at 1, so a default value of 0 is not a defined status. The Description
        /// attribute text can be read through reflection on each member.
        /// </summary>
        public enum PurchaseOrderStatus
        {
            [Description("Purchase Requisition that has not been authorized.")] PurchaseRequisition = 1,
            [Description("Purchase Requisition that has been rejected by an authorising user.")] RejectedPurchaseRequisition = 2,
            [Description("Forwarded Purchase Requisition.")] Forwarded = 3,
            [Description("Authorised PO which has not been sent.")] Unsent = 4,
            [Description("Authorised PO, which has been sent to the supplier but for which no goods have yet been received")] Sent = 5,
            [Description("Some but not all goods have been received against the order")] Partial = 6,
            [Description("All requested goods have been received.")] Closed = 7,
            [Description("All requested goods have not been received but the user wants to mark the order as closed nonetheless")] ClosedIncomplete = 8,
            [Description("Orders which have been cancelled.")] Cancelled = 9,
            [Description("Orders that have been replaced by an edited order.")] Historic = 10,
            [Description("Requisitions which have been cancelled.")] CancelledRequisition = 11,
        }
        #endregion
        #region PurchaseOrderStatusGroup

        /// <summary>
        /// Each Description holds a number as a string, and it differs from the member's own value;
        /// for example Open is 1 but carries "8". Code reading it must parse the string.
        /// SavedOrInApprovalProcess has no Description, so any lookup of that attribute finds none
        /// for it.
        /// </summary>
        public enum PurchaseOrderStatusGroup
        {
            [Description("8")] Open = 1,
            [Description("1")] InCreation = 2,
            [Description("7")] Approved = 3,
            [Description("6")] EditedNotApproved = 4,
            [Description("19")] Closed = 5,
            [Description("23")] CancelledOrder = 6,
            [Description("24")] Rejected = 7,
            [Description("17")] PartiallyReceived = 8,
            [Description("9")] ApprovedUnreceived = 9,
            [Description("11")]Sent = 10,
            [Description("10")]Unsent = 11,
            [Description("2")] InApprovalProcess = 12,
            [Description("5")] PartiallyApprovedForwarded = 13,
            [Description("18")] Edited = 14,
            [Description("25")] CancelledRequisition = 15,
            [Description("20")] ClosedCompleted = 16,
            [Description("21")] ClosedIncompleted = 17,
            [Description("3")] ForwarderForFirstApproval = 18,
            [Description("4")] PartiallyApprovedNotForwarded = 19,
            [Description("22")] NotApproved = 20,
            [Description("26")] ManuallyCompleted = 21,
            SavedOrInApprovalProcess = 22,
            [Description("12")] SentNotSeen = 23,
            [Description("13")] SentSeen = 24,
            [Description("14")] SentPrinted = 25,
            [Description("15")] SentAccepted = 26,
            [Description("16")] SentRejected = 27
        }

        #endregion
        #region SupplierAcceptStatus

        /// <summary>
        /// Numbering starts at 1, so 0 is not a defined supplier status.
        /// </summary>
        public enum SupplierAcceptStatus
        {
            [Description("Purchase Order that has printed.")] POPrinted = 1,
            [Description("Purchase Order that has't been viewed by supplier.")] PONotViewed = 2,
            [Description("Purchase Order that has been viewed by supplier.")] POViewed = 3,
            [Description("Purchase Order that has been accepted by supplier.")] POAccepted = 4,
            [Description("Purchase Order that has been rejected by supplier.")] PORejected = 5,
        }
        #endregion
        #region PurchaseOrderEditStatus
        /// <summary>
        /// The edit state of a requisition or order within its revision chain, numbered from 1.
        /// </summary>
        public enum PurchaseOrderEditStatus
        {
            [Description("PR/PO is the most recently edited. It will appear in searches.")] Current = 1,
            [Description("PO has changed, but not yet accepted. It will NOT appear in searches, only visible vis the revision history.")] Pending = 2,
            [Description("PO has been replaced by a later edit. It will NOT appear in searches, only visible vis the revision history.")] Historic = 3,
            [Description("Pending PO has been rejected.")] Rejected = 4,
        }
        #endregion

        /// <summary>
        /// Supplier is 0, so it is the value an unassigned field of this type holds.
        /// </summary>
        public enum PaidBy
        {
            Supplier = 0,
            Us = 1,
            Client = 2,
            Collection = 3,
            NoDelivery = 4
        }

        /// <summary>
        /// Records the deletion in the order's audit trail, then marks the stored document as
        /// archived instead of removing the record. The audit entry is saved first, so if saving it
        /// throws, the document is never archived; the exception is only logged.
        /// </summary>
        public override void PersistentEntity_FileDeleted(object sender, FileEventArgs args)
        {
            try
            {
                // If CurrentUser is not a User, the cast throws, and the catch below logs it.
                var user = (User)User.CurrentUser;

                using (var auditTrail = new OrderAuditTrail(Id, user.Id, user.FullName, null, OrderAuditTrail.OrderEvent.DocumentDeleted, string.Format(StaticProxy.Local.GetString("Shared", "AuditTrail_DocumentDeleted_Message"), args.FileName, user.FullName)))
                {
                    auditTrail.Save();
                }

                // A deletion does not change the attached state, so the lookup uses
                // args.IsAttached as it stands. If Load returns false, no record matches and
                // nothing is updated.
                var document = new Document(Document.Filter.ByObjectAndName, id, args.FileName, args.IsAttached, EntityType.PurchaseOrder);
                if (document.Load())
                {
                    document.IsAttached = args.IsAttached;
                    document.IsArchived = true;
                    document.Update();
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }
        }

        /// <summary>
        /// Handles a file moving between the attached and non-attached sets. The audit event is
        /// chosen by the file's new state: not attached gives NotSendWithEmail, and attached gives
        /// SendWithEmail.
        /// </summary>
        public override void PersistentEntity_FileMoved(object sender, FileEventArgs args)
        {
            try
            {
                var user = (User)User.CurrentUser;
                if (!args.IsAttached)
                {
                    using (var auditTrail = new OrderAuditTrail(Id, user.Id, user.FullName, null, OrderAuditTrail.OrderEvent.NotSendWithEmail, string.Format(StaticProxy.Local.GetString("Shared", "AuditTrail_NotSendWithEmail_Message"), args.FileName, user.FullName)))
                    {
                        auditTrail.Save();
                    }
                }
                else
                {
                    using (var auditTrail = new OrderAuditTrail(Id, user.Id, user.FullName, null, OrderAuditTrail.OrderEvent.SendWithEmail, string.Format(StaticProxy.Local.GetString("Shared", "AuditTrail_SendWithEmail_Message"), args.FileName, user.FullName)))
                    {
                        auditTrail.Save();
                    }
                }

                // The stored record still holds the state from before the move, so the lookup
                // inverts args.IsAttached. For example, a move into the attachments arrives with
                // IsAttached true; the code finds the record stored with false and then sets it to
                // true.
                var document = new Document(Document.Filter.ByObjectAndName, id, args.FileName, !args.IsAttached, EntityType.PurchaseOrder);
                if (document.Load())
                {
                    document.IsAttached = args.IsAttached;
                    document.Update();
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }
        }

        /// <summary>
        /// The base handler always runs first. An audit entry is written only when
        /// fileAuditTrailEnabled is set and the current user is not a support user.
        /// </summary>
        public override void PersistentEntity_FileDownloaded(object sender, FileEventArgs args)
        {
            base.PersistentEntity_FileDownloaded(sender, args);

            if (fileAuditTrailEnabled)
            {
                try
                {
                    var user = (User)User.CurrentUser;
                    if (!user.IsSupportUser)
                    {
                        // This empty string is the fallback if the supplier branch finds no single
                        // matching email record.
                        var message = string.Empty;

                        // In supplier mode, the email audit trails are searched by the stored
                        // email GUID. Only exactly one match produces the supplier message; zero
                        // or several matches leave the message empty, and the entry is still saved
                        // with it.
                        if (useSupplierOrderAuditTrailMessage)
                        {
                            var emailAuditTrails = new EmailAuditTrailCollection(EmailAuditTrailCollection.Filter.BySearchParameters, null, Base.EntityType.PurchaseOrder, null, emailGuidForOrderAuditTrail.ToString());
                            if (emailAuditTrails.Load() && emailAuditTrails.Count == 1)
                            {
                                var emailAuditTrail = emailAuditTrails[0];
                                // The supplier message uses the email's recipient and the email
                                // creator's name, not the current user's name.
                                message = string.Format(StaticProxy.Local.GetString("Shared", "AuditTrail_DocumentDownloadedBySupplier_Message"), args.FileName, emailAuditTrail.To, emailAuditTrail.CreatedByName);
                            }
                        }
                        else
                        {
                            message = string.Format(StaticProxy.Local.GetString("Shared", "AuditTrail_DocumentDownloaded_Message"), args.FileName, user.FullName);
                        }

                        // Whichever message was built above, the event type saved is always
                        // DocumentDownloaded.
                        using (var auditTrail = new OrderAuditTrail(Id, user.Id, user.FullName, null, OrderAuditTrail.OrderEvent.DocumentDownloaded, message))
                        {
                            auditTrail.Save();
                        }
                    }
                }
                catch (Exception ex)
                {
                    StaticProxy.Logger.Log(ex);
                }
            }
        }

        /// <summary>
        /// True for a works order link that is active, not deleted, and belongs to an order other
        /// than this one or its EditParentId. Links held by this order or the order it was edited
        /// from are therefore not counted as belonging elsewhere.
        /// </summary>
        private bool IsActiveWorksOrderItemOfOtherOrder( PurchaseRequestOrderItemWorksOrderItem x )
        {
            return x.IsActive && !x.IsDeleted && x.PurchaseRequestOrderId != Id && x.PurchaseRequestOrderId != EditParentId;
        }

        /// <summary>
        /// Applies exactly the same test as IsActiveWorksOrderItemOfOtherOrder, so the two give the
        /// same result for any item.
        /// </summary>
        private bool IsActiveWorksOrderItemOfAnotherOrder( PurchaseRequestOrderItemWorksOrderItem x )
        {
            return x.IsActive && !x.IsDeleted && x.PurchaseRequestOrderId != Id && x.PurchaseRequestOrderId != EditParentId;
        }
    }
}
