/*
 * Builds the search for the non-advanced receiving details collection. It takes the same twenty
 * filters as the advanced reporting collection plus a confirmed-delivery date range, making
 * twenty-two positional values in all. The constructor forwards them in order to
 * ConvertIntoMethodParams, which labels each with a SearchArgs key and hands the array to the base
 * PersistentEntityCollection. It then sets LoadMethod to BySearchParameters. Indices 1 to 14 map
 * null to DBNull.Value, while indices 15 to 21 keep null as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    /// <summary>
    /// Collection of QvPurchaseOrderReceivingDetails rows selected by the twenty-two search values
    /// below.
    /// </summary>
    public class QvPurchaseOrderReceivingDetailsCollection : PersistentEntityCollection<QvPurchaseOrderReceivingDetails>
    {
        /// <summary>
        /// The argument list here must match the index order in ConvertIntoMethodParams. Inserting
        /// a parameter in the middle would shift every later value under the wrong key.
        /// </summary>
        public QvPurchaseOrderReceivingDetailsCollection(int userId, string orderNumber, string supplierName, string productName, string departmentName, string companyName, DateTime? orderDateFrom, DateTime? orderDateTo, DateTime? dueDateFrom, DateTime? dueDateTo, string status, string deliveryLocation, string person, string requestedBy, string authorizedBy, DateTime? budgetDateFrom, DateTime? budgetDateTo, int? receiveReturnTypeId, DateTime? receiveReturnDateFrom, DateTime? receiveReturnDateTo, DateTime? confirmedDeliveryDateFrom, DateTime? confirmedDeliveryDateTo) : base(ConvertIntoMethodParams(userId, orderNumber, supplierName, productName, departmentName, companyName, orderDateFrom, orderDateTo, dueDateFrom, dueDateTo, status, deliveryLocation, person, requestedBy, authorizedBy, budgetDateFrom, budgetDateTo, receiveReturnTypeId, receiveReturnDateFrom, receiveReturnDateTo, confirmedDeliveryDateFrom, confirmedDeliveryDateTo))
        {
            LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// Maps index to key one by one. It returns null when no values are given and throws unless
        /// exactly 22 arrive, which is the count the public constructor supplies.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {
            if (args.Count() == 0) return null;
            var list = new List<KeyValuePair<string, object>>();
            if (args.Count() == 22)
            {
                // The user id at index 0 is an int and is stored without null handling.
                list.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                // Null text and date filters at indices 1 to 14 become DBNull.Value, e.g. status
                // null gives (Status, DBNull.Value).
                list.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_NUMBER, args[1] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_NAME, args[2] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[3] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[4] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_NAME, args[5] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_FROM, args[6] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_TO, args[7] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.DUE_DATE_FROM, args[8] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.DUE_DATE_TO, args[9] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[10] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION, args[11] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.PERSON, args[12] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTED_BY, args[13] ?? DBNull.Value));
                list.Add(new KeyValuePair<string, object>(SearchArgs.AUTHORIZED_BY, args[14] ?? DBNull.Value));
                // From index 15 on, values pass through raw, so empty budget, receive/return or
                // type filters are sent as null rather than DBNull.Value.
                list.Add(new KeyValuePair<string, object>(SearchArgs.BUDGET_DATEFROM, args[15]));
                list.Add(new KeyValuePair<string, object>(SearchArgs.BUDGET_DATETO, args[16]));
                list.Add(new KeyValuePair<string, object>(SearchArgs.RECEIVE_RETURN_TYPE_ID, args[17]));
                list.Add(new KeyValuePair<string, object>(SearchArgs.RECEIVE_RETURN_DATE_FROM, args[18]));
                list.Add(new KeyValuePair<string, object>(SearchArgs.RECEIVE_RETURN_DATE_TO, args[19]));
                // The two confirmed-delivery dates take the last two positions, 20 and 21; they
                // exist only in this collection, not in the advanced one.
                list.Add(new KeyValuePair<string, object>(SearchArgs.CONFIRMED_DELIVERY_DATE_FROM, args[20]));
                list.Add(new KeyValuePair<string, object>(SearchArgs.CONFIRMED_DELIVERY_DATE_TO, args[21]));
            }
            else
            {
                // Any count other than 0 or 22 lands here, e.g. passing only the 20
                // advanced-report values.
                throw new Exception("Wrong number of parameters!");
            }
            return list.ToArray();
        }

        /// <summary>
        /// Key names for each search value. CONFIRMED_DELIVERY_DATE_FROM and
        /// CONFIRMED_DELIVERY_DATE_TO are the two keys this struct adds over the advanced reporting
        /// one.
        /// </summary>
        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string ORDER_NUMBER = "OrderNumber";
            public const string SUPPLIER_NAME = "SupplierName";
            public const string PRODUCT_NAME = "ProductName";
            public const string DEPARTMENT_NAME = "DepartmentName";
            public const string COMPANY_NAME = "CompanyName";
            public const string ORDER_DATE_FROM = "OrderDateFrom";
            public const string ORDER_DATE_TO = "OrderDateTo";
            public const string DUE_DATE_FROM = "DueDateFrom";
            public const string DUE_DATE_TO = "DueDateTo";
            public const string STATUS = "Status";
            public const string DELIVERY_LOCATION = "DeliveryLocation";
            public const string PERSON = "Person";
            public const string REQUESTED_BY = "RequestedBy";
            public const string AUTHORIZED_BY = "AuthorizedBy";
            public const string BUDGET_DATEFROM = "BudgetDateFrom";
            public const string BUDGET_DATETO = "BudgetDateTo";
            public const string RECEIVE_RETURN_TYPE_ID = "ReceiveReturnTypeId";
            public const string RECEIVE_RETURN_DATE_FROM = "ReceiveReturnDateFrom";
            public const string RECEIVE_RETURN_DATE_TO = "ReceiveReturnDateTo";
            public const string CONFIRMED_DELIVERY_DATE_FROM = "ConfirmedDeliveryDateFrom";
            public const string CONFIRMED_DELIVERY_DATE_TO = "ConfirmedDeliveryDateTo";
        }
    }
}
