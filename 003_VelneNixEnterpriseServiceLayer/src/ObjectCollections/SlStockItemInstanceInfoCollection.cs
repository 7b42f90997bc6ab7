/*
 * Serves StockItemInstanceInfo rows to the service layer by wrapping
 * StockItemInstanceInfoCollection. Each read makes a new collection, applies the descriptor's
 * OrderBy, OrderDirection, PageNumber and RowsPerPage through SetLoadParameters, performs Load,
 * NextPage or PreviousPage, and reports RowCount back on the same descriptor. Loaded rows become
 * SlStockItemInstanceInfo objects through FillList, or a DataTable through GetAsDataTable.
 * AddItems goes the other way, casting service-layer objects back into business objects and adding
 * them to a given collection.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;
using P = VelneNix.Enterprise.BusinessLayer.Objects;
using SL = VelneNix.Enterprise.ServiceLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlStockItemInstanceInfoCollection
    {
        /// <summary>
        /// Unlike the distribution wrappers, these sort keys carry no alias prefix. They reach
        /// collection.OrderBy unchanged.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_IDENTIFIER = "identifier";
        public const string ORDER_BY_EXPIRATIONDATE = "expirationdate";
        public const string ORDER_BY_SERVICEDATE = "servicedate";
        public const string ORDER_BY_INFORMATION = "information";

        public static IEnumerable<SL.SlStockItemInstanceInfo> Load(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockItemInstanceInfoCollection();
            SetLoadParameters(descriptor, collection);

            var success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;

            return success ? FillList(collection) : null;
        }

        public static IEnumerable<SL.SlStockItemInstanceInfo> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // Because the cast works by numeric value, ByDistribution = 5 here selects member 5 of
            // StockItemInstanceInfoCollection.Filter. The args are passed straight through as that
            // filter's arguments.
            var collection = new StockItemInstanceInfoCollection((StockItemInstanceInfoCollection.Filter)filter, args);
            SetLoadParameters(descriptor, collection);

            var success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;

            return success ? FillList(collection) : null;
        }

        public static IEnumerable<SL.SlStockItemInstanceInfo> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockItemInstanceInfoCollection();
            SetLoadParameters(descriptor, collection);

            // The page move starts from descriptor.PageNumber, which SetLoadParameters has already
            // copied into the collection. On failure RowCount becomes 0, but the collection's page
            // number is still written back.
            var success = collection.NextPage(true);
            descriptor.RowCount = success ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;

            return success ? FillList(collection) : null;
        }

        public static IEnumerable<SL.SlStockItemInstanceInfo> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockItemInstanceInfoCollection();
            SetLoadParameters(descriptor, collection);

            var success = collection.PreviousPage(true);
            descriptor.RowCount = success ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;

            return success ? FillList(collection) : null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockItemInstanceInfoCollection();
            SetLoadParameters(descriptor, collection);

            var success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;
            // Unlike the list-returning Load, this also stores the collection's page number in the
            // descriptor.
            descriptor.PageNumber = collection.PageNumber;

            return success ? collection.ConvertToDataTable() : null;
        }

        public static void AddItems(StockItemInstanceInfoCollection itemsCollection, IEnumerable<SL.SlStockItemInstanceInfo> items, bool clear)
        {
            if (itemsCollection == null)
            {
                itemsCollection = new StockItemInstanceInfoCollection();
            }

            // When clear is set, existing contents are removed before the new items are added.
            // Otherwise the items are appended, and duplicates are not checked here.
            if (clear)
            {
                itemsCollection.Clear();
            }

            foreach (var item in items)
            {
                itemsCollection.Add((P.StockItemInstanceInfo)item);
            }
        }

        public static IEnumerable<SL.SlStockItemInstanceInfo> FillList(StockItemInstanceInfoCollection collection)
        {
            var items = new List<SL.SlStockItemInstanceInfo>();

            foreach (P.StockItemInstanceInfo item in collection)
            {
                SL.SlStockItemInstanceInfo sl = (SL.SlStockItemInstanceInfo)item;
                items.Add(sl);
            }

            return items;
        }

        /// <summary>
        /// Runs before each load or page move on the new collection, so the query uses the caller's
        /// sort order, page and page size rather than whatever the freshly constructed collection
        /// holds.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, StockItemInstanceInfoCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }

        public enum Filter
        {
            All = 0,
            ByItemAndLocationSection = 1,
            ByItemAndUser = 2,
            ByPurchaseOrderAndPurchaseRequestOrderItem = 3,
            ByBatch = 4,
            ByDistribution = 5,
            ByItemAndLocation = 6,
            ByIdCollection = 7,
            ByItemLocationAccountAndOrder = 8
        }
    }
}
