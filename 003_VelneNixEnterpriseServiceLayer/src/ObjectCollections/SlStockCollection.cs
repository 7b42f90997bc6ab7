/*
 * Serves stock records to callers of the service layer by wrapping the business-layer
 * StockCollection. Each public method builds a fresh collection and copies ordering and paging
 * from the descriptor into it through SetLoadParameters. It then runs a load or page move and
 * writes the row count back into the descriptor, plus the page number for paging and the table
 * export, before FillList converts the results. No state is kept between calls, so the descriptor
 * carries the paging position from one call to the next. A failed load gives null, not an empty
 * list, and a row count of 0.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlStockCollection
    {
        #region Public Enums

        /// <summary>
        /// Members are cast to StockCollection.Filter by their numeric value, so their order must
        /// match that enum; a member added or moved here must be mirrored there.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            BySearchParameters
        }

        #endregion

        #region Public Constants

        /// <summary>
        /// Values meant for the descriptor's OrderBy, which SetLoadParameters passes to the
        /// business collection unchanged.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_USER = "userid";
        public const string ORDER_BY_LOCATION = "locationid";
        public const string ORDER_BY_STATUS = "isActive";

        #endregion

        #region Public Static Methods

        public static IEnumerable<SlStock> Load(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockCollection();

            SetLoadParameters(descriptor, collection);

            bool result = collection.Load();

            // RowCount is set in both branches, so after a failure the descriptor does not keep a
            // count from an earlier call.
            descriptor.RowCount = result ? collection.RowCount : 0;

            return result ? FillList(collection) : null;
        }

        public static IEnumerable<SlStock> Load(
            SlObjectCollectionDescriptor descriptor,
            Filter filter,
            params object[] args)
        {
            var collection = new StockCollection((StockCollection.Filter)filter, args);

            SetLoadParameters(descriptor, collection);

            bool result = collection.Load();

            descriptor.RowCount = result ? collection.RowCount : 0;

            return result ? FillList(collection) : null;
        }

        public static IEnumerable<SlStock> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockCollection();

            SetLoadParameters(descriptor, collection);

            var result = collection.NextPage(true);

            descriptor.RowCount = result ? collection.RowCount : 0;

            // Unlike Load, paging writes the page the collection ended on back to the descriptor,
            // so repeated NextPage calls advance from it.
            descriptor.PageNumber = collection.PageNumber;

            return result ? FillList(collection) : null;
        }

        public static IEnumerable<SlStock> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockCollection();

            SetLoadParameters(descriptor, collection);

            var result = collection.PreviousPage(true);

            descriptor.RowCount = result ? collection.RowCount : 0;

            descriptor.PageNumber = collection.PageNumber;

            return result ? FillList(collection) : null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockCollection();

            SetLoadParameters(descriptor, collection);

            var result = collection.Load();

            descriptor.RowCount = result ? collection.RowCount : 0;

            descriptor.PageNumber = collection.PageNumber;

            return result ? collection.ConvertToDataTable() : null;
        }

        #endregion

        #region Internal Static Methods

        public static void AddItems(StockCollection itemsCollection, IEnumerable<SlStock> items, bool clear)
        {
            if (itemsCollection == null) { itemsCollection = new StockCollection(); }

            // With clear false the items are appended to what the collection already holds.
            if (clear) { itemsCollection.Clear(); }

            foreach (SlStock modal in items) { itemsCollection.Add((Stock)modal); }
        }

        public static IEnumerable<SlStock> FillList(StockCollection collection)
        {
            var list = new List<SlStock>();

            foreach (Stock item in collection)
            {
                var slItem = (SlStock)item;

                list.Add(slItem);
            }

            return list;
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, StockCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }
        #endregion
    }
}
