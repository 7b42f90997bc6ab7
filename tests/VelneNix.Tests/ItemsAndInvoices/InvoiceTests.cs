/*
 * Drives invoices through their life on the database, each test using its own company and
 * currency. Invoices without an order are built in memory with 20 % tax and saved by users signed
 * in with chosen permission sets. Those users forward, approve, reject, post, unpost and delete
 * them, and the tests check status, lines, mails, notifications and the not-posted, search and
 * export lists. Invoices against an order use an approved order from the purchasing world, which
 * checks the company's absolute and percentage over-invoicing tolerance.
 */
using System;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjectsCollections;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Tests.Shared;
using Xunit;
using Operation = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionOperation;
using ObjectType = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionObjectType;
using NotPosted = VelneNix.Enterprise.BusinessLayer.QueryObjectsCollections.QvNotPostedInvoiceCollection;

namespace VelneNix.Tests.ItemsAndInvoices
{
    /// <summary>
    /// Invoices with and without orders through SlInvoiceWithoutPO and SlInvoiceWithPO, on the
    /// database: saved with their lines and the document they were keyed from, forwarded, approved
    /// or rejected, listed as not posted, posted and deleted.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class InvoiceTests
    {
        /// <summary>
        /// Runs before every test, because xUnit creates a new instance for each one.
        /// </summary>
        public InvoiceTests() => Buyers.Use();

        /// <summary>
        /// Lets a user add and view invoices and add suppliers, but not approve. The other tests
        /// sign the keying clerk in with it.
        /// </summary>
        internal static readonly (Operation, ObjectType)[] ClerkRights =
            { (Operation.Add, ObjectType.InvoiceInstance), (Operation.View, ObjectType.InvoiceInstance), (Operation.Add, ObjectType.Supplier) };

        /// <summary>
        /// Each call creates a new currency and company with unique names. Company-filtered lists
        /// then hold only the invoices of the test that made it. The tolerances default to none.
        /// </summary>
        internal static Company NewCompany(decimal tolerance = 0m, decimal tolerancePercent = 0m)
        {
            var currency = new Currency { Name = Buyers.Unique("Pound"), Symbol = "£", Code = 826, ThreeLetterCode = "GBP", Rate = 1m, IsActive = true };
            Assert.True(currency.Save());
            var company = new Company { Name = Buyers.Unique("Company"), Code = Buyers.Unique("C"), BaseCurrencyId = currency.Id, IsActive = true,
                InvoiceTolerance = tolerance, InvoiceTolerancePercent = tolerancePercent };
            Assert.True(company.Save());
            return company;
        }

        /// <summary>
        /// Builds the invoice without saving it. Total is the net sum of quantity × price and Tax
        /// is a fifth of it, matching the lines' 20 % rate. For Cable 2×20 and Plug 5×5, Total is
        /// 65, Tax is 13 and the stored gross is 78.
        /// </summary>
        private static SlInvoiceWithoutPO Invoice(Company company, SlSupplier supplier, params (string Description, decimal Quantity, decimal Price)[] lines)
        {
            var invoice = new SlInvoiceWithoutPO { Number = Buyers.Unique("INV"), SupplierId = supplier.Id, CompanyId = company.Id, CurrencyId = company.BaseCurrencyId,
                Date = DateTime.UtcNow.Date, NonPOInvoice = true };
            invoice.AddItems(lines.Select(l => new SlInvoiceItemWithoutPO { Description = l.Description, Quantity = l.Quantity, Price = l.Price, TaxRate = 20m }));
            invoice.Total = lines.Sum(l => l.Quantity * l.Price);
            invoice.Tax = invoice.Total / 5;
            return invoice;
        }

        /// <summary>
        /// Loads the invoice again by Id, so assertions see what was stored rather than the object
        /// in memory.
        /// </summary>
        private static SlInvoiceWithoutPO Stored(int id)
        {
            var invoice = new SlInvoiceWithoutPO(id);
            Assert.True(invoice.Load());
            return invoice;
        }

        /// <summary>
        /// A null result becomes an empty array, so Assert.Empty works when nothing is listed.
        /// </summary>
        private static int[] NotPostedOf(Company company) =>
            SlQvNotPostedInvoiceCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = -1 }, SlQvNotPostedInvoiceCollection.Filter.ByCompanyCode, company.Code)
                ?.Select(i => i.InvoiceId).ToArray() ?? new int[0];

        [Fact]
        public void InvoiceWithoutOrderIsKeyedFromItsDocumentForwardedApprovedPostedAndDeleted()
        {
            // The approver gets only View rights. Being forwarded the invoice is what lets them
            // approve it below.
            var approver = Buyers.NewUser((Operation.View, ObjectType.InvoiceInstance));
            var clerk = Buyers.SignIn(ClerkRights);
            var company = NewCompany();
            var supplier = ItemTests.NewSupplier();
            var document = new InvoiceDocument { EmailSubject = "Your invoice", FromEmailAddress = "accounts@supplier.example.com", EmailDateTime = DateTime.UtcNow };
            Assert.True(document.Save());
            // The host's files folder outlives a reloaded database: the scan is named for this run.
            var scan = Buyers.Unique("scan") + ".txt";
            // The scan's name is reused later as a search filter on the document name.
            Assert.Equal(VelneNix.Shared.StorageManagers.Enums.FileUploadValidationResult.Success, document.UploadFile("Invoice 77: 78.00", scan, out _, out var uploadMessages));

            var invoice = Invoice(company, supplier, ("Cable", 2m, 20m), ("Plug", 5m, 5m));
            // Passing the document's Id links the invoice to the document it was keyed from. On
            // failure the message includes the host's log.
            Assert.True(invoice.Save(out var messages, Guid.Empty, document.Id), string.Join("\n", messages) + "\n" + Host.Log.Take());

            var stored = Stored(invoice.Id);
            Assert.Equal((SlInvoiceWithoutPO.StatusApproval.WaitingForApproval, SlInvoiceWithoutPO.StatusPosted.NotPosted, 78m, supplier.Name),
                (stored.ApprovalStatus, stored.PostedStatus, stored.GrossTotal, stored.SupplierName));
            // Positions follow the order the lines were added. Total is quantity × price and
            // TaxAmount is 20 % of it (40→8, 25→5), and the unit defaults to "ea".
            Assert.Equal(new[] { (1, "Cable", 40m, 8m, "ea"), (2, "Plug", 25m, 5m, "ea") },
                stored.GetItems(reload: true).Select(l => (l.Position, l.Description, l.Total, l.TaxAmount, l.UnitOfMeasure)));
            var keyedFrom = new InvoiceDocument(InvoiceDocument.Filter.ByInvoice, invoice.Id);
            Assert.True(keyedFrom.Load());
            Assert.Equal(document.Id, keyedFrom.Id);
            Assert.Equal(new[] { scan }, stored.GetRelatedDocuments(reload: true).Select(d => d.Name));

            Assert.True(stored.ForwardForApproval(approver.Id, out messages));
            // Forwarding mails the chosen approver with the approval subject.
            Assert.Contains("Subject: InvoiceApproval_Message_Subject", Mail.WaitFor(approver.Email));

            Buyers.SignIn(approver);
            var forwarded = Stored(invoice.Id);
            Assert.Equal(approver.FullName, forwarded.ForwardedToFullName);
            // Approves with View rights alone because the invoice was forwarded to this user. The
            // clerk who keyed it is then mailed the authorisation.
            Assert.True(forwarded.Approve(null, "Checked against the delivery", out messages));
            Assert.Contains("Subject: InvoiceAuthorisation_Message_Subject", Mail.WaitFor(clerk.Email));
            var approved = Stored(invoice.Id);
            Assert.Equal((SlInvoiceWithoutPO.StatusApproval.Approved, approver.FullName), (approved.ApprovalStatus, approved.AuthorizedByFullName));
            Assert.Equal(new[] { "Checked against the delivery" }, approved.GetStatusComments(reload: true).Select(c => c.Comment));
            // The export's lines show who keyed, was asked to approve and authorised the invoice.
            var exported = SlQvInvoiceExportWithItemCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = -1 },
                SlQvInvoiceExportWithItemCollection.Filter.ByAuthorizedAndSearchParameters, approver.Id, invoice.Number, null, null, null, null,
                SlInvoiceWithoutPO.StatusApproval.Approved, null, null, null, null, company.Name, null, null);
            Assert.Equal(new[] { ("Cable", clerk.Email, approver.FullName, approver.Email), ("Plug", clerk.Email, approver.FullName, approver.Email) },
                exported.Select(l => (l.ItemDescription, l.CreatedByEmail, l.ForwardedToFullName, l.AuthorizedByEmail)));
            // Searches by invoice number, supplier, approver, status and company, with optional
            // document name and attachment filters. It returns null when nothing matches.
            string[] Found(SlInvoiceWithoutPO.StatusApproval status, string documentName = null, bool? documentAttached = null) =>
                SlQvInvoiceCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = -1 },
                SlQvInvoiceCollection.Filter.BySearchParameters, invoice.Number, supplier.Name, null, null, null, approver.Id, (int)status, null, null, null, null,
                company.Name, null, null, null, null, documentName, documentAttached, true, null, null)?.Select(i => i.Number).ToArray();
            Assert.Equal(new[] { invoice.Number }, Found(SlInvoiceWithoutPO.StatusApproval.Approved));
            Assert.Null(Found(SlInvoiceWithoutPO.StatusApproval.Rejected));
            // The document filters: by a part of its scan's name, and with or without a document.
            Assert.Equal(new[] { invoice.Number }, Found(SlInvoiceWithoutPO.StatusApproval.Approved, scan.Substring(0, scan.Length - 4), true));
            Assert.Null(Found(SlInvoiceWithoutPO.StatusApproval.Approved, "receipt"));
            Assert.Null(Found(SlInvoiceWithoutPO.StatusApproval.Approved, documentAttached: false));

            Buyers.SignIn(clerk);
            Assert.Equal(new[] { invoice.Id }, NotPostedOf(company));
            // Posting takes the invoice off the not-posted list and records the clerk as the one
            // who posted it.
            Assert.True(approved.MarkAsPosted(out messages));
            Assert.Empty(NotPostedOf(company));
            var posted = Stored(invoice.Id);
            Assert.Equal((SlInvoiceWithoutPO.StatusPosted.Posted, clerk.FullName), (posted.PostedStatus, posted.PostedByFullName));

            // Deletion is soft: the invoice still loads, with IsDeleted set.
            Assert.True(posted.Delete(out messages));
            Assert.True(Stored(invoice.Id).IsDeleted);
        }

        [Fact]
        public void IncompleteLinesUnapprovedPostingAndApprovalsOutOfTurnAreRefusedAndARejectedInvoiceStaysUnposted()
        {
            var approver = Buyers.NewUser((Operation.Approve, ObjectType.InvoiceInstance), (Operation.View, ObjectType.InvoiceInstance));
            var outsider = Buyers.NewUser((Operation.View, ObjectType.InvoiceInstance));
            var clerk = Buyers.SignIn(ClerkRights);
            var company = NewCompany();
            var supplier = ItemTests.NewSupplier();
            // An empty description fails the save. The item message comes before the general save
            // error, and the assertion relies on that order.
            Assert.False(Invoice(company, supplier, ("", 1m, 10m)).Save(out var messages));
            Assert.Equal(new[] { "InvoiceSave_ItemDescriptionRequired_Message", "Invoice_SaveError_Message" }, messages);

            var invoice = Invoice(company, supplier, ("Toner", 3m, 30m));
            Assert.True(invoice.Save(out messages));
            // An invoice that is still waiting for approval cannot be posted.
            Assert.False(Stored(invoice.Id).MarkAsPosted(out messages));
            Assert.Equal(new[] { "Invoice_MarkAsPostedError_Message" }, messages);

            Buyers.SignIn(outsider);
            // View rights without being forwarded the invoice are not enough to approve it.
            Assert.False(Stored(invoice.Id).Approve(null, "Fine", out messages));
            Assert.Equal(new[] { "Invoice_NoPermissions_Message" }, messages);

            Buyers.SignIn(approver);
            // The Approve permission lets this user reject without being forwarded the invoice.
            // The clerk is mailed the rejection.
            Assert.True(Stored(invoice.Id).Reject(null, "Wrong price", out messages));
            Assert.True(Buyers.Mailed(clerk.Email, "InvoiceRejection_Message_Subject"));
            var rejected = Stored(invoice.Id);
            Assert.Equal((SlInvoiceWithoutPO.StatusApproval.Rejected, approver.FullName), (rejected.ApprovalStatus, rejected.RejectedByFullName));
            // A rejected invoice cannot be approved afterwards, and only the rejection comment is
            // stored.
            Assert.False(rejected.Approve(null, "Fine after all", out messages));
            Assert.Equal(new[] { "Wrong price" }, Stored(invoice.Id).GetStatusComments(reload: true).Select(c => c.Comment));
            // A rejected invoice never enters the not-posted list.
            Assert.Empty(NotPostedOf(company));
        }

        [Fact]
        public void ApproversChosenWhenAnInvoiceIsRejectedAreToldOfTheRejection()
        {
            var approver = Buyers.NewUser((Operation.Approve, ObjectType.InvoiceInstance), (Operation.View, ObjectType.InvoiceInstance));
            var colleague = Buyers.NewUser((Operation.Approve, ObjectType.InvoiceInstance), (Operation.View, ObjectType.InvoiceInstance));
            var other = Buyers.NewUser((Operation.Approve, ObjectType.InvoiceInstance), (Operation.View, ObjectType.InvoiceInstance));
            Buyers.SignIn(ClerkRights);
            var company = NewCompany();
            var supplier = ItemTests.NewSupplier();
            var paper = Invoice(company, supplier, ("Paper", 4m, 5m));
            var ink = Invoice(company, supplier, ("Ink", 2m, 15m));
            Assert.True(paper.Save(out var messages) && ink.Save(out messages));
            Buyers.SignIn(approver);
            // Rejected as an invoice, and as an invoice without an order, each telling its own colleague.
            var stored = new SlInvoice(paper.Id);
            Assert.True(stored.Load());
            Assert.True(stored.Reject(new[] { colleague.Id }, "Sent twice", out messages));
            Assert.True(Stored(ink.Id).Reject(new[] { other.Id }, "Wrong supplier", out messages));
            // Each named user gets exactly one notification, of the rejection type.
            foreach (var told in new[] { colleague, other })
                Assert.Equal(new[] { SlNotification.NotificationTypes.InvoiceRejection },
                    SlNotificationCollection.Load(new SlObjectCollectionDescriptor(), SlNotificationCollection.Filter.ByUISearchParameters, told.Id).Select(n => n.Type).ToArray());
        }

        [Fact]
        public void ApprovedInvoicesOfACompanyArePostedTogetherAndOneIsUnpostedAgain()
        {
            var approver = Buyers.NewUser((Operation.Approve, ObjectType.InvoiceInstance), (Operation.View, ObjectType.InvoiceInstance));
            Buyers.SignIn(ClerkRights);
            var company = NewCompany();
            var supplier = ItemTests.NewSupplier();
            var invoices = new[] { Invoice(company, supplier, ("Paper", 10m, 4m)), Invoice(company, supplier, ("Ink", 2m, 15m)) };
            Assert.All(invoices, invoice => Assert.True(invoice.Save(out _)));
            Buyers.SignIn(approver);
            Assert.All(invoices, invoice => Assert.True(Stored(invoice.Id).Approve(null, "OK", out _)));
            // Both approved invoices are listed as not posted, in the order they were saved.
            Assert.Equal(invoices.Select(i => i.Id), NotPostedOf(company));
            // Their lines, by invoice: the net total, its tax, and the unit.
            (int, string, decimal, decimal, string)[] LinesOf(Company c) => SlQvNotPostedInvoiceItemCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = -1 },
                SlQvNotPostedInvoiceItemCollection.Filter.ByCompanyCode, c.Code)?.Select(l => (l.InvoiceId, l.Name, l.Total, l.VatTotal, l.UnitOfMeasure)).ToArray();
            // Paper 10×4 gives 40 with 8 tax, and Ink 2×15 gives 30 with 6 tax.
            Assert.Equal(new[] { (invoices[0].Id, "Paper", 40m, 8m, "ea"), (invoices[1].Id, "Ink", 30m, 6m, "ea") }, LinesOf(company));

            // Posts both invoices of the company at once by their Guids.
            Assert.True(SlQvNotPostedInvoiceCollection.Post(invoices.Select(i => i.Guid).ToList(), company.Guid, NotPosted.PostAction.Post, isAPI: false));
            Assert.Empty(NotPostedOf(company));
            // Skip(1) passes over the approval's "OK" comment and leaves the comment the posting
            // added.
            Assert.Equal(new[] { ("Comment_Posted_Message", SlInvoice.StatusPosted.Posted) },
                Stored(invoices[1].Id).GetStatusComments(reload: true).Skip(1).Select(c => (c.Comment, c.PostingStatus)));
            // Unposting the ink invoice puts it and its line back on the not-posted lists.
            Assert.True(SlQvNotPostedInvoiceCollection.Post(new[] { invoices[1].Guid }.ToList(), company.Guid, NotPosted.PostAction.Unpost, isAPI: false));
            Assert.Equal(new[] { invoices[1].Id }, NotPostedOf(company));
            Assert.Equal(new[] { (invoices[1].Id, "Ink", 30m, 6m, "ea") }, LinesOf(company));
            // The Excel export's list with no posted status: the posted invoice and the unposted one.
            Assert.Equal(invoices.Select(i => i.Number).OrderBy(n => n), SlQvInvoiceXeroExportToExcelCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = -1 },
                approver.Id, null, null, null, null, null, null, null, null, null, null, company.Code, null).Select(l => l.InvoiceNumber));
            // Posting again what is posted changes nothing.
            Assert.False(SlQvNotPostedInvoiceCollection.Post(new[] { invoices[0].Guid }.ToList(), company.Guid, NotPosted.PostAction.Post, isAPI: false));
        }

        /// <summary>
        /// Checks that the status-comment export returns the page the descriptor describes: page 1,
        /// one row per page, newest comment first.
        /// </summary>
        [Fact]
        public void TheFirstPageOfInvoiceStatusCommentsExportsWithTheNewestComment()
        {
            var approver = Buyers.NewUser((Operation.Approve, ObjectType.InvoiceInstance), (Operation.View, ObjectType.InvoiceInstance));
            Buyers.SignIn(ClerkRights);
            var invoice = Invoice(NewCompany(), ItemTests.NewSupplier(), ("Stapler", 1m, 12m));
            Assert.True(invoice.Save(out var messages));
            Buyers.SignIn(approver);
            var comment = Buyers.Unique("Checked");
            Assert.True(Stored(invoice.Id).Approve(null, comment, out messages));

            // The export of the page the grid shows: page 1, newest first, one row a page.
            var descriptor = new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = 1, OrderBy = "Id",
                OrderDirection = VelneNix.Shared.BusinessLayer.DAL.Base.DbObject.OrderByDirection.Descending };
            var table = SlInvoiceStatusCommentCollection.GetAsDataTable(descriptor);
            Assert.NotNull(table);
            Assert.Equal(new[] { (invoice.Id.ToString(), comment) }, table.Rows.Cast<System.Data.DataRow>().Select(r => (r["InvoiceId"].ToString(), (string)r["Comment"])));
            // The call fills in RowCount on the descriptor and leaves the page number unchanged.
            Assert.Equal(1, descriptor.PageNumber);
            Assert.True(descriptor.RowCount >= 1);
        }

        /// <summary>
        /// An order of the orders' world for 2 × 100, approved by Ann: an order to invoice.
        /// </summary>
        private static SlPurchaseRequestOrder ApprovedOrder(Orders.Purchasing world)
        {
            // The buyer saves an order for 2 × 100, records the next approval step as forwarded to
            // the world's approver, and forwards it. That approver then loads the order and
            // approves it, and a fresh load is returned.
            SlPurchaseRequestOrder order;
            using (Orders.Purchasing.As(world.Buyer))
            {
                order = world.Order((2m, 100m));
                Assert.True(order.Save(out _));
                var step = order.GetNextApprovalRuleStep(null);
                order.CurrentApprovalRuleStep = step;
                order.AddForwardForApproval(new SlPurchaseOrderApproval { PurchaseOrderId = order.Id, ApprovalRuleStepId = step.Id, UserId = world.Ann.Id,
                    UserEmail = world.Ann.Email, UserFullName = world.Ann.FullName, Status = SlPurchaseOrderApproval.ApprovalStatus.Forwarded, ApprovalType = step.StepType });
                Assert.Equal(SlPurchaseRequestOrder.ForwardValidationResult.Success, order.Forward(out _, "Please approve", step.StepType));
            }
            using (Orders.Purchasing.As(world.Ann))
                Assert.Equal(SlPurchaseRequestOrder.ApproveValidationResult.Success, new SlPurchaseRequestOrder(order.Id) is var forwarded && forwarded.Load() ? forwarded.Approve(out _, Guid.NewGuid()) : default);
            var approved = new SlPurchaseRequestOrder(order.Id);
            Assert.True(approved.Load());
            return approved;
        }

        /// <summary>
        /// Invoices the order's single line. Giving orderNumber makes the line name that number
        /// while leaving both order Ids null, which is how a line naming a missing order is built.
        /// Total is quantity × price.
        /// </summary>
        private static SlInvoiceWithPO InvoiceOf(Orders.Purchasing world, SlPurchaseRequestOrder order, decimal quantity, decimal price, string orderNumber = null)
        {
            var invoice = new SlInvoiceWithPO { Number = Buyers.Unique("INV"), SupplierId = world.Supplier.Id, CompanyId = world.Company.Id, CurrencyId = world.Currency.Id,
                Date = DateTime.UtcNow.Date, Total = quantity * price };
            var line = order.GetOrderItems(true).Single();
            invoice.AddItem(new SlInvoiceItemWithPO { Description = line.Description, Quantity = quantity, Price = price, PurchaseOrderNumber = orderNumber ?? order.OrderNumber,
                PurchaseRequestOrderId = orderNumber == null ? order.Id : (int?)null, PurchaseRequestOrderItemId = orderNumber == null ? line.Id : (int?)null });
            return invoice;
        }

        [Fact]
        public void InvoiceAgainstAnOrderIsSavedWithinTheCompanysToleranceAndRefusedBeyondIt()
        {
            var world = new Orders.Purchasing();
            // An absolute tolerance of 10 on an order worth 200 allows invoicing up to 210.
            world.Company.InvoiceTolerance = 10m;
            using (Orders.Purchasing.As(world.Admin))
                Assert.True(world.Company.Update());
            var order = ApprovedOrder(world);
            Buyers.Use();
            Buyers.SignIn(ClerkRights);

            // 208 against an order of 200: 8 over, within the tolerance of 10.
            var invoice = InvoiceOf(world, order, 2m, 104m);
            Assert.True(invoice.Save(out var messages), string.Join("\n", messages) + "\n" + Host.Log.Take());
            var stored = new SlInvoiceWithPO(invoice.Id);
            Assert.True(stored.Load());
            Assert.Equal(new[] { (order.OrderNumber, 208m) }, stored.GetItems(reload: true).Select(l => (l.PurchaseOrderNumber, l.Total)));
            Assert.Equal(208m, stored.GetGrossTotalByPONumber(order.OrderNumber));
            // The clerk is captured before the approver signs in, so the clerk's mail can be
            // checked and the clerk signed in again later.
            var clerk = (User)User.CurrentUser;
            var approver = Buyers.SignIn((Operation.Approve, ObjectType.InvoiceInstance), (Operation.View, ObjectType.InvoiceInstance));
            Assert.True(stored.Approve(null, "Matches the order", out messages));
            Assert.True(Buyers.Mailed(clerk.Email, "InvoiceAuthorisation_Message_Subject"));
            // The export's line shows the invoice's price of 104 and, as its order item's, the order's 100.
            var exported = SlQvInvoiceExportWithItemCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = -1 },
                SlQvInvoiceExportWithItemCollection.Filter.ByAuthorizedAndSearchParameters, approver.Id, invoice.Number, null, null, null, null,
                SlInvoiceWithoutPO.StatusApproval.Approved, null, null, null, null, world.Company.Name, null, null).Single();
            // The invoice price is the invoiced 104, and the order item price is the order's 100,
            // formatted as text.
            Assert.Equal((104m, "100.00"), (exported.ItemPrice, exported.OrderItemPriceToString));
            Assert.True(stored.MarkAsPosted(out messages));
            Buyers.SignIn(clerk);

            // 5 more makes 13 over: refused, and nothing of it stays.
            var beyond = InvoiceOf(world, order, 1m, 5m);
            Assert.False(beyond.Save(out messages));
            Assert.Equal(new[] { "OrderSave_OverinvoicedItem_Message", "Invoice_SaveError_Message" }, messages);
            // A failed save must leave no invoice: either it got no Id, or loading that Id fails.
            Assert.Equal(0, beyond.Id == 0 ? 0 : (new SlInvoiceWithPO(beyond.Id).Load() ? 1 : 0));

            // A tolerance of 5 % alone: 210 passes, 211 more than 5 % over does not.
            (world.Company.InvoiceTolerance, world.Company.InvoiceTolerancePercent) = (0m, 0.05m);
            using (Orders.Purchasing.As(world.Admin))
                Assert.True(world.Company.Update());
            Buyers.Use();
            Assert.False(InvoiceOf(world, order, 1m, 3m).Save(out messages));
            Assert.True(InvoiceOf(world, order, 1m, 2m).Save(out messages));

            // A line naming an order that does not exist.
            Assert.False(InvoiceOf(world, order, 1m, 1m, orderNumber: "PO-NONE").Save(out messages));
            // The missing order is reported before the general save error.
            Assert.Equal(new[] { "InvoiceSave_OrderDoesNotExistForItem_Message", "Invoice_SaveError_Message" }, messages);
        }
    }
}
