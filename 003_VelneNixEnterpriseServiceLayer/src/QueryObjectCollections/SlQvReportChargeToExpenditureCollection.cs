/*
 * Exposes the charge-to expenditure report query to the service layer. It builds a
 * QvReportChargeToExpenditureCollection per call, copies sorting and paging from the descriptor,
 * loads synchronously or asynchronously, and converts the rows to service-layer objects or a
 * DataTable. Only the two Load overloads that take a Filter pass search arguments; the others load
 * without one.
 */
namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Threading;
    using System.Threading.Tasks;
    using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
    using VelneNix.Enterprise.BusinessLayer.QueryObjects;
    using VelneNix.Enterprise.ServiceLayer.QueryObjects;
    using VelneNix.Shared.ServiceLayer.Descriptors;

    public static class SlQvReportChargeToExpenditureCollection
    {
        #region ### CONTANTS FIELDS ###

        /// <summary>
        /// Passed to the business layer by numeric cast. For example,
        /// BySearchParametersForExpenditureAndInvoiced has implicit value 1 and becomes the
        /// business-layer Filter member whose value is 1.
        /// </summary>
        public enum Filter
        {
            BySearchParameters,
            BySearchParametersForExpenditureAndInvoiced
        }

        /// <summary>
        /// Column names that callers can place in the descriptor's OrderBy to sort the report.
        /// </summary>
        public const string ORDER_BY_ID = "Charge_ID";
        public const string ORDER_BY_CHARGE_NAME = "Charge_Name";
        public const string ORDER_BY_DESCRIPTION = "Description";
        #endregion

        /// <summary>
        /// Loads the current descriptor page with no filter. Like the filtered overloads, it
        /// returns null and a zero RowCount if loading fails.
        /// </summary>
        public static IEnumerable<SlQvReportChargeToExpenditure> Load(SlObjectCollectionDescriptor descriptor)
        {
            var reportChargeTos = new QvReportChargeToExpenditureCollection();
            SetLoadParameters(descriptor, reportChargeTos);

            var loaded = reportChargeTos.Load();
            descriptor.RowCount = loaded ? reportChargeTos.RowCount : 0;

            return loaded ? FillList(reportChargeTos) : null;
        }

        /// <summary>
        /// The args array is handed to the collection unchanged. Its expected count and order
        /// depend on the chosen filter, and nothing here checks them.
        /// </summary>
        public static IEnumerable<SlQvReportChargeToExpenditure> Load(SlObjectCollectionDescriptor descriptor, SlQvReportChargeToExpenditureCollection.Filter filter, params object[] args)
        {
            var reportChargeTos = new QvReportChargeToExpenditureCollection((QvReportChargeToExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, reportChargeTos);

            var loaded = reportChargeTos.Load();
            descriptor.RowCount = loaded ? reportChargeTos.RowCount : 0;

            return loaded ? FillList(reportChargeTos) : null;
        }

        /// <summary>
        /// An async form of the filtered Load. The cancellation token is passed to the collection's
        /// LoadAsync, and RowCount is set only after the await finishes.
        /// </summary>
        public static async Task<IEnumerable<SlQvReportChargeToExpenditure>> LoadAsync(SlObjectCollectionDescriptor descriptor, CancellationToken cancellationToken, SlQvReportChargeToExpenditureCollection.Filter filter, params object[] args)
        {
            var reportChargeTos = new QvReportChargeToExpenditureCollection((QvReportChargeToExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, reportChargeTos);

            var loaded = await reportChargeTos.LoadAsync(cancellationToken);
            descriptor.RowCount = loaded ? reportChargeTos.RowCount : 0;

            return loaded ? FillList(reportChargeTos) : null;
        }

        /// <summary>
        /// Builds an unfiltered collection, so paging through a filtered result with this method
        /// does not keep the filter. PageNumber is written back from the collection.
        /// </summary>
        public static IEnumerable<SlQvReportChargeToExpenditure> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var reportChargeTos = new QvReportChargeToExpenditureCollection();
            SetLoadParameters(descriptor, reportChargeTos);

            var loaded = reportChargeTos.NextPage(true);
            descriptor.RowCount = loaded ? reportChargeTos.RowCount : 0;
            descriptor.PageNumber = reportChargeTos.PageNumber;

            return loaded ? FillList(reportChargeTos) : null;
        }

        public static IEnumerable<SlQvReportChargeToExpenditure> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var reportChargeTos = new QvReportChargeToExpenditureCollection();
            SetLoadParameters(descriptor, reportChargeTos);

            var loaded = reportChargeTos.PreviousPage(true);
            descriptor.RowCount = loaded ? reportChargeTos.RowCount : 0;
            descriptor.PageNumber = reportChargeTos.PageNumber;

            return loaded ? FillList(reportChargeTos) : null;
        }

        /// <summary>
        /// Returns the current page as a DataTable, or null when loading fails. It also writes
        /// PageNumber back to the descriptor.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var reportChargeTos = new QvReportChargeToExpenditureCollection();
            SetLoadParameters(descriptor, reportChargeTos);

            var loaded = reportChargeTos.Load();

            descriptor.RowCount = loaded ? reportChargeTos.RowCount : 0;
            descriptor.PageNumber = reportChargeTos.PageNumber;

            return loaded ? reportChargeTos.ConvertToDataTable() : null;
        }

        /// <summary>
        /// Must run before each load call because every method creates a new collection.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvReportChargeToExpenditureCollection reportChargeTos)
        {
            reportChargeTos.OrderBy = descriptor.OrderBy;
            reportChargeTos.OrderDirection = descriptor.OrderDirection;
            reportChargeTos.PageNumber = descriptor.PageNumber;
            reportChargeTos.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlQvReportChargeToExpenditure> FillList(QvReportChargeToExpenditureCollection reportChargeTos)
        {
            var list = new List<SlQvReportChargeToExpenditure>();
            foreach (var reportChargeTo in reportChargeTos)
            {
                // The explicit cast converts each business-layer row into the service-layer type
                // as the list is filled.
                list.Add((SlQvReportChargeToExpenditure)reportChargeTo);
            }

            return list;
        }
    }
}
