/*
 * Holds one invoice line from the service's InvoiceItems elements. It also keeps a reference to
 * its header, which QBDData fills after deserialization.
 */
using System;
using System.Xml.Serialization;

namespace VelneNix.Integration.QBD.Objects
{
    [Serializable]
    [XmlRoot("InvoiceItems")]
    public class QBDInvoiceItem
    {
        #region Properties
        private int invoiceId;
        [XmlElement("InvoiceId")]
        public int InvoiceId
        {
            get { return invoiceId; }
            set { invoiceId = value; }
        }

        private string itemName;
        [XmlElement("ItemName")]
        public string ItemName
        {
            get { return itemName; }
            set { itemName = value; }
        }

        /// <summary>
        /// Always reports 1. The empty setter lets the serializer accept an ItemType element but
        /// discards its value.
        /// </summary>
        [XmlElement("ItemType")]
        public int ItemType
        {
            get { return 1; }
            set {}
        }

        private string generalLedgerCode;
        [XmlElement("GeneralLedgerCode")]
        public string GeneralLedgerCode
        {
            get { return generalLedgerCode; }
            set { generalLedgerCode = value; }
        }

        private decimal vatTotal;
        [XmlElement("VatTotal")]
        public decimal VatTotal
        {
            get { return vatTotal; }
            set { vatTotal = value; }
        }

        private decimal total;
        [XmlElement("Total")]
        public decimal Total
        {
            get { return total; }
            set { total = value; }
        }

        /// <summary>
        /// Reads through the linked invoice, so it throws NullReferenceException until
        /// SetInvoicesToInvoiceItems has set Invoice. It also passes on that invoice's date-parsing
        /// exceptions.
        /// </summary>
        [XmlIgnore]
        public DateTime InvoiceDate
        {
            get { return invoice.InvoiceDate; }
        }

        private string poNumber;
        [XmlElement("PoNumber")]
        public string PoNumber
        {
            get { return poNumber; }
            set { poNumber = value; }
        }

        private string costCodeName;
        [XmlElement("CostCodeName")]
        public string CostCodeName
        {
            get { return costCodeName; }
            set { costCodeName = value; }
        }

        /// <summary>
        /// Not read from the XML; QBDData sets it by matching InvoiceId.
        /// </summary>
        private QBDInvoice invoice;
        [XmlIgnore]
        public QBDInvoice Invoice
        {
            get { return this.invoice; }
            set { this.invoice = value; }
        }
        #endregion
    }
}
