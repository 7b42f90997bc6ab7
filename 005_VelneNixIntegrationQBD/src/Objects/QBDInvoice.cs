/*
 * Holds one invoice header as deserialized from the service's Invoices elements, with its dates
 * kept as raw strings and parsed only when read. InvoiceDate and InvoiceDateFixedFormat do the
 * parsing and throw on bad input. A malformed date therefore surfaces only when a caller reads the
 * date, not during deserialization.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace VelneNix.Integration.QBD.Objects
{
    [Serializable]
    [XmlRoot("Invoices")]
    public class QBDInvoice
    {
        #region Properties
        /// <summary>
        /// The key that QBDData.SetInvoicesToInvoiceItems matches against each line's InvoiceId.
        /// </summary>
        private int invoiceId;
        [XmlElement("InvoiceId")]
        public int InvoiceId
        {
            get { return invoiceId; }
            set { invoiceId = value; }
        }

        private string supplierName;
        [XmlElement("SupplierName")]
        public string SupplierName
        {
            get { return supplierName; }
            set { supplierName = value; }
        }

        private string invoiceDateString;
        /// <summary>
        /// XmlIgnore makes the serializer skip this member, so OrderDate is never read from the XML
        /// and InvoiceDate then reads InvoiceDateFixedFormat.
        /// </summary>
        [XmlIgnore]
        [XmlElement("OrderDate")]
        public string InvoiceDateString
        {
            get { return invoiceDateString; }
            set { invoiceDateString = value; }
        }

        /// <summary>
        /// Raw text of the InvoiceDateFixedFormat element. It is stored as a string, so a bad value
        /// does not stop deserialization.
        /// </summary>
        private string invoiceDateFixedFormatString;
        [XmlElement("InvoiceDateFixedFormat")]
        public string InvoiceDateFixedFormatString
        {
            get { return invoiceDateFixedFormatString; }
            set { invoiceDateFixedFormatString = value; }
        }

        /// <summary>
        /// The service sends only InvoiceDateFixedFormat; InvoiceDateString, when set in code, is
        /// parsed with the current culture. Throws instead of returning a default.
        /// </summary>
        [XmlIgnore]
        public DateTime InvoiceDate
        {
            get
            {
                DateTime invoiceDate;
                if (invoiceDateString == null) return InvoiceDateFixedFormat;
                if (DateTime.TryParse(invoiceDateString, out invoiceDate))
                {
                    return invoiceDate;
                }
                throw new Exception("Date time not parsable!");
            }
        }

        [XmlIgnore]
        public DateTime InvoiceDateFixedFormat
        {
            get
            {
                DateTime invoiceDate;
                // Exact invariant-culture pattern with day before month and a 12-hour hh field, so
                // an hour above 12 does not parse. That, a null string or any other mismatch
                // throws rather than returning a default.
                if (DateTime.TryParseExact(invoiceDateFixedFormatString, "dd/MM/yyyy hh:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out invoiceDate))
                {
                    return invoiceDate;
                }
                throw new Exception("Date time not parsable!");
            }
        }

        private string invoiceNumber;
        [XmlElement("InvoiceNumber")]
        public string InvoiceNumber
        {
            get { return invoiceNumber; }
            set { invoiceNumber = value; }
        }

        private string terms;
        [XmlElement("Terms")]
        public string Terms
        {
            get { return terms; }
            set { terms = value; }
        }

        private string departmentName;
        [XmlElement("DepartmentName")]
        public string DepartmentName
        {
            get { return departmentName; }
            set { departmentName = value; }
        }
        #endregion
    }
}
