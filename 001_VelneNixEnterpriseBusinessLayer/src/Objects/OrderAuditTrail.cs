/*
 * Maps one row of the Order_AuditTrail table, recording one event on a purchase request order with
 * the acting user, an optional secondary user, comments and a UTC timestamp. Rows are keyed on the
 * order id together with an event sequence number. Related order and user objects are built lazily
 * from the stored ids on first read, and assigning an object writes its id back into the mapped
 * field. Constructors default the system comment to empty and stamp the event time. CanInsert,
 * CanUpdate and CanDelete decide persistence from the current user's rights.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System.ComponentModel.DataAnnotations;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{

    [Table("Order_AuditTrail")]
    public class OrderAuditTrail : PersistentEntity
    {

        /// <summary>
        /// First half of a composite key; together with eventOrder it identifies one audit entry
        /// per order event.
        /// </summary>
        [Key]
        [Column("Purchase_Request_Order_ID")]
        private int purchaseRequestOrderId;
        public int PurchaseRequestOrderId
        {
            get => purchaseRequestOrderId;
            set => purchaseRequestOrderId = value;
        }

        /// <summary>
        /// Second key part, exposed read-only through EventOrder; no code in this class assigns it,
        /// so a newly constructed entry reports 0.
        /// </summary>
        [Key]
        [Column("Order_Event")]
        private int eventOrder;

        [Column("User_ID")]
        private int userId;
        public int UserId
        {
            get => userId;
            set => userId = value;
        }


        /// <summary>
        /// The enum is stored as its numeric value, so the numbers in OrderEvent are what the
        /// Event_ID column holds.
        /// </summary>
        [Column("Event_ID")]
        private OrderEvent eventId;
        public OrderEvent Event
        {
            get => eventId;
            set => eventId = value;
        }

        [Column("Event_Date")]
        private DateTime eventDate;
        public DateTime EventDate
        {
            get => eventDate;
            set => eventDate = value;
        }

        [Column("Event_UserComment")]
        private string userComment;
        public string UserComment
        {
            get => userComment;
            set => userComment = value;
        }

        [Column("Event_SystemComment")]
        private string systemComment;
        public string SystemComment
        {
            get => systemComment;
            set => systemComment = value;
        }

        /// <summary>
        /// Null means the event has no secondary user; the two-user constructor stores whatever id
        /// it is given, including 0.
        /// </summary>
        [Column("Seccondary_User_ID")]
        private int? seccondaryUserId;
        public int? SeccondaryUserId
        {
            get => seccondaryUserId;
            set => seccondaryUserId = value;
        }

        public int EventOrder => eventOrder;

        [Column("TransRefNumber")]
        private string transRefNumber;
        public string TransRefNumber
        {
            get => transRefNumber;
            set => transRefNumber = value;
        }

        [Column("User_Name")]
        private string userName;
        public string UserName
        {
            get => userName;
            set => userName = value;
        }

        [Column("Seccondary_User_Name")]
        private string seccondaryUserName;
        public string SeccondaryUserName
        {
            get => seccondaryUserName;
            set => seccondaryUserName = value;
        }

        private PurchaseRequestOrder purchaseRequestOrder;
        public PurchaseRequestOrder PurchaseRequestOrder
        {
            get
            {
                // The order is created only when nothing is cached and the id is non-zero, so an
                // id of 0 yields null. Once cached, later changes made through
                // PurchaseRequestOrderId do not replace the cached object.
                if (purchaseRequestOrder == null && purchaseRequestOrderId != 0)
                    purchaseRequestOrder = new PurchaseRequestOrder(purchaseRequestOrderId);
                return purchaseRequestOrder;
            }
            set
            {
                // The id is read from value first, so assigning null throws instead of clearing
                // the link.
                purchaseRequestOrderId = value.Id;
                purchaseRequestOrder = value;
            }
        }

        private User user;
        public User User
        {
            get
            {
                // Same lazy rule as the order: user id 0 gives null, otherwise a User is built
                // once from the id and reused.
                if (user == null && userId != 0)
                    user = new User(userId);
                return user;
            }
            set
            {
                UserId = value.Id;
                user = value;
            }
        }

        private User secondaryUser;
        public User SecondaryUser
        {
            get
            {
                // Both a null id and an id of 0 count as no secondary user, matching the 0 the
                // two-user constructor may store.
                if (secondaryUser == null && seccondaryUserId != null && seccondaryUserId != 0)
                    secondaryUser = new User(seccondaryUserId.Value);
                return secondaryUser;
            }
            set
            {
                // Writing through SeccondaryUserId keeps the mapped column in step with the cached
                // object; a null value throws here.
                SeccondaryUserId = value.Id;
                secondaryUser = value;
            }
        }

        /// <summary>
        /// Numbers are persisted, so existing members must keep their values; 28 to 39 are unused.
        /// </summary>
        public enum OrderEvent
        {
            Created = 1,
            Updated = 2,
            Forwarded = 3,
            Reviewed = 4,
            Approved = 5,
            Rejected = 6,
            Printed = 7,
            Emailed = 8,
            Cancelled = 9,
            Edited = 10,
            Closed = 11,
            ClosedIncomplete = 12,
            GoodsReceived = 13,
            GoodsReturned = 14,
            PendingChangesApproved = 15,
            PendingChangesRejected = 16,
            Reopened = 17,
            PendingChangesForwarded = 18,
            DocumentUploaded = 19,
            DocumentDownloaded = 20,
            DocumentUpdated = 21,
            DocumentDeleted = 22,
            PendingChangesAuthorised = 23,
            OrderAuthorised = 24,
            SendWithEmail = 25,
            NotSendWithEmail = 26,
            IncreaseDepartmentBudget = 27,
            NotificationSent = 40,
            PrintedSent = 41,
            CompleteInvoicing = 42,
            OpenInvoicing = 43,
            ViewedBySupplier = 44,
            SupplierDownloadedPDF = 45,
            BatchCloseReceiving = 46,
            BatchCloseInvoicing = 47,
            BatchArchive = 48,
            AcceptedBySupplier = 49,
            RejectedBySupplier = 50,
            SentBackToRequester = 51,
            PendingChangesSentBackToRequester = 52,
        }

        /// <summary>
        /// Every other constructor chains to this one, so SystemComment is never left null by
        /// construction.
        /// </summary>
        public OrderAuditTrail() => SystemComment = string.Empty;
        public OrderAuditTrail(int purchaseRequestOrderId, OrderEvent eventId)
                              : this() 
        {
            this.purchaseRequestOrderId = purchaseRequestOrderId;
            this.eventId = eventId;
        }

        /// <summary>
        /// id is the purchase request order id; the secondary user is explicitly cleared and the
        /// event time is taken as UTC now.
        /// </summary>
        public OrderAuditTrail(int id, int userId, string userFullName, string comment, OrderEvent orderEvent, string systemComment = "")
                             : this(id, orderEvent) 
        {
            UserId = userId;
            UserName = userFullName;
            UserComment = comment;
            SeccondaryUserId = null;
            TransRefNumber = string.Empty;
            SystemComment = systemComment;
            EventDate = DateTime.UtcNow;
        }

        /// <summary>
        /// Same as the single-user form but also records a secondary user's id and name, for
        /// example 5 and "A B", on the same event.
        /// </summary>
        public OrderAuditTrail(int id, int userId, int secondaryUserId, string userName, string secondaryUserName, string comment, OrderEvent orderEvent, string systemComment = "")
                             : this(id, orderEvent)
        {
            UserId = userId;
            UserName = userName;
            UserComment = comment;
            SeccondaryUserName = secondaryUserName;
            SeccondaryUserId = secondaryUserId;
            TransRefNumber = string.Empty;
            SystemComment = systemComment;
            EventDate = DateTime.UtcNow;
        }

        /// <summary>
        /// Only a system user may change an existing audit entry.
        /// </summary>
        public override bool CanUpdate()
        {
            var authenticatedUser = User.CurrentUser as User;
            return authenticatedUser.IsSystem;
        }

        /// <summary>
        /// Deletion follows the same system-only rule as updating.
        /// </summary>
        public override bool CanDelete()
        {
            var authenticatedUser = User.CurrentUser as User;
            return authenticatedUser.IsSystem;
        }

        public override bool CanInsert()
        {
            var authenticatedUser = User.CurrentUser as User;
            // Any single right in this list is enough to add an entry, e.g. a user with only
            // cancellation rights can still insert the entry for a cancelled order.
            if (authenticatedUser.IsSystem || authenticatedUser.HasAnyOrderViewRights || authenticatedUser.HasEditPermissionForPO || authenticatedUser.HasEditPermissionForPR
                || authenticatedUser.HasDeletePermissionForPR || authenticatedUser.HasDeletePermissionForPO || authenticatedUser.HasAnyEditPurchaseOrderRights || authenticatedUser.HasAnyEditPurchaseRequisitionRights || authenticatedUser.HasAnyOrderCancellationRights || authenticatedUser.HasAnyOrderBehalfRights)
            {
                return true;
            }

            return false;
        }
    }
}
