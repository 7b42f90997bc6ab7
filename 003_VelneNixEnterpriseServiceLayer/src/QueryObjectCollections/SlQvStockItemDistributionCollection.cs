/*
 * Wraps a business-layer stock item distribution query for service-layer callers. Load builds the
 * business collection from a filter and its arguments, copies the sort and paging settings from
 * the descriptor into it, runs its Load, writes the resulting row count back into the descriptor
 * and copies the loaded rows into a list of service-layer objects. A failed load yields null
 * rather than an empty list.
 */
using System.Collections.Generic;

using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	public static class SlQvStockItemDistributionCollection
	{
		/// <summary>
		/// The filter is cast to the business-layer Filter by its numeric value, so each explicit
		/// number here has to match the member with the same meaning there; ByIdAndShipment, for
		/// example, is passed on as 5.
		/// </summary>
		public enum Filter
		{
			ByLocation	= 0,
			ByItemLocationAndAccount	= 1,
			ByItemLocationAccountAndShipment	= 2,
			ByItemLocationAccountAndOrder	= 3,
			ByIdCollection = 4,
			ByIdAndShipment = 5,
			ByStockRequisitionAndLocation = 6
		}
		public const string ORDER_BY_ITEM_NAME	= "itemName";
		public const string ORDER_BY_ITEM_DESCRIPTION = "itemDescription";
		public const string ORDER_BY_REQUISITION_NUMBER = "requisitionNumber";
		public const string ORDER_BY_RECEIVED_DATE = "receivedDate";
		public const string ORDER_BY_QUANTITY = "quantity";
		public const string ORDER_BY_BOOKED_QUANTITY = "bookedQuantity";
		public const string ORDER_BY_AVAILABLE_QUANTITY = "availableQuantity";
		public const string ORDER_BY_EXPIRATION_DATE = "expirationDate";

		public static IEnumerable<SlQvStockItemDistribution> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			QvStockItemDistributionCollection stockItem = new QvStockItemDistributionCollection((QvStockItemDistributionCollection.Filter)filter, args);
			SetLoadParameters(descriptor, stockItem);
			bool isLoaded = stockItem.Load();
			// After a failed load the descriptor reports 0 rows, so a caller that pages from
			// RowCount sees nothing to page through.
			descriptor.RowCount = isLoaded ? stockItem.RowCount : 0;
			if (isLoaded) return FillList(stockItem);
			else return null;
		}

		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvStockItemDistributionCollection instances)
		{
			instances.OrderBy = descriptor.OrderBy;
			instances.OrderDirection = descriptor.OrderDirection;
			instances.PageNumber = descriptor.PageNumber;
			instances.RowsPerPage = descriptor.RowsPerPage;
		}

		internal static IEnumerable<SlQvStockItemDistribution> FillList(QvStockItemDistributionCollection instances)
		{
			List<SlQvStockItemDistribution> instancesList = new List<SlQvStockItemDistribution>();
			foreach (QvStockItemDistribution instance in instances) instancesList.Add(instance);
			return instancesList;
		}
	}
}
