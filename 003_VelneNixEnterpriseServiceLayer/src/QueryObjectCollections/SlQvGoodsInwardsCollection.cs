/*
 * Serves goods-inwards query results to the service layer by wrapping a business-layer
 * QvGoodsInwardsCollection. Each public method builds a fresh collection from the same twenty
 * filter arguments, copies sort and paging settings from the caller's descriptor through
 * SetLoadParameters, and then runs one fetch: Load, NextPage or PreviousPage. The descriptor works
 * in both directions: it supplies OrderBy, OrderDirection, PageNumber and RowsPerPage, and it
 * receives RowCount (and PageNumber in three of the four methods). Results come back as a list
 * built by FillList or as a DataTable, and as null when the fetch reports failure.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Data;

using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	/// <summary>
	/// Holds no state between calls, so paging works only if the caller passes the same descriptor,
	/// with its updated PageNumber, into the next call.
	/// </summary>
	public static class SlQvGoodsInwardsCollection
	{
		/// <summary>
		/// Sort keys a caller can place in descriptor.OrderBy; SetLoadParameters passes the string
		/// to the collection unchanged, so these values are the ones the collection sorts by.
		/// </summary>
		public const string ORDER_BY_ORDER_NUMBER = "orderNumber";
		public const string ORDER_BY_DUE_DATE = "Delivery_Date";
		public const string ORDER_BY_SUPPLIER = "Supplier_Name";
		public const string ORDER_BY_REQUESTED_BY = "RequestedBy";
		public const string ORDER_BY_ITEM_QUANTITY = "ItemQuantity";
		public const string ORDER_BY_ITEM_QUANTITY_RECEIVED = "ItemQuantityReceived";
		public const string ORDER_BY_DEPARTMENT = "Department_Name";
		public const string ORDER_BY_DELIVERY_LOCATION = "DeliveryLocation";
		public const string ORDER_BY_ORDER_ID = "Purchase_Request_Order_ID";

		/// <summary>
		/// Fetches the page named by descriptor.PageNumber. On success RowCount takes the
		/// collection's count. On failure RowCount is 0 and the result is null, so callers must
		/// tell null apart from the empty list that a successful query with no matches yields.
		/// Unlike the other three methods, this one does not write PageNumber back to the
		/// descriptor.
		/// </summary>
		public static IEnumerable<SlQvGoodsInwards> Load(SlObjectCollectionDescriptor descriptor, 
			int userId, string orderNumber, string supplierName, string productName, 
			string departmentName, string companyName, DateTime? orderDateFrom, DateTime? orderDateTo, 
			DateTime? dueDateFrom, DateTime? dueDateTo, string status, 
			string deliveryLocation, string person, string requestedBy, string authorizedBy, 
			DateTime? budgetDateFrom, DateTime? budgetDateTo, string includeArchived, 
			DateTime? confirmedDeliveryDateFrom, DateTime? confirmedDeliveryDateTo)
		{
			// A new collection is built on every call and nothing is cached, so every request
			// repeats all the filters.
			var orders =
				new QvGoodsInwardsCollection(userId, orderNumber, supplierName, productName,
					departmentName, companyName, orderDateFrom, orderDateTo, dueDateFrom, dueDateTo,
					status,
					deliveryLocation, person, requestedBy, authorizedBy, budgetDateFrom, budgetDateTo,
					includeArchived,
					confirmedDeliveryDateFrom, confirmedDeliveryDateTo);

			// Must come before the fetch, so the fetch sees the caller's sort column, direction,
			// page and page size.
			SetLoadParameters(descriptor, orders);

			bool isLoaded = orders.Load();

			descriptor.RowCount = isLoaded ? orders.RowCount : 0;

			return isLoaded ? FillList(orders) : null;
		}

		/// <summary>
		/// Starts from descriptor.PageNumber and asks the collection to move to the next page.
		/// Whatever page number the collection holds afterwards is copied back: if page 3 goes in
		/// and the collection ends on 4, the descriptor then reads 4 for the next call.
		/// </summary>
		public static IEnumerable<SlQvGoodsInwards> NextPage(SlObjectCollectionDescriptor descriptor,
			int userId, string orderNumber, string supplierName, string productName,
			string departmentName, string companyName, DateTime? orderDateFrom, DateTime? orderDateTo,
			DateTime? dueDateFrom, DateTime? dueDateTo, string status,
			string deliveryLocation, string person, string requestedBy, string authorizedBy,
			DateTime? budgetDateFrom, DateTime? budgetDateTo, string includeArchived,
			DateTime? confirmedDeliveryDateFrom, DateTime? confirmedDeliveryDateTo)
		{
			var orders =
				new QvGoodsInwardsCollection(userId, orderNumber, supplierName, productName,
					departmentName, companyName, orderDateFrom, orderDateTo, dueDateFrom, dueDateTo,
					status,
					deliveryLocation, person, requestedBy, authorizedBy, budgetDateFrom, budgetDateTo,
					includeArchived,
					confirmedDeliveryDateFrom, confirmedDeliveryDateTo);

			SetLoadParameters(descriptor, orders);

			bool isLoaded = orders.NextPage(true);

			descriptor.RowCount = isLoaded ? orders.RowCount : 0;
			// Written back even when the fetch fails, so after the call the descriptor always
			// matches the collection's page.
			descriptor.PageNumber = orders.PageNumber;

			return isLoaded ? FillList(orders) : null;
		}

		/// <summary>
		/// Mirrors NextPage but moves backwards. The collection's resulting page number is copied
		/// to the descriptor whether or not the fetch succeeded.
		/// </summary>
		public static IEnumerable<SlQvGoodsInwards> PreviousPage(SlObjectCollectionDescriptor descriptor,
			int userId, string orderNumber, string supplierName, string productName,
			string departmentName, string companyName, DateTime? orderDateFrom, DateTime? orderDateTo,
			DateTime? dueDateFrom, DateTime? dueDateTo, string status,
			string deliveryLocation, string person, string requestedBy, string authorizedBy,
			DateTime? budgetDateFrom, DateTime? budgetDateTo, string includeArchived,
			DateTime? confirmedDeliveryDateFrom, DateTime? confirmedDeliveryDateTo)
		{
			var orders =
				new QvGoodsInwardsCollection(userId, orderNumber, supplierName, productName,
					departmentName, companyName, orderDateFrom, orderDateTo, dueDateFrom, dueDateTo, status,
					deliveryLocation, person, requestedBy, authorizedBy, budgetDateFrom, budgetDateTo,
					includeArchived,
					confirmedDeliveryDateFrom, confirmedDeliveryDateTo);

			SetLoadParameters(descriptor, orders);

			bool isLoaded = orders.PreviousPage(true);

			descriptor.RowCount = isLoaded ? orders.RowCount : 0;
			descriptor.PageNumber = orders.PageNumber;

			return isLoaded ? FillList(orders) : null;
		}

		/// <summary>
		/// Runs the same load as Load but returns the rows through ConvertToDataTable instead of as
		/// SlQvGoodsInwards objects, and it also writes PageNumber back.
		/// </summary>
		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor,
			int userId, string orderNumber, string supplierName, string productName,
			string departmentName, string companyName, DateTime? orderDateFrom, DateTime? orderDateTo,
			DateTime? dueDateFrom, DateTime? dueDateTo, string status,
			string deliveryLocation, string person, string requestedBy, string authorizedBy,
			DateTime? budgetDateFrom, DateTime? budgetDateTo, string includeArchived,
			DateTime? confirmedDeliveryDateFrom, DateTime? confirmedDeliveryDateTo)
		{
			var orders =
				new QvGoodsInwardsCollection(userId, orderNumber, supplierName, productName,
					departmentName, companyName, orderDateFrom, orderDateTo, dueDateFrom, dueDateTo, status,
					deliveryLocation, person, requestedBy, authorizedBy, budgetDateFrom, budgetDateTo,
					includeArchived,
					confirmedDeliveryDateFrom, confirmedDeliveryDateTo);

			SetLoadParameters(descriptor, orders);

			bool isLoaded = orders.Load();

			descriptor.RowCount = isLoaded ? orders.RowCount : 0;
			descriptor.PageNumber = orders.PageNumber;

			return isLoaded ? orders.ConvertToDataTable() : null;
		}

		/// <summary>
		/// Copies four settings one way, from descriptor to collection; row count and results flow
		/// back in the calling methods.
		/// </summary>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvGoodsInwardsCollection orders)
		{
			orders.OrderBy = descriptor.OrderBy;
			orders.OrderDirection = descriptor.OrderDirection;
			orders.PageNumber = descriptor.PageNumber;
			orders.RowsPerPage = descriptor.RowsPerPage;
		}

		/// <summary>
		/// Walks the loaded collection and casts each QvGoodsInwards to SlQvGoodsInwards, appending
		/// them in enumeration order. It is internal, so other code in this assembly can convert an
		/// already loaded collection.
		/// </summary>
		internal static IEnumerable<SlQvGoodsInwards> FillList(QvGoodsInwardsCollection orders)
		{
			var list = new List<SlQvGoodsInwards>();

			foreach (QvGoodsInwards order in orders)
			{
				list.Add((SlQvGoodsInwards)order);
			}

			return list;
		}
	}
}
