/*
 * Lists invoice-export-with-item rows for the service layer. Load maps the service-layer Filter
 * onto the business one and copies sort and paging from the descriptor. It then makes a single
 * Load call and returns the items through FillList, or null with a row count of 0 on failure.
 */
namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    using VelneNix.Shared.ServiceLayer.Descriptors;
    using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
    using VelneNix.Enterprise.ServiceLayer.QueryObjects;
    using System.Collections.Generic;

    public static class SlQvInvoiceExportWithItemCollection
    {
        public const string ORDER_BY_INVOICE_NUMBER = "InvoiceNumber";

        #region Public Methods

        public static IEnumerable<SlQvInvoiceExportWithItem> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The Filter cast goes by number, so ByAuthorizedAndSearchParameters (0) and
            // BySearchParameters (1) become the business enum's members worth 0 and 1. The args
            // are handed on exactly as given.
            QvInvoiceExportWithItemCollection collection = new QvInvoiceExportWithItemCollection((QvInvoiceExportWithItemCollection.Filter)filter, args);

            SetLoadParameters(descriptor, collection);

            bool result = collection.Load();

            // A failed load resets the row count to 0, and descriptor.PageNumber is not written
            // back.
            descriptor.RowCount = result ? collection.RowCount : 0;

            if (result)
                return FillList(collection);
            else
                return null;
        }

        #endregion

        #region Private Methods

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvInvoiceExportWithItemCollection invoices)
        {
            invoices.OrderBy = descriptor.OrderBy;
            invoices.OrderDirection = descriptor.OrderDirection;
            invoices.PageNumber = descriptor.PageNumber;
            invoices.RowsPerPage = descriptor.RowsPerPage;
        }

        #endregion

        #region Enums

        public enum Filter
        {
            ByAuthorizedAndSearchParameters,
            BySearchParameters
        }

        #endregion

        /// <summary>
        /// Builds a fresh list in enumeration order, so a successful load with no rows gives an
        /// empty list, not null.
        /// </summary>
        internal static IEnumerable<SlQvInvoiceExportWithItem> FillList(QvInvoiceExportWithItemCollection invoices)
        {
            List<SlQvInvoiceExportWithItem> slicons = new List<SlQvInvoiceExportWithItem>();

            foreach (BusinessLayer.QueryObjects.QvInvoiceExportWithItem co in invoices)
                slicons.Add(co);

            return slicons;
        }
    }
}
