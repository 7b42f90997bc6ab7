// STAND-IN, not QuickBooks: a replacement for the QuickBooks Desktop qbXML request processor
// (the QBXMLRP2 COM component, reached on Windows through its interop assembly). QuickBooks Desktop
// and COM are not available here, so this assembly carries only the members VelneNix.Integration.QBDLib
// calls and does their work on a company file of its own: an XML file (see SampleCompany.xml) whose
// path comes from the environment variable QBXMLRP2_COMPANY_FILE or else the program's appSettings key
// "qbCompanyFile" (a relative path is taken from the program's folder). It answers the qbXML requests
// from that file, records what they add into it, and refuses any other request with a qbXML error status.
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Interop.QBXMLRP2
{
    /// <summary>
    /// Imitates the QuickBooks Desktop request processor over an XML company file: after a
    /// connection and a session ticket, each qbXML message set runs request by request through
    /// Company, and what the requests add is saved to the file once the set is done.
    /// </summary>
    public enum QBXMLRPConnectionType
    {
        localQBD = 1
    }

    public enum QBFileMode
    {
        qbFileOpenDoNotCare = 2
    }

    public class RequestProcessor2
    {
        private const int ERROR_NOT_CONNECTED = unchecked((int)0x80040402);
        private const int ERROR_NO_COMPANY_FILE = unchecked((int)0x80040408);
        private const int ERROR_BAD_TICKET = unchecked((int)0x80040401);
        private const int ERROR_PARSE = unchecked((int)0x80040400);

        private bool connected;
        private string ticket;
        private string companyFile;

        public void OpenConnection2(string appID, string appName, QBXMLRPConnectionType connPref)
        {
            // The three arguments are ignored and the call never fails, unlike the real processor,
            // which reaches QuickBooks Desktop under the given application ID and name and throws
            // when it cannot connect.
            connected = true;
        }

        /// <summary>An empty file name means the company file that is open: the one the setting names.</summary>
        public string BeginSession(string qbFileName, QBFileMode reqFileMode)
        {
            if (!connected) throw new COMException("The connection to QuickBooks has not been opened.", ERROR_NOT_CONNECTED);
            // The file mode is ignored, and an empty name reads the configured file rather than
            // the company file open in a running QuickBooks.
            companyFile = string.IsNullOrEmpty(qbFileName) ? ConfiguredCompanyFile() : qbFileName;
            if (!File.Exists(companyFile)) throw new COMException($"Could not find the QuickBooks company data file \"{companyFile}\".", ERROR_NO_COMPANY_FILE);
            ticket = Guid.NewGuid().ToString("B");
            return ticket;
        }

        public string ProcessRequest(string ticket, string inputRequest)
        {
            if (ticket == null || ticket != this.ticket) throw new COMException("Invalid ticket parameter.", ERROR_BAD_TICKET);
            return Process(inputRequest, "QBXMLMsgsRq", companyFile);
        }

        /// <summary>Subscriptions need a connection, not a session; they go to the configured company file.</summary>
        public string ProcessSubscription(string inputRequest)
        {
            if (!connected) throw new COMException("The connection to QuickBooks has not been opened.", ERROR_NOT_CONNECTED);
            string file = ConfiguredCompanyFile();
            if (!File.Exists(file)) throw new COMException($"Could not find the QuickBooks company data file \"{file}\".", ERROR_NO_COMPANY_FILE);
            return Process(inputRequest, "QBXMLSubscriptionMsgsRq", file);
        }

        public void EndSession(string ticket)
        {
            if (ticket == null || ticket != this.ticket) throw new COMException("Invalid ticket parameter.", ERROR_BAD_TICKET);
            this.ticket = null;
        }

        public void CloseConnection()
        {
            connected = false;
        }

        private static string ConfiguredCompanyFile()
        {
            string path = Environment.GetEnvironmentVariable("QBXMLRP2_COMPANY_FILE");
            if (string.IsNullOrEmpty(path)) path = ConfigurationManager.AppSettings["qbCompanyFile"];
            if (string.IsNullOrEmpty(path)) throw new COMException("No QuickBooks company file is open (set QBXMLRP2_COMPANY_FILE or appSettings qbCompanyFile).", ERROR_NO_COMPANY_FILE);
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
        }

        /// <summary>
        /// Runs each request of the message set against the company file and answers a message set of
        /// responses; with onError="stopOnError" the requests after a failed one are not run.
        /// </summary>
        private static string Process(string inputRequest, string setName, string file)
        {
            XElement set;
            try
            {
                set = XDocument.Parse(inputRequest).Root?.Element(setName);
            }
            catch (System.Xml.XmlException ex)
            {
                throw new COMException("QuickBooks found an error when parsing the provided XML text stream. " + ex.Message, ERROR_PARSE);
            }
            if (set == null) throw new COMException($"QuickBooks found an error when parsing the provided XML text stream: no {setName}.", ERROR_PARSE);

            var company = new Company(file);
            var responses = new XElement(setName.Substring(0, setName.Length - 1) + "s");
            // Only stopOnError changes the run here; any other onError value, rollbackOnError
            // included, runs every request and keeps what succeeded, where the real processor
            // undoes the set's changes on an error under rollbackOnError.
            bool stopOnError = (string)set.Attribute("onError") == "stopOnError";
            foreach (XElement rq in set.Elements())
            {
                XElement rs = company.Run(rq);
                rs.Add(rq.Attribute("requestID"));
                responses.Add(rs);
                if (stopOnError && (string)rs.Attribute("statusSeverity") == "Error") break;
            }
            company.Save();
            return new XElement("QBXML", responses).ToString();
        }
    }

    /// <summary>The company file: lists (Vendor, Account, Class, Customer, StandardTerms, Item...) and what was added.</summary>
    internal class Company
    {
        private readonly string file;
        private readonly XDocument doc;
        private bool changed;

        public Company(string file)
        {
            this.file = file;
            doc = XDocument.Load(file);
        }

        private XElement Root => doc.Root;

        public void Save()
        {
            if (changed) doc.Save(file);
        }

        public XElement Run(XElement rq)
        {
            string name = rq.Name.LocalName;
            string rsName = name.EndsWith("Rq") ? name.Substring(0, name.Length - 2) + "Rs" : name + "Rs";
            switch (name)
            {
                case "CompanyQueryRq":
                    return Status(rsName, 0, new XElement("CompanyRet", new XElement("CompanyName", (string)Root.Element("CompanyName"))));
                case "ItemQueryRq":
                    return ItemQuery(rsName, rq);
                case "ItemNonInventoryAddRq":
                    return ItemNonInventoryAdd(rsName, rq.Element("ItemNonInventoryAdd"));
                case "BillAddRq":
                    return BillAdd(rsName, rq.Element("BillAdd"));
                case "UIExtensionSubscriptionAddRq":
                    return SubscriptionAdd(rsName, rq.Element("UIExtensionSubscriptionAdd"));
                case "SubscriptionDelRq":
                    return SubscriptionDel(rsName, rq);
                default:
                    return Status(rsName, 3250, null, $"The request \"{name}\" is not supported by this QuickBooks stand-in.");
            }
        }

        private XElement ItemQuery(string rsName, XElement rq)
        {
            var names = rq.Elements("FullName").Select(n => n.Value).ToList();
            var items = Items().Where(i => names.Count == 0 || names.Contains((string)i.Attribute("FullName"))).ToList();
            var missing = names.FirstOrDefault(n => !items.Any(i => (string)i.Attribute("FullName") == n));
            if (missing != null && items.Count == 0)
                return Status(rsName, 500, null, $"The query request has not been fully completed. There was a required element (\"{missing}\") that could not be found in QuickBooks.");
            // Each returned item carries only ListID, Name and FullName, far fewer fields than the
            // real item records, which also hold times of creation and change, an edit sequence
            // and the item's own settings.
            return Status(rsName, 0, items.Select(i => new XElement(i.Name.LocalName + "Ret",
                new XElement("ListID", (string)i.Attribute("ListID")), new XElement("Name", (string)i.Attribute("FullName")),
                new XElement("FullName", (string)i.Attribute("FullName")))).ToArray());
        }

        private XElement ItemNonInventoryAdd(string rsName, XElement add)
        {
            string name = (string)add?.Element("Name");
            if (string.IsNullOrEmpty(name)) return Status(rsName, 3070, null, "The item has no Name.");
            if (Items().Any(i => (string)i.Attribute("FullName") == name))
                return Status(rsName, 3100, null, $"The name \"{name}\" of the list element is already in use.");
            string error = CheckReferences(add, "item");
            if (error != null) return Status(rsName, 3140, null, error);

            var account = add.Descendants("AccountRef").Select(Find).FirstOrDefault();
            var item = new XElement("ItemNonInventory", new XAttribute("ListID", NewId()), new XAttribute("FullName", name));
            if (account != null) item.Add(new XAttribute("Account", (string)account.Attribute("FullName")));
            Append(item);
            return Status(rsName, 0, new XElement("ItemNonInventoryRet", new XElement("ListID", (string)item.Attribute("ListID")),
                new XElement("Name", name), new XElement("FullName", name)));
        }

        private XElement BillAdd(string rsName, XElement add)
        {
            if (add?.Element("VendorRef") == null) return Status(rsName, 3140, null, "The bill has no VendorRef.");
            string error = CheckReferences(add, "Bill");
            if (error != null) return Status(rsName, 3140, null, error);
            if (add.Element("TxnDate") != null && !DateTime.TryParseExact((string)add.Element("TxnDate"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                return Status(rsName, 3020, null, $"There was an error when converting the date value \"{(string)add.Element("TxnDate")}\" in the field \"TxnDate\".");

            decimal amount = 0;
            foreach (var line in add.Elements().Where(e => e.Name.LocalName.EndsWith("LineAdd")))
            {
                if (!decimal.TryParse((string)line.Element("Amount") ?? "0", NumberStyles.Number, CultureInfo.InvariantCulture, out decimal lineAmount))
                    return Status(rsName, 3020, null, $"There was an error when converting the amount \"{(string)line.Element("Amount")}\" in the field \"Amount\".");
                amount += lineAmount;
            }

            var bill = new XElement("Bill", new XAttribute("TxnID", NewId()), add.Elements());
            Append(bill);
            // The BillRet holds only TxnID, VendorRef, RefNumber and AmountDue; the real one also
            // carries the bill's times, edit sequence, dates and lines.
            return Status(rsName, 0, new XElement("BillRet", new XElement("TxnID", (string)bill.Attribute("TxnID")),
                new XElement(add.Element("VendorRef")), add.Element("RefNumber"),
                new XElement("AmountDue", amount.ToString("0.00", CultureInfo.InvariantCulture))));
        }

        private XElement SubscriptionAdd(string rsName, XElement add)
        {
            string id = (string)add?.Element("SubscriberID");
            var menu = add?.Element("MenuExtensionSubscription");
            if (string.IsNullOrEmpty(id) || menu?.Element("AddToMenu") == null || menu.Element("MenuItem") == null)
                return Status(rsName, 3180, null, "The UI extension subscription needs a SubscriberID, AddToMenu and a MenuItem.");
            if (Subscriptions(id).Any())
                return Status(rsName, 3100, null, $"A subscription for the subscriber \"{id}\" already exists.");
            Append(new XElement("UIExtensionSubscription", add.Elements()));
            return Status(rsName, 0);
        }

        private XElement SubscriptionDel(string rsName, XElement rq)
        {
            string id = (string)rq.Element("SubscriberID");
            if ((string)rq.Element("SubscriptionType") != "UIExtension")
                return Status(rsName, 3250, null, $"Subscription type \"{(string)rq.Element("SubscriptionType")}\" is not supported by this QuickBooks stand-in.");
            var found = Subscriptions(id).ToList();
            if (found.Count == 0) return Status(rsName, 3120, null, $"There is no UIExtension subscription for the subscriber \"{id}\".");
            found.ForEach(s => s.Remove());
            changed = true;
            return Status(rsName, 0);
        }

        /// <summary>Every *Ref inside the added object must name (FullName or ListID) an entry of its list.</summary>
        private string CheckReferences(XElement add, string what)
        {
            foreach (XElement reference in add.Descendants().Where(e => e.Name.LocalName.EndsWith("Ref")))
            {
                if (Find(reference) == null)
                {
                    string value = (string)reference.Element("FullName") ?? (string)reference.Element("ListID");
                    string list = reference.Name.LocalName.Substring(0, reference.Name.LocalName.Length - 3);
                    return $"There is an invalid reference to QuickBooks {list} \"{value}\" in the {what}. QuickBooks error message: Invalid argument. The specified record does not exist in the list.";
                }
            }
            return null;
        }

        private XElement Find(XElement reference)
        {
            string list = reference.Name.LocalName.Substring(0, reference.Name.LocalName.Length - 3);
            list = list.EndsWith("Account") ? "Account" : list;
            string fullName = (string)reference.Element("FullName");
            string listId = (string)reference.Element("ListID");
            var entries = list == "Item" ? Items() : list == "Terms" ? Root.Elements("StandardTerms") : Root.Elements(list);
            return entries.FirstOrDefault(e => (fullName != null && (string)e.Attribute("FullName") == fullName)
                || (listId != null && (string)e.Attribute("ListID") == listId));
        }

        private System.Collections.Generic.IEnumerable<XElement> Items() => Root.Elements().Where(e => e.Name.LocalName.StartsWith("Item"));

        private System.Collections.Generic.IEnumerable<XElement> Subscriptions(string id) =>
            Root.Elements("UIExtensionSubscription").Where(s => (string)s.Element("SubscriberID") == id);

        private void Append(XElement element)
        {
            Root.Add(element);
            changed = true;
        }

        private string NewId() => (0x80000000L + Root.Elements().Count(e => e.Attribute("ListID") != null || e.Attribute("TxnID") != null) + 1).ToString("X")
            + "-" + DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        private static XElement Status(string rsName, int code, object content = null, string message = null)
        {
            return new XElement(rsName,
                new XAttribute("statusCode", code),
                new XAttribute("statusSeverity", code == 0 ? "Info" : code == 500 ? "Warn" : "Error"),
                new XAttribute("statusMessage", message ?? "Status OK"),
                content);
        }
    }
}
