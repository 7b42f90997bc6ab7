/*
 * Builds an email that sends a validation code to a single address. Create constructs the message,
 * makes the user's address the only To recipient, and picks the sender from the main company's
 * notification setting. The base class calls CreateSubject and CreateBody, which fill the
 * "ValidationCode_" templates in the "Email" resource set.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Email;
using VelneNix.Shared.BusinessLayer.Email.Base;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.StorageManagers.Base;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;

namespace VelneNix.Enterprise.BusinessLayer.Email
{
    /// <summary>
    /// Encapsulates an email message which sends a validation code 
    /// to a given user. 
    /// </summary>
    public class ValidationCodeEmail : ShEmailBase
    {
        #region Constants

        /// <summary>
        /// Filled with "Message_Subject" or "Message_Body" to form keys such as
        /// "ValidationCode_Message_Body".
        /// </summary>
        private const string VALIDATION_CODE_MESSAGE_FORMAT = "ValidationCode_{0}";

        #endregion Constants

        #region Attributes

        private string userEmail;

        private string validationCode;

        #endregion Attributes

        #region Constructors

        /// <summary>
        /// Internal constructor which takes the user's email address 
        /// and the validation code. 
        /// </summary>
        internal ValidationCodeEmail(string userEmail, string validationCode)
        {
            this.userEmail = userEmail;
            this.validationCode = validationCode;
        }
        
        #endregion Constructors

        protected override string CreateSubject()
        {
            return Local.GetString("Email", string.Format(VALIDATION_CODE_MESSAGE_FORMAT, "Message_Subject"));
        }
        
        #region Methods

        protected override string CreateBody()
        {
            string messageBody = Local.GetString("Email", string.Format(VALIDATION_CODE_MESSAGE_FORMAT, "Message_Body"));
             
            // The {nl} tokens become line breaks before string.Format, because string.Format would
            // otherwise read them as format items and throw.
            messageBody = messageBody.Replace("{nl}", Environment.NewLine);
            messageBody = 
                string.Format(messageBody, 
                                validationCode);                                     // 0
                             
            return messageBody;
        }


        public static ValidationCodeEmail Create(string userEmail, string validationCode, IList<System.Net.Mail.MailAddress> cc = null, IList<System.Net.Mail.MailAddress> bcc = null, IList<System.Net.Mail.MailAddress> replyTo = null, List<FileMetadata> attachments = null)
        {
            ValidationCodeEmail email;
            
            email = new ValidationCodeEmail(userEmail, validationCode) { Cc = cc, Bcc = bcc, ReplyTo = replyTo, FileAttachments = attachments };

            // The user's address becomes the sole To recipient. The MailAddress constructor throws
            // on a null, empty or malformed address.
            List<MailAddress> ccAddresses = new List<MailAddress>();
            ccAddresses.Add(new MailAddress(userEmail));
            email.To = ccAddresses;

            email.ReplyTo = null;

            // With the DefaultEmailAddress setting, the sender is the configured default address.
            // Otherwise it is the current user's address, shown with their full name.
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

        #endregion Methods
    }
}
