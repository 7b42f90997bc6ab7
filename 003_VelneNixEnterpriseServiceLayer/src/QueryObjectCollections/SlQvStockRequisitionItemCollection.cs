/*
 * Loads stock requisition items for service-layer callers through a business-layer query. Both
 * Load overloads cast the filter, apply the descriptor's sort and paging settings, load, record
 * the row count in the descriptor and return a converted list, or null on failure. One overload
 * also reports, through an out flag, a load that fails while rows are already counted.
 */
using System.Collections.Generic;

using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	public static class SlQvStockRequisitionItemCollection
	{
		public enum Filter
		{
			RequestedFromByOrdersItemLocationAndAccount	= 0,
			RequestedByByOrdersItemLocationAndAccount	= 1,
		}
		public const string ORDER_BY_ORDER	= "RequisitionNumber";

		public static IEnumerable<SlQvStockRequisitionItem> Load(out bool timeOutError, SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			timeOutError = false;
			QvStockRequisitionItemCollection stockRequisitionItems = new QvStockRequisitionItemCollection((QvStockRequisitionItemCollection.Filter)filter, args);
			SetLoadParameters(descriptor, stockRequisitionItems);
			bool isLoaded = stockRequisitionItems.Load();
			// The flag is set only when Load fails while the collection still reports rows. Load
			// false with RowCount 25 gives true; Load false with RowCount 0 gives false. The count
			// is read from the collection, so zeroing the descriptor's RowCount just below does
			// not affect it.
			if (!isLoaded && stockRequisitionItems.RowCount > 0) timeOutError = true;
			descriptor.RowCount = isLoaded ? stockRequisitionItems.RowCount : 0;
			if (isLoaded)
			{
				return FillList(stockRequisitionItems);
			}
			else return null;
		}

		/// <summary>
		/// Takes the same steps as the overload above but has no out flag, so a caller cannot tell
		/// a failure with rows counted from any other failure.
		/// </summary>
		public static IEnumerable<SlQvStockRequisitionItem> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			QvStockRequisitionItemCollection stockRequisitionItems = new QvStockRequisitionItemCollection((QvStockRequisitionItemCollection.Filter)filter, args);
			SetLoadParameters(descriptor, stockRequisitionItems);
			bool isLoaded = stockRequisitionItems.Load();
			descriptor.RowCount = isLoaded ? stockRequisitionItems.RowCount : 0;
			if (isLoaded)
			{
				return FillList(stockRequisitionItems);
			}
			else return null;
		}

		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvStockRequisitionItemCollection stockRequisitionItems)
		{
			stockRequisitionItems.OrderBy = descriptor.OrderBy;
			stockRequisitionItems.OrderDirection = descriptor.OrderDirection;
			stockRequisitionItems.PageNumber = descriptor.PageNumber;
			stockRequisitionItems.RowsPerPage = descriptor.RowsPerPage;
		}

		internal static IEnumerable<SlQvStockRequisitionItem> FillList(QvStockRequisitionItemCollection stockRequisitionItems)
		{
			List<SlQvStockRequisitionItem> instancesList = new List<SlQvStockRequisitionItem>();
			foreach (var stockRequisitionItem in stockRequisitionItems)
			{
				instancesList.Add(stockRequisitionItem);
			}
			return instancesList;
		}
	}
}
