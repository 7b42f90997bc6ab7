/*
 * Serves the report of top suppliers whose expenditure is not invoiced, turning a service-layer
 * descriptor into calls on the matching business-layer collection. Every public method creates a
 * new report, copies sort order, page number and page size into it, and then loads or pages it
 * once. The outcome is fed back into the descriptor's RowCount, which is 0 when the step fails,
 * and the method then returns null. On success, FillList converts the rows into service-layer
 * objects, or GetAsDataTable returns them as a DataTable. No state lives in the class itself, so
 * any paging position must travel in the descriptor between calls.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using VelneNix.Shared.ServiceLayer.Descriptors;
using QvReportTopSuppliersNotInvoicedExpenditure = VelneNix.Enterprise.BusinessLayer.QueryObjects.QvReportTopSuppliersNotInvoicedExpenditure;
using SlQvReportTopSuppliersNotInvoicedExpenditure = VelneNix.Enterprise.ServiceLayer.QueryObjects.SlQvReportTopSuppliersNotInvoicedExpenditure;
using QvReportTopSuppliersNotInvoicedExpenditureCollection = VelneNix.Enterprise.BusinessLayer.QueryObjectCollections.QvReportTopSuppliersNotInvoicedExpenditureCollection;
namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    /// <summary>
    /// The class is static with no fields, so concurrent calls share nothing here beyond the
    /// descriptors they are given.
    /// </summary>
    public static class SlQvReportTopSuppliersNotInvoicedExpenditureCollection
    {
        #region ISlQueryCollection Members

        /// <summary>
        /// Loads the table.
        /// </summary>
        public static IEnumerable<SlQvReportTopSuppliersNotInvoicedExpenditure> Load(SlObjectCollectionDescriptor descriptor)
        {
            var report = new QvReportTopSuppliersNotInvoicedExpenditureCollection();
            // Sort and paging values must be in the report before Load runs, which is why the copy
            // comes first.
            SetLoadParameters(descriptor, report);

            var result = report.Load();

            // A failed load sets RowCount to 0 and returns null, rather than leaving the
            // descriptor's previous count in place.
            descriptor.RowCount = (result) ? report.RowCount : 0;

            if (result) return FillList(report);
            else return null;
        }

        /// <summary>
        /// Loads the table.
        /// </summary>
        public static IEnumerable<SlQvReportTopSuppliersNotInvoicedExpenditure> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The filter is cast across enums by its underlying number, so the service-layer and
            // business-layer Filter enums must keep matching member order; args pass through
            // untouched.
            var report = new QvReportTopSuppliersNotInvoicedExpenditureCollection((QvReportTopSuppliersNotInvoicedExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, report);

            var result = report.Load();

            descriptor.RowCount = (result) ? report.RowCount : 0;

            if (result) return FillList(report);
            else return null;
        }

        /// <summary>
        /// Loads the table.
        /// </summary>
        public static async Task<IEnumerable<SlQvReportTopSuppliersNotInvoicedExpenditure>> LoadAsync(SlObjectCollectionDescriptor descriptor, CancellationToken cancellationToken, Filter filter, params object[] args)
        {
            var report = new QvReportTopSuppliersNotInvoicedExpenditureCollection((QvReportTopSuppliersNotInvoicedExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, report);
            // Cancellation is delegated entirely to the report's LoadAsync through the given
            // token.
            var result = await report.LoadAsync(cancellationToken);
            // As with the synchronous Load overloads, only RowCount is written back and PageNumber
            // is left unchanged.
            descriptor.RowCount = (result) ? report.RowCount : 0;

            if (result) return FillList(report);
            else return null;
        }

        /// <summary>
        /// Loads the next page.
        /// </summary>
        public static IEnumerable<SlQvReportTopSuppliersNotInvoicedExpenditure> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var report = new QvReportTopSuppliersNotInvoicedExpenditureCollection();
            SetLoadParameters(descriptor, report);

            // The report starts from the page number taken from the descriptor and moves on from
            // there.
            var result = report.NextPage(true);

            descriptor.RowCount = (result) ? report.RowCount : 0;
            // PageNumber is copied back even when the step fails, so the descriptor always shows
            // where the report stopped.
            descriptor.PageNumber = report.PageNumber;

            if (result) return FillList(report);
            else return null;
        }

        /// <summary>
        /// Loads the previous page.
        /// </summary>
        public static IEnumerable<SlQvReportTopSuppliersNotInvoicedExpenditure> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var report = new QvReportTopSuppliersNotInvoicedExpenditureCollection();
            SetLoadParameters(descriptor, report);

            // Mirrors NextPage, moving back from the descriptor's current page.
            var result = report.PreviousPage(true);

            descriptor.RowCount = (result) ? report.RowCount : 0;
            descriptor.PageNumber = report.PageNumber;

            if (result) return FillList(report);
            else return null;
        }

        #endregion
    
        #region Public Methods

        /// <summary>
        /// Gets the table.
        /// </summary>
        public static System.Data.DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var report = new QvReportTopSuppliersNotInvoicedExpenditureCollection();
            SetLoadParameters(descriptor, report);

            var result = report.Load();

            descriptor.RowCount = (result) ? report.RowCount : 0;
            // PageNumber is copied back after a plain Load, which the Load overloads themselves do
            // not do.
            descriptor.PageNumber = report.PageNumber;

            // The DataTable comes straight from the report, so it carries the report's own columns
            // rather than going through FillList.
            if (result) return report.ConvertToDataTable();
            else return null;
		}
		
        #region Filters enum

        /// <summary>
        /// Filters to SlQvReportTopSuppliersNotInvoicedExpenditure.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// Filter by all properties.
            /// </summary>
            BySearchParameters,
        }
        #endregion
		
        #endregion

        #region Private Methods

        /// <summary>
        /// Only these four settings cross from descriptor to report; RowCount and PageNumber flow
        /// back only in the calling methods.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvReportTopSuppliersNotInvoicedExpenditureCollection report)
        {
            report.OrderBy = descriptor.OrderBy;
            report.OrderDirection = descriptor.OrderDirection;
            report.PageNumber = descriptor.PageNumber;
            report.RowsPerPage = descriptor.RowsPerPage;
        }
        #endregion

        /// <summary>
        /// The rows are gathered into a new List, so the caller gets a complete copy rather than an
        /// enumeration over the report.
        /// </summary>
        internal static IEnumerable<SlQvReportTopSuppliersNotInvoicedExpenditure> FillList(QvReportTopSuppliersNotInvoicedExpenditureCollection reports)
        {
            var result = new List<SlQvReportTopSuppliersNotInvoicedExpenditure>();

            foreach (QvReportTopSuppliersNotInvoicedExpenditure item in reports)
            {
                // Adding each row relies on an implicit conversion from the business-layer row
                // type to the service-layer type.
                result.Add(item);
            }

            return result;
        }
    }
}
