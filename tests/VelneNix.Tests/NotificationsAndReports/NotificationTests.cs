using System;
using System.Collections.Generic;
using System.Linq;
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
    public class NotificationTests
    {
        static NotificationTests()
        {
            NotifyHost.Use();
        }

        [Fact]
        public void NotificationsAreListedForTheirUserUntilArchivedAndCountedUntilRead()
        {
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    var dee = new User { Email = "dee@example.com", FirstName = "Dee", LastName = "Fox", IsActive = true };
                    var ann = new User { Email = "ann@example.com", FirstName = "Ann", LastName = "Lee", IsActive = true };
                    Assert.True(dee.Save() && ann.Save());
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
                    Assert.Equal(new[] { ("PO-7", "Dee Fox"), ("PO-8", "Dee Fox") }, listed.OrderBy(n => n.Id).Select(n => (n.LinkLabel, n.FromUserFullName)));
                    int Unread()
                    {
                        var count = new SlQvNotificationCount(SlQvNotificationCount.Filter.BySearchParameters, ann.Id);
                        Assert.True(count.Load());
                        return count.NotificationCount;
                    }
                    Assert.Equal(2, Unread());

                    approved.Description = "Within budget";
                    Assert.Equal(SlNotification.ValidationResult.Success, approved.Update(out var updateMessages));
                    Assert.Equal(SlNotification.ValidationResult.Success, approved.SetAsRead());
                    Assert.Equal(1, Unread());
                    Assert.Equal(SlNotification.ValidationResult.Success, rejected.Archive());
                    listed = SlNotificationCollection.Load(new SlObjectCollectionDescriptor(), SlNotificationCollection.Filter.ByUISearchParameters, ann.Id).ToList();
                    Assert.Equal(new[] { ("PO-7", "Within budget", true) }, listed.Select(n => (n.LinkLabel, n.Description, n.IsRead)));
                }
                finally
                {
                    context.Transaction.Rollback();
                }
            }
        }
    }
}
