/*
 * Drives StaticProxy.AuditTrailManager through Item saves, updates and deletes, and through a
 * settings save. The records are read back through Item.AuditTrail, ShSlAuditTrail and
 * ShAuditTrailCollection. Each test first calls AsAuditor so the records carry a known user. The
 * static constructor points the shared settings at the test host once for the whole class.
 */
using System;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.Audit.Managers;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Logging;
using VelneNix.Shared.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.User.Managers;
using VelneNix.Shared.ServiceLayer.Objects;
using VelneNix.Tests.Shared;
using Xunit;

namespace VelneNix.Tests.SharedLayers
{
    /// <summary>
    /// The audit trail managers, registered in StaticProxy as a host registers them, record an
    /// entity's and a settings file's changes in shared.AuditTrail; the entity reads its trail back.
    /// Each test runs in a transaction that is rolled back.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class AuditTrailTests : IDisposable
    {
        private readonly IDisposable signedIn = Host.SignIn(Host.Admin);

        public void Dispose() => signedIn.Dispose();

        static AuditTrailTests()
        {
            SharedSettings.Use();
        }

        /// <summary>
        /// Sets both current-user slots: the shared ShUser, whose full name and id each record is
        /// expected to carry, and the enterprise User, set to a system user.
        /// </summary>
        private static void AsAuditor()
        {
            ShUser.CurrentUser = Host.NewUser("Ada", "Audit");
            User.currentUser = new User { IsSystem = true };
        }

        [Fact]
        public void ItemChangesAreRecordedWithOldAndNewValuesAndWhoMadeThem()
        {
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                AsAuditor();
                var item = new Item { Name = "Valve", Code = "V-1", IsActive = true };
                Assert.True(item.Save());
                var loaded = new Item(item.Id);
                Assert.True(loaded.Load());
                loaded.Name = "Ball valve";
                Assert.True(loaded.Update());
                // A second item is saved so the trail read below must be narrowed by entity id,
                // leaving only Valve's two records.
                var other = new Item { Name = "Pump", Code = "P-1" };
                Assert.True(other.Save());

                var trail = new Item(item.Id).AuditTrail.OrderBy(t => t.Id).ToList();
                Assert.Equal(new[] { AuditableAction.Create, AuditableAction.Update }, trail.Select(t => t.Action).ToArray());
                Assert.Contains("Valve", trail[0].Value);
                Assert.Contains("Valve", trail[1].Value);
                Assert.Contains("Ball valve", trail[1].Value);
                // Code did not change, so the update record holds only the changed name, old and
                // new, while the create record holds the item's values.
                Assert.DoesNotContain("V-1", trail[1].Value);
                Assert.All(trail, t => Assert.Equal(("Ada Audit", item.Id, ShUser.CurrentUser.Id), (t.UserFullName, t.EntityId, t.UserId)));
                // A record loaded on its own by id gives the same id, action, value and user name
                // as the entity's trail.
                var byId = new ShSlAuditTrail(trail[1].Id);
                Assert.True(byId.Load());
                Assert.Equal((trail[1].Id, AuditableAction.Update, trail[1].Value, "Ada Audit"), (byId.Id, byId.Action, byId.Value, byId.UserFullName));
                context.Transaction.Rollback();
            }
        }

        [Fact]
        public void UnchangedUpdateAndUnauditedEntityRecordNothingAndDeleteRecordsNoValue()
        {
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                AsAuditor();
                var item = new Item { Name = "Hose", Code = "H-1" };
                Assert.True(item.Save());
                var loaded = new Item(item.Id);
                Assert.True(loaded.Load());
                // An update that changes nothing adds no record, as the two-entry trail below
                // shows.
                Assert.True(loaded.Update());
                // Audit returns false for a new ShSchedule, an entity that is not audited.
                Assert.False(StaticProxy.AuditTrailManager.Audit(new ShSchedule(), "made", AuditableAction.Create));
                var gone = new Item(item.Id);
                Assert.True(gone.Load());
                Assert.True(gone.Delete());

                var trail = new Item(item.Id).AuditTrail.OrderBy(t => t.Id).ToList();
                // Create and Delete only, the unchanged update left out; the delete record carries
                // a null Value.
                Assert.Equal(new[] { AuditableAction.Create, AuditableAction.Delete }, trail.Select(t => t.Action).ToArray());
                Assert.Null(trail[1].Value);
                context.Transaction.Rollback();
            }
        }

        [Fact]
        public void SettingsSaveRecordsTheNewAndPreviousXml()
        {
            // The save rewrites the host's Application.config, which is put back afterwards.
            using (SharedSettings.ChangeFile(() => ShApplicationSettings.Instance, "Application", document => { }))
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                // Saving unchanged settings still records an Update, unlike an unchanged Item
                // update.
                AsAuditor();
                var settings = ShApplicationSettings.Instance;
                Assert.True(settings.Save());
                var trail = new ShAuditTrailCollection(ShAuditTrailCollection.Filter.ByEntityType, ShAuditEntityType.Application);
                Assert.True(trail.Load());
                var record = Assert.Single(trail);
                // A settings record has EntityId 0 and holds the whole XML as both Value and
                // OldValue, so an element name from the file appears in both.
                Assert.Equal((0, AuditableAction.Update), (record.EntityId, record.Action));
                Assert.Contains("FileMagicNumbers", record.Value);
                Assert.Contains("FileMagicNumbers", record.OldValue);
                context.Transaction.Rollback();
            }
        }
    }
}
