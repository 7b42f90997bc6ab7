/*
 * Exposes the expenditure report query to service-layer callers as lists of service-layer report
 * items or as a DataTable, with synchronous, asynchronous and paging variants. Each call creates
 * its own QvReportCategoryExpenditureCollection and applies the descriptor's order, direction,
 * page number and page size before loading. Afterwards it stores the resulting row count in the
 * descriptor, and the paging calls also store the page number. A failed load gives null and a row
 * count of 0, and a successful one gives a list built by FillList.
 */
namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
    using VelneNix.Enterprise.BusinessLayer.QueryObjects;
    using VelneNix.Enterprise.ServiceLayer.QueryObjects;
    using VelneNix.Shared.BusinessLayer.DAL.Base;
    using VelneNix.Shared.ServiceLayer.Descriptors;
    using System.Collections.Generic;
    using System.Data;
    using System.Threading;
    using System.Threading.Tasks;

    public static class SlQvReportCategoryExpenditureCollection
    {
        /// <summary>
        /// Converted by numeric value into the business-layer Filter, so both members must keep the
        /// same order and positions there.
        /// </summary>
        public enum Filter
        {
            BySearchParameters,
            BySearchParametersForExpenditureAndInvoiced
        }

        public const string ORDER_BY_ID = "ID";
        public const string ORDER_BY_NAME = "Name";
        public const string ORDER_BY_CODE = "Code";

        /// <summary>
        /// Loads without a filter. If the load fails, descriptor.RowCount becomes 0 and null is
        /// returned.
        /// </summary>
        public static IEnumerable<SlQvReportCategoryExpenditure> Load(SlObjectCollectionDescriptor descriptor)
        {
            QvReportCategoryExpenditureCollection reportCategories = new QvReportCategoryExpenditureCollection();

            SetLoadParameters(descriptor, reportCategories);

            bool success = reportCategories.Load();
            // Resetting to 0 on failure stops a row count from an earlier request in the same
            // descriptor from surviving a failed one.
            descriptor.RowCount = success ? reportCategories.RowCount : 0;

            if (success)
            {
                return FillList(reportCategories);
            }

            return null;
        }
        /// <summary>
        /// Filtered load. The args array goes straight to the business-layer constructor, and its
        /// meaning depends on which filter is chosen.
        /// </summary>
        public static IEnumerable<SlQvReportCategoryExpenditure> Load(SlObjectCollectionDescriptor descriptor, SlQvReportCategoryExpenditureCollection.Filter filter, params object[] args)
        {
            QvReportCategoryExpenditureCollection reportCategories = new QvReportCategoryExpenditureCollection((QvReportCategoryExpenditureCollection.Filter)filter, args);

            SetLoadParameters(descriptor, reportCategories);

            bool success = reportCategories.Load();
            descriptor.RowCount = success ? reportCategories.RowCount : 0;

            if (success)
            {
                return FillList(reportCategories);
            }

            return null;
        }

        /// <summary>
        /// Async counterpart of the filtered Load. It differs only in awaiting LoadAsync with the
        /// caller's cancellation token. Setting RowCount and converting the items happen after the
        /// await, on the resumed continuation.
        /// </summary>
        public static async Task<IEnumerable<SlQvReportCategoryExpenditure>> LoadAsync(SlObjectCollectionDescriptor descriptor, CancellationToken cancellationToken, SlQvReportCategoryExpenditureCollection.Filter filter, params object[] args)
        {
            QvReportCategoryExpenditureCollection reportCategories = new QvReportCategoryExpenditureCollection((QvReportCategoryExpenditureCollection.Filter)filter, args);

            SetLoadParameters(descriptor, reportCategories);

            bool success = await reportCategories.LoadAsync(cancellationToken);
            descriptor.RowCount = success ? reportCategories.RowCount : 0;

            if (success)
            {
                // The items are converted only after the asynchronous load finishes, so the list
                // reflects the completed load.
                return FillList(reportCategories);
            }

            return null;
        }

        /// <summary>
        /// Asks the collection to advance from descriptor.PageNumber. The collection's resulting
        /// page number replaces the descriptor's, even when the move fails.
        /// </summary>
        public static IEnumerable<SlQvReportCategoryExpenditure> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            QvReportCategoryExpenditureCollection reportCategories = new QvReportCategoryExpenditureCollection();

            SetLoadParameters(descriptor, reportCategories);

            bool success = reportCategories.NextPage(true);
            descriptor.RowCount = success ? reportCategories.RowCount : 0;
            descriptor.PageNumber = reportCategories.PageNumber;

            if (success)
            {
                return FillList(reportCategories);
            }

            return null;
        }

        /// <summary>
        /// Mirror of NextPage that moves back one page. For example, a descriptor on page 2 sends 2
        /// in and receives whatever page the collection reports after the move.
        /// </summary>
        public static IEnumerable<SlQvReportCategoryExpenditure> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            QvReportCategoryExpenditureCollection reportCategories = new QvReportCategoryExpenditureCollection();

            SetLoadParameters(descriptor, reportCategories);

            bool success = reportCategories.PreviousPage(true);
            descriptor.RowCount = success ? reportCategories.RowCount : 0;
            descriptor.PageNumber = reportCategories.PageNumber;

            if (success)
            {
                return FillList(reportCategories);
            }

            return null;
        }

        /// <summary>
        /// Unfiltered load returned as a DataTable produced by the collection rather than as
        /// converted items. It returns null on failure.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            QvReportCategoryExpenditureCollection reportCategories = new QvReportCategoryExpenditureCollection();

            SetLoadParameters(descriptor, reportCategories);

            bool success = reportCategories.Load();
            descriptor.RowCount = success ? reportCategories.RowCount : 0;
            descriptor.PageNumber = reportCategories.PageNumber;

            if (success)
            {
                return reportCategories.ConvertToDataTable();
            }

            return null;
        }

        /// <summary>
        /// Must be called before any load or page move, because the collection starts with its own
        /// default order and paging until these four values are copied over.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvReportCategoryExpenditureCollection reportCategories)
        {
            reportCategories.OrderBy = descriptor.OrderBy;
            reportCategories.OrderDirection = descriptor.OrderDirection;
            reportCategories.PageNumber = descriptor.PageNumber;
            reportCategories.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds a new list with one converted item for each loaded row. If nothing was loaded,
        /// the list is empty rather than null.
        /// </summary>
        internal static IEnumerable<SlQvReportCategoryExpenditure> FillList(QvReportCategoryExpenditureCollection reportCategories)
        {
            List<SlQvReportCategoryExpenditure> list = new List<SlQvReportCategoryExpenditure>();

            foreach (QvReportCategoryExpenditure itemDC in reportCategories)
            {
                list.Add((SlQvReportCategoryExpenditure)itemDC);
            }

            return list;
        }
    }
}
