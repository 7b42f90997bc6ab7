/*
 * Wraps a FleetImportAuditTrail entity so that one event in a fleet import's history can be
 * recorded and read at the service layer. Each event carries its date, comments, reference number
 * and the primary and secondary users involved. A new entry starts from an import id and an event,
 * its fields are filled through pass-through properties, and it is then persisted with Save, which
 * returns the business object's outcome. Events, users and the parent import cross between the two
 * layers by casts in each accessor. The class derives from SlObject and raises no create or update
 * notification.
 */
using System;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using SlUser = VelneNix.Enterprise.ServiceLayer.Objects.SlUser;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlFleetImportAuditTrail : SlObject<FleetImportAuditTrail>
    {
        #region Methods

        public SlFleetImportAuditTrail()
        {
        }

        /// <summary>
        /// The event is cast by number, so Created (1) reaches the business enum as 1; the
        /// parameter is an event value, not an id.
        /// </summary>
        public SlFleetImportAuditTrail(int fleetImportId, SlFleetImportEvent fleetImportEventId)
        {
            targetEntity = new FleetImportAuditTrail(fleetImportId, (FleetImportAuditTrail.FleetImportEvent)fleetImportEventId);
        }

        protected internal SlFleetImportAuditTrail(FleetImportAuditTrail auditTrail)
            : base(auditTrail)
        {

        }

        public static implicit operator FleetImportAuditTrail(SlFleetImportAuditTrail slAuditTrail)
        {
            return (null == slAuditTrail) ? null : slAuditTrail.Target;
        }

        public static implicit operator SlFleetImportAuditTrail(FleetImportAuditTrail auditTrail)
        {
            return (null == auditTrail) ? null : new SlFleetImportAuditTrail(auditTrail);
        }

        /// <summary>
        /// Returns the business object's own success flag; nothing else happens here.
        /// </summary>
        public bool Save()
        {
            return Target.Save();
        }

        #endregion

        #region Enums

        /// <summary>
        /// Values are explicit because they cross layers by number in both directions; 29 to 39 are
        /// unassigned, so a stored value in that range reads back as an unnamed enum value rather
        /// than throwing.
        /// </summary>
        public enum SlFleetImportEvent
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
            FleetImportAuthorised = 24,
            SendWithEmail = 25,
            NotSendWithEmail = 26,
            IncreaseDepartmentBudget = 27,
            GoodsSent = 28,
            NotificationSent = 40,
        }

        #endregion

        #region Properties

        public int FleetImportId
        {
            get { return Target.FleetImportId; }
            set { Target.FleetImportId = value; }
        }

        /// <summary>
        /// No setter, so callers of this wrapper cannot change the event's position.
        /// </summary>
        public int EventOrder
        {
            get { return Target.EventOrder; }
        }

        public SlFleetImportEvent Event
        {
            // The cast keeps the number, so a stored 40 reads as NotificationSent.
            get { return (SlFleetImportEvent)Target.FleetImportEventId; }
            set { Target.FleetImportEventId = (FleetImportAuditTrail.FleetImportEvent)value; }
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
        /// Nullable, so an entry with no second user holds null rather than 0; the property reads
        /// Target.SecondaryUserId despite its own spelling.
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

        /// <summary>
        /// Reads and writes convert between service and business types by cast; nothing is kept on
        /// this wrapper itself.
        /// </summary>
        public SlFleetImport FleetImport
        {
            get { return (SlFleetImport)Target.FleetImport; }
            set { Target.FleetImport = (FleetImport)value; }
        }

        public SlUser User
        {
            get { return (SlUser)Target.User; }
            set { Target.User = (User)value; }
        }

        public SlUser SecondaryUser
        {
            get { return (SlUser)Target.SecondaryUser; }
            set { Target.SecondaryUser = (User)value; }
        }

        #endregion
    }
}
