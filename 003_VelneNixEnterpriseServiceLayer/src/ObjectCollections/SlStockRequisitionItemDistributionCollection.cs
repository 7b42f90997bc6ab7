/*
 * Exposes StockRequisitionItemDistributionCollection to service-layer code through a fixed
 * sequence. Each call creates a fresh business collection, takes sort and paging settings from an
 * SlObjectCollectionDescriptor, and performs one load or page move. The outcome is written back
 * into that descriptor. Successful reads return SlStockRequisitionItemDistribution objects or a
 * DataTable, while failed ones return null with RowCount set to 0.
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
    public static class SlStockRequisitionItemDistributionCollection
    {
        /// <summary>
        /// Sort keys for descriptor.OrderBy, qualified with the prefixes srid and ls. Whether they
        /// are valid is decided by the collection that receives them through SetLoadParameters.
        /// </summary>
        public const string ORDER_BY_ID = "srid.id";
        public const string ORDER_BY_LOCATIONSECTIONNAME = "ls.name";
        public const string ORDER_BY_QUANTITY = "srid.quantity";

        public static IEnumerable<SL.SlStockRequisitionItemDistribution> Load(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockRequisitionItemDistributionCollection();
            SetLoadParameters(descriptor, collection);

            var success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;

            return success ? FillList(collection) : null;
        }

        /// <summary>
        /// Only this overload applies a Filter, such as ByStockRequisition with its identifying
        /// value in args. The other reads here always build an unfiltered collection.
        /// </summary>
        public static IEnumerable<SL.SlStockRequisitionItemDistribution> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // Enum values convert by number, so the four members here must stay aligned with
            // StockRequisitionItemDistributionCollection.Filter.
            var collection = new StockRequisitionItemDistributionCollection((StockRequisitionItemDistributionCollection.Filter)filter, args);
            SetLoadParameters(descriptor, collection);

            var success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;

            return success ? FillList(collection) : null;
        }

        public static IEnumerable<SL.SlStockRequisitionItemDistribution> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockRequisitionItemDistributionCollection();
            SetLoadParameters(descriptor, collection);

            var success = collection.NextPage(true);
            descriptor.RowCount = success ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;

            return success ? FillList(collection) : null;
        }

        public static IEnumerable<SL.SlStockRequisitionItemDistribution> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockRequisitionItemDistributionCollection();
            SetLoadParameters(descriptor, collection);

            // Whether or not the move succeeds, descriptor.PageNumber is overwritten with the
            // collection's current page, so a failed move still updates the caller's page.
            var success = collection.PreviousPage(true);
            descriptor.RowCount = success ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;

            return success ? FillList(collection) : null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockRequisitionItemDistributionCollection();
            SetLoadParameters(descriptor, collection);

            var success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;

            return success ? collection.ConvertToDataTable() : null;
        }

        public static void AddItems(StockRequisitionItemDistributionCollection itemsCollection, IEnumerable<SL.SlStockRequisitionItemDistribution> items, bool clear)
        {
            if (itemsCollection == null)
            {
                itemsCollection = new StockRequisitionItemDistributionCollection();
            }

            if (clear)
            {
                itemsCollection.Clear();
            }

            foreach (var item in items)
            {
                // Each service-layer object is cast back to the business type before Add, the
                // reverse of the cast in FillList.
                itemsCollection.Add((P.StockRequisitionItemDistribution)item);
            }
        }

        public static IEnumerable<SL.SlStockRequisitionItemDistribution> FillList(StockRequisitionItemDistributionCollection collection)
        {
            var items = new List<SL.SlStockRequisitionItemDistribution>();

            // Iteration names an explicit element type, so every element must be a
            // StockRequisitionItemDistribution or the foreach cast throws.
            foreach (P.StockRequisitionItemDistribution item in collection)
            {
                SL.SlStockRequisitionItemDistribution sl = (SL.SlStockRequisitionItemDistribution)item;
                items.Add(sl);
            }

            return items;
        }

        /// <summary>
        /// Copies exactly four settings; RowCount and the filter are not taken from the descriptor.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, StockRequisitionItemDistributionCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }

        public enum Filter
        {
            All = 0,
            ByItem = 1,
            ByStockRequisition = 2,
            ByStockRequisitionItem = 3
        }
    }
}
