/*
 * Checks service-layer behaviour that runs without a database. It covers how a collection
 * descriptor's paging and ordering reach a collection, that the proxy provider's crypto calls
 * round-trip and agree with their counterparts, how an address is joined into free text, and how
 * an audited wrapper deletes files and sends update mail. The nested Thing entity gives the
 * wrapper a key and an audit name, and SlThing exposes the wrapper's protected target and update
 * notification. The mail test swaps the static proxy's localisation, email and user managers for
 * the stub classes at the end and restores them in a finally block, because that state is
 * process-wide.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Email.Interface;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Principals;
using VelneNix.Shared.BusinessLayer.User.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.ServiceLayer.Principals;
using VelneNix.Shared.StorageManagers.Enums;
using VelneNix.Tests.Shared;
using Xunit;

namespace VelneNix.Tests.ServiceLayer
{
    /// <summary>
    /// 010's own rules that need no database: what a descriptor hands a collection, the proxy's
    /// forwarding, the address layout, and an audited wrapper's file and notification jobs.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class ServiceLayerTests
    {
        /// <summary>
        /// The host's files folder.
        /// </summary>
        private static string ThingsRoot => ShPathSettings.GetRootPath();

        /// <summary>
        /// Runs once before the class is first used, so every test finds the shared settings and
        /// folders already in place. The xUnit collection attribute keeps these tests from running
        /// in parallel with other tests that touch the same static settings.
        /// </summary>
        static ServiceLayerTests()
        {
            SharedSettings.Use();
        }

        [AuditableEntity(EntityType = 3, Operation = AuditableAction.Update, IsNotifyEnabled = true)]
        [FilePathAttibute("Things")]
        public class Thing : PersistentEntity
        {
            /// <summary>
            /// The key value 7 becomes the entity's folder name under Things, which is why the file
            /// test writes to Things/7.
            /// </summary>
            [Key] private int id = 7;
            /// <summary>
            /// Marked as the entity name for audit mail, so the subject and body of the update mail
            /// begin with this value.
            /// </summary>
            [AuditTrailEmailEntityName] private string name = "Blue pump";
        }

        /// <summary>
        /// Makes the wrapper's protected Target and NotifyOnUpdate public, so the tests can reach
        /// the wrapped Thing and raise an update notification directly.
        /// </summary>
        private class SlThing : SlAuditBase<Thing>
        {
            public Thing Entity => Target;
            public void Updated() => NotifyOnUpdate();
        }

        [Fact]
        public void DescriptorHandsPagingAndOrderToTheCollection()
        {
            // A descriptor left at its defaults yields page 1, -1 rows per page, ascending order
            // and no order column.
            var all = new ShScheduleCollection();
            Utils.SetLoadParameters(new SlObjectCollectionDescriptor(), all);
            Assert.Equal((1, -1, DbObject.OrderByDirection.Ascending, (string)null), (all.PageNumber, all.RowsPerPage, all.OrderDirection, all.OrderBy));

            var page = new ShScheduleCollection();
            // Every value set on the descriptor is copied across as is, including the order column
            // name.
            Utils.SetLoadParameters(new SlObjectCollectionDescriptor { PageNumber = 3, RowsPerPage = 10, OrderBy = "startDate", OrderDirection = DbObject.OrderByDirection.Descending }, page);
            Assert.Equal((3, 10, DbObject.OrderByDirection.Descending, "startDate"), (page.PageNumber, page.RowsPerPage, page.OrderDirection, page.OrderBy));
        }

        [Fact]
        public void ProxyProviderForwardsEachCallToItsCounterpart()
        {
            // The random GUID suffix makes each run encrypt a different text.
            var text = "05032021 9:07:30@@" + Guid.NewGuid();
            // Encrypts with the public key and decrypts with the private-and-public key XML, both
            // at size 1024, so the round trip only works when both keys come from the same
            // settings.
            var encrypted = SlProxyProvider.EncryptText(text, 1024, ShKeysSettings.Instance.PublicKeyXml);
            Assert.Equal(text, SlProxyProvider.DecriptText(encrypted, 1024, ShKeysSettings.Instance.PrivateAndPublicKeyXml));

            Assert.Equal("Server=db", SlProxyProvider.DecryptDES(SlProxyProvider.EncryptDES("Server=db")));
            // Text encrypted by SlProxyProvider also decrypts with ProxyProvider, and both give
            // the same password result, so either can read what the other wrote.
            Assert.Equal("Server=db", ProxyProvider.DecryptDES(SlProxyProvider.EncryptDES("Server=db")));
            Assert.Equal(ProxyProvider.EncryptPassword("buyer", "s3cret"), SlProxyProvider.EncryptPassword("buyer", "s3cret"));
        }

        [Fact]
        public void AddressFreeTextMarksEveryPartAndBreaksLinesOnlyAfterText()
        {
            // Each of the first four parts is followed by a separator character, even when the
            // part is null, so the output always has four separators. A line break follows the
            // second and the fourth separator only when there is text both before and after it.
            // Case one therefore breaks twice; case two not at all, since nothing comes before US;
            // case three once, since nothing follows West Yorkshire.
            var nl = Environment.NewLine;
            Assert.Equal("1 Main St\u0007\u0007" + nl + "CA\u0007\u0007" + nl + "US", Utils.GetAddressAsFreeText("1 Main St", null, "CA", null, "US"));
            Assert.Equal("\u0007\u0007\u0007\u0007US", Utils.GetAddressAsFreeText(null, null, null, null, "US"));
            Assert.Equal("\u0007Leeds\u0007" + nl + "West Yorkshire\u0007\u0007", Utils.GetAddressAsFreeText(null, "Leeds", "West Yorkshire", null, null));
        }

        [Fact]
        public void FileIsDeletedFromTheEntityFolderThroughTheWrapper()
        {
            // The folder path comes from the Things file-path attribute plus the entity key 7.
            var folder = Path.Combine(ThingsRoot, "Things", "7");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
            var wrapper = new SlThing();
            // A fresh wrapper reports no stored record and no object URL, yet DeleteFile below
            // still finds the folder from the attribute and the key.
            Assert.False(wrapper.Exists);
            Assert.Null(wrapper.ObjectUrl);

            Assert.Equal(FileDeleteValidationResult.Success, wrapper.DeleteFile("a.txt", out _));
            Assert.False(File.Exists(Path.Combine(folder, "a.txt")));
            // A second delete finds nothing and returns FileNotExists with one message instead of
            // throwing.
            Assert.Equal(FileDeleteValidationResult.FileNotExists, wrapper.DeleteFile("a.txt", out var messages));
            Assert.Single(messages);
        }

        [Fact]
        public void AuditedUpdateMailsTheDistributionListNamingTheEntity()
        {
            var settings = ShClientApplicationSettings.Instance;
            // Saves the four pieces of process-wide state this test replaces, so the finally block
            // can put them back even when an assertion fails.
            var before = (settings.AuditTrailSettings, StaticProxy.Local, StaticProxy.EmailManager, StaticProxy.UserManager);
            var sent = new SentEmails();
            try
            {
                // Turns notification on, with a semicolon-separated list of two recipients.
                settings.AuditTrailSettings = new ShAuditTrailSettings { SendEmailNotification = true, CSVEmailDistributionList = "audit@example.com;boss@example.com" };
                StaticProxy.Local = new FormatLocal();
                StaticProxy.EmailManager = sent;
                StaticProxy.UserManager = new Editor();

                var wrapper = new SlThing();
                // The entity has no audit message yet, so the update sends nothing.
                wrapper.Updated();
                Assert.Empty(sent.Messages);

                wrapper.Entity.LastAuditTrailMessage = "Name: Red pump -> Blue pump";
                // Once a message is set, the same call sends one mail. Recipients are split from
                // the list in order, reply-to comes from the current user and the sender from the
                // default address. Subject and body fill FormatLocal's formats with the entity
                // name, the operation and the audit message.
                wrapper.Updated();
                var message = Assert.Single(sent.Messages);
                Assert.Equal(new[] { "audit@example.com", "boss@example.com" }, message.To.Select(a => a.Address));
                Assert.Equal("editor@example.com", message.ReplyToList.Single().Address);
                Assert.Equal(settings.DefaultEmailAdress, message.From.Address);
                Assert.Equal("Blue pump|Update", message.Subject);
                Assert.Equal("Blue pump|Update|Name: Red pump -> Blue pump", message.Body);

                // Switching notification off stops further mail, so the count stays at one.
                settings.AuditTrailSettings.SendEmailNotification = false;
                wrapper.Updated();
                Assert.Single(sent.Messages);
            }
            finally
            {
                (settings.AuditTrailSettings, StaticProxy.Local, StaticProxy.EmailManager, StaticProxy.UserManager) = before;
            }
        }

        /// <summary>
        /// The texts of the Email resource: subject "{0}|{1}", body "{0}|{1}|{2}".
        /// </summary>
        private class FormatLocal : ILocal
        {
            /// <summary>
            /// A key ending in Subject gets the two-slot format and any other key the three-slot
            /// one, so the test can read the name, operation and message straight back out of the
            /// mail.
            /// </summary>
            public string GetString(string resourceName, string key) => key.EndsWith("Subject") ? "{0}|{1}" : "{0}|{1}|{2}";
            public string GetString(string resourceName, string key, System.Globalization.CultureInfo cultureInfo) => GetString(resourceName, key);
        }

        /// <summary>
        /// Supplies the current user whose email becomes the mail's reply-to; its login check
        /// returns false.
        /// </summary>
        private class Editor : IUserManager
        {
            public IUser CurrentUser { get; } = new ShUser { Email = "editor@example.com" };
            public bool CheckAndLoginUser(string username, string password) => false;
        }

        private class SentEmails : IEmailManager
        {
            public readonly List<MailMessage> Messages = new List<MailMessage>();
            /// <summary>
            /// Keeps the built MailMessage instead of sending it; the two other send methods route
            /// here, so every send path is recorded.
            /// </summary>
            public bool SendEmailSync(IHaveMailMessage email, int? userId = null, object additionalData = null) { Messages.Add(email.GetMailMessage()); return true; }
            public Task<bool> SendEmailAsync(IHaveMailMessage email) => Task.FromResult(SendEmailSync(email));
            public bool SendEmailAsyncThread(IHaveMailMessage mailMessage) => SendEmailSync(mailMessage);
        }
    }
}
