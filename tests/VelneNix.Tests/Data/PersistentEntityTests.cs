/*
 * Exercises the database round trip of schedule rows through the entity's own methods, a paged
 * collection and transaction contexts. The static constructor applies the shared settings and sets
 * user 1 as current user before any test runs, so every insert and update records 1 as creator or
 * modifier. NewSchedule inserts a row and fails the test at once if no Id came back. Loaded turns
 * a failed Load into null, which is how the tests check that a row is gone. Each test creates its
 * own rows, so the tests do not depend on each other's data.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Helpers;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.User.Managers;
using VelneNix.Shared.StorageManagers.Managers;
using Xunit;

namespace VelneNix.Tests.Data
{
    /// <summary>
    /// 009's persistent entities in the database: ShSchedule through its own Save, Load, Update and
    /// Delete, ShScheduleCollection and DatabaseAccessContext, on the connection of the shipped
    /// Database/ConnectionStrings.config. The database is PostgreSQL behind the SQL Server stand-in,
    /// started by stubs/SqlServer/start.sh.
    /// </summary>
    [Collection(VelneNix.Tests.Shared.SharedSettingsCollection.Name)]
    public class PersistentEntityTests
    {
        /// <summary>
        /// Runs once, before the first test or helper of this class is used, so the current user is
        /// set before any Save.
        /// </summary>
        static PersistentEntityTests()
        {
            VelneNix.Tests.Shared.SharedSettings.Use();
            ShUser.CurrentUser = new ShUser(1);
        }

        /// <summary>
        /// Walks up from the build output directory, one parent at a time, until it reaches a
        /// folder that contains a Database directory, and returns that folder's full path.
        /// </summary>
        internal static string RepositoryRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "Database"))) dir = dir.Parent;
            return dir.FullName;
        }

        private static ShSchedule NewSchedule(DateTime start, decimal? duration)
        {
            var schedule = new ShSchedule { StartDate = start, Duration = duration, ScheduleRecurrenceId = 4 };
            // Save must report success and fill in a nonzero Id, so any test that builds on this
            // row stops here if the insert failed.
            Assert.True(schedule.Save());
            Assert.NotEqual(0, schedule.Id);
            return schedule;
        }

        private static ShSchedule Loaded(int id)
        {
            var schedule = new ShSchedule(id);
            // Returning null instead of an unloaded entity lets callers assert deletion or
            // rollback with Assert.Null.
            return schedule.Load() ? schedule : null;
        }

        [Fact]
        public void ScheduleIsInsertedLoadedListedUpdatedAndDeleted()
        {
            var start = new DateTime(2040, 3, 4, 5, 6, 7);
            var schedule = NewSchedule(start, 1.25m);

            var loaded = Loaded(schedule.Id);
            // The same row is read through an entity whose Duration field is an int; loading it
            // with Guid.Empty is expected to throw ArgumentException.
            Assert.Throws<ArgumentException>(() => new WholeDurationSchedule(schedule.Id).Load(Guid.Empty));
            // Compares every column in one tuple: EndDate stays null because it was never set, the
            // new row is active and not archived, and CreatedById is 1 from the static
            // constructor.
            Assert.Equal((start, (DateTime?)null, (decimal?)1.25m, true, false, 4, 1),
                (loaded.StartDate, loaded.EndDate, loaded.Duration, loaded.IsActive, loaded.IsArchived, loaded.ScheduleRecurrenceId, loaded.CreatedById));

            // Two more rows, one and two days later, make at least three rows in total, so page 2
            // of a 2-row page holds at least one row.
            var others = Enumerable.Range(1, 2).Select(i => NewSchedule(start.AddDays(i), null)).ToList();
            var page = new ShScheduleCollection(ShScheduleCollection.Filter.All)
            {
                PageNumber = 2, RowsPerPage = 2, OrderBy = "id", OrderDirection = DbObject.OrderByDirection.Descending,
            };
            // Both setters reject out-of-range values with a plain Exception; Assert.Throws needs
            // that exact type, not a subclass.
            Assert.Throws<Exception>(() => page.PageNumber = 0);
            Assert.Throws<Exception>(() => page.RowsPerPage = -2);
            var expected = new ShScheduleCollection(ShScheduleCollection.Filter.All) { OrderBy = "id", OrderDirection = DbObject.OrderByDirection.Descending };
            Assert.True(expected.Load());
            Assert.True(page.Load());
            // RowCount on the paged load equals the full count, so it counts every matching row,
            // not only the rows on the page.
            Assert.Equal(expected.Count, page.RowCount);
            // With rows in descending id order, page 2 of size 2 must be rows 3 and 4 of the full
            // list, which is what Skip(2).Take(2) selects.
            Assert.Equal(expected.Skip(2).Take(2).Select(s => s.StartDate), page.Select(s => s.StartDate));
            Assert.Contains(others[1].Id, expected.Select(s => s.Id));
            // The token is already cancelled; ThrowsAny also accepts subclasses such as
            // TaskCanceledException.
            Assert.ThrowsAny<OperationCanceledException>(() => new ShScheduleCollection(ShScheduleCollection.Filter.All).LoadAsync(new CancellationToken(true)).GetAwaiter().GetResult());

            loaded.EndDate = start.AddHours(1);
            loaded.Duration = null;
            Assert.True(loaded.Update());
            var updated = Loaded(schedule.Id);
            // ModifiedById is 1 because the current user was set in the static constructor.
            Assert.Equal((start.AddHours(1), (decimal?)null, (int?)1), (updated.EndDate.Value, updated.Duration, updated.ModifiedById));

            Assert.True(updated.Delete());
            Assert.Null(Loaded(schedule.Id));
            // Once the row is gone, a second Delete reports false instead of throwing.
            Assert.False(updated.Delete());
        }

        /// <summary>
        /// A schedule row seen through an entity that may be updated but not deleted.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Table("shared.Schedule")]
        private class UndeletableSchedule : VelneNix.Shared.BusinessLayer.Entities.Base.PersistentEntity
        {
            [System.ComponentModel.DataAnnotations.Key]
            [System.ComponentModel.DataAnnotations.Schema.Column("Id")]
            private int id;

            public UndeletableSchedule(int id) => this.id = id;

            /// <summary>
            /// Returning false here makes Delete throw NoPermissionsException before the row is
            /// touched, as the test below checks.
            /// </summary>
            public override bool CanDelete() => false;
        }

        /// <summary>
        /// A schedule row read through a dynamic entity whose duration field holds whole numbers only.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Table("shared.Schedule")]
        private class WholeDurationSchedule : VelneNix.Shared.BusinessLayer.Entities.DynamicVolatileEntity
        {
            [System.ComponentModel.DataAnnotations.Key]
            [System.ComponentModel.DataAnnotations.Schema.Column("Id")]
            private int id;

            [System.ComponentModel.DataAnnotations.Schema.Column("Duration")]
            private int duration;

            /// <summary>
            /// Uses the connection string registered under DatabaseAccessContext's name, so this
            /// entity reads the same database as ShSchedule.
            /// </summary>
            public WholeDurationSchedule(int id)
                : base(VelneNix.Shared.BusinessLayer.ConfigurationManagement.ShConfigurationManager.Instance.ConnectionStrings.GetByName(DatabaseAccessContext.CONNECTION_STRING_NAME)) => this.id = id;
        }

        [Fact]
        public void DeleteIsRefusedWhenTheEntityMayBeUpdatedButNotDeleted()
        {
            var schedule = NewSchedule(new DateTime(2042, 1, 1), 1m);

            Assert.Throws<VelneNix.Shared.BusinessLayer.Exceptions.NoPermissionsException>(() => new UndeletableSchedule(schedule.Id).Delete());
            // The refused delete must leave the row in place.
            Assert.NotNull(Loaded(schedule.Id));
        }

        [Fact]
        public void ChangeInTransactionContextStaysOnlyWhenCommitted()
        {
            var schedule = NewSchedule(new DateTime(2041, 1, 1), 1m);
            ShSchedule added;
            // Loaded and Update are not given the context, so the test relies on entities used
            // inside the using block joining its transaction.
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                var inside = Loaded(schedule.Id);
                inside.Duration = 2m;
                Assert.True(inside.Update());
                context.Transaction.Commit();
            }
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                var inside = Loaded(schedule.Id);
                inside.Duration = 3m;
                Assert.True(inside.Update());
                added = NewSchedule(new DateTime(2041, 1, 2), null);
                // Inside the open transaction the uncommitted value 3 is already visible.
                Assert.Equal(3m, Loaded(schedule.Id).Duration);
                // The rollback undoes both the update to 3 and the insert of the second row, so
                // afterwards the committed 2 remains and the added row cannot be loaded.
                context.Transaction.Rollback();
            }

            Assert.Equal(2m, Loaded(schedule.Id).Duration);
            Assert.Null(Loaded(added.Id));
        }
    }
}
