/*
 * Loads stock requisition item distribution details for service callers by running a
 * business-layer collection and copying its items into service objects. Each loader starts with a
 * new business collection and applies the descriptor's ordering, page number and rows per page
 * before it loads. It records the resulting row count in the descriptor, and in the page and
 * DataTable paths it also records the page number. A failed load returns null and sets RowCount to
 * zero. AddItems fills a caller's business collection from service objects, optionally clearing it
 * first.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using BlStockRequisitionItemDistributionDetailCollection = VelneNix.Enterprise.BusinessLayer.ObjectCollections.StockRequisitionItemDistributionDetailCollection;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlStockRequisitionItemDistributionDetailCollection
    {
        /// <summary>
        /// There are two members, All with value 0 and ByStockRequisitionItemDistribution with
        /// value 1. They are cast by number to the business Filter, so both enums must keep the
        /// same order.
        /// </summary>
        public enum Filter
        {
            All,
            ByStockRequisitionItemDistribution
        }

        public static IEnumerable<SlStockRequisitionItemDistributionDetail> Load(SlObjectCollectionDescriptor descriptor)
        {
            BlStockRequisitionItemDistributionDetailCollection itemsCollection = new BlStockRequisitionItemDistributionDetailCollection();
            SetLoadParameters(descriptor, itemsCollection);

            // A result of false is the only failure signal; it turns into a null return and a
            // RowCount of zero.
            bool flag = itemsCollection.Load();

            descriptor.RowCount = flag ? itemsCollection.RowCount : 0;
            if (flag) return FillList(itemsCollection);
            return null;
        }

        /// <summary>
        /// args are passed with the filter to the business collection, which decides how many
        /// values it expects and of what type.
        /// </summary>
        public static IEnumerable<SlStockRequisitionItemDistributionDetail> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            BlStockRequisitionItemDistributionDetailCollection itemsCollection = new BlStockRequisitionItemDistributionDetailCollection((BlStockRequisitionItemDistributionDetailCollection.Filter)filter, args);
            SetLoadParameters(descriptor, itemsCollection);

            bool flag = itemsCollection.Load();

            descriptor.RowCount = flag ? itemsCollection.RowCount : 0;
            if (flag) return FillList(itemsCollection);
            return null;
        }

        public static IEnumerable<SlStockRequisitionItemDistributionDetail> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            // No filter is given to this collection, so it pages through the unfiltered set even
            // after a filtered Load.
            BlStockRequisitionItemDistributionDetailCollection itemsCollection = new BlStockRequisitionItemDistributionDetailCollection();
            SetLoadParameters(descriptor, itemsCollection);

            bool flag = itemsCollection.NextPage(true);

            descriptor.RowCount = flag ? itemsCollection.RowCount : 0;
            // The page number is copied back even when the step fails, so the descriptor always
            // holds the business collection's current page.
            descriptor.PageNumber = itemsCollection.PageNumber;

            if (flag) return FillList(itemsCollection);
            return null;
        }

        /// <summary>
        /// When clear is false, the given items are added after the entries the collection already
        /// holds.
        /// </summary>
        public static void AddItems(BlStockRequisitionItemDistributionDetailCollection itemsCollection, IEnumerable<SlStockRequisitionItemDistributionDetail> items, bool clear)
        {
            if (itemsCollection == null)
            {
                itemsCollection = new BlStockRequisitionItemDistributionDetailCollection();
            }
            if (clear)
            {
                itemsCollection.Clear();
            }

            foreach (SlStockRequisitionItemDistributionDetail item in items)
            {
                // Add receives a service object, so the service type must convert implicitly to
                // the business item type.
                itemsCollection.Add(item);
            }
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            BlStockRequisitionItemDistributionDetailCollection itemsCollection = new BlStockRequisitionItemDistributionDetailCollection();
            SetLoadParameters(descriptor, itemsCollection);

            // The descriptor's paging settings apply here too, so the DataTable covers the
            // requested page and not necessarily every row.
            bool flag = itemsCollection.Load();
            descriptor.RowCount = flag ? itemsCollection.RowCount : 0;
            descriptor.PageNumber = itemsCollection.PageNumber;

            if (flag) return itemsCollection.ConvertToDataTable();
            return null;
        }

        public static IEnumerable<SlStockRequisitionItemDistributionDetail> FillList(BlStockRequisitionItemDistributionDetailCollection collection)
        {
            List<SlStockRequisitionItemDistributionDetail> list = new List<SlStockRequisitionItemDistributionDetail>();

            foreach (BusinessLayer.Objects.StockRequisitionItemDistributionDetail type in collection)
            {
                // The business object is converted implicitly to the service type before it is
                // added to the returned list.
                SlStockRequisitionItemDistributionDetail sl = type;
                list.Add(sl);
            }

            return list;
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BlStockRequisitionItemDistributionDetailCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }
    }
}
