/*
 * Loads per-item instance information for a stock requisition through the business-layer query and
 * returns it as service-layer objects. Load maps the single ByStockRequisition filter by value,
 * copies the descriptor's sort and paging settings, loads and writes the row count back to the
 * descriptor. It returns a converted list, or null with a row count of 0 when loading fails.
 */
using System.Collections.Generic;

using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	public static class SlQvStockRequisitionItemInstanceInfoCollection
	{
		public enum Filter
		{
			ByStockRequisition	= 0,
		}
		public const string ORDER_BY_ITEM_NAME	= "Item_Name";

		public static IEnumerable<SlQvStockRequisitionItemInstanceInfo> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			QvStockRequisitionItemInstanceInfoCollection config = new QvStockRequisitionItemInstanceInfoCollection((QvStockRequisitionItemInstanceInfoCollection.Filter)filter, args);
			SetLoadParameters(descriptor, config);
			bool isLoaded = config.Load();
			descriptor.RowCount = isLoaded ? config.RowCount : 0;
			if (isLoaded) return FillList(config);
			else return null;
		}

		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvStockRequisitionItemInstanceInfoCollection instances)
		{
			instances.OrderBy = descriptor.OrderBy;
			instances.OrderDirection = descriptor.OrderDirection;
			instances.PageNumber = descriptor.PageNumber;
			instances.RowsPerPage = descriptor.RowsPerPage;
		}

		internal static IEnumerable<SlQvStockRequisitionItemInstanceInfo> FillList(QvStockRequisitionItemInstanceInfoCollection instances)
		{
			List<SlQvStockRequisitionItemInstanceInfo> instancesList = new List<SlQvStockRequisitionItemInstanceInfo>();
			// The result is a new list, filled once in the order in which the collection yields
			// its rows.
			foreach (QvStockRequisitionItemInstanceInfo instance in instances) instancesList.Add(instance);
			return instancesList;
		}
	}
}
