/*
 * Loads works orders that match a set of search values. The results come back either as
 * service-layer objects or as a DataTable, paged and sorted from an SlObjectCollectionDescriptor.
 * Each public method builds a new QvWorksOrderCollection from the same twelve search arguments and
 * applies the descriptor through SetLoadParameters. It then runs Load, NextPage or PreviousPage
 * and writes the row count back to the descriptor. Nothing is cached between calls, so every page
 * request rebuilds the query from its arguments.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections {
	public static class SlQvWorksOrderCollection {
		#region ORDER BY

		/// <summary>
		/// The only sort key defined here. Unlike the other collections it is written with a
		/// capital I, and it is passed through descriptor.OrderBy unchanged.
		/// </summary>
		public const string ORDER_BY_ID = "Id";

		#endregion

		public static IEnumerable<SlQvWorksOrder> Load(SlObjectCollectionDescriptor descriptor, int userId, string worksOrderNumber, int? requestedById, int? departmentId, int? companyId, int? statusId, string itemName, string itemComment, DateTime? requestedDateFrom, DateTime? requestedDateTo, DateTime? requestedDeliveryDateFrom, DateTime? requestedDeliveryDateTo) {
			// The search arguments go to the constructor in this fixed order. Because NextPage and
			// PreviousPage rebuild the collection from their own arguments, callers must pass the
			// same values as for Load, or the page step moves through a different result set.
			QvWorksOrderCollection orders = new QvWorksOrderCollection(userId, worksOrderNumber, requestedById, departmentId, companyId, statusId, itemName, itemComment, requestedDateFrom, requestedDateTo, requestedDeliveryDateFrom, requestedDeliveryDateTo);
			SetLoadParameters(descriptor, orders);
			bool blnLoad = orders.Load();
			// On failure RowCount is set to 0 and null is returned instead of an empty list.
			descriptor.RowCount = blnLoad ? orders.RowCount : 0;

			if (blnLoad)
				return FillList(orders);

			return null;
		}

		public static IEnumerable<SlQvWorksOrder> NextPage(SlObjectCollectionDescriptor descriptor, int userId, string worksOrderNumber, int? requestedById, int? departmentId, int? companyId, int? statusId, string itemName, string itemComment, DateTime? requestedDateFrom, DateTime? requestedDateTo, DateTime? requestedDeliveryDateFrom, DateTime? requestedDeliveryDateTo) {
			QvWorksOrderCollection orders = new QvWorksOrderCollection(userId, worksOrderNumber, requestedById, departmentId, companyId, statusId, itemName, itemComment, requestedDateFrom, requestedDateTo, requestedDeliveryDateFrom, requestedDeliveryDateTo);
			SetLoadParameters(descriptor, orders);
			// The collection is new, so the step is relative to descriptor.PageNumber as copied in
			// by SetLoadParameters. The resulting page is written back so the next call continues
			// from it.
			bool blnLoad = orders.NextPage(true);
			descriptor.RowCount = blnLoad ? orders.RowCount : 0;
			descriptor.PageNumber = orders.PageNumber;

			if (blnLoad)
				return FillList(orders);

			return null;
		}

		public static IEnumerable<SlQvWorksOrder> PreviousPage(SlObjectCollectionDescriptor descriptor, int userId, string worksOrderNumber, int? requestedById, int? departmentId, int? companyId, int? statusId, string itemName, string itemComment, DateTime? requestedDateFrom, DateTime? requestedDateTo, DateTime? requestedDeliveryDateFrom, DateTime? requestedDeliveryDateTo) {
			QvWorksOrderCollection orders = new QvWorksOrderCollection(userId, worksOrderNumber, requestedById, departmentId, companyId, statusId, itemName, itemComment, requestedDateFrom, requestedDateTo, requestedDeliveryDateFrom, requestedDeliveryDateTo);
			SetLoadParameters(descriptor, orders);
			// This mirrors NextPage, stepping back from the page held in the descriptor and
			// storing the page reached.
			bool blnLoad = orders.PreviousPage(true);
			descriptor.RowCount = blnLoad ? orders.RowCount : 0;
			descriptor.PageNumber = orders.PageNumber;

			if (blnLoad)
				return FillList(orders);

			return null;
		}

		/// <summary>
		/// This runs the same Load as the list overload but returns the rows through
		/// ConvertToDataTable instead of FillList. It also copies PageNumber back after the load,
		/// which Load does not do. It returns null when the load fails.
		/// </summary>
		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, int userId, string worksOrderNumber, int? requestedById, int? departmentId, int? companyId, int? statusId, string itemName, string itemComment, DateTime? requestedDateFrom, DateTime? requestedDateTo, DateTime? requestedDeliveryDateFrom, DateTime? requestedDeliveryDateTo) {
			QvWorksOrderCollection orders = new QvWorksOrderCollection(userId, worksOrderNumber, requestedById, departmentId, companyId, statusId, itemName, itemComment, requestedDateFrom, requestedDateTo, requestedDeliveryDateFrom, requestedDeliveryDateTo);
			SetLoadParameters(descriptor, orders);
			bool blnLoad = orders.Load();
			descriptor.RowCount = blnLoad ? orders.RowCount : 0;
			descriptor.PageNumber = orders.PageNumber;

			if (blnLoad)
				return orders.ConvertToDataTable();

			return null;
		}

		#region Helpers

		/// <summary>
		/// Sort column, direction, page number and page size are the only descriptor values the
		/// collection receives. They must be set before it loads.
		/// </summary>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvWorksOrderCollection orders) {
			orders.OrderBy = descriptor.OrderBy;
			orders.OrderDirection = descriptor.OrderDirection;
			orders.PageNumber = descriptor.PageNumber;
			orders.RowsPerPage = descriptor.RowsPerPage;
		}

		internal static IEnumerable<SlQvWorksOrder> FillList(QvWorksOrderCollection orders) {
			List<SlQvWorksOrder> list = new List<SlQvWorksOrder>();
			foreach (QvWorksOrder order in orders) {
				// The explicit cast gives one SlQvWorksOrder per business row, kept in the
				// collection's order.
				list.Add((SlQvWorksOrder)order);
			}
			return list;
		}
		#endregion
	}
}
