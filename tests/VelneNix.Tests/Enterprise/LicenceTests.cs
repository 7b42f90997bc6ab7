/*
 * Checks that User.CreateAdmin and User.Create refuse a new user when the current user lacks the
 * right or when no licence seat is known to be free. The static User.currentUser is set just for
 * each call and cleared in finally blocks, so a failed assertion leaves no current user behind for
 * other tests. Main companies are inserted only inside transactions that are then rolled back.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.User.Managers;
using Xunit;

namespace VelneNix.Tests.Enterprise
{
    /// <summary>
    /// User.CreateAdmin's seat check: the licence's seats (the main company's MaxUsers) against the
    /// active users, read through User_Master_GetUsersCount in the database. Companies are added
    /// inside a transaction that is rolled back, so the database keeps none.
    /// </summary>
    [Collection(VelneNix.Tests.Shared.SharedSettingsCollection.Name)]
    public class LicenceTests
    {
        /// <summary>
        /// Runs once, before the first test, to load the shared settings and set the shared-layer
        /// current user to id 1.
        /// </summary>
        static LicenceTests()
        {
            VelneNix.Tests.Shared.SharedSettings.Use();
            ShUser.CurrentUser = new ShUser(1);
        }

        /// <summary>
        /// Sets a current user who is or is not a system user, then asks a new active admin to
        /// create itself. The result tells the permission check apart from the seat check.
        /// </summary>
        private static User.ValidationResult CreateAdmin(bool bySystemUser, out List<string> messages)
        {
            User.currentUser = new User { IsSystem = bySystemUser };
            try
            {
                return new User { Email = "new.admin@example.org", IsAdmin = true, IsActive = true }.CreateAdmin(out messages);
            }
            finally
            {
                User.currentUser = null;
            }
        }

        private static void AddMainCompany(int? maxUsers)
        {
            // Save is asserted, so a failed insert fails the test rather than leaving the seat
            // check running with no main company.
            Assert.True(new Company { Name = "Main", Code = "MAIN", IsActive = true, IsMainCompany = true, MaxUsers = maxUsers }.Save());
        }

        [Fact]
        public void CreateAdminIsRefusedWithoutAFreeSeat()
        {
            // A non-system current user is refused with NoPermissions, before any seats are
            // counted.
            Assert.Equal(User.ValidationResult.NoPermissions, CreateAdmin(false, out _));

            // No main company, so no known number of seats.
            Assert.Equal(User.ValidationResult.LicenseLimitReached, CreateAdmin(true, out var messages));
            Assert.Single(messages);

            int active = 0, max = 0;
            // Reads the active-user count, so the main company's seats can be set relative to it.
            User.GetUsersCount(ref active, ref max);
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                // Seats equal to the active users leave none free. For example, 10 active users
                // and MaxUsers 10 gives LicenseLimitReached.
                AddMainCompany(active);
                Assert.Equal(User.ValidationResult.LicenseLimitReached, CreateAdmin(true, out _));
                // The rollback removes the company, so the next block adds its own main company to
                // a database that has none.
                context.Transaction.Rollback();
            }
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                AddMainCompany(active + 2);
                // Two more seats than active users, for example 12 seats for 10 active users,
                // leaves 2 free.
                Assert.Equal(2, User.GetLicenseUsersLeft());
                context.Transaction.Rollback();
            }
        }

        /// <summary>
        /// User.Create: refused to a current user without the add-user permission, then, as
        /// CreateAdmin, when no seat is known to be left.
        /// </summary>
        [Fact]
        public void CreateIsRefusedWithoutAddPermissionOrAFreeSeat()
        {
            var addUsers = new UserPermission { Id = 1, Operation = Permission.PermissionOperation.Add, ObjectType = Permission.PermissionObjectType.User, AccessType = Permission.PermissionAccessType.All };
            var results = new List<User.ValidationResult>();
            // The first current user has no permissions. The second holds only the add-user
            // permission, so it passes the permission check and then reaches the seat check.
            foreach (var currentUser in new[] { new User(), new User { UserPermissions = new UserPermissionCollection { addUsers } } })
            {
                User.currentUser = currentUser;
                try
                {
                    results.Add(new User { Email = "new.user@example.org", IsActive = true }.Create(out var messages));
                    // Each refusal, whichever check makes it, is expected to give exactly one
                    // message.
                    Assert.Single(messages);
                }
                finally
                {
                    User.currentUser = null;
                }
            }
            Assert.Equal(new List<User.ValidationResult> { User.ValidationResult.NoPermissions, User.ValidationResult.LicenseLimitReached }, results);
        }
    }
}
