/*
 * Loads stock queue distributions for the service layer and also feeds service-layer items back
 * into a business-layer collection. On the read side, a new business collection takes order and
 * paging settings from the caller's descriptor and performs a single load or page step. Its row
 * count is then written back to the descriptor, along with the page number for the paging and
 * DataTable calls, before the rows are converted. AddItems works in the other direction, clearing
 * the target collection on request and appending each given item.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlStockQueueDistributionCollection
    {
        /// <summary>
        /// On a failed load RowCount is zeroed and null comes back instead of an empty sequence.
        /// </summary>
        public static IEnumerable<Objects.SlStockQueueDistribution> Load(SlObjectCollectionDescriptor descriptor)
        {
            StockQueueDistributionCollection collection = new StockQueueDistributionCollection();
            SetLoadParameters(descriptor, collection);
            bool success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;
            if (success == true)
                return FillList(collection);
            else
                return null;
        }

        public static IEnumerable<Objects.SlStockQueueDistribution> Load(SlObjectCollectionDescriptor descriptor, SlStockQueueDistributionCollection.Filter filter, params object[] args)
        {
            // Filter has only All, with value 0. The cast maps it to whichever business-layer
            // Filter member also has value 0, and args go to the collection constructor as given.
            StockQueueDistributionCollection collection = new StockQueueDistributionCollection((StockQueueDistributionCollection.Filter)filter, args);
            SetLoadParameters(descriptor, collection);
            bool success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;
            if (success == true)
                return FillList(collection);
            else
                return null;
        }

        /// <summary>
        /// No paging state lives in this class: the starting page is read from the descriptor and
        /// the resulting page is stored back into it. Consecutive page calls must therefore share
        /// the same descriptor object.
        /// </summary>
        public static IEnumerable<Objects.SlStockQueueDistribution> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            StockQueueDistributionCollection collection = new StockQueueDistributionCollection();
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
        /// Steps one page back with the same descriptor round trip as NextPage. On failure RowCount
        /// is 0 and null is returned, but PageNumber is still copied from the collection.
        /// </summary>
        public static IEnumerable<Objects.SlStockQueueDistribution> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            StockQueueDistributionCollection collection = new StockQueueDistributionCollection();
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
        /// Returns rows through the collection's DataTable conversion instead of FillList. Like the
        /// paging methods it updates PageNumber, which the plain Load does not.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            StockQueueDistributionCollection collection = new StockQueueDistributionCollection();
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
        /// With clear set to true the collection is emptied first, so the items replace its
        /// contents; with false they are appended after the existing entries. Items must not be
        /// null, because foreach enumerates it directly. Each element goes to Add in the order the
        /// sequence yields it.
        /// </summary>
        public static void AddItems(StockQueueDistributionCollection itemsCollection, IEnumerable<Objects.SlStockQueueDistribution> items, bool clear)
        {
            if (itemsCollection == null)
            {
                itemsCollection = new BusinessLayer.ObjectCollections.StockQueueDistributionCollection();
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
        /// Builds a separate List from the business collection in iteration order. An empty
        /// collection gives an empty list, not null.
        /// </summary>
        public static IEnumerable<Objects.SlStockQueueDistribution> FillList(StockQueueDistributionCollection collection)
        {
            List<Objects.SlStockQueueDistribution> objectCollection = new List<Objects.SlStockQueueDistribution>();
            foreach (BusinessLayer.Objects.StockQueueDistribution item in collection)
            {
                // Relies on an implicit conversion from the business-layer object to its
                // service-layer counterpart.
                Objects.SlStockQueueDistribution slObject = item;
                objectCollection.Add(slObject);
            }
            return objectCollection;
        }

        /// <summary>
        /// Each loader calls this between construction and the load or page call, so sort field,
        /// direction, page number and page size all come from the descriptor.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, StockQueueDistributionCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }
        
        /// <summary>
        /// Its single member, All, is cast by value in the filtered Load.
        /// </summary>
        public enum Filter
        {
            All,
        }
    }
}
