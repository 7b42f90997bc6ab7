/*
 * Checks the server side of the desktop accounting integration. Invoice exports are filled through
 * reflection, turned into XML with ToXml and read back with XmlSerializer into QBDData, the form
 * the desktop side parses. The settings-file switch, the filter matching in IsSupported, and the
 * error results of the manager's Export and MarkAsPosted are checked directly. Tests that change
 * process-wide formatting or the settings file keep the old value and restore it in finally,
 * because other tests share them.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Serialization;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Integration.Api;
using VelneNix.Integration.QBD;
using VelneNix.Integration.QBD.BusinessLayer.QueryObjects;
using VelneNix.Integration.QBD.Configuration;
using VelneNix.Integration.QBD.Data;
using VelneNix.Integration.QBD.Exporters;
using VelneNix.Integration.QBD.Managers;
using VelneNix.Integration.QBD.Objects;
using VelneNix.Integration.QBD.ServiceLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Helpers;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Tests.Shared;
using Xunit;

namespace VelneNix.Tests.Integration
{
    /// <summary>
    /// The server side of the QuickBooks Desktop integration (005 on 007/008): the export the PC web
    /// service answers the desktop program with, and the settings that switch the integration on.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class QuickBooksDesktopIntegrationTests
    {
        /// <summary>
        /// Runs the shared settings setup once, before any test of the class uses the settings.
        /// </summary>
        static QuickBooksDesktopIntegrationTests()
        {
            SharedSettings.Use();
        }

        [Fact]
        public void ExportXmlReadsBackAsTheDesktopConnectorParsesIt()
        {
            // Formatting is process-wide, so the old value is kept and restored in finally; the
            // two-decimal format decides how amounts are rounded in the XML.
            var formatting = ShClientApplicationSettings.Instance.FormatingSettings;
            ShClientApplicationSettings.Instance.FormatingSettings = new ShFormattingSettings { DecimalFormat = "0.00" };
            var export = new QBDInvoices();
            // The invoice rows are assigned through reflection, wrapped in their service-layer
            // types, instead of being loaded.
            typeof(QBDInvoices).GetProperty(nameof(QBDInvoices.Invoices)).SetValue(export, new[]
            {
                new SlQvQBDInvoice(new QvQBDInvoice { InvoiceId = 3, SupplierName = "Acme Timber", InvoiceDate = new DateTime(2024, 3, 5, 14, 30, 0), InvoiceNumber = "INV-3", Terms = "Net 30", DepartmentName = "Construction" }),
                new SlQvQBDInvoice(new QvQBDInvoice { InvoiceId = 7, SupplierName = "Nobody Ltd", InvoiceDate = new DateTime(2024, 12, 1), InvoiceNumber = "INV-7" })
            });
            // Items are given with invoice 7 first, and the assertions show they are written in
            // the order given while the invoices stay 3 then 7.
            typeof(QBDInvoices).GetProperty(nameof(QBDInvoices.InvoiceItems)).SetValue(export, new[]
            {
                new SlQvQBDInvoiceItem(new QvQBDInvoiceItem { InvoiceId = 7, ItemName = "Cable", GeneralLedgerCode = "Materials", Total = 4m }),
                new SlQvQBDInvoiceItem(new QvQBDInvoiceItem { InvoiceId = 3, ItemName = "Timber", GeneralLedgerCode = "Materials", Total = 10.5m, VatTotal = 2.105m, PoNumber = "PO7", CostCodeName = "Groundworks" })
            });

            QBDData data;
            try
            {
                // ToXml output is fed straight into the deserializer; the formatting is put back
                // even if either step throws.
                using (var reader = new StringReader(export.ToXml()))
                    data = (QBDData)new XmlSerializer(typeof(QBDData)).Deserialize(reader);
            }
            finally
            {
                ShClientApplicationSettings.Instance.FormatingSettings = formatting;
            }

            Assert.Equal(new[] { 3, 7 }, data.Invoices.ConvertAll(i => i.InvoiceId));
            var first = data.Invoices[0];
            Assert.Equal(("Acme Timber", "INV-3", "Net 30", "Construction"), (first.SupplierName, first.InvoiceNumber, first.Terms, first.DepartmentName));
            // The day comes first in the fixed format, on a 12-hour clock without a marker.
            Assert.Equal(new DateTime(2024, 3, 5, 2, 30, 0), first.InvoiceDate);
            Assert.Equal(new DateTime(2024, 12, 1), data.Invoices[1].InvoiceDate);

            // Amounts leave rounded to the configured decimal format.
            var timber = data.InvoiceItems[1];
            // With the format "0.00", VatTotal 2.105 is written as 2.11 and reads back as 2.11,
            // while Total 10.5 reads back unchanged.
            Assert.Equal((3, "Timber", "Materials", 10.5m, 2.11m, "PO7", "Groundworks"),
                (timber.InvoiceId, timber.ItemName, timber.GeneralLedgerCode, timber.Total, timber.VatTotal, timber.PoNumber, timber.CostCodeName));
            Assert.Equal(7, data.InvoiceItems[0].InvoiceId);
        }

        [Fact]
        public void ExportWithNothingLoadedIsAnEmptyRoot()
        {
            // An export with nothing assigned still yields a root that deserializes to empty lists
            // rather than nulls.
            using (var reader = new StringReader(new QBDInvoices().ToXml()))
            {
                var data = (QBDData)new XmlSerializer(typeof(QBDData)).Deserialize(reader);
                Assert.Empty(data.Invoices);
                Assert.Empty(data.InvoiceItems);
            }
        }

        [Fact]
        public void IntegrationIsEnabledOnlyByItsEncryptedSettingsFile()
        {
            // The file's bytes are kept so the finally block can write back exactly what was
            // there.
            var path = SettingsHelper.CreateFullPath(new QuickBooksDesktopSettings().FileName, false);
            var integration = new QuickBooksDesktopIntegration(null, null);
            var shipped = File.ReadAllBytes(path);
            try
            {
                File.Delete(path);
                // Reset is called after every change to the file, so IsEnabled reflects the file's
                // current state; with the file deleted it is false.
                QuickBooksDesktopSettings.Reset();
                Assert.False(integration.IsEnabled);

                Assert.True(new QuickBooksDesktopSettings { IsEnabled = true }.Save());
                // The saved file does not contain the property name as readable text, yet after a
                // reset the integration reads it as enabled.
                Assert.DoesNotContain("IsEnabled", File.ReadAllText(path));
                QuickBooksDesktopSettings.Reset();
                Assert.True(integration.IsEnabled);
            }
            finally
            {
                File.WriteAllBytes(path, shipped);
                QuickBooksDesktopSettings.Reset();
            }
        }

        /// <summary>
        /// A minimal filter whose defaults, valid and the invoice entity, pass; each failing case
        /// below changes one property.
        /// </summary>
        private class Filter : IIntegrationFilter
        {
            public bool IsValid { get; set; } = true;
            public string Entity { get; set; } = Entities.INVOICE;
            public string Method { get; set; }
            public Type[] Args { get; set; }
        }

        [Fact]
        public void IsSupportedAnswersForTheInvoiceManagersOwnMethodsOnly()
        {
            var integration = new QuickBooksDesktopIntegration(null, new QuickBooksDesktopInvoiceManager());
            // Accepted only when the method name and argument types match a method of the invoice
            // manager: MarkAsPosted(string) and Export(string, NameValueCollection).
            Assert.True(integration.IsSupported(new Filter { Method = "MarkAsPosted", Args = new[] { typeof(string) } }));
            Assert.True(integration.IsSupported(new Filter { Method = "Export", Args = new[] { typeof(string), typeof(NameValueCollection) } }));
            // The same name with an int argument fails, and so do an invalid filter and another
            // entity.
            Assert.False(integration.IsSupported(new Filter { Method = "MarkAsPosted", Args = new[] { typeof(int) } }));
            Assert.False(integration.IsSupported(new Filter { Method = "MarkAsPosted", Args = new[] { typeof(string) }, IsValid = false }));
            Assert.False(integration.IsSupported(new Filter { Method = "MarkAsPosted", Args = new[] { typeof(string) }, Entity = "Shipment" }));
        }

        [Fact]
        public async Task ExportAnswersOnlyInTheFormatsItHasExportersFor()
        {
            var manager = new QuickBooksDesktopInvoiceManager();
            // A format without an exporter comes back as a failed result whose message names the
            // integration, the entity and the format.
            var pdf = await manager.Export("pdf", new NameValueCollection());
            Assert.False(pdf.Success);
            Assert.Equal("Integration with QuickBooksDesktop does not support export of Invoice to pdf format.", pdf.Message);

            // The CSV exporter writes invoices already loaded; asked by criteria it refuses.
            Assert.False((await manager.Export("csv")).Success);
            // Given an empty array of loaded rows, ToFile succeeds and writes only the header
            // line, which ends in CR LF.
            var csv = new QuickBooksDesktopInvoiceExporterCsv().ToFile(new SlQvInvoiceExportWithItem[0]);
            Assert.True(csv.Success);
            Assert.Equal("InvoiceNumber,SupplierName,Date,Terms,Department,OrderNumber,ItemDescription,GeneralLedgerCode,JobCostCode,ItemTotal,Tax\r\n", csv.Result);
        }

        [Fact]
        public async Task MarkAsPostedWithoutIdsFails()
        {
            // An empty id string is answered with a failed result and a message, not an exception.
            var result = await new QuickBooksDesktopInvoiceManager().MarkAsPosted("");
            Assert.Equal((false, "InvoiceId is empty."), (result.Success, result.Message));
        }
    }
}
