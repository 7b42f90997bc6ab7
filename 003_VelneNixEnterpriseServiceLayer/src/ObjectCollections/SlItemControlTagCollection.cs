/*
 * Adapts the business-layer ItemControlTagCollection to the service layer. It returns
 * SlItemControlTag lists for plain, filtered and paged loads, and a DataTable for export. Every
 * call builds its own collection, copies order and paging from the descriptor, loads, and reports
 * RowCount back. On failure it sets RowCount to 0 and returns null. AddItems converts service
 * objects back and adds them to a business collection, optionally clearing it first.
 */
#region

using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.Objects.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

#endregion

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlItemControlTagCollection
    {
        /// <summary>
        /// Unfiltered load. Only RowCount is copied back here, not PageNumber.
        /// </summary>
        public static IEnumerable<SlItemControlTag> Load(SlObjectCollectionDescriptor descriptor)
        {
            var itemControlTagCollection = new ItemControlTagCollection();
            SetLoadParameters(descriptor, itemControlTagCollection);

            var loaded = itemControlTagCollection.Load();
            descriptor.RowCount = loaded ? itemControlTagCollection.RowCount : 0;

            return !loaded ? null : FillList(itemControlTagCollection);
        }

        public static IEnumerable<SlItemControlTag> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The service Filter is cast by numeric value, so ByItem (1) becomes the
            // ItemControlTagCollection.Filter member numbered 1. The args are passed through
            // untouched.
            var itemControlTagCollection = new ItemControlTagCollection((ItemControlTagCollection.Filter)filter, args);
            SetLoadParameters(descriptor, itemControlTagCollection);

            var loaded = itemControlTagCollection.Load();
            descriptor.RowCount = loaded ? itemControlTagCollection.RowCount : 0;

            return !loaded ? null : FillList(itemControlTagCollection);
        }

        public static IEnumerable<SlItemControlTag> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var itemControlTagCollection = new ItemControlTagCollection();
            SetLoadParameters(descriptor, itemControlTagCollection);

            // PageNumber is written back from the collection after paging, so the descriptor
            // tracks the current page.
            var loaded = itemControlTagCollection.NextPage(true);
            descriptor.RowCount = loaded ? itemControlTagCollection.RowCount : 0;
            descriptor.PageNumber = itemControlTagCollection.PageNumber;

            return !loaded ? null : FillList(itemControlTagCollection);
        }

        public static IEnumerable<SlItemControlTag> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var itemControlTagCollection = new ItemControlTagCollection();
            SetLoadParameters(descriptor, itemControlTagCollection);

            // RowCount and PageNumber are again taken from the collection once PreviousPage
            // returns.
            var loaded = itemControlTagCollection.PreviousPage(true);
            descriptor.RowCount = loaded ? itemControlTagCollection.RowCount : 0;
            descriptor.PageNumber = itemControlTagCollection.PageNumber;

            return !loaded ? null : FillList(itemControlTagCollection);
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var itemControlTagCollection = new ItemControlTagCollection();
            SetLoadParameters(descriptor, itemControlTagCollection);

            var loaded = itemControlTagCollection.Load();
            descriptor.RowCount = loaded ? itemControlTagCollection.RowCount : 0;
            descriptor.PageNumber = itemControlTagCollection.PageNumber;
            
            return !loaded ? null : itemControlTagCollection.ConvertToDataTable();
        }

        /// <summary>
        /// Each SlItemControlTag is cast to ItemControlTag before Add. With clear true the
        /// collection is emptied first; otherwise the new items follow the existing ones.
        /// </summary>
        internal static void AddItems(ItemControlTagCollection itemControlTagCollection, IEnumerable<SlItemControlTag> itemControlTags, bool clear)
        {
            if (itemControlTagCollection == null)
            {
                itemControlTagCollection = new ItemControlTagCollection();
            }

            if (clear)
            {
                itemControlTagCollection.Clear();
            }

            foreach (var itemControlTag in itemControlTags)
            {
                itemControlTagCollection.Add((ItemControlTag)itemControlTag);
            }
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ItemControlTagCollection collection)
		{
			collection.OrderBy = descriptor.OrderBy;
			collection.OrderDirection = descriptor.OrderDirection;
			collection.PageNumber = descriptor.PageNumber;
			collection.RowsPerPage = descriptor.RowsPerPage;
		}

		internal static IEnumerable<SlItemControlTag> FillList(ItemControlTagCollection collection)
		{
			var list = new List<SlItemControlTag>();

			// The explicitly typed foreach variable casts every element to ItemControlTag,
			// throwing if one is another type. An empty collection yields an empty list, not null.
			foreach (ItemControlTag item in collection)
				list.Add((SlItemControlTag)item);

			return list;
		}

        /// <summary>
        /// Order must match ItemControlTagCollection.Filter, since Load converts by value.
        /// </summary>
        public enum Filter
        {
            All,
            ByItem
        }
    }
}
