using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    /// <summary>
    /// Class representing a collection of QVE_ITEM_EXPORT records.
    /// </summary>
    public class SlQvItemExportCollection
    {
        /// <summary>
        /// Tells what property is used to order the QvItemExport collection records.
        /// </summary>
        public const string ORDER_BY_ITEM_NAME = "Item_Name";

        /// <summary>
        /// Selects all the constants available for filtering QvItemExport collection.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// These numeric values are cast straight to QvItemExportCollection.Filter in the
            /// filtered Load, so each value here must keep matching the member of that enum with
            /// the same number.
            /// </summary>
            All = 0,
            AllValid = 1,
            BySearchParameters = 2,
        }

        /// <summary>
        /// Loads the QVE_ITEM_EXPORT records.
        /// </summary>
        /// <param name="descriptor">Object that describes the service layer object collection type and parameters.</param>
        /// <returns>The loaded list of QVE_ITEM_EXPORT records.</returns>
        public static IEnumerable<SlQvItemExport> Load(SlObjectCollectionDescriptor descriptor)
        {
            // This collection is built without a filter, so what it loads depends only on the
            // defaults of QvItemExportCollection and the paging and sort settings copied from the
            // descriptor.
            QvItemExportCollection items = new QvItemExportCollection();
            SetLoadParameters(descriptor, items);
            bool hasRows = items.Load();
            // RowCount is written back to the caller's descriptor; when nothing loads it is forced
            // to 0 rather than left at a value from an earlier call. PageNumber is not written
            // back here.
            descriptor.RowCount = hasRows ? items.RowCount : 0;

            // Callers get null, not an empty list, when no rows load, so they must check for null
            // before they enumerate.
            return hasRows ? FillList(items) : null;
        }

        /// <summary>
        /// Loads the QVE_ITEM_EXPORT records using the filter and parameters provided.
        /// </summary>
        /// <param name="descriptor">Object that describes the service layer object collection type and parameters.</param>
        /// <param name="filter">Controls what is loaded by the collection instance.</param>
        /// <param name="args">Parameters that filter to a smaller list of records.</param>
        /// <returns>The loaded list of QvItemExport records.</returns>
        public static IEnumerable<SlQvItemExport> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The service filter is cast by its number, so args must be in the order and types
            // that the business filter of the same number expects.
            QvItemExportCollection items = new QvItemExportCollection((QvItemExportCollection.Filter)filter, args);
            SetLoadParameters(descriptor, items);
            bool hasRows = items.Load();
            descriptor.RowCount = hasRows ? items.RowCount : 0;

            // Null means no rows, the same as the unfiltered overload.
            return hasRows ? FillList(items) : null;
        }

        /// <summary>
        /// Loads the next page of QvItemExport records.
        /// </summary>
        /// <param name="descriptor">Object that describes the service layer object collection type and parameters.</param>
        /// <returns>The loaded list of QvItemExport records.</returns>
        public static IEnumerable<SlQvItemExport> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            QvItemExportCollection items = new QvItemExportCollection();
            // Paging settings must be copied before NextPage, because the collection moves on from
            // the page number that the descriptor supplies.
            SetLoadParameters(descriptor, items);
            bool hasRows = items.NextPage(true);
            descriptor.RowCount = hasRows ? items.RowCount : 0;
            // The page number is copied back even when no rows load, so the descriptor shows the
            // page the collection ended on and the next call starts from there.
            descriptor.PageNumber = items.PageNumber;

            return hasRows ? FillList(items) : null;
        }

        /// <summary>
        /// Loads the previous page of QvItemExport records.
        /// </summary>
        /// <param name="descriptor">Object that describes the service layer object collection type and parameters.</param>
        /// <returns>The loaded list of QvItemExport records.</returns>
        public static IEnumerable<SlQvItemExport> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            QvItemExportCollection items = new QvItemExportCollection();
            // As with NextPage, the descriptor's page number is the starting point, so it has to
            // be set before PreviousPage runs.
            SetLoadParameters(descriptor, items);
            bool hasRows = items.PreviousPage(true);
            descriptor.RowCount = hasRows ? items.RowCount : 0;
            // The page the collection settled on is written back whether or not rows were found.
            descriptor.PageNumber = items.PageNumber;

            return hasRows ? FillList(items) : null;
        }

        /// <summary>
        /// Loads a data table describing existing QvItemExport records.
        /// </summary>
        /// <param name="descriptor">Object that describes the service layer object collection type and parameters.</param>
        /// <returns>The loaded data table containing QvItemExport records.</returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            QvItemExportCollection items = new QvItemExportCollection();
            SetLoadParameters(descriptor, items);
            // This uses Load on the current page, not a page move, so it returns the page named in
            // the descriptor.
            bool hasRows = items.Load();
            descriptor.RowCount = hasRows ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            // Null, not an empty table, is returned when there are no rows.
            return hasRows ? items.ConvertToDataTable() : null;
        }

        /// <summary>
        /// Adds items for a QVE_ITEM_EXPORT collection.
        /// </summary>
        /// <param name="itemCollection">Collection of QVE_ITEM_EXPORT to add the new items.</param>
        /// <param name="items">List of items to be added.</param>
        /// <param name="clear">Tells if the collection must be cleared before adding the new items.</param>
        internal static void AddItems(QvItemExportCollection itemCollection, IEnumerable<SlQvItemExport> items, bool clear)
        {
            if (itemCollection == null) itemCollection = new QvItemExportCollection();
            // When clear is false, items are appended to what the collection already holds, so
            // duplicates are kept.
            if (clear) itemCollection.Clear();

            // Each service item is cast to QvItemExport, so items must hold objects that this cast
            // accepts, and items must not be null.
            foreach (SlQvItemExport item in items)
                itemCollection.Add((QvItemExport)item);
        }

        /// <summary>
        /// Set the collection loading parameters.
        /// </summary>
        /// <param name="descriptor">Object that describes the service layer object collection type and parameters.</param>
        /// <param name="items">QvItemExportCollection that will receive the new parameters.</param>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvItemExportCollection items)
        {
            // Sort column, sort direction, page number and page size all come from the descriptor,
            // so every load in this class follows the caller's paging state.
            items.OrderBy = descriptor.OrderBy;
            items.OrderDirection = descriptor.OrderDirection;
            items.PageNumber = descriptor.PageNumber;
            items.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Fills the QvItemExport collection items on the list.
        /// </summary>
        /// <param name="items">QvItemExportCollection with all items to fill the list.</param>
        /// <returns>A list of QvItemExport items.</returns>
        internal static IEnumerable<SlQvItemExport> FillList(QvItemExportCollection items)
        {
            List<SlQvItemExport> list = new List<SlQvItemExport>();

            // The list keeps the collection's order, which is the order set by OrderBy and
            // OrderDirection.
            foreach (QvItemExport item in items)
            {
                list.Add((SlQvItemExport)item);
            }

            return list;
        }
    }
}
