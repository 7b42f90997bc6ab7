/*
 * Connects a service-layer descriptor to the business-layer report of top suppliers by
 * expenditure. Each public method builds a fresh report collection and copies ordering and paging
 * from the descriptor into it. It then runs one load or paging step and writes the resulting row
 * count back into the descriptor. When that step reports failure, the method returns null and sets
 * RowCount to 0. The descriptor therefore works as both input and output, so callers read
 * RowCount, and sometimes PageNumber, from it after each call.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using VelneNix.Shared.ServiceLayer.Descriptors;
using SlQvReportTopSuppliersExpenditure = VelneNix.Enterprise.ServiceLayer.QueryObjects.SlQvReportTopSuppliersExpenditure;
using QvReportTopSuppliersExpenditure = VelneNix.Enterprise.BusinessLayer.QueryObjects.QvReportTopSuppliersExpenditure;
using QvReportTopSuppliersExpenditureCollection = VelneNix.Enterprise.BusinessLayer.QueryObjectCollections.QvReportTopSuppliersExpenditureCollection;
namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    /// <summary>
    /// The class has no fields, so each call works on its own report instance, and only the
    /// descriptor carries state between calls.
    /// </summary>
    public static class SlQvReportTopSuppliersExpenditureCollection
    {
        #region ISlQueryCollection Members

        /// <summary>
        /// Loads the table.
        /// </summary>
        public static IEnumerable<SlQvReportTopSuppliersExpenditure> Load(SlObjectCollectionDescriptor descriptor)
        {
            var report = new QvReportTopSuppliersExpenditureCollection();
            // Ordering and paging are copied in before Load so that the load runs with the
            // caller's page and sort settings.
            SetLoadParameters(descriptor, report);

            var result = report.Load();

            // A failed load overwrites RowCount with 0, so a count left over from an earlier call
            // cannot survive the failure.
            descriptor.RowCount = (result) ? report.RowCount : 0;

            // This overload, like the other Load methods, leaves descriptor.PageNumber as it was,
            // unlike NextPage, PreviousPage and GetAsDataTable.
            if (result) return FillList(report);
            else return null;
        }

        /// <summary>
        /// Loads the table.
        /// </summary>
        public static IEnumerable<SlQvReportTopSuppliersExpenditure> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The cast converts the service-layer Filter to the business-layer Filter by numeric
            // value, so both enums must list their members in the same order; BySearchParameters
            // is 0 in this one.
            var report = new QvReportTopSuppliersExpenditureCollection((QvReportTopSuppliersExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, report);

            var result = report.Load();

            descriptor.RowCount = (result) ? report.RowCount : 0;

            if (result) return FillList(report);
            else return null;
        }

        /// <summary>
        /// Loads the table.
        /// </summary>
        public static async Task<IEnumerable<SlQvReportTopSuppliersExpenditure>> LoadAsync(SlObjectCollectionDescriptor descriptor, CancellationToken cancellationToken, Filter filter, params object[] args)
        {
            var report = new QvReportTopSuppliersExpenditureCollection((QvReportTopSuppliersExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, report);
            // The token is only passed on to the report's LoadAsync; this method does no
            // cancellation check of its own.
            var result = await report.LoadAsync(cancellationToken);
            descriptor.RowCount = (result) ? report.RowCount : 0;

            if (result) return FillList(report);
            else return null;
        }

        /// <summary>
        /// Loads the next page.
        /// </summary>
        public static IEnumerable<SlQvReportTopSuppliersExpenditure> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var report = new QvReportTopSuppliersExpenditureCollection();
            SetLoadParameters(descriptor, report);

            // Paging moves from descriptor.PageNumber, which SetLoadParameters has just copied
            // into the report.
            var result = report.NextPage(true);

            descriptor.RowCount = (result) ? report.RowCount : 0;
            // The page the report ends on is written back, so the caller's next paging call starts
            // from there.
            descriptor.PageNumber = report.PageNumber;

            if (result) return FillList(report);
            else return null;
        }

        /// <summary>
        /// Loads the previous page.
        /// </summary>
        public static IEnumerable<SlQvReportTopSuppliersExpenditure> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var report = new QvReportTopSuppliersExpenditureCollection();
            SetLoadParameters(descriptor, report);

            var result = report.PreviousPage(true);

            descriptor.RowCount = (result) ? report.RowCount : 0;
            // As in NextPage, the resulting page number is written back even when the step fails.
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
            var report = new QvReportTopSuppliersExpenditureCollection();
            SetLoadParameters(descriptor, report);

            var result = report.Load();

            descriptor.RowCount = (result) ? report.RowCount : 0;
            descriptor.PageNumber = report.PageNumber;

            // Returns the report's own DataTable form rather than the service-layer objects that
            // FillList builds.
            if (result) return report.ConvertToDataTable();
            else return null;
		}
		
        #region Filters enum

        /// <summary>
        /// Filters to SlQvReportTopSuppliersExpenditure.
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
        /// Only ordering and paging are copied here; a filter and its arguments reach the report
        /// through its constructor instead.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvReportTopSuppliersExpenditureCollection report)
        {
            report.OrderBy = descriptor.OrderBy;
            report.OrderDirection = descriptor.OrderDirection;
            report.PageNumber = descriptor.PageNumber;
            report.RowsPerPage = descriptor.RowsPerPage;
        }
        #endregion

        /// <summary>
        /// Copies every row into a new list before returning, so the result is fully built and not
        /// read lazily from the report.
        /// </summary>
        internal static IEnumerable<SlQvReportTopSuppliersExpenditure> FillList(QvReportTopSuppliersExpenditureCollection reports)
        {
            var result = new List<SlQvReportTopSuppliersExpenditure>();

            foreach (QvReportTopSuppliersExpenditure item in reports)
            {
                // Each business-layer row is implicitly converted to the service-layer type as it
                // is added.
                result.Add(item);
            }

            return result;
        }
    }
}
