/*
 * Builds a search collection of QvGoodsReceivedNotInvoicedWithItems entries from eighteen filters,
 * laid out the same way as QvGoodsReceivedNotInvoicedCollection. The constructor forwards its
 * values positionally to ConvertIntoMethodParams, which returns name/value pairs for the base
 * constructor before LoadMethod is set. That method also accepts a two-value form holding just a
 * user id and an OrdersInvoicableFrom date. With eighteen values it adds the decimal-places count
 * from StaticProxy.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using VelneNix.Shared.BusinessLayer;
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using QueryObjects;

    public class QvGoodsReceivedNotInvoicedWithItemsCollection : PersistentEntityCollection<QvGoodsReceivedNotInvoicedWithItems>
    {
        /// <summary>
        /// Passes eighteen values, so ConvertIntoMethodParams takes its full branch. termId sits at
        /// position 11, and the dates at positions 3 and 4 go out as OrderDateFrom and OrderDateTo.
        /// </summary>
        public QvGoodsReceivedNotInvoicedWithItemsCollection(int userId, string invoiceNumber, string orderNumber, DateTime? invoiceDateFrom, DateTime? invoiceDateTo, DateTime? ordersInvoicedFrom,
            int currencyId, string supplierName, string departmentName, string chargeToName, string companyId, int termId, DateTime? deliveryDateFrom, DateTime? deliveryDateTo,
            string includeArchived, DateTime? budgetDateFrom, DateTime? budgetDateTo, DataTable attributes) : base(
            ConvertIntoMethodParams(userId, invoiceNumber, orderNumber, invoiceDateFrom, invoiceDateTo, ordersInvoicedFrom, currencyId, supplierName,
            departmentName, chargeToName, companyId, termId, deliveryDateFrom, deliveryDateTo, includeArchived, budgetDateFrom, budgetDateTo, attributes))
        {
            // This is set after the base constructor has received the pairs.
            this.LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// COMPANY_ID is declared before NUMBER_OF_DECIMALS here, but the Add sequence below fixes
        /// the order of the pairs.
        /// </summary>
        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string INVOICE_NUMBER = "InvoiceNumber";
            public const string SUPPLIER_NAME = "SupplierName";
            public const string DEPARTMENT_NAME = "DepartmentName";
            public const string CURRENCY_ID = "CurrencyId";
            public const string PURCHASE_ORDER_NUMBER = "OrderNumber";
            public const string ORDER_DATE_FROM = "OrderDateFrom";
            public const string ORDER_DATE_TO = "OrderDateTo";
            public const string ORDERS_INVOICABLE_FROM = "OrdersInvoicableFrom";
            public const string CHARGE_TO_NAME = "ChargeToName";
            public const string COMPANY_ID = "CompanyId";
            public const string NUMBER_OF_DECIMALS = "NumberOfDecimals";
            public const string TERM_ID = "TermId";
            public const string DELIVERY_DATEFROM = "DeliveryDateFrom";
            public const string DELIVERY_DATETO = "DeliveryDateTo";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string BUDGET_DATEFROM = "BudgetDateFrom";
            public const string BUDGET_DATETO = "BudgetDateTo";
            public const string ATTRIBUTES = "Attributes";
        }

        /// <summary>
        /// Picks a layout from the argument count: zero gives null, two gives two pairs, eighteen
        /// gives nineteen pairs, and anything else throws.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {

            // An empty array returns null, not an empty pair array.
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();


            // Dates only search.
            if (args.Count() == 2)
            {
                // With exactly two values, only UserId and OrdersInvoicableFrom are built, and a
                // null date becomes DBNull.Value. For example, (7, null) yields (UserId, 7) and
                // (OrdersInvoicableFrom, DBNull.Value).
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ORDERS_INVOICABLE_FROM, (args[1] ?? DBNull.Value)));
            }
            // Query Parameters.
            else if (args.Count() == 18)
            {
                // This is the full layout, with the same positions and names as the non-item
                // collection.
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_NUMBER, args[1]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_NUMBER, args[2]));
                // Only these three dates swap a null for DBNull.Value. Invoice number, order
                // number and the names keep a null as null.
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_FROM, (args[3] ?? DBNull.Value)));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_TO, (args[4] ?? DBNull.Value)));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ORDERS_INVOICABLE_FROM, (args[5] ?? DBNull.Value)));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENCY_ID, args[6]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_NAME, args[7]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[8]));

                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CHARGE_TO_NAME, args[9]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[10]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TERM_ID, args[11]));
                // Read at construction time and inserted after TermId, so eighteen arguments
                // produce nineteen pairs.
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NUMBER_OF_DECIMALS, StaticProxy.DecimalPlaces));
                // Delivery dates, includeArchived and the budget dates are passed raw, so an unset
                // date stays a null reference.
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_DATEFROM, args[12]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_DATETO, args[13]));

                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[14]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.BUDGET_DATEFROM, args[15]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.BUDGET_DATETO, args[16]));
                // The attributes DataTable is the last pair.
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[17]));
            }
            else
            {
                // Counts such as one, three or seventeen end here with a plain Exception.
                throw new Exception("Wrong number of parameters!");
            }

            // Returns the pairs in the order they were added.
            return methodParams.ToArray();
        }
    }
}
