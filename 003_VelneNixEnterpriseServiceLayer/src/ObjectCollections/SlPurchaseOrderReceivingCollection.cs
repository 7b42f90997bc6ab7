/*
 * Bridges service-layer callers to the business-layer purchase order receiving collection. Each
 * public method constructs a new collection, copies the descriptor's ordering and paging into it
 * through SetLoadParameters, then loads or moves a page. It reports RowCount (zero on failure)
 * and, for paging and DataTable calls, PageNumber back on the descriptor, which therefore carries
 * paging state between requests. Successful loads become a list of service objects or a DataTable,
 * and failures return null. Unlike the other collections, FillList here tolerates a null input and
 * returns an empty list.
 */
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Enterprise.ServiceLayer.Objects;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlPurchaseOrderReceivingCollection
    {
        /// <summary>
        /// Converted to the business-layer Filter by a plain enum cast, which maps by underlying
        /// value, so the order of these members must match the business-layer enum's order.
        /// </summary>
        public enum Filter
        {
            All,
            ByPurchaseOrder
        }

        /// <summary>
        /// Loads one page of all receiving rows. On failure RowCount becomes 0 and null is
        /// returned, so callers must check for null; PageNumber is not copied back.
        /// </summary>
        public static IEnumerable<SlPurchaseOrderReceiving> Load(SlObjectCollectionDescriptor descriptor)
        {
            BusinessLayer.ObjectCollections.PurchaseOrderReceivingCollection purchaseOrderReceiving = new BusinessLayer.ObjectCollections.PurchaseOrderReceivingCollection();

            SetLoadParameters(descriptor, purchaseOrderReceiving);

            bool loaded = purchaseOrderReceiving.Load();
            descriptor.RowCount = loaded ? (int)purchaseOrderReceiving.RowCount : 0;
            if (loaded == true)
            {
                return FillList(purchaseOrderReceiving);
            }
            return null;
        }

        /// <summary>
        /// Same flow as the unfiltered Load with a filter and args passed to the constructor.
        /// Because of the numeric cast, ByPurchaseOrder (value 1) selects whichever business-layer
        /// member has value 1.
        /// </summary>
        public static IEnumerable<SlPurchaseOrderReceiving> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            BusinessLayer.ObjectCollections.PurchaseOrderReceivingCollection purchaseOrderReceiving = new BusinessLayer.ObjectCollections.PurchaseOrderReceivingCollection((BusinessLayer.ObjectCollections.PurchaseOrderReceivingCollection.Filter)filter, args);

            SetLoadParameters(descriptor, purchaseOrderReceiving);

            bool loaded = purchaseOrderReceiving.Load();
            descriptor.RowCount = loaded ? (int)purchaseOrderReceiving.RowCount : 0;
            if (loaded == true)
            {
                return FillList(purchaseOrderReceiving);
            }
            return null;
        }

        /// <summary>
        /// Moves one page forward and copies PageNumber back whether or not the move succeeded,
        /// keeping the descriptor in step with the collection for the next request.
        /// </summary>
        public static IEnumerable<SlPurchaseOrderReceiving> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            BusinessLayer.ObjectCollections.PurchaseOrderReceivingCollection purchaseOrderReceiving = new BusinessLayer.ObjectCollections.PurchaseOrderReceivingCollection();

            SetLoadParameters(descriptor, purchaseOrderReceiving);

            bool loaded = purchaseOrderReceiving.NextPage(true);
            descriptor.RowCount = loaded ? (int)purchaseOrderReceiving.RowCount : 0;
            descriptor.PageNumber = (int)purchaseOrderReceiving.PageNumber;

            if (loaded == true)
            {
                return FillList(purchaseOrderReceiving);
            }
            return null;
        }

        /// <summary>
        /// Moves one page back, with the same RowCount and PageNumber write-back as NextPage and
        /// null on failure.
        /// </summary>
        public static IEnumerable<SlPurchaseOrderReceiving> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            BusinessLayer.ObjectCollections.PurchaseOrderReceivingCollection purchaseOrderReceiving = new BusinessLayer.ObjectCollections.PurchaseOrderReceivingCollection();

            SetLoadParameters(descriptor, purchaseOrderReceiving);

            bool loaded = purchaseOrderReceiving.PreviousPage(true);
            descriptor.RowCount = loaded ? (int)purchaseOrderReceiving.RowCount : 0;
            descriptor.PageNumber = (int)purchaseOrderReceiving.PageNumber;

            if (loaded == true)
            {
                return FillList(purchaseOrderReceiving);
            }
            return null;
        }

        /// <summary>
        /// Loads like the unfiltered Load but returns the collection's DataTable form and also
        /// writes PageNumber back.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            BusinessLayer.ObjectCollections.PurchaseOrderReceivingCollection purchaseOrderReceiving = new BusinessLayer.ObjectCollections.PurchaseOrderReceivingCollection();

            SetLoadParameters(descriptor, purchaseOrderReceiving);

            bool loaded = purchaseOrderReceiving.Load();
            descriptor.RowCount = loaded ? (int)purchaseOrderReceiving.RowCount : 0;
            descriptor.PageNumber = (int)purchaseOrderReceiving.PageNumber;

            if (loaded == true)
            {
                return purchaseOrderReceiving.ConvertToDataTable();
            }
            return null;
        }

        /// <summary>
        /// Copies service receiving objects into a business-layer collection, after existing
        /// entries or in place of them when clear is true. Elements must be implicitly convertible
        /// to what Add takes, and a null orderItems throws when the loop starts.
        /// </summary>
        internal static void AddItems(BusinessLayer.ObjectCollections.PurchaseOrderReceivingCollection itemCollection, IEnumerable<SlPurchaseOrderReceiving> orderItems, bool clear)
        {
            if (itemCollection == null)
            {
                itemCollection = new BusinessLayer.ObjectCollections.PurchaseOrderReceivingCollection();
            }

            if (clear)
            {
                itemCollection.Clear();
            }

            foreach (SlPurchaseOrderReceiving itemPurchaseOrder in orderItems)
            {
                itemCollection.Add(itemPurchaseOrder);
            }
        }

        /// <summary>
        /// Carries sort column, direction, page number and page size from the descriptor to a newly
        /// built collection; it must run before the load or page call.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BusinessLayer.ObjectCollections.PurchaseOrderReceivingCollection items)
        {
            items.OrderBy = descriptor.OrderBy;
            items.OrderDirection = descriptor.OrderDirection;
            items.PageNumber = descriptor.PageNumber;
            items.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Returns a new list of service objects, each relying on conversion from the
        /// business-layer item.
        /// </summary>
        internal static IEnumerable<SlPurchaseOrderReceiving> FillList(BusinessLayer.ObjectCollections.PurchaseOrderReceivingCollection items)
        {
            List<SlPurchaseOrderReceiving> result = new List<SlPurchaseOrderReceiving>();

            // With a null collection the loop is skipped and an empty list comes back instead of
            // an exception.
            if (items != null)
            {
                foreach (BusinessLayer.Objects.PurchaseOrderReceiving item in items)
                {
                    result.Add(item);
                }
            }

            return result;
        }
    }
}
