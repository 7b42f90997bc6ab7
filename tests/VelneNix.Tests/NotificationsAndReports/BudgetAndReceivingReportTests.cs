/*
 * Tests the budget and receiving reports over rows each test commits into a new Purchasing world
 * from the orders' tests. The budget test builds a master department and a child with their own
 * yearly limits, and gives each an approval rule. It approves one order per department, leaves a
 * third pending, and sets the buyer's account limits. It then reads the master, decreasing-budget,
 * department, user and monthly reports. The receiving test partly receives, fully receives and
 * returns an approved order, then reads the receiving details report. Each report is filtered to
 * the world's company, buyer or order, so rows from earlier runs stay out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Tests.Orders;
using VelneNix.Tests.Shared;
using Xunit;
using RuleType = VelneNix.Enterprise.ServiceLayer.Objects.SlApprovalRule.ApprovalRuleType;

namespace VelneNix.Tests.NotificationsAndReports
{
    /// <summary>
    /// The reports that read the departments' budgets and the goods received: departments with
    /// budgets made through SlDepartment, orders approved and received through
    /// SlPurchaseRequestOrder in the orders' tests' Purchasing world. The calls commit their own
    /// transactions: the rows stay, unique to the world.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class BudgetAndReceivingReportTests
    {
        /// <summary>
        /// Runs once, before the first test or NewWorld uses the shared settings.
        /// </summary>
        static BudgetAndReceivingReportTests()
        {
            SharedSettings.Use();
        }

        /// <summary>
        /// A Purchasing world made as a system user of its own (saving needs one signed in).
        /// </summary>
        private static Purchasing NewWorld(out User system)
        {
            // A fresh GUID in the e-mail keeps the system user unique across runs, since the rows
            // are committed.
            system = new User { Email = $"system.{Guid.NewGuid():N}@example.org", FirstName = "System", IsSystem = true, IsActive = true };
            // The user is saved while signed in as itself, and the world is built under the same
            // sign-in, which is dropped when the using block ends after the return value is made.
            using (Host.SignIn(system))
            {
                Assert.True(system.Save());
                return new Purchasing();
            }
        }

        /// <summary>
        /// Built anew on each read and ordered by name, so report rows compare in a fixed order.
        /// The master report's constant also serves the department report.
        /// </summary>
        private static SlObjectCollectionDescriptor ByName => new SlObjectCollectionDescriptor { OrderBy = SlQvReportMasterDepartmentExpenditureCollection.ORDER_BY_NAME };

        [Fact]
        public void BudgetReportsShowWhatEachDepartmentAndItsMasterSpentAgainstTheirBudgets()
        {
            var world = NewWorld(out var system);
            var code = world.Code;
            SlDepartment ops, west;
            using (Host.SignIn(system))
            {
                // The master department has a current-year limit of 1000; the child below it,
                // created second so it can name the master's id, has 400.
                ops = new SlDepartment { Name = "Ops " + code, Code = "O" + code, CompanyId = world.Company.Id, IsActive = true, CurrentFinancialYearAccount = new SlAccount { Limit = 1000 } };
                Assert.Equal(SlDepartment.ValidationResult.Success, ops.Create(out var messages));
                west = new SlDepartment { Name = "West " + code, Code = "W" + code, CompanyId = world.Company.Id, IsActive = true, ParentId = ops.Id, CurrentFinancialYearAccount = new SlAccount { Limit = 400 } };
                Assert.Equal(SlDepartment.ValidationResult.Success, west.Create(out messages));
            }
            // As the world's admin, each department gets a rule from ApprovalRuleJobTests with a
            // single generic step to the world's approver.
            using (Purchasing.As(world.Admin))
                foreach (var department in new[] { ops, west })
                    Assert.Equal(SlApprovalRule.ValidationResult.Success, ApprovalRuleJobTests.Rule(department.Id, 0m, ApprovalRuleJobTests.Step(1, RuleType.Generic, world.Ann)).Create(out _));
            // Takes a world order of (quantity, price) lines and charges it to the given
            // department, optionally with a budgeting date that books its spend in another month.
            SlPurchaseRequestOrder Order(SlDepartment department, DateTime? budgetingDate, params (decimal, decimal)[] lines)
            {
                var order = world.Order(lines);
                (order.DepartmentId, order.DepartmentName, order.BudgetingDate) = (department.Id, department.Name, budgetingDate);
                return order;
            }
            // Ops spends 120 this month, West 100 budgeted a month back; West's requisition of 50 awaits approval.
            var opsOrder = world.Approved(Order(ops, null, (3m, 10m), (1m, 90m)));
            // 2 × 50 = 100 for the child, booked to the previous month; the master's order above
            // is 3 × 10 + 1 × 90 = 120.
            var westOrder = world.Approved(Order(west, DateTime.UtcNow.AddMonths(-1), (2m, 50m)));
            // Saved but never approved, so its 50 is left out of every total asserted below.
            using (Purchasing.As(world.Buyer))
                Assert.True(Order(west, null, (1m, 50m)).Save(out _));
            using (Purchasing.As(world.Admin))
            {
                // The limits are set on the buyer's Account row as the admin, so the user report
                // has values to show beside the spending.
                var buyerAccount = new Account(world.Buyer.AccountId);
                Assert.True(buyerAccount.Load());
                (buyerAccount.Limit, buyerAccount.PeriodicLimit, buyerAccount.TransactionLimit) = (5000m, 800m, 300m);
                Assert.True(buyerAccount.Update());

                // Each department with what it spent, and the master it rolls up to (a root is its
                // own) with what the master and all under it spent against the master's budget.
                var masters = SlQvReportMasterDepartmentExpenditureCollection.Load(ByName, SlQvReportMasterDepartmentExpenditureCollection.Filter.BySearchParameters,
                    null, null, world.Company.Id, null, null, null, null, null, false, null);
                // The world's own department comes first, with nothing spent and no budget. The
                // master is its own master and spent 120 this month (column 01). The child is at
                // level 1 and spent 100 last month (column 02). Both rows carry the master's
                // totals: 120 + 100 = 220 spent against the master's budget of 1000.
                Assert.Equal(new[] { ("Department " + code, (int?)0, "Department " + code, 0m, 0m, (decimal?)null, 0m, 0m),
                        ("Ops " + code, 0, "Ops " + code, 120m, 220m, 1000m, 120m, 0m), ("West " + code, 1, "Ops " + code, 100m, 220m, 1000m, 0m, 100m) },
                    masters.Select(row => (QvReportMasterDepartmentExpenditure)row).Select(d => (d.Name, d.Level, d.MasterDepartmentName, d.DepartmentTotalExpenditure,
                        d.MasterDepartmentTotalExpenditure, d.MasterDepartmentTotalBudget, d.MonthlyExpenditure01, d.MonthlyExpenditure02)));

                // Each order charged to the department's budget takes its total off what is left,
                // down to the closing balance; a department without a budget has that row alone.
                var decreasing = SlQvReportDecreasingDepartmentBudgetCollection.Load(new SlObjectCollectionDescriptor { OrderBy = SlQvReportDecreasingDepartmentBudgetCollection.ORDER_BY_NAME },
                    SlQvReportDecreasingDepartmentBudgetCollection.Filter.BySearchParameters, null, null, world.Company.Id, null, null, null, null, null, null, null, false);
                // Each order reduces its department's limit: 1000 − 120 = 880 for the master and
                // 400 − 100 = 300 for the child, with the order total also shown negated. Each
                // department ends with a Closing Balance row of total 0 that repeats the
                // remainder.
                Assert.Equal(new[] { ("Department " + code, "Closing Balance", 0m, (decimal?)null, 0m, (decimal?)null),
                        ("Ops " + code, opsOrder.OrderNumber, 120m, 880m, -120m, 1000m), ("Ops " + code, "Closing Balance", 0m, 880m, -120m, 1000m),
                        ("West " + code, westOrder.OrderNumber, 100m, 300m, -100m, 400m), ("West " + code, "Closing Balance", 0m, 300m, -100m, 400m) },
                    decreasing.Select(d => (d.DepartmentName, d.OrderNumber, d.Total, d.RemainingBudget, d.NegativeOrderTotalBaseCurrency, d.Limit)));

                // The department report's budget columns, and its account limit filter.
                var byLimit = SlQvReportDepartmentExpenditureCollection.Load(ByName, SlQvReportDepartmentExpenditureCollection.Filter.BySearchParameters,
                    null, null, world.Company.Id, null, 1000m, null, null, null, null, false);
                // A limit filter of 1000 leaves only the master, whose remaining limit comes as
                // text: 1000 − 120 = 880.00.
                Assert.Equal(new[] { ("Ops " + code, (decimal?)1000m, "880.00") }, byLimit.Select(d => (d.Name, d.Limit, d.RemainingLimit)));

                // The buyer's limits beside what the buyer spent.
                var buyer = SlQvReportUserExpenditureCollection.Load(new SlObjectCollectionDescriptor(), SlQvReportUserExpenditureCollection.Filter.BySearchParameters,
                    world.Buyer.Email, null, null, null, null, null, null, null, null, null, false).Single();
                // The buyer placed both approved orders, 120 + 100 = 220; the pending 50 is not
                // counted.
                Assert.Equal((220m, (decimal?)5000m, (decimal?)800m, (decimal?)300m), (buyer.TotalExpenditure, buyer.Limit, buyer.PeriodicLimit, buyer.TransactionLimit));

                // The company's and West's spending month by month, oldest first.
                var company = new SlQvReportMonthExpenditure(world.Company.Id, null);
                var westMonths = new SlQvReportMonthExpenditure(world.Company.Id, west.Id);
                Assert.True(company.Load() && westMonths.Load());
                // GraphValues holds twelve months, oldest first, so skipping 10 leaves last month
                // and this month. The company spent 100 then 120; the child spent 100 then 0.
                Assert.Equal(new[] { "100.00", "120.00" }, company.GraphValues.Skip(10));
                Assert.Equal(new[] { "100.00", "0.00" }, westMonths.GraphValues.Skip(10));
            }
        }

        [Fact]
        public void ReceivingReportListsEachLineReceivedAndReturnedWithItsOrder()
        {
            var world = NewWorld(out _);
            // An approved order with two lines: 2 at 100 and 3 at 50.
            var order = world.Approved((2m, 100m), (3m, 50m));
            using (Purchasing.As(world.Buyer))
            {
                order = new SlPurchaseRequestOrder(order.Id);
                Assert.True(order.Load());
                // Sorting by id makes lines[0] the first line created, the one of quantity 2.
                var lines = order.GetOrderItems(true).OrderBy(line => line.Id).Select(line => line.Id).ToList();
                // Receives 1 of the first line's 2 and leaves every other per-line dictionary
                // empty; the test expects nothing back.
                Assert.Empty(order.ReceiveItems(new Dictionary<int, decimal> { [lines[0]] = 1m }, new Dictionary<int, IEnumerable<SlStockItemInstanceInfo>>(),
                    new Dictionary<int, int>(), "Part came", new Dictionary<int, DateTime?>(), DateTime.UtcNow, new Dictionary<int, decimal>()));
                Assert.True(order.ReceiveAllItems(new Dictionary<int, int>(), "All came", new Dictionary<int, DateTime?>(), DateTime.UtcNow));
                Assert.True(order.ReturnAllItems(new Dictionary<int, int>(), "Wrong colour", new Dictionary<int, DateTime?>(), DateTime.UtcNow));

                // The collection gives null when nothing matches, hence the ?. operator. Only the
                // action type and person filters vary between calls.
                IEnumerable<(string, string, decimal, decimal, string)> Report(int? type, string person) =>
                    SlQvPurchaseOrderReceivingDetailsCollection.Load(new SlObjectCollectionDescriptor(), world.Buyer.Id, order.OrderNumber, null, null, null, null, null, null, null, null,
                        null, null, person, null, null, null, null, type, null, null, null, null)
                    ?.Select(r => (r.ReceivingNumber ?? r.ReturnNumber, r.ItemDescription, r.ReceivedQty, r.ItemQuantity, r.CreatedByName));
                var buyer = world.Buyer.FirstName + " " + world.Buyer.LastName;
                // Receiving and return numbers join a prefix, the world code and the company code,
                // followed by a three-digit counter.
                var (gr, rt) = ("GR-" + world.Code + "-" + world.Company.Code, "RT-" + world.Code + "-" + world.Company.Code);
                Assert.Equal(new[] { (gr + "001", "Line 1", 1m, 2m, buyer), (gr + "002", "Line 1", 1m, 2m, buyer), (gr + "002", "Line 2", 3m, 3m, buyer),
                    (rt + "001", "Line 1", 2m, 2m, buyer), (rt + "001", "Line 2", 3m, 3m, buyer) }, Report(null, null));
                // Filtering by the return action type and the buyer's first name leaves only the
                // two return rows.
                Assert.Equal(new[] { rt + "001", rt + "001" }, Report((int)PurchaseOrderReceiving.ActionTypeEnum.Return, world.Buyer.FirstName).Select(r => r.Item1));
                Assert.Null(Report(null, "Nobody")); // the list of nothing found is none
            }
        }
    }
}
