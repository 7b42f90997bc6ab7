/*
 * Wraps the business-layer query collection for top departments' not-invoiced expenditure and
 * returns its rows as service-layer objects or as a DataTable. Every public method builds a new
 * QvReportTopDepartmentsNotInvoicedExpenditureCollection and copies ordering and paging into it
 * from the SlObjectCollectionDescriptor through SetLoadParameters. It then runs one load or page
 * move and writes the row count back into the same descriptor. Because no collection is kept
 * between calls, the descriptor is the only state that carries paging from one call to the next.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvReportTopDepartmentsNotInvoicedExpenditureCollection
    {
        /// <summary>
        /// Uses the collection's parameterless constructor, so no filter or arguments reach the
        /// query. RowCount is written back, but PageNumber in the descriptor stays as the caller
        /// set it.
        /// </summary>
        public static IEnumerable<SlQvReportTopDepartmentsNotInvoicedExpenditure> Load(SlObjectCollectionDescriptor descriptor)
        {
            var reports = new QvReportTopDepartmentsNotInvoicedExpenditureCollection();
            SetLoadParameters(descriptor, reports);

            var success = reports.Load();

            // A failed load forces RowCount to 0, so the descriptor never keeps a count from an
            // earlier successful call.
            descriptor.RowCount = success ? reports.RowCount : 0;

            if (success) return FillList(reports);

            // Failure is reported as null rather than an empty list, so callers must check for
            // null before enumerating.
            return null;
        }

        public static async Task<IEnumerable<SlQvReportTopDepartmentsNotInvoicedExpenditure>> LoadAsync(SlObjectCollectionDescriptor descriptor,
            CancellationToken cancellationToken,
            Filter filter, params object[] args)
        {
            // The service-layer Filter is cast to the business-layer Filter by numeric value.
            // BySearchParameters (0) therefore selects whichever business filter has value 0, and
            // args are passed on unchanged for that filter.
            var reports = new QvReportTopDepartmentsNotInvoicedExpenditureCollection((QvReportTopDepartmentsNotInvoicedExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, reports);

            // The descriptor is written only after this await completes.
            var success = await reports.LoadAsync(cancellationToken);

            descriptor.RowCount = success ? reports.RowCount : 0;

            if (success) return FillList(reports);

            return null;
        }

        /// <summary>
        /// The loaders convert this enum by cast, so its members must keep the same numeric values
        /// as the business collection's Filter.
        /// </summary>
        public enum Filter
        {
            BySearchParameters,
        }

        public static IEnumerable<SlQvReportTopDepartmentsNotInvoicedExpenditure> Load(SlObjectCollectionDescriptor descriptor, SlQvReportTopDepartmentsNotInvoicedExpenditureCollection.Filter filter, params object[] args)
        {
            var reports = new QvReportTopDepartmentsNotInvoicedExpenditureCollection((QvReportTopDepartmentsNotInvoicedExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, reports);

            var success = reports.Load();

            descriptor.RowCount = success ? reports.RowCount : 0;

            if (success) return FillList(reports);

            return null;
        }

        public static IEnumerable<SlQvReportTopDepartmentsNotInvoicedExpenditure> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var reports = new QvReportTopDepartmentsNotInvoicedExpenditureCollection();
            SetLoadParameters(descriptor, reports);

            var success = reports.NextPage(true);

            descriptor.RowCount = success ? reports.RowCount : 0;
            // PageNumber is copied back whether or not the move succeeded, so the next call starts
            // from the page the collection reports after this attempt.
            descriptor.PageNumber = reports.PageNumber;

            if (success) return FillList(reports);

            return null;
        }

        public static IEnumerable<SlQvReportTopDepartmentsNotInvoicedExpenditure> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var reports = new QvReportTopDepartmentsNotInvoicedExpenditureCollection();
            SetLoadParameters(descriptor, reports);

            var success = reports.PreviousPage(true);

            descriptor.RowCount = success ? reports.RowCount : 0;
            descriptor.PageNumber = reports.PageNumber;

            if (success) return FillList(reports);

            return null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var reports = new QvReportTopDepartmentsNotInvoicedExpenditureCollection();
            SetLoadParameters(descriptor, reports);

            // Loads with the same ordering and paging settings as Load, but hands back the
            // collection's own DataTable conversion instead of service-layer objects.
            var success = reports.Load();

            descriptor.RowCount = success ? reports.RowCount : 0;
            descriptor.PageNumber = reports.PageNumber;

            if (success)
                return reports.ConvertToDataTable();

            return null;
        }

        /// <summary>
        /// Copies only ordering and paging. Filter and args come through the constructor, so this
        /// must run before Load, NextPage or PreviousPage for these settings to be in place.
        /// </summary>
        static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
            QvReportTopDepartmentsNotInvoicedExpenditureCollection report)
        {
            report.OrderBy = descriptor.OrderBy;
            report.OrderDirection = descriptor.OrderDirection;
            report.PageNumber = descriptor.PageNumber;
            report.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlQvReportTopDepartmentsNotInvoicedExpenditure> FillList(
            QvReportTopDepartmentsNotInvoicedExpenditureCollection reports)
        {
            var list = new List<SlQvReportTopDepartmentsNotInvoicedExpenditure>();

            // The foreach casts each item to QvReportTopDepartmentsNotInvoicedExpenditure, so an
            // item of another type throws InvalidCastException.
            foreach (QvReportTopDepartmentsNotInvoicedExpenditure report in reports)
            {
                // Relies on an explicit conversion to the service-layer type. The list keeps the
                // collection's enumeration order.
                list.Add((SlQvReportTopDepartmentsNotInvoicedExpenditure)report);
            }

            return list;
        }
    }
}
