/*
 * A service-layer wrapper that exposes a business-layer invoice line query object as an XML
 * "InvoiceItems" record. Each property reads from the wrapped Target. The two money fields are
 * rounded to the configured decimal precision on the way out. PoNumber is the only property whose
 * setter writes back to the wrapped line; every other setter discards its value. Implicit
 * conversions wrap and unwrap the business object and map null to null.
 */
namespace VelneNix.Integration.QBD.ServiceLayer.QueryObjects
{
    using Extensions;
    using VelneNix.Shared.ServiceLayer.Base;
    using System.Xml.Serialization;
    using System;

    [Serializable, XmlRoot("InvoiceItems")]
    public class SlQvQBDInvoiceItem : SlObject<BusinessLayer.QueryObjects.QvQBDInvoiceItem>
    {
        private const String NONE = "NONE";
        private const Char SPLIT_CHAR = '*';

        [XmlElement("GeneralLedgerCode")]
        public String GeneralLedgerCode
        {
            get
            {
                return this.Target.GeneralLedgerCode;
            }
            set
            {
            }
        }

        [XmlElement("InvoiceId")]
        public Int32 InvoiceId
        {
            get
            {
                return this.Target.InvoiceId;
            }
            set
            {
            }
        }

        [XmlElement("ItemName")]
        public String ItemName
        {
            get
            {
                return this.Target.ItemName;
            }
            set
            {
            }
        }

        [XmlElement("VatTotal")]
        public Decimal VatTotal
        {
            get
            {
                // Round formats with the configured decimal format and parses back. For example,
                // if that format were "0.00", 12.3456 would be serialized as 12.35. The stored
                // value is never changed.
                return this.Target.VatTotal.Round();
            }
            set
            {
            }
        }

        [XmlElement("Total")]
        public Decimal Total
        {
            get
            {
                return this.Target.Total.Round();
            }
            set
            {
            }
        }

        [XmlElement("PoNumber")]
        public String PoNumber
        {
            get { return this.Target.PoNumber; }
            // Unlike the other properties, this setter writes through. Deserializing or assigning
            // a PoNumber changes the wrapped business object.
            set { this.Target.PoNumber = value; }
        }

        [XmlElement("CostCodeName")]
        public String CostCodeName
        {
            get
            {
                return this.Target.CostCodeName;
            }
            set
            {
            }
        }

        /// <summary>
        /// Parameterless constructor for XmlSerializer.
        /// </summary>
        public SlQvQBDInvoiceItem() { }

        public SlQvQBDInvoiceItem(VelneNix.Integration.QBD.BusinessLayer.QueryObjects.QvQBDInvoiceItem qvInvoiceItem)
            : base(qvInvoiceItem)
        { }

        public static implicit operator BusinessLayer.QueryObjects.QvQBDInvoiceItem(SlQvQBDInvoiceItem slqvInvoiceItem)
        {
            if (slqvInvoiceItem != null)
                return slqvInvoiceItem.Target;
            else
                return null;
        }

        public static implicit operator SlQvQBDInvoiceItem(BusinessLayer.QueryObjects.QvQBDInvoiceItem qvInvoiceItem)
        {
            // A null line converts to null, so FillList-style loops add a null entry instead of
            // throwing.
            if (qvInvoiceItem != null)
                return new SlQvQBDInvoiceItem(qvInvoiceItem);
            else
                return null;
        }

        private String GetCostCenterCode()
        {
            // Returns the NONE constant whatever the line's state.
            return NONE;
        }

        private String GetDepartmentCode()
        {
            return NONE;
        }
    }
}
