/*
 * Models an in-app notification row with its sender, recipient, optional second user, type, and
 * the entity it refers to, plus a link and read and deleted flags. Single notifications are
 * written through Create, Update, Archive and SetAsRead, each of which calls the inherited Save or
 * Update directly, with no transaction or permission check. CreateForListOfUsers builds the entity
 * link once through GetUrl. It then loads each listed user by e-mail and saves one notification
 * per active user, with the current user as sender.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// An in-app notification for one user (UserId) about an entity, sent by FromUserId. ToUserId
    /// is a second user the event names, such as the one an item was forwarded to.
    /// </summary>
    [Table("Notification")]
    public class Notification : ShAuditBase, ISinglePrimaryKeyEntity
    {
        /// <summary>
        /// Stored as ints in Type and NotificationChannel.NotificationType; the service layer
        /// casts its own enum to this one by number, so the numbers match it.
        /// </summary>
        public enum NotificationTypes
        {
            /// <summary>
            /// None is 0, the value a new notification's Type holds until it is set.
            /// </summary>
            None = 0,
            POApprovalRequestSentToMe = 1,
            POMyPoApproved = 2,
            POMyPoFinalyApproved = 3,
            POMyPOAutomaticApprovalError = 4,
            POMyPOApprovalOutOfOfficeError = 5,
            POMyPORejected = 6,
            POMyPOCancelled = 7,
            Comment = 8,
            InvoiceApproval = 9,
            InvoiceAuthorisation = 10,
            InvoiceRejection = 11,
            GoodsReceived = 12,
            GoodsReturned = 13,
            InvoiceNotification = 14,
            DepartmentBudgetClosed = 15,
            InventoryOrderApprovalRequestSentToMe = 16,
            InventoryMyOrderApproved = 17,
            InventoryMyOrderFinallyApproved = 18,
            InventoryMyOrderAutomaticApprovalError = 19,
            InventoryMyOrderApprovalOutOfOfficeError = 20,
            InventoryMyOrderRejected = 21,
            InventoryMyOrderCancelled = 22,
            WorksOrderOrderApprovalRequestSentToMe = 23,
            WorksOrderMyOrderApproved = 24,
            WorksOrderMyOrderFinallyApproved = 25,
            WorksOrderMyOrderAutomaticApprovalError = 26,
            WorksOrderMyOrderApprovalOutOfOfficeError = 27,
            WorksOrderMyOrderRejected = 28,
            WorksOrderMyOrderCancelled = 29,
            SupplierApprovalRequestSentToMe = 30,
            MySupplierApproved = 31,
            MySupplierFinallyApproved = 32,
            MySupplierRejected = 33,
            MySupplierApprovalOutOfOfficeError = 34,
            MySupplierAutomaticApprovalError = 35,
            DepartmentBudgetIncreaseRequestSentToMe = 36,
            MySupplierImportedFromXeroNotification = 37,
            MyGlCodesImportedFromXeroNotification = 38,
            MyTaximportFromXeroNotification = 39,
            MyDepartmentImportedFromXeroNotification = 40,
            MyCostCodeImportedFromXeroNotification = 41,
            MySupplierImportedFromTwinfieldNotification = 42,
            MyDepartmentImportedFromTwinfieldNotification = 43,
            MyCostCodeImportedFromTwinfieldNotification = 44,
            MyGlCodesImportedFromTwinfieldNotification = 45,
            MyTaxImportedFromTwinfieldNotification = 46,
            MySupplierImportedfromQuickBooksNotification = 47,
            MyGlCodesImportedFromQuickBooksNotification = 48,
            MyTermImportedFromQuickBooksNotification = 49,
            MyCostcodeImportedFromQuickBooksNotification = 50,
            MyDepartmentImportedFromQuickBooksNotification = 51,
            SupplierAcceptedPOSentByMe = 52,
            SupplierRejectedPOSentByMe = 53,
            SupplierUpdatedConfirmedDeliveryDateOnPOSentByMe = 54,
            SupplierAddedCommentToThePOSentByMe = 55,
            MyTaxImportedFromQuickBooksNotification = 56,
            MyLocationImportedFromQuickBooksNotification = 57,
            MySupplierimportFromNetSuiteNotification = 58,
            MyTermimportFromNetSuiteNotification = 59,
            MyDepartmentimportFromNetSuiteNotification = 60,
            MyGlCodesimportFromNetSuiteNotification = 61,
            MyDeliveryLocationimportFromNetSuiteNotification = 62,
            MyCostCodesimportFromNetSuiteNotification = 63,
            MyTaxImportedFromNetSuiteNotification = 64,
            MyItemImportedFromNetSuiteNotification = 65,
            POMyPOSentBackToMe = 66,
            POMyPOForwarded = 67,
            InventoryMyOrderForwarded = 68,
            WorksOrderMyOrderForwarded = 69,
            SupplierMySupplierForwarded = 70
        }

        /// <summary>
        /// Stored as ints in NotificationChannel.ChannelType. The in-app (UI) and e-mail channels
        /// are 1 and 2, Teams and Slack 3 and 4, as the service layer reads them.
        /// </summary>
        public enum ChannelTypes
        {
            InApp = 1,
            Email = 2,
            MSTeams = 3,
            Slack = 4,
            WhatsApp = 5,
            SMS = 6
        }

        /// <summary>
        /// Numbered in order: NoPermissions 0, Error 1, Success 2. None of the methods below return
        /// NoPermissions.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }

        [Key]
        [Column("Id")]
        private int id;

        [Column("UserId")]
        private int userId;

        [Column("FromUserId")]
        private int fromUserId;

        /// <summary>
        /// Nullable, unlike UserId and FromUserId; CreateForListOfUsers passes its optional userid
        /// here unchanged.
        /// </summary>
        [Column("ToUserId")]
        private int? toUserId;

        [Column("Type")]
        private NotificationTypes type;

        [Column("EntityId")]
        private int? entityId;

        /// <summary>
        /// Stored as a plain int. CreateForListOfUsers fills it by casting a Base.EntityType.
        /// </summary>
        [Column("EntityType")]
        private int entityType;

        [Column("Description")]
        private string description;

        [Column("Link")]
        private string link;

        [Column("LinkLabel")]
        private string linkLabel;

        [Column("IsRead")]
        private bool isRead;

        /// <summary>
        /// The soft-delete flag that Archive sets.
        /// </summary>
        [Column("IsDelete")]
        private bool isDelete;

        /// <summary>
        /// The four name fields are VirtualColumn fields with public setters, so they are not
        /// written as Column fields like UserId.
        /// </summary>
        [VirtualColumn("FromUserFirstName")]
        private string fromUserFirstName;

        [VirtualColumn("FromUserLastName")]
        private string fromUserLastName;

        [VirtualColumn("ToUserFirstName")]
        private string toUserFirstName;

        [VirtualColumn("ToUserLastName")]
        private string toUserLastName;

        public Notification()
        {
        }

        public Notification(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Unlike the other entities here, Id has a public setter as well as the constructor.
        /// </summary>
        public int Id { get { return id; } set { id = value; } }
        public int UserId { get { return userId; } set { userId = value; } }
        public int FromUserId { get { return fromUserId; } set { fromUserId = value; } }
        public int? ToUserId { get { return toUserId; } set { toUserId = value; } }
        public NotificationTypes Type { get { return type; } set { type = value; } }
        public int? EntityId { get { return entityId; } set { entityId = value; } }
        public int EntityType { get { return entityType; } set { entityType = value; } }
        public string Description { get { return description; } set { description = value; } }
        public string Link { get { return link; } set { link = value; } }
        public string LinkLabel { get { return linkLabel; } set { linkLabel = value; } }
        public bool IsRead { get { return isRead; } set { isRead = value; } }
        public bool IsDelete { get { return isDelete; } set { isDelete = value; } }
        public string FromUserFirstName { get { return fromUserFirstName; } set { fromUserFirstName = value; } }
        public string FromUserLastName { get { return fromUserLastName; } set { fromUserLastName = value; } }
        public string ToUserFirstName { get { return toUserFirstName; } set { toUserFirstName = value; } }
        public string ToUserLastName { get { return toUserLastName; } set { toUserLastName = value; } }

        /// <summary>
        /// The entity's address below the root URL, or null when there is no entity or its type
        /// has no class to build.
        /// </summary>
        public string GetUrl(int? entityId, Base.EntityType entityType)
        {
            // No entity id means no link, and the entity type is then never looked at.
            if (!entityId.HasValue)
                return null;
            // EntityTypeCreator builds an instance from the id and type. A null result, for a type
            // it has no class for, gives a null link.
            PersistentEntity entity = EntityTypeCreator.GetEntityInstance(entityId.Value, entityType);
            return entity?.UrlWithoutRoot;
        }

        /// <summary>
        /// Calls the inherited Save with no permission check or transaction. A false return gives
        /// Error and the AddError message; an exception is not caught here.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            if (!Save())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Notification_AddError_Message"));
                return ValidationResult.Error;
            }
            return ValidationResult.Success;
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            // base.Update() targets the inherited parameterless method. A false return maps to
            // Error with the EditError message.
            if (!base.Update())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Notification_EditError_Message"));
                return ValidationResult.Error;
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// Marks the notification deleted; the row stays.
        /// </summary>
        public ValidationResult Archive()
        {
            // Returns only a result, with no message list. IsDelete stays true in memory even when
            // the save fails.
            IsDelete = true;
            return base.Update() ? ValidationResult.Success : ValidationResult.Error;
        }

        public ValidationResult SetAsRead()
        {
            // Sets IsRead before saving, so a failed save leaves the in-memory flag true while
            // returning Error.
            IsRead = true;
            return base.Update() ? ValidationResult.Success : ValidationResult.Error;
        }

        /// <summary>
        /// Creates one notification for each listed user (by e-mail address) that loads and is
        /// active, sent by the current user. A null list creates none.
        /// </summary>
        public static void CreateForListOfUsers(List<string> userEmails, NotificationTypes type, int? entityId, Base.EntityType entityType, string comment = null, string objectCode = null, int? userid = null)
        {
            // An empty list also creates nothing, though the link below is still worked out first.
            if (userEmails == null)
                return;

            // The link depends only on the entity, so it is computed once for all recipients. An
            // instance is needed because GetUrl is not static. A null entityId gives a null link,
            // and notifications are still created.
            string link = new Notification().GetUrl(entityId, entityType);
            foreach (string email in userEmails)
            {
                // Looks each user up by e-mail address. A repeated address is looked up again and
                // gets a second notification.
                User user = new User(email);
                // Addresses that do not load, and users who are inactive, are skipped without any
                // report.
                if (!user.Load() || !user.IsActive)
                    continue;

                // The sender is always the current user. Description takes the comment, LinkLabel
                // takes objectCode, and the enum is stored as its int value.
                var notification = new Notification
                {
                    UserId = user.Id,
                    FromUserId = User.CurrentUser.Id,
                    ToUserId = userid,
                    Type = type,
                    EntityId = entityId,
                    EntityType = (int)entityType,
                    Description = comment,
                    Link = link,
                    LinkLabel = objectCode
                };
                // Save's return value is discarded and the method returns void, so callers get no
                // per-recipient outcome, and the loop goes on to the next address.
                notification.Save();
            }
        }
    }
}
