/*
 * Builds a notification email about an integration run. Create is the main entry point: it takes a
 * caller-supplied message, addresses it to one recipient and picks the sender from the main
 * company's notification setting. The subject comes from a localized import or export template,
 * filled with the object and integration names. The one-argument constructor instead sets the body
 * to be built from Status and IntegrationHistoryLink when CreateBody runs, so those properties can
 * be set after construction. Subject and body are produced through overrides of the base email
 * class.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Email.Base;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.StorageManagers.Base;
using System.Collections.Generic;
using System.Net.Mail;

namespace VelneNix.Enterprise.BusinessLayer.Email
{
    public class IntegrationEmail : ShEmailBase
    {
        #region attributes
        private const string WELCOME_EMAIL_MESSAGE_FORMAT = "WelcomeEmail_{0}";
        private string userEmail;

        private string passwordGuid;

        private string message;

        private string status;

        private string success;

        private string integrationHistoryLink;

        private string integrationName;

        private string _object;

        private IntegrationAction integrationAction;

        private bool bodyFromStatus;

        #endregion
        #region properties

        public string Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }

        }

        public string Success
        {
            get
            {
                return success;
            }
            set
            {
                success = value;
            }
        }

        public string IntegrationHistoryLink
        {
            get
            {
                return integrationHistoryLink;
            }
            set
            {
                integrationHistoryLink = value;
            }
        }
        #endregion
        #region constructors
        public IntegrationEmail()
        {

        }

        internal IntegrationEmail(string userEmail)
        {
            this.userEmail = userEmail;
            this.message = $"{status} {integrationHistoryLink}";
            // With this flag set, CreateBody reads Status and IntegrationHistoryLink when it runs
            // rather than using the stored message, so values assigned after construction reach
            // the body.
            this.bodyFromStatus = true;
           
        }
        internal IntegrationEmail(string userEmail, string message, string integratioName = null, string _object = null,  IntegrationAction _integrationAction = IntegrationAction.Import)
        {
            this.userEmail = userEmail;
            this.message = message;
            this.integrationName = integratioName;
            this._object = _object;
            this.integrationAction = _integrationAction;

        }
        #endregion
        #region methods
        protected override string CreateSubject()
        {
            // Both templates get _object as {0} and integrationName as {1}; a null value formats
            // as empty text. Any action other than Import takes the export template.
            if (integrationAction == IntegrationAction.Import)
                return string.Format(Local.GetString("Email", "IntegrationEmail_Subject_Message"), _object, integrationName);
            else
                return string.Format(Local.GetString("Email", "IntegrationExportEmail_Subject_Message"), _object, integrationName);
        }

        protected override string CreateBody()
        {
            // For example, Status "Completed" and link "L" give "Completed L"; a null Status
            // leaves a leading space.
            if (bodyFromStatus)
                return $"{status} {integrationHistoryLink}";
            return this.message;
        }
        public static IntegrationEmail Create(string userEmail, string message, IntegrationAction integrationAction = IntegrationAction.Import, string integrationName = null, string _object = null,
             IList<MailAddress> cc = null, IList<MailAddress> bcc = null, IList<MailAddress> replyTo = null, List<FileMetadata> attachments = null)
        {
            // The constructor takes name and object before the action, while Create takes the
            // action first, so the arguments are reordered here.
            IntegrationEmail email = new IntegrationEmail(userEmail, message, integrationName, _object, integrationAction)
            {
                Cc = cc,
                Bcc = bcc,
                ReplyTo = replyTo,
                FileAttachments = attachments

            };

            // To always holds exactly userEmail; MailAddress throws if the address is null, empty
            // or malformed.
            email.To = new List<MailAddress> { new MailAddress(userEmail) };

            email.ReplyTo = null;

            // The DefaultEmailAddress setting sends from the configured client address; any other
            // setting sends as the current user, with their full name as the display name.
            if (Company.MainCompany.EmailSenderTypeForNotifications == Company.EmailSenderType.DefaultEmailAddress)
            {
                email.From = new MailAddress(VelneNix.Shared.BusinessLayer.ConfigurationManagement.ShConfigurationManager.Instance.ClientApp.DefaultEmailAdress);
            }
            else
            {
                email.From = new MailAddress(User.CurrentUser.Email, User.CurrentUser.FullName);
            }

            return email;
        }
        #endregion
        /// <summary>
        /// Import is the default in both the constructor and Create.
        /// </summary>
        public enum IntegrationAction
        {
            Import,
            Export
        }
    }
}
