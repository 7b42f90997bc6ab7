/*
 * Exposes the business-layer purchase order item details collection to service-layer callers
 * through the same descriptor-driven round trip. Every public method creates a new collection, has
 * SetLoadParameters copy the descriptor's sort column, direction, page number and page size into
 * it, then loads or pages. It writes RowCount back to the descriptor (0 on failure), and in the
 * paging and DataTable methods also PageNumber. Results come back as a list of service objects
 * from FillList, as a DataTable, or as null when loading fails. AddItems does the reverse, moving
 * service objects into a business-layer collection.
 */
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Enterprise.ServiceLayer.Objects;
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlPurchaseOrderItemDetailsCollection
    {
        /// <summary>
        /// Mapped into the business-layer collection's Filter by EnumMap.ByName before it reaches
        /// the constructor.
        /// </summary>
        public enum Filter
        {
            All,
            ByPurchaseOrderItem
        }

        /// <summary>
        /// Returns one page of unfiltered item details. A failed load returns null rather than an
        /// empty sequence and leaves the descriptor's PageNumber as the caller set it.
        /// </summary>
        public static IEnumerable<SlPurchaseOrderItemDetails> Load(SlObjectCollectionDescriptor descriptor)
        {
            BusinessLayer.ObjectCollections.PurchaseOrderItemDetailsCollection PurchaseOrderItemDetails = new BusinessLayer.ObjectCollections.PurchaseOrderItemDetailsCollection();

            SetLoadParameters(descriptor, PurchaseOrderItemDetails);

            bool loaded = PurchaseOrderItemDetails.Load();
            // Written before the success check so a reused descriptor never keeps a stale count
            // after a failed load.
            descriptor.RowCount = loaded ? (int)PurchaseOrderItemDetails.RowCount : 0;
            if (loaded == true)
            {
                return FillList(PurchaseOrderItemDetails);
            }
            return null;
        }

        /// <summary>
        /// Adds a filter to the unfiltered Load. The mapped filter and args are handed to the
        /// constructor as received, so callers must supply the arguments the chosen filter needs.
        /// </summary>
        public static IEnumerable<SlPurchaseOrderItemDetails> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            BusinessLayer.ObjectCollections.PurchaseOrderItemDetailsCollection PurchaseOrderItemDetails = new BusinessLayer.ObjectCollections.PurchaseOrderItemDetailsCollection(EnumMap.ByName<BusinessLayer.ObjectCollections.PurchaseOrderItemDetailsCollection.Filter>(filter), args);

            SetLoadParameters(descriptor, PurchaseOrderItemDetails);

            bool loaded = PurchaseOrderItemDetails.Load();
            descriptor.RowCount = loaded ? (int)PurchaseOrderItemDetails.RowCount : 0;
            if (loaded == true)
            {
                return FillList(PurchaseOrderItemDetails);
            }
            return null;
        }

        /// <summary>
        /// Advances one page from the descriptor's current page. RowCount and PageNumber are both
        /// refreshed before the success check, so even a failed move leaves the descriptor holding
        /// the collection's page number.
        /// </summary>
        public static IEnumerable<SlPurchaseOrderItemDetails> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            BusinessLayer.ObjectCollections.PurchaseOrderItemDetailsCollection PurchaseOrderItemDetails = new BusinessLayer.ObjectCollections.PurchaseOrderItemDetailsCollection();
            
            SetLoadParameters(descriptor, PurchaseOrderItemDetails);

            // The page to start from is the one SetLoadParameters just copied in.
            bool loaded = PurchaseOrderItemDetails.NextPage(true);
            descriptor.RowCount = loaded ? (int)PurchaseOrderItemDetails.RowCount : 0;
            descriptor.PageNumber = (int)PurchaseOrderItemDetails.PageNumber;

            if (loaded == true)
            {
                return FillList(PurchaseOrderItemDetails);
            }
            return null;
        }

        /// <summary>
        /// Steps back one page, with the same write-back and null-on-failure rules as NextPage.
        /// </summary>
        public static IEnumerable<SlPurchaseOrderItemDetails> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            BusinessLayer.ObjectCollections.PurchaseOrderItemDetailsCollection PurchaseOrderItemDetails = new BusinessLayer.ObjectCollections.PurchaseOrderItemDetailsCollection();

            SetLoadParameters(descriptor, PurchaseOrderItemDetails);

            bool loaded = PurchaseOrderItemDetails.PreviousPage(true);
            descriptor.RowCount = loaded ? (int)PurchaseOrderItemDetails.RowCount : 0;
            descriptor.PageNumber = (int)PurchaseOrderItemDetails.PageNumber;

            if (loaded == true)
            {
                return FillList(PurchaseOrderItemDetails);
            }
            return null;
        }

        /// <summary>
        /// Uses the same parameters and Load call as the unfiltered list method, but returns a
        /// DataTable and also updates the descriptor's PageNumber.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            BusinessLayer.ObjectCollections.PurchaseOrderItemDetailsCollection PurchaseOrderItemDetails = new BusinessLayer.ObjectCollections.PurchaseOrderItemDetailsCollection();

            SetLoadParameters(descriptor, PurchaseOrderItemDetails);

            bool loaded = PurchaseOrderItemDetails.Load();
            descriptor.RowCount = loaded ? (int)PurchaseOrderItemDetails.RowCount : 0;
            descriptor.PageNumber = (int)PurchaseOrderItemDetails.PageNumber;

            if (loaded == true)
            {
                return PurchaseOrderItemDetails.ConvertToDataTable();
            }
            return null;
        }

        /// <summary>
        /// Pushes service objects into a business-layer collection. With clear false the new items
        /// follow what is already there; with clear true the collection is emptied first. Each
        /// element must be implicitly convertible to the collection's element type, and a null
        /// items argument throws at the foreach.
        /// </summary>
        internal static void AddItems(BusinessLayer.ObjectCollections.PurchaseOrderItemDetailsCollection itemCollection, IEnumerable<SlPurchaseOrderItemDetails> items, bool clear)
        {
            if (itemCollection == null)
            {
                itemCollection = new BusinessLayer.ObjectCollections.PurchaseOrderItemDetailsCollection();
            }

            if (clear)
            {
                itemCollection.Clear();
            }

            foreach (SlPurchaseOrderItemDetails itemPurchaseOrderItem in items)
            {
                itemCollection.Add(itemPurchaseOrderItem);
            }
        }

        /// <summary>
        /// The only place the descriptor's sort and paging values reach the collection. Every
        /// loader calls it before loading because the collection is always newly constructed.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BusinessLayer.ObjectCollections.PurchaseOrderItemDetailsCollection itemDetails)
        {
            itemDetails.OrderBy = descriptor.OrderBy;
            itemDetails.OrderDirection = descriptor.OrderDirection;
            itemDetails.PageNumber = descriptor.PageNumber;
            itemDetails.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Copies the business-layer items into a new List, relying on each converting to
        /// SlPurchaseOrderItemDetails. The argument is not null-checked, so null throws when the
        /// foreach starts.
        /// </summary>
        internal static IEnumerable<SlPurchaseOrderItemDetails> FillList(BusinessLayer.ObjectCollections.PurchaseOrderItemDetailsCollection itemDetails)
        {
            List<SlPurchaseOrderItemDetails> result = new List<SlPurchaseOrderItemDetails>();

            foreach (BusinessLayer.Objects.PurchaseOrderItemDetails itemPurchaseOrderItem in itemDetails)
            {
                result.Add(itemPurchaseOrderItem);
            }

            return result;
        }
    }
}
