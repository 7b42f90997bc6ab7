/*
 * Records one event in a works order's history as a row of shared.WorksOrderAuditTrail. The
 * two-argument constructor fills in an event in one step: it takes the order id and the event
 * kind, then stamps the current UTC time and the current user's id. User and CurrentWorksOrder
 * cache objects built lazily from their stored ids. Assigning either object rewrites the matching
 * id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One event in a works order's history.
    /// </summary>
    [Table("shared.WorksOrderAuditTrail")]
    public class WorksOrderAuditTrail : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Written only through the CurrentWorksOrder setter; null or 0 means no current works
        /// order.
        /// </summary>
        [Column("CurrentWorksOrderId")]
        private int? currentWorksOrderId;
        private WorksOrder currentWorksOrder;
        [Column("EventDate")]
        private DateTime eventDate;
        [Column("EventId")]
        private WorksOrderAuditTrail.AuditTrailEvent eventId;
        [Column("EventSystemComment")]
        private string eventSystemComment;
        [Column("EventUserComment")]
        private string eventUserComment;
        private User user;
        [Column("UserId")]
        private int userId;
        [Column("WorksOrderId")]
        private int worksOrderId;

        #endregion

        #region Constructors

        public WorksOrderAuditTrail()
        {
        }

        public WorksOrderAuditTrail(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// EventDate uses UtcNow, so it is in UTC. The user id is read from the static
        /// User.CurrentUser at construction, so a later change of the current user does not alter
        /// this event.
        /// </summary>
        public WorksOrderAuditTrail(int worksOrderId, AuditTrailEvent auditTrailEvent)
        {
            this.worksOrderId = worksOrderId;
            eventId = auditTrailEvent;
            eventDate = DateTime.UtcNow;
            userId = User.CurrentUser.Id;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Unlike the other entities here, Id has a public setter, so the key can also be assigned
        /// after construction.
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public WorksOrder CurrentWorksOrder
        {
            get
            {
                // Null or 0 yields null; otherwise a WorksOrder with that id is built once and
                // cached.
                if (currentWorksOrder == null && currentWorksOrderId.HasValue && currentWorksOrderId.Value != 0)
                {
                    currentWorksOrder = new WorksOrder(currentWorksOrderId.Value);
                }

                return currentWorksOrder;
            }
            set
            {
                currentWorksOrderId = value?.Id;
                currentWorksOrder = value;
            }
        }

        public DateTime EventDate
        {
            get { return eventDate; }
            set { eventDate = value; }
        }

        public WorksOrderAuditTrail.AuditTrailEvent EventId
        {
            get { return eventId; }
            set { eventId = value; }
        }

        public string EventSystemComment
        {
            get { return eventSystemComment; }
            set { eventSystemComment = value; }
        }

        public string EventUserComment
        {
            get { return eventUserComment; }
            set { eventUserComment = value; }
        }

        public User User
        {
            get
            {
                // 0 means no user; otherwise the User is built once from userId and cached.
                if (user == null && userId != 0)
                {
                    user = new User(userId);
                }

                return user;
            }
            set
            {
                // Assigning null stores 0, which the getter reads as no user.
                userId = value?.Id ?? 0;
                user = value;
            }
        }

        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        public int WorksOrderId
        {
            get { return worksOrderId; }
            set { worksOrderId = value; }
        }

        #endregion

        /// <summary>
        /// Numbering starts at 1, so an eventId left at its default of 0 matches no named event.
        /// The parameterless and id-only constructors leave it at 0.
        /// </summary>
        public enum AuditTrailEvent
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
    }
}
