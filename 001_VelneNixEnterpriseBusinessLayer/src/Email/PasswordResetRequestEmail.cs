/*
 * Builds the email that starts a password reset. Its subject and body are localized
 * PasswordReminder_ texts, and the body is filled with the user's address and a reset link ending
 * in the given passwordGuid. Create sets the one recipient from userEmail and chooses the sender
 * by the main company's notification setting, and the CreateSubject and CreateBody overrides
 * supply the text.
 */
#region References

using System.Collections.Generic;
using System.Net.Mail;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Email.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.StorageManagers.Base;using VelneNix.Shared.BusinessLayer.ConfigurationManagement;

#endregion

namespace VelneNix.Enterprise.BusinessLayer.Email
{
    public class PasswordResetRequestEmail : ShEmailBase
    {

        #region Constants
        private const string RESET_REMINDER_MESSAGE_FORMAT = "PasswordReminder_{0}";
        #endregion

        #region Fields
        private string userEmail;
        /// <summary>
        /// Token appended as the last path segment of the reset link; it is inserted as given,
        /// without escaping.
        /// </summary>
        private string passwordGuid;

        #endregion

        #region Constructors

        internal PasswordResetRequestEmail(string userEmail, string passwordGuid)
            : base()
        {
            this.userEmail = userEmail;
            this.passwordGuid = passwordGuid;            
        }

        #endregion

        #region ShEmailBase Members

        protected override string CreateSubject()
        {
            return StaticProxy.Local.GetString("Email", string.Format(RESET_REMINDER_MESSAGE_FORMAT, "Message_Subject"));
        }

        protected override string CreateBody()
        {
            string message = StaticProxy.Local.GetString("Email", string.Format(RESET_REMINDER_MESSAGE_FORMAT, "Message_Body"));
            // The link is RootUrl, then LogIn/ResetPassword, a slash and the token, with no
            // separator added after RootUrl.
            string link = string.Format("{0}{1}/{2}", ShConfigurationManager.Instance.General.RootUrl, "LogIn/ResetPassword", this.passwordGuid);

            // Runs before string.Format because {nl} is not a valid format item and would make
            // Format throw.
            message = message.Replace("{nl}", System.Environment.NewLine);

            // {0} is the user's address and {1} the reset link; the template must not reference a
            // higher index.
            message = string.Format(message, this.userEmail, link);        

            return message;
        }

        #endregion

        #region Factory

        public static PasswordResetRequestEmail Create(string userEmail, string passwordGuid, IList<MailAddress> cc = null, IList<MailAddress> bcc = null, IList<MailAddress> replyTo = null, List<FileMetadata> attachments = null)
        {
            PasswordResetRequestEmail email = new PasswordResetRequestEmail(userEmail, passwordGuid)
            {
                Cc = cc,
                Bcc = bcc,
                ReplyTo = replyTo,
                FileAttachments = attachments
            };

            List<MailAddress> to = new List<MailAddress>();
            // MailAddress throws for a null or malformed userEmail, so the factory fails before
            // returning an email.
            to.Add(new MailAddress(userEmail));

            email.To = to;
            email.ReplyTo = null;

            // The non-default branch reads User.CurrentUser, so it needs a signed-in user even
            // though the recipient is userEmail.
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
