/*
 * Builds a search collection of QvGoodsReceivedNotInvoiced entries from eighteen caller values
 * plus one extra value read from Shared.PcStaticProxy.DecimalPlaces. The constructor forwards its
 * arguments in order to ConvertIntoMethodParams, which pairs them with SearchArgs names and
 * returns nineteen pairs for the base constructor, after which LoadMethod is set. Only the three
 * dates at positions 3 to 5 get DBNull.Value in place of null; every other value is passed through
 * unchanged.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data;
    using System.Linq;
    using QueryObjects;

    using VelneNix.Shared.BusinessLayer.Entities.Base;

    public class QvGoodsReceivedNotInvoicedCollection : PersistentEntityCollection<QvGoodsReceivedNotInvoiced>
    {
        /// <summary>
        /// invoiceDateFrom and invoiceDateTo land at positions 3 and 4, which
        /// ConvertIntoMethodParams sends under the OrderDateFrom and OrderDateTo names.
        /// ordersInvoicedFrom goes out as OrdersInvoicableFrom.
        /// </summary>
        public QvGoodsReceivedNotInvoicedCollection(int userId, string invoiceNumber, string orderNumber, DateTime? invoiceDateFrom, DateTime? invoiceDateTo, DateTime? ordersInvoicedFrom,
            int currencyId, string supplierName, string departmentName, string chargeToName, string companyId, int termid, DateTime? deliveryDateFrom, DateTime? deliveryDateTo,
            string includeArchived, DateTime? budgetDateFrom, DateTime? budgetDateTo, DataTable attributes) : base(
            ConvertIntoMethodParams(userId, invoiceNumber, orderNumber, invoiceDateFrom, invoiceDateTo, ordersInvoicedFrom, currencyId, supplierName,
            departmentName, chargeToName, companyId, termid, deliveryDateFrom, deliveryDateTo, includeArchived, budgetDateFrom, budgetDateTo, attributes))
        {
            // The base constructor has already run with the pairs when this is set.
            this.LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// The declaration order here doesn't match the insertion order below. Only the string
        /// values and the sequence of Add calls shape the result.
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
        }

        /// <summary>
        /// Maps positions to names, inserting the decimal-places entry between TermId and
        /// DeliveryDateFrom.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {

            // No arguments means a null result rather than an empty array.
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();

            // Query Parameters.
            if (args.Count() != 18)
            {
                // Any count other than eighteen throws. The decimal-places entry isn't counted,
                // because it doesn't come from an argument.
                throw new Exception("Wrong number of parameters!");
            }

            // Positions 1 and 2 keep a null string as null, unlike the three dates that follow.
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_NUMBER, args[1]));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_NUMBER, args[2]));
            // An unset invoice date boxes to null and is sent as DBNull.Value under OrderDateFrom.
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_FROM, (args[3] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_TO, (args[4] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ORDERS_INVOICABLE_FROM, (args[5] ?? DBNull.Value)));
            // currencyId, and termid at position 11, are ints, so they are never null.
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENCY_ID, args[6]));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_NAME, args[7]));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[8]));

            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CHARGE_TO_NAME, args[9]));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[10]));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TERM_ID, args[11]));
            // Read from Shared.PcStaticProxy each time a collection is constructed. This gives
            // nineteen pairs for eighteen arguments.
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NUMBER_OF_DECIMALS, Shared.PcStaticProxy.DecimalPlaces));

            // These dates have no ?? so an unset DateTime? stays a null reference in its pair, as
            // do a null includeArchived and the budget dates.
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_DATEFROM, args[12]));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_DATETO, args[13]));

            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[14]));

            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.BUDGET_DATEFROM, args[15]));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.BUDGET_DATETO, args[16]));
            // attributes is the last pair, and a null DataTable stays null.
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[17]));

            return methodParams.ToArray();
        }
    }
}
