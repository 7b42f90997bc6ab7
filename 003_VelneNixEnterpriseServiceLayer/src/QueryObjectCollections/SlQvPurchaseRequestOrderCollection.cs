/*
 * Gives callers paged access to the business-layer purchase request order query. Load takes a
 * filter mode and its arguments, while NextPage, PreviousPage and GetAsDataTable create a
 * collection with no filter and use only the descriptor's sort and paging settings. Each method
 * then writes the row count, set to 0 on failure, and for the paging methods the page number, back
 * to the descriptor. On failure each method returns null.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	/// <summary>
	/// Tiene los métodos y constantes para la manipulación de coleccion QvPurchaseRequestOrder de la base de datos.
	/// </summary>
	public static class SlQvPurchaseRequestOrderCollection
	{
		#region Constantes

		/// <summary>
		/// These values are SQL column names or expressions, such as an IsNull fallback from PO
		/// number to PR number, for use in descriptor.OrderBy.
		/// </summary>
		public const string ORDER_BY_AUTHORIZED_DATE = "Authorized_Date";
		public const string ORDER_BY_PURCHASE_REQUEST_ID = "PRO.Purchase_Request_Order_ID";
		public const string ORDER_BY_PONO_OR_PRNO = "IsNull(PRO.PO_No, PRO.PR_No)";
		public const string ORDER_BY_SUPPLIER = "Supplier_Name";
		public const string ORDER_BY_DEPARTMENT = "Department_Name";
		public const string ORDER_BY_ORDER_TOTAL = "Order_total_base_currency";
		public const string ORDER_BY_INVOICED_TOTAL = "TotalInvoicedApprovedBaseCurrency";

		#endregion
			
		#region Enumeradores

		/// <summary>
		/// Load casts this enum to the business-layer Filter by numeric value (BySearchParameters
		/// 0, ExpenditureAndInvoiced 1, ExpenditureForLast12Months 2), so adding or reordering
		/// members here changes which business filter is selected.
		/// </summary>
		public enum Filter
		{
			BySearchParameters
            , ExpenditureAndInvoiced
            , ExpenditureForLast12Months
        }

		#endregion

		#region Métodos públicos

		/// <summary>
		/// Carga la colección.
		/// </summary> 
		/// <returns></returns> 
		public static IEnumerable<SlQvPurchaseRequestOrder> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// The args array is passed through unchecked, and its count and order must be what the
			// chosen filter mode expects.
			var orders = new QvPurchaseRequestOrderCollection((QvPurchaseRequestOrderCollection.Filter)filter, args);
			SetLoadParameters(descriptor, orders);

			bool resultado = orders.Load();
			descriptor.RowCount = resultado ? orders.RowCount : 0;

			return resultado ? FillList(orders) : null;
		}

		public static IEnumerable<SlQvPurchaseRequestOrder> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			// Only the descriptor's settings reach this collection: no filter mode or arguments
			// are given.
			var orders = new QvPurchaseRequestOrderCollection();
			SetLoadParameters(descriptor, orders);

			bool resultado = orders.NextPage(true);
			descriptor.RowCount = resultado ? orders.RowCount : 0;
			descriptor.PageNumber = orders.PageNumber;

			return resultado ? FillList(orders) : null;
		}

		public static IEnumerable<SlQvPurchaseRequestOrder> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			var orders = new QvPurchaseRequestOrderCollection();
			SetLoadParameters(descriptor, orders);

			bool resultado = orders.PreviousPage(true);
			descriptor.RowCount = resultado ? orders.RowCount : 0;
			descriptor.PageNumber = orders.PageNumber;

			return resultado ? FillList(orders) : null;
		}

		public static System.Data.DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			var orders = new QvPurchaseRequestOrderCollection();
			SetLoadParameters(descriptor, orders);

			// This runs the same steps as Load but returns the rows as a DataTable instead of a
			// list.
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
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvPurchaseRequestOrderCollection orders)
		{
			// SetLoadParameters must run before Load, NextPage or PreviousPage, or the query would
			// run with the collection's own sort and paging defaults.
			orders.OrderBy = descriptor.OrderBy;
			orders.OrderDirection = descriptor.OrderDirection;
			orders.PageNumber = descriptor.PageNumber;
			orders.RowsPerPage = descriptor.RowsPerPage;
		}

		#endregion

		#region Métodos internos

		/// <summary>
		/// Rellena una colección de entidades SlQvPurchaseRequestOrder a partir de los datos la entidad de negocio original QvPurchaseRequestOrderCollection.
		/// </summary>
		/// <param name="orders"></param>
		/// <returns></returns>
		internal static IEnumerable<SlQvPurchaseRequestOrder> FillList(QvPurchaseRequestOrderCollection orders)
		{
			// Each element must be assignable to SlQvPurchaseRequestOrder. An empty collection
			// gives an empty list, not null.
			var purchaseRequestOrders = new List<SlQvPurchaseRequestOrder>();

			foreach (var order in orders)
			{
				purchaseRequestOrders.Add(order);
			}

			return purchaseRequestOrders;
		}
		#endregion
	}
}
