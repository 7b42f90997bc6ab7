/*
 * An email about a document whose subject and body come from localized templates in the "Email"
 * resource group. The templates are filled with the document's name and, in the body, a link.
 * Create builds the email with a single To address and passes through the optional cc, bcc,
 * reply-to and attachment lists. The overridden CreateSubject and CreateBody supply the text.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Email.Base;
using VelneNix.Shared.StorageManagers.Base;
using System.Collections.Generic;
using System.Net.Mail;

namespace VelneNix.DNA.BusinessLayer.Email
{
    public class DocumentWebHookAddedEmail : ShEmailBase
    {
        internal const string DOCUMENT_WEB_HOOK_ADDED_SUBJECT = "DOCUMENT_WEB_HOOK_ADDED_SUBJECT";
        internal const string DOCUMENT_WEB_HOOK_ADDED_BODY = "DOCUMENT_WEB_HOOK_ADDED_BODY";
        private Document document;
        private string documentUrl;

        internal DocumentWebHookAddedEmail(Document document, string documentUrl)
        {
            this.document = document;
            this.documentUrl = documentUrl;
        }

        public static DocumentWebHookAddedEmail Create(Document document, string documentUrl, string emailAddress, IList<MailAddress> cc = null, IList<MailAddress> bcc = null, IList<MailAddress> replyTo = null, List<FileMetadata> attachments = null)
        {
            DocumentWebHookAddedEmail documentOCRFailedEmail = new DocumentWebHookAddedEmail(document, documentUrl) { Cc = cc, Bcc = bcc, ReplyTo = replyTo, FileAttachments = attachments};
            // The MailAddress constructor throws on a null, empty or malformed address, so Create
            // fails rather than returning an email with no recipient.
            documentOCRFailedEmail.To = new List<MailAddress>() { new MailAddress(emailAddress) };

            return documentOCRFailedEmail;
        }
        protected override string CreateSubject()
        {
            // Placeholder {0} in the subject template receives the document name.
            return string.Format(StaticProxy.Local.GetString("Email", DOCUMENT_WEB_HOOK_ADDED_SUBJECT), document.Name);
        }

        protected override string CreateBody()
        {
            // In the body template, {0} is the document name and {1} the document URL.
            return string.Format(StaticProxy.Local.GetString("Email", DOCUMENT_WEB_HOOK_ADDED_BODY), document.Name, documentUrl);
        }
    }
}
