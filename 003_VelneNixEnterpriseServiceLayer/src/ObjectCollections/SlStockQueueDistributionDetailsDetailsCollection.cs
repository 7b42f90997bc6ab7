/*
 * Serves stock queue distribution details to the service layer and accepts them back into a
 * business-layer collection. Every read creates a new business collection, applies the caller's
 * descriptor for ordering and paging, and performs one load or page step. It then records the row
 * count in the descriptor, adding the page number for the paging and DataTable calls. Converted
 * rows come back as a list of service-layer objects, as a DataTable, or as null when the step
 * fails. AddItems optionally clears a given business collection and appends service-layer items to
 * it.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlStockQueueDistributionDetailsDetailsCollection
    {
        /// <summary>
        /// Unfiltered load. A false result from the collection sets RowCount to 0 and returns null
        /// rather than an empty list.
        /// </summary>
        public static IEnumerable<Objects.SlStockQueueDistributionDetails> Load(SlObjectCollectionDescriptor descriptor)
        {
            StockQueueDistributionDetailsCollection collection = new StockQueueDistributionDetailsCollection();
            SetLoadParameters(descriptor, collection);
            bool success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;
            if (success == true)
                return FillList(collection);
            else
                return null;
        }

        public static IEnumerable<Objects.SlStockQueueDistributionDetails> Load(SlObjectCollectionDescriptor descriptor, SlStockQueueDistributionDetailsDetailsCollection.Filter filter, params object[] args)
        {
            // The service-layer Filter is cast to the business-layer one by integer value, so All
            // (0) selects the business member numbered 0. Extra args are forwarded untouched.
            StockQueueDistributionDetailsCollection collection = new StockQueueDistributionDetailsCollection((StockQueueDistributionDetailsCollection.Filter)filter, args);
            SetLoadParameters(descriptor, collection);
            bool success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;
            if (success == true)
                return FillList(collection);
            else
                return null;
        }

        /// <summary>
        /// Reads the starting page from the descriptor, advances one page on a fresh collection,
        /// and writes the page reached back. Repeated calls only move forward if they share one
        /// descriptor.
        /// </summary>
        public static IEnumerable<Objects.SlStockQueueDistributionDetails> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            StockQueueDistributionDetailsCollection collection = new StockQueueDistributionDetailsCollection();
            SetLoadParameters(descriptor, collection);
            bool success = collection.NextPage(true);
            descriptor.RowCount = success ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;
            if (success == true)
                return FillList(collection);
            else
                return null;
        }

        /// <summary>
        /// Same round trip as NextPage but one page back. The page number is copied back even when
        /// the step fails.
        /// </summary>
        public static IEnumerable<Objects.SlStockQueueDistributionDetails> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            StockQueueDistributionDetailsCollection collection = new StockQueueDistributionDetailsCollection();
            SetLoadParameters(descriptor, collection);
            bool success = collection.PreviousPage(true);
            descriptor.RowCount = success ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;
            if (success == true)
                return FillList(collection);
            else
                return null;
        }

        /// <summary>
        /// Uses Load's unfiltered query but converts the rows with the collection's DataTable
        /// method, and also stores the page number in the descriptor.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            StockQueueDistributionDetailsCollection collection = new StockQueueDistributionDetailsCollection();
            SetLoadParameters(descriptor, collection);
            bool success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;
            if (success == true)
                return collection.ConvertToDataTable();
            else
                return null;
        }

        /// <summary>
        /// Passing clear as true empties the collection before adding, so it ends up holding
        /// exactly the given items plus nothing older; false appends. A null items sequence throws
        /// when foreach starts enumerating it.
        /// </summary>
        public static void AddItems(StockQueueDistributionDetailsCollection itemsCollection, IEnumerable<Objects.SlStockQueueDistributionDetails> items, bool clear)
        {
            if (itemsCollection == null)
            {
                itemsCollection = new BusinessLayer.ObjectCollections.StockQueueDistributionDetailsCollection();
            }
            if (clear == true)
            {
                itemsCollection.Clear();
            }
            foreach (var item in items)
            {
                itemsCollection.Add(item);
            }
        }

        /// <summary>
        /// Materialises the collection into a new List in iteration order. Zero rows produce an
        /// empty list.
        /// </summary>
        public static IEnumerable<Objects.SlStockQueueDistributionDetails> FillList(StockQueueDistributionDetailsCollection collection)
        {
            List<Objects.SlStockQueueDistributionDetails> objectCollection = new List<Objects.SlStockQueueDistributionDetails>();
            foreach (BusinessLayer.Objects.StockQueueDistributionDetails item in collection)
            {
                // Depends on an implicit conversion from the business-layer details object to the
                // service-layer one.
                Objects.SlStockQueueDistributionDetails slObject = item;
                objectCollection.Add(slObject);
            }
            return objectCollection;
        }

        /// <summary>
        /// Must run before Load, NextPage or PreviousPage on the new collection, as every method
        /// here does, so that all four sort and paging values come from the descriptor.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, StockQueueDistributionDetailsCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }
        
        /// <summary>
        /// Only All exists, and the filtered Load maps it by numeric value onto the business-layer
        /// enum.
        /// </summary>
        public enum Filter
        {
            All,
        }
    }
}
