using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.User.Managers;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Tests.Shared;
using Xunit;

namespace VelneNix.Tests.NotificationsAndReports
{
    /// <summary>
    /// SlNotification and its list and count on the database, in a transaction that is rolled back.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class NotificationTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test runs signed in as the admin, and
        /// Dispose signs out again.
        /// </summary>
        private readonly IDisposable signedIn = Host.SignIn(Host.Admin);

        public void Dispose() => signedIn.Dispose();

        /// <summary>
        /// Runs once for the class, before the first test, so the shared settings are in place
        /// before any instance signs in.
        /// </summary>
        static NotificationTests()
        {
            SharedSettings.Use();
        }

        [Fact]
        public void NotificationsAreListedForTheirUserUntilArchivedAndCountedUntilRead()
        {
            // Kept so the finally block can restore the localizer the test replaces. Other tests
            // would otherwise read this test's templates.
            var local = StaticProxy.Local;
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Placeholders, as the assertion on the message shows: {0} is the sender's
                    // full name, {1} the link and {2} the link label.
                    StaticProxy.Local = new TemplateLocal(new Dictionary<string, string> { ["POMyPORejected_Notification_Message"] = "{0} turned down {2} ({1})" });
                    var dee = new User { Email = "dee@example.com", FirstName = "Dee", LastName = "Fox", IsActive = true };
                    var ann = new User { Email = "ann@example.com", FirstName = "Ann", LastName = "Lee", IsActive = true };
                    Assert.True(dee.Save() && ann.Save());
                    // Every notification goes to Ann from Dee about the same entity. Only the type
                    // and label differ.
                    SlNotification Add(SlNotification.NotificationTypes type, string label)
                    {
                        var n = new SlNotification { UserId = ann.Id, FromUserId = dee.Id, Type = type, EntityId = 7, EntityType = 1, Link = "PurchaseOrder/View/7", LinkLabel = label };
                        Assert.Equal(SlNotification.ValidationResult.Success, n.Create(out var messages));
                        Assert.Empty(messages);
                        return n;
                    }
                    var approved = Add(SlNotification.NotificationTypes.POMyPoApproved, "PO-7");
                    var rejected = Add(SlNotification.NotificationTypes.POMyPORejected, "PO-8");

                    var listed = SlNotificationCollection.Load(new SlObjectCollectionDescriptor(), SlNotificationCollection.Filter.ByUISearchParameters, ann.Id).ToList();
                    // Ordered by id, which is the order of creation. The sender's name is read
                    // back as first and last name.
                    Assert.Equal(new[] { ("PO-7", "Dee Fox"), ("PO-8", "Dee Fox") }, listed.OrderBy(n => n.Id).Select(n => (n.LinkLabel, n.FromUserFullName)));
                    // The list's text: the sender, the link and its label, from the type's template.
                    Assert.Equal("Dee Fox turned down PO-8 (PurchaseOrder/View/7)", listed.Single(n => n.LinkLabel == "PO-8").LocalizedMessage);
                    // A type with no text is refused.
                    Assert.Throws<NotSupportedException>(() => new SlNotification { Type = SlNotification.NotificationTypes.None }.LocalizedMessage);
                    int Unread()
                    {
                        // Counts Ann's unread notifications.
                        var count = new SlQvNotificationCount(SlQvNotificationCount.Filter.BySearchParameters, ann.Id);
                        Assert.True(count.Load());
                        return count.NotificationCount;
                    }
                    // Both are unread when created.
                    Assert.Equal(2, Unread());

                    // Changing the description must leave the read flag alone. Only SetAsRead
                    // lowers the count, from 2 to 1.
                    approved.Description = "Within budget";
                    Assert.Equal(SlNotification.ValidationResult.Success, approved.Update(out var updateMessages));
                    Assert.Equal(SlNotification.ValidationResult.Success, approved.SetAsRead());
                    Assert.Equal(1, Unread());
                    // Archiving removes the rejected notification from the list, even though it
                    // was never read.
                    Assert.Equal(SlNotification.ValidationResult.Success, rejected.Archive());
                    listed = SlNotificationCollection.Load(new SlObjectCollectionDescriptor(), SlNotificationCollection.Filter.ByUISearchParameters, ann.Id).ToList();
                    Assert.Equal(new[] { ("PO-7", "Within budget", true) }, listed.Select(n => (n.LinkLabel, n.Description, n.IsRead)));
                }
                finally
                {
                    // Undoes the users and notifications. The localizer is restored after the
                    // rollback, whatever the test did.
                    context.Transaction.Rollback();
                    StaticProxy.Local = local;
                }
            }
        }

        [Fact]
        public void StoredSubscriptionsDecideWhoIsMailedAndWhichHooksHearOfAnImport()
        {
            // Kept as an int because the channel rows store the type as an int. It is cast back to
            // the enum to build the template keys.
            var type = (int)SlNotification.NotificationTypes.MySupplierImportedFromXeroNotification;
            var local = StaticProxy.Local;
            // Both users' Teams and Slack URLs point at this one hook, so every post arrives here
            // in the order it was sent.
            using (var hook = new Webhook())
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Templates are looked up by "<type>_<channel>_Notification_Message". {0}
                    // receives the link in the channel's own syntax.
                    StaticProxy.Local = new TemplateLocal(new Dictionary<string, string>
                    {
                        [$"{(SlNotification.NotificationTypes)type}_MSTeams_Notification_Message"] = "Teams: suppliers imported, {0}",
                        [$"{(SlNotification.NotificationTypes)type}_Slack_Notification_Message"] = "Slack: suppliers imported, {0}",
                    });
                    // Set as the acting user. It is never saved and is cleared in the finally
                    // block.
                    User.currentUser = new User { Email = "dee@example.com", FirstName = "Dee", LastName = "Fox" };
                    // Ann has both hooks. Bob has only Teams, and his only Teams row is inactive.
                    var ann = new User { Email = "ann@example.com", IsActive = true, MSTeamsChannelUrl = hook.Url, SlackChannelUrl = hook.Url };
                    var bob = new User { Email = "bob@example.com", IsActive = true, MSTeamsChannelUrl = hook.Url };
                    Assert.True(ann.Save() && bob.Save());
                    void Subscribe(User user, Notification.ChannelTypes channel, bool active)
                    {
                        var row = new SlNotificationChannel { UserId = user.Id, NotificationType = type, ChannelType = (int)channel, IsActive = active };
                        Assert.Equal(SlNotificationChannel.ValidationResult.Success, row.Create(out _));
                    }
                    Subscribe(ann, Notification.ChannelTypes.MSTeams, true);
                    Subscribe(ann, Notification.ChannelTypes.Slack, true);
                    Subscribe(bob, Notification.ChannelTypes.MSTeams, false);
                    // Bob's inactive Email row is what keeps him off the mailing list. Ann has no
                    // Email row at all and is still mailed.
                    Subscribe(bob, Notification.ChannelTypes.Email, false);

                    var anns = SlNotificationChannelCollection.Load(new SlObjectCollectionDescriptor(), SlNotificationChannelCollection.Filter.BySearchParameters, ann.Id, type, null, true);
                    // Only the active rows come back: Ann's two subscriptions, sorted.
                    Assert.Equal(new[] { (3, "ann@example.com"), (4, "ann@example.com") }, anns.Select(c => (c.ChannelType, c.UserEmail)).OrderBy(c => c));
                    Assert.Equal(new[] { "ann@example.com" }, NotificationChannel.UsersToEmail(new List<string> { "ann@example.com", "bob@example.com" }, type));

                    // Both users are passed in, but only active subscriptions may reach a hook.
                    new SlNotification().HanldeIntegrationExNotifications(new List<string> { "ann@example.com", "bob@example.com" }, type, null,
                        EntityType.Supplier, "Xero import", "12 suppliers", "http://localhost/IntegrationHistory/5");

                    // Teams is posted before Slack. Its link is markdown, "[label](url)", and the
                    // card's button opens the same URL.
                    var card = hook.Next();
                    Assert.Equal("Teams: suppliers imported, [Xero import](http://localhost/IntegrationHistory/5)", (string)card["summary"]);
                    Assert.Equal("http://localhost/IntegrationHistory/5", (string)card["potentialAction"][0]["targets"][0]["uri"]);
                    // Slack's link is "<url|label>". The post's user name is the recipient's
                    // email, and the attachment carries the detail text.
                    var post = hook.Next();
                    Assert.Equal(("Slack: suppliers imported, <http://localhost/IntegrationHistory/5|Xero import>", "ann@example.com", "12 suppliers"),
                        ((string)post["text"], (string)post["username"], (string)post["attachments"][0]["text"]));
                    // No post for Bob. His Teams URL is set, but his Teams row is inactive.
                    Assert.False(hook.Any());
                }
                finally
                {
                    context.Transaction.Rollback();
                    // Clears the static channel list, so later tests do not see rows from the
                    // rolled-back transaction.
                    NotificationChannel.AllNotificationChannels = null;
                    User.currentUser = null;
                    StaticProxy.Local = local;
                }
            }
        }
    }
}
