/*
 * Wraps one entry in a works order's audit trail, recording an event, when it happened, which user
 * caused it and any comments. Values pass through to the wrapped Target, except UserName, which
 * lives only on the wrapper. An entry is built either from an existing business object or from an
 * order id plus an event. Save persists the wrapped entity directly.
 */
using System;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlWorksOrderAuditTrail : SlObject<WorksOrderAuditTrail>, ISinglePrimaryKeyEntity
    {
        /// <summary>
        /// Unlike the other wrappers here, Id has a setter, so the key can be assigned through the
        /// wrapper as well as read.
        /// </summary>
        public int Id { get { return Target.Id; } set { Target.Id = value; } }
        public int WorksOrderId
        {
            get { return Target.WorksOrderId; }
            set { Target.WorksOrderId = value; }
        }
        public int UserId
        {
            get { return Target.UserId; }
            set { Target.UserId = value; }
        }
        /// <summary>
        /// Casts by number between OrderEvent and WorksOrderAuditTrail.AuditTrailEvent, so both
        /// enums must keep the same values.
        /// </summary>
        public OrderEvent EventId
        {
            get { return (OrderEvent)Target.EventId; }
            set { Target.EventId = (WorksOrderAuditTrail.AuditTrailEvent)value; }
        }
        public DateTime EventDate
        {
            get { return Target.EventDate; }
            set { Target.EventDate = value; }
        }
        public string EventUserComment
        {
            get { return Target.EventUserComment; }
            set { Target.EventUserComment = value; }
        }
        public string EventSystemComment
        {
            get { return Target.EventSystemComment; }
            set { Target.EventSystemComment = value; }
        }
        /// <summary>
        /// An auto-property stored on the wrapper, not on Target. It is never passed to the
        /// business object and starts null on every wrapper the implicit conversion creates.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Starts at 1 with no zero member, so an unset OrderEvent (default 0) has no name.
        /// </summary>
        public enum OrderEvent
        {
            Created = 1,
            Updated = 2,
            Forwarded = 3,
            Reviewed = 4,
            Approved = 5,
            Rejected = 6,
            Cancelled = 7,
            DocumentUploaded = 8,
            DocumentDownloaded = 9,
            DocumentUpdated = 10,
            DocumentDeleted = 11,
            OrderAuthorised = 12,
            NotificationSent = 13,
            Printed = 14
        }

        public SlWorksOrder CurrentWorksOrder
        {
            get { return (SlWorksOrder)Target.CurrentWorksOrder; }
            set { Target.CurrentWorksOrder = value; }
        }
        public SlUser User
        {
            get { return (SlUser)Target.User; }
            set { Target.User = value; }
        }

        public SlWorksOrderAuditTrail() { }
        /// <summary>
        /// Builds a fresh business entry from the given id and event: (10, Approved) creates
        /// WorksOrderAuditTrail(10, event value 5).
        /// </summary>
        public SlWorksOrderAuditTrail(int purchaseRequestOrderId, OrderEvent eventOrder)
            : base(new WorksOrderAuditTrail(purchaseRequestOrderId, (WorksOrderAuditTrail.AuditTrailEvent)eventOrder)) { }
        protected internal SlWorksOrderAuditTrail(WorksOrderAuditTrail auditTrail) : base(auditTrail) { }

        public static implicit operator WorksOrderAuditTrail(SlWorksOrderAuditTrail slAuditTrail)
        {
            return slAuditTrail == null ? null as WorksOrderAuditTrail : slAuditTrail.Target;
        }
        public static implicit operator SlWorksOrderAuditTrail(WorksOrderAuditTrail auditTrail)
        {
            return auditTrail == null ? null as SlWorksOrderAuditTrail : new SlWorksOrderAuditTrail(auditTrail);
        }

        /// <summary>
        /// Hides the base Save with new and calls Save on Target as a PersistentEntity. The cast
        /// throws InvalidCastException if Target is not one, and calls through a base-typed
        /// reference run the base Save instead.
        /// </summary>
        public new bool Save()
        {
            return ((PersistentEntity)Target).Save();
        }
    }
}
