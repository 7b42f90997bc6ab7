/*
 * Runs the supplier-expenditure report query through the business-layer collection and returns its
 * rows as service-layer objects. Each Load overload builds a QvReportSupplierExpenditureCollection
 * from the filter and arguments, copies sort and paging settings from the descriptor, runs the
 * load, writes the row count back into the descriptor and converts the rows with FillList. A
 * failed load yields null and a RowCount of zero.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvReportSupplierExpenditureCollection
    {
        public const string ORDER_BY_NAME = "Supplier_Name";

        /// <summary>
        /// Same as the overload below, plus an out flag that is set only when Load returns false
        /// while the collection still reports a RowCount above zero; a failure with zero rows
        /// leaves the flag false.
        /// </summary>
        public static IEnumerable<SlQvReportSupplierExpenditure> Load(out Boolean timeOutError,
            SlObjectCollectionDescriptor descriptor, SlQvReportSupplierExpenditureCollection.Filter filter, params object[] args)
        {
            timeOutError = false;

            // The enum cast converts by underlying value, so
            // Filter.BySearchParametersForExpenditureAndInvoiced (value 0) becomes whichever
            // business-layer filter member also has value 0.
            var loadArgs = new QvReportSupplierExpenditureCollection((QvReportSupplierExpenditureCollection.Filter)filter, args);
            // Sort and paging must be copied before Load runs, because the load reads them from
            // the collection.
            SetLoadParameters(descriptor, loadArgs);

            var loaded = loadArgs.Load();
            if (!loaded && loadArgs.RowCount > 0)
                timeOutError = true;

            // Callers read the total from the descriptor, so it is reset to 0 on failure rather
            // than left at its old value.
            descriptor.RowCount = loaded ? loadArgs.RowCount : 0;

            return loaded ? FillList(loadArgs) : null;
        }

        public static IEnumerable<SlQvReportSupplierExpenditure> Load(
            SlObjectCollectionDescriptor descriptor, SlQvReportSupplierExpenditureCollection.Filter filter, params object[] args)
        {
            var loadArgs = new QvReportSupplierExpenditureCollection((QvReportSupplierExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, loadArgs);

            var loaded = loadArgs.Load();

            descriptor.RowCount = loaded ? loadArgs.RowCount : 0;

            return loaded ? FillList(loadArgs) : null;
        }

        /// <summary>
        /// Awaits the business-layer LoadAsync with the caller's token; there is no timeout flag in
        /// this variant.
        /// </summary>
        public static async Task<IEnumerable<SlQvReportSupplierExpenditure>> LoadAsync(
            SlObjectCollectionDescriptor descriptor, CancellationToken cancellationToken, SlQvReportSupplierExpenditureCollection.Filter filter, params object[] args)
        {
            var loadArgs = new QvReportSupplierExpenditureCollection((QvReportSupplierExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, loadArgs);

            var loaded = await loadArgs.LoadAsync(cancellationToken);

            descriptor.RowCount = loaded ? loadArgs.RowCount : 0;

            return loaded ? FillList(loadArgs) : null;
        }

        #region Private Methods

        /// <summary>
        /// Copies order column, direction, page number and page size from the descriptor onto the
        /// collection.
        /// </summary>
        private static void SetLoadParameters(
            SlObjectCollectionDescriptor descriptor, QvReportSupplierExpenditureCollection reportItems)
        {
            reportItems.OrderBy = descriptor.OrderBy;
            reportItems.OrderDirection = descriptor.OrderDirection;
            reportItems.PageNumber = descriptor.PageNumber;
            reportItems.RowsPerPage = descriptor.RowsPerPage;
        }
        internal static IEnumerable<SlQvReportSupplierExpenditure> FillList(QvReportSupplierExpenditureCollection reportItems)
        {
            var entityList = new List<SlQvReportSupplierExpenditure>();
            foreach (BusinessLayer.QueryObjects.QvReportSupplierExpenditure item in reportItems)
            {
                // The assignment relies on a conversion from the business-layer item to the
                // service-layer type.
                SlQvReportSupplierExpenditure SlItem = item;
                entityList.Add(SlItem);
            }
            return entityList;
        }

        #endregion

        /// <summary>
        /// Its members must match the business-layer Filter by numeric value, because Load casts
        /// between the two enums.
        /// </summary>
        public enum Filter
        {
            BySearchParametersForExpenditureAndInvoiced
        }
    }
}
