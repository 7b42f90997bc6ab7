/*
 * Loads stock requisition item distributions through the business-layer collection and returns
 * them as service-layer objects or as a DataTable. Each public call builds a fresh business
 * collection and copies sort and paging settings into it from the caller's descriptor. It then
 * runs one load or page step and writes the row count back to that descriptor; the paging and
 * table calls also write back the page number. The class keeps no state of its own, so the
 * descriptor is the only thing carried from one call to the next.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlStockItemStockRequisitionItemDistributionCollection
    {
        /// <summary>
        /// Loads without a filter. On failure RowCount becomes 0 and null is returned, so callers
        /// must test for null rather than for an empty sequence.
        /// </summary>
        public static IEnumerable<Objects.SlStockItemStockRequisitionItemDistribution> Load(SlObjectCollectionDescriptor descriptor)
        {
            StockItemStockRequisitionItemDistributionCollection collection = new StockItemStockRequisitionItemDistributionCollection();
            SetLoadParameters(descriptor, collection);
            bool success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;
            if (success == true)
                return FillList(collection);
            else
                return null;
        }

        public static IEnumerable<Objects.SlStockItemStockRequisitionItemDistribution> Load(SlObjectCollectionDescriptor descriptor, SlStockItemStockRequisitionItemDistributionCollection.Filter filter, params object[] args)
        {
            // The explicit enum cast converts by underlying integer, not by name. All is 0 and
            // ByStockRequisitionDistributionIdCollection is 1, so each must sit at the same
            // position in the business-layer Filter. The args array goes to the collection
            // constructor unchanged.
            StockItemStockRequisitionItemDistributionCollection collection = new StockItemStockRequisitionItemDistributionCollection((StockItemStockRequisitionItemDistributionCollection.Filter)filter, args);
            SetLoadParameters(descriptor, collection);
            bool success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;
            if (success == true)
                return FillList(collection);
            else
                return null;
        }

        /// <summary>
        /// The collection is rebuilt on every call, so descriptor.PageNumber is the only cursor.
        /// The step starts from the page stored there.
        /// </summary>
        public static IEnumerable<Objects.SlStockItemStockRequisitionItemDistribution> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            StockItemStockRequisitionItemDistributionCollection collection = new StockItemStockRequisitionItemDistributionCollection();
            SetLoadParameters(descriptor, collection);
            bool success = collection.NextPage(true);
            descriptor.RowCount = success ? collection.RowCount : 0;
            // This line runs whether or not the step succeeded. Copying the page number back is
            // what lets the next NextPage or PreviousPage call continue from here. Neither Load
            // overload does this, so after a Load the descriptor keeps the caller's value.
            descriptor.PageNumber = collection.PageNumber;
            if (success == true)
                return FillList(collection);
            else
                return null;
        }

        /// <summary>
        /// Steps one page back, with the same descriptor round trip as NextPage.
        /// </summary>
        public static IEnumerable<Objects.SlStockItemStockRequisitionItemDistribution> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            StockItemStockRequisitionItemDistributionCollection collection = new StockItemStockRequisitionItemDistributionCollection();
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
        /// Runs the same unfiltered query as Load but returns the collection's own DataTable
        /// conversion instead of service-layer objects. Unlike Load, it also writes the page number
        /// back.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            StockItemStockRequisitionItemDistributionCollection collection = new StockItemStockRequisitionItemDistributionCollection();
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
        /// Copies every business object into a new List in iteration order, so the returned list is
        /// separate from the collection. An empty collection yields an empty list, never null.
        /// </summary>
        public static IEnumerable<Objects.SlStockItemStockRequisitionItemDistribution> FillList(StockItemStockRequisitionItemDistributionCollection collection)
        {
            List<Objects.SlStockItemStockRequisitionItemDistribution> objectCollection = new List<Objects.SlStockItemStockRequisitionItemDistribution>();
            foreach (BusinessLayer.Objects.StockItemStockRequisitionItemDistribution item in collection)
            {
                // This assignment compiles only because a conversion from the business-layer type
                // to the service-layer type is available implicitly.
                Objects.SlStockItemStockRequisitionItemDistribution slObject = item;
                objectCollection.Add(slObject);
            }
            return objectCollection;
        }

        /// <summary>
        /// Copies sort field, direction, page and page size onto the collection. Every loader here
        /// calls it after construction and before the load or page call, so the query runs with the
        /// caller's settings.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, StockItemStockRequisitionItemDistributionCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Passed to the filtered Load, which casts it to the business-layer enum by numeric value,
        /// so reordering these members changes which filter is applied.
        /// </summary>
        public enum Filter
        {
            All,
            ByStockRequisitionDistributionIdCollection,
        }
    }
}
