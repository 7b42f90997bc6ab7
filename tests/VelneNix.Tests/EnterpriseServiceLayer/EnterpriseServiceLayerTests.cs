/*
 * Checks three service-layer paths. A report's filters and columns are changed in memory, an
 * approval notification is sent to a local webhook, and a welcome email is resent through a
 * capturing mail manager. Static state is swapped in for each test and restored in finally blocks:
 * StaticProxy.Local, StaticProxy.EmailManager, User.currentUser and
 * NotificationChannel.AllNotificationChannels. Database rows are written inside a transaction that
 * is always rolled back.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Email.Interface;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.User.Managers;
using VelneNix.Tests.Shared;
using Xunit;

namespace VelneNix.Tests.EnterpriseServiceLayer
{
    /// <summary>
    /// 003's own jobs: a report assembled before it is saved, and an approval request delivered to
    /// the Teams and Slack channels of the users subscribed to it (users in the database, in a
    /// transaction that is rolled back).
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class EnterpriseServiceLayerTests
    {
        static EnterpriseServiceLayerTests()
        {
            SharedSettings.Use();
            // The shared-layer current user is set once, for all the tests in this class.
            ShUser.CurrentUser = new ShUser(1);
        }

        [Fact]
        public void UnsavedReportKeepsTheFiltersAndColumnsAddedToIt()
        {
            var report = new SlReport();
            var kept = new SlReportFilter { FilterPropertyName = "SupplierName", DefaultValue = "Acme" };
            // The collection removes by id, so the filter taken off is one already saved (id 12).
            var dropped = new SlReportFilter(12) { FilterPropertyName = "Status" };
            report.AddReportFilter(kept);
            report.AddReportFilter(dropped);
            report.RemoveReportFilter(dropped);
            report.AddReportColumn(new SlReportColumn { PropertyName = "Total", ColumnNumber = 2 });

            // Only the unsaved filter remains, with its default value intact.
            Assert.Equal(new[] { ("SupplierName", "Acme") }, report.GetReportFilters().Select(f => (f.FilterPropertyName, f.DefaultValue)));
            // Asking for a reload still returns the unsaved column added to the report.
            Assert.Equal(new[] { ("Total", 2) }, report.GetReportColumns(reload: true).Select(c => (c.PropertyName, c.ColumnNumber)));
        }

        [Fact]
        public void ApprovalRequestReachesTheTeamsAndSlackChannelsOfEachActiveSubscriber()
        {
            const int teams = 3, slack = 4;
            var type = (int)Notification.NotificationTypes.POApprovalRequestSentToMe;
            // The template source is kept so the finally block can put it back.
            var local = StaticProxy.Local;
            using (var hook = new Webhook())
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Replaces the resource texts with fixed templates, so the card and post texts
                    // can be asserted exactly.
                    StaticProxy.Local = new TemplateLocal();
                    // The sender: the full name fills each template's {0}, and the email becomes
                    // the Teams card's title and subtitle.
                    User.currentUser = new User { Email = "dee@example.com", FirstName = "Dee", LastName = "Fox" };
                    // Saves a user whose Teams and Slack channel addresses both point at the local
                    // webhook, so every send reaches the test.
                    int AddUser(string email, bool active)
                    {
                        var user = new User { Email = email, IsActive = active, MSTeamsChannelUrl = hook.Url, SlackChannelUrl = hook.Url };
                        Assert.True(user.Save());
                        return user.Id;
                    }
                    // Only bob is inactive. Ann and cy are active but differ in their
                    // subscriptions.
                    int ann = AddUser("ann@example.com", true), bob = AddUser("bob@example.com", false), cy = AddUser("cy@example.com", true);
                    // The subscriptions are set in memory and cleared in the finally block, so
                    // later code does not see this list.
                    NotificationChannel.AllNotificationChannels = new NotificationChannelCollection
                    {
                        new NotificationChannel { UserId = ann, NotificationType = type, ChannelType = teams, IsActive = true },
                        new NotificationChannel { UserId = ann, NotificationType = type, ChannelType = slack, IsActive = true },
                        // An inactive user, a switched-off subscription and another type's subscription send nothing.
                        new NotificationChannel { UserId = bob, NotificationType = type, ChannelType = teams, IsActive = true },
                        new NotificationChannel { UserId = cy, NotificationType = type, ChannelType = teams, IsActive = false },
                        new NotificationChannel { UserId = cy, NotificationType = type + 1, ChannelType = slack, IsActive = true },
                    };

                    new SlNotification().HanldeStandardExNotifications(new List<string> { "ann@example.com", "bob@example.com", "cy@example.com", "nobody@example.com" },
                        type, 7, EntityType.PurchaseOrder, "PO-7", "Within budget");

                    // The Teams card is expected first and the Slack post second.
                    var card = hook.Next();
                    // The Teams template gets the sender "Dee Fox" as {0} and a Markdown link to
                    // PurchaseOrder/View/7 labelled PO-7 as {1}.
                    Assert.Equal("Teams: Dee Fox asks you to approve [PO-7](PurchaseOrder/View/7)", (string)card["summary"]);
                    Assert.Equal(("dee@example.com", "dee@example.com"), ((string)card["sections"][0]["activityTitle"], (string)card["sections"][0]["activitySubtitle"]));
                    Assert.EndsWith("Within budget", (string)card["sections"][0]["text"]);
                    var post = hook.Next();
                    // Slack gets the same link in its <url|text> form. The username is the
                    // recipient's email, and the comment goes in the first attachment.
                    Assert.Equal(("Slack: Dee Fox asks you to approve <PurchaseOrder/View/7|PO-7>", "ann@example.com", "Within budget"),
                        ((string)post["text"], (string)post["username"], (string)post["attachments"][0]["text"]));
                    // Nothing else was posted, which confirms that bob, cy and nobody were all
                    // skipped.
                    Assert.False(hook.Any());
                }
                finally
                {
                    // The rollback runs even when an assertion fails, so the saved users never
                    // persist. Only then are the statics restored.
                    context.Transaction.Rollback();
                    NotificationChannel.AllNotificationChannels = null;
                    User.currentUser = null;
                    StaticProxy.Local = local;
                }
            }
        }

        [Fact]
        public void ResentWelcomeEmailLinksToTheResetGuidNowStoredForTheUser()
        {
            // Both proxies are kept, so the finally block can restore them together.
            var (local, emailManager) = (StaticProxy.Local, StaticProxy.EmailManager);
            var sent = new SentEmails();
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    StaticProxy.Local = new TemplateLocal();
                    StaticProxy.EmailManager = sent;
                    User.currentUser = new User { Email = "dee@example.com", FirstName = "Dee", LastName = "Fox" };
                    var user = new User { Email = "eve@example.com", IsActive = true, PasswordResetGuid = Guid.NewGuid() };
                    Assert.True(user.Save());

                    // The stored guid is reloaded below and compared with the one the user was
                    // saved with.
                    Assert.Equal(SlUser.ValidationResult.Success, new SlUser(user.Id).SendWelcomeEmail());

                    var stored = new User(user.Id);
                    Assert.True(stored.Load());
                    // Sending the welcome email is expected to store a new reset guid for the
                    // user.
                    Assert.NotEqual(user.PasswordResetGuid, stored.PasswordResetGuid);
                    var mail = Assert.Single(sent.Messages);
                    Assert.Equal("eve@example.com", mail.To.Single().Address);
                    // The body template is "{0}|{1}". It gets the recipient's email and the reset
                    // link, and the link must carry the newly stored guid, not the original one.
                    Assert.Equal("eve@example.com|LogIn/ResetPassword/" + stored.PasswordResetGuid, mail.Body);
                }
                finally
                {
                    context.Transaction.Rollback();
                    // The main company is reloaded after the rollback, so what later tests read
                    // reflects the rolled-back database.
                    Company.ReloadMainCompany();
                    User.currentUser = null;
                    (StaticProxy.Local, StaticProxy.EmailManager) = (local, emailManager);
                }
            }
        }

        /// <summary>
        /// The templates: a notification's, one for each channel ({0} the sender, {1} the link), a
        /// subject's first argument and any other text's first two.
        /// </summary>
        private sealed class TemplateLocal : ILocal
        {
            /// <summary>
            /// Keys are checked in order: Teams, then Slack, then a key ending in Subject, and
            /// anything else. A key containing "_Slack_" that also ends in Subject therefore gets
            /// the Slack template. The resource name is ignored.
            /// </summary>
            public string GetString(string resourceName, string key) =>
                key.Contains("_MSTeams_") ? "Teams: {0} asks you to approve {1}" : key.Contains("_Slack_") ? "Slack: {0} asks you to approve {1}" : key.EndsWith("Subject") ? "{0}" : "{0}|{1}";
            /// <summary>
            /// The culture is ignored, so every culture gets the same templates.
            /// </summary>
            public string GetString(string resourceName, string key, System.Globalization.CultureInfo culture) => GetString(resourceName, key);
        }

        /// <summary>
        /// The mail server: keeps each message handed to it.
        /// </summary>
        private sealed class SentEmails : IEmailManager
        {
            /// <summary>
            /// Messages are kept in the order they were handed over.
            /// </summary>
            public readonly List<MailMessage> Messages = new List<MailMessage>();
            /// <summary>
            /// Every message is reported as sent. The synchronous and task-based sends both route
            /// through this method, so mail is captured whichever path the code uses.
            /// </summary>
            public bool SendEmailAsyncThread(IHaveMailMessage email) { Messages.Add(email.GetMailMessage()); return true; }
            public bool SendEmailSync(IHaveMailMessage email, int? userId = null, object additionalData = null) => SendEmailAsyncThread(email);
            public Task<bool> SendEmailAsync(IHaveMailMessage email) => Task.FromResult(SendEmailAsyncThread(email));
        }
    }
}
