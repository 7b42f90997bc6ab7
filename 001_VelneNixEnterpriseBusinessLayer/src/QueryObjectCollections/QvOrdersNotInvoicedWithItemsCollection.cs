/*
 * Builds a collection of QvOrdersNotInvoicedWithItems rows from the same 18 order search values as
 * the non-item orders search, plus two values the caller does not supply. ConvertIntoMethodParams
 * maps the positional arguments to named key/value pairs. In its full form it also adds a
 * decimal-place count from StaticProxy.DecimalPlaces and the configured CSV table date format. The
 * array goes straight to the PersistentEntityCollection base, and LoadMethod is set to
 * "BySearchParameters" afterward.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    using VelneNix.Enterprise.BusinessLayer.QueryObjects;
    using VelneNix.Shared.BusinessLayer;
    using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class QvOrdersNotInvoicedWithItemsCollection : PersistentEntityCollection<QvOrdersNotInvoicedWithItems>
    {
        /// <summary>
        /// NUMBER_OF_DECIMALS and TABLE_DATE_FORMAT have no matching constructor argument;
        /// ConvertIntoMethodParams fills both itself in the 18-value form.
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
            public const string NUMBER_OF_DECIMALS = "NumberOfDecimals";
            public const string COMPANY_ID = "CompanyId";
            public const string TERM_ID = "TermId";
            public const string DELIVERY_DATEFROM = "DeliveryDateFrom";
            public const string DELIVERY_DATETO = "DeliveryDateTo";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string BUDGET_DATEFROM = "BudgetDateFrom";
            public const string BUDGET_DATETO = "BudgetDateTo";
            public const string ATTRIBUTES = "Attributes";
            public const string TABLE_DATE_FORMAT = "TableDateFormat";
        }

        /// <summary>
        /// Values are mapped by position only, so this argument order must stay in step with the
        /// indices in ConvertIntoMethodParams. The companyid string reaches the base under
        /// "CompanyId".
        /// </summary>
        public QvOrdersNotInvoicedWithItemsCollection(int userId, string invoiceNumber, string orderNumber, DateTime? orderDateFrom,
            DateTime? orderDateTo, DateTime? ordersInvoicedFrom, int currencyId, string supplierName,
            string departmentName, string chargeToName, string companyid, int termId,
            DateTime? deliveryDateFrom, DateTime? deliveryDateTo, string includeArchived, DateTime? budgetDateFrom,
            DateTime? budgetDateTo, System.Data.DataTable attributes) :
            base(
                ConvertIntoMethodParams(userId, invoiceNumber, orderNumber, orderDateFrom, orderDateTo,
                    ordersInvoicedFrom, currencyId, supplierName, departmentName, chargeToName, companyid, termId,
                    deliveryDateFrom, deliveryDateTo, includeArchived, budgetDateFrom, budgetDateTo, attributes))
        {
            // Set after the base constructor call, so the base receives the parameters before the
            // load method name.
            LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// Accepts 0, 2 or 18 values and throws a plain Exception for any other count. With 18
        /// values it returns 20 pairs: the 18 arguments plus the decimal count and date format.
        /// With 2 values it returns only the user id and invoicable-from date, without either added
        /// setting, and with none it returns null.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {
            if (args.Count() == 0)
            {
                return null;
            }
            var methodParams = new List<KeyValuePair<string, object>>();

            if (args.Count() == 2)
            {
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                // A null invoicable-from date becomes DBNull.Value, so the key is still sent.
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ORDERS_INVOICABLE_FROM, args[1] ?? DBNull.Value));
            }
            else if (args.Count() == 18)
            {
                // Only indices 3 to 5 are coalesced to DBNull.Value. The remaining values,
                // including null text filters and null delivery or budget dates, reach the base as
                // given.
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
                // Inserted between TermId and DeliveryDateFrom without consuming an argument, so
                // the argument indices continue at 12 for the delivery date from.
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NUMBER_OF_DECIMALS, StaticProxy.DecimalPlaces));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_DATEFROM, args[12]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_DATETO, args[13]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[14]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.BUDGET_DATEFROM, args[15]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.BUDGET_DATETO, args[16]));
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[17]));
                // Read from ShConfigurationManager on every call, as the invoice export
                // collections do, and added as the last pair.
                methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TABLE_DATE_FORMAT, ShConfigurationManager.Instance.Formatting.CsvTableDateFormat));
            }
            else
            {
                throw new System.Exception("Wrong number of parameters!");
            }

            return methodParams.ToArray();
        }
    }
}
