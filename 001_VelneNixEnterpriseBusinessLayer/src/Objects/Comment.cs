/*
 * Represents a comment attached to another entity, identified by EntityId and EntityType, and
 * stored in the shared.Comment table. A comment can be addressed by its integer Id or, through the
 * filter constructor, by its Guid; Load uses the Id when it is set and the filter otherwise.
 * Create runs inside one database transaction. It updates an existing row first, resolves the
 * target entity to fill Link, records subscriber emails in SentTo, and can add an audit-trail
 * entry on the entity. It then saves the comment and commits, or rolls back on any failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using NodaTime;
using NodaTime.TimeZones;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using static VelneNix.Shared.BusinessLayer.StaticProxy;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    [Table("shared.Comment")]
    public class Comment : ShAuditBase, ISinglePrimaryKeyEntity, IGuidIdentifiable
    {
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }

        public enum Filter
        {
            ByGuid
        }
        /// <summary>
        /// Name of the query handed to the base Load(string, filters) when looking a comment up by
        /// Guid.
        /// </summary>
        const string BY_GUID = "ByGuid";

        /// <summary>
        /// Filter key paired with the Guid value in that query.
        /// </summary>
        const string FILTER_GUID = "Guid";

        [Key()]
        [Column("Id")]
        protected int id = 0;
        public int Id { get { return id; } }

        [Column("EntityId")]
        protected int entityId = 0;
        public int EntityId { get { return entityId; } set { entityId = value; } }

        [Column("EntityType")]
        private int entityType = 0;
        public int EntityType { get { return entityType; } set { entityType = value; } }

        [Column("UserId")]
        private int userId = 0;
        public int UserId { get { return userId; } set { userId = value; } }

        [Column("CommentDate")]
        private DateTime commentDate;
        public DateTime CommentDate { get { return commentDate; } set { commentDate = value; } }

        [Column("Value")]
        private string value = null;
        public string Value { get { return value; } set { this.value = value; } }

        [Column("SentTo")]
        private string sentTo = null;
        public string SentTo { get { return sentTo; } set { sentTo = value; } }

        /// <summary>
        /// Each new instance gets a fresh Guid, so a comment has an identifier before it is saved.
        /// </summary>
        [Column("Guid")]
        private Guid guid = Guid.NewGuid();
        public Guid Guid { get => guid; set => guid = value; }

        [VirtualColumn("UserFullName")]
        private string userFullName = null;
        public string UserFullName { get { return userFullName; } }

        /// <summary>
        /// Cached User object, kept alongside userId.
        /// </summary>
        private User user = null;
        public User User {
            get {
                // Loaded lazily only when an id is known. Once cached, it is returned as is, even
                // if UserId is changed later.
                if (user == null && userId > 0) {
                    user = new User(userId);
                }

                return user;
            }
            set {
                // The setter reads value.Id, so it requires a non-null user. It keeps userId in
                // step with the object.
                userId = value.Id;
                user = value;
            }
        }


        private UserCollection toSubscribers = null;
        public UserCollection ToSubscribers { get { return toSubscribers; } set { toSubscribers = value; } }

        private bool trackInAuditTrail = true;
        public bool TrackInAuditTrail { get { return trackInAuditTrail; } set { trackInAuditTrail = value; } }

        private string eventMessage = null;
        public string EventMessage { get { return eventMessage; } set { eventMessage = value; } }

        private string link = null;
        public string Link { get { return link; } set { link = value; } }


        /// <summary>
        /// Lookup mode and arguments that Load uses when id is 0.
        /// </summary>
        private Filter filter;

        private object[] args;

        public Comment()
        {
        }

        public Comment(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Routes to the filter constructor, so a later Load finds the row by this Guid.
        /// </summary>
        public Comment(Guid guid) : this(Filter.ByGuid, guid)
        {

        }

        public Comment(Filter filter, params object[] args) : this()
        {
            this.filter = filter;
            this.args = args;
        }



        /// <summary>
        /// Returns Error with localized messages on failure and Success after commit. The
        /// trackAuditTrail argument and the TrackInAuditTrail property must both be true for an
        /// audit entry to be written.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages, bool trackAuditTrail = true)
        {
            validationMessages = new List<string>();
            User currentUser = (User)User.CurrentUser;

            using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext()) {
                try {
                    // For an existing comment, a failed Update returns Error without adding any
                    // message.
                    if (Id != 0 && !Update()) {
                        return ValidationResult.Error;
                    }

                    var notificationEmailFrom = Company.MainCompany.EmailSenderTypeForNotifications == Company.EmailSenderType.DefaultEmailAddress
                                                    ? ShConfigurationManager.Instance.ClientApp.DefaultEmailAdress
                                                    : currentUser.Email;


                    // Resolves the commented entity from the id and type. If none is found, Link
                    // is set to an empty string.
                    var entityObject = EntityTypeCreator.GetEntityInstance(EntityId, (EntityType)EntityType);
                    Link = entityObject != null ? entityObject.Url : string.Empty;

                    if (ToSubscribers != null && ToSubscribers.Any())
                    {
                        // Two subscribers with emails A and B give "To: A;B".
                        SentTo = string.Format("To: {0}", string.Join(";", ToSubscribers.Select(x => x.Email)));
                    }

                    // Audit trail applies only to entities deriving from ShAuditBase.
                    if (TrackInAuditTrail && entityObject != null && entityObject is ShAuditBase && trackAuditTrail)
                    {
                        ((ShAuditBase)entityObject).ApplyCommentAuditTrail(Value, EventMessage);
                    }

                    // A failed save rolls back the transaction and reports the localized add-error
                    // message.
                    if (!Save())
                    {
                        context.Transaction.Rollback();

                        validationMessages.Add(Local.GetString("Admin", "Comment_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    context.Transaction.Commit();

                    return ValidationResult.Success;
                } catch (Exception ex)
                {
                    context.Transaction.Rollback();

                    Logger.Log(ex);

                    validationMessages.Add(Local.GetString("Admin", "Comment_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public override bool Load()
        {
            // A known Id takes precedence over any filter.
            if (id != 0)
                return base.Load();

            switch (filter)
            {
                case Filter.ByGuid:
                    // ByGuid needs exactly one argument, the Guid. Any other count throws.
                    if (args.Length != 1)
                        throw new Exception("Wrong number of parameters!");
                    List<KeyValuePair<string, object>> filters = new List<KeyValuePair<string, object>>();
                    filters.Add(new KeyValuePair<string, object>(FILTER_GUID, args[0]));
                    return Load(BY_GUID, filters.ToArray());
            }
            // Reached only for filter values without a case.
            return false;
        }

    }
}
