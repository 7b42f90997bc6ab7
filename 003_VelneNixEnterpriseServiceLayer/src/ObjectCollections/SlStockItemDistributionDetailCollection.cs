/*
 * Loads stock item distribution details for service callers through a business-layer collection
 * and converts each item to its service type. Every loader first copies ordering and paging from
 * the descriptor into a new business collection. It then loads data or steps one page forward and
 * reports the row count back through the descriptor. Success yields a list or a DataTable, and
 * failure yields null with RowCount set to zero. AddItems works in the other direction and pushes
 * service objects into a business collection the caller supplies.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using BlStockItemDistributionDetailCollection = VelneNix.Enterprise.BusinessLayer.ObjectCollections.StockItemDistributionDetailCollection;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlStockItemDistributionDetailCollection
    {
        /// <summary>
        /// The filtered Load casts these values by number to the business collection's Filter, so
        /// the order must stay aligned; ByStockItemInstanceInfo is 3, for example.
        /// </summary>
        public enum Filter
        {
            All,
            ByStockItem,
            ByStockItemDistribution,
            ByStockItemInstanceInfo,
            ByStockRequisitionAndLocation
        }

        public static IEnumerable<SlStockItemDistributionDetail> Load(SlObjectCollectionDescriptor descriptor)
        {
            BlStockItemDistributionDetailCollection itemsCollection = new BlStockItemDistributionDetailCollection();
            SetLoadParameters(descriptor, itemsCollection);

            // Nothing is converted unless Load reports success, so a failed load never returns a
            // partial list.
            bool flag = itemsCollection.Load();

            descriptor.RowCount = flag ? itemsCollection.RowCount : 0;
            if (flag) return FillList(itemsCollection);
            return null;
        }

        /// <summary>
        /// The args array goes to the business constructor along with the filter, and what each
        /// filter expects depends on that class.
        /// </summary>
        public static IEnumerable<SlStockItemDistributionDetail> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            BlStockItemDistributionDetailCollection itemsCollection = new BlStockItemDistributionDetailCollection((BlStockItemDistributionDetailCollection.Filter)filter, args);
            SetLoadParameters(descriptor, itemsCollection);

            bool flag = itemsCollection.Load();

            descriptor.RowCount = flag ? itemsCollection.RowCount : 0;
            if (flag) return FillList(itemsCollection);
            return null;
        }

        public static IEnumerable<SlStockItemDistributionDetail> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            // Only the default constructor is used here, so stepping to the next page does not
            // include any filter or args from a filtered Load.
            BlStockItemDistributionDetailCollection itemsCollection = new BlStockItemDistributionDetailCollection();
            SetLoadParameters(descriptor, itemsCollection);

            bool flag = itemsCollection.NextPage(true);

            descriptor.RowCount = flag ? itemsCollection.RowCount : 0;
            // The new page number is written back so that passing the same descriptor again moves
            // one page further.
            descriptor.PageNumber = itemsCollection.PageNumber;

            if (flag) return FillList(itemsCollection);
            return null;
        }

        /// <summary>
        /// When clear is true, existing entries are removed before the new items are added;
        /// otherwise the new items are appended.
        /// </summary>
        public static void AddItems(BlStockItemDistributionDetailCollection itemsCollection, IEnumerable<SlStockItemDistributionDetail> items, bool clear)
        {
            if (itemsCollection == null)
            {
                itemsCollection = new BlStockItemDistributionDetailCollection();
            }
            if (clear)
            {
                itemsCollection.Clear();
            }

            foreach (SlStockItemDistributionDetail item in items)
            {
                // Each service item must be implicitly assignable to the business item type for
                // Add to accept it.
                itemsCollection.Add(item);
            }
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            BlStockItemDistributionDetailCollection itemsCollection = new BlStockItemDistributionDetailCollection();
            SetLoadParameters(descriptor, itemsCollection);

            // This loads with the descriptor's paging settings and returns the business
            // collection's own table conversion instead of service objects.
            bool flag = itemsCollection.Load();
            descriptor.RowCount = flag ? itemsCollection.RowCount : 0;
            descriptor.PageNumber = itemsCollection.PageNumber;

            if (flag) return itemsCollection.ConvertToDataTable();
            return null;
        }

        public static IEnumerable<SlStockItemDistributionDetail> FillList(BlStockItemDistributionDetailCollection collection)
        {
            List<SlStockItemDistributionDetail> list = new List<SlStockItemDistributionDetail>();

            foreach (BusinessLayer.Objects.StockItemDistributionDetail stockItemDistributionDetail in collection)
            {
                // The assignment relies on the business object being implicitly convertible to the
                // service type.
                SlStockItemDistributionDetail slStockItemDistributionDetail = stockItemDistributionDetail;
                list.Add(slStockItemDistributionDetail);
            }

            return list;
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BlStockItemDistributionDetailCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }
    }
}
