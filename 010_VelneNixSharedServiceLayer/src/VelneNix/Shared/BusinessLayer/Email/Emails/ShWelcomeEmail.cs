/*
 * Builds the welcome email for a new account. Create addresses it to the new user, sends replies
 * to the creating user, and uses the client app's default address as the sender. The subject
 * template is filled with the company name. The body template is filled with the user's email and
 * a password-reset link built from the root URL and the password GUID.
 */
namespace VelneNix.Shared.BusinessLayer.Email.Emails
{
    #region Imports
    using System;
    using System.Collections.Generic;
    using System.Net.Mail;

    using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
    using VelneNix.Shared.BusinessLayer.Email.Base;
    using VelneNix.Shared.BusinessLayer.Interfaces;

    #endregion

    /// <summary>
    /// Welcomes a new user with the link that sets the first password; replies go to the user who
    /// created the account.
    /// </summary>
    public class ShWelcomeEmail : ShEmailBase
    {
        #region Constants
        private const string WELCOME_EMAIL_MESSAGE_FORMAT = "WelcomeEmail_{0}";
        #endregion

        #region Private Members
        private string userEmail;
        private string passwordGuid;
        #endregion

        #region Constructor
        internal ShWelcomeEmail(string userEmail, string passwordGuid)
        {
            this.userEmail = userEmail;
            this.passwordGuid = passwordGuid;
        }
        #endregion

        #region Protected Methods
        protected override string CreateSubject()
        {
            var subject = StaticProxy.Local.GetString("Email", string.Format(WELCOME_EMAIL_MESSAGE_FORMAT, "Message_Subject"));
            return string.Format(subject, ShConfigurationManager.Instance.ClientApp.CompanyName);
        }

        protected override string CreateBody()
        {
            var body = StaticProxy.Local.GetString("Email", string.Format(WELCOME_EMAIL_MESSAGE_FORMAT, "Message_Body"));
            // RootUrl is joined directly to "LogIn/ResetPassword", so it must end with "/". A root
            // of "R/" and a GUID of "g" give "R/LogIn/ResetPassword/g".
            var url = string.Format("{0}{1}/{2}", ShConfigurationManager.Instance.General.RootUrl, "LogIn/ResetPassword", this.passwordGuid);
            // This runs before string.Format, which would throw on the non-numeric {nl} item.
            body = body.Replace("{nl}", Environment.NewLine);
            return string.Format(body, this.userEmail, url);
        }
        #endregion

        #region Static Methods
        public static ShWelcomeEmail Create(IUser sender, string userEmail, string passwordGuid)
        {
            // MailAddress throws on an empty or malformed address, so a bad userEmail or
            // sender.Email fails here rather than at sending time.
            return new ShWelcomeEmail(userEmail, passwordGuid)
            {
                To = new List<MailAddress> { new MailAddress(userEmail) },
                ReplyTo = new List<MailAddress> { new MailAddress(sender.Email) },
                From = new MailAddress(ShConfigurationManager.Instance.ClientApp.DefaultEmailAdress)
            };
        }
        #endregion
    }
}
