/*
 * Runs the program's invoice import and export against an external PC web service started as a
 * separate process for each test. The constructor stores a company with a code of its own, a user,
 * a supplier and four invoices in different states. It also copies the sample company file and
 * names the copy in an environment variable before starting the process, so the service inherits
 * it. Import calls InvoiceManager with the service's two endpoint URLs. The tests then read the
 * Bill elements back from the copy and reload posted states from the database. Dispose stops the
 * process and removes the copy, in that order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Xml.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.QueryObjectCollections;
using VelneNix.Integration.Api;
using VelneNix.Integration.QBD.Managers;
using VelneNix.Integration.QBD.Data;
using VelneNix.Integration.QBDLib.Managers;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Principals;
using VelneNix.Shared.BusinessLayer.User.Managers;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Tests.Shared;
using Xunit;

namespace VelneNix.Tests.PcService
{
    /// <summary>
    /// The program's Import Invoices (QBDLib's InvoiceManager) against the PC web service stand-in, run
    /// as its own process on this machine, on rows of a company made here with its own code, and the
    /// request-processor stand-in on a copy of its sample company file.
    /// </summary>
    [Collection("QuickBooksCompanyFile")]
    public class PcServiceTests : IDisposable
    {
        private const string Password = "secret";

        private readonly string code = "PC" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
        /// <summary>
        /// A separate temporary copy for each test instance, so bills written by one test are never
        /// seen by another.
        /// </summary>
        private readonly string companyFile = Path.Combine(Path.GetTempPath(), "velnenix-company-" + Guid.NewGuid().ToString("N") + ".xml");
        private readonly Process service;
        private readonly string baseUrl;
        private readonly string userName;
        private readonly int userId;
        /// <summary>
        /// Maps invoice number to database Id. PostedStatus and the history test use it to reload
        /// or refer to invoices.
        /// </summary>
        private readonly Dictionary<string, int> invoiceIds = new Dictionary<string, int>();

        public PcServiceTests()
        {
            SharedSettings.Use();
            // Sets the current user to the one with Id 1 before any row is saved.
            ShUser.CurrentUser = new ShUser(1);

            var company = new Company { Name = "Company " + code, Code = code, IsActive = true };
            Assert.True(company.Save());
            userName = code.ToLowerInvariant() + "@test.local";
            // The password is stored in the form EncryptPassword gives for this e-mail and
            // password. Import sends it in plain text, and WrongPasswordIsRefused relies on
            // another plain text not matching.
            var user = new User { Email = userName, Password = ProxyProvider.EncryptPassword(userName, Password), IsActive = true, PasswordDate = DateTime.UtcNow };
            Assert.True(user.Save());
            userId = user.Id;
            var supplier = new Supplier { Name = "Acme Timber", IsActive = true };
            Assert.True(supplier.Save());

            // Approved and not posted, with and without a purchase order; one waiting; one posted.
            AddInvoice("-1", company, supplier, Invoice.StatusApproval.Approved, Invoice.StatusPosted.NotPosted, "PO-1");
            AddInvoice("-2", company, supplier, Invoice.StatusApproval.Approved, Invoice.StatusPosted.NotPosted, null);
            AddInvoice("-3", company, supplier, Invoice.StatusApproval.WaitingForApproval, Invoice.StatusPosted.NotPosted, null);
            AddInvoice("-4", company, supplier, Invoice.StatusApproval.Approved, Invoice.StatusPosted.Posted, null);

            // A fresh copy for each test. The wrong-password test expects this copy to hold no
            // Bill elements before any import.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QuickBooksCompany.xml"), companyFile);
            // The variable belongs to the process and is set before Process.Start, so the child
            // process inherits it. Setting it after the start would leave the service without the
            // copy. The collection attribute keeps the test classes that share it from running at
            // the same time.
            Environment.SetEnvironmentVariable("QBXMLRP2_COMPANY_FILE", companyFile);

            // Binding to port 0 lets the system choose a free loopback port. The listener is
            // stopped straight away so that the service can bind to that port.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            baseUrl = $"http://localhost:{((IPEndPoint)port.LocalEndpoint).Port}/";
            port.Stop();
            // Starts PcService.exe under mono with the base URL as its argument, redirecting its
            // standard output so the first line can be read.
            service = Process.Start(new ProcessStartInfo("mono", "PcService.exe " + baseUrl)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // ReadLine blocks until the service writes its first line, so no test calls it before
            // it is listening. If the process exits first, ReadLine returns null and the assertion
            // fails.
            Assert.Contains("stand-in on", service.StandardOutput.ReadLine());
        }

        public void Dispose()
        {
            // The process is killed and waited for before the file is deleted, so it no longer
            // holds the copy. The variable is cleared so later code does not see a path that is
            // gone.
            service.Kill();
            service.WaitForExit();
            Environment.SetEnvironmentVariable("QBXMLRP2_COMPANY_FILE", null);
            File.Delete(companyFile);
        }

        /// <summary>
        /// Stores one invoice with one line and records its Id under its number. NonPOInvoice is
        /// true exactly when no purchase order number is given. The line's description contains a
        /// comma and quotes to exercise CSV quoting. Its quantity 2 at price 12.5 gives the 25.00
        /// item total the export test expects.
        /// </summary>
        private void AddInvoice(string suffix, Company company, Supplier supplier, Invoice.StatusApproval approval, Invoice.StatusPosted posted, string poNumber)
        {
            var invoice = new InvoiceWithPO
            {
                Number = code + suffix,
                CompanyId = company.Id,
                SupplierId = supplier.Id,
                Date = new DateTime(2024, 3, 5),
                Terms = "Net 30",
                ApprovalStatus = approval,
                PostedStatus = posted,
                NonPOInvoice = poNumber == null,
            };
            Assert.True(invoice.Save());
            var line = new InvoiceItem { InvoiceId = invoice.Id, Id = 1, Description = "Timber, \"oak\"", Quantity = 2, Price = 12.5m, TaxRate = 20, PurchaseOrderNumber = poNumber };
            Assert.True(line.Save());
            invoiceIds[invoice.Number] = invoice.Id;
        }

        /// <summary>
        /// The error starts as null and stays null on success. Statuses collects one entry for each
        /// invoice the service returned.
        /// </summary>
        private (string error, List<ImportInvoiceStatus> statuses) Import(string password)
        {
            string error = null;
            var statuses = new List<ImportInvoiceStatus>();
            InvoiceManager.ImportInvoices(ref error, code, userName, password, baseUrl + "api/QuickBooksDesktop/LoadInvoices",
                baseUrl + "api/QuickBooksDesktop/MarkInvoicesAsPosted", false, 0, 0, ref statuses);
            return (error, statuses);
        }

        /// <summary>
        /// Re-reads the company file copy on every enumeration and yields each Bill's RefNumber in
        /// document order, so it always reflects what the service has written so far.
        /// </summary>
        private IEnumerable<string> Bills => XDocument.Load(companyFile).Root.Elements("Bill").Select(b => (string)b.Element("RefNumber"));

        /// <summary>
        /// Reloads the invoice from the database, so it shows the posted state the import wrote and
        /// not a cached value.
        /// </summary>
        private Invoice.StatusPosted PostedStatus(string number)
        {
            var invoice = new InvoiceWithPO(invoiceIds[number]);
            Assert.True(invoice.Load());
            return invoice.PostedStatus;
        }

        [Fact]
        public void ImportBillsAndPostsTheApprovedUnpostedInvoicesOnce()
        {
            var (error, statuses) = Import(Password);

            Assert.Null(error);
            // Only -1 and -2 come back: -3 is still waiting for approval and -4 is already posted.
            // Both invoices, with and without a purchase order, are expected to succeed.
            Assert.Equal(new[] { code + "-1:True", code + "-2:True" }, statuses.Select(s => $"{s.InvoiceNumber}:{s.SuccessStatus}"));
            Assert.Equal(new[] { code + "-1", code + "-2" }, Bills);
            Assert.Equal(new[] { "Posted", "Posted", "NotPosted" }, new[] { "-1", "-2", "-3" }.Select(s => PostedStatus(code + s).ToString()));

            (error, statuses) = Import(Password);

            // The second import finds nothing left to send, and the file still holds just the two
            // bills, so posted invoices are not written twice.
            Assert.Null(error);
            Assert.Empty(statuses);
            Assert.Equal(2, Bills.Count());
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            var (error, statuses) = Import("wrong");

            // A wrong password yields this general message with no statuses, no bills and no
            // change to the invoices' posted state.
            Assert.Equal("Please check data on form is correct or contact VelneNix support team.", error);
            Assert.Empty(statuses);
            Assert.Empty(Bills);
            Assert.Equal(Invoice.StatusPosted.NotPosted, PostedStatus(code + "-1"));
        }

        /// <summary>
        /// Only UserId and CompanyName are set by the export test; every other criterion keeps its
        /// default.
        /// </summary>
        private class Criteria : IInvoiceCriteria
        {
            public int UserId { get; set; }
            public string InvoiceNumber { get; set; }
            public string Supplier { get; set; }
            public string PurchaseOrderNumber { get; set; }
            public DateTime? DateFrom { get; set; }
            public DateTime? DateTo { get; set; }
            public int ApprovalStatus { get; set; }
            public string Department { get; set; }
            public string ChargeTo { get; set; }
            public string GeneralLedgerCode { get; set; }
            public string TaxCode { get; set; }
            public string CompanyName { get; set; }
            public int PostedStatus { get; set; }
            public string Notes { get; set; }
        }

        [Fact]
        public async Task ExportBySearchFilterTakesTheApprovedUnpostedLinesOfTheCompany()
        {
            var manager = new QuickBooksDesktopInvoiceManager();
            object[] args = manager.CreateArgsForExport(new Criteria { UserId = userId, CompanyName = "Company " + code });

            var csv = await manager.Export("csv", manager.FilterForExport, args);
            Assert.True(csv.Success);
            // The expected text has a header and CRLF line ends. The description is wrapped in
            // quotes with its inner quotes doubled, and -2's OrderNumber is empty. Invoices -3 and
            // -4 are left out as in the import.
            Assert.Equal("InvoiceNumber,SupplierName,Date,Terms,Department,OrderNumber,ItemDescription,GeneralLedgerCode,JobCostCode,ItemTotal,Tax\r\n"
                + code + "-1,Acme Timber,05/03/2024 12:00:00,Net 30,,PO-1,\"Timber, \"\"oak\"\"\",,,25.00,0\r\n"
                + code + "-2,Acme Timber,05/03/2024 12:00:00,Net 30,,,\"Timber, \"\"oak\"\"\",,,25.00,0\r\n", csv.Result);
        }

        [Fact]
        public void ExportHistoryKeepsItsDetailsByRun()
        {
            var manager = new QuickBooksDesktopInvoiceManager();
            SlIntegrationHistory run = manager.CreateIntegration(SlIntegrationHistory.IntegrationOperation.Export, VelneNix.Enterprise.BusinessLayer.Base.EntityType.Invoice);
            Assert.NotNull(run);
            manager.CreateIntegrationDetail(run, code + "-1", invoiceIds[code + "-1"], "BILL-1", "Success");
            manager.CreateIntegrationDetail(run, code + "-2", invoiceIds[code + "-2"], null, "Error", "Vendor missing");
            // This detail belongs to a second run, so loading by run.Id must leave it out.
            manager.CreateIntegrationDetail(manager.CreateIntegration(SlIntegrationHistory.IntegrationOperation.Export, VelneNix.Enterprise.BusinessLayer.Base.EntityType.Invoice), code + "-3");

            var all = SlIntegrationHistoryDetailCollection.Load(new SlObjectCollectionDescriptor(), SlIntegrationHistoryDetailCollection.Filter.ByHistoryMaster, run.Id, null, null);
            Assert.Equal(new[] { code + "-1", code + "-2" }, all.Cast<SlIntegrationHistoryDetail>().Select(d => d.ObjectDetails));
            // With a search text of "vendor" and status "Error", only the -2 detail is expected:
            // the one logged as an error with "Vendor missing".
            var failed = SlIntegrationHistoryDetailCollection.Load(new SlObjectCollectionDescriptor(), SlIntegrationHistoryDetailCollection.Filter.ByHistoryMaster, run.Id, "vendor", "Error");
            Assert.Equal(invoiceIds[code + "-2"], Assert.Single(failed.Cast<SlIntegrationHistoryDetail>()).ObjectId);
        }
    }
}
