/*
 * Follows the same query pattern for invoice items, wrapping QvNotPostedInvoiceItemCollection from
 * the VelneNix.Integration.QBD business layer. Load and GetAsDataTable set sort and paging from
 * the descriptor, run one query, report RowCount, and return null when nothing matches. There is
 * no posting operation here.
 */
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Integration.QBD.BusinessLayer.QueryObjectsCollections;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectsCollections
{
    public static class SlQvNotPostedInvoiceItemCollection
    {
        #region Methods

        #region Load
        public static IEnumerable<SlQvNotPostedInvoiceItem> Load(SlObjectCollectionDescriptor descriptor, 
                                                                SlQvNotPostedInvoiceItemCollection.Filter filter, params object[] args)
        {
            // The service Filter is cast by numeric value, so ByCompanyCode, with value 0, maps to
            // whichever business member has value 0. The args are passed through unchanged.
            QvNotPostedInvoiceItemCollection invoices = new QvNotPostedInvoiceItemCollection((QvNotPostedInvoiceItemCollection.Filter)filter, args);

            SetLoadParameters(descriptor, invoices);

            bool hasResults = invoices.Load();

            descriptor.RowCount = hasResults ? invoices.RowCount : 0;

            return hasResults ? FillList(invoices) : null;
        }
        #endregion
        #region GetAsDataTable
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            // No filter is given here, so the table covers whatever the parameterless business
            // collection loads, paged and sorted by the descriptor.
            QvNotPostedInvoiceItemCollection invoices = new QvNotPostedInvoiceItemCollection();

            SetLoadParameters(descriptor, invoices);

            bool hasResults = invoices.Load();

            descriptor.RowCount = hasResults ? invoices.RowCount : 0;
            // In this class only GetAsDataTable writes PageNumber back; Load does not.
            descriptor.PageNumber = invoices.PageNumber;

            return hasResults ? invoices.ConvertToDataTable() : null;
        }
        #endregion
        #region private

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
                                                QvNotPostedInvoiceItemCollection invoices)
        {
            invoices.OrderBy = descriptor.OrderBy;
            invoices.OrderDirection = descriptor.OrderDirection;
            invoices.PageNumber = descriptor.PageNumber;
            invoices.RowsPerPage = descriptor.RowsPerPage;
        }
        #endregion
        #region internal

        /// <summary>
        /// Enumerates the items once into a new list, which gives an empty list for an empty
        /// collection.
        /// </summary>
        [SuppressMessage("ReSharper", "LoopCanBeConvertedToQuery")]
        internal static IEnumerable<SlQvNotPostedInvoiceItem> FillList(QvNotPostedInvoiceItemCollection invoiceItems)
        {
            List<SlQvNotPostedInvoiceItem> list = new List<SlQvNotPostedInvoiceItem>();

            foreach (var invoice in invoiceItems)
                list.Add(invoice);

            return list;
        }
        #endregion
        #endregion

        #region Enums

        public enum Filter
        {
            /// <summary>
            /// 0.Collection by company code
            /// </summary>
            ByCompanyCode
        }


        #endregion

    }
}
