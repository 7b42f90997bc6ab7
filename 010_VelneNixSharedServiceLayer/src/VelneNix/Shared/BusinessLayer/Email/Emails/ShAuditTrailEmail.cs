/*
 * Builds the notification email sent when an audited entity is created, updated or archived.
 * Create sets the recipients and attachments, and always sets the sender to the client app's
 * default address. The CreateSubject and CreateBody overrides read localized templates from the
 * "Email" resource group. They fill those templates with the entity's display name, the action,
 * the entity's last audit-trail message and its URL. The constructor keeps the entity and action
 * for those two overrides.
 */
namespace VelneNix.Shared.BusinessLayer.Email.Emails
{
    #region Imports
    using System;
    using System.Collections.Generic;
    using System.Net.Mail;
    using System.Reflection;

    using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
    using VelneNix.Shared.BusinessLayer.Audit.Metadata;
    using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
    using VelneNix.Shared.BusinessLayer.Email.Base;
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using VelneNix.Shared.StorageManagers.Base;

    #endregion

    /// <summary>
    /// Tells the audit-trail distribution list that an audited entity was created, updated or
    /// archived; the entity is named by its field marked [AuditTrailEmailEntityName].
    /// </summary>
    public class ShAuditTrailEmail : ShEmailBase
    {
        #region Constants
        /// <summary>
        /// {0} takes "Message_Subject" or "Message_Body", giving the resource keys
        /// AuditTrail_Message_Subject and AuditTrail_Message_Body.
        /// </summary>
        private const string AUDIT_TRAIL_MESSAGE_FORMAT = "AuditTrail_{0}";
        #endregion

        #region Private Members
        private PersistentEntity entity;
        private AuditableAction action;
        #endregion

        #region Constructor
        internal ShAuditTrailEmail(PersistentEntity entity, AuditableAction action)
        {
            this.entity = entity;
            this.action = action;
            // The null-conditional leaves EntityTypeId null, rather than throwing, for an entity
            // without an auditable-entity attribute.
            this.EntityTypeId = entity.AuditableEntityAttribute?.EntityType;
        }
        #endregion

        #region Protected Methods
        protected override string CreateSubject()
        {
            var subject = StaticProxy.Local.GetString("Email", string.Format(AUDIT_TRAIL_MESSAGE_FORMAT, "Message_Subject"));
            // In the subject template, {0} is the entity name and {1} the action's enum name.
            return string.Format(subject, EntityName, action);
        }

        protected override string CreateBody()
        {
            var body = StaticProxy.Local.GetString("Email", string.Format(AUDIT_TRAIL_MESSAGE_FORMAT, "Message_Body"));
            // "{nl}" must be replaced before string.Format, because Format rejects a non-numeric
            // item like {nl} with a FormatException.
            body = body.Replace("{nl}", Environment.NewLine);
            // In the body template, {2} is the entity's last audit-trail message and {3} its URL.
            return string.Format(body, EntityName, action, entity.LastAuditTrailMessage, entity.Url);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The value of the entity's field marked [AuditTrailEmailEntityName] (searched up the
        /// class chain), else its type name.
        /// </summary>
        private string EntityName
        {
            get
            {
                // The walk up BaseType is needed because GetFields does not return private fields
                // declared on base classes. The first marked field found, closest to the concrete
                // type, wins.
                for (var type = entity.GetType(); type != null; type = type.BaseType)
                {
                    foreach (var member in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (member.IsDefined(typeof(AuditTrailEmailEntityNameAttribute), false))
                        {
                            // A marked field holding null gives an empty name here, not the
                            // type-name fallback.
                            return Convert.ToString(member.GetValue(entity));
                        }
                    }
                }

                return entity.GetType().Name;
            }
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Create a new instance of the email
        /// </summary>
        public static ShAuditTrailEmail Create(PersistentEntity entity, AuditableAction action,
                                       IList<MailAddress> to = null, IList<MailAddress> cc = null, IList<MailAddress> bcc = null,
                                       IList<MailAddress> replyTo = null, List<FileMetadata> attachments = null)
        {
            var email = new ShAuditTrailEmail(entity, action)
            {
                To = to,
                Cc = cc,
                Bcc = bcc,
                ReplyTo = replyTo,
                FileAttachments = attachments
            };

            email.From = new MailAddress(ShConfigurationManager.Instance.ClientApp.DefaultEmailAdress);
            return email;
        }
        #endregion
    }
}
