/*
 * Drives the importer's QuickBooks jobs end to end. InvoiceManager.ImportInvoices fetches invoices
 * from a local HTTP service, adds bills to a temporary copy of the sample company file, then
 * reports the imported ids back. The constructor copies the company file, names it through
 * QBXMLRP2_COMPANY_FILE, picks a free loopback port and starts Serve on a background thread. Tests
 * change the reply fields before calling Import, then inspect the company XML and the recorded
 * requests. Dispose closes the listener, which ends Serve, and deletes the copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using VelneNix.Integration.QBD.Data;
using VelneNix.Integration.QBD.Objects;
using VelneNix.Integration.QBDLib.Managers;
using Xunit;

namespace VelneNix.Tests.Desktop
{
    /// <summary>
    /// The program's QuickBooks jobs through QBDLib, against the request-processor stand-in on a copy of
    /// its sample company file, and a PC web service served here on localhost.
    /// </summary>
    [Collection("QuickBooksCompanyFile")]
    public class QuickBooksDesktopTests : IDisposable
    {
        /// <summary>
        /// Two invoices. The first has a known vendor, terms, a department, and a line with a PO
        /// number and a cost code. The second's vendor is unknown to the company, so its bill is
        /// refused. Dates are day first: 05/03/2024 becomes the bill date 2024-03-05.
        /// </summary>
        private const string Invoices = @"<DsInvoices>
  <Invoices><InvoiceId>1</InvoiceId><SupplierName>Acme Timber</SupplierName><InvoiceDateFixedFormat>05/03/2024 02:30:00</InvoiceDateFixedFormat><InvoiceNumber>INV-1</InvoiceNumber><Terms>Net 30</Terms><DepartmentName>Construction</DepartmentName></Invoices>
  <Invoices><InvoiceId>2</InvoiceId><SupplierName>Nobody Ltd</SupplierName><InvoiceDateFixedFormat>06/03/2024 10:00:00</InvoiceDateFixedFormat><InvoiceNumber>INV-2</InvoiceNumber></Invoices>
  <InvoiceItems><InvoiceId>1</InvoiceId><ItemName>Timber</ItemName><GeneralLedgerCode>Materials</GeneralLedgerCode><VatTotal>2.10</VatTotal><Total>10.50</Total><PoNumber>PO7</PoNumber><CostCodeName>Groundworks</CostCodeName></InvoiceItems>
  <InvoiceItems><InvoiceId>2</InvoiceId><ItemName>Cable</ItemName><GeneralLedgerCode>Materials</GeneralLedgerCode><Total>4</Total></InvoiceItems>
</DsInvoices>";

        /// <summary>
        /// A fresh copy for each test, because xUnit makes a new instance per test, so bills added
        /// by one test are gone for the next.
        /// </summary>
        private readonly string companyFile = Path.Combine(Path.GetTempPath(), "velnenix-company-" + Guid.NewGuid().ToString("N") + ".xml");
        /// <summary>
        /// Filled on Serve's thread under a lock and read by the test afterwards.
        /// </summary>
        private readonly List<string> requests = new List<string>();
        private readonly HttpListener listener = new HttpListener();
        private readonly string baseUrl;
        /// <summary>
        /// Settings for each test that Serve reads on every request; a test sets them before
        /// calling Import to simulate failures or other exports.
        /// </summary>
        private string loadReply = Invoices;
        private int loadStatus = 200;
        private string postedReply = "{\"Success\":true,\"Message\":null,\"Status\":\"OK\"}";

        public QuickBooksDesktopTests()
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QuickBooksCompany.xml"), companyFile);
            // QBDLib finds the company file through this variable, as
            // CompanyNameComesFromTheOpenCompanyFile shows by pointing it at a missing file.
            Environment.SetEnvironmentVariable("QBXMLRP2_COMPANY_FILE", companyFile);

            // Binding to port 0 lets the OS assign a free port; it is read back and released so
            // that HttpListener can take it under baseUrl.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            baseUrl = $"http://localhost:{((IPEndPoint)port.LocalEndpoint).Port}/";
            port.Stop();
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            // A background thread, so a blocked GetContext cannot keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            // Closing makes the blocked GetContext in Serve throw, and Serve then returns.
            listener.Close();
            Environment.SetEnvironmentVariable("QBXMLRP2_COMPANY_FILE", null);
            File.Delete(companyFile);
        }

        /// <summary>The PC web service as Connector expects it: /load answers the invoices XML, /posted JSON.</summary>
        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); } catch { return; }
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                // Each request is recorded as its path and query, a space, then its form body,
                // which is the shape the tests compare against.
                lock (requests) requests.Add(context.Request.Url.PathAndQuery + " " + body);
                bool load = context.Request.Url.AbsolutePath == "/load";
                // Only /load answers with the configurable status; /posted always gets 200 and the
                // JSON in postedReply, whose Success and Message decide the outcome.
                context.Response.StatusCode = load ? loadStatus : 200;
                // Encoded as UTF-8 bytes, so non-ASCII text in loadReply reaches the importer
                // intact.
                byte[] reply = Encoding.UTF8.GetBytes(load ? loadReply : postedReply);
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }

        private (string error, List<ImportInvoiceStatus> statuses) Import(bool poPrefix, int? importClassAs, int? importCustomerJobAs)
        {
            string error = null;
            var statuses = new List<ImportInvoiceStatus>();
            // The company code contains a space and the password contains '&', which makes the
            // request encoding visible: they reach the service as companycode=AC+ME and
            // Password=p%26ss.
            InvoiceManager.ImportInvoices(ref error, "AC ME", "buyer", "p&ss", baseUrl + "load", baseUrl + "posted", poPrefix, importClassAs, importCustomerJobAs, ref statuses);
            return (error, statuses);
        }

        /// <summary>
        /// Reloaded on each access, so the asserts see what the importer wrote to disk.
        /// </summary>
        private XElement Company => XDocument.Load(companyFile).Root;

        private List<XElement> Bills => Company.Elements("Bill").ToList();

        [Fact]
        public void ImportAddsBillsPostsImportedIdsAndGivesOneStatusPerInvoice()
        {
            // With poPrefix true the item becomes "PO7 Timber". Choice 1 puts the line's cost code
            // in ClassRef, and choice 2 puts the invoice's department in CustomerRef, as the
            // asserts below show.
            var (error, statuses) = Import(true, 1, 2);

            Assert.Null(error);
            Assert.Equal(new[] { "INV-1:True", "INV-2:False" }, statuses.Select(s => $"{s.InvoiceNumber}:{s.SuccessStatus}"));
            // There is one status per invoice even when one fails, and the failed one names the
            // unknown vendor.
            Assert.Contains("Vendor \"Nobody Ltd\"", statuses[1].ErrorMessage);

            XElement bill = Assert.Single(Bills);
            Assert.Equal(("Acme Timber", "2024-03-05", "INV-1", "Net 30"),
                ((string)bill.Element("VendorRef"), (string)bill.Element("TxnDate"), (string)bill.Element("RefNumber"), (string)bill.Element("TermsRef")));
            XElement line = bill.Element("ItemLineAdd");
            Assert.Equal(("PO7 Timber", "10.50", "Groundworks", "Construction"),
                ((string)line.Element("ItemRef"), (string)line.Element("Amount"), (string)line.Element("ClassRef"), (string)line.Element("CustomerRef")));
            // The prefixed item did not exist, so the import created it as a non-inventory item on
            // the line's ledger account.
            Assert.Contains(Company.Elements("ItemNonInventory"), i => (string)i.Attribute("FullName") == "PO7 Timber" && (string)i.Attribute("Account") == "Materials");

            // The load request carries the company code in the query and the credentials in the
            // body; only invoice 1, the one imported, is reported as posted.
            Assert.Equal(new[] { "/load?companycode=AC+ME UserName=buyer&Password=p%26ss", "/posted UserName=buyer&Password=p%26ss&OrderIDString=1" }, requests);
        }

        [Fact]
        public void WithoutChoicesTheLineHasItsOwnItemAndNoClassOrCustomer()
        {
            // Both invoices now use a vendor and an item the company already has, so both import
            // and no new item is created.
            loadReply = Invoices.Replace("Nobody Ltd", "Northern Electrics").Replace("<ItemName>Cable", "<ItemName>Timber");
            int items = Company.Elements("ItemNonInventory").Count();

            // Without the prefix the plain item name is used, and choice 0 for class and null for
            // customer leave both references off the line.
            var (error, statuses) = Import(false, 0, null);

            Assert.Null(error);
            Assert.All(statuses, s => Assert.True(s.SuccessStatus, s.ErrorMessage));
            Assert.All(Bills.Select(b => b.Element("ItemLineAdd")), l => Assert.Equal("Timber", (string)l.Element("ItemRef")));
            Assert.DoesNotContain(Bills.Descendants(), e => e.Name == "ClassRef" || e.Name == "CustomerRef");
            Assert.Equal(items, Company.Elements("ItemNonInventory").Count());
            // Both ids go back in one posted call, comma separated.
            Assert.EndsWith("OrderIDString=1,2", requests.Last());
        }

        [Fact]
        public void NonAsciiTextOfTheServiceReachesTheBill()
        {
            loadReply = Invoices.Replace("<ItemName>Timber", "<ItemName>Größe 2 Timber");

            var (error, _) = Import(true, null, null);

            Assert.Null(error);
            Assert.Equal("PO7 Größe 2 Timber", (string)Assert.Single(Bills).Element("ItemLineAdd").Element("ItemRef"));
        }

        [Fact]
        public void FailingServiceOrEmptyExportImportsNothing()
        {
            loadStatus = 500;
            // A 500 from /load gives a non-empty error text and no statuses.
            var (error, statuses) = Import(false, null, null);
            Assert.False(string.IsNullOrWhiteSpace(error));
            Assert.Empty(statuses);

            loadStatus = 200;
            loadReply = "<DsInvoices />";
            (error, statuses) = Import(false, null, null);
            // An empty export is not an error: it produces no statuses and no bills.
            Assert.Null(error);
            Assert.Empty(statuses);

            Assert.Empty(Bills);
            // Only two requests, both to /load: nothing was imported, so /posted was never called.
            Assert.Equal(2, requests.Count);
        }

        [Fact]
        public void RefusedMarkAsPostedIsReportedAfterTheBillsAreAdded()
        {
            // /posted answers with Success false, and its Message must end up in the error.
            postedReply = "{\"Success\":false,\"Message\":\"Invoices are locked\",\"Status\":\"Error\"}";

            var (error, statuses) = Import(false, null, null);

            Assert.Contains("Invoices are locked", error);
            // The bill for invoice 1 stays in the company file even though marking it as posted
            // was refused.
            Assert.Single(Bills);
        }

        [Fact]
        public void MenuItemIsAddedToTheVendorsMenuAndRemoved()
        {
            var errors = new List<string>();
            const string exe = "/opt/velnenix/VelneNix.Integration.QBD.App.exe";

            // Adds a Vendors menu entry whose event tag is the program's path; a second add with
            // the same path returns false.
            Assert.True(InvoiceManager.AddMenuItemToQBD(ref errors, exe));
            XElement subscription = Assert.Single(Company.Elements("UIExtensionSubscription"));
            Assert.Equal("Vendors", (string)subscription.Element("MenuExtensionSubscription").Element("AddToMenu"));
            Assert.Equal(exe, (string)subscription.Descendants("EventTag").Single());
            Assert.False(InvoiceManager.AddMenuItemToQBD(ref errors, exe));

            // Removal works by the same path, and removing again returns false; each of the two
            // false calls adds one error.
            Assert.True(InvoiceManager.RemoveMenuItemFromQBD(ref errors, exe));
            Assert.Empty(Company.Elements("UIExtensionSubscription"));
            Assert.False(InvoiceManager.RemoveMenuItemFromQBD(ref errors, exe));
            Assert.Equal(2, errors.Count);
        }

        [Fact]
        public void CompanyNameComesFromTheOpenCompanyFile()
        {
            var errors = new List<string>();
            Assert.Equal("Sample Builders Ltd", CompanyManager.GetCompanyName(ref errors));

            // Pointing the variable at a missing file makes the lookup return null, with one error
            // that mentions the company data file.
            Environment.SetEnvironmentVariable("QBXMLRP2_COMPANY_FILE", companyFile + ".missing");
            Assert.Null(CompanyManager.GetCompanyName(ref errors));
            Assert.Contains("company data file", Assert.Single(errors));
        }

        [Fact]
        public void InvoiceDateIsReadFromTheFixedFormatTheServiceSends()
        {
            var invoice = new QBDInvoice { InvoiceDateFixedFormatString = "25/12/2023 11:05:00" };
            // Read as day/month/year with 24-hour time, so 25/12/2023 11:05:00 is 25 December 2023
            // at 11:05.
            Assert.Equal(new DateTime(2023, 12, 25, 11, 5, 0), invoice.InvoiceDate);

            invoice.InvoiceDateFixedFormatString = "2023-12-25";
            // Any other layout throws, and Assert.Throws requires exactly Exception, not a
            // subtype.
            Assert.Throws<Exception>(() => invoice.InvoiceDate);
        }
    }
}
