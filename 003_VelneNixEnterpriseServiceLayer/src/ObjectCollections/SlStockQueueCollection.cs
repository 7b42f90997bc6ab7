/*
 * Serves stock queue records through the service layer by wrapping the business-layer
 * StockQueueCollection. Each call creates a new business collection, applies the descriptor's
 * ordering and paging to it, and then loads or moves a page. It reports RowCount back on the
 * descriptor, plus PageNumber for paging and the table export. Results are converted one by one
 * into SlStockQueue objects, and on failure the list methods return null and GetAsDataTable
 * returns no table. The descriptor is therefore the only place the caller's paging position
 * survives between calls.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlStockQueueCollection
    {
        #region Public Enums

        /// <summary>
        /// Only All exists; it is cast by value to StockQueueCollection.Filter, so any member added
        /// here needs a matching one at the same position there.
        /// </summary>
        public enum Filter
        {
            All
        }

        #endregion

        #region Public Constants

        /// <summary>
        /// Sort keys passed through SetLoadParameters unchanged as the collection's OrderBy.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_STOCKQUEUEACTION = "stockqueueaction";
        public const string ORDER_BY_TOSTOCK = "toStockId";
        public const string ORDER_BY_FROMSTOCK = "fromStockId";

        #endregion

        #region Public Static Methods

        public static IEnumerable<SlStockQueue> Load(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockQueueCollection();

            SetLoadParameters(descriptor, collection);

            var result = collection.Load();

            descriptor.RowCount = result ? collection.RowCount : 0;

            return result ? FillList(collection) : null;
        }

        public static IEnumerable<SlStockQueue> Load(
            SlObjectCollectionDescriptor descriptor,
            Filter filter,
            params object[] args)
        {
            // The filter is converted by its numeric value, and args go to the business collection
            // unchanged.
            var collection = new StockQueueCollection((StockQueueCollection.Filter)filter, args);

            SetLoadParameters(descriptor, collection);

            bool result = collection.Load();

            descriptor.RowCount = result ? collection.RowCount : 0;

            return result ? FillList(collection) : null;
        }

        public static IEnumerable<SlStockQueue> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockQueueCollection();

            SetLoadParameters(descriptor, collection);

            var result = collection.NextPage(true);

            // On failure RowCount becomes 0 but PageNumber is still copied back, so the descriptor
            // reports the collection's page either way.
            descriptor.RowCount = result ? collection.RowCount : 0;

            descriptor.PageNumber = collection.PageNumber;

            return result ? FillList(collection) : null;
        }

        public static IEnumerable<SlStockQueue> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockQueueCollection();

            SetLoadParameters(descriptor, collection);

            var result = collection.PreviousPage(true);

            descriptor.RowCount = result ? collection.RowCount : 0;

            descriptor.PageNumber = collection.PageNumber;

            return result ? FillList(collection) : null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockQueueCollection();

            SetLoadParameters(descriptor, collection);

            var result = collection.Load();

            descriptor.RowCount = result ? collection.RowCount : 0;

            descriptor.PageNumber = collection.PageNumber;

            return result ? collection.ConvertToDataTable() : null;
        }

        #endregion Public Static Methods

        #region Internal Static Methods

        public static void AddItems(StockQueueCollection itemsCollection, IEnumerable<SlStockQueue> items, bool clear)
        {
            if (itemsCollection == null) { itemsCollection = new StockQueueCollection(); }

            if (clear) { itemsCollection.Clear(); }

            // Each SlStockQueue is converted with an explicit cast to StockQueue before adding;
            // clear decides between replacing and appending to the collection's contents.
            foreach (SlStockQueue modal in items) { itemsCollection.Add((StockQueue)modal); }
        }

        public static IEnumerable<SlStockQueue> FillList(StockQueueCollection collection)
        {
            var list = new List<SlStockQueue>();

            // The typed foreach casts every element of the collection to StockQueue before it is
            // converted to SlStockQueue.
            foreach (StockQueue item in collection)
            {
                var slItem = (SlStockQueue)item;

                list.Add(slItem);
            }

            return list;
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, StockQueueCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }

        #endregion Internal Static Methods
    }
}
