/*
 * Builds the email sent after a password has been reset. The subject and body come from localized
 * "Email" resources whose keys start with PasswordReset_, and the body is filled with the user's
 * address and a login link. Create sets the single recipient and picks the sender from the main
 * company's notification setting, and the CreateSubject and CreateBody overrides supply the text.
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
    public class PasswordResetConfirmationEmail : ShEmailBase
    {

        #region Constants
        /// <summary>
        /// Composite format for resource keys; for example "Message_Subject" yields
        /// "PasswordReset_Message_Subject".
        /// </summary>
        private const string RESET_PASSWORD_MESSAGE_FORMAT = "PasswordReset_{0}";
        #endregion

        #region Fields
        private string userEmail;

        #endregion

        #region Constructors

        internal PasswordResetConfirmationEmail(string userEmail)
            : base()
        {
            this.userEmail = userEmail;
        }

        #endregion

        #region ShEmailBase Members

        protected override string CreateSubject()
        {
            return StaticProxy.Local.GetString("Email", string.Format(RESET_PASSWORD_MESSAGE_FORMAT, "Message_Subject"));
        }

        protected override string CreateBody()
        {
            string message = StaticProxy.Local.GetString("Email", string.Format(RESET_PASSWORD_MESSAGE_FORMAT, "Message_Body"));
            // RootUrl and LogIn are joined directly, with no separator added between them.
            string link = string.Format("{0}{1}", ShConfigurationManager.Instance.General.RootUrl, "LogIn");

            // The {nl} placeholder must be replaced before string.Format, which would otherwise
            // treat it as an invalid format item and throw FormatException.
            message = message.Replace("{nl}", System.Environment.NewLine);

            // The template may use only {0} (the user's address) and {1} (the login link); a
            // higher index throws FormatException.
            message = string.Format(message, this.userEmail, link);        

            return message;
        }

        #endregion

        #region Factory

        public static PasswordResetConfirmationEmail Create(string userEmail, IList<MailAddress> cc = null, IList<MailAddress> bcc = null, IList<MailAddress> replyTo = null, List<FileMetadata> attachments = null)
        {
            PasswordResetConfirmationEmail email = new PasswordResetConfirmationEmail(userEmail)
            {
                Cc = cc,
                Bcc = bcc,
                ReplyTo = replyTo,
                FileAttachments = attachments
            };

            List<MailAddress> to = new List<MailAddress>();
            to.Add(new MailAddress(userEmail));

            email.To = to;
            email.ReplyTo = null;

            // With the default-address setting the sender is the configured address with no
            // display name; otherwise User.CurrentUser supplies it, so that branch needs a
            // signed-in user.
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
