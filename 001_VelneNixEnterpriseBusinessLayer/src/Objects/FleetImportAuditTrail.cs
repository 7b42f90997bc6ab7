using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    [Table("stockroom.FleetImportAuditTrail")]
    public class FleetImportAuditTrail : PersistentEntity
    {
        #region Enums

        /// <summary>
        /// The possible events for a fleet import, if more events are added please remember to update the database table.
        /// </summary>
        public enum FleetImportEvent
        {
            /// <summary>
            /// The numbers are stored in the FleetImportEventId column. Changing an existing value
            /// changes the meaning of rows already saved.
            /// </summary>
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

            /// <summary>
            /// This event it is used to notify users about fleet Import changes
            /// </summary>
            NotificationSent = 40,
        }

        #endregion

        #region Variables

        /// <summary>
        /// FleetImportId and EventOrder together form the composite key, so one import holds many
        /// ordered events.
        /// </summary>
        [Key]
        [Column("FleetImportId")]
        private int fleetImportId;
        [Key]
        [Column("EventOrder")]
        private int eventOrder;
        [Column("FleetImportEventId")]
        private FleetImportEvent fleetImportEventId;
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

        private FleetImport fleetImport;
        private User user;
        private User secondaryUser;
        #endregion

        #region Properties

        public int FleetImportId { get => fleetImportId; set => fleetImportId = value; }
        /// <summary>
        /// Read-only, so EventOrder is never set in this class. Within an import it must stay
        /// unique for the composite key.
        /// </summary>
        public int EventOrder => eventOrder;
        public FleetImportEvent FleetImportEventId { get => fleetImportEventId; set => fleetImportEventId = value; }
        public DateTime EventDate { get => eventDate; set => eventDate = value; }
        public string UserComment { get => userComment; set => userComment = value; }
        public string SystemComment { get => systemComment; set => systemComment = value; }
        public string TransRefNumber { get => transRefNumber; set => transRefNumber = value; }
        public int UserId { get => userId; set => userId = value; }
        public string UserName { get => userName; set => userName = value; }
        public int? SecondaryUserId { get => secondaryUserId; set => secondaryUserId = value; }
        public string SecondaryUserName { get => secondaryUserName; set => secondaryUserName = value; }

        public FleetImport FleetImport
        {
            get
            {
                // Builds the import lazily, only when it is not cached and FleetImportId is not
                // zero. An unset id returns null.
                if (this.fleetImport == null && FleetImportId != 0)
                    this.fleetImport = new FleetImport(FleetImportId);

                return this.fleetImport;
            }

            // Copies value.Id into FleetImportId before caching, so the key and the cached object
            // stay in step. Passing null throws on value.Id.
            set
            {
                FleetImportId = value.Id;
                this.fleetImport = value;
            }

        }

        /// <summary>
        /// Belongs to relation to the User entity class.
        /// </summary>
		public User User
        {
            get
            {
                if (user == null && userId != 0)
                    user = new User(userId);
                return user;
            }
            // Keeps UserId in step with the assigned User. Passing null throws on value.Id.
            set
            {
                UserId = value.Id;
                user = value;
            }
        }

        /// <summary>
        /// Belongs to relation to the SecondaryUser entity class.
        /// </summary>
        public User SecondaryUser
        {
            get
            {
                // A SecondaryUserId of zero is treated the same as null, so no User is built for
                // id 0.
                if (secondaryUser == null && secondaryUserId.HasValue && secondaryUserId != 0)
                    secondaryUser = new User(secondaryUserId.Value);
                return secondaryUser;
            }
            // Setting a SecondaryUser always gives SecondaryUserId a value, even when the user's
            // Id is zero. Passing null throws on value.Id.
            set
            {
                SecondaryUserId = value.Id;
                secondaryUser = value;
            }
        }

        #endregion
        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public FleetImportAuditTrail()
        {
            // Starts SystemComment empty rather than null. The longer constructors set it again
            // from their parameter.
            this.SystemComment = String.Empty;
        }

        /// <summary>
        /// Fleet import constructor
        /// </summary>
        /// <param name="fleetImportId">The fleet import id to set.</param>
        /// <param name="fleetImportEventId">The fleet import event performed.</param>
        public FleetImportAuditTrail(int fleetImportId, FleetImportEvent fleetImportEventId) : this()
        {

            this.FleetImportId = fleetImportId;
            // Sets the field directly rather than through the property. The stored value is the
            // same.
            this.fleetImportEventId = fleetImportEventId;

        }
        /// <summary>
        /// Fleet import constructor
        /// </summary>
        /// <param name="id">The fleet import id to set.</param>
        /// <param name="userId">The user performing the event.</param>
        /// <param name="userFullName">The name of the user performing the event.</param>
        /// <param name="comment">The user's comment on the event.</param>
        /// <param name="orderEvent">The fleet import event performed.</param>
        /// <param name="systemComment">The system comment on the event.</param>
        public FleetImportAuditTrail(int id, int userId, string userFullName, string comment, FleetImportEvent orderEvent, string systemComment = "")
: this(id, orderEvent)
        {

            this.UserId = userId;
            this.UserName = userFullName;
            this.UserComment = comment;

            /* Not a secondary user event */
            this.SecondaryUserId = null;

            /* Empty Ref number */
            this.TransRefNumber = String.Empty;

            /* System comment */
            this.SystemComment = systemComment;

            // The event time is taken in UTC when the entry is built, not when it is saved.
            this.EventDate = DateTime.UtcNow;

        }

        /// <summary>
        /// Fleet import constructor
        /// </summary>
        /// <param name="id">The fleet import id to set.</param>
        /// <param name="userId">The user performing the event.</param>
        /// <param name="secondaryUserId">The secondary user performing the event.</param>
        /// <param name="userName">The name of the user performing the event.</param>
        /// <param name="secondaryUserName">The name of the secondary user.</param>
        /// <param name="comment">The user's comment on the event.</param>
        /// <param name="orderEvent">The fleet import event performed.</param>
        /// <param name="systemComment">The system comment on the event.</param>
        public FleetImportAuditTrail(int id, int userId, int secondaryUserId, string userName, string secondaryUserName, string comment, FleetImportEvent orderEvent, string systemComment = "")
: this(id, orderEvent)
        {

            this.UserId = userId;
            this.UserName = userName;
            this.UserComment = comment;
            this.SecondaryUserName = secondaryUserName;
            // In this constructor the secondary id is never null. A zero is stored as given.
            this.SecondaryUserId = secondaryUserId;

            /* Empty Ref number */
            this.TransRefNumber = String.Empty;

            /* System comment */
            this.SystemComment = systemComment;

            this.EventDate = DateTime.UtcNow;


        }
        #endregion

        /// <summary>
        /// Only system users may change an entry after it is written.
        /// </summary>
        public override bool CanUpdate()
        {
            // The result of the "as" cast is not checked. If CurrentUser is not a User, the next
            // line throws a NullReferenceException.
            User currentUser = User.CurrentUser as User;
            return currentUser.IsSystem;
        }

        /// <summary>
        /// Only system users may remove an entry.
        /// </summary>
        public override bool CanDelete()
        {
            User currentUser = User.CurrentUser as User;
            return currentUser.IsSystem;
        }

        public override bool CanInsert()
        {
            User currentUser = User.CurrentUser as User;

            // The system flag and the two FM-wide flags are checked first. Either FM flag allows
            // an insert without loading the import.
            bool isSystem = currentUser.IsSystem ||
                   currentUser.HasEditPermissionForFM ||
                   currentUser.HasDeletePermissionForFM;

            if (isSystem)
                return true;

            // Only reached when the cheaper checks fail. Each permission call goes through
            // GetPermissionObjectType, which loads the linked import, so up to two loads may
            // happen here.
            bool hasPermission = currentUser.HasEditPermission(GetPermissionObjectType(), Permission.PermissionAccessType.Any);
            if (hasPermission)
                return true;

            bool hasPermission2 = currentUser.HasDeletePermission(GetPermissionObjectType(), Permission.PermissionAccessType.Any);
            return hasPermission2;

        }

        private Permission.PermissionObjectType GetPermissionObjectType()
        {
            // Makes sure the linked import is loaded before its Type is read. The getter only
            // builds the object from FleetImportId, so this line forces the load and the switch
            // then sees the stored type.
            FleetImport.Load();
            switch (this.FleetImport.Type)
            {
                case FleetImport.FleetImportType.FuelCost:
                    return Permission.PermissionObjectType.ImportFleetManagerFuelCost;
                // Any type other than FuelCost falls back to the vehicle permission, so a new
                // import type gets vehicle rights unless a case is added here.
                default:
                    return Permission.PermissionObjectType.ImportFleetManagerVehicle;
            }
        }
    }


}
