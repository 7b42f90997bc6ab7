/*
 * Runs the top-categories expenditure report through the business-layer collection and hands the
 * rows back as service-layer objects or as a DataTable. Every entry point creates a fresh
 * QvReportTopCategoriesExpenditureCollection and applies the descriptor's sort and paging with
 * SetLoadParameters. It then runs one operation (load, next page, previous page or DataTable load)
 * and writes RowCount back to the descriptor. The paging and DataTable methods also write back
 * PageNumber. The descriptor is therefore the only state carried between calls. A failed operation
 * gives RowCount 0 and a null result.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvReportTopCategoriesExpenditureCollection
    {
        /// <summary>
        /// Cast by underlying value to the business-layer Filter, so BySearchParameters (value 0)
        /// maps to that enum's member with value 0.
        /// </summary>
        public enum Filter
        {
            BySearchParameters
        }
        /// <summary>
        /// Unfiltered load: the collection is built without a filter or arguments.
        /// </summary>
        public static IEnumerable<SlQvReportTopCategoriesExpenditure> Load(
            SlObjectCollectionDescriptor descriptor)
        {
            var loadArgs = new QvReportTopCategoriesExpenditureCollection();
            SetLoadParameters(descriptor, loadArgs);

            var loaded = loadArgs.Load();

            descriptor.RowCount = loaded ? loadArgs.RowCount : 0;

            return loaded ? FillList(loadArgs) : null;
        }

        public static IEnumerable<SlQvReportTopCategoriesExpenditure> Load(
            SlObjectCollectionDescriptor descriptor, SlQvReportTopCategoriesExpenditureCollection.Filter filter, params object[] args)
        {
            var loadArgs = new QvReportTopCategoriesExpenditureCollection((QvReportTopCategoriesExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, loadArgs);

            var loaded = loadArgs.Load();

            descriptor.RowCount = loaded ? loadArgs.RowCount : 0;

            return loaded ? FillList(loadArgs) : null;
        }
        /// <summary>
        /// Asynchronous form of the filtered Load; the token is passed to the business-layer
        /// LoadAsync.
        /// </summary>
        public static async Task<IEnumerable<SlQvReportTopCategoriesExpenditure>> LoadAsync(
            SlObjectCollectionDescriptor descriptor, CancellationToken cancellationToken, SlQvReportTopCategoriesExpenditureCollection.Filter filter, params object[] args)
        {
            var loadArgs = new QvReportTopCategoriesExpenditureCollection((QvReportTopCategoriesExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, loadArgs);

            var loaded = await loadArgs.LoadAsync(cancellationToken);

            descriptor.RowCount = loaded ? loadArgs.RowCount : 0;

            return loaded ? FillList(loadArgs) : null;
        }

        /// <summary>
        /// Moves one page forward from the descriptor's current PageNumber and stores the resulting
        /// page back. For example, if the collection ends on page 4 after starting at 3,
        /// descriptor.PageNumber becomes 4.
        /// </summary>
        public static IEnumerable<SlQvReportTopCategoriesExpenditure> NextPage(
            SlObjectCollectionDescriptor descriptor)
        {
            var loadArgs = new QvReportTopCategoriesExpenditureCollection();
            SetLoadParameters(descriptor, loadArgs);

            var loaded = loadArgs.NextPage(true);

            descriptor.RowCount = loaded ? loadArgs.RowCount : 0;
            // Written even when the move fails, so the descriptor always reflects the collection's
            // page after the call.
            descriptor.PageNumber = loadArgs.PageNumber;

            return loaded ? FillList(loadArgs) : null;
        }

        /// <summary>
        /// Mirror of NextPage, stepping one page back from the descriptor's PageNumber and storing
        /// the page the collection lands on.
        /// </summary>
        public static IEnumerable<SlQvReportTopCategoriesExpenditure> PreviousPage(
            SlObjectCollectionDescriptor descriptor)
        {
            var loadArgs = new QvReportTopCategoriesExpenditureCollection();
            SetLoadParameters(descriptor, loadArgs);

            var loaded = loadArgs.PreviousPage(true);

            descriptor.RowCount = loaded ? loadArgs.RowCount : 0;
            descriptor.PageNumber = loadArgs.PageNumber;

            return loaded ? FillList(loadArgs) : null;
        }

        /// <summary>
        /// Performs an unfiltered load but returns the collection's own DataTable conversion
        /// instead of service-layer objects. It also writes the page number back, like the paging
        /// methods.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var loadArgs = new QvReportTopCategoriesExpenditureCollection();
            SetLoadParameters(descriptor, loadArgs);

            var loaded = loadArgs.Load();

            descriptor.RowCount = loaded ? loadArgs.RowCount : 0;
            descriptor.PageNumber = loadArgs.PageNumber;

            return loaded ? loadArgs.ConvertToDataTable() : null;
        }

        #region Private Methods

        /// <summary>
        /// Must run before any load or page move, because those calls read order, direction, page
        /// and page size from the collection.
        /// </summary>
        private static void SetLoadParameters(
            SlObjectCollectionDescriptor descriptor, QvReportTopCategoriesExpenditureCollection report)
        {
            report.OrderBy = descriptor.OrderBy;
            report.OrderDirection = descriptor.OrderDirection;
            report.PageNumber = descriptor.PageNumber;
            report.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds a new list on each call, converting every business-layer item in iteration order.
        /// </summary>
        internal static IEnumerable<SlQvReportTopCategoriesExpenditure> FillList(QvReportTopCategoriesExpenditureCollection reports)
        {
            var entityList = new List<SlQvReportTopCategoriesExpenditure>();
            foreach (BusinessLayer.QueryObjects.QvReportTopCategoriesExpenditure item in reports)
            {
                // The assignment relies on a conversion from the business-layer item to the
                // service-layer type.
                SlQvReportTopCategoriesExpenditure SlItem = item;
                entityList.Add(SlItem);
            }
            return entityList;
        }

        #endregion
    }
}
