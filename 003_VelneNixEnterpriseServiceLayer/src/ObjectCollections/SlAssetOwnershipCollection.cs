/*
 * Bridges the business-layer AssetOwnershipCollection to service-layer callers that describe a
 * request with an SlObjectCollectionDescriptor. Each public loader builds a fresh collection and
 * copies sort and paging settings onto it through SetLoadParameters. It then runs the query and
 * writes RowCount, and on some paths PageNumber, back onto the same descriptor, so the descriptor
 * is both input and output. Typed results come back as a list built by FillList, or null when
 * nothing loaded.
 */
using System.Collections.Generic;
using System.Data;

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections {
	public static class SlAssetOwnershipCollection {

		public static IEnumerable<SlAssetOwnership> Load(SlObjectCollectionDescriptor descriptor) {
			var itemsCollection = new AssetOwnershipCollection();
			SetLoadParameters(descriptor, itemsCollection);

			// A failed Load and a successful load with zero rows both leave RowCount at 0, and the
			// next line turns either case into null rather than an empty list.
			descriptor.RowCount = itemsCollection.Load() ? itemsCollection.RowCount : 0;

			return descriptor.RowCount > 0 ? FillList(itemsCollection) : null;
		}

		public static IEnumerable<SlAssetOwnership> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object [] args) {
			// The cast keeps the enum's numeric value, so ByUser (1) arrives as member 1 of
			// AssetOwnershipCollection.Filter; args pass through unchanged.
			var itemsCollection = new AssetOwnershipCollection((AssetOwnershipCollection.Filter)filter, args);
			SetLoadParameters(descriptor, itemsCollection);

			descriptor.RowCount = itemsCollection.Load() ? itemsCollection.RowCount : 0;

			return descriptor.RowCount > 0 ? FillList(itemsCollection) : null;
		}

		public static IEnumerable<SlAssetOwnership> NextPage(SlObjectCollectionDescriptor descriptor) {
			var itemsCollection = new AssetOwnershipCollection();
			SetLoadParameters(descriptor, itemsCollection);

			// Success comes from NextPage's return value rather than RowCount, and the
			// collection's resulting page number is copied back so the next call, on a fresh
			// collection, starts from it.
			var loaded = itemsCollection.NextPage(true);
			descriptor.RowCount = loaded ? itemsCollection.RowCount : 0;
			descriptor.PageNumber = itemsCollection.PageNumber;

			return loaded ? FillList(itemsCollection) : null;
		}

		public static void AddItems(AssetOwnershipCollection itemsCollection, IEnumerable<SlAssetOwnership> items, bool clear) {
			if (itemsCollection == null) {
				itemsCollection = new AssetOwnershipCollection();
			}

			// With clear false, items are appended after whatever the collection already holds.
			if (clear) {
				itemsCollection.Clear();
			}

			foreach (var item in items) {
				itemsCollection.Add(item);
			}
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor) {
			var itemsCollection = new AssetOwnershipCollection();
			SetLoadParameters(descriptor, itemsCollection);

			// Unlike Load, this path also copies PageNumber back and returns the collection's own
			// DataTable conversion instead of typed objects.
			var loaded = itemsCollection.Load();
			descriptor.RowCount = loaded ? itemsCollection.RowCount : 0;
			descriptor.PageNumber = itemsCollection.PageNumber;

			return loaded ? itemsCollection.ConvertToDataTable() : null;
		}

		public static IEnumerable<SlAssetOwnership> FillList(AssetOwnershipCollection collection) {
			var list = new List<SlAssetOwnership>();

			// Each item is cast explicitly, and the new list is separate from the source
			// collection.
			foreach (var item in collection) {
				var obj = (SlAssetOwnership) item;

				list.Add(obj);
			}

			return list;
		}

		/// <summary>
		/// Every loader in this class calls this first, so the collection carries the caller's
		/// ordering and page window before it loads.
		/// </summary>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, AssetOwnershipCollection collection) {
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
			ByLocation
		}

		#endregion
	}
}
