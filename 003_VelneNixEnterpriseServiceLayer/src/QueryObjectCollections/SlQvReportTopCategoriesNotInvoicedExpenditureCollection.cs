// <summary>Implements the SL qv report top categories not invoiced expenditure collection class</summary>

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Threading;
    using System.Threading.Tasks;
    using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
    using VelneNix.Enterprise.BusinessLayer.QueryObjects;
    using VelneNix.Shared.ServiceLayer.Descriptors;
    using QueryObjects;

    /// <summary>   A sl qv report top categories not invoiced expenditure collection. </summary>
    public static class SlQvReportTopCategoriesNotInvoicedExpenditureCollection
    {
        /// <summary>   Loads the given descriptor. </summary>
        /// <param name="descriptor">   The descriptor. </param>
        /// <returns>   An enumerator that allows foreach to be used to process the Load in this
        ///             collection. </returns>
        public static IEnumerable<SlQvReportTopCategoriesNotInvoicedExpenditure> Load(SlObjectCollectionDescriptor descriptor)
        {
            QvReportTopCategoriesNotInvoicedExpenditureCollection topCategoriesNotInvoiceExpenditure = new QvReportTopCategoriesNotInvoicedExpenditureCollection();
            // Paging and ordering must be copied onto the business collection before Load, because
            // the load reads them to decide which slice of rows to fetch.
            SetLoadParameters(descriptor, topCategoriesNotInvoiceExpenditure);
            bool result = topCategoriesNotInvoiceExpenditure.Load();
            // RowCount is reset to 0 on failure so a caller never keeps the count from an earlier
            // successful call on the same descriptor.
            descriptor.RowCount = result ? topCategoriesNotInvoiceExpenditure.RowCount : 0;
            // A failed load returns null rather than an empty list, so callers must check for null
            // before enumerating.
            return result ? FillList(topCategoriesNotInvoiceExpenditure) : null;
        }

        /// <summary>   Loads the given descriptor. </summary>
        /// <param name="descriptor">   The descriptor. </param>
        /// <param name="filter">       Specifies the filter. </param>
        /// <param name="args">         A variable-length parameters list containing arguments. </param>
        /// <returns>   An enumerator that allows foreach to be used to process the Load in this
        ///             collection. </returns>
        public static IEnumerable<SlQvReportTopCategoriesNotInvoicedExpenditure> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // Filter and args go straight to the business collection; this layer does not check
            // that the number or types of args match the chosen filter.
            QvReportTopCategoriesNotInvoicedExpenditureCollection topCategoriesNotInvoiceExpenditure = new QvReportTopCategoriesNotInvoicedExpenditureCollection((QvReportTopCategoriesNotInvoicedExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, topCategoriesNotInvoiceExpenditure);
            bool result = topCategoriesNotInvoiceExpenditure.Load();
            descriptor.RowCount = result ? topCategoriesNotInvoiceExpenditure.RowCount : 0;
            return result ? FillList(topCategoriesNotInvoiceExpenditure) : null;
        }

        /// <summary>   Loads the asynchronous. </summary>
        /// <param name="descriptor">                   The descriptor. </param>
        /// <param name="cancellationToken">            The cancellation token. </param>
        /// <param name="filter">                       Specifies the filter. </param>
        /// <param name="args">                         A variable-length parameters list containing
        ///                                             arguments. </param>
        /// <returns>   An enumerator that allows foreach to be used to process the Load in this
        ///             collection. </returns>
        public static async Task<IEnumerable<SlQvReportTopCategoriesNotInvoicedExpenditure>> LoadAsync(SlObjectCollectionDescriptor descriptor, CancellationToken cancellationToken, Filter filter, params object[] args)
        {
            QvReportTopCategoriesNotInvoicedExpenditureCollection topCategoriesNotInvoiceExpenditure = new QvReportTopCategoriesNotInvoicedExpenditureCollection((QvReportTopCategoriesNotInvoicedExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, topCategoriesNotInvoiceExpenditure);
            // The token is passed only to the business load; once the await returns, the RowCount
            // update and list copy run without checking for cancellation.
            var result = await topCategoriesNotInvoiceExpenditure.LoadAsync(cancellationToken);
            descriptor.RowCount = result ? topCategoriesNotInvoiceExpenditure.RowCount : 0;
            return result ? FillList(topCategoriesNotInvoiceExpenditure) : null;
        }

        /// <summary>   Next page. </summary>
        /// <param name="descriptor">   The descriptor. </param>
        /// <returns>   An enumerator that allows foreach to be used to process the Load in this
        ///             collection. </returns>
        public static IEnumerable<SlQvReportTopCategoriesNotInvoicedExpenditure> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            QvReportTopCategoriesNotInvoicedExpenditureCollection topCategoriesNotInvoiceExpenditure = new QvReportTopCategoriesNotInvoicedExpenditureCollection();
            SetLoadParameters(descriptor, topCategoriesNotInvoiceExpenditure);
            // A new collection is built for each call, so the move to the next page starts from
            // descriptor.PageNumber as set by SetLoadParameters and not from any earlier instance.
            bool result = topCategoriesNotInvoiceExpenditure.NextPage(true);
            descriptor.RowCount = result ? topCategoriesNotInvoiceExpenditure.RowCount : 0;
            // PageNumber is copied back even when the move fails, so the descriptor holds whatever
            // page number the collection was left on.
            descriptor.PageNumber = topCategoriesNotInvoiceExpenditure.PageNumber;
            return result ? FillList(topCategoriesNotInvoiceExpenditure) : null;
        }

        /// <summary>   Previous page. </summary>
        /// <param name="descriptor">   The descriptor. </param>
        /// <returns>   An enumerator that allows foreach to be used to process the Load in this
        ///             collection. </returns>
        public static IEnumerable<SlQvReportTopCategoriesNotInvoicedExpenditure> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            QvReportTopCategoriesNotInvoicedExpenditureCollection topCategoriesNotInvoiceExpenditure = new QvReportTopCategoriesNotInvoicedExpenditureCollection();
            SetLoadParameters(descriptor, topCategoriesNotInvoiceExpenditure);
            // Like NextPage, this steps back from descriptor.PageNumber; the stored page number is
            // the only paging state kept between calls.
            bool result = topCategoriesNotInvoiceExpenditure.PreviousPage(true);
            descriptor.RowCount = result ? topCategoriesNotInvoiceExpenditure.RowCount : 0;
            descriptor.PageNumber = topCategoriesNotInvoiceExpenditure.PageNumber;
            return result ? FillList(topCategoriesNotInvoiceExpenditure) : null;
        }

        /// <summary>   Gets the as data table. </summary>
        /// <param name="descriptor">   The descriptor. </param>
        /// <returns>   The as data table. </returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            QvReportTopCategoriesNotInvoicedExpenditureCollection topCategoriesNotInvoiceExpenditure = new QvReportTopCategoriesNotInvoicedExpenditureCollection();
            SetLoadParameters(descriptor, topCategoriesNotInvoiceExpenditure);
            bool result = topCategoriesNotInvoiceExpenditure.Load();
            descriptor.RowCount = result ? topCategoriesNotInvoiceExpenditure.RowCount : 0;
            // Unlike Load, this also writes back PageNumber, so a page number the business layer
            // adjusts during load reaches the caller.
            descriptor.PageNumber = topCategoriesNotInvoiceExpenditure.PageNumber;
            // Failure gives null in place of a table, matching the list-returning methods.
            return result ? topCategoriesNotInvoiceExpenditure.ConvertToDataTable() : null;
        }

        /// <summary>   Set load parameters. </summary>
        /// <param name="descriptor">   The descriptor. </param>
        /// <param name="report">       The report. </param>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvReportTopCategoriesNotInvoicedExpenditureCollection report)
        {
            // The descriptor is the only source of paging state; the business collection holds
            // none of its own between calls, so these four values must be set on every call.
            report.OrderBy = descriptor.OrderBy;
            report.OrderDirection = descriptor.OrderDirection;
            report.PageNumber = descriptor.PageNumber;
            report.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>   Fill list. </summary>
        /// <param name="reports">  The reports. </param>
        /// <returns>   An enumerator that allows foreach to be used to process the Fill List in this
        ///             collection. </returns>
        internal static IEnumerable<SlQvReportTopCategoriesNotInvoicedExpenditure> FillList(QvReportTopCategoriesNotInvoicedExpenditureCollection reports)
        {
            var list = new List<SlQvReportTopCategoriesNotInvoicedExpenditure>();
            // Each business item is added as an SlQvReportTopCategoriesNotInvoicedExpenditure, so
            // this loop relies on a conversion from the business type to the service type.
            foreach (QvReportTopCategoriesNotInvoicedExpenditure item in reports)
            {
                list.Add(item);
            }

            // The list is filled eagerly, so enumerating the result does not touch the business
            // collection again.
            return list;
        }

        /// <summary>   Values that represent Filter. </summary>
        public enum Filter
        {
            /// <summary>
            /// The only filter; the business collection decides how the args are read for it.
            /// </summary>
            BySearchParameters
        }
    }
}
