/*
 * Gives the service layer a read-only view of a QvInvoice. Every property except
 * NumOfDaysFromInvoiceDate only reads from the wrapped Target, and the constants are URL templates
 * for links to an invoice. Implicit operators convert between wrapper and business object, mapping
 * null to null.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlQvInvoice : SlObject<QvInvoice>
    {
        /// <summary>
        /// This is a composite format string: string.Format(INVOICE_VIEW_URL, root, 42) gives
        /// "root/Invoice/View/42", with the base address as argument 0 and the invoice id as
        /// argument 1.
        /// </summary>
        public const string INVOICE_VIEW_URL = "{0}/Invoice/View/{1}";
        /// <summary>
        /// Takes three format arguments: values a, b and c give "a/Login/ActionLogin/b/1/c", and
        /// the 1 is fixed in the template.
        /// </summary>
        public const string INVOICE_QUICK_APPROVE_URL = "{0}/Login/ActionLogin/{1}/1/{2}";

        public int Id { get { return Target.Id; } }
        public string FilePath { get { return Target.FilePath; } }
        public string Number { get { return Target.Number; } }
        /// <summary>
        /// The validation and display attributes sit on a getter-only property, so they describe
        /// the value for labelling and validation, but the date cannot be set through this wrapper.
        /// </summary>
        [Required]
        [DisplayName("Invoice Date")]
        public DateTime Date { get { return Target.Date; } }
        public decimal Total { get { return Target.Total; } }
        public decimal Tax { get { return Target.Tax; } }
        public decimal GrossTotal { get { return Target.GrossTotal; } }
        public string SupplierName { get { return Target.SupplierName; } }
        public DateTime? DueDate { get { return Target.DueDate; } }
        public string CurrencySymbol { get { return Target.CurrencySymbol; } }
        public int NumOfDaysFromInvoiceDate
        {
            get { return Target.NumOfDaysFromInvoiceDate; }
            set { Target.NumOfDaysFromInvoiceDate = value; }
        }

        public SlQvInvoice() { }
        public SlQvInvoice(int id) : base(id) { }
        protected internal SlQvInvoice(QvInvoice invoice) : base(invoice) { }

        public static implicit operator QvInvoice(SlQvInvoice slInvoice)
        {
            return slInvoice == null ? null as QvInvoice : slInvoice.Target;
        }
        public static implicit operator SlQvInvoice(QvInvoice invoice)
        {
            return invoice == null ? null as SlQvInvoice : new SlQvInvoice(invoice);
        }
    }
}
