/*
 * Builds the notification sent when an uploaded document has a type that is not accepted. The
 * static Create factory sets the recipients, fixes Reply-To to the uploading user and picks the
 * sender from the main company's setting. The CreateSubject and CreateBody overrides of
 * ShEmailBase fill localized "Email" templates with the client application title and details of
 * the upload.
 */
namespace VelneNix.Enterprise.BusinessLayer.Email
{
    #region Imports
    using System;
    using System.Collections.Generic;
    using System.Web;
    using System.Net.Mail;
    using System.Web.Security;
        
    using VelneNix.Shared.BusinessLayer;
    using VelneNix.Shared.BusinessLayer.Email.Base;
    using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
    using VelneNix.Shared.BusinessLayer.Interfaces;
    using VelneNix.Enterprise.BusinessLayer.Objects;
    using VelneNix.Shared.StorageManagers.Base;
    using VelneNix.Shared.WebCommon.Extensions;
    using System.Reflection;

    #endregion

    public class UploadInvalidDocumentTypeEmail : ShEmailBase
    {
        #region Constants
        private const string UPLOAD_INVALID_DOCUMENT_TYPE_MESSAGE_FORMAT = "UploadInvalidDocumentType_{0}";
        private const string MESSAGE_TITLE = "Message_LabelTitle";
        #endregion

        #region Private Members
        private IUser currentUser;
        private string filename;
        #endregion

        #region Constructor
        internal UploadInvalidDocumentTypeEmail(IUser user, string filename)
        {
            this.currentUser = user;
            this.filename = filename;
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// The subject template receives the client application title as {0}.
        /// </summary>
        protected override string CreateSubject()
        {
            //get the subject of the email
            var subject = StaticProxy.Local.GetString("Email", string.Format(UPLOAD_INVALID_DOCUMENT_TYPE_MESSAGE_FORMAT, "Message_Subject"));
            var title = ShConfigurationManager.Instance.ClientApp.Title;
            //format subject email
            subject = string.Format(subject, title);
            return subject;
        }

        /// <summary>
        /// Body placeholders: {0} the title label (itself formatted with the application title),
        /// {1} the file name, {2} the user as "Name (email)", {3} the server machine name, {4} the
        /// identity name of the current HTTP user, {5} the executing assembly version. None of
        /// these are HTML-encoded, and reading HttpContext.Current needs a live request.
        /// </summary>
        protected override string CreateBody()
        {
			//get the body of email
			var body = StaticProxy.Local.GetString("Email", string.Format(UPLOAD_INVALID_DOCUMENT_TYPE_MESSAGE_FORMAT, "Message_Body"));
            var bodyLabelTitle = StaticProxy.Local.GetString("Email", string.Format(UPLOAD_INVALID_DOCUMENT_TYPE_MESSAGE_FORMAT, MESSAGE_TITLE));
            var title = ShConfigurationManager.Instance.ClientApp.Title;
            bodyLabelTitle = string.Format(bodyLabelTitle, title);
            var user = string.Format("{0} ({1})", this.currentUser.FullName, this.currentUser.Email);
            var server = Environment.MachineName;
            var appError = HttpContext.Current.User.Identity.Name.ToString();
            var appVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            body = body.Replace("{nl}", Environment.NewLine);
            body = string.Format(body, bodyLabelTitle, this.filename, user, server, appError, appVersion);

            return body;
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Create a new instance of the email
        /// </summary>
        public static UploadInvalidDocumentTypeEmail Create(IUser user, string filename,
                                       IList<MailAddress> to = null, IList<MailAddress> cc = null, IList<MailAddress> bcc = null,
                                       IList<MailAddress> replyTo = null, List<FileMetadata> attachments = null)
        {
            var email = new UploadInvalidDocumentTypeEmail(user, filename)
            {
                To = to,
                Cc = cc,
                Bcc = bcc,
                ReplyTo = replyTo,
                FileAttachments = attachments
            };

            //Reply will always be to the user
            email.ReplyTo = new List<MailAddress> { new MailAddress(user.Email) };

            // With the default-address setting the sender is the configured client address;
            // otherwise it is the signed-in User.CurrentUser, which can differ from the user
            // passed in.
            if (VelneNix.Enterprise.BusinessLayer.Objects.Company.MainCompany.EmailSenderTypeForNotifications == Company.EmailSenderType.DefaultEmailAddress)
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
