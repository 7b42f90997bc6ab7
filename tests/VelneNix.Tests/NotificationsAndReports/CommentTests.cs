/*
 * Tests comments against the database, and the comment mail end to end. The first two tests run
 * inside a transaction that is rolled back in finally, which also resets the current user and any
 * replaced text source. One checks listing, loading by guid and by id, and unseen counts per
 * subscriber; the other checks that a comment on no record type is refused. The third can't roll
 * back, because sending and auditing happen outside the transaction. It tags its rows with a
 * random mark, sends a comment mail through EnterpriseEmailManager, and finds the message by that
 * mark. It then polls for the audit trail row and checks the row's attachments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Email;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.StorageManagers.Enums;
using VelneNix.Shared.StorageManagers.Base;
using EnterpriseEmailManager = VelneNix.Shared.ServiceLayer.Email.EnterpriseEmailManager;
using VelneNix.Tests.Shared;
using Xunit;

namespace VelneNix.Tests.NotificationsAndReports
{
    /// <summary>
    /// SlComment on the database, the comment's mail through the project's mail manager into the
    /// pickup folder, and the mail's audit trail.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class CommentTests : IDisposable
    {
        /// <summary>
        /// Each test runs signed in as the host admin; the sign-in starts when xUnit builds the
        /// instance and ends in Dispose after the test.
        /// </summary>
        private readonly IDisposable signedIn = Host.SignIn(Host.Admin);

        public void Dispose() => signedIn.Dispose();

        static CommentTests()
        {
            SharedSettings.Use();
        }

        [Fact]
        public void CommentsOnARecordAreListedWithTheirAuthorAndCountedUntilSeen()
        {
            // Everything the test saves lives in this transaction, which finally rolls back, so
            // the fixed e-mails below can be reused on every run.
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    var dee = new User { Email = "dee@example.com", FirstName = "Dee", LastName = "Fox", IsActive = true };
                    var ann = new User { Email = "ann@example.com", FirstName = "Ann", LastName = "Lee", IsActive = true };
                    var eve = new User { Email = "eve@example.com", FirstName = "Eve", LastName = "Ray", IsActive = true };
                    Assert.True(dee.Save() && ann.Save() && eve.Save());
                    // The author is made the current user directly; finally clears it so that
                    // later tests don't inherit it.
                    User.currentUser = dee;
                    SlComment Add(string text)
                    {
                        // Each comment is written by the first user on the third user's record,
                        // with the second and third users subscribed.
                        var comment = new SlComment { EntityId = eve.Id, EntityType = (int)EntityType.User, UserId = dee.Id, CommentDate = DateTime.UtcNow, Value = text };
                        comment.AddToSubscribersToComment(new SlUser[] { ann, eve });
                        Assert.Equal(SlComment.ValidationResult.Success, comment.Create(out var messages));
                        Assert.Empty(messages);
                        return comment;
                    }
                    var first = Add("Please check the limits");
                    Add("Done?");

                    var listed = SlCommentCollection.Load(new SlObjectCollectionDescriptor(), SlCommentCollection.Filter.ByEntityTypeAndEntityId, (int)EntityType.User, eve.Id).ToList();
                    // Expected in creation order, each with the author's full name built from
                    // first and last name.
                    Assert.Equal(new[] { ("Please check the limits", "Dee Fox"), ("Done?", "Dee Fox") }, listed.Select(c => (c.Value, c.UserFullName)));
                    // The subscribers' e-mails are joined with semicolons after a To: prefix.
                    Assert.Equal("To: ann@example.com;eve@example.com", listed[0].SentTo);
                    // Loading by guid and by id reaches the same stored row.
                    var byGuid = new SlComment(first.Guid);
                    Assert.True(byGuid.Load());
                    Assert.Equal((first.Id, "Please check the limits"), (byGuid.Id, byGuid.Value));
                    var byId = new SlComment(first.Id);
                    Assert.True(byId.Load());
                    Assert.Equal(("Please check the limits", dee.Id, "Dee Fox"), (byId.Value, byId.UserId, byId.UserFullName));

                    int Unseen(User user)
                    {
                        var count = new SlQvNumberOfUnseenComments(SlQvNumberOfUnseenComments.Filter.BySearchParameters, user.Id, eve.Id, (int)EntityType.User);
                        Assert.True(count.Load());
                        return count.NumberOfUnseenComments;
                    }
                    // Both comments are unseen for the subscriber who is not the author, while the
                    // author has none unseen.
                    Assert.Equal((2, 0), (Unseen(ann), Unseen(dee)));
                    Assert.True(new SlCommentStatus().SetAllCommentsAsSeen(ann.Id, eve.Id, (int)EntityType.User));
                    // The subscriber's count falls to 0, while the record's user, also subscribed
                    // and not marked, still has both unseen.
                    Assert.Equal((0, 2), (Unseen(ann), Unseen(eve)));
                }
                finally
                {
                    // Runs even when an assertion fails, so no user or comment outlives the test.
                    context.Transaction.Rollback();
                    User.currentUser = null;
                }
            }
        }

        [Fact]
        public void CommentOnWhatIsNoRecordIsRefusedWithItsMessageAndNotStored()
        {
            // StaticProxy.Local is static, so the current value is kept for finally to put back.
            var local = StaticProxy.Local;
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Only this key is given a text, so the refusal can be checked as plain words.
                    StaticProxy.Local = new TemplateLocal(new Dictionary<string, string> { ["Comment_AddError_Message"] = "The comment could not be added." });
                    var dee = new User { Email = "dee@example.com", FirstName = "Dee", LastName = "Fox", IsActive = true };
                    Assert.True(dee.Save());
                    User.currentUser = dee;
                    // EntityType.None names no class of record.
                    var comment = new SlComment { EntityId = dee.Id, EntityType = (int)EntityType.None, UserId = dee.Id, CommentDate = DateTime.UtcNow, Value = "Lost?" };

                    // Create reports Error with the localized message instead of throwing.
                    Assert.Equal(SlComment.ValidationResult.Error, comment.Create(out var messages));
                    Assert.Equal(new[] { "The comment could not be added." }, messages);
                    // The author's comment list is null, not empty: nothing was stored.
                    Assert.Null(SlCommentCollection.Load(new SlObjectCollectionDescriptor(), SlCommentCollection.Filter.ByUserId, dee.Id));
                }
                finally
                {
                    context.Transaction.Rollback();
                    User.currentUser = null;
                    StaticProxy.Local = local;
                }
            }
        }

        [Fact]
        public void CommentMailGoesToThePickupFolderAndIsKeptInTheRecordsMailAuditTrail()
        {
            // Both static services are replaced below and restored in finally.
            var (local, emailManager) = (StaticProxy.Local, StaticProxy.EmailManager);
            // The mail is sent and its audit trail stored on a thread of its own, outside any
            // transaction, so the rows are made unique by a mark of this run.
            var mark = Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                // In the subject, {1} is the author and {0} is the record type's text. In the
                // body, {3} is the comment, {4}, {5} and {8} are its date, time and time zone, and
                // {2} is the link.
                StaticProxy.Local = new TemplateLocal(new Dictionary<string, string>
                {
                    ["EntityComment_Message_Subject"] = "{1} commented on {0}",
                    ["EntityComment_Message_Body"] = "{1} wrote: {3} ({4} {5} {8}) {2}",
                    ["_EntityType_User"] = "user",
                });
                // The mail goes through a new EnterpriseEmailManager, the manager whose output the
                // assertions read.
                StaticProxy.EmailManager = new EnterpriseEmailManager();
                var dee = new User { Email = $"dee.{mark}@example.com", FirstName = "Dee", LastName = "Fox", IsActive = true };
                var eve = new User { Email = $"eve.{mark}@example.com", FirstName = "Eve", LastName = "Ray", IsActive = true };
                Assert.True(dee.Save() && eve.Save());
                User.currentUser = dee;
                // A fixed UTC time makes the date and time in the body predictable, and the mark
                // in the text finds this run's message.
                var comment = new SlComment { EntityId = eve.Id, EntityType = (int)EntityType.User, UserId = dee.Id, CommentDate = new DateTime(2024, 3, 5, 14, 30, 0, DateTimeKind.Utc), Value = $"[b]Limits[/b] {mark}" };
                Assert.Equal(SlComment.ValidationResult.Success, comment.Create(out _));

                // The record's file, and its document, go with the mail.
                Assert.Equal(FileUploadValidationResult.Success, new SlUser(eve.Id).UploadFile(new FileMetadata { FileName = "terms.txt", Bytes = Encoding.ASCII.GetBytes("Terms " + mark) }, out _));
                // Same file name on the same record, so the audit trail's attachment can be tied
                // back to this document's id.
                var document = new Document { Name = "terms.txt", Object = (int)EntityType.User, ObjectId = eve.Id, Guid = Guid.NewGuid() };
                Assert.Equal(Document.ValidationResult.Success, document.Create(out _));

                // The recipients are the record's user and an e-mail with no user behind it; the
                // file is named only by its file name.
                EmailProxy.SendCommentEmail(comment, comment.Link, comment.Value, new List<string> { eve.Email, $"ann.{mark}@example.com" }, new List<string> { "terms.txt" });

                // The sender is the author, from the user's own address unless the main company
                // names the default one.
                Company.ReloadMainCompany();
                var sender = Company.MainCompany.EmailSenderTypeForNotifications == Company.EmailSenderType.DefaultEmailAddress ? ShConfigurationManager.Instance.ClientApp.DefaultEmailAdress : dee.Email;
                // Exactly one message carries this run's mark.
                var mail = Assert.Single(Mail.Where(message => message.Text.Contains(mark))).Text;
                Assert.Contains($"From: \"Dee Fox\" <{sender}>", mail);
                Assert.Contains($"To: {eve.Email}, ann.{mark}@example.com", mail);
                Assert.Contains("Subject: Dee Fox commented on user", mail);
                // The comment's [b] markup becomes HTML strong tags, and the link is the record's
                // relative path.
                Assert.Contains($"Dee Fox wrote: <strong>Limits</strong> {mark} (05/03/2024 14:30 GMT) Administration/User/{eve.Id}", mail);
                // This header carries the guid that keys the mail's audit trail row.
                var id = Guid.Parse(Regex.Match(mail, "X-Zenrovex-POUniqueIdentifier: ([0-9a-f-]+)").Groups[1].Value);

                SlEmailAuditTrail trail = null;
                // The trail is stored on another thread, so it is polled up to 100 times, 100 ms
                // apart (about ten seconds), before the assertion fails.
                for (var tries = 0; tries < 100 && trail == null; tries++, Thread.Sleep(100))
                {
                    var found = new SlEmailAuditTrail(EmailAuditTrail.FilterEnum.ByUniqueIdentifier, id);
                    trail = found.Load() ? found : null;
                }
                Assert.NotNull(trail);
                // The trail joins its recipients with "; ", while the mail header uses ", ".
                Assert.Equal((eve.Id, (int)EntityType.User, sender, $"{eve.Email}; ann.{mark}@example.com", "Dee Fox commented on user"),
                    (trail.EntityId, trail.EntityTypeId, trail.From, trail.To, trail.Subject));
                Assert.Contains("filename=terms.txt", mail);
                var attachments = SlEmailAuditTrailAttachmentAttachmentCollection.Load(new SlObjectCollectionDescriptor(), SlEmailAuditTrailAttachmentAttachmentCollection.Filter.BySearchParameters, null, id);
                Assert.Equal(new[] { ("terms.txt", document.Id) }, attachments.Select(a => (a.FileName, a.DocumentId)));
                // A document taken off the record leaves the mails that carried it.
                Assert.True(new EmailAuditTrailAttachment().ArchiveByDocumentIdInternal(document.Id, out _));
                Assert.Null(SlEmailAuditTrailAttachmentAttachmentCollection.Load(new SlObjectCollectionDescriptor(), SlEmailAuditTrailAttachmentAttachmentCollection.Filter.BySearchParameters, null, id));
                // Searching by record, record type and a subject fragment finds only this mail.
                var ofRecord = SlEmailAuditTrailCollection.Load(new SlObjectCollectionDescriptor(), SlEmailAuditTrailCollection.Filter.BySearchParameters, eve.Id, (int)EntityType.User, "commented", null);
                Assert.Equal(new[] { id }, ofRecord.Select(t => t.UniqueIdentifier));
            }
            finally
            {
                // Restored even on failure, so later tests don't send through this manager or read
                // these templates.
                User.currentUser = null;
                (StaticProxy.Local, StaticProxy.EmailManager) = (local, emailManager);
            }
        }
    }
}
