/*
 * Represents one audit-trail event for a fleet assignment, stored in the
 * stockroom.FleetAssignmentAuditTrail table. Plain properties wrap the mapped fields. The
 * FleetAssignment, User and SecondaryUser properties build their related objects from the stored
 * ids on first read and keep those ids in step when assigned. The constructors chain so that an
 * instance first gets an empty system comment, then its assignment id and event, then user details
 * and a UTC timestamp. The permission overrides check the current user: only system users may
 * update or delete, while any of several edit, cancel or on-behalf rights allows an insert.
 */
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    [Table("stockroom.FleetAssignmentAuditTrail")]
    public class FleetAssignmentAuditTrail : PersistentEntity
    {
        /// <summary>
        /// Members after Created take consecutive numbers, so GoodsSent is 28 and NotificationSent
        /// is pinned at 40, leaving 29 to 39 unassigned; inserting a member mid-list renumbers
        /// every later one.
        /// </summary>
        public enum FleetAssignmentEvent { Created = 1, Updated, Forwarded, Reviewed, Approved, Rejected, Printed, Emailed, Cancelled, Edited, Closed, ClosedIncomplete, GoodsReceived, GoodsReturned,
            PendingChangesApproved, PendingChangesRejected, Reopened, PendingChangesForwarded, DocumentUploaded, DocumentDownloaded, DocumentUpdated, DocumentDeleted, PendingChangesAuthorised, FleetAssignmentAuthorised,
            SendWithEmail, NotSendWithEmail, IncreaseDepartmentBudget, GoodsSent
            , NotificationSent = 40
        }

        /// <summary>
        /// Together with the Key on eventOrder this forms a composite key, so one assignment can
        /// hold many events, told apart by their order.
        /// </summary>
        [Key]
        [Column("FleetAssignmentId")]
        private int fleetAssignmentId;
        [Key]
        [Column("EventOrder")]
        private int eventOrder;
        [Column("FleetAssignmentEventId")]
        private FleetAssignmentEvent fleetAssignmentEventId;
        [Column("EventDate")]
        private DateTime eventDate;
        [Column("EventUserComment")]
        private string userComment;
        [Column("EventSystemComment")]
        private string systemComment;
        [Column("TransRefNumber")]
        private string transRefNumber;
        [Column("UserId")]
        private int userId;
        [Column("UserName")]
        private string userName;
        [Column("SecondaryUserId")]
        private int? secondaryUserId;
        [Column("SecondaryUserName")]
        private string secondaryUserName;
        private FleetAssignment fleetAssignment;
        private User user;
        private User secondaryUser;

        public int FleetAssignmentId
        {
            get { return fleetAssignmentId; }
            set { fleetAssignmentId = value; }
        }

        /// <summary>
        /// No member of this class assigns eventOrder, so a newly constructed entry reports 0.
        /// </summary>
        public int EventOrder
        {
            get { return eventOrder; }
        }

        public FleetAssignmentEvent FleetAssignmentEventId
        {
            get { return fleetAssignmentEventId; }
            set { fleetAssignmentEventId = value; }
        }

        public DateTime EventDate
        {
            get { return eventDate; }
            set { eventDate = value; }
        }

        public string UserComment
        {
            get { return userComment; }
            set { userComment = value; }
        }

        public string SystemComment
        {
            get { return systemComment; }
            set { systemComment = value; }
        }

        public string TransRefNumber
        {
            get { return transRefNumber; }
            set { transRefNumber = value; }
        }

        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public int? SecondaryUserId
        {
            get { return secondaryUserId; }
            set { secondaryUserId = value; }
        }

        public string SecondaryUserName
        {
            get { return secondaryUserName; }
            set { secondaryUserName = value; }
        }

        public FleetAssignment FleetAssignment
        {
            get
            {
                // An id of 0 means no assignment, so the getter returns null; otherwise it builds
                // the object once and caches it for later reads.
                if (fleetAssignment == null && FleetAssignmentId != 0) fleetAssignment = new FleetAssignment(FleetAssignmentId);
                return fleetAssignment;
            }
            set
            {
                // The id is read from value before caching it, so assigning null throws rather
                // than clearing the link.
                FleetAssignmentId = value.Id;
                fleetAssignment = value;
            }
        }

        public User User
        {
            get
            {
                if (user == null && userId != 0) user = new User(userId);
                return user;
            }
            set
            {
                UserId = value.Id;
                user = value;
            }
        }

        public User SecondaryUser
        {
            get
            {
                // Both a null and a zero id count as no secondary user, and the getter returns
                // null for either.
                if (secondaryUser == null && secondaryUserId != null && secondaryUserId != 0) secondaryUser = new User((int)secondaryUserId);
                return secondaryUser;
            }
            set
            {
                SecondaryUserId = value.Id;
                secondaryUser = value;
            }
        }

        public FleetAssignmentAuditTrail() : base()
        {
            // The chained constructors run this first, so SystemComment is never left null even
            // when a caller passes no system comment.
            SystemComment = string.Empty;
        }

        public FleetAssignmentAuditTrail(int fleetAssignmentId, FleetAssignmentEvent fleetAssignmentEventId) : this()
        {
            FleetAssignmentId = fleetAssignmentId;
            this.fleetAssignmentEventId = fleetAssignmentEventId;
        }

        /// <summary>
        /// Here id is the fleet assignment id, passed on to the two-argument constructor. This
        /// single-user form sets SecondaryUserId to null explicitly and stamps EventDate with the
        /// current UTC time.
        /// </summary>
        public FleetAssignmentAuditTrail(int id, int userId, string userFullName, string comment, FleetAssignmentEvent orderEvent, string systemComment = "") : this(id, orderEvent)
        {
            UserId = userId;
            UserName = userFullName;
            UserComment = comment;
            SecondaryUserId = null;
            TransRefNumber = string.Empty;
            SystemComment = systemComment;
            EventDate = DateTime.UtcNow;
        }

        /// <summary>
        /// This form is the same as the single-user one but also records a secondary user's id and
        /// name, for events that involve two people.
        /// </summary>
        public FleetAssignmentAuditTrail(int id, int userId, int secondaryUserId, string userName, string secondaryUserName, string comment, FleetAssignmentEvent orderEvent, string systemComment = "") : this(id, orderEvent)
        {
            UserId = userId;
            UserName = userName;
            UserComment = comment;
            SecondaryUserName = secondaryUserName;
            SecondaryUserId = secondaryUserId;
            TransRefNumber = string.Empty;
            SystemComment = systemComment;
            EventDate = DateTime.UtcNow;
        }

        public override bool CanUpdate()
        {
            // If CurrentUser is not a User, the as cast yields null and the next line throws
            // instead of returning false.
            var user = User.CurrentUser as User;
            return user.IsSystem;
        }

        public override bool CanDelete()
        {
            var user = User.CurrentUser as User;
            return user.IsSystem;
        }

        public override bool CanInsert()
        {
            var user = User.CurrentUser as User;
            // An insert is allowed if any one of these flags holds. For example, a user who only
            // has cancel rights on some fleet assignment may still add trail entries.
            return user.IsSystem || user.HasEditPermissionForFM || user.HasDeletePermissionForFM || user.HasAnyFleetAssignmentEditRights || user.HasAnyFleetAssignmentCancelRights || user.HasAnyFleetAssignmentOnBehalfRights;
        }
    }
}
