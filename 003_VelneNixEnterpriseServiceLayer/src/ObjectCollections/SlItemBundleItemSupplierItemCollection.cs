using System; // required for Guid
using System.Web; // required for HttpContext
using System.Data;
using System.Collections;
using System.Collections.Generic;


using VelneNix.Shared.BusinessLayer.Entities.Base;

using VelneNix.Shared.ServiceLayer.Descriptors;

using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;

using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	/// <summary>
	/// This class provides basic methods to manage a collection of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlItemBundleItemSupplierItem"/> instances. 
	/// Assure data consistency and provides services methods to be exposed to the subsystem client tier.
	/// </summary>
	public static class SlItemBundleItemSupplierItemCollection
	{
		/// <summary>
		/// This enumeration can be used to define types of list to be loaded.
		/// </summary>
		public enum Filter
		{
			/// <summary>
			/// Selects all items.
			/// </summary>
			All = 0,

			/// <summary>
			/// Selects a list of items filtered by an item.
			/// </summary>
			ByItem = 1,

			/// <summary>
			/// Selects a list of items filtered by an item bundle.
			/// </summary>
			ByItemBundle = 2,

			/// <summary>
			/// Selects a list of items filtered by a supplier item.
			/// </summary>
			BySupplierItem = 3,
		} // enum Filter

		/// <summary>
		/// This method loads a list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlItemBundleItemSupplierItem"/> instances.
		/// It applies the paging parameters defined on the <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.RowsPerPage"/> and <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.PageNumber"/> properties of <paramref name="descriptor"/>. 
		/// </summary>
		/// <param name="descriptor">
		/// The <see cref="T:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor"/> that defines the properties used to load the collection. 
		/// </param>
		/// <returns>
		/// A list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlItemBundleItemSupplierItem"/> instances.
		/// </returns>
		public static IEnumerable<SlItemBundleItemSupplierItem> Load(SlObjectCollectionDescriptor descriptor)
		{
			// A new business collection is created on every call, so no paging or filter state
			// carries over between calls; the descriptor is the only state kept.
			ItemBundleItemSupplierItemCollection itembundleitemsupplieritems = new ItemBundleItemSupplierItemCollection();

			// Paging and ordering must be copied before Load runs, because the collection reads
			// them while loading; setting them afterwards has no effect on the rows returned.
			SetLoadParameters(descriptor, itembundleitemsupplieritems);

			// Descriptor receives RowCount:
			bool result = itembundleitemsupplieritems.Load();

			// On a failed load the caller sees a row count of zero rather than whatever the
			// collection held, so RowCount never reports rows that were not returned.
			descriptor.RowCount = result ? itembundleitemsupplieritems.RowCount : 0;

			// A false result yields null, not an empty list, so callers must check for null before
			// enumerating.
			if (result)
			{
				return FillList(itembundleitemsupplieritems);
			} // if

			// Null here means the load reported failure; the descriptor has already been updated
			// with a zero row count.
			return null;
		} // Load

		/// <summary>
		/// This method loads a list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlItemBundleItemSupplierItem"/> instances
		/// and applies filters and extra arguments passed as parameters.
		/// Normally the order of the parameters are determined by parameters declared in each filter.
		/// </summary>
		/// <param name="descriptor">
		/// A descriptor that defines the paging parameters.
		/// </param>
		/// <param name="filter">
		/// The filter.
		/// </param>
		/// <param name="args">
		/// Additional load parameters.
		/// </param>
		/// <returns>
		/// A list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlItemBundleItemSupplierItem"/> instances.
		/// </returns>
		public static IEnumerable<SlItemBundleItemSupplierItem> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// Filter and args go to the business collection unchanged; their number, order and
			// types must match what that filter expects, and no check is made here.
			ItemBundleItemSupplierItemCollection itembundleitemsupplieritems = new ItemBundleItemSupplierItemCollection(EnumMap.ByName<ItemBundleItemSupplierItemCollection.Filter>(filter), args);

			// Paging is applied after the filter is set in the constructor, so the page is taken
			// from the filtered rows.
			SetLoadParameters(descriptor, itembundleitemsupplieritems);

			// Descriptor receives RowCount:
			bool result = itembundleitemsupplieritems.Load();

			// Same rule as the unfiltered load: zero rows on failure.
			descriptor.RowCount = result ? itembundleitemsupplieritems.RowCount : 0;

			if (result)
			{
				return FillList(itembundleitemsupplieritems);
			} // if

			return null;
		} // Load

		/// <summary>
		/// This method loads a list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlItemBundleItemSupplierItem"/> instances.
		/// It applies the paging parameters defined on the <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.RowsPerPage"/> and <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.PageNumber"/> properties of <paramref name="descriptor"/>. 
		/// </summary>
		/// <param name="descriptor">
		/// The <see cref="T:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor"/> that defines the properties used to load the collection. 
		/// </param>
		/// <returns>
		/// A list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlItemBundleItemSupplierItem"/> instances.
		/// </returns>
		public static IEnumerable<SlItemBundleItemSupplierItem> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			// NextPage starts from the page number held by the descriptor, since the fresh
			// collection has none of its own.
			ItemBundleItemSupplierItemCollection itembundleitemsupplieritems = new ItemBundleItemSupplierItemCollection();

			// PageNumber must be set here; NextPage moves relative to it, so an unset value starts
			// from the collection's default.
			SetLoadParameters(descriptor, itembundleitemsupplieritems);

			// Descriptor receives RowCount and PageNumber too:
			bool result = itembundleitemsupplieritems.NextPage(true);

			// Unlike Load, PageNumber is written back as well, so the next call continues from the
			// page just reached.
			descriptor.RowCount = result ? itembundleitemsupplieritems.RowCount : 0;
			// PageNumber is copied even when the move failed, so the descriptor reflects whatever
			// page the collection ended on.
			descriptor.PageNumber = itembundleitemsupplieritems.PageNumber;

			if (result)
			{
				return FillList(itembundleitemsupplieritems);
			} // if

			return null;
		} // NextPage

		/// <summary>
		/// This method loads a list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlItemBundleItemSupplierItem"/> instances.
		/// It applies the paging parameters defined on the <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.RowsPerPage"/> and <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.PageNumber"/> properties of <paramref name="descriptor"/>. 
		/// </summary>
		/// <param name="descriptor">
		/// The <see cref="T:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor"/> that defines the properties used to load the collection. 
		/// </param>
		/// <returns>
		/// A list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlItemBundleItemSupplierItem"/> instances.
		/// </returns>
		public static IEnumerable<SlItemBundleItemSupplierItem> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			// PreviousPage mirrors NextPage and relies on the descriptor's current page number.
			ItemBundleItemSupplierItemCollection itembundleitemsupplieritems = new ItemBundleItemSupplierItemCollection();

			SetLoadParameters(descriptor, itembundleitemsupplieritems);

			// Descriptor receives RowCount and PageNumber too:
			bool result = itembundleitemsupplieritems.PreviousPage(true);

			// RowCount is reset to zero on failure while PageNumber is still copied back below.
			descriptor.RowCount = result ? itembundleitemsupplieritems.RowCount : 0;
			descriptor.PageNumber = itembundleitemsupplieritems.PageNumber;

			if (result)
			{
				return FillList(itembundleitemsupplieritems);
			} // if

			return null;
		} // PreviousPage

		/// <summary>
		/// This method loads a list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlItemBundleItemSupplierItem"/> instances.
		/// It applies the paging parameters defined on the <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.RowsPerPage"/> and <see cref="P:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor.PageNumber"/> properties of <paramref name="descriptor"/> and return a <see cref="T:System.Data.DataTable"/> instance. 
		/// </summary>
		/// <param name="descriptor">
		/// The <see cref="T:VelneNix.Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor"/> that defines the properties used to load the collection.
		/// </param>
		/// <returns>
		/// A list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlItemBundleItemSupplierItem"/> instances .
		/// </returns>
		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			// This builds the table from a freshly loaded collection, with the same paging as
			// Load.
			ItemBundleItemSupplierItemCollection itembundleitemsupplieritems = new ItemBundleItemSupplierItemCollection();

			SetLoadParameters(descriptor, itembundleitemsupplieritems);

			// Descriptor receives RowCount and PageNumber too:
			bool result = itembundleitemsupplieritems.Load();

			// Both RowCount and PageNumber are written back here, unlike the list-returning Load.
			descriptor.RowCount = result ? itembundleitemsupplieritems.RowCount : 0;
			descriptor.PageNumber = itembundleitemsupplieritems.PageNumber;

			if (result)
			{
				// The table is produced from the business collection directly, not from the
				// service-layer copies made by FillList.
				return itembundleitemsupplieritems.ConvertToDataTable();
			} // if

			// As with the list methods, a failed load returns null rather than an empty table.
			return null;
		} // GetAsDataTable

		/// <summary>
		/// This method copies a list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlItemBundleItemSupplierItem"/> instances
		/// to a list of <see cref="T:VelneNix.Enterprise.BusinessLayer.Objects.ItemBundleItemSupplierItem"/> instances.
		/// </summary>
		/// <param name="items">
		/// A list of <see cref="T:VelneNix.Enterprise.BusinessLayer.Objects.ItemBundleItemSupplierItem"/> instances in which the content will be copied.
		/// The items are added to the current items.
		/// </param>
		/// <param name="itemBundles">
		/// A list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlItemBundleItemSupplierItem"/> instances you want to copy to the target.
		/// </param>
		/// <param name="clear">
		/// A value indicating whether the collection must be cleared before adding the items.
		/// </param>
		internal static void AddDeliveryLocations(ItemBundleItemSupplierItemCollection items, IEnumerable<SlItemBundleItemSupplierItem> itemBundles, bool clear)
		{
			// A null target is replaced by a local collection, but the caller's reference is not
			// changed, so items added in that case are not visible to the caller.
			if (items == null)
			{
				items = new ItemBundleItemSupplierItemCollection();
			} // if
			
			// With clear set to false, new items are appended to any already present, so
			// duplicates are possible.
			if (clear)
			{
				items.Clear();
			} // if
			
			// A null itemBundles argument throws here; the caller must pass a sequence, which may
			// be empty.
			foreach (SlItemBundleItemSupplierItem item in itemBundles)
			{
				// Each item is converted by an explicit cast; a failing cast stops the loop,
				// leaving the earlier items already added.
				items.Add((ItemBundleItemSupplierItem)item);
			} // foreach
		} // AddDeliveryLocations

		/// <summary>
		/// This is an internal method used to set collection filters based on the descriptor object.
		/// </summary>
		/// <param name="descriptor">
		/// The descriptor that contains the load parameters.
		/// </param>
		/// <param name="collection">
		/// The collection for which the parameters will be set.
		/// </param>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ItemBundleItemSupplierItemCollection collection)
		{
			// Only ordering and paging are copied; filter settings come from the constructor, not
			// from the descriptor.
			collection.OrderBy = descriptor.OrderBy;
			collection.OrderDirection = descriptor.OrderDirection;
			collection.PageNumber = descriptor.PageNumber;
			collection.RowsPerPage = descriptor.RowsPerPage;
		} // SetLoadParameters

		/// <summary>
		/// This method copies a list of <see cref="T:VelneNix.Enterprise.BusinessLayer.Objects.ItemBundleItemSupplierItem"/> instances
		/// to a list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlItemBundleItemSupplierItem"/> instances.
		/// </summary>
		/// <param name="collection">
		/// A list of <see cref="T:VelneNix.Enterprise.BusinessLayer.Objects.ItemBundleItemSupplierItem"/> instances you want to copy.
		/// </param>
		/// <returns>
		/// A list of <see cref="T:VelneNix.Enterprise.ServiceLayer.Objects.SlItemBundleItemSupplierItem"/> instances.
		/// </returns>
		internal static IEnumerable<SlItemBundleItemSupplierItem> FillList(ItemBundleItemSupplierItemCollection collection)
		{
			// A new list is always returned, so an empty collection yields an empty list, never
			// null.
			List<SlItemBundleItemSupplierItem> result = new List<SlItemBundleItemSupplierItem>();

			foreach (ItemBundleItemSupplierItem item in collection)
			{
				// Items are converted one by one through an explicit cast and kept in the
				// collection's enumeration order.
				result.Add((SlItemBundleItemSupplierItem)item);
			} // foreach 

			return result;
		} // FillList
	} // SlItemBundleItemSupplierItemCollection
}
