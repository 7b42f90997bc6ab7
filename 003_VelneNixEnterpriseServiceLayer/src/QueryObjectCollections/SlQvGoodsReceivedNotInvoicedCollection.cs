/*
 * Serves goods-received-not-invoiced query results to the service layer through a business-layer
 * QvGoodsReceivedNotInvoicedCollection. Every public method creates a new collection from eighteen
 * filter arguments, including an attributes DataTable that is passed through untouched. It then
 * applies the descriptor's sort and paging via SetLoadParameters and runs Load, NextPage or
 * PreviousPage. The descriptor receives RowCount, which is 0 on failure, and PageNumber in every
 * method except Load. Rows are returned as SlQvGoodsReceivedNotInvoiced objects from FillList or
 * as a DataTable, and as null when the fetch fails.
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
	/// Stateless; every call rebuilds its query, so the descriptor the caller keeps is the only
	/// thing that carries paging position between requests.
	/// </summary>
	public static class SlQvGoodsReceivedNotInvoicedCollection
	{
		/// <summary>
		/// Values for descriptor.OrderBy. They reach the collection verbatim, so the two entries
		/// written as "A-B" are passed as-is rather than split or checked here.
		/// </summary>
		public const string ORDER_BY_ORDER_NUMBER = "orderNumber";
		public const string ORDER_BY_SUPPLIER = "supplierName";
		public const string ORDER_BY_AUTHORISED_DATE = "dateAuthorized";
		public const string ORDER_BY_TOTAL = "orderTotal";
		public const string ORDER_BY_TOTAL_INVOICED = "invoiced";
		public const string ORDER_BY_TOTAL_UNINVOICED = "OrderTotal-Invoiced";
		public const string ORDER_BY_TOTAL_RECEIVED_UNINVOICED = "ReceivedTotal-Invoiced";

		/// <summary>
		/// Loads the page that descriptor.PageNumber names. RowCount is set from the collection on
		/// success; on failure it is 0 and null is returned instead of an empty list. PageNumber on
		/// the descriptor is left as the caller set it.
		/// </summary>
		public static IEnumerable<SlQvGoodsReceivedNotInvoiced> Load(SlObjectCollectionDescriptor descriptor,
			int userId, string invoiceNumber, string orderNumber, DateTime? invoiceDateFrom,
			DateTime? invoiceDateTo, DateTime? ordersInvoicedFrom, int currencyId, string supplierName,
			string departmentName, string chargeToName, string companyId, int termId,
			DateTime? deliveryDateFrom, DateTime? deliveryDateTo, string includeArchived, DateTime? budgetDateFrom, DateTime? budgetDateTo, 
			DataTable attributes)
		{
			// The integer filters currencyId and termId and the string companyId go to the
			// constructor unchanged; no defaulting or validation happens in this class.
			var qvPendingInvoices =
				new QvGoodsReceivedNotInvoicedCollection(userId, invoiceNumber, orderNumber, invoiceDateFrom,
					invoiceDateTo, ordersInvoicedFrom, currencyId, supplierName, departmentName, chargeToName,
					companyId, termId, deliveryDateFrom, deliveryDateTo, includeArchived, budgetDateFrom, budgetDateTo, attributes);

			// Runs before the fetch so the collection pages and sorts by the caller's settings.
			SetLoadParameters(descriptor, qvPendingInvoices);

			bool isLoaded = qvPendingInvoices.Load();

			descriptor.RowCount = isLoaded ? qvPendingInvoices.RowCount : 0;

			return isLoaded ? FillList(qvPendingInvoices) : null;
		}

		/// <summary>
		/// Asks the collection to advance from descriptor.PageNumber. Its resulting page number is
		/// stored back: if page 2 goes in and the collection moves to 3, the descriptor holds 3 for
		/// the following call.
		/// </summary>
		public static IEnumerable<SlQvGoodsReceivedNotInvoiced> NextPage(SlObjectCollectionDescriptor descriptor,
			int userId, string invoiceNumber, string orderNumber, DateTime? invoiceDateFrom,
			DateTime? invoiceDateTo, DateTime? ordersInvoicedFrom, int currencyId, string supplierName,
			string departmentName, string chargeToName, string companyId, int termId,
			DateTime? deliveryDateFrom, DateTime? deliveryDateTo, string includeArchived, DateTime? budgetDateFrom, DateTime? budgetDateTo,
			DataTable attributes)
		{
			var qvPendingInvoices =
				new QvGoodsReceivedNotInvoicedCollection(userId, invoiceNumber, orderNumber, invoiceDateFrom,
					invoiceDateTo, ordersInvoicedFrom, currencyId, supplierName, departmentName, chargeToName,
					companyId, termId, deliveryDateFrom, deliveryDateTo, includeArchived, budgetDateFrom, budgetDateTo, attributes);

			SetLoadParameters(descriptor, qvPendingInvoices);

			bool isLoaded = qvPendingInvoices.NextPage(true);

			descriptor.RowCount = isLoaded ? qvPendingInvoices.RowCount : 0;
			// Copied regardless of success, keeping the descriptor in step with the collection's
			// page after a failed move too.
			descriptor.PageNumber = qvPendingInvoices.PageNumber;

			return isLoaded ? FillList(qvPendingInvoices) : null;
		}

		/// <summary>
		/// Same flow as NextPage, but stepping back; the collection's resulting page number is
		/// copied to the descriptor in either outcome.
		/// </summary>
		public static IEnumerable<SlQvGoodsReceivedNotInvoiced> PreviousPage(SlObjectCollectionDescriptor descriptor,
			int userId, string invoiceNumber, string orderNumber, DateTime? invoiceDateFrom,
			DateTime? invoiceDateTo, DateTime? ordersInvoicedFrom, int currencyId, string supplierName,
			string departmentName, string chargeToName, string companyId, int termId,
			DateTime? deliveryDateFrom, DateTime? deliveryDateTo, string includeArchived,  DateTime? budgetDateFrom, DateTime? budgetDateTo,
			DataTable attributes)
		{
			var qvPendingInvoices =
				new QvGoodsReceivedNotInvoicedCollection(userId, invoiceNumber, orderNumber, invoiceDateFrom,
					invoiceDateTo, ordersInvoicedFrom, currencyId, supplierName, departmentName, chargeToName,
					companyId, termId, deliveryDateFrom, deliveryDateTo, includeArchived, budgetDateFrom, budgetDateTo, attributes);

			SetLoadParameters(descriptor, qvPendingInvoices);

			bool isLoaded = qvPendingInvoices.PreviousPage(true);

			descriptor.RowCount = isLoaded ? qvPendingInvoices.RowCount : 0;
			descriptor.PageNumber = qvPendingInvoices.PageNumber;

			return isLoaded ? FillList(qvPendingInvoices) : null;
		}

		/// <summary>
		/// Loads like Load but returns ConvertToDataTable's table instead of converted objects, and
		/// also stores the collection's PageNumber in the descriptor.
		/// </summary>
		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor,
			int userId, string invoiceNumber, string orderNumber, DateTime? invoiceDateFrom,
			DateTime? invoiceDateTo, DateTime? ordersInvoicedFrom, int currencyId, string supplierName,
			string departmentName, string chargeToName, string companyId, int termId,
			DateTime? deliveryDateFrom, DateTime? deliveryDateTo, string includeArchived, DateTime? budgetDateFrom, DateTime? budgetDateTo,
			DataTable attributes)
		{
			var qvPendingInvoices =
				new QvGoodsReceivedNotInvoicedCollection(userId, invoiceNumber, orderNumber, invoiceDateFrom,
					invoiceDateTo, ordersInvoicedFrom, currencyId, supplierName, departmentName, chargeToName,
					companyId, termId, deliveryDateFrom, deliveryDateTo, includeArchived, budgetDateFrom, budgetDateTo, attributes);

			SetLoadParameters(descriptor, qvPendingInvoices);

			bool isLoaded = qvPendingInvoices.Load();

			descriptor.RowCount = isLoaded ? qvPendingInvoices.RowCount : 0;
			descriptor.PageNumber = qvPendingInvoices.PageNumber;

			// Null rather than an empty table when the load fails; RowCount is already 0 in that
			// case.
			return isLoaded ? qvPendingInvoices.ConvertToDataTable() : null;
		}

		/// <summary>
		/// Only sort column, direction, page number and page size move from descriptor to
		/// collection; nothing flows back here.
		/// </summary>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvGoodsReceivedNotInvoicedCollection orders)
		{
			orders.OrderBy = descriptor.OrderBy;
			orders.OrderDirection = descriptor.OrderDirection;
			orders.PageNumber = descriptor.PageNumber;
			orders.RowsPerPage = descriptor.RowsPerPage;
		}

		/// <summary>
		/// Converts each QvGoodsReceivedNotInvoiced by casting it to SlQvGoodsReceivedNotInvoiced,
		/// preserving the collection's enumeration order in the returned list.
		/// </summary>
		internal static IEnumerable<SlQvGoodsReceivedNotInvoiced> FillList(QvGoodsReceivedNotInvoicedCollection orders)
		{
			var list = new List<SlQvGoodsReceivedNotInvoiced>();

			foreach (QvGoodsReceivedNotInvoiced order in orders)
			{
				list.Add((SlQvGoodsReceivedNotInvoiced)order);
			}

			return list;
		}
	}
}
