/*
 * Wraps the business-layer QvReportItemExpenditureCollection so service-layer callers can run an
 * item expenditure report query, chosen by a Filter value plus loose arguments, with sorting and
 * paging taken from a descriptor. Each entry point builds a new business collection, applies the
 * descriptor settings through SetLoadParameters and loads either synchronously or asynchronously.
 * It then writes the row count back to the descriptor and converts the rows with FillList,
 * returning null when nothing loaded.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{

    public static class SlQvReportItemExpenditureCollection
    {

        #region Enumerators

        /// <summary>
        /// Cast directly to QvReportItemExpenditureCollection.Filter, so each member converts by
        /// its underlying number (0 to 3); renumbering these members would select a different
        /// business filter.
        /// </summary>
        public enum Filter
        {
            BySearchParameters = 0,
            ByDepartment = 1,
            ByCompany = 2,
            BySearchParametersForExpenditureAndInvoiced = 3
        }

        #endregion

        #region Properties

        public const string ORDER_BY_NAME = "Item_Name";
        public const string ORDER_BY_CODE = "Code";

        #endregion

        #region Methods

        /// <summary>
        /// Variant that reports a possible timeout. timeOutError is set only when Load returns
        /// false while the collection still has a positive RowCount, which is how this method tells
        /// a failed fetch from an empty one.
        /// </summary>
        public static IEnumerable<SlQvReportItemExpenditure> Load(out bool timeOutError, SlObjectCollectionDescriptor descriptor,
                                                                  SlQvReportItemExpenditureCollection.Filter filter, params object[] args)
        {
            timeOutError = false;
            // The args array passes through unchanged, and this method does not check it.
            QvReportItemExpenditureCollection reportItems = new QvReportItemExpenditureCollection((QvReportItemExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, reportItems);

            var rowsLoaded = reportItems.Load();
            if (!rowsLoaded && reportItems.RowCount > 0)
                timeOutError = true;

            descriptor.RowCount = rowsLoaded ? reportItems.RowCount : 0;

            if (rowsLoaded)
                return FillList(reportItems);

            return null;
        }

        /// <summary>
        /// Works like the plain Load but awaits the business LoadAsync with the caller's
        /// cancellation token; it computes no timeout flag.
        /// </summary>
        public static async Task<IEnumerable<SlQvReportItemExpenditure>> LoadAsync(SlObjectCollectionDescriptor descriptor, CancellationToken cancellationToken,
                                                                                   Filter filter, params object[] args)
        {
            QvReportItemExpenditureCollection reportItems = new QvReportItemExpenditureCollection((QvReportItemExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, reportItems);

            bool rowsLoaded = await reportItems.LoadAsync(cancellationToken);
            descriptor.RowCount = rowsLoaded ? reportItems.RowCount : 0;

            if (rowsLoaded)
                return FillList(reportItems);

            return null;
        }

        /// <summary>
        /// Plain synchronous load with no timeout flag; a failed load and an empty result both give
        /// null and a RowCount of 0.
        /// </summary>
        public static IEnumerable<SlQvReportItemExpenditure> Load(SlObjectCollectionDescriptor descriptor,
                                                                  SlQvReportItemExpenditureCollection.Filter filter, params object[] args)
        {
            QvReportItemExpenditureCollection reportItems = new QvReportItemExpenditureCollection((QvReportItemExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, reportItems);

            var rowsLoaded = reportItems.Load();
            descriptor.RowCount = rowsLoaded ? reportItems.RowCount : 0;

            if (rowsLoaded)
                return FillList(reportItems);

            return null;
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvReportItemExpenditureCollection reportItems)
        {
            reportItems.OrderBy = descriptor.OrderBy;
            reportItems.OrderDirection = descriptor.OrderDirection;
            reportItems.PageNumber = descriptor.PageNumber;
            reportItems.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Casts each loaded item explicitly into a new list in enumeration order; a loaded but
        /// empty collection gives an empty list.
        /// </summary>
        internal static IEnumerable<SlQvReportItemExpenditure> FillList(QvReportItemExpenditureCollection reportItems)
        {
            List<SlQvReportItemExpenditure> serviceLayerObjects = new List<SlQvReportItemExpenditure>();
            foreach (var item in reportItems)
            {
                serviceLayerObjects.Add((SlQvReportItemExpenditure)item);
            }
            return serviceLayerObjects;
        }

        #endregion

    }

}
