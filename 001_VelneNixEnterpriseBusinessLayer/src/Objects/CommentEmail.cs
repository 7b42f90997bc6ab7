/*
 * Builds the notification email sent when a comment is added to an entity, on top of ShEmailBase's
 * From/To/Cc/Bcc/ReplyTo/attachment properties. The static Create method turns plain address
 * strings into MailAddress lists and then calls the constructor. The constructor copies the
 * comment's entity id and type and makes sure the related PersistentEntity is loaded.
 * CreateSubject and CreateBody fill localized templates from the comment, the sender name, the
 * link, and the loaded entity. The body also includes the comment date in a time zone and that
 * zone's abbreviation, which is resolved through NodaTime. CommentRelatedObjectDetails separately
 * loads a few entity kinds into entityObject.
 */
using System;
using System.Collections.Generic;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Email.Base;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.WebCommon.Extensions;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using NodaTime;
using NodaTime.TimeZones;
using System.Net.Mail;
using VelneNix.Shared.WebCommon.Helpers;
using VelneNix.Shared.StorageManagers.Base;
using VelneNix.Enterprise.BusinessLayer.Base;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public class CommentEmail : ShEmailBase
    {
        internal const string EMAIL_NEW_COMMENT_SUBJECT = "EntityComment_Message_Subject";
        internal const string EMAIL_NEW_COMMENT_BODY = "EntityComment_Message_Body";

        private Comment comment;
        private string userFullName;
        private TimeZoneInfo timeZone;
        private string link;
        private TimeZoneInfo defaultTimeZone;
        private PersistentEntity peristentEntity;
        private Object entityObject;


        internal CommentEmail()
        {
        }

        /// <summary>
        /// The entity must be non-null because its Exists flag is read right away. A null comment
        /// leaves EntityId and EntityTypeId unset.
        /// </summary>
        internal CommentEmail(Comment comment, string userFullName, string link, PersistentEntity entity, TimeZoneInfo defaultTimeZone)
        {
            this.comment = comment;
            if (comment != null)
            {
                EntityId = comment.EntityId;
                EntityTypeId = comment.EntityType;
            }
            this.userFullName = userFullName;
            // The zone used by CreateBody comes from PcStaticProxy.DefaultTimeZone. The
            // defaultTimeZone argument is stored in its own field.
            this.timeZone = PcStaticProxy.DefaultTimeZone;
            this.link = link;
            this.defaultTimeZone = defaultTimeZone;
            this.peristentEntity = entity;

            // Loads the entity only if it is not already loaded, so UserReadableId and
            // GetEmailBody have data for the subject and body.
            if (!peristentEntity.Exists)
                peristentEntity.Load();
        }

        /// <summary>
        /// Returns true only for Invoice, Stock and PurchaseOrder, and only when their Load
        /// succeeds. Invoices also load their Items and orders their OrderItems. Every other type
        /// leaves entityObject unset and returns false.
        /// </summary>
        internal bool CommentRelatedObjectDetails()
        {
            bool entityExist = false;

            switch ((EntityType)comment.EntityType)
            {
                case EntityType.Invoice:
                    var i = new Invoice(comment.EntityId);
                    if (i.Load())
                    {
                        i.Items.Load();
                        entityObject = i;
                        entityExist = true;
                    }
                    break;
                case EntityType.Stock:
                    var s = new Stock(comment.EntityId);
                    if (s.Load())
                    {
                        entityObject = s;
                        entityExist = true;
                    }
                    break;
                case EntityType.FleetItem:
                    break;
                case EntityType.PurchaseOrder:
                    var po = new PurchaseRequestOrder(comment.EntityId);
                    if (po.Load())
                    {
                        po.OrderItems.Load();
                        entityObject = po;
                        entityExist = true;
                    }
                    break;
                case EntityType.StockRequisition:
                    break;
                case EntityType.AssetAssignment:
                    break;
                case EntityType.FleetAssignment:
                    break;
                case EntityType.AssetItem:
                    break;
                case EntityType.FleetImport:
                    break;
                default:
                    break;
            }
            return entityExist;
        }

        protected override string CreateSubject()
        {
            // Subject template slots: {0} is the localized entity type, {1} is the commenter's
            // name, and {2} is the entity's readable id.
            return string.Format(Local.GetString("Email", EMAIL_NEW_COMMENT_SUBJECT),
                ((EntityType)comment.EntityType).ToLocalizedString(), userFullName, peristentEntity.UserReadableId);
        }

        protected override string CreateBody()
        {
            // Body template slots {0} to {8}, in order: entity type, commenter, link, comment
            // HTML, date, time, readable id, the entity's own email body, and the zone
            // abbreviation.
            return string.Format(Local.GetString("Email", EMAIL_NEW_COMMENT_BODY),
                ((EntityType)comment.EntityType).ToLocalizedString(),
                userFullName,
                link,
                HTMLBBCodeUtilsHelper.BBCode2HTML(comment.Value).Trim(),
                TimeZoneInfo.ConvertTimeFromUtc(comment.CommentDate, timeZone ?? PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.TableDateFormat),
                TimeZoneInfo.ConvertTimeFromUtc(comment.CommentDate, timeZone ?? PcStaticProxy.DefaultTimeZone).ToString(ShConfigurationManager.Instance.Formatting.TableTimeFormat),
                peristentEntity.UserReadableId,
                peristentEntity.GetEmailBody(),
                GetTimeZoneAbbreviation((timeZone ?? PcStaticProxy.DefaultTimeZone).Id));
        }

        /// <summary>
        /// Each address list is converted only when it has entries. A null or empty list leaves the
        /// matching property null. Any malformed address makes MailAddress throw, so Create fails
        /// before an email object exists.
        /// </summary>
        public static CommentEmail Create(Comment comment, string fromName, string from, string link, PersistentEntity entity, List<string> to = null, List<string> cc = null, List<string> bcc = null, List<string> replyTo = null, List<FileMetadata> attachments = null, string supplierName = null)
        {
            List<MailAddress> mailTo = null;
            if (to != null && to.Count > 0)
            {
                mailTo = new List<MailAddress>();
                foreach (string mail in to)
                {
                    mailTo.Add(new MailAddress(mail));
                }
            }
            List<MailAddress> mailBcc = null;
            if (bcc != null && bcc.Count > 0)
            {
                mailBcc = new List<MailAddress>();
                foreach (string mail in bcc)
                {
                    mailBcc.Add(new MailAddress(mail));
                }
            }
            List<MailAddress> mailCc = null;
            if (cc != null && cc.Count > 0)
            {
                mailCc = new List<MailAddress>();
                foreach (string mail in cc)
                {
                    mailCc.Add(new MailAddress(mail));
                }
            }
            List<MailAddress> mailReplyTo = null;
            if (replyTo != null && replyTo.Count > 0)
            {
                mailReplyTo = new List<MailAddress>();
                foreach (string mail in replyTo)
                {
                    mailReplyTo.Add(new MailAddress(mail));
                }
            }

            // The sender name is supplierName when given, otherwise the current user's full name.
            // An empty fromName yields a From address with no display name.
            return new CommentEmail(comment, supplierName ?? User.CurrentUser.FullName, link, entity, PcStaticProxy.DefaultTimeZone)
            {
                From =
                        string.IsNullOrEmpty(fromName) ?
                            new MailAddress(from) :
                            new MailAddress(from, fromName),
                To = mailTo,
                Cc = mailCc,
                Bcc = mailBcc,
                ReplyTo = mailReplyTo,
                FileAttachments = attachments
            };
        }

        /// <summary>
        /// Looks the zone up by id, which throws if the system does not know it.
        /// </summary>
        private string GetTimeZoneAbbreviation(string fullTimeZoneName)
        {
            TimeZoneInfo timezoneInfo = TimeZoneInfo.FindSystemTimeZoneById(fullTimeZoneName);

            // The abbreviation is taken for the current moment, so it reflects daylight saving
            // now, not at the comment's date.
            DateTime dateTimeInUtc = DateTime.UtcNow;
            Instant instant = Instant.FromDateTimeUtc(dateTimeInUtc);

            // Windows ids are mapped to IANA ids, for example "Eastern Standard Time" to
            // "America/New_York". An id with no mapping is used as is, which suits ids that are
            // already IANA names.
            string timeZoneID = TzdbDateTimeZoneSource.Default.WindowsMapping.PrimaryMapping.TryGetValue(timezoneInfo.Id, out var tzdbId) ? tzdbId : timezoneInfo.Id;
            DateTimeZone dateTimeZone = DateTimeZoneProviders.Tzdb[timeZoneID];
            ZoneInterval zoneInterval = dateTimeZone.GetZoneInterval(instant);
            // The interval name is the abbreviation, such as "EST" or "EDT" for New York depending
            // on the season.
            return zoneInterval.Name;
        }
    }
}
