/*
 * Checks SlReport against the database. One test builds two reports, gives one of them columns, a
 * filter, a sharing and a favourite, reads them back, lists reports per user through
 * SlReportCollection, then renames one report and archives the other. The other test checks that a
 * name already in use is refused. Each test runs in a transaction context that its finally block
 * rolls back, and it also restores the static state it changed, either User.currentUser or
 * StaticProxy.Local. Names end in Mark, so the listings can be narrowed to this run's reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Tests.Shared;
using Xunit;

namespace VelneNix.Tests.NotificationsAndReports
{
    /// <summary>
    /// SlReport with its columns, filters, sharing and favourites on the database. Each of these
    /// saves in a transaction of its own, which the test's does not undo, so a mark of the run
    /// makes the names unique.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class ReportTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test and calls Dispose after it, so the admin is
        /// signed in for exactly one test. The static constructor has already run by then, so
        /// SharedSettings.Use comes before the sign-in.
        /// </summary>
        private readonly IDisposable signedIn = Host.SignIn(Host.Admin);

        public void Dispose() => signedIn.Dispose();

        static ReportTests()
        {
            SharedSettings.Use();
        }

        /// <summary>
        /// Eight hex characters from a GUID in "N" format, which has 32 digits and no hyphens. The
        /// field is static, so both tests and every report name in one run share the same mark.
        /// </summary>
        private static readonly string Mark = System.Guid.NewGuid().ToString("N").Substring(0, 8);

        [Fact]
        public void ReportIsSavedWithItsColumnsFiltersAndUsersListedForWhomItIsSharedAndArchived()
        {
            // Opened before any save, so that the rollback in finally runs whether or not an
            // assertion fails.
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    var ann = new User { Email = "ann@example.com", FirstName = "Ann", LastName = "Lee", IsActive = true };
                    var bob = new User { Email = "bob@example.com", FirstName = "Bob", LastName = "Day", IsActive = true };
                    // Both users need ids before the sharing and favourite rows below can refer to
                    // Ann. Because of &&, Bob is not saved if Ann's save fails.
                    Assert.True(ann.Save() && bob.Save());
                    var placeholder = SlReport.PlaceholderType.ExpenditureReport;
                    // Both reports share one placeholder, so the Placeholder listing returns both.
                    // Spend is shared with chosen users and suppliers with everyone, which decides
                    // SharedOnlyWithMe in the listings below.
                    var spend = new SlReport { Name = $"Spend by user {Mark}", Placeholder = placeholder, ReportEntityTypeId = SlReport.ReportEntityType.SlQvReportUserExpenditure, IsActive = true, SharedWithSpecificUsers = true };
                    var suppliers = new SlReport { Name = $"Spend by supplier {Mark}", Placeholder = placeholder, ReportEntityTypeId = SlReport.ReportEntityType.SlQvReportCompanyExpenditureBySupplier, IsActive = true, SharedWithAllUsers = true };
                    Assert.Equal(SlReport.ValidationResult.Success, spend.Create(out var messages));
                    Assert.Equal(SlReport.ValidationResult.Success, suppliers.Create(out messages));
                    // Two columns, numbered 1 and 2, which the read-back below expects in this
                    // order.
                    foreach (var (number, property) in new[] { (1, "Email"), (2, "TotalExpenditure") })
                        Assert.Equal(SlReportColumn.ValidationResult.Success, new SlReportColumn { ReportId = spend.Id, ColumnNumber = number, PropertyName = property }.Create(out messages));
                    Assert.Equal(SlReportFilter.ValidationResult.Success, new SlReportFilter { ReportId = spend.Id, FilterPropertyName = "CompanyId", DefaultValue = "3" }.Create(out messages));
                    Assert.Equal(SlReportSharedWithUser.ValidationResult.Success, new SlReportSharedWithUser { ReportId = spend.Id, UserId = ann.Id }.Create(out messages));
                    Assert.Equal(SlReportFavorite.ValidationResult.Success, new SlReportFavorite { ReportId = spend.Id, UserId = ann.Id }.Create(out messages));

                    // A fresh object is loaded by id, so the assertions read what the database
                    // holds rather than the spend object's in-memory state.
                    var stored = new SlReport(spend.Id);
                    Assert.True(stored.Load());
                    Assert.Equal(new[] { (1, "Email"), (2, "TotalExpenditure") }, stored.GetReportColumns(reload: true).Select(c => (c.ColumnNumber, c.PropertyName)));
                    Assert.Equal(new[] { ("CompanyId", "3") }, stored.GetReportFilters(reload: true).Select(f => (f.FilterPropertyName, f.DefaultValue)));
                    var shared = stored.GetReportSharedWithUsers(reload: true).ToList();
                    // The sharing row gives the user's name as first and last name joined by a
                    // space, here "Ann Lee".
                    Assert.Equal(new[] { "Ann Lee" }, shared.Select(s => s.UserFullName));
                    // Loading the sharing row by its own id gives the same name as the list did.
                    var sharing = new SlReportSharedWithUser(shared[0].Id);
                    Assert.True(sharing.Load());
                    Assert.Equal("Ann Lee", sharing.UserFullName);
                    stored.RemoveReportSharedWithUsers(shared[0]);
                    // Called without reload, the list already reflects the removal just made on
                    // stored.
                    Assert.Empty(stored.GetReportSharedWithUsers());

                    // Sets the static User.currentUser so that SharedOnlyWithMe and IsInFavorite
                    // are worked out for that user. A null result from Load becomes an empty list,
                    // so it can be compared with an empty expectation. Each report becomes a
                    // (Name, SharedOnlyWithMe, IsInFavorite) tuple.
                    List<(string, bool?, bool)> Listed(User user, SlReportCollection.Filter filter, params object[] args)
                    {
                        User.currentUser = user;
                        return (SlReportCollection.Load(new SlObjectCollectionDescriptor(), filter, args) ?? new SlReport[0])
                            .Select(r => (r.Name, r.SharedOnlyWithMe, r.IsInFavorite)).ToList();
                    }
                    // Ann gets both reports. The supplier report is shared with everyone and is
                    // not her favourite, giving (false, false); the spend report is shared with
                    // her and is her favourite, giving (true, true). Mark as the text narrows the
                    // list to this run.
                    Assert.Equal(new[] { ($"Spend by supplier {Mark}", (bool?)false, false), ($"Spend by user {Mark}", true, true) }, Listed(ann, SlReportCollection.Filter.Placeholder, placeholder, Mark));
                    // Bob gets only the report shared with all users.
                    Assert.Equal(new[] { ($"Spend by supplier {Mark}", (bool?)false, false) }, Listed(bob, SlReportCollection.Filter.Placeholder, placeholder, Mark));
                    // The favourites listing for Ann, narrowed by "user " plus Mark, returns only
                    // the spend report.
                    Assert.Equal(new[] { ($"Spend by user {Mark}", (bool?)true, true) }, Listed(ann, SlReportCollection.Filter.FavoriteByUser, "user " + Mark));

                    stored.Name = $"Spend by person {Mark}";
                    Assert.Equal(SlReport.ValidationResult.Success, stored.Update(out messages));
                    Assert.Equal(SlReport.ValidationResult.Success, suppliers.Archive(out messages));
                    // The upper-case search text still finds the renamed report, so the name match
                    // ignores case. The archived supplier report is gone from Ann's list.
                    Assert.Equal(new[] { ($"Spend by person {Mark}", (bool?)true, true) }, Listed(ann, SlReportCollection.Filter.Placeholder, placeholder, $"SPEND BY PERSON {Mark}"));
                    // With the supplier report archived, Bob has nothing left to see.
                    Assert.Empty(Listed(bob, SlReportCollection.Filter.Placeholder, placeholder, Mark));
                }
                finally
                {
                    // Undoes the rows written in this context. Clearing User.currentUser keeps the
                    // last user set by Listed from carrying over into later tests.
                    context.Transaction.Rollback();
                    User.currentUser = null;
                }
            }
        }

        [Fact]
        public void ReportUnderANameTakenByAnotherIsRefusedWithItsMessage()
        {
            // Kept so that the finally block can put the original text source back.
            var local = StaticProxy.Local;
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Swaps in a text source so the NameNotUnique message comes back as this
                    // sentence, which the assertion below compares.
                    StaticProxy.Local = new TemplateLocal(new Dictionary<string, string> { ["Report_NameNotUnique_Message"] = "A report of this name exists." });
                    // Every report built here has the same placeholder and entity type, so only
                    // the name differs.
                    SlReport New(string name) => new SlReport { Name = name, Placeholder = SlReport.PlaceholderType.ExpenditureReport, ReportEntityTypeId = SlReport.ReportEntityType.SlQvReportUserExpenditure, IsActive = true };
                    var first = New($"Monthly spend {Mark}");
                    var other = New($"Yearly spend {Mark}");
                    Assert.Equal(SlReport.ValidationResult.Success, first.Create(out var messages));
                    Assert.Equal(SlReport.ValidationResult.Success, other.Create(out messages));

                    // The same name in capitals is refused, so the uniqueness check ignores case.
                    Assert.Equal(SlReport.ValidationResult.NameNotUnique, New($"MONTHLY SPEND {Mark}").Create(out messages));
                    Assert.Equal(new[] { "A report of this name exists." }, messages);
                    other.Name = $"Monthly spend {Mark}";
                    // Renaming other onto first's name is refused on update as well.
                    Assert.Equal(SlReport.ValidationResult.NameNotUnique, other.Update(out messages));
                    // Its own name, and the name of an archived report, are free.
                    Assert.Equal(SlReport.ValidationResult.Success, first.Update(out messages));
                    Assert.Equal(SlReport.ValidationResult.Success, first.Archive(out messages));
                    // Once first is archived, other may take its name.
                    Assert.Equal(SlReport.ValidationResult.Success, other.Update(out messages));
                }
                finally
                {
                    context.Transaction.Rollback();
                    StaticProxy.Local = local;
                }
            }
        }
    }
}
