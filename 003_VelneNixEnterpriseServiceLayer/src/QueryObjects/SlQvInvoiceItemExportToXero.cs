/*
 * Wraps one QvInvoiceItemExportToXero line for the service layer. Each property reads from Target
 * and none has a setter. SlQvInvoiceExportToXero.GetItems returns sequences of this type, built
 * through SlQvInvoiceItemExportToXeroCollection.FillList.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvInvoiceItemExportToXero : SlObject<QvInvoiceItemExportToXero>
    {
        #region Properties

        public string InvoiceNumber => Target.InvoiceNumber;
        /// <summary>
        /// Total and TaxAmount are read as stored, and nothing here recomputes them from Quantity
        /// and Price.
        /// </summary>
        public decimal Total => Target.Total;
        public string ItemCode => Target.ItemCode;
        public string ItemDescription => Target.ItemDescription;
        public decimal Quantity => Target.Quantity;
        public decimal Price => Target.Price;
        public string GeneralLedgerCode => Target.GeneralLedgerCode;
        public string TaxCode => Target.TaxCode;
        public decimal TaxAmount => Target.TaxAmount;
        public string ItemExternalReference => Target.ItemExternalReference;
        
        #endregion

        #region Constructors

        public SlQvInvoiceItemExportToXero()
        { }

        public SlQvInvoiceItemExportToXero(QvInvoiceItemExportToXero qvInvoiceItemExportToXero) : base(qvInvoiceItemExportToXero)
        { }

        #endregion

        #region Operators

        public static implicit operator QvInvoiceItemExportToXero(SlQvInvoiceItemExportToXero slQvInvoiceItemExportToXero) => slQvInvoiceItemExportToXero?.Target;
        /// <summary>
        /// Null converts to null, and a non-null line gets a new wrapper each time.
        /// </summary>
        public static implicit operator SlQvInvoiceItemExportToXero(QvInvoiceItemExportToXero qvInvoiceItemExportToXero) => qvInvoiceItemExportToXero != null ? new SlQvInvoiceItemExportToXero(qvInvoiceItemExportToXero) : null;

        #endregion
    }
}
