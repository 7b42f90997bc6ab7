/*
 * Connects service-layer callers to the business-layer purchase order details collection. Each
 * public method builds a new business-layer collection and copies sort and paging settings from
 * the caller's descriptor into it through SetLoadParameters. It then runs a load or a page move
 * and writes RowCount, and in some methods PageNumber, back to the descriptor. No collection
 * outlives a call, so the descriptor is the only state carried from one request to the next. Rows
 * come back as a list from FillList or as a DataTable, and a failed load gives null; AddItems
 * copies service objects the other way, into a business-layer collection.
 */
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Enterprise.ServiceLayer.Objects;
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlPurchaseOrderDetailsCollection
    {
        /// <summary>
        /// Converted through EnumMap.ByName into the business-layer collection's own Filter before
        /// it is used, so each member here needs a counterpart EnumMap can resolve.
        /// </summary>
        public enum Filter
        {
            All,
            ByPurchaseOrder
        }

        /// <summary>
        /// Loads one page of unfiltered rows using the descriptor's sort and paging values. On
        /// failure it returns null, not an empty list, so callers must test for null; PageNumber is
        /// not copied back here.
        /// </summary>
        public static IEnumerable<SlPurchaseOrderDetails> Load(SlObjectCollectionDescriptor descriptor)
        {
            BusinessLayer.ObjectCollections.PurchaseOrderDetailsCollection PurchaseOrderDetails = new BusinessLayer.ObjectCollections.PurchaseOrderDetailsCollection();

            SetLoadParameters(descriptor, PurchaseOrderDetails);

            bool loaded = PurchaseOrderDetails.Load();
            // Set before the branch, so a failed load resets to 0 any count left in the descriptor
            // by an earlier call.
            descriptor.RowCount = loaded ? (int)PurchaseOrderDetails.RowCount : 0;
            if (loaded == true)
            {
                return FillList(PurchaseOrderDetails);
            }
            return null;
        }

        /// <summary>
        /// Same flow as the unfiltered Load, but the converted filter and args go to the
        /// collection's constructor. Args are passed on as given, so their number and types must
        /// match what the chosen filter expects.
        /// </summary>
        public static IEnumerable<SlPurchaseOrderDetails> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            BusinessLayer.ObjectCollections.PurchaseOrderDetailsCollection PurchaseOrderDetails = new BusinessLayer.ObjectCollections.PurchaseOrderDetailsCollection(EnumMap.ByName<BusinessLayer.ObjectCollections.PurchaseOrderDetailsCollection.Filter>(filter), args);

            SetLoadParameters(descriptor, PurchaseOrderDetails);

            bool loaded = PurchaseOrderDetails.Load();
            descriptor.RowCount = loaded ? (int)PurchaseOrderDetails.RowCount : 0;
            if (loaded == true)
            {
                return FillList(PurchaseOrderDetails);
            }
            return null;
        }

        /// <summary>
        /// Moves one page forward from descriptor.PageNumber. PageNumber is copied back even when
        /// the move fails, so the descriptor tracks where the collection ended up: starting at page
        /// 2, if the collection then reports 3, the next call starts from 3.
        /// </summary>
        public static IEnumerable<SlPurchaseOrderDetails> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            BusinessLayer.ObjectCollections.PurchaseOrderDetailsCollection PurchaseOrderDetails = new BusinessLayer.ObjectCollections.PurchaseOrderDetailsCollection();
            
            SetLoadParameters(descriptor, PurchaseOrderDetails);

            bool loaded = PurchaseOrderDetails.NextPage(true);
            descriptor.RowCount = loaded ? (int)PurchaseOrderDetails.RowCount : 0;
            descriptor.PageNumber = (int)PurchaseOrderDetails.PageNumber;

            if (loaded == true)
            {
                return FillList(PurchaseOrderDetails);
            }
            return null;
        }

        /// <summary>
        /// Mirror of NextPage that moves one page back, with the same write-back of RowCount and
        /// PageNumber.
        /// </summary>
        public static IEnumerable<SlPurchaseOrderDetails> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            BusinessLayer.ObjectCollections.PurchaseOrderDetailsCollection PurchaseOrderDetails = new BusinessLayer.ObjectCollections.PurchaseOrderDetailsCollection();

            SetLoadParameters(descriptor, PurchaseOrderDetails);

            bool loaded = PurchaseOrderDetails.PreviousPage(true);
            descriptor.RowCount = loaded ? (int)PurchaseOrderDetails.RowCount : 0;
            descriptor.PageNumber = (int)PurchaseOrderDetails.PageNumber;

            if (loaded == true)
            {
                return FillList(PurchaseOrderDetails);
            }
            return null;
        }

        /// <summary>
        /// Runs the same load as the unfiltered Load but returns the collection's own DataTable
        /// conversion instead of service objects, and also copies PageNumber back.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            BusinessLayer.ObjectCollections.PurchaseOrderDetailsCollection PurchaseOrderDetails = new BusinessLayer.ObjectCollections.PurchaseOrderDetailsCollection();

            SetLoadParameters(descriptor, PurchaseOrderDetails);

            bool loaded = PurchaseOrderDetails.Load();
            descriptor.RowCount = loaded ? (int)PurchaseOrderDetails.RowCount : 0;
            descriptor.PageNumber = (int)PurchaseOrderDetails.PageNumber;

            if (loaded == true)
            {
                return PurchaseOrderDetails.ConvertToDataTable();
            }
            return null;
        }

        /// <summary>
        /// Appends service objects to a business-layer collection after its existing contents, or
        /// replaces them when clear is true. Each element must be implicitly convertible to what
        /// Add accepts, and a null items sequence throws when the foreach begins.
        /// </summary>
        internal static void AddItems(BusinessLayer.ObjectCollections.PurchaseOrderDetailsCollection itemCollection, IEnumerable<SlPurchaseOrderDetails> items, bool clear)
        {
            if (itemCollection == null)
            {
                itemCollection = new BusinessLayer.ObjectCollections.PurchaseOrderDetailsCollection();
            }

            if (clear)
            {
                itemCollection.Clear();
            }

            foreach (SlPurchaseOrderDetails itemPurchaseOrder in items)
            {
                itemCollection.Add(itemPurchaseOrder);
            }
        }

        /// <summary>
        /// Copies the four sort and paging settings from the descriptor. It must run before Load,
        /// NextPage or PreviousPage, because each call works on a newly built collection that has
        /// no other source for them.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BusinessLayer.ObjectCollections.PurchaseOrderDetailsCollection itemDetails)
        {
            itemDetails.OrderBy = descriptor.OrderBy;
            itemDetails.OrderDirection = descriptor.OrderDirection;
            itemDetails.PageNumber = descriptor.PageNumber;
            itemDetails.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds a new list rather than exposing the business-layer collection. Each element must
        /// convert to SlPurchaseOrderDetails for Add to compile, and there is no null check, so a
        /// null argument throws once iteration starts.
        /// </summary>
        internal static IEnumerable<SlPurchaseOrderDetails> FillList(BusinessLayer.ObjectCollections.PurchaseOrderDetailsCollection itemDetails)
        {
            List<SlPurchaseOrderDetails> result = new List<SlPurchaseOrderDetails>();

            foreach (BusinessLayer.Objects.PurchaseOrderDetails itemPurchaseOrder in itemDetails)
            {
                result.Add(itemPurchaseOrder);
            }

            return result;
        }
    }
}
