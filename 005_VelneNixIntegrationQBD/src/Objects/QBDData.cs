using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace VelneNix.Integration.QBD.Objects
{
    /// <summary>
    /// Root of the XML the service returns. Invoices and their lines come as sibling lists joined
    /// by InvoiceId.
    /// </summary>
    [XmlRoot("DsInvoices")]
    public class QBDData
    {
        #region Properties
        private List<QBDInvoice> invoices = new List<QBDInvoice>();
        [XmlElement("Invoices")]
        public List<QBDInvoice> Invoices
        {
            get { return invoices; }
            set { invoices = value; }
        }

        private List<QBDInvoiceItem> invoiceItems = new List<QBDInvoiceItem>();
        [XmlElement("InvoiceItems")]
        public List<QBDInvoiceItem> InvoiceItems
        {
            get { return invoiceItems; }
            set { invoiceItems = value; }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Links each line to its invoice. First throws when a line's InvoiceId has no matching
        /// invoice. Both lists start empty, so a reply with no invoices gives empty lists.
        /// </summary>
        internal void SetInvoicesToInvoiceItems()
        {
            foreach (var item in InvoiceItems)
            {
                item.Invoice = Invoices.Where(invoice => item.InvoiceId == invoice.InvoiceId).First();
            }
        }
        #endregion

    }
}
