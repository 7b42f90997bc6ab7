/*
 * Exposes the top-departments pending-expenditure query to the service layer, mirroring the
 * not-invoiced collection but adding named sort keys. Each public method creates a fresh
 * QvReportTopDepartmentsPendingExpenditureCollection and applies the descriptor's ordering and
 * paging through SetLoadParameters. It then loads, awaits a load, or moves one page, and updates
 * the descriptor's RowCount, plus PageNumber for paging and table export. Successful results are
 * converted by FillList or ConvertToDataTable, while failures give null with RowCount 0.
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
    public static class SlQvReportTopDepartmentsPendingExpenditureCollection
    {
        /// <summary>
        /// These are values a caller can place in descriptor.OrderBy. SetLoadParameters passes that
        /// string to the business collection unchanged, so the column text here is exactly what the
        /// query receives.
        /// </summary>
        public const string ORDER_BY_DEPARTMENT_NAME = "Department_Name";
        public const string ORDER_BY_DEPARTMENT_CODE = "Department_Code";
        public const string ORDER_BY_COMPANY_CODE = "Company_Code";
        /// <summary>
        /// The pending-expenditure sort key is the column name Exp12 as it stands, not a name built
        /// from the constant.
        /// </summary>
        public const string ORDER_BY_PENDING_EXPENDITURE = "Exp12";

        /// <summary>
        /// No filter or arguments are given, and the descriptor's PageNumber is not updated by this
        /// overload.
        /// </summary>
        public static IEnumerable<SlQvReportTopDepartmentsPendingExpenditure> Load(SlObjectCollectionDescriptor descriptor)
        {
            var reports = new QvReportTopDepartmentsPendingExpenditureCollection();
            SetLoadParameters(descriptor, reports);

            var success = reports.Load();

            descriptor.RowCount = success ? reports.RowCount : 0;

            if (success) return FillList(reports);

            // Null, not an empty sequence, signals that the load failed.
            return null;
        }

        public enum Filter
        {
            BySearchParameters,
        }

        public static IEnumerable<SlQvReportTopDepartmentsPendingExpenditure> Load(SlObjectCollectionDescriptor descriptor, SlQvReportTopDepartmentsPendingExpenditureCollection.Filter filter, params object[] args)
        {
            // The enum cast works by numeric value, so the service-layer Filter must stay aligned
            // with the business Filter's member values; args are forwarded as given.
            var reports = new QvReportTopDepartmentsPendingExpenditureCollection((QvReportTopDepartmentsPendingExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, reports);

            var success = reports.Load();

            descriptor.RowCount = success ? reports.RowCount : 0;

            if (success) return FillList(reports);

            return null;
        }

        public static async Task<IEnumerable<SlQvReportTopDepartmentsPendingExpenditure>> LoadAsync(SlObjectCollectionDescriptor descriptor,
            CancellationToken cancellationToken,
            Filter filter, params object[] args)
        {
            var reports = new QvReportTopDepartmentsPendingExpenditureCollection((QvReportTopDepartmentsPendingExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, reports);

            // RowCount is set only after the awaited load finishes, and the cancellation token is
            // passed straight to the collection.
            var success = await reports.LoadAsync(cancellationToken);

            descriptor.RowCount = success ? reports.RowCount : 0;

            if (success) return FillList(reports);

            return null;
        }

        public static IEnumerable<SlQvReportTopDepartmentsPendingExpenditure> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var reports = new QvReportTopDepartmentsPendingExpenditureCollection();
            SetLoadParameters(descriptor, reports);

            // The starting page comes from the descriptor, so a caller must pass back the same
            // descriptor it received from the previous paging call.
            var success = reports.NextPage(true);

            descriptor.RowCount = success ? reports.RowCount : 0;
            descriptor.PageNumber = reports.PageNumber;

            if (success) return FillList(reports);

            return null;
        }

        public static IEnumerable<SlQvReportTopDepartmentsPendingExpenditure> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var reports = new QvReportTopDepartmentsPendingExpenditureCollection();
            SetLoadParameters(descriptor, reports);

            var success = reports.PreviousPage(true);

            descriptor.RowCount = success ? reports.RowCount : 0;
            // Written back even on failure, so the descriptor follows the collection's page after
            // the attempt.
            descriptor.PageNumber = reports.PageNumber;

            if (success) return FillList(reports);

            return null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var reports = new QvReportTopDepartmentsPendingExpenditureCollection();
            SetLoadParameters(descriptor, reports);

            // Uses the same load as Load, then returns the collection's DataTable form and also
            // records PageNumber.
            var success = reports.Load();

            descriptor.RowCount = success ? reports.RowCount : 0;
            descriptor.PageNumber = reports.PageNumber;

            if (success)
                return reports.ConvertToDataTable();

            return null;
        }

        static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
            QvReportTopDepartmentsPendingExpenditureCollection report)
        {
            // These four settings are the only descriptor values applied; they are set before any
            // load or page call in this class.
            report.OrderBy = descriptor.OrderBy;
            report.OrderDirection = descriptor.OrderDirection;
            report.PageNumber = descriptor.PageNumber;
            report.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlQvReportTopDepartmentsPendingExpenditure> FillList(
            QvReportTopDepartmentsPendingExpenditureCollection reports)
        {
            // Each call builds a new list, so callers do not share results between calls.
            var list = new List<SlQvReportTopDepartmentsPendingExpenditure>();

            foreach (QvReportTopDepartmentsPendingExpenditure report in reports)
            {
                // Each business report is converted by explicit cast, and items keep the order in
                // which the collection enumerates them.
                list.Add((SlQvReportTopDepartmentsPendingExpenditure)report);
            }

            return list;
        }
    }
}
