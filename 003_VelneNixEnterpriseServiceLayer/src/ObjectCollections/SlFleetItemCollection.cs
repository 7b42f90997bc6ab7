/*
 * Exposes the business-layer FleetItemCollection to service-layer callers through an
 * SlObjectCollectionDescriptor that supplies ordering and paging and receives RowCount and
 * PageNumber afterwards. Every loader works on a newly built collection, configured by
 * SetLoadParameters before loading, so no state is kept between calls except what the descriptor
 * carries. Results come back as a typed list from FillList, as a DataTable, or as null when
 * nothing loaded. Unlike a plain cast, the filter passes through EnumMap.ByName.
 */
using System.Collections.Generic;
using System.Data;

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections {
	public static class SlFleetItemCollection {

		public static IEnumerable<SlFleetItem> Load(SlObjectCollectionDescriptor descriptor) {
			var itemsCollection = new FleetItemCollection();
			SetLoadParameters(descriptor, itemsCollection);

			// Load's boolean decides RowCount, and a RowCount of 0 from either failure or an empty
			// result makes the method return null.
			descriptor.RowCount = itemsCollection.Load() ? itemsCollection.RowCount : 0;

			return descriptor.RowCount > 0 ? FillList(itemsCollection) : null;
		}

		public static IEnumerable<SlFleetItem> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object [] args) {
			// The filter is converted with EnumMap.ByName instead of a numeric cast, so how this
			// Filter's members correspond to FleetItemCollection.Filter is decided inside that
			// helper; args pass through as given.
			var itemsCollection = new FleetItemCollection(EnumMap.ByName<FleetItemCollection.Filter>(filter), args);
			SetLoadParameters(descriptor, itemsCollection);

			descriptor.RowCount = itemsCollection.Load() ? itemsCollection.RowCount : 0;

			return descriptor.RowCount > 0 ? FillList(itemsCollection) : null;
		}

		public static IEnumerable<SlFleetItem> NextPage(SlObjectCollectionDescriptor descriptor) {
			var itemsCollection = new FleetItemCollection();
			SetLoadParameters(descriptor, itemsCollection);

			// The null return depends on NextPage's result, not on RowCount, and the collection's
			// page number is copied back so a following call resumes from it.
			var loaded = itemsCollection.NextPage(true);
			descriptor.RowCount = loaded ? itemsCollection.RowCount : 0;
			descriptor.PageNumber = itemsCollection.PageNumber;

			return loaded ? FillList(itemsCollection) : null;
		}

		public static void AddItems(FleetItemCollection itemsCollection, IEnumerable<SlFleetItem> items, bool clear) {
			if (itemsCollection == null) {
				itemsCollection = new FleetItemCollection();
			}

			// With clear false, new items follow the existing ones.
			if (clear) {
				itemsCollection.Clear();
			}

			foreach (var item in items) {
				itemsCollection.Add(item);
			}
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor) {
			var itemsCollection = new FleetItemCollection();
			SetLoadParameters(descriptor, itemsCollection);

			// This path records PageNumber as well and hands back the collection's DataTable
			// conversion.
			var loaded = itemsCollection.Load();
			descriptor.RowCount = loaded ? itemsCollection.RowCount : 0;
			descriptor.PageNumber = itemsCollection.PageNumber;

			return loaded ? itemsCollection.ConvertToDataTable() : null;
		}

		public static IEnumerable<SlFleetItem> FillList(FleetItemCollection collection) {
			var list = new List<SlFleetItem>();

			// Every item is explicitly cast to SlFleetItem and added to a new list.
			foreach (var item in collection) {
				var obj = (SlFleetItem) item;

				list.Add(obj);
			}

			return list;
		}

		/// <summary>
		/// Called by every loader before it loads, so the collection holds the caller's ordering
		/// and page window.
		/// </summary>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, FleetItemCollection collection) {
			collection.OrderBy = descriptor.OrderBy;
			collection.OrderDirection = descriptor.OrderDirection;
			collection.PageNumber = descriptor.PageNumber;
			collection.RowsPerPage = descriptor.RowsPerPage;
		}

		#region Enums

		/// <summary>
		/// Member order here is not used in the conversion above, which goes through EnumMap.ByName
		/// rather than a numeric cast.
		/// </summary>
		public enum Filter {
			All,
			BySupplierItem,
			ByLocation,
			ByAttributeValue,
			ByLicenseNumber,
			ByAssignmentAndControlTag
		}

		#endregion
	}
}
