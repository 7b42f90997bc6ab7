/*
 * Runs business-layer stock item summary searches and hands the results to service-layer callers.
 * Load casts the filter, builds the business collection with the search arguments and copies
 * order, direction, page number and rows per page from the descriptor. It then loads, stores the
 * row count in the descriptor and converts each row, returning null when loading fails.
 */
using System.Collections.Generic;

using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	public static class SlQvStockItemSummaryCollection
	{
		/// <summary>
		/// Cast by value to the business-layer filter, so 0 and 1 must keep their meaning there;
		/// the args that follow it are passed through unchecked.
		/// </summary>
		public enum Filter
		{
			ByQuantitySearchParameters	= 0,
			ByNotificationSearchParameters	= 1,
		}
		public const string ORDER_BY_ID	= "id";
		public const string ORDER_BY_ITEM_NAME	= "itemname";
		public const string ORDER_BY_ITEM_CODE	= "itemcode";
		public const string ORDER_BY_LOCATION	= "locationName";
		public const string ORDER_BY_USER	= "user";
		public const string ORDER_BY_QUANTITY	= "quantity";
		public const string ORDER_BY_REQUESTEDBYQUANTITY	= "requestedByQuantity";
		public const string ORDER_BY_REQUESTEDFROMQUANTITY	= "requestedFromQuantity";
		public const string ORDER_BY_SENT_TO	= "BaseUOMSentTo";
		public const string ORDER_BY_ITEM_ACCOUNT	= "ItemAccountName";
		public const string ORDER_BY_MINIMUM_QUANTITY	= "MinQty";
		public const string ORDER_BY_MAXIMUM_QUANTITY	= "MaxQty";
		public const string ORDER_BY_POINTOFREORDER_QUANTITY	= "PointOfReorderQty";
		public const string ORDER_BY_UOM	= "UnitOfMeasure";
		public const string ORDER_BY_ITEM_MAKE	= "itemMake";

		public static IEnumerable<SlQvStockItemSummary> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			QvStockItemSummaryCollection stockItemSearch = new QvStockItemSummaryCollection((QvStockItemSummaryCollection.Filter)filter, args);
			SetLoadParameters(descriptor, stockItemSearch);
			bool isLoaded = stockItemSearch.Load();
			descriptor.RowCount = isLoaded ? stockItemSearch.RowCount : 0;
			if (isLoaded) return FillList(stockItemSearch);
			else return null;
		}

		/// <summary>
		/// Copies the sort and paging settings as they are; nothing here checks that OrderBy is one
		/// of the constants above or that the page values are in range.
		/// </summary>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvStockItemSummaryCollection instances)
		{
			instances.OrderBy = descriptor.OrderBy;
			instances.OrderDirection = descriptor.OrderDirection;
			instances.PageNumber = descriptor.PageNumber;
			instances.RowsPerPage = descriptor.RowsPerPage;
		}

		internal static IEnumerable<SlQvStockItemSummary> FillList(QvStockItemSummaryCollection instances)
		{
			List<SlQvStockItemSummary> instancesList = new List<SlQvStockItemSummary>();
			// Each QvStockItemSummary is added to a list of SlQvStockItemSummary, so the business
			// type has to convert to the service type, by inheritance or an implicit conversion.
			foreach (QvStockItemSummary instance in instances) instancesList.Add(instance);
			return instancesList;
		}
	}
}
