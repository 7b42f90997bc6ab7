/*
 * Tests the expenditure reports, a saved report built on one of them, and the dashboard charts
 * over data that Spend commits into a new Purchasing world. Spend makes two buyers whose last name
 * is the world code, plus a second supplier. It places two approved orders, one pending
 * requisition and an invoice of 30 against the first order. The reports are then filtered by that
 * code, the world's company or its department to keep only this world's rows. The last test checks
 * that a query given the wrong number of filter values throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Tests.Orders;
using VelneNix.Tests.Shared;
using Xunit;
using ObjectType = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionObjectType;
using Operation = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionOperation;

namespace VelneNix.Tests.NotificationsAndReports
{
    /// <summary>
    /// The expenditure reports and charts over orders of their own: requisitions saved by two buyers
    /// and approved through SlPurchaseRequestOrder (the orders' tests' Purchasing world: a company,
    /// department, rules and approvers of its own), and an invoice against one of them saved through
    /// SlInvoiceWithPO. The calls commit their own transactions: the rows stay, unique to the world.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class ExpenditureTests : IDisposable
    {
        /// <summary>
        /// Each test runs signed in as the host admin, released in Dispose.
        /// </summary>
        private readonly IDisposable signedIn = Host.SignIn(Host.Admin);

        public void Dispose() => signedIn.Dispose();

        static ExpenditureTests()
        {
            SharedSettings.Use();
        }

        /// <summary>
        /// Bea's order to the world's supplier (120 this month, 30 of it invoiced), Cal's to Bolt
        /// budgeted a month back (100), and Bea's requisition to Bolt awaiting approval (100).
        /// </summary>
        private sealed class Spend
        {
            /// <summary>
            /// Field initializers run before the constructor body, so the world exists before any
            /// buyer or order is made for it.
            /// </summary>
            public readonly Purchasing World = new Purchasing();
            public readonly User Bea, Cal;
            public readonly Supplier Bolt;
            /// <summary>
            /// Captured once so the order's budgeting date and the chart's date range below name
            /// the same day.
            /// </summary>
            public readonly DateTime LastMonth = DateTime.UtcNow.AddMonths(-1);

            public Spend()
            {
                Bea = Buyer("Bea");
                Cal = Buyer("Cal");
                using (Purchasing.As(World.Admin))
                {
                    Bolt = new Supplier { Name = "Bolt " + World.Code, Code = "B" + World.Code, Email = $"orders.{World.Code}@bolt.example.com", IsActive = true };
                    Assert.True(Bolt.Save());
                }
                // 3 × 10 + 1 × 90 = 120 this month to the world's supplier. The invoice covers its
                // first line by id, the 3 at 10.
                var ordered = Approved(Bea, World.Supplier, null, (3m, 10m), (1m, 90m));
                var paper = ordered.GetOrderItems(true).OrderBy(line => line.Id).First();
                // 2 × 50 = 100 to the second supplier, booked to last month.
                Approved(Cal, Bolt, LastMonth, (2m, 50m));
                using (Purchasing.As(Bea))
                    Assert.True(Order(Bolt, null, (5m, 20m)).Save(out _));
                // The invoice is saved by a third user who has only the add and view rights on
                // invoices.
                using (Purchasing.As(People.Save("Ivy", (Operation.Add, ObjectType.InvoiceInstance), (Operation.View, ObjectType.InvoiceInstance))))
                {
                    // The total of 30 equals the single item's 3 × 10, which is tied to the
                    // order's first line.
                    var invoice = new SlInvoiceWithPO { Number = "INV-" + World.Code, Date = DateTime.UtcNow, CompanyId = World.Company.Id, SupplierId = World.Supplier.Id,
                        CurrencyId = World.Currency.Id, Total = 30m };
                    invoice.AddItem(new SlInvoiceItemWithPO { Description = paper.Description, Quantity = 3m, Price = 10m, PurchaseOrderNumber = ordered.OrderNumber,
                        PurchaseRequestOrderId = ordered.Id, PurchaseRequestOrderItemId = paper.Id });
                    // On failure, the assertion shows the validation messages joined.
                    Assert.True(invoice.Save(out var messages), string.Join("; ", messages));
                }
            }

            private User Buyer(string firstName)
            {
                // The rights to add and edit requisitions and to view orders. The last name set to
                // the world code is what the user reports filter on.
                var buyer = People.Save(firstName, (Operation.Add, ObjectType.PR), (Operation.Edit, ObjectType.PR), (Operation.View, ObjectType.PurchaseOrderInstance));
                buyer.LastName = World.Code;
                Assert.True(buyer.Update());
                return buyer;
            }

            /// <summary>
            /// Charges a world order to the given supplier, copying its name and e-mail onto the
            /// order, with an optional budgeting date.
            /// </summary>
            private SlPurchaseRequestOrder Order(Supplier supplier, DateTime? budgetingDate, params (decimal, decimal)[] lines)
            {
                var order = World.Order(lines);
                (order.SupplierId, order.SupplierName, order.SupplierEmail, order.BudgetingDate) = (supplier.Id, supplier.Name, supplier.Email, budgetingDate);
                return order;
            }

            /// <summary>The buyer's requisition, forwarded to the department's first step (Ann) and approved by her.</summary>
            private SlPurchaseRequestOrder Approved(User buyer, Supplier supplier, DateTime? budgetingDate, params (decimal, decimal)[] lines)
            {
                SlPurchaseRequestOrder order;
                using (Purchasing.As(buyer))
                {
                    order = Order(supplier, budgetingDate, lines);
                    Assert.True(order.Save(out var messages));
                    // The rule's first step, asked for with null before any step is current.
                    var step = order.GetNextApprovalRuleStep(null);
                    order.CurrentApprovalRuleStep = step;
                    // Single fails the test unless the step has exactly one approver.
                    var ann = Assert.Single(order.GetApprovers());
                    // The forward record sends the order to that approver at that step; Forward
                    // then passes it on with its note.
                    order.AddForwardForApproval(new SlPurchaseOrderApproval
                    {
                        PurchaseOrderId = order.Id, ApprovalRuleStepId = step.Id, UserId = ann.Id, UserEmail = ann.Email, UserFullName = ann.FullName,
                        Status = SlPurchaseOrderApproval.ApprovalStatus.Forwarded, ApprovalType = step.StepType,
                    });
                    Assert.Equal(SlPurchaseRequestOrder.ForwardValidationResult.Success, order.Forward(out messages, "Please approve", step.StepType));
                }
                using (Purchasing.As(World.Ann))
                {
                    // The approver reloads the stored, forwarded order before approving it, and
                    // that reloaded copy is returned.
                    var forwarded = new SlPurchaseRequestOrder(order.Id);
                    Assert.True(forwarded.Load());
                    Assert.Equal(SlPurchaseRequestOrder.ApproveValidationResult.Success, forwarded.Approve(out _, Guid.NewGuid()));
                    return forwarded;
                }
            }
        }

        [Fact]
        public void ExpenditureReportsAndChartsAddUpTheApprovedOrdersOfEachRow()
        {
            var spend = new Spend();
            var code = spend.World.Code;
            // A charge-to with no orders, used only to check the charge-to report's label.
            Assert.Equal(SlChargeTo.ValidationResult.Success, new SlChargeTo { Name = "Fuel " + code, CompanyId = spend.World.Company.Id, IsActive = true }.Create(out _));
            using (Purchasing.As(spend.World.Admin))
            {
                // Filtered by last name, the world code, so only the two buyers appear, ordered by
                // first name.
                var users = SlQvReportUserExpenditureCollection.Load(new SlObjectCollectionDescriptor { OrderBy = SlQvReportUserExpenditureCollection.ORDER_BY_FIRSTNAME },
                    SlQvReportUserExpenditureCollection.Filter.BySearchParameters, null, null, code, null, null, null, null, null, null, null, false);
                // The first buyer's 120 is all this month (01) and the second buyer's 100 is all
                // last month (02). The pending 100 is not counted.
                Assert.Equal(new[] { ("Bea", 120m, 120m, 0m), ("Cal", 100m, 0m, 100m) },
                    users.Select(u => (u.FirstName, u.TotalExpenditure, u.MonthlyExpenditure01, u.MonthlyExpenditure02)));

                var byUserAndSupplier = SlQvReportUserExpenditureBySupplierCollection.Load(new SlObjectCollectionDescriptor { OrderBy = SlQvReportUserExpenditureCollection.ORDER_BY_FIRSTNAME },
                    SlQvReportUserExpenditureBySupplierCollection.Filter.BySearchParameters, null, null, code, null, null, null, null, null, null, null, null, false);
                // One row per buyer and supplier pair, each with the approved total.
                Assert.Equal(new[] { ("Bea", "Supplier " + code, 120m), ("Cal", "Bolt " + code, 100m) }, byUserAndSupplier.Select(u => (u.FirstName, u.SupplierName, u.TotalExpenditure)));

                var suppliers = SlQvReportSupplierExpenditureCollection.Load(new SlObjectCollectionDescriptor(),
                    SlQvReportSupplierExpenditureCollection.Filter.BySearchParametersForExpenditureAndInvoiced, spend.World.Company.Id, null);
                // The world's supplier has 120 spent and 30 invoiced this month; the second
                // supplier has 100 spent last month. The pending requisition adds nothing.
                Assert.Equal(new[] { ("Bolt " + code, 0m, 0m, 100m), ("Supplier " + code, 120m, 30m, 0m) },
                    suppliers.Select(s => (s.SupplierName, s.MonthlyExpenditure01, s.MonthlyInvoiced01, s.MonthlyExpenditure02)));

                // A chargeto's row names it with its company's code.
                var chargeTos = SlQvReportChargeToExpenditureCollection.Load(new SlObjectCollectionDescriptor(),
                    SlQvReportChargeToExpenditureCollection.Filter.BySearchParameters, "Fuel " + code, null, null, null, null, null, false);
                // The label is the charge-to's name followed by its company's code in parentheses.
                Assert.Equal(new[] { $"Fuel {code} ({spend.World.Company.Code})" }, chargeTos.Select(c => c.GraphLabel));

                // Each order with the invoices against it, what is invoiced and what is not.
                var invoicing = new QvReportOrdersInvoiceStatusCollection(QvReportOrdersInvoiceStatusCollection.Filter.BySearchParameters,
                    spend.World.Admin.Id, null, null, null, null, null, null, spend.World.Company.Id, null, null, null, null, null);
                // Loaded through its own Load and enumerated; each row is cast to the
                // service-layer row type.
                Assert.True(invoicing.Load());
                // The first order totals 120, with 30 invoiced and 90 left. The second has no
                // invoice, so all 100 is uninvoiced. The pending requisition has no row.
                Assert.Equal(new[] { ("INV-" + code, 120m, 30m, 90m), (null, 100m, 0m, 100m) },
                    invoicing.Select(row => (SlQvReportOrdersInvoiceStatus)row).Select(row => (row.InvoiceNumber, row.OrderTotal, row.Invoiced, row.Uninvoiced)));

                // The saved report on the user expenditure query: its query object, its graph's
                // label and value, and its columns read off the rows the query gives for its filter.
                var report = new SlReport { Name = "Spend " + code, Placeholder = SlReport.PlaceholderType.ExpenditureReport, ReportEntityTypeId = SlReport.ReportEntityType.SlQvReportUserExpenditure, IsActive = true, SharedWithAllUsers = true };
                // The report is created, then given two columns and a LastName filter whose
                // default is the world code.
                Assert.Equal(SlReport.ValidationResult.Success, report.Create(out var messages));
                foreach (var (number, property) in new[] { (1, "FirstName"), (2, "TotalExpenditure") })
                    Assert.Equal(SlReportColumn.ValidationResult.Success, new SlReportColumn { ReportId = report.Id, ColumnNumber = number, PropertyName = property }.Create(out messages));
                Assert.Equal(SlReportFilter.ValidationResult.Success, new SlReportFilter { ReportId = report.Id, FilterPropertyName = "LastName", DefaultValue = code }.Create(out messages));
                var stored = new SlReport(report.Id);
                Assert.True(stored.Load());
                // GetObject maps the stored entity type to the query's row type, whose properties
                // are then read by name through reflection.
                var query = SlReport.GetObject(stored.ReportEntityTypeId);
                Assert.Equal((typeof(SlQvReportUserExpenditure), "GraphLabel", "GraphValue"),
                    (query, SlReport.GetGraphLabelPropertyName(stored.ReportEntityTypeId), SlReport.GetGraphValuePropertyName(stored.ReportEntityTypeId)));
                var lastName = stored.GetReportFilters(reload: true).Single(f => f.FilterPropertyName == "LastName").DefaultValue;
                var rows = SlQvReportUserExpenditureCollection.Load(new SlObjectCollectionDescriptor { OrderBy = SlQvReportUserExpenditureCollection.ORDER_BY_FIRSTNAME },
                    SlQvReportUserExpenditureCollection.Filter.BySearchParameters, null, null, lastName, null, null, null, null, null, null, null, false);
                // Columns in column-number order, each resolved to the PropertyInfo of its name; a
                // name with no such property would give null and fail at GetValue.
                var columns = stored.GetReportColumns(reload: true).OrderBy(c => c.ColumnNumber).Select(c => query.GetProperty(c.PropertyName)).ToList();
                // Each row is joined as first name and total; the decimal prints with two places,
                // 120.00.
                Assert.Equal(new[] { "Bea|120.00", "Cal|100.00" }, rows.Select(row => string.Join("|", columns.Select(column => Convert.ToString(column.GetValue(row))))));

                // Charts: what was not invoiced on the day a month back (Cal's order alone), and the
                // department's requisitions awaiting approval.
                var notInvoiced = SlQvReportTopSuppliersNotInvoicedExpenditureCollection.Load(new SlObjectCollectionDescriptor(),
                    SlQvReportTopSuppliersNotInvoicedExpenditureCollection.Filter.BySearchParameters, spend.LastMonth.Date, spend.LastMonth.Date);
                Assert.Contains(("Bolt " + code, 100m, false), notInvoiced.Select(s => (s.SupplierName, s.ExpenditureLastMonth, s.IsOther)));
                var pending = SlQvReportTopDepartmentsPendingExpenditureCollection.Load(new SlObjectCollectionDescriptor(),
                    SlQvReportTopDepartmentsPendingExpenditureCollection.Filter.BySearchParameters, DateTime.UtcNow.Date, DateTime.UtcNow.Date, spend.World.Department.Name, 5);
                Assert.Equal(new[] { (spend.World.Department.Name, 100m, false) }, pending.Select(d => (d.DepartmentName, d.ExpenditureLastMonth, d.IsOther)));
            }
        }

        [Fact]
        public void QueryAskedWithTheWrongNumberOfFiltersIsRefusedWithItsMessage()
        {
            // A filter given a different number of values than the query expects throws a plain
            // Exception with this message instead of running.
            var refused = Assert.Throws<Exception>(() => SlQvReportUserExpenditureCollection.Load(new SlObjectCollectionDescriptor(),
                SlQvReportUserExpenditureCollection.Filter.BySearchParametersForExpenditureAndInvoiced, 1));
            Assert.Equal("Wrong number of parameters for query!", refused.Message);
            // The same refusal holds for another collection given a single date.
            refused = Assert.Throws<Exception>(() => SlQvReportTopSuppliersExpenditureCollection.Load(new SlObjectCollectionDescriptor(),
                SlQvReportTopSuppliersExpenditureCollection.Filter.BySearchParameters, DateTime.UtcNow));
            Assert.Equal("Wrong number of parameters for query!", refused.Message);
        }
    }
}
