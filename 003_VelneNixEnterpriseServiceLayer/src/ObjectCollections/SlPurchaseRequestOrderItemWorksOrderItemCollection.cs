/*
 * Wraps the business-layer collection of links between purchase request order items and works
 * order items for service-layer callers. Every load or page move creates a new business
 * collection, receives the descriptor's sort and paging values from SetLoadParameters, and then
 * reports RowCount, and for paging and DataTable calls PageNumber, back through that descriptor.
 * Loaded rows are turned into service-layer objects by FillList or returned as a DataTable, and
 * null signals a failed load. Two internal helpers do the reverse, feeding service-layer items
 * into a business collection.
 */
using System.Collections.Generic;
using System.Data;

using VelneNix.Shared.ServiceLayer.Descriptors;

using VelneNix.Enterprise.ServiceLayer.Objects;

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections {
    public class SlPurchaseRequestOrderItemWorksOrderItemCollection {
        /// <summary>
        /// The filtered Load casts this enum by numeric value: All is 0, ByPurchaseOrderItem 1 and
        /// ByWorksOrderItem 2, so the members must stay in the same order as the business-layer
        /// Filter. The trailing comma adds no member.
        /// </summary>
        public enum Filter { All, ByPurchaseOrderItem, ByWorksOrderItem, };

        /// <summary>
        /// A sort key a caller can set as descriptor.OrderBy; SetLoadParameters hands that value to
        /// the business collection as it is.
        /// </summary>
        public const string ORDER_BY_POSITION = "position";

        public static IEnumerable<SlPurchaseRequestOrderItemWorksOrderItem> Load(SlObjectCollectionDescriptor descriptor) {
            PurchaseRequestOrderItemWorksOrderItemCollection busPurchaseRequestOrderItemWorksOrderItems = new PurchaseRequestOrderItemWorksOrderItemCollection();

            SetLoadParameters(descriptor, busPurchaseRequestOrderItemWorksOrderItems);

            bool loaded = busPurchaseRequestOrderItemWorksOrderItems.Load();

            // RowCount is reset to 0 on a failed load, so a reused descriptor does not report the
            // previous call's count.
            descriptor.RowCount = loaded ? busPurchaseRequestOrderItemWorksOrderItems.RowCount : 0;

            return loaded ? FillList(busPurchaseRequestOrderItemWorksOrderItems) : null;
        }

        /// <summary>
        /// The filter is converted to the business-layer Filter and args travel with it unchanged;
        /// nothing here checks how many args there are or what they hold.
        /// </summary>
        public static IEnumerable<SlPurchaseRequestOrderItemWorksOrderItem> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args) {
            PurchaseRequestOrderItemWorksOrderItemCollection busPurchaseRequestOrderItemWorksOrderItems =
                new PurchaseRequestOrderItemWorksOrderItemCollection((PurchaseRequestOrderItemWorksOrderItemCollection.Filter)filter, args);

            SetLoadParameters(descriptor, busPurchaseRequestOrderItemWorksOrderItems);

            bool loaded = busPurchaseRequestOrderItemWorksOrderItems.Load();

            descriptor.RowCount = loaded ? busPurchaseRequestOrderItemWorksOrderItems.RowCount : 0;

            return loaded ? FillList(busPurchaseRequestOrderItemWorksOrderItems) : null;
        }

        public static IEnumerable<SlPurchaseRequestOrderItemWorksOrderItem> NextPage(SlObjectCollectionDescriptor descriptor) {
            PurchaseRequestOrderItemWorksOrderItemCollection busPurchaseRequestOrderItemWorksOrderItems = new PurchaseRequestOrderItemWorksOrderItemCollection();

            SetLoadParameters(descriptor, busPurchaseRequestOrderItemWorksOrderItems);

            // Moving a page starts from the PageNumber that SetLoadParameters copied in from the
            // descriptor.
            bool loaded = busPurchaseRequestOrderItemWorksOrderItems.NextPage(true);

            descriptor.RowCount = loaded ? busPurchaseRequestOrderItemWorksOrderItems.RowCount : 0;
            // The page number is copied back whether or not the move succeeded, so the caller sees
            // where the collection ended up, while RowCount is 0 after a failure.
            descriptor.PageNumber = busPurchaseRequestOrderItemWorksOrderItems.PageNumber;

            return loaded ? FillList(busPurchaseRequestOrderItemWorksOrderItems) : null;
        }

        public static IEnumerable<SlPurchaseRequestOrderItemWorksOrderItem> PreviousPage(SlObjectCollectionDescriptor descriptor) {
            PurchaseRequestOrderItemWorksOrderItemCollection busPurchaseRequestOrderItemWorksOrderItems = new PurchaseRequestOrderItemWorksOrderItemCollection();

            SetLoadParameters(descriptor, busPurchaseRequestOrderItemWorksOrderItems);

            bool loaded = busPurchaseRequestOrderItemWorksOrderItems.PreviousPage(true);

            descriptor.RowCount = loaded ? busPurchaseRequestOrderItemWorksOrderItems.RowCount : 0;
            descriptor.PageNumber = busPurchaseRequestOrderItemWorksOrderItems.PageNumber;

            return loaded ? FillList(busPurchaseRequestOrderItemWorksOrderItems) : null;
        }

        /// <summary>
        /// Uses the same steps as the unfiltered Load, but returns the business collection's
        /// DataTable form and also writes PageNumber back.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor) {
            PurchaseRequestOrderItemWorksOrderItemCollection busPurchaseRequestOrderItemWorksOrderItems = new PurchaseRequestOrderItemWorksOrderItemCollection();

            SetLoadParameters(descriptor, busPurchaseRequestOrderItemWorksOrderItems);

            bool loaded = busPurchaseRequestOrderItemWorksOrderItems.Load();

            descriptor.RowCount = loaded ? busPurchaseRequestOrderItemWorksOrderItems.RowCount : 0;
            descriptor.PageNumber = busPurchaseRequestOrderItemWorksOrderItems.PageNumber;

            return loaded ? busPurchaseRequestOrderItemWorksOrderItems.ConvertToDataTable() : null;
        }

        /// <summary>
        /// Empties the business collection only when clear is true; otherwise the incoming items
        /// are appended after the ones already there, in the order woItems yields them.
        /// </summary>
        internal static void AddItems(PurchaseRequestOrderItemWorksOrderItemCollection woItemsCollection,
            IEnumerable<SlPurchaseRequestOrderItemWorksOrderItem> woItems, bool clear) {
            if (woItemsCollection == null) {
                woItemsCollection = new PurchaseRequestOrderItemWorksOrderItemCollection();
            }

            if (clear) {
                woItemsCollection.Clear();
            }

            foreach (SlPurchaseRequestOrderItemWorksOrderItem item in woItems) {
                woItemsCollection.Add(item);
            }
        }

        /// <summary>
        /// Has to run before Load, NextPage or PreviousPage so the business collection uses the
        /// caller's sort column, direction, page number and page size.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, PurchaseRequestOrderItemWorksOrderItemCollection woItems) {
            woItems.OrderBy = descriptor.OrderBy;
            woItems.OrderDirection = descriptor.OrderDirection;
            woItems.PageNumber = descriptor.PageNumber;
            woItems.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds a new list in the collection's enumeration order. Within this class it is reached
        /// only after a successful load, and it has no null check on woItems. Each business object
        /// enters the list through an implicit conversion to the service-layer type.
        /// </summary>
        internal static IEnumerable<SlPurchaseRequestOrderItemWorksOrderItem> FillList(PurchaseRequestOrderItemWorksOrderItemCollection woItems) {
            var list = new List<SlPurchaseRequestOrderItemWorksOrderItem>();

            foreach (PurchaseRequestOrderItemWorksOrderItem busPurchaseRequestOrderItemWorksOrderItem in woItems) {
                list.Add(busPurchaseRequestOrderItemWorksOrderItem);
            }

            return list;
        }

        /// <summary>
        /// Follows the same steps as AddItems: it clears the target only when clear is true, then
        /// adds each incoming item in the order the sequence gives them.
        /// </summary>
        internal static void AddPurchaseRequestOrderItemWorksOrderItems(PurchaseRequestOrderItemWorksOrderItemCollection purchaseRequestOrderItemWorksOrderItemCollection, IEnumerable<SlPurchaseRequestOrderItemWorksOrderItem> purchaseRequestOrderItemWorksOrderItems, bool clear) {
            if (purchaseRequestOrderItemWorksOrderItemCollection == null) {
                purchaseRequestOrderItemWorksOrderItemCollection = new PurchaseRequestOrderItemWorksOrderItemCollection();
            }

            if (clear) {
                purchaseRequestOrderItemWorksOrderItemCollection.Clear();
            }

            foreach (SlPurchaseRequestOrderItemWorksOrderItem purchaseRequestOrderItemWorksOrderItem in purchaseRequestOrderItemWorksOrderItems) {
                purchaseRequestOrderItemWorksOrderItemCollection.Add(purchaseRequestOrderItemWorksOrderItem);
            }
        }
    }
}
