/*
 * Tests departments on the database through SlDepartment, on top of the shared Organisation
 * fixture, whose tag keeps every name and code distinct from other runs. Each test starts signed
 * in as the fixture's system user. It builds departments with org.NewDepartment or with
 * SlDepartment directly, then checks them through Loaded, so assertions read what was stored
 * rather than the objects that were saved. Budgets reads one department's budget audit trail. The
 * hierarchy test changes a process-wide application setting and restores it in finally. The class
 * joins the shared-settings collection, and xUnit does not run tests of one collection in
 * parallel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Tests.Shared;
using Xunit;
using static VelneNix.Tests.Organisation.Organisation;

namespace VelneNix.Tests.Organisation
{
    /// <summary>
    /// Departments through SlDepartment on the database: their budgets with the budget audit
    /// trail, the hierarchy whose budgets are shared out, their delivery locations, archiving.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class DepartmentTests : IClassFixture<Organisation>
    {
        private readonly Organisation org;

        public DepartmentTests(Organisation org)
        {
            this.org = org;
            // xUnit builds a new instance for each test, so this sign-in happens at the start of
            // every test.
            As(org.System);
        }

        /// <summary>
        /// Reads a fresh copy by id; the assertion makes a missing row fail the test here rather
        /// than later on a null field.
        /// </summary>
        private static SlDepartment Loaded(int id)
        {
            var department = new SlDepartment(id);
            Assert.True(department.Load());
            return department;
        }

        /// <summary>
        /// Passes the department id and leaves every other search parameter null, then yields each
        /// entry's TotalLimit in the order the collection returns them.
        /// </summary>
        private static IEnumerable<decimal?> Budgets(int departmentId)
            => SlDepartmentBudgetAuditTrailCollection.Load(new SlObjectCollectionDescriptor(), SlDepartmentBudgetAuditTrailCollection.Filter.BySearchParameters,
                departmentId, null, null, null, null, null).Select(b => b.TotalLimit);

        [Fact]
        public void BudgetChangesAreKeptInTheAuditTrail()
        {
            var sales = org.NewDepartment("Sales", 5000);
            var stored = Loaded(sales.Id);
            // A department with no parent sits at level 0, and its hierarchy path is only its own
            // name.
            Assert.Equal((5000m, "Sales " + org.Tag, 0), (stored.CurrentAccountLimit, stored.DepartmentHierarchyPath, stored.Level));

            // Loads the current year's account so that the update below moves its stored limit
            // from 5000 to 6500.
            Assert.True(stored.CurrentFinancialYearAccount.Load());
            stored.CurrentFinancialYearAccount.Limit = 6500;
            Ok(stored.Update(out var messages), messages);

            Assert.Equal(6500m, Loaded(sales.Id).CurrentAccountLimit);
            // Creating the department writes one trail entry and the update writes a second, so
            // the trail holds both limits in that order.
            Assert.Equal(new decimal?[] { 5000, 6500 }, Budgets(sales.Id));

            // Another department of the company may not take the same name or code.
            var copy = new SlDepartment { Name = "SALES " + org.Tag, Code = "Other" + org.Tag, CompanyId = org.MainCompany.Id, CurrentFinancialYearAccount = new SlAccount { Limit = 1 } };
            // The name differs from "Sales" only in letter case and the code is new, yet creation
            // fails with CodeNotUnique and the shared code-or-name message.
            Assert.Equal(SlDepartment.ValidationResult.CodeNotUnique, copy.Create(out messages));
            Assert.Equal(new[] { "Department_CodeNameNotUnique_Message" }, messages);
        }

        [Fact]
        public void ChildrenShareOutTheirParentsBudget()
        {
            // The setting is global, so the original value is kept here and put back in finally,
            // even when an assertion fails.
            var hierarchy = PcApplicationSettings.Instance.ApplicationSettings.IsDepartmentHierarchyEnabled;
            PcApplicationSettings.Instance.ApplicationSettings.IsDepartmentHierarchyEnabled = true;
            try
            {
                var ops = org.NewDepartment("Ops", 10000);
                var east = org.NewDepartment("East", 4000, ops.Id);
                var parent = Loaded(ops.Id);
                Assert.True(parent.CurrentFinancialYearAccount.Load());
                // A parent with 10000 and one child with 4000 has 4000 allocated and 10000 - 4000
                // = 6000 unallocated.
                Assert.Equal((4000m, 6000m), (parent.CurrentFinancialYearAccount.AllocatedLimit, parent.CurrentFinancialYearAccount.UnallocatedLimit));
                // A child is one level below its parent, and its path joins the two names with " >
                // ".
                Assert.Equal(new[] { ("East " + org.Tag, 1, $"Ops {org.Tag} > East {org.Tag}") }, parent.Children.Select(c => (c.Name, c.Level, c.DepartmentHierarchyPath)));

                // A child may not take more than its parent has left.
                var west = new SlDepartment { Name = "West " + org.Tag, Code = "Wes" + org.Tag, CompanyId = org.MainCompany.Id, ParentId = ops.Id,
                    CurrentFinancialYearAccount = new SlAccount { Limit = 7000 } };
                // West asks for 7000, which is more than the 6000 that Ops has left, so creation
                // fails.
                Assert.Equal(SlDepartment.ValidationResult.Error, west.Create(out var messages));
                Assert.Equal(new[] { "Department_ParentLimitExceeded_Message" }, messages);
                // Looking West up by name in the company shows that the failed create stored
                // nothing.
                Assert.False(new SlDepartment(SlDepartment.Filter.ByName, "West " + org.Tag, org.MainCompany.Id).Load());
            }
            finally
            {
                PcApplicationSettings.Instance.ApplicationSettings.IsDepartmentHierarchyEnabled = hierarchy;
            }
        }

        [Fact]
        public void DeliveryLocationsAndArchiving()
        {
            var dock = new SlDeliveryLocation { Name = "Dock " + org.Tag, Code = "DK" + org.Tag, CompanyId = org.MainCompany.Id, IsActive = true };
            var gate = new SlDeliveryLocation { Name = "Gate " + org.Tag, Code = "GT" + org.Tag, CompanyId = org.MainCompany.Id, IsActive = true };
            Ok(dock.Create(out var messages), messages);
            Ok(gate.Create(out messages), messages);

            var goods = new SlDepartment { Name = "Goods " + org.Tag, Code = "Goo" + org.Tag, CompanyId = org.MainCompany.Id, IsActive = true, CurrentFinancialYearAccount = new SlAccount { Limit = 100 } };
            // Only dock is flagged as the default; gate takes the flag's default.
            goods.AddDepartmentDeliveryLocation(new SlDepartmentDeliveryLocation { DeliveryLocationId = dock.Id, DefaultLocation = true });
            goods.AddDepartmentDeliveryLocation(new SlDepartmentDeliveryLocation { DeliveryLocationId = gate.Id });
            Ok(goods.Create(out messages), messages);
            // Sorted by name so the check does not depend on the order the locations load in.
            Assert.Equal(new[] { ("Dock " + org.Tag, true), ("Gate " + org.Tag, false) },
                Loaded(goods.Id).GetDepartmentDeliveryLocations().Select(l => (l.DeliveryLocationName, l.DefaultLocation)).OrderBy(l => l.Item1));

            var twice = new SlDepartment { Name = "Twice " + org.Tag, Code = "Twi" + org.Tag, CompanyId = org.MainCompany.Id, CurrentFinancialYearAccount = new SlAccount { Limit = 1 } };
            twice.AddDepartmentDeliveryLocation(new SlDepartmentDeliveryLocation { DeliveryLocationId = dock.Id });
            // Adding the same location twice makes the whole create fail, not just the second
            // entry.
            twice.AddDepartmentDeliveryLocation(new SlDepartmentDeliveryLocation { DeliveryLocationId = dock.Id });
            Assert.Equal(SlDepartment.ValidationResult.Error, twice.Create(out messages));
            Assert.Equal(new[] { "Department_SameDeliveryLocation_Message" }, messages);

            // A department is archived once no user is left in it.
            var gus = org.NewUser("gus", goods.Id);
            // Gus still belongs to goods, so archiving is refused.
            Assert.Equal(SlDepartment.ValidationResult.Error, Loaded(goods.Id).Archive(out messages));
            Assert.Equal(new[] { "Department_DepartmentInUseByUser_Message" }, messages);
            var user = new SlUser(gus.Id);
            Assert.True(user.Load());
            // Archiving gus leaves goods with no user in it.
            Ok(user.Archive(out messages), messages);
            As(gus);
            // Once the department is free, gus still gets NoPermissions, so archiving also needs
            // rights that gus lacks.
            Assert.Equal(SlDepartment.ValidationResult.NoPermissions, Loaded(goods.Id).Archive(out messages));
            As(org.System);
            Ok(Loaded(goods.Id).Archive(out messages), messages);
            // The AllValid filter leaves out archived departments.
            Assert.DoesNotContain(SlDepartmentCollection.Load(new SlObjectCollectionDescriptor(), SlDepartmentCollection.Filter.AllValid), d => d.Id == goods.Id);
        }

        [Fact]
        public void DepartmentsBudgetedByYearTakeTheirCompanysFinancialYears()
        {
            // A company of its own, so changing its financial year reaches only the departments
            // made in this test.
            var company = new SlCompany { Name = "Fiscal " + org.Tag, Code = "F" + org.Tag, IsActive = true };
            Ok(company.Create(out var messages), messages);
            var yearly = new SlDepartment { Name = "Yearly " + org.Tag, Code = "Yea" + org.Tag, CompanyId = company.Id, IsActive = true,
                CurrentFinancialPeriodType = SlAccount.FinancialPeriodTypeEnum.Annual, PreviousFinancialYearAccount = new SlAccount { Limit = 100 },
                CurrentFinancialYearAccount = new SlAccount { Limit = 200 }, NextFinancialYearAccount = new SlAccount { Limit = 300 } };
            Ok(yearly.Create(out messages), messages);
            // The project's account carries an explicit period of its own instead of following the
            // company's years.
            var (projectStart, projectEnd) = (new DateTime(2020, 3, 1), new DateTime(2030, 2, 28));
            var project = new SlDepartment { Name = "Project " + org.Tag, Code = "Pro" + org.Tag, CompanyId = company.Id, IsActive = true,
                CurrentFinancialYearAccount = new SlAccount { Limit = 50, StartOfFinancialPeriod = projectStart, EndOfFinancialPeriod = projectEnd } };
            Ok(project.Create(out messages), messages);

            // Each year's account of the yearly department takes its year; the project keeps its own period.
            foreach (var startOfYear in new[] { new DateTime(2000, 4, 1), new DateTime(2000, 10, 1) })
            {
                // The loop tries two different starts of the year, and the yearly accounts must
                // follow each one.
                company.StartOfFinancialYear = startOfYear;
                Ok(company.Update(out messages), messages);
                // The start of the financial year that contains today, worked out from the
                // configured start; call it S.
                var start = VelneNix.Enterprise.BusinessLayer.Objects.Company.GetStartOfFinancialYear(startOfYear, DateTime.UtcNow.Date).Value;
                var stored = Loaded(yearly.Id);
                // The expected periods run from S minus one year to the day before S (limit 100),
                // from S to the day before S plus one year (200), and from S plus one year to the
                // day before S plus two years (300). An account that fails to load becomes an
                // all-null tuple, so the assertion shows which one failed.
                Assert.Equal(new (decimal?, DateTime?, DateTime?)[] { (100, start.AddYears(-1), start.AddDays(-1)), (200, start, start.AddYears(1).AddDays(-1)), (300, start.AddYears(1), start.AddYears(2).AddDays(-1)) },
                    new[] { stored.PreviousFinancialYearAccount, stored.CurrentFinancialYearAccount, stored.NextFinancialYearAccount }
                        .Select(a => a.Load() ? (a.Limit, a.StartOfFinancialPeriod, a.EndOfFinancialPeriod) : default));
                var own = Loaded(project.Id).CurrentFinancialYearAccount;
                // The project's account keeps its own start and end after every change to the
                // company's year.
                Assert.Equal((true, projectStart, projectEnd), (own.Load(), own.StartOfFinancialPeriod, own.EndOfFinancialPeriod));
            }
        }
    }
}
