/*
 * Tests users added, changed and archived through SlUser on the database. A shared Organisation
 * fixture supplies departments, users, groups and a Tag for unique names. Every test starts as the
 * system user and switches identity with As to check refusals. Most changes follow one pattern:
 * load the user with Loaded, change it, call Update or another call, then read a fresh SlUser back
 * and compare fields. Mail-sending calls run inside MailFrom, and the returned text is searched
 * for reset links or codes. Tests that change shared settings, such as the main company's user
 * limit, put them back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Tests.Shared;
using Xunit;
using static VelneNix.Tests.Organisation.Organisation;
using Access = VelneNix.Enterprise.ServiceLayer.Objects.SlPermission.PermissionAccessType;
using Operation = VelneNix.Enterprise.ServiceLayer.Objects.SlPermission.PermissionOperation;
using ObjectType = VelneNix.Enterprise.ServiceLayer.Objects.SlPermission.PermissionObjectType;

namespace VelneNix.Tests.Organisation
{
    /// <summary>
    /// Users added, changed and archived through SlUser on the database, as the system user
    /// and as users with or without the rights the calls check.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class UserTests : IClassFixture<Organisation>
    {
        private readonly Organisation org;

        public UserTests(Organisation org)
        {
            this.org = org;
            // Runs before each test, so every test begins as the system user.
            As(org.System);
        }

        [Fact]
        public void UpdateStoresGroupPermissionsAndLimitsByDepartment()
        {
            // Two departments: Sales is Ann's own, and Stores is the one her permission and limit
            // point at.
            var sales = org.NewDepartment("Sales", 5000);
            var stores = org.NewDepartment("Stores", 3000);
            var buyers = new SlGroup { Name = "Buyers " + org.Tag, IsActive = true };
            Ok(buyers.Create(out var messages), messages);
            var ann = org.NewUser("ann", sales.Id);

            var user = new SlUser(ann.Id);
            Assert.True(user.Load());
            user.GroupId = buyers.Id;
            // Adding purchase order instances is limited to a specific subset of departments, here
            // Stores only.
            var onBehalf = new SlUserPermission { Permission = Permission(Operation.Add, ObjectType.PurchaseOrderInstance, Access.SpecificSubset) };
            onBehalf.AddUserPermissionDepartment(new SlUserPermissionDepartment { DepartmentId = stores.Id });
            user.AddUserPermission(onBehalf);
            user.AddUserPermission(new SlUserPermission { Permission = Permission(Operation.View, ObjectType.User, Access.All) });
            // A per-transaction limit of 250 and a periodic limit of 1000, both for Stores.
            user.AddUserLimitByDepartment(new SlUserLimitByDepartment { DepartmentId = stores.Id, TransactionLimit = 250, PeriodicLimit = 1000, IsActive = true });
            Ok(user.Update(out messages), messages);

            var stored = new SlUser(ann.Id);
            Assert.True(stored.Load());
            // Loading fills the group name from the group set above and the department name from
            // Ann's own department.
            Assert.Equal(("Buyers " + org.Tag, "Sales " + org.Tag), (stored.GroupName, stored.DepartmentName));
            // Sorted by operation, so the check does not depend on the order in which permissions
            // are stored.
            Assert.Equal(new[] { (Operation.Add, ObjectType.PurchaseOrderInstance, Access.SpecificSubset), (Operation.View, ObjectType.User, Access.All) },
                stored.GetUserPermissions(true).Select(p => (p.Operation, p.ObjectType, p.AccessType)).OrderBy(p => p.Item1));
            Assert.Equal(new[] { "Stores " + org.Tag }, stored.GetUserPermissionDepartments(true).Select(d => d.DepartmentName));
            // Ann may order on behalf of Stores, the department named in the permission, but not
            // her own Sales.
            Assert.True(stored.CanOrderOnBehalfByDepartment(stores.Id) && !stored.CanOrderOnBehalfByDepartment(sales.Id));
            Assert.Equal(new[] { (stores.Id, 250m, 1000m) }, stored.GetUserLimitByDepartments(true).Select(l => (l.DepartmentId, l.TransactionLimit, l.PeriodicLimit)));
        }

        [Fact]
        public void CompanyScopeAddedAndRemovedIsWrittenInTheUsersTrail()
        {
            var ola = org.NewUser("ola", null);
            var user = Loaded(ola.Id);
            var companies = new SlUserPermission { Permission = Permission(Operation.Edit, ObjectType.Company, Access.SpecificSubset) };
            companies.AddUserPermissionCompany(new SlUserPermissionCompany { CompanyId = org.MainCompany.Id });
            user.AddUserPermission(companies);
            Ok(user.Update(out var messages), messages);

            user = Loaded(ola.Id);
            // Single fits because Ola holds one permission. An empty list with clear: true removes
            // its only company.
            user.GetUserPermissions(true).Single().AddUserPermissionCompanies(Enumerable.Empty<SlUserPermissionCompany>(), clear: true);
            Ok(user.Update(out messages), messages);

            // The ?? also accepts a null result as no companies.
            Assert.Empty(Loaded(ola.Id).GetUserPermissions(true).Single().GetUserPermissionCompanies(true) ?? Enumerable.Empty<SlUserPermissionCompany>());
            // Entries are sorted by Id, so Last is the entry written by the second update.
            var trail = new User(ola.Id).AuditTrail.OrderBy(t => t.Id).Select(t => t.Value).ToList();
            Assert.Contains(trail, value => value.Contains("UserPermissions_AddedCompanyPermissionAuditTrail_Message"));
            Assert.Contains("UserPermissions_RemovedCompanyPermissionAuditTrail_Message", trail.Last());
        }

        [Fact]
        public void GroupPermissionsAreCopiedToItsUsersInABatchUpdate()
        {
            var depot = org.NewDepartment("Depot", 2000);
            var drivers = new SlGroup { Name = "Drivers " + org.Tag, IsActive = true };
            var requisition = new SlGroupPermission { Permission = Permission(Operation.Add, ObjectType.StockRequisitionInstance, Access.SpecificSubset) };
            requisition.AddGroupPermissionDepartment(new SlGroupPermissionDepartment { DepartmentId = depot.Id });
            drivers.AddGroupPermission(requisition);
            // The group's limits for Depot, 75 per transaction and 300 per period, which the batch
            // update should copy to Nia.
            drivers.AddGroupLimitByDepartment(new SlGroupLimitByDepartment { DepartmentId = depot.Id, TransactionLimit = 75, PeriodicLimit = 300 });
            Ok(drivers.Create(out var messages), messages);

            // The group's permissions change: one more, stored with the one it had.
            var group = new SlGroup(drivers.Id);
            Assert.True(group.Load());
            group.AddGroupPermission(new SlGroupPermission { Permission = Permission(Operation.View, ObjectType.FleetItemInstance, Access.All) });
            Ok(group.Update(out messages), messages);
            var stored = new SlGroup(drivers.Id);
            Assert.True(stored.Load());
            // Two permissions: the one from creation and the one added by the update.
            Assert.Equal(2, stored.GetGroupPermissions().Count());
            // The first permission keeps Depot as its department after the group update.
            Assert.Equal(new[] { depot.Id }, stored.GetGroupPermissionDepartments(true).Select(d => d.DepartmentId));

            var user = Loaded(org.NewUser("nia", null).Id);
            user.GroupId = drivers.Id;
            // With isBatch and copyPermissionsFromRole, the update gives Nia the group's
            // permissions and limits. The next three asserts check them.
            Ok(user.Update(out messages, isBatch: true, copyPermissionsFromRole: true), messages);
            var nia = Loaded(user.Id);
            Assert.Equal("Drivers " + org.Tag, nia.GroupName);
            Assert.True(nia.CanRequisitionOnBehalfByDepartment(depot.Id) && nia.CanFleetItemViewByDepartment(depot.Id));
            Assert.Equal(new[] { (depot.Id, 75m, 300m) }, nia.GetUserLimitByDepartments(true).Select(l => (l.DepartmentId, l.TransactionLimit, l.PeriodicLimit)));

            As(nia);
            Assert.Equal(SlGroup.ValidationResult.NoPermissions, new SlGroup { Name = "Riders " + org.Tag }.Create(out messages));
            // Nia, though holding the group's permissions, may neither create a group nor update
            // her own user.
            Assert.Equal(SlUser.ValidationResult.NoPermissions, Loaded(user.Id).Update(out messages));
            Assert.Equal(new[] { "User_NoPermissions_Message" }, messages);
        }

        [Fact]
        public void UpdateInsideTheCallersTransactionLeavesThatTransactionToTheCaller()
        {
            var user = Loaded(org.NewUser("ida", null).Id);
            user.FirstName = "Idalia";
            // The update runs inside a transaction the test opened.
            using (var outer = DatabaseAccessContext.CreateTransactionContext())
            {
                Ok(user.Update(out var messages), messages);
                // Update leaves the caller's context current; the test commits it itself on the
                // next line.
                Assert.Same(outer, DatabaseAccessContext.CurrentContext);
                outer.Transaction.Commit();
            }
            // Read after the using block, so the new first name was stored by the commit the test
            // made.
            Assert.Equal("Idalia", Loaded(user.Id).FirstName);
        }

        [Fact]
        public void CreateAddsTheUserAndMailsTheWelcome()
        {
            var sales = org.NewDepartment("Desk", 1000);
            var bea = new SlUser { Email = $"bea.{org.Tag}@example.org", FirstName = "Bea", LastName = "Moss", DepartmentId = sales.Id, IsActive = true };
            // MailFrom runs Create with sendEmail set and returns the mail text for bea's address.
            var mail = MailFrom(() => bea.Create(out _, sendEmail: true) == SlUser.ValidationResult.Success, bea.Email);

            // Loading by the address in upper case still finds Bea, so the lookup by email ignores
            // case.
            var stored = new SlUser($"BEA.{org.Tag}@example.org");
            Assert.True(stored.Load());
            Assert.Equal(("Bea Moss", "Desk " + org.Tag, true), (stored.FullName, stored.DepartmentName, stored.IsValidUser));
            // The welcome mail links to the password reset page with the guid stored for the new
            // user.
            Assert.Contains("LogIn/ResetPassword/" + stored.PasswordResetGuid, mail);
        }

        [Fact]
        public void CreateIsRefusedWithoutTheRightASeatOrAFreeName()
        {
            var clerk = org.NewUser("clerk", null);
            var results = new List<(SlUser.ValidationResult, string)>();
            // Collects each result with its messages joined by ";", so every attempt runs and a
            // single Equal at the end checks them all in order.
            void Create(SlUser user)
            {
                results.Add((user.Create(out var messages), string.Join(";", messages)));
            }

            As(clerk);
            Create(new SlUser { Email = $"cy.{org.Tag}@example.org", IsActive = true });
            As(org.System);
            // Refused as NameNotUnique, the second entry in the expected list.
            Create(new SlUser { Email = $"CLERK.{org.Tag}@example.org", IsActive = true });
            // The system user may create an administrator, but not an inactive one: the refusal is
            // NoPermissions with the CantSetAdminAsInactive message.
            Create(new SlUser { Email = $"dot.{org.Tag}@example.org", IsAdmin = true, IsActive = false });

            // No seat left: the main company allows as many users as are active.
            var seats = org.MainCompany.MaxUsers;
            // Lowers the limit by the number of free seats, so none are left. For example, 50
            // allowed with 3 left gives 47; with no limit set, it becomes 0.
            org.MainCompany.MaxUsers = SlUser.GetLicenseUsersLeft() is var left && seats.HasValue ? seats - left : 0;
            Ok(org.MainCompany.Update(out var messages), messages);
            // The finally block restores the limit, so later tests in the shared fixture can still
            // create users.
            try
            {
                Create(new SlUser { Email = $"eve.{org.Tag}@example.org", IsActive = true });
                // The system user may not pass the check for an administrator either.
                results.Add((new SlUser { Email = $"fay.{org.Tag}@example.org", IsAdmin = true, IsActive = true }.CreateAdmin(out messages), string.Join(";", messages)));
            }
            finally
            {
                org.MainCompany.MaxUsers = seats;
                Ok(org.MainCompany.Update(out messages), messages);
            }

            // One entry per attempt, in call order: the clerk, two system user calls, then the two
            // calls with no seat left.
            Assert.Equal(new[]
            {
                (SlUser.ValidationResult.NoPermissions, "User_NoPermissions_Message"),
                (SlUser.ValidationResult.NameNotUnique, "User_NameNotUnique_Message"),
                (SlUser.ValidationResult.NoPermissions, "User_CantSetAdminAsInactive_Message"),
                (SlUser.ValidationResult.LicenseLimitReached, "User_LicenseLimitReached_Message"),
                (SlUser.ValidationResult.LicenseLimitReached, "User_LicenseLimitReached_Message"),
            }, results);
            // The refused user was not stored.
            Assert.False(new SlUser($"eve.{org.Tag}@example.org").Load());
        }

        [Fact]
        public void OnlyTheSystemUserCreatesAnAdministrator()
        {
            var admin = new SlUser { Email = $"gil.{org.Tag}@example.org", FirstName = "Gil", IsAdmin = true, IsActive = true };
            Ok(admin.CreateAdmin(out var messages), messages);
            var stored = new SlUser(admin.Id);
            // Created by the system user, the administrator is stored with IsAdmin set.
            Assert.True(stored.Load() && stored.IsAdmin);

            As(stored);
            // As an administrator, the new user still may not create another one.
            Assert.Equal(SlUser.ValidationResult.NoPermissions, new SlUser { Email = $"hal.{org.Tag}@example.org", IsAdmin = true, IsActive = true }.CreateAdmin(out messages));
            Assert.Equal(new[] { "User_NoPermissions_Message" }, messages);
        }

        [Fact]
        public void ArchiveTakesTheUserOutOfTheDepartmentsList()
        {
            var desk = org.NewDepartment("Post", 100);
            var ian = org.NewUser("ian", desk.Id);
            var joy = org.NewUser("joy", desk.Id);
            var admin = new SlUser { Email = $"kit.{org.Tag}@example.org", IsAdmin = true, IsActive = true, DepartmentId = desk.Id };
            Ok(admin.CreateAdmin(out var messages), messages);

            Ok(Loaded(ian.Id).Archive(out messages), messages);

            var stored = new SlUser(ian.Id);
            Assert.True(stored.Load());
            // Archiving marks Ian deleted and inactive, and he is no longer a valid user.
            Assert.Equal((true, false, false), (stored.IsDeleted, stored.IsActive, stored.IsValidUser));
            // Ian drops out of the department's list, while Joy and the administrator stay in it.
            Assert.Equal(new[] { joy.Email, admin.Email }, SlUserCollection.Load(new SlObjectCollectionDescriptor(), SlUserCollection.Filter.ByDepartmentSearchParameters, desk.Id, null, true).Select(u => u.Email));
            // Even the system user gets NoPermissions when archiving an administrator, with the
            // CantArchiveAdmin message.
            Assert.Equal(SlUser.ValidationResult.NoPermissions, Loaded(admin.Id).Archive(out messages));
            Assert.Equal(new[] { "User_CantArchiveAdmin_Message" }, messages);
            As(joy);
            // An ordinary user is refused too.
            Assert.Equal(SlUser.ValidationResult.NoPermissions, Loaded(admin.Id).Archive(out messages));
        }

        [Fact]
        public void PasswordChangeResetAndSessionEnd()
        {
            var lou = org.NewUser("lou", null);
            var user = new SlUser(lou.Id);
            Assert.True(user.Load());
            user.Password = "hashed-secret";
            user.PasswordDate = new DateTime(2026, 5, 1);
            // ChangePassword stores the password and its date as set on the object; the reload
            // below compares both.
            Assert.True(user.ChangePassword());
            var stored = new SlUser(lou.Id);
            Assert.True(stored.Load());
            Assert.Equal(("hashed-secret", new DateTime(2026, 5, 1)), (stored.Password, stored.PasswordDate));

            // A reset request stores a new guid and mails the link made from it.
            var before = stored.PasswordResetGuid;
            var mail = MailFrom(() => stored.RequestResetPassword(out _), lou.Email);
            var reloaded = new SlUser(lou.Id);
            Assert.True(reloaded.Load());
            // The reset request replaces the stored guid, and the mailed link uses the new one.
            Assert.NotEqual(before, reloaded.PasswordResetGuid);
            Assert.Contains("LogIn/ResetPassword/" + reloaded.PasswordResetGuid, mail);
            // The system user's request fails, with the error message for sending a reset request.
            Assert.False(Loaded(org.System.Id).RequestResetPassword(out var messages));
            Assert.Equal(new[] { "Login_Message_ErrorDuringSendingTheResetRequest" }, messages);

            // A session ends with its logout row; another session of the user is still open.
            var session = Guid.NewGuid().ToString();
            As(stored);
            Assert.True(stored.LogOut(session));
            // Only the session just logged out counts as ended; a new session id does not.
            Assert.Equal((true, false), (stored.IsUserLoggedOutOfSession(session), stored.IsUserLoggedOutOfSession(Guid.NewGuid().ToString())));
        }

        [Fact]
        public void SecondFactorSettingsAndCodes()
        {
            var max = org.NewUser("max", null);
            var user = new SlUser(max.Id);
            Assert.True(user.Load());
            user.UseMFA = true;
            user.MFASecret = SlUser.GenerateSecret();
            user.MFAChannel = SlUser.MFAChannelType.Email;
            user.MFARestoreCodes = SlUser.GenerateRestoreCodes();
            // UpdateMFASettings stores the flag, the secret, the channel and the restore codes
            // together.
            Ok(user.UpdateMFASettings(out var messages), messages);

            var stored = new SlUser(max.Id);
            Assert.True(stored.Load());
            Assert.Equal((true, user.MFASecret, user.MFARestoreCodes), (stored.UseMFA, stored.MFASecret, stored.MFARestoreCodes));
            // The restore codes are a comma-separated string of ten distinct codes.
            Assert.Equal(10, stored.MFARestoreCodes.Split(',').Distinct().Count());
            var mail = MailFrom(() => stored.SendValidationCode(out _), max.Email);
            // Computes the expected code from the Base32-decoded secret with OtpNet: one-hour
            // steps, SHA-1 and six digits. The mailed text must contain it.
            var code = new OtpNet.Totp(OtpNet.Base32Encoding.ToBytes(stored.MFASecret), 3600, OtpNet.OtpHashMode.Sha1, 6).ComputeTotp();
            Assert.Contains("Code " + code, mail);

            // An archived user gets no code.
            Ok(Loaded(max.Id).Archive(out messages), messages);
            var archived = new SlUser(max.Id);
            Assert.True(archived.Load());
            // Once archived, the user gets no code, and the call returns false with the validation
            // code error message.
            Assert.False(archived.SendValidationCode(out messages));
            Assert.Equal(new[] { "Login_Message_ErrorDuringSendingTheValidationCode" }, messages);
        }

        /// <summary>
        /// The stored user, as the application loads it before changing it.
        /// </summary>
        private static SlUser Loaded(int id)
        {
            var user = new SlUser(id);
            // Asserting here makes a missing user fail the test at the call that asked for it.
            Assert.True(user.Load());
            return user;
        }
    }
}
