/*
 * Wraps an order audit trail entity. Each record ties one event on a purchase request order to an
 * acting user, an optional secondary user, user and system comments, an event date and a
 * transaction reference. Properties read or write the wrapped Target, and EventOrder has no
 * setter. A record is built empty, from an order id and an event, or from an existing entity. Save
 * returns the entity's own result. Implicit operators convert between wrapper and entity, mapping
 * null to null.
 */
using Entities = VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using System;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// serves for user activity tracking
    /// </summary>
    public class SlOrderAuditTrail : SlObject<Entities.OrderAuditTrail>
    {

        public int PurchaseRequestOrderId
        {
            get { return Target.PurchaseRequestOrderId; }
            set { Target.PurchaseRequestOrderId = value; }
        }

        public int UserId
        {
            get { return Target.UserId; }
            set { Target.UserId = value; }
        }

        /// <summary>
        /// Reading goes through EnumMap.ByName, while writing casts by number. For the setter,
        /// SlOrderEvent numbers must match Entities.OrderAuditTrail.OrderEvent.
        /// </summary>
        public SlOrderEvent Event
        {
            get { return EnumMap.ByName<SlOrderEvent>(Target.Event); }
            set { Target.Event = (Entities.OrderAuditTrail.OrderEvent)value; }
        }

        public DateTime EventDate
        {
            get { return Target.EventDate; }
            set { Target.EventDate = value; }
        }

        public string UserComment
        {
            get { return Target.UserComment; }
            set { Target.UserComment = value; }
        }

        public string SystemComment
        {
            get { return Target.SystemComment; }
            set { Target.SystemComment = value; }
        }

        /// <summary>
        /// Nullable, so an entry can be recorded with no secondary user.
        /// </summary>
        public int? SeccondaryUserId
        {
            get { return Target.SeccondaryUserId; }
            set { Target.SeccondaryUserId = value; }
        }

        /// <summary>
        /// Read-only; the sequence value is supplied by the entity.
        /// </summary>
        public int EventOrder
        {
            get { return Target.EventOrder; }
        }

        public string TransRefNumber
        {
            get { return Target.TransRefNumber; }
            set { Target.TransRefNumber = value; }
        }

        public string UserName
        {
            get { return Target.UserName; }
            set { Target.UserName = value; }
        }

        public string SeccondaryUserName
        {
            get { return Target.SeccondaryUserName; }
            set { Target.SeccondaryUserName = value; }
        }

        /// <summary>
        /// The getter casts the related entity to SlPurchaseRequestOrder and the setter assigns the
        /// wrapper to the entity property; User and SecondaryUser below follow the same pattern.
        /// </summary>
        public SlPurchaseRequestOrder PurchaseRequestOrder
        {
            get { return (SlPurchaseRequestOrder)Target.PurchaseRequestOrder; }
            set { Target.PurchaseRequestOrder = value; }
        }

        public SlUser User
        {
            get { return (SlUser)Target.User; }
            set { Target.User = value; }
        }

        public SlUser SecondaryUser
        {
            get { return (SlUser)Target.SecondaryUser; }
            set { Target.SecondaryUser = value; }
        }

        public SlOrderAuditTrail()
        {
        }

        /// <summary>
        /// Starts a new entry for the given order, casting the event by number to the entity's
        /// event enum. The user, comments and other fields can then be set through the properties.
        /// </summary>
        public SlOrderAuditTrail(int purchaseRequestOrderId, SlOrderEvent eventOrder)
        {
            targetEntity = new Entities.OrderAuditTrail(purchaseRequestOrderId, (Entities.OrderAuditTrail.OrderEvent)eventOrder);
        }

        protected internal SlOrderAuditTrail(Entities.OrderAuditTrail auditTrail) : base(auditTrail)
        {
        }

        public static implicit operator Entities.OrderAuditTrail(SlOrderAuditTrail slAuditTrail)
        {
            return ReferenceEquals(slAuditTrail, null) ? null : slAuditTrail.Target;
        }

        public static implicit operator SlOrderAuditTrail(Entities.OrderAuditTrail auditTrail)
        {
            return ReferenceEquals(auditTrail, null) ? null : new SlOrderAuditTrail(auditTrail);
        }

        /// <summary>
        /// Returns whatever the entity's Save reports.
        /// </summary>
        public bool Save()
        {
            return Target.Save();
        }

        /// <summary>
        /// Numbers jump from 27 to 40. Any value passed through the setter or constructor is cast
        /// by number, so the entity enum must have a member with that same number.
        /// </summary>
        public enum SlOrderEvent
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
            RejectedBySupplier = 50
        }
    }
}
