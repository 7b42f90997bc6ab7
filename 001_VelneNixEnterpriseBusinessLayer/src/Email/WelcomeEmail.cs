/*
 * Builds the welcome email for a new user, carrying their username and a password-reset link built
 * from a GUID. Create addresses it only to that user, clears Reply-To and picks the sender from
 * the main company's setting. The CreateSubject and CreateBody overrides fill localized "Email"
 * templates, and CreateBody loads the User by email address to get the username.
 */
namespace VelneNix.Enterprise.BusinessLayer.Email
{
    #region Imports
    using System;
    using System.Collections.Generic;
    using System.Net.Mail;

    using VelneNix.Enterprise.BusinessLayer.Objects;
    using VelneNix.Shared.BusinessLayer;
    using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
    using VelneNix.Shared.BusinessLayer.Email.Base;
    using VelneNix.Shared.StorageManagers.Base;

    #endregion

    public class WelcomeEmail : ShEmailBase
    {
        #region Constants
        private const string WELCOME_EMAIL_MESSAGE_FORMAT = "WelcomeEmail_{0}";
        #endregion

        #region Private Members
        private string userEmail;
        private string passwordGuid;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the email
        /// </summary>
        internal WelcomeEmail(string userEmail, string passwordGuid)
        {
            this.userEmail = userEmail;
            this.passwordGuid = passwordGuid;
        }
        #endregion

        #region Protected Methods
        protected override string CreateSubject()
        {
            //get the subject of the email
            var subject = StaticProxy.Local.GetString("Email", string.Format(WELCOME_EMAIL_MESSAGE_FORMAT, "Message_Subject"));
            // The company name goes in wrapped in literal braces; braces inside a format argument
            // are not reinterpreted.
            subject = string.Format(subject, "{" + ShConfigurationManager.Instance.ClientApp.CompanyName + "}");
            return subject;
        }

        protected override string CreateBody()
        {
            //get the body of the email
            var body = StaticProxy.Local.GetString("Email", string.Format(WELCOME_EMAIL_MESSAGE_FORMAT, "Message_Body"));
            // RootUrl is joined without a separator, so it needs a trailing slash: RootUrl "R/"
            // and GUID "G" give "R/LogIn/ResetPassword/G".
            var url = string.Format("{0}{1}/{2}", ShConfigurationManager.Instance.General.RootUrl, "LogIn/ResetPassword", this.passwordGuid);

            var user = new User(userEmail);
            user.Load();

            body = body.Replace("{nl}", Environment.NewLine);
            // {0} is the loaded username and {1} the reset URL.
            body = string.Format(body, user.Username,url);

            return body;

        }

        #endregion

        #region Static Methods
        public static WelcomeEmail Create(string userEmail, string passwordGuid,
                                        IList<MailAddress> cc = null, IList<MailAddress> bcc = null,
                                        IList<MailAddress> replyTo = null, List<FileMetadata> attachments = null)
        {
            var email = new WelcomeEmail(userEmail, passwordGuid)
            {
                Cc = cc,
                Bcc = bcc,
                ReplyTo = replyTo,
                FileAttachments = attachments
            };

            // To is always just the new user, and ReplyTo is then set to null, replacing any
            // replyTo argument.
            var to = new List<MailAddress>();
            to.Add(new MailAddress(userEmail));
            email.To = to;
            email.ReplyTo = null;

            // With the default-address setting the sender is the configured client address;
            // otherwise it is the signed-in User.CurrentUser, not the new user.
            if (Company.MainCompany.EmailSenderTypeForNotifications == Company.EmailSenderType.DefaultEmailAddress)
            {
                email.From = new MailAddress(ShConfigurationManager.Instance.ClientApp.DefaultEmailAdress);
            }
            else
            {
                email.From = new MailAddress(User.CurrentUser.Email, User.CurrentUser.FullName);
            }
            return email;
        }
        #endregion
    }
}
