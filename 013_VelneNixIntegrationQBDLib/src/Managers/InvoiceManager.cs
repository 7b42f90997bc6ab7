/*
 * Connects the invoice importer to QuickBooks Desktop. The two menu methods build a UI-extension
 * subscribe or delete request, keyed by a subscriber ID derived from the executable path, and send
 * it through a connection without a session. ImportInvoices downloads invoice data through
 * Connector, then adds each invoice as a bill on one session connection. AddBill first makes sure
 * each line's item exists, then builds the lines, whose class and customer refs come from
 * ChosenName. Failures of one invoice become that invoice's status, and a failure of the whole
 * import goes into error. Invoices that succeeded are then reported back as posted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using VelneNix.Integration.QBD;
using VelneNix.Integration.QBD.Data;
using VelneNix.Integration.QBD.Helpers;
using VelneNix.Integration.QBD.Objects;

namespace VelneNix.Integration.QBDLib.Managers
{
    /// <summary>
    /// Imports the PC invoices into QuickBooks Desktop as bills, and adds or removes the importer's item
    /// in QuickBooks Desktop's Vendors menu.
    /// </summary>
    public static class InvoiceManager
    {
        private const string APP_NAME = "VelneNix Invoice Importer";
        private const string PROG_ID = "VelneNix.InvoiceImporter";
        private const string MENU = "Vendors";
        private const string MENU_TEXT = "VelneNix Invoice Importer";
        private const string COMPANY_CODE_KEY = "companycode";

        public static bool AddMenuItemToQBD(ref List<string> errors, string exePath)
        {
            // EventTag carries the executable path, and SubscriberId ties the subscription to that
            // same path.
            var request = new XElement("UIExtensionSubscriptionAddRq",
                new XElement("UIExtensionSubscriptionAdd",
                    new XElement("SubscriberID", SubscriberId(exePath)),
                    new XElement("COMCallbackInfo", new XElement("AppName", APP_NAME), new XElement("ProgID", PROG_ID)),
                    new XElement("MenuExtensionSubscription",
                        new XElement("AddToMenu", MENU),
                        new XElement("MenuItem", new XElement("MenuText", MENU_TEXT), new XElement("EventTag", exePath)))));
            return Subscription(ref errors, request);
        }

        public static bool RemoveMenuItemFromQBD(ref List<string> errors, string exePath)
        {
            // The delete finds the subscription only when exePath matches, character for
            // character, the path used to add it, since both requests derive the ID the same way.
            var request = new XElement("SubscriptionDelRq",
                new XElement("SubscriberID", SubscriberId(exePath)),
                new XElement("SubscriptionType", "UIExtension"));
            return Subscription(ref errors, request);
        }

        /// <summary>
        /// Downloads the company's invoices, adds each one as a bill from its supplier, gives one status
        /// per invoice and marks the imported ones as posted. A failure that stops the whole import goes
        /// into error.
        /// </summary>
        public static void ImportInvoices(ref string error, string companyCode, string username, string password,
            string loadInvoicesUrl, string markPostedUrl, bool addPONumberAsItemNamePrefix, int? importClassAs,
            int? importCustomerJobAs, ref List<ImportInvoiceStatus> statuses)
        {
            var connector = new Connector();
            var messages = new List<string>();

            // The service filters its export on the "companycode" key of the query string.
            string url = $"{loadInvoicesUrl}{(loadInvoicesUrl.Contains("?") ? "&" : "?")}{COMPANY_CODE_KEY}={WebUtility.UrlEncode(companyCode)}";
            QBDData data = connector.Get(username, password, url, ref messages);
            if (data == null)
            {
                // A null result with no messages still gets a readable error.
                error = messages.Count > 0 ? string.Join(Environment.NewLine, messages) : "No invoice data was loaded.";
                return;
            }

            try
            {
                // AddBill catches its own exceptions, so this catch sees failures outside it, such
                // as opening the connection or ending the session.
                using (var connection = new QuickBooksConnection(true))
                {
                    foreach (QBDInvoice invoice in data.Invoices)
                    {
                        var items = data.InvoiceItems.Where(i => i.Invoice == invoice).ToList();
                        string invoiceError = AddBill(connection, invoice, items, addPONumberAsItemNamePrefix, importClassAs, importCustomerJobAs);
                        // A null invoiceError means success; the invoice ID is kept for the posted
                        // call below.
                        statuses.Add(new ImportInvoiceStatus(invoice.InvoiceNumber, invoiceError == null, invoiceError, invoice.InvoiceId));
                    }
                }
            }
            catch (Exception ex)
            {
                error = $"Could not import invoices into QuickBooks Desktop! {ex.Message}";
                // Returning here skips the posted call, even for invoices whose bills were added
                // before the failure.
                return;
            }

            // The posted call is made only when at least one invoice succeeded, and only with
            // those invoices' IDs.
            List<int> imported = statuses.Where(s => s.SuccessStatus).Select(s => s.InvoiceId).ToList();
            if (imported.Count > 0 && !connector.Post(username, password, markPostedUrl, imported, ref messages))
            {
                // Statuses still report the bills as imported; only the posted marking failed.
                error = $"Invoices were imported into QuickBooks Desktop but could not be marked as posted! {string.Join(Environment.NewLine, messages)}";
            }
        }

        /// <summary>
        /// Adds the bill, first adding as non-inventory items (bought into the line's general ledger
        /// account) the item names QuickBooks doesn't have yet. Returns null on success, else the reason.
        /// </summary>
        private static string AddBill(QuickBooksConnection connection, QBDInvoice invoice, List<QBDInvoiceItem> items,
            bool addPONumberAsItemNamePrefix, int? importClassAs, int? importCustomerJobAs)
        {
            try
            {
                // Ref returns null for a blank name, and XElement drops null content, so a missing
                // ref is simply left out.
                var bill = new XElement("BillAdd",
                    Ref("VendorRef", invoice.SupplierName),
                    new XElement("TxnDate", invoice.InvoiceDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                    new XElement("RefNumber", invoice.InvoiceNumber),
                    string.IsNullOrWhiteSpace(invoice.Terms) ? null : Ref("TermsRef", invoice.Terms));

                foreach (QBDInvoiceItem item in items)
                {
                    string itemName = ItemName(item, addPONumberAsItemNamePrefix);
                    string itemError = EnsureItem(connection, itemName, item);
                    // The first item that can't be found or created abandons the whole bill before
                    // BillAdd is sent. Items already created for earlier lines remain in
                    // QuickBooks.
                    if (itemError != null)
                    {
                        return itemError;
                    }

                    // Each line books its total as a quantity of 1. Desc is always the plain item
                    // name, while ItemRef uses the name that may carry the PO prefix.
                    bill.Add(new XElement("ItemLineAdd",
                        Ref("ItemRef", itemName),
                        new XElement("Desc", item.ItemName),
                        new XElement("Quantity", 1),
                        new XElement("Amount", item.Total.ToString("0.00", CultureInfo.InvariantCulture)),
                        Ref("CustomerRef", ChosenName(importCustomerJobAs, item, invoice)),
                        Ref("ClassRef", ChosenName(importClassAs, item, invoice))));
                }

                XElement response = connection.Request(new XElement("BillAddRq", bill));
                return QuickBooksConnection.Succeeded(response, out string message) ? null : message;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        private static string EnsureItem(QuickBooksConnection connection, string itemName, QBDInvoiceItem item)
        {
            // Any unsuccessful query status, not only "not found", leads to an attempt to add the
            // item.
            XElement query = connection.Request(new XElement("ItemQueryRq", new XElement("FullName", itemName)));
            if (QuickBooksConnection.Succeeded(query, out _))
            {
                return null;
            }

            // The AccountRef is omitted when the line has no general ledger code.
            XElement add = connection.Request(new XElement("ItemNonInventoryAddRq",
                new XElement("ItemNonInventoryAdd",
                    new XElement("Name", itemName),
                    new XElement("SalesOrPurchase", new XElement("Desc", item.ItemName), Ref("AccountRef", item.GeneralLedgerCode)))));
            return QuickBooksConnection.Succeeded(add, out string message) ? null : message;
        }

        /// <summary>The item's name, after its PO number when that prefix is chosen and the line has one.</summary>
        private static string ItemName(QBDInvoiceItem item, bool addPONumberAsItemNamePrefix)
        {
            // With the prefix on, PO "4501" and item "Bolts" give "4501 Bolts". A blank PO number
            // leaves the name as it is.
            return addPONumberAsItemNamePrefix && !string.IsNullOrWhiteSpace(item.PoNumber) ? $"{item.PoNumber} {item.ItemName}" : item.ItemName;
        }

        /// <summary>
        /// The class or customer:job name as chosen: the line's cost code, the invoice's department, or
        /// none (Select or no choice). ImportClassAs and ImportCustomerJobAs share their values.
        /// </summary>
        private static string ChosenName(int? importAs, QBDInvoiceItem item, QBDInvoice invoice)
        {
            // A null choice is treated as 0. Any value other than CostCode or Department gives
            // null, so Ref leaves that element out.
            switch ((ConfigurationHelper.ImportClassAs)(importAs ?? 0))
            {
                case ConfigurationHelper.ImportClassAs.CostCode:
                    return item.CostCodeName;
                case ConfigurationHelper.ImportClassAs.Department:
                    return invoice.DepartmentName;
                default:
                    return null;
            }
        }

        private static XElement Ref(string name, string fullName)
        {
            return string.IsNullOrWhiteSpace(fullName) ? null : new XElement(name, new XElement("FullName", fullName));
        }

        /// <summary>One subscriber per installed program: the id is made from the executable's path.</summary>
        private static string SubscriberId(string exePath)
        {
            using (var md5 = MD5.Create())
            {
                // MD5's 16 bytes are exactly what Guid(byte[]) needs, so the same path always
                // gives the same braced, upper-case ID.
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(exePath))).ToString("B").ToUpperInvariant();
            }
        }

        private static bool Subscription(ref List<string> errors, XElement request)
        {
            try
            {
                // Subscription requests go through ProcessSubscription, which takes no session
                // ticket, so no session is begun.
                using (var connection = new QuickBooksConnection(false))
                {
                    XElement response = connection.Subscription(request);
                    if (QuickBooksConnection.Succeeded(response, out string message))
                    {
                        return true;
                    }
                    errors.Add(message);
                }
            }
            catch (Exception ex)
            {
                errors.Add(ex.Message);
            }
            return false;
        }
    }
}
