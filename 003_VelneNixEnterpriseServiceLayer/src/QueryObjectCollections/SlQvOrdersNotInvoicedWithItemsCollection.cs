/*
 * Bridges callers to the business-layer query collection for purchase orders that are not fully
 * invoiced. Each public method builds a new business collection from the same eighteen filter
 * arguments and copies the sort and paging settings from the descriptor onto it. It then runs one
 * load or page move and writes the resulting row count, and for most methods the page number, back
 * into the same descriptor. Success returns a new list or DataTable, and failure returns null with
 * RowCount set to 0, so the descriptor carries the paging state between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	/// <summary>
	/// Tiene los métodos y constantes para la manipulación de coleccion QU_VW_PurchaseOrdersNotInvoicedWithItems de la base de datos.
	/// </summary>
	public static class SlQvOrdersNotInvoicedWithItemsCollection
	{
		#region Constantes

		/// <summary>
		/// String sort keys that a caller can put in descriptor.OrderBy; SetLoadParameters passes
		/// that value unchanged to the business collection.
		/// </summary>
		public const string ORDER_BY_ORDER_NUMBER = "orderNumber";
		public const string ORDER_BY_SUPPLIER = "supplierName";
		public const string ORDER_BY_AUTHORISED_DATE = "dateAuthorized";
		public const string ORDER_BY_TOTAL = "orderTotal";
		public const string ORDER_BY_TOTAL_INVOICED = "invoiced";
		public const string ORDER_BY_TOTAL_UNINVOICED = "uninvoiced";

		#endregion

		#region Métodos públicos

		/// <summary>
		/// Carga la colección.
		/// </summary>
		/// <returns></returns>
		public static IEnumerable<SlQvOrdersNotInvoicedWithItems> Load(SlObjectCollectionDescriptor descriptor, 
			int userId, 
			string invoiceNumber,
			string orderNumber, 
			DateTime? orderDateFrom, 
			DateTime? orderDateTo,
			DateTime? ordersInvoicedFrom,
			int currencyId, 
			string supplierName, 
			string departmentName,
			string chargeToName, 
			string companyid, 
			int termId, 
			DateTime? deliveryDateFrom, 
			DateTime? deliveryDateTo,
			string includeArchived,
			DateTime? budgetDateFrom, 
			DateTime? budgetDateTo,
			DataTable attributes)
		{
			// No collection is kept between calls, so every page request must send the full filter
			// set again; any difference in filters from the earlier call gives a page of a
			// different result set.
			var orders = new QvOrdersNotInvoicedWithItemsCollection(userId, invoiceNumber, orderNumber, orderDateFrom, orderDateTo, ordersInvoicedFrom, currencyId, supplierName, departmentName, chargeToName, companyid, termId, deliveryDateFrom, deliveryDateTo, includeArchived, budgetDateFrom, budgetDateTo, attributes);
			// Must run before Load so that the sort and the requested page size and number apply
			// to this query.
			SetLoadParameters(descriptor, orders);

			bool resultado = orders.Load();
			// On failure RowCount becomes 0 rather than keeping the earlier count, so paging
			// controls bound to the descriptor show no rows. Load does not write PageNumber back,
			// so the descriptor keeps the page the caller asked for.
			descriptor.RowCount = resultado ? orders.RowCount : 0;

			// Failure yields null, not an empty list, so callers must check for null before
			// enumerating.
			return resultado ? FillList(orders) : null;
		}

		public static IEnumerable<SlQvOrdersNotInvoicedWithItems> NextPage(SlObjectCollectionDescriptor descriptor,
			int userId, 
			string invoiceNumber,
			string orderNumber, 
			DateTime? orderDateFrom, 
			DateTime? orderDateTo,
			DateTime? ordersInvoicedFrom,
			int currencyId, 
			string supplierName, 
			string departmentName,
			string chargeToName, 
			string companyid, 
			int termId, 
			DateTime? deliveryDateFrom, 
			DateTime? deliveryDateTo,
			string includeArchived,
			DateTime? budgetDateFrom, 
			DateTime? budgetDateTo,
			DataTable attributes)
		{
			var orders = new QvOrdersNotInvoicedWithItemsCollection(userId, invoiceNumber, orderNumber, orderDateFrom, orderDateTo, ordersInvoicedFrom, currencyId, supplierName, departmentName, chargeToName, companyid, termId, deliveryDateFrom, deliveryDateTo, includeArchived, budgetDateFrom, budgetDateTo, attributes);
			SetLoadParameters(descriptor, orders);

			// The collection starts from descriptor.PageNumber, copied by SetLoadParameters, and
			// moves forward from there.
			bool resultado = orders.NextPage(true);
			descriptor.RowCount = resultado ? orders.RowCount : 0;
			// PageNumber is written back even when the move fails, so the descriptor always
			// reflects where the collection ended up; for example, a descriptor on page 2 that
			// moves forward reads 3.
			descriptor.PageNumber = orders.PageNumber;

			return resultado ? FillList(orders) : null;
		}

		public static IEnumerable<SlQvOrdersNotInvoicedWithItems> PreviousPage(SlObjectCollectionDescriptor descriptor,
			int userId, 
			string invoiceNumber,
			string orderNumber, 
			DateTime? orderDateFrom, 
			DateTime? orderDateTo,
			DateTime? ordersInvoicedFrom,
			int currencyId, 
			string supplierName, 
			string departmentName,
			string chargeToName, 
			string companyid, 
			int termId, 
			DateTime? deliveryDateFrom, 
			DateTime? deliveryDateTo,
			string includeArchived,
			DateTime? budgetDateFrom, 
			DateTime? budgetDateTo,
			DataTable attributes)
		{
			var orders = new QvOrdersNotInvoicedWithItemsCollection(userId, invoiceNumber, orderNumber, orderDateFrom, orderDateTo, ordersInvoicedFrom, currencyId, supplierName, departmentName, chargeToName, companyid, termId, deliveryDateFrom, deliveryDateTo, includeArchived, budgetDateFrom, budgetDateTo, attributes);
			SetLoadParameters(descriptor, orders);

			bool resultado = orders.PreviousPage(true);
			descriptor.RowCount = resultado ? orders.RowCount : 0;
			descriptor.PageNumber = orders.PageNumber;

			return resultado ? FillList(orders) : null;
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor,
			int userId, 
			string invoiceNumber,
			string orderNumber, 
			DateTime? orderDateFrom, 
			DateTime? orderDateTo,
			DateTime? ordersInvoicedFrom,
			int currencyId, 
			string supplierName, 
			string departmentName,
			string chargeToName, 
			string companyid, 
			int termId, 
			DateTime? deliveryDateFrom, 
			DateTime? deliveryDateTo,
			string includeArchived,
			DateTime? budgetDateFrom, 
			DateTime? budgetDateTo,
			DataTable attributes)
		{
			var orders = new QvOrdersNotInvoicedWithItemsCollection(userId, invoiceNumber, orderNumber, orderDateFrom, orderDateTo, ordersInvoicedFrom, currencyId, supplierName, departmentName, chargeToName, companyid, termId, deliveryDateFrom, deliveryDateTo, includeArchived, budgetDateFrom, budgetDateTo, attributes);
			SetLoadParameters(descriptor, orders);

			// This runs the same query as Load but returns the rows as a DataTable instead of
			// service-layer objects.
			bool resultado = orders.Load();
			descriptor.RowCount = resultado ? orders.RowCount : 0;
			descriptor.PageNumber = orders.PageNumber;

			return resultado ? orders.ConvertToDataTable() : null;
		}

		#endregion

		#region Métodos privados

		/// <summary>
		/// Establece los parámetros de la colección.
		/// </summary>
		/// <param name="descriptor"></param>
		/// <param name="orders"></param>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvOrdersNotInvoicedWithItemsCollection orders)
		{
			// Only these four settings come from the descriptor; the row count and final page
			// travel back the other way in the public methods.
			orders.OrderBy = descriptor.OrderBy;
			orders.OrderDirection = descriptor.OrderDirection;
			orders.PageNumber = descriptor.PageNumber;
			orders.RowsPerPage = descriptor.RowsPerPage;
		}
		#endregion

		#region Métodos internos

		/// <summary>
		/// Rellena una colección de entidades SlOrderNotInvoiced a partir de los datos la entidad de negocio original QvOrdersNotInvoicedWithItemsCollection.
		/// </summary>
		/// <param name="orders"></param>
		/// <returns></returns>
		internal static IEnumerable<SlQvOrdersNotInvoicedWithItems> FillList(QvOrdersNotInvoicedWithItemsCollection orders)
		{
			// Each call builds a new List, so the result does not share storage with the business
			// collection.
			var ordersNotInvoiced = new List<SlQvOrdersNotInvoicedWithItems>();

			foreach (var orderNotInvoiced in orders)
			{
				// Each element enumerated from the business collection must be assignable to
				// SlQvOrdersNotInvoicedWithItems. An empty collection gives an empty list, not
				// null.
				ordersNotInvoiced.Add(orderNotInvoiced);
			}
			

			return ordersNotInvoiced;
		}

		#endregion
	}
}
