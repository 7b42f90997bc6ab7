/*
 * Sends mail messages over SMTP in three ways: synchronously, awaited asynchronously, or on a
 * newly started thread. After a successful send it records an audit trail. Each path rejects a
 * null message and skips a built message that has no To, CC or Bcc recipients. Each path also
 * makes sure a unique identifier is set, adds a tracking header for entity-linked messages and
 * bounce-back headers when configured, sends, then saves the audit. The audit stores the
 * recipients and subject, plus attachments matched to stored documents, and only for messages that
 * carry both an entity id and an entity type.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Email.Interface;
using VelneNix.Shared.StorageManagers.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Threading;
using System.Threading.Tasks;

namespace VelneNix.Shared.ServiceLayer.Email
{
    public class EnterpriseEmailManager : IEmailManager
    {
        #region " Constants "

        private const string RETURN_PATH_HEADER = "Return-Path";
        private const string RETURN_RECEIPT_TO_HEADER = "Return-Receipt-To";
        /// <summary>
        /// Custom header that carries the message's unique identifier; it is added only to messages
        /// linked to an entity.
        /// </summary>
        private const string UNIQUEIDENTIFIER_HEADER = "X-Zenrovex-POUniqueIdentifier";

        #endregion " Constants "

        #region " Methods "

        /// <summary>
        /// Returns true only when building, sending and auditing all finish without an exception.
        /// An exception thrown by the audit after the mail has gone out still yields false.
        /// </summary>
        public bool SendEmailSync(IHaveMailMessage mailMessage, int? userId = null, object isSupplierEmail = null)
        {
            if (mailMessage == null)
                return false;

            // A fresh SMTP client is created for each call and disposed when the method exits,
            // including on early returns.
            using (SmtpClient mailClient = VelneNix.Shared.BusinessLayer.ConfigurationManagement.ShConfigurationManager.Instance.Email.CreateSmtpClient())
            {
                try
                {
                    
                    using (MailMessage message = mailMessage.GetMailMessage())
                    {

                        // A message with no recipients in any list is not sent, and false is
                        // returned.
                        if ((message.To == null || message.To.Count() == 0) &&
                                    (message.Bcc == null || message.Bcc.Count() == 0) &&
                                    (message.CC == null || message.CC.Count() == 0))
                        {
                            return false;
                        }

                        // The identifier is stored on the source object, so the header and the
                        // audit record share it.
                        if(!mailMessage.UniqueIdentifier.HasValue)
                        {
                            mailMessage.UniqueIdentifier = Guid.NewGuid();
                        }

                        // Tracking headers are added to the built MailMessage before sending; they
                        // are not added to the source object.
                        AddUniqueIdentifierTracking(mailMessage, message, mailMessage.UniqueIdentifier.Value);
                        AddBounceBackTracking(message);
                        mailClient.Send(message);

                        // A null userId falls back to the current user's id. A null
                        // isSupplierEmail counts as false; any other value is cast to bool, and a
                        // non-bool value throws InvalidCastException into the handlers below.
                        SaveEmailAuditTrail(mailMessage, userId ?? StaticProxy.UserManager.CurrentUser.Id, isSupplierEmail == null ? false : (bool)isSupplierEmail);
                    }
                    return true;
                }
                catch (ArgumentNullException ex)
                {
                    // Each handler only logs. Derived types must precede their bases for the code
                    // to compile; for example, SmtpFailedRecipientsException comes before
                    // SmtpException.
                    StaticProxy.Logger.Log(ex);
                }
                catch (SmtpFailedRecipientsException smtpFailedRecepientException)
                {
                    StaticProxy.Logger.Log(smtpFailedRecepientException);
                }
                catch (SmtpException smtpException)
                {
                    StaticProxy.Logger.Log(smtpException);
                }
                catch (ObjectDisposedException objectDisposedException)
                {
                    StaticProxy.Logger.Log(objectDisposedException);
                }
                catch (InvalidOperationException invalidOperationException)
                {
                    StaticProxy.Logger.Log(invalidOperationException);
                }
                catch (Exception ex)
                {
                    StaticProxy.Logger.Log(ex);
                }
            }
            // Reached only after one of the handlers above has logged an exception.
            return false;
        }

        /// <summary>
        /// Same steps as SendEmailSync, but the send is awaited. The SMTP client and message are
        /// disposed only after the await completes.
        /// </summary>
        public async Task<bool> SendEmailAsync(IHaveMailMessage mailMessage)
        {
            if (mailMessage == null)
                return false;
            using (SmtpClient smtpClient = VelneNix.Shared.BusinessLayer.ConfigurationManagement.ShConfigurationManager.Instance.Email.CreateSmtpClient())
            {
                try
                {
                    using (MailMessage message = mailMessage.GetMailMessage())
                    {

                        if ((message.To == null || message.To.Count() == 0) &&
                                    (message.Bcc == null || message.Bcc.Count() == 0) &&
                                    (message.CC == null || message.CC.Count() == 0))
                        {
                            return false;
                        }

                        if (!mailMessage.UniqueIdentifier.HasValue)
                        {
                            mailMessage.UniqueIdentifier = Guid.NewGuid();
                        }

                        AddUniqueIdentifierTracking(mailMessage, message, mailMessage.UniqueIdentifier.Value);
                        AddBounceBackTracking(message);
                        await smtpClient.SendMailAsync(message);

                        // The audit always uses the current user and marks the mail as not from a
                        // supplier. The current user is read after the await, so it must still
                        // resolve on the continuation.
                        SaveEmailAuditTrail(mailMessage, StaticProxy.UserManager.CurrentUser.Id);
                        return true;
                    }
                }
                catch (ArgumentNullException ex)
                {
                    StaticProxy.Logger.Log(ex);
                }
                catch (SmtpFailedRecipientsException smtpFailedRecepientException)
                {
                    StaticProxy.Logger.Log(smtpFailedRecepientException);
                }
                catch (SmtpException smtpException)
                {
                    StaticProxy.Logger.Log(smtpException);
                }
                catch (ObjectDisposedException objectDisposedException)
                {
                    StaticProxy.Logger.Log(objectDisposedException);
                }
                catch (InvalidOperationException invalidOperationException)
                {
                    StaticProxy.Logger.Log(invalidOperationException);
                }
                catch (Exception ex)
                {
                    StaticProxy.Logger.Log(ex);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true as soon as the worker thread starts. The send's outcome, and any failure
        /// during it, never reaches the caller.
        /// </summary>
        public bool SendEmailAsyncThread(IHaveMailMessage mailMessage)
        {
            if (mailMessage == null)
                return false;

            try
            {
                // The user id is read on the calling thread and passed to the worker, so the
                // worker does not need the user manager.
                int currentUserId = StaticProxy.UserManager.CurrentUser.Id;

                // The identifier must be set before the thread starts, because SendAsync reads
                // UniqueIdentifier.Value without checking it.
                if (!mailMessage.UniqueIdentifier.HasValue)
                {
                    mailMessage.UniqueIdentifier = Guid.NewGuid();
                }

                Thread thread = new Thread(() =>
                {
                    SendAsync(mailMessage, currentUserId);
                });
                // The worker gets the caller's culture and UI culture, so formatting and resource
                // lookups done while building the message match the caller.
                thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                // A new Thread is a foreground thread by default, so it keeps the process alive
                // until the send finishes.
                thread.Start();
                return true;
            }
            catch (ArgumentNullException ex)
            {
                StaticProxy.Logger.Log(ex);
            }
            catch (SmtpFailedRecipientsException smtpFailedRecepientException)
            {
                StaticProxy.Logger.Log(smtpFailedRecepientException);
            }
            catch (SmtpException smtpException)
            {
                StaticProxy.Logger.Log(smtpException);
            }
            catch (ObjectDisposedException objectDisposedException)
            {
                StaticProxy.Logger.Log(objectDisposedException);
            }
            catch (InvalidOperationException invalidOperationException)
            {
                StaticProxy.Logger.Log(invalidOperationException);
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            return false;
        }

        private static void AddBounceBackTracking(MailMessage mailMessage)
        {
            // Applies only when there is a reply-to address and bounce returning is enabled in the
            // application settings.
            if (mailMessage.ReplyToList != null && mailMessage.ReplyToList.Count > 0)
            {
                if (VelneNix.Enterprise.BusinessLayer.ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.ReturnBouncedEmails)
                {
                    // Failure delivery notifications are requested. The first reply-to address
                    // becomes the Return-Receipt-To and Return-Path header and the Sender, so
                    // bounces go back to it.
                    mailMessage.DeliveryNotificationOptions = DeliveryNotificationOptions.OnFailure;
                    mailMessage.Headers.Add(RETURN_RECEIPT_TO_HEADER, mailMessage.ReplyToList[0].Address);
                    mailMessage.Headers.Add(RETURN_PATH_HEADER, mailMessage.ReplyToList[0].Address);
                    mailMessage.Sender = mailMessage.ReplyToList[0];
                }
            }
        }

        private void AddUniqueIdentifierTracking(IHaveMailMessage mailMessage, MailMessage message, Guid uniqueIdentifier)
        {
            // Uses the same entity test as SaveEmailAuditTrail, so only messages that get audited
            // carry the identifier header.
            if (mailMessage.EntityId.HasValue && mailMessage.EntityTypeId.HasValue)
            {
                message.Headers.Add(UNIQUEIDENTIFIER_HEADER, uniqueIdentifier.ToString());
            }
        }

        /// <summary>
        /// Runs synchronously on the worker thread. Every exception, from building the message
        /// through the audit, is swallowed without logging.
        /// </summary>
        internal void SendAsync(IHaveMailMessage mailMessage, int currentUserId)
        {
            try
            {
                using (SmtpClient mailClient = VelneNix.Shared.BusinessLayer.ConfigurationManagement.ShConfigurationManager.Instance.Email.CreateSmtpClient())
                {
                    using (MailMessage message = mailMessage.GetMailMessage())
                    {

                        if ((message.To == null || message.To.Count() == 0) &&
                                    (message.Bcc == null || message.Bcc.Count() == 0) &&
                                    (message.CC == null || message.CC.Count() == 0))
                        {
                            return;
                        }

                        // .Value relies on the caller having set the identifier, as
                        // SendEmailAsyncThread does before starting the thread.
                        AddUniqueIdentifierTracking(mailMessage, message, mailMessage.UniqueIdentifier.Value);
                        AddBounceBackTracking(message);
                        mailClient.Send(message);

                        SaveEmailAuditTrail(mailMessage, currentUserId);
                    }
                }
            }
            catch (Exception)
            {
                // Nothing cause that's async
            }
        }

        private void SaveEmailAuditTrail(IHaveMailMessage mailMessage, int currentUserId, bool isSupplierEmail = false)
        {
            // The message is cast to ShEmailBase to read its Message. Any other IHaveMailMessage
            // implementation throws InvalidCastException here.
            var message = ((VelneNix.Shared.BusinessLayer.Email.Base.ShEmailBase)mailMessage).Message;

            // The recipient check is repeated on this Message object, because it is not the
            // MailMessage that was sent.
            if ((message.To == null || message.To.Count() == 0) &&
           (message.Bcc == null || message.Bcc.Count() == 0) &&
           (message.CC == null || message.CC.Count() == 0))
            {
                return;
            }

            // Messages not linked to both an entity id and an entity type are sent but not
            // audited.
            if (mailMessage.EntityId.HasValue && mailMessage.EntityTypeId.HasValue)
            {
                EmailAuditTrail emailAuditTrail = new EmailAuditTrail();

                emailAuditTrail.UniqueIdentifier = mailMessage.UniqueIdentifier.Value;
                emailAuditTrail.EntityId = mailMessage.EntityId.Value;
                emailAuditTrail.EntityTypeId = mailMessage.EntityTypeId.Value;
                emailAuditTrail.DateTime = DateTime.UtcNow;
                emailAuditTrail.From = message.From.Address;
                // To, CC and Bcc addresses are merged and deduplicated, then joined with "; ". For
                // example, To a@x, CC b@x and Bcc a@x give "a@x; b@x".
                emailAuditTrail.To = String.Join("; ", message.To.Select(t => t.Address)
                    .Concat(message.CC.Select(t => t.Address))
                    .Concat(message.Bcc.Select(t => t.Address))
                    .Distinct());
                emailAuditTrail.Subject = message.Subject;
                emailAuditTrail.IsSupplierEmail = isSupplierEmail;
                emailAuditTrail.CurrentUserId = currentUserId;

                List<string> errors = null;

                // Attachments are recorded only after the trail saved, because each one needs the
                // trail's new Id.
                if (emailAuditTrail.Save(out errors) == EmailAuditTrail.ValidationResult.Success)
                {
                    if (mailMessage is VelneNix.Shared.BusinessLayer.Email.Base.ShEmailBase)
                    {
                        var email = mailMessage as VelneNix.Shared.BusinessLayer.Email.Base.ShEmailBase;
                        if (email.FileAttachments != null)
                        {
                            foreach (FileMetadata fileMetadata in email.FileAttachments)
                            {
                                var emailAttachment = new EmailAuditTrailAttachment();
                                emailAttachment.EmailAuditTrailId = emailAuditTrail.Id;
                                emailAttachment.CurrentUserId = currentUserId;
                                // Looks up a stored document by entity id, file name and entity
                                // type, passing null for the third search value.
                                VelneNix.Enterprise.BusinessLayer.ObjectCollections.DocumentCollection documentColl = new VelneNix.Enterprise.BusinessLayer.ObjectCollections.DocumentCollection(VelneNix.Enterprise.BusinessLayer.ObjectCollections.DocumentCollection.Filter.BySearchParameters, new object[] { emailAuditTrail.EntityId, fileMetadata.FileName, null, emailAuditTrail.EntityTypeId });
                                // An attachment row is saved only when exactly one document
                                // matches. With no match or several matches, that attachment is
                                // skipped without notice.
                                if (documentColl.Load() && documentColl.Count == 1)
                                {
                                    emailAttachment.DocumentId = documentColl.First().Id;
                                    // Validation errors from the attachment save go into errors
                                    // but are not logged.
                                    emailAttachment.Save(out errors);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A failed validation of the trail itself logs the errors, one per line, and
                    // no attachments are recorded.
                    StaticProxy.Logger.LogError(string.Join(Environment.NewLine, errors.ToArray()));
                }
            }
        }
        #endregion " Methods "
    }
}
