using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Email.Interface;
using VelneNix.Shared.StorageManagers.Base;

namespace VelneNix.Shared.BusinessLayer.Email.Base
{
    /// <summary>
    /// An e-mail of the application: the addresses and attachments set by its Create method, the
    /// subject and HTML body its class makes, and the entity it is about (for the e-mail audit
    /// trail). The e-mail manager sends what GetMailMessage builds.
    /// </summary>
    public abstract class ShEmailBase : IHaveMailMessage
    {
        /// <summary>
        /// The date format of dates written in e-mails.
        /// </summary>
        public static string DateFormat => ShConfigurationManager.Instance.Formatting.TableDateFormat;

        public MailAddress From { get; set; }
        public IList<MailAddress> To { get; set; }
        public IList<MailAddress> Cc { get; set; }
        public IList<MailAddress> Bcc { get; set; }
        public IList<MailAddress> ReplyTo { get; set; }
        public List<FileMetadata> FileAttachments { get; set; }

        public int? EntityId { get; set; }
        public int? EntityTypeId { get; set; }
        public Guid? UniqueIdentifier { get; set; }

        /// <summary>
        /// The message last built by GetMailMessage.
        /// </summary>
        public MailMessage Message { get; private set; }

        /// <summary>
        /// Whether FileAttachments go out with the e-mail.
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
                message.From = From;
            AddAll(message.To, To);
            AddAll(message.CC, Cc);
            AddAll(message.Bcc, Bcc);
            AddAll(message.ReplyToList, ReplyTo);

            if (IncludeAttachmentsInEmail && FileAttachments != null)
            {
                foreach (FileMetadata file in FileAttachments)
                {
                    if (file.Bytes != null)
                        message.Attachments.Add(new Attachment(new MemoryStream(file.Bytes), file.FileName));
                    else if (!string.IsNullOrEmpty(file.FilePath) && File.Exists(file.FilePath))
                        message.Attachments.Add(new Attachment(file.FilePath) { Name = file.FileName });
                }
            }

            Message = message;
            return message;
        }

        private static void AddAll(MailAddressCollection target, IEnumerable<MailAddress> addresses)
        {
            if (addresses == null)
                return;
            foreach (MailAddress address in addresses)
            {
                if (address != null)
                    target.Add(address);
            }
        }
    }
}
