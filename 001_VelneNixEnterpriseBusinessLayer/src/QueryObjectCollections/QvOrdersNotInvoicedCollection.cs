/*
 * Builds a collection of QvOrdersNotInvoiced rows from a set of order search values. The public
 * constructor passes its 18 arguments to ConvertIntoMethodParams, which maps them by position to
 * named key/value pairs. The resulting array goes straight to the PersistentEntityCollection base
 * constructor, and LoadMethod is then set to "BySearchParameters". ConvertIntoMethodParams also
 * accepts a two-value form carrying only the user id and the orders-invoicable-from date.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VelneNix.Enterprise.BusinessLayer.QueryObjects;
    using VelneNix.Shared.BusinessLayer;
    using VelneNix.Shared.BusinessLayer.Entities.Base;

    public class QvOrdersNotInvoicedCollection : PersistentEntityCollection<QvOrdersNotInvoiced> {

        /// <summary>
        /// Key names the base receives. PURCHASE_ORDER_NUMBER is sent as "OrderNumber", and
        /// ORDERS_INVOICABLE_FROM is filled from the constructor's ordersInvoicedFrom argument.
        /// </summary>
        internal struct SearchArgs {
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
            public const string TERM_ID = "TermId";
            public const string DELIVERY_DATEFROM = "DeliveryDateFrom";
            public const string DELIVERY_DATETO = "DeliveryDateTo";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string BUDGET_DATEFROM = "BudgetDateFrom";
            public const string BUDGET_DATETO = "BudgetDateTo";
            public const string ATTRIBUTES = "Attributes";
        }

        /// <summary>
        /// The argument order must match the index order in ConvertIntoMethodParams, because the
        /// values travel as an untyped object array. Two swapped string arguments would still
        /// compile and be sent under each other's keys.
        /// </summary>
        public QvOrdersNotInvoicedCollection(int userId, string invoiceNumber, string orderNumber, DateTime? orderDateFrom,
            DateTime? orderDateTo, DateTime? ordersInvoicedFrom, int currencyId, string supplierName,
            string departmentName, string chargeToName, string companyId, int termId,
            DateTime? deliveryDateFrom, DateTime? deliveryDateTo, string includeArchived, DateTime? budgetDateFrom,
            DateTime? budgetDateTo, System.Data.DataTable attributes) :
            base(
                ConvertIntoMethodParams(userId, invoiceNumber, orderNumber, orderDateFrom, orderDateTo,
                    ordersInvoicedFrom, currencyId, supplierName, departmentName, chargeToName, companyId, termId,
                    deliveryDateFrom, deliveryDateTo, includeArchived, budgetDateFrom, budgetDateTo, attributes))
        {
            // Assigned only after the base constructor has received the parameters.
            LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// Accepts exactly 0, 2 or 18 values: none yields null, 2 yields two pairs and 18 yields
        /// eighteen pairs. Any other count, for example 17 values, throws a plain Exception.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {
            if (args.Count() == 0)
            {
                return null;
            }
            var methodParams = new List<KeyValuePair<string, object>>();

            // Short form: only the user id and the orders-invoicable-from date are sent, and the
            // date becomes DBNull.Value when null.
            if (args.Count() == 2)
            {
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ORDERS_INVOICABLE_FROM, args[1] ?? DBNull.Value));
            }
            else if (args.Count() == 18)
            {
                // Full form: only the three dates at indices 3 to 5 are coalesced to DBNull.Value.
                // Every other value, including the delivery and budget dates and the text filters,
                // is passed as given, so a null stays plain null; the int currency and term ids
                // can never be null.
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_NUMBER, args[1]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_NUMBER, args[2]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_FROM, args[3] ?? DBNull.Value));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_TO, args[4] ?? DBNull.Value));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ORDERS_INVOICABLE_FROM, args[5] ?? DBNull.Value));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENCY_ID, args[6]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_NAME, args[7]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[8]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CHARGE_TO_NAME, args[9]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[10]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TERM_ID, args[11]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_DATEFROM, args[12]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_DATETO, args[13]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[14]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.BUDGET_DATEFROM, args[15]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.BUDGET_DATETO, args[16]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[17]));
            }
            else
            {
                throw new System.Exception("Wrong number of parameters!");
            }

            return methodParams.ToArray();
        }
    }
}
