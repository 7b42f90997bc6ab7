/*
 * Loads QuickBooks Desktop invoices and their invoice items as two separate collections, either
 * unfiltered or filtered by company code for the current user, then writes both into one XML
 * document. Load must run before ToXml for any content to appear. A collection that is still null
 * is skipped, which leaves an empty DsInvoices element.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Integration.QBD.ServiceLayer.QueryObjects;
using VelneNix.Integration.QBD.ServiceLayer.QueryObjectsCollections;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace VelneNix.Integration.QBD.Data
{
    public class QBDInvoices
    {
        public IEnumerable<SlQvQBDInvoice> Invoices { get; private set; }
        public IEnumerable<SlQvQBDInvoiceItem> InvoiceItems { get; private set; }
        #region LoadingMethods

        public void Load()
        {
            Invoices = SlQvQBDInvoiceCollection.Load(new SlObjectCollectionDescriptor());
            InvoiceItems = SlQvQBDInvoiceItemCollection.Load(new SlObjectCollectionDescriptor());
        }

        /// <summary>
        /// Filters only when there is exactly one criterion and its key is "companycode" in any
        /// letter case. Null, empty, multi-key or unknown criteria all fall back to the unfiltered
        /// Load. For example, {"CompanyCode":"C01"} filters, while
        /// {"CompanyCode":"C01","Region":"N"} loads everything.
        /// </summary>
        public void Load(NameValueCollection criteria)
        {
            if (criteria == null || criteria.Count == 0)
            {
                Load();
                return;
            }

            if (criteria.Count > 1) { Load(); return; }

            var filter = criteria.Keys[0].ToLower();
            switch (filter)
            {
                case "companycode":
                    // A missing value becomes an empty string. A key added twice returns its
                    // values joined by commas, for example "C01,C02".
                    var code = criteria[0] == null ? string.Empty : criteria[0];
                    // Both collections use the same user id and code, so the invoices and the
                    // items come from the same filter.
                    Invoices = SlQvQBDInvoiceCollection.Load(new SlObjectCollectionDescriptor(), SlQvQBDInvoiceCollection.Filter.ByCompanyCode, User.CurrentUser.Id, code);
                    InvoiceItems = SlQvQBDInvoiceItemCollection.Load(new SlObjectCollectionDescriptor(), SlQvQBDInvoiceItemCollection.Filter.ByCompanyCode, User.CurrentUser.Id, code);
                    break;

                default:
                    Load();
                    break;
            }
        }

        #endregion

        public string ToXml()
        {
            StringBuilder builder = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true };

            using (XmlWriter writer = XmlWriter.Create(builder, settings))
            {
                #region code

                writer.WriteStartElement("DsInvoices");

                // Mapping the empty prefix to the empty namespace stops each serialized element
                // from carrying the xmlns:xsi and xmlns:xsd attributes.
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("", "");

                if (Invoices != null)
                {
                    // Each invoice becomes a child element of DsInvoices named after the type. All
                    // invoices are written before any invoice item.
                    XmlSerializer serializer = new XmlSerializer(typeof(SlQvQBDInvoice), string.Empty);
                    foreach (var item in Invoices)
                    {
                        serializer.Serialize(writer, item, ns);
                    }
                }

                if (InvoiceItems != null)
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(SlQvQBDInvoiceItem), string.Empty);
                    foreach (var item in InvoiceItems)
                    {
                        serializer.Serialize(writer, item, ns);
                    }
                }

                #endregion

                writer.WriteEndElement();
            }

            // Because the writer targets a StringBuilder, the XML declaration it writes states the
            // encoding as utf-16.
            return builder.ToString();
        }
    }
}
