/*
 * A service-layer wrapper that exposes a business-layer invoice query object as an XML "Invoices"
 * record. Each property reads straight from the wrapped Target. Each setter is empty, so
 * deserializing or assigning a value leaves the wrapped invoice unchanged. Implicit conversions in
 * both directions let callers pass either type where the other is expected. A null input converts
 * to null, not to an empty wrapper.
 */
namespace VelneNix.Integration.QBD.ServiceLayer.QueryObjects
{
    using VelneNix.Shared.ServiceLayer.Base;
    using System.Xml.Serialization;
    using System;
    using System.Globalization;

    [Serializable, XmlRoot("Invoices")]
    public class SlQvQBDInvoice : SlObject<BusinessLayer.QueryObjects.QvQBDInvoice>
    {
        [XmlElement("InvoiceId")]
        public Int32 InvoiceId
        {
            get
            {
                return this.Target.InvoiceId;
            }
            // XmlSerializer only writes public read/write properties, so this empty setter keeps
            // the field in the output, and any value assigned to it is discarded.
            set
            {
            }
        }

        [XmlElement("SupplierName")]
        public String SupplierName
        {
            get
            {
                return this.Target.SupplierName;
            }
            set
            {
            }
        }

        /// <summary>
        /// The XML element name differs from the property name, so consumers must read
        /// InvoiceDateFixedFormat.
        /// </summary>
        [XmlElement("InvoiceDateFixedFormat")]
        public String InvoiceDate
        {
            get
            {
                // The format is fixed and culture-invariant, and "hh" is a 12-hour clock with no
                // AM/PM marker. For example, 14:05:09 on 3 March 2021 becomes "03/03/2021
                // 02:05:09".
                return this.Target.InvoiceDate.ToString("dd/MM/yyyy hh:mm:ss", CultureInfo.InvariantCulture);
            }
            set
            {
            }
        }

        [XmlElement("InvoiceNumber")]
        public String InvoiceNumber
        {
            get
            {
                return this.Target.InvoiceNumber;
            }
            set
            {
            }
        }

        [XmlElement("Terms")]
        public String Terms
        {
            get
            {
                return this.Target.Terms;
            }
            set
            {
            }
        }

        [XmlElement("DepartmentName")]
        public String DepartmentName
        {
            get
            {
                return this.Target.DepartmentName;
            }
            set
            {
            }
        }

        /// <summary>
        /// XmlSerializer needs a parameterless constructor. An instance built this way has no
        /// Target until the base class sets one.
        /// </summary>
        public SlQvQBDInvoice() { }

        public SlQvQBDInvoice(VelneNix.Integration.QBD.BusinessLayer.QueryObjects.QvQBDInvoice qvInvoice)

            : base(qvInvoice)
        { }

        /// <summary>
        /// Unwraps to the business object. A null wrapper yields null instead of throwing.
        /// </summary>
        public static implicit operator BusinessLayer.QueryObjects.QvQBDInvoice(SlQvQBDInvoice slqvInvoice)
        {
            if (slqvInvoice != null)
                return slqvInvoice.Target;
            else
                return null;
        }

        public static implicit operator SlQvQBDInvoice(BusinessLayer.QueryObjects.QvQBDInvoice qvInvoice)
        {
            if (qvInvoice != null)
                return new SlQvQBDInvoice(qvInvoice);
            else
                return null;
        }
    }
}
