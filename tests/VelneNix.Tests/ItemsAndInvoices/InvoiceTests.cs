using System;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.QueryObjectsCollections;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Tests.Shared;
using Xunit;
using Mail = VelneNix.Tests.FleetAndShipments.Mail;
using Operation = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionOperation;
using ObjectType = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionObjectType;
using NotPosted = VelneNix.Enterprise.BusinessLayer.QueryObjectsCollections.QvNotPostedInvoiceCollection;

namespace VelneNix.Tests.ItemsAndInvoices
{
    /// <summary>
    /// E7: invoices with and without orders through SlInvoiceWithoutPO and SlInvoiceWithPO, on the
    /// database: saved with their lines and the document they were keyed from, forwarded, approved
    /// or rejected, listed as not posted, posted and deleted.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class InvoiceTests
    {
        public InvoiceTests() => Buyers.Use();

        internal static readonly (Operation, ObjectType)[] ClerkRights =
            { (Operation.Add, ObjectType.InvoiceInstance), (Operation.View, ObjectType.InvoiceInstance), (Operation.Add, ObjectType.Supplier) };

        internal static Company NewCompany(decimal tolerance = 0m, decimal tolerancePercent = 0m)
        {
            var currency = new Currency { Name = Buyers.Unique("Pound"), Symbol = "£", Code = 826, ThreeLetterCode = "GBP", Rate = 1m, IsActive = true };
            Assert.True(currency.Save());
            var company = new Company { Name = Buyers.Unique("Company"), Code = Buyers.Unique("C"), BaseCurrencyId = currency.Id, IsActive = true,
                InvoiceTolerance = tolerance, InvoiceTolerancePercent = tolerancePercent };
            Assert.True(company.Save());
            return company;
        }

        private static SlInvoiceWithoutPO Invoice(Company company, SlSupplier supplier, params (string Description, decimal Quantity, decimal Price)[] lines)
        {
            var invoice = new SlInvoiceWithoutPO { Number = Buyers.Unique("INV"), SupplierId = supplier.Id, CompanyId = company.Id, CurrencyId = company.BaseCurrencyId,
                Date = DateTime.UtcNow.Date, NonPOInvoice = true };
            invoice.AddItems(lines.Select(l => new SlInvoiceItemWithoutPO { Description = l.Description, Quantity = l.Quantity, Price = l.Price, TaxRate = 20m }));
            invoice.Total = lines.Sum(l => l.Quantity * l.Price);
            invoice.Tax = invoice.Total / 5;
            return invoice;
        }

        private static SlInvoiceWithoutPO Stored(int id)
        {
            var invoice = new SlInvoiceWithoutPO(id);
            Assert.True(invoice.Load());
            return invoice;
        }

        private static int[] NotPostedOf(Company company) =>
            SlQvNotPostedInvoiceCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = -1 }, SlQvNotPostedInvoiceCollection.Filter.ByCompanyCode, company.Code)
                ?.Select(i => i.InvoiceId).ToArray() ?? new int[0];

        [Fact]
        public void InvoiceWithoutOrderIsKeyedFromItsDocumentForwardedApprovedPostedAndDeleted()
        {
            var approver = Buyers.NewUser((Operation.View, ObjectType.InvoiceInstance));
            var clerk = Buyers.SignIn(ClerkRights);
            var company = NewCompany();
            var supplier = ItemTests.NewSupplier();
            var document = new InvoiceDocument { EmailSubject = "Your invoice", FromEmailAddress = "accounts@supplier.example.com", EmailDateTime = DateTime.UtcNow };
            Assert.True(document.Save());

            var invoice = Invoice(company, supplier, ("Cable", 2m, 20m), ("Plug", 5m, 5m));
            Assert.True(invoice.Save(out var messages, Guid.Empty, document.Id), string.Join("\n", Buyers.Log.Errors.Concat(messages)));

            var stored = Stored(invoice.Id);
            Assert.Equal((SlInvoiceWithoutPO.StatusApproval.WaitingForApproval, SlInvoiceWithoutPO.StatusPosted.NotPosted, 78m, supplier.Name),
                (stored.ApprovalStatus, stored.PostedStatus, stored.GrossTotal, stored.SupplierName));
            Assert.Equal(new[] { (1, "Cable", 40m, 8m, "ea"), (2, "Plug", 25m, 5m, "ea") },
                stored.GetItems(reload: true).Select(l => (l.Position, l.Description, l.Total, l.TaxAmount, l.UnitOfMeasure)));
            var keyedFrom = new InvoiceDocument(InvoiceDocument.Filter.ByInvoice, invoice.Id);
            Assert.True(keyedFrom.Load());
            Assert.Equal(document.Id, keyedFrom.Id);

            Assert.True(stored.ForwardForApproval(approver.Id, out messages));
            Assert.Contains("Subject: InvoiceApproval_Message_Subject", Mail.WaitFor(approver.Email));

            Buyers.SignIn(approver);
            var forwarded = Stored(invoice.Id);
            Assert.Equal(approver.FullName, forwarded.ForwardedToFullName);
            Assert.True(forwarded.Approve(null, "Checked against the delivery", out messages));
            Assert.Contains("Subject: InvoiceAuthorisation_Message_Subject", Mail.WaitFor(clerk.Email));
            var approved = Stored(invoice.Id);
            Assert.Equal((SlInvoiceWithoutPO.StatusApproval.Approved, approver.FullName), (approved.ApprovalStatus, approved.AuthorizedByFullName));
            Assert.Equal(new[] { "Checked against the delivery" }, approved.GetStatusComments(reload: true).Select(c => c.Comment));

            Buyers.SignIn(clerk);
            Assert.Equal(new[] { invoice.Id }, NotPostedOf(company));
            Assert.True(approved.MarkAsPosted(out messages));
            Assert.Empty(NotPostedOf(company));
            var posted = Stored(invoice.Id);
            Assert.Equal((SlInvoiceWithoutPO.StatusPosted.Posted, clerk.FullName), (posted.PostedStatus, posted.PostedByFullName));

            Assert.True(posted.Delete(out messages));
            Assert.True(Stored(invoice.Id).IsDeleted);
        }
    }
}
