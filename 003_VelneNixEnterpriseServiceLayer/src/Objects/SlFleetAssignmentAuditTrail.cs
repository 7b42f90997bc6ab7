/*
 * Wraps one audit trail entry for a fleet assignment, recording which event happened, when, by
 * whom and with what comments. Properties forward to the wrapped FleetAssignmentAuditTrail. The
 * event is translated between the service and business event enums by number. A new entry can be
 * built with the two-argument constructor, which creates the business entity itself, then filled
 * in through the setters and stored by Save.
 */
using Newtonsoft.Json.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.StorageManagers;
using VelneNix.Shared.WebCommon;
using System;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    #region SlFleetAssignmentAuditTrail

    public class SlFleetAssignmentAuditTrail : SlObject<FleetAssignmentAuditTrail>
    {
        #region Properties

        public int FleetAssignmentId
        {
            get { return Target.FleetAssignmentId; }
            set { Target.FleetAssignmentId = value; }
        }

        /// <summary>
        /// Read-only here, so the position of an entry among its assignment's events cannot be
        /// changed through the wrapper.
        /// </summary>
        public int EventOrder
        {
            get { return Target.EventOrder; }
        }

        public SlFleetAssignmentEvent Event   
        {
            // Reads FleetAssignmentEventId and casts it by number. Each value in
            // SlFleetAssignmentEvent must equal its counterpart in
            // FleetAssignmentAuditTrail.FleetAssignmentEvent; for example, Approved must be 5 on
            // both sides or it reads back as a different event.
            get { return (SlFleetAssignmentEvent)Target.FleetAssignmentEventId; }
            set { Target.FleetAssignmentEventId = (FleetAssignmentAuditTrail.FleetAssignmentEvent)value; }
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

        public string TransRefNumber
        {
            get { return Target.TransRefNumber; }
            set { Target.TransRefNumber = value; }
        }

        public int UserId
        {
            get { return Target.UserId; }
            set { Target.UserId = value; }
        }

        public string UserName
        {
            get { return Target.UserName; }
            set { Target.UserName = value; }
        }

        /// <summary>
        /// Nullable, unlike UserId, so an entry can carry no second user. It maps to
        /// Target.SecondaryUserId.
        /// </summary>
        public int? SeccondaryUserId
        {
            get { return Target.SecondaryUserId; }
            set { Target.SecondaryUserId = value; }
        }

        public string SeccondaryUserName
        {
            get { return Target.SecondaryUserName; }
            set { Target.SecondaryUserName = value; }
        }

        public new SlFleetAssignment FleetAssignment
        {
            get { return (SlFleetAssignment)Target.FleetAssignment; }
            set { Target.FleetAssignment = (FleetAssignment)value; }
        }

        public SlUser User
        {
            get { return (SlUser)Target.User; }
            set { Target.User = (User)value; }
        }

        /// <summary>
        /// Follows the same conversion as User. A null SecondaryUser on the business object comes
        /// back as null only if the SlUser conversion maps null to null.
        /// </summary>
        public SlUser SecondaryUser
        {
            get { return (SlUser)Target.SecondaryUser; }
            set { Target.SecondaryUser = (User)value; }
        }

        #endregion

        #region Enum

        /// <summary>
        /// Values cross to the business enum by number through Event, so renumbering one changes
        /// what existing entries mean. NotificationSent stands at 40, apart from the run 1 to 28.
        /// </summary>
        public enum SlFleetAssignmentEvent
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
            FleetAssignmentAuthorised = 24,
            SendWithEmail = 25,
            NotSendWithEmail = 26,
            IncreaseDepartmentBudget = 27,
            GoodsSent = 28,

            NotificationSent = 40
        };

        #endregion

        #region Constructors

        public SlFleetAssignmentAuditTrail()
        {
        }

        /// <summary>
        /// Does not chain to the base constructor that takes an entity. The base parameterless
        /// constructor runs first, then targetEntity is set to a fresh business entry built from
        /// the assignment id and the event converted by number.
        /// </summary>
        public SlFleetAssignmentAuditTrail(int fleetAssignmentId, SlFleetAssignmentEvent fleetAssignmentEventId)
        {
            targetEntity = new FleetAssignmentAuditTrail(fleetAssignmentId, (FleetAssignmentAuditTrail.FleetAssignmentEvent)fleetAssignmentEventId);
        }

        protected internal SlFleetAssignmentAuditTrail(FleetAssignmentAuditTrail auditTrail)
            : base(auditTrail)
        {
        }

        /// <summary>
        /// Null stays null; otherwise the wrapped Target is returned.
        /// </summary>
        public static implicit operator FleetAssignmentAuditTrail(SlFleetAssignmentAuditTrail slAuditTrail)
        {
            return slAuditTrail == null ? null : slAuditTrail.Target;
        }

        /// <summary>
        /// Builds a new wrapper on each conversion of a non-null entry, through the protected
        /// internal constructor.
        /// </summary>
        public static implicit operator SlFleetAssignmentAuditTrail(FleetAssignmentAuditTrail auditTrail)
        {
            return auditTrail == null ? null : new SlFleetAssignmentAuditTrail(auditTrail);
        }

        #endregion

        #region PublicMethods

        /// <summary>
        /// Returns the business object's save result unchanged, so a false from Target.Save reaches
        /// the caller as is.
        /// </summary>
        public bool Save()
        {
            return Target.Save();
        }
        #endregion
    }

    #endregion
}
