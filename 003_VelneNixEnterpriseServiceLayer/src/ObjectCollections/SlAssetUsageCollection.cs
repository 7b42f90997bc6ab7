/*
 * Wraps the business-layer AssetUsageCollection for service-layer callers, using an
 * SlObjectCollectionDescriptor both to pass sort and paging settings in and to carry RowCount and
 * PageNumber back out. Every loader creates a new collection, applies the descriptor with
 * SetLoadParameters, loads, and then records the outcome on the descriptor. Typed results are
 * copied into a list by FillList, or the loader returns null when nothing came back.
 * GetAsDataTable offers the same query as a DataTable.
 */
using System.Collections.Generic;
using System.Data;

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections {
	public static class SlAssetUsageCollection {

		public static IEnumerable<SlAssetUsage> Load(SlObjectCollectionDescriptor descriptor) {
			var itemsCollection = new AssetUsageCollection();
			SetLoadParameters(descriptor, itemsCollection);

			// RowCount becomes 0 when Load reports failure, and the return below uses that 0 to
			// give null even if the load itself succeeded with no rows.
			descriptor.RowCount = itemsCollection.Load() ? itemsCollection.RowCount : 0;

			return descriptor.RowCount > 0 ? FillList(itemsCollection) : null;
		}

		public static IEnumerable<SlAssetUsage> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object [] args) {
			// The numeric cast maps by position: ByUserSearchParameters, value 4, becomes whatever
			// member holds 4 in AssetUsageCollection.Filter.
			var itemsCollection = new AssetUsageCollection((AssetUsageCollection.Filter)filter, args);
			SetLoadParameters(descriptor, itemsCollection);

			descriptor.RowCount = itemsCollection.Load() ? itemsCollection.RowCount : 0;

			return descriptor.RowCount > 0 ? FillList(itemsCollection) : null;
		}

		public static IEnumerable<SlAssetUsage> NextPage(SlObjectCollectionDescriptor descriptor) {
			var itemsCollection = new AssetUsageCollection();
			SetLoadParameters(descriptor, itemsCollection);

			// Because the collection is new, the starting page comes only from
			// descriptor.PageNumber; writing the collection's page number back lets repeated calls
			// walk forward.
			var loaded = itemsCollection.NextPage(true);
			descriptor.RowCount = loaded ? itemsCollection.RowCount : 0;
			descriptor.PageNumber = itemsCollection.PageNumber;

			return loaded ? FillList(itemsCollection) : null;
		}

		public static void AddItems(AssetUsageCollection itemsCollection, IEnumerable<SlAssetUsage> items, bool clear) {
			if (itemsCollection == null) {
				itemsCollection = new AssetUsageCollection();
			}

			// Clearing happens before adding, so clear true replaces the contents with exactly the
			// given items.
			if (clear) {
				itemsCollection.Clear();
			}

			foreach (var item in items) {
				itemsCollection.Add(item);
			}
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor) {
			var itemsCollection = new AssetUsageCollection();
			SetLoadParameters(descriptor, itemsCollection);

			// PageNumber is written back here too, which the two Load overloads do not do.
			var loaded = itemsCollection.Load();
			descriptor.RowCount = loaded ? itemsCollection.RowCount : 0;
			descriptor.PageNumber = itemsCollection.PageNumber;

			return loaded ? itemsCollection.ConvertToDataTable() : null;
		}

		public static IEnumerable<SlAssetUsage> FillList(AssetUsageCollection collection) {
			var list = new List<SlAssetUsage>();

			// The explicit cast runs per item, and the results go into a new list.
			foreach (var item in collection) {
				var obj = (SlAssetUsage) item;

				list.Add(obj);
			}

			return list;
		}

		/// <summary>
		/// Copies ordering and the page window onto the collection; each loader above runs this
		/// before touching the data.
		/// </summary>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, AssetUsageCollection collection) {
			collection.OrderBy = descriptor.OrderBy;
			collection.OrderDirection = descriptor.OrderDirection;
			collection.PageNumber = descriptor.PageNumber;
			collection.RowsPerPage = descriptor.RowsPerPage;
		}

		#region Enums

		public enum Filter {
			All,
			ByUser,
			ByDepartment,
			ByLocation,
			ByUserSearchParameters
		}

		#endregion
	}
}
