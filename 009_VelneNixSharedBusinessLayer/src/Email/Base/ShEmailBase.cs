using System;
using System.Collections.Generic;
using System.Net.Mail;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Email.Interface;
using VelneNix.Shared.StorageManagers.Base;

namespace VelneNix.Shared.BusinessLayer.Email.Base
{
    /// <summary>
    /// Base of the notification emails: the sender, recipients and attached documents are set on
    /// the email, and GetMailMessage builds the (HTML) message from them with the subject and body
    /// the subclass creates. EntityId and EntityTypeId tie the email to the record it is about.
    /// </summary>
    public abstract class ShEmailBase : IHaveMailMessage
    {
        /// <summary>
        /// The date format dates are written in within emails: the client's .NET date format.
        /// </summary>
        public static string DateFormat
        {
            get { return ShConfigurationManager.Instance.Formatting.DotNetDateFormat; }
        }

        public MailAddress From { get; set; }

        public IList<MailAddress> To { get; set; }

        public IList<MailAddress> Cc { get; set; }

        public IList<MailAddress> Bcc { get; set; }

        public IList<MailAddress> ReplyTo { get; set; }

        /// <summary>
        /// Documents attached to the message, read from their FilePath.
        /// </summary>
        public List<FileMetadata> FileAttachments { get; set; }

        public int? EntityId { get; set; }

        public int? EntityTypeId { get; set; }

        public Guid? UniqueIdentifier { get; set; }

        /// <summary>
        /// The message last built by GetMailMessage.
        /// </summary>
        public MailMessage Message { get; private set; }

        /// <summary>
        /// Whether FileAttachments go out with the e-mail; an e-mail may keep them back.
        /// </summary>
        public virtual bool IncludeAttachmentsInEmail => true;

        protected abstract string CreateSubject();

        protected abstract string CreateBody();

        public MailMessage GetMailMessage()
        {
            var message = new MailMessage
            {
                Subject = CreateSubject(),
                Body = CreateBody(),
                IsBodyHtml = true
            };
            if (From != null)
            {
                message.From = From;
            }
            AddAll(message.To, To);
            AddAll(message.CC, Cc);
            AddAll(message.Bcc, Bcc);
            AddAll(message.ReplyToList, ReplyTo);
            StaticProxy.FileManager.AddAttachmentsToEmailMessage(message, null, IncludeAttachmentsInEmail ? FileAttachments : null, null);

            Message = message;
            return message;
        }

        private static void AddAll(MailAddressCollection collection, IList<MailAddress> addresses)
        {
            if (addresses == null)
            {
                return;
            }
            foreach (var address in addresses)
            {
                collection.Add(address);
            }
        }
    }
}
