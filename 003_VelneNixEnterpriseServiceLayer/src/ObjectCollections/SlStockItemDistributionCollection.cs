/*
 * Adapts the business-layer StockItemDistributionCollection for service-layer callers. Every
 * public read builds a fresh collection, copies sort and paging settings from the caller's
 * SlObjectCollectionDescriptor into it, and runs one load or page move. It then writes the row
 * count back into that descriptor, and for page moves and DataTable reads also the page number.
 * The descriptor is therefore the only state carried between calls. Results come back either as
 * SlStockItemDistribution objects cast one by one or as a DataTable, and any failed load yields
 * null rather than an empty result.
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
    public static class SlStockItemDistributionCollection
    {
        /// <summary>
        /// Sort keys for descriptor.OrderBy. SetLoadParameters passes the chosen string to the
        /// collection unchanged, so only names the business-layer collection understands will work.
        /// </summary>
        public const string ORDER_BY_ID = "sid.id";
        public const string ORDER_BY_LOCATIONSECTIONNAME = "ls.name";
        public const string ORDER_BY_QUANTITY = "sid.quantity";

        public static IEnumerable<SL.SlStockItemDistribution> Load(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockItemDistributionCollection();
            SetLoadParameters(descriptor, collection);

            var success = collection.Load();
            // On failure RowCount is reset to 0 and the method returns null, so callers must check
            // for null and not just for an empty sequence. PageNumber in the descriptor is not
            // touched by this overload.
            descriptor.RowCount = success ? collection.RowCount : 0;

            return success ? FillList(collection) : null;
        }

        public static IEnumerable<SL.SlStockItemDistribution> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The service-layer Filter is cast by its numeric value, so each member here must keep
            // the same number as its counterpart in StockItemDistributionCollection.Filter; for
            // example, ByStock = 2 maps to that enum's member 2.
            var collection = new StockItemDistributionCollection((StockItemDistributionCollection.Filter)filter, args);
            SetLoadParameters(descriptor, collection);

            var success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;

            return success ? FillList(collection) : null;
        }

        /// <summary>
        /// Paging builds an unfiltered collection, so a filter used in an earlier Load is not
        /// reapplied when moving between pages.
        /// </summary>
        public static IEnumerable<SL.SlStockItemDistribution> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockItemDistributionCollection();
            SetLoadParameters(descriptor, collection);

            var success = collection.NextPage(true);
            descriptor.RowCount = success ? collection.RowCount : 0;
            // Copying the collection's page number back lets the next NextPage or PreviousPage
            // call start from the page just reached.
            descriptor.PageNumber = collection.PageNumber;

            return success ? FillList(collection) : null;
        }

        public static IEnumerable<SL.SlStockItemDistribution> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockItemDistributionCollection();
            SetLoadParameters(descriptor, collection);

            var success = collection.PreviousPage(true);
            descriptor.RowCount = success ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;

            return success ? FillList(collection) : null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockItemDistributionCollection();
            SetLoadParameters(descriptor, collection);

            var success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;

            return success ? collection.ConvertToDataTable() : null;
        }

        public static void AddItems(StockItemDistributionCollection itemsCollection, IEnumerable<SL.SlStockItemDistribution> items, bool clear)
        {
            if (itemsCollection == null)
            {
                itemsCollection = new StockItemDistributionCollection();
            }

            if (clear)
            {
                itemsCollection.Clear();
            }

            foreach (var item in items)
            {
                itemsCollection.Add((P.StockItemDistribution)item);
            }
        }

        public static IEnumerable<SL.SlStockItemDistribution> FillList(StockItemDistributionCollection collection)
        {
            var items = new List<SL.SlStockItemDistribution>();

            // Each business object is converted by an explicit cast to the service-layer type. The
            // result is a fully built List, not a lazy sequence.
            foreach (P.StockItemDistribution item in collection)
            {
                SL.SlStockItemDistribution sl = (SL.SlStockItemDistribution)item;
                items.Add(sl);
            }

            return items;
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, StockItemDistributionCollection collection)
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
            ByStock = 2,
            ByStockItem = 3,
            ByItemAndLocationSection = 4,
            ByIdCollection = 5,
            ByItemAndItemAccount = 6
        }
    }
}
