/*
 * Serves paged queries of goods received but not invoiced, with their items, to the service layer
 * by wrapping the business-layer QvGoodsReceivedNotInvoicedWithItemsCollection. Every public
 * method builds a new collection from the same filter arguments. It then copies sort and paging
 * settings from the descriptor through SetLoadParameters and runs a single query call. Afterwards
 * it writes the row count back into the descriptor, and also the page number in every method
 * except Load. Rows come back as a list built by FillList or as a DataTable, and a failed query
 * gives null with a row count of 0.
 */
using System;
using System.Data;
using System.Collections.Generic;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvGoodsReceivedNotInvoicedWithItemsCollection
    {
        /// <summary>
        /// Sort keys for the query. SetLoadParameters copies descriptor.OrderBy to the collection
        /// unchanged, so whatever string the caller puts there reaches the business layer as it is.
        /// </summary>
        public const string ORDER_BY_ORDER_NUMBER = "orderNumber";
        public const string ORDER_BY_SUPPLIER = "supplierName";
        public const string ORDER_BY_AUTHORISED_DATE = "dateAuthorized";
        public const string ORDER_BY_TOTAL = "orderTotal";
        public const string ORDER_BY_TOTAL_INVOICED = "invoiced";
        public const string ORDER_BY_TOTAL_UNINVOICED = "uninvoiced";
        public const string ORDER_BY_TOTAL_RECEIVED_UNINVOICED = "receivedUninvoiced";

        /// <summary>
        /// Runs the query for the page the descriptor already names. Only RowCount is written back
        /// here, so descriptor.PageNumber keeps the value the caller sent, unlike the other three
        /// public methods.
        /// </summary>
        public static IEnumerable<Enterprise.ServiceLayer.QueryObjects.SlQvGoodsReceivedNotInvoicedWithItems> Load(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string orderNumber, DateTime? orderDateFrom, DateTime? orderDateTo, DateTime? ordersInvoicedFrom, int currencyId, string supplierName, string departmentName, string chargeToName, string companyId, int termId, DateTime? deliveryDateFrom, DateTime? deliveryDateTo, string includeArchived, DateTime? budgetDateFrom, DateTime? budgetDateTo, DataTable attributes)
        {
            QvGoodsReceivedNotInvoicedWithItemsCollection orders = new QvGoodsReceivedNotInvoicedWithItemsCollection(userId, invoiceNumber, orderNumber, orderDateFrom, orderDateTo, ordersInvoicedFrom, currencyId, supplierName, departmentName, chargeToName, companyId, termId, deliveryDateFrom, deliveryDateTo, includeArchived, budgetDateFrom, budgetDateTo, attributes);
            SetLoadParameters(descriptor, orders);

            // When the query fails the result is null rather than an empty list, so callers must
            // check before enumerating.
            if (orders.Load())
            {
                descriptor.RowCount = orders.RowCount;

                return FillList(orders);
            }
            else
            {
                descriptor.RowCount = 0;

                return null;
            }
        }

        /// <summary>
        /// Moves one page forward from descriptor.PageNumber. The collection settles the resulting
        /// page number, which is copied back into the descriptor in both branches. The caller
        /// therefore sees where paging ended even when no rows are returned.
        /// </summary>
        public static IEnumerable<Enterprise.ServiceLayer.QueryObjects.SlQvGoodsReceivedNotInvoicedWithItems> NextPage(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string orderNumber, DateTime? orderDateFrom, DateTime? orderDateTo, DateTime? ordersInvoicedFrom, int currencyId, string supplierName, string departmentName, string chargeToName, string companyId, int termId, DateTime? deliveryDateFrom, DateTime? deliveryDateTo, string includeArchived, DateTime? budgetDateFrom, DateTime? budgetDateTo, DataTable attributes)
        {
            QvGoodsReceivedNotInvoicedWithItemsCollection orders = new QvGoodsReceivedNotInvoicedWithItemsCollection(userId, invoiceNumber, orderNumber, orderDateFrom, orderDateTo, ordersInvoicedFrom, currencyId, supplierName, departmentName, chargeToName, companyId, termId, deliveryDateFrom, deliveryDateTo, includeArchived, budgetDateFrom, budgetDateTo, attributes);
            SetLoadParameters(descriptor, orders);

            if (orders.NextPage(true))
            {
                descriptor.RowCount = orders.RowCount;
                descriptor.PageNumber = orders.PageNumber;

                return FillList(orders);
            }
            else
            {
                descriptor.RowCount = 0;
                // The page number is still copied on failure, so the descriptor reflects whatever
                // page the collection is left on.
                descriptor.PageNumber = orders.PageNumber;

                return null;
            }
        }

        /// <summary>
        /// Mirrors NextPage one page backward, with the same write-back of RowCount and PageNumber
        /// in both branches.
        /// </summary>
        public static IEnumerable<Enterprise.ServiceLayer.QueryObjects.SlQvGoodsReceivedNotInvoicedWithItems> PreviousPage(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string orderNumber, DateTime? orderDateFrom, DateTime? orderDateTo, DateTime? ordersInvoicedFrom, int currencyId, string supplierName, string departmentName, string chargeToName, string companyId, int termId, DateTime? deliveryDateFrom, DateTime? deliveryDateTo, string includeArchived, DateTime? budgetDateFrom, DateTime? budgetDateTo, DataTable attributes)
        {
            QvGoodsReceivedNotInvoicedWithItemsCollection orders = new QvGoodsReceivedNotInvoicedWithItemsCollection(userId, invoiceNumber, orderNumber, orderDateFrom, orderDateTo, ordersInvoicedFrom, currencyId, supplierName, departmentName, chargeToName, companyId, termId, deliveryDateFrom, deliveryDateTo, includeArchived, budgetDateFrom, budgetDateTo, attributes);
            SetLoadParameters(descriptor, orders);

            if (orders.PreviousPage(true))
            {
                descriptor.RowCount = orders.RowCount;
                descriptor.PageNumber = orders.PageNumber;

                return FillList(orders);
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = orders.PageNumber;

                return null;
            }
        }

        /// <summary>
        /// Runs the same query as Load but returns the rows through ConvertToDataTable instead of a
        /// typed list. Unlike Load, it also writes the page number back.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, int userId, string invoiceNumber, string orderNumber, DateTime? orderDateFrom, DateTime? orderDateTo, DateTime? ordersInvoicedFrom, int currencyId, string supplierName, string departmentName, string chargeToName, string companyId, int termId, DateTime? deliveryDateFrom, DateTime? deliveryDateTo, string includeArchived, DateTime? budgetDateFrom, DateTime? budgetDateTo, DataTable attributes)
        {
            QvGoodsReceivedNotInvoicedWithItemsCollection orders = new QvGoodsReceivedNotInvoicedWithItemsCollection(userId, invoiceNumber, orderNumber, orderDateFrom, orderDateTo, ordersInvoicedFrom, currencyId, supplierName, departmentName, chargeToName, companyId, termId, deliveryDateFrom, deliveryDateTo, includeArchived, budgetDateFrom, budgetDateTo, attributes);
            SetLoadParameters(descriptor, orders);

            if (orders.Load())
            {
                descriptor.RowCount = orders.RowCount;
                descriptor.PageNumber = orders.PageNumber;

                return orders.ConvertToDataTable();
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = orders.PageNumber;

                return null;
            }
        }

        #region Auxiliar methods

        /// <summary>
        /// Each public method calls this right after constructing the collection and before
        /// querying. This makes the query use the descriptor's sort column, direction, page number
        /// and page size.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvGoodsReceivedNotInvoicedWithItemsCollection orders)
        {
            orders.OrderBy = descriptor.OrderBy;
            orders.OrderDirection = descriptor.OrderDirection;
            orders.PageNumber = descriptor.PageNumber;
            orders.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Copies the loaded rows into a new list in enumeration order. Each Add relies on a
        /// conversion from the business-layer QvGoodsReceivedNotInvoicedWithItems to the
        /// service-layer type of the same name. An empty collection gives an empty list, not null.
        /// </summary>
        internal static IEnumerable<Enterprise.ServiceLayer.QueryObjects.SlQvGoodsReceivedNotInvoicedWithItems> FillList(QvGoodsReceivedNotInvoicedWithItemsCollection orders)
        {
            List<Enterprise.ServiceLayer.QueryObjects.SlQvGoodsReceivedNotInvoicedWithItems> ordersWithItemsList = new List<Enterprise.ServiceLayer.QueryObjects.SlQvGoodsReceivedNotInvoicedWithItems>();

            foreach (BusinessLayer.QueryObjects.QvGoodsReceivedNotInvoicedWithItems goodsReceivedNotInvoicedWithItems in orders)
            {
                ordersWithItemsList.Add(goodsReceivedNotInvoicedWithItems);
            }

            return ordersWithItemsList;
        }

        #endregion
    }
}
