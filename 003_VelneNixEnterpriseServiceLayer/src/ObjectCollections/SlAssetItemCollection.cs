/*
 * Wraps AssetItemCollection for the service layer. Each loading method builds a fresh collection,
 * copies ordering and paging from the descriptor through SetLoadParameters, and runs the load. It
 * then writes the row count back to the descriptor, and the page number too in NextPage and
 * GetAsDataTable. Results come back as SlAssetItem objects or a DataTable; a failed load returns
 * null and sets RowCount to 0. The descriptor is the only state kept between calls.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.DAL.Base;

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections {
	/// <summary>
    /// Represents a collection of <see cref="AssetItem"/> objects to be used in service layer.
	/// </summary>
    public static class SlAssetItemCollection
	{
		/// <summary>
		/// The filtered Load casts these values to AssetItemCollection.Filter by their numeric
		/// value, so their order must stay in step with that enum.
		/// </summary>
		public enum Filter
		{
			All,
			BySupplierItem,
            ByLocation
		}
		
        public static IEnumerable<SlAssetItem> Load(SlObjectCollectionDescriptor descriptor) {

            AssetItemCollection itemsCollection = new AssetItemCollection();
            SetLoadParameters(descriptor, itemsCollection);

            var result = itemsCollection.Load();

            descriptor.RowCount = result ? itemsCollection.RowCount : 0;

            return result ? FillList(itemsCollection) : null;
        }

        public static IEnumerable<SlAssetItem> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
            AssetItemCollection itemsCollection = new AssetItemCollection((AssetItemCollection.Filter)filter, args);
            SetLoadParameters(descriptor, itemsCollection);

            var result = itemsCollection.Load();

            descriptor.RowCount = result ? itemsCollection.RowCount : 0;

            return result ? FillList(itemsCollection) : null;
        }
		public static IEnumerable<SlAssetItem> NextPage(SlObjectCollectionDescriptor descriptor) {

            AssetItemCollection itemsCollection = new AssetItemCollection();
            SetLoadParameters(descriptor, itemsCollection);

            // Paging starts from the PageNumber copied out of the descriptor, so the caller must
            // pass back the descriptor from the previous call.
            var result = itemsCollection.NextPage(true);

            descriptor.RowCount = result ? itemsCollection.RowCount : 0;
            // The page the collection ended on is stored back so the next NextPage call continues
            // from it.
            descriptor.PageNumber = itemsCollection.PageNumber;

            return result ? FillList(itemsCollection) : null;
        }

        public static void AddItems(AssetItemCollection itemsCollection, IEnumerable<SlAssetItem> items, bool clear)
        {
            if (itemsCollection == null)
            {
                itemsCollection = new AssetItemCollection();
            }

            // With clear false, the items are appended after whatever the collection already
            // holds.
            if (clear)
            {
                itemsCollection.Clear();
            }

            // Items must not be null, because foreach enumerates it directly.
            foreach (SlAssetItem item in items)
            {
                itemsCollection.Add(item);
            }
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            AssetItemCollection itemsCollection = new AssetItemCollection();
            SetLoadParameters(descriptor, itemsCollection);

            var result = itemsCollection.Load();

            descriptor.RowCount = result ? itemsCollection.RowCount : 0;
            descriptor.PageNumber = itemsCollection.PageNumber;

            return result ? itemsCollection.ConvertToDataTable() : null;
        }
        public static IEnumerable<SlAssetItem> FillList(AssetItemCollection collection)
        {
            List<SlAssetItem> items = new List<SlAssetItem>();
            // Elements are copied into a new list, so later changes to the collection's membership
            // don't alter the returned list.
            foreach (var item in collection)
            {
                // An element that is not an SlAssetItem makes this cast throw
                // InvalidCastException.
                SlAssetItem serviceItem = (SlAssetItem)item;
                items.Add(serviceItem);
            }

            return items;
        }

        /// <summary>
        /// Must run before Load or NextPage, since those read ordering and paging from the
        /// collection.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, AssetItemCollection collection)
        {

            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }
	}
}
