/*
 * Packs twenty purchase-order receiving search filters into an ordered array of named values for
 * the base PersistentEntityCollection, and selects the BySearchParameters load method. The public
 * constructor passes its arguments by position to ConvertIntoMethodParams, which pairs each index
 * with a key from SearchArgs, so argument order and key order must stay in step. Filters at
 * indices 1 to 14 turn null into DBNull.Value. The last five (budget dates, receive/return type
 * and receive/return dates) are passed as they are, so a null there stays null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    /// <summary>
    /// Collection of QvPurchaseOrderReceivingDetailsAdvancedReporting rows, filtered by the search
    /// values built below.
    /// </summary>
    public class QvPurchaseOrderReceivingDetailsAdvancedReportingCollection : PersistentEntityCollection<QvPurchaseOrderReceivingDetailsAdvancedReporting>
    {
        /// <summary>
        /// Each nullable argument is boxed into the params array, so an empty DateTime? or int?
        /// arrives as a plain null. LoadMethod is set only after the base constructor has already
        /// received the packed array.
        /// </summary>
        public QvPurchaseOrderReceivingDetailsAdvancedReportingCollection(int userId, string orderNumber, string supplierName, string productName, string departmentName, string companyName, DateTime? orderDateFrom, DateTime? orderDateTo, DateTime? dueDateFrom, DateTime? dueDateTo, string status, string deliveryLocation, string person, string requestedBy, string authorizedBy, DateTime? budgetDateFrom, DateTime? budgetDateTo, int? receiveReturnTypeId, DateTime? receiveReturnDateFrom, DateTime? receiveReturnDateTo) : base(ConvertIntoMethodParams(userId, orderNumber, supplierName, productName, departmentName, companyName, orderDateFrom, orderDateTo, dueDateFrom, dueDateTo, status, deliveryLocation, person, requestedBy, authorizedBy, budgetDateFrom, budgetDateTo, receiveReturnTypeId, receiveReturnDateFrom, receiveReturnDateTo))
        {
            LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// Builds one key/value pair per argument, in argument order. It returns null for an empty
        /// array and throws for any other count except 20, so the public constructor, which passes
        /// exactly 20 values, always gets a 20-entry array.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {
            if (args.Count() == 0) return null;
            var list = new List<KeyValuePair<string, object>>();
            if (args.Count() == 20)
            {
                // Index 0 is the int user id, which can never be null, so it gets no DBNull
                // substitution.
                list.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                // Indices 1 to 14 swap null for DBNull.Value, e.g. orderNumber null gives
                // (OrderNumber, DBNull.Value).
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
                // Indices 15 to 19 are added unchanged, e.g. budgetDateFrom null gives
                // (BudgetDateFrom, null), not DBNull.Value.
                list.Add(new KeyValuePair<string, object>(SearchArgs.BUDGET_DATEFROM, args[15]));
                list.Add(new KeyValuePair<string, object>(SearchArgs.BUDGET_DATETO, args[16]));
                list.Add(new KeyValuePair<string, object>(SearchArgs.RECEIVE_RETURN_TYPE_ID, args[17]));
                list.Add(new KeyValuePair<string, object>(SearchArgs.RECEIVE_RETURN_DATE_FROM, args[18]));
                list.Add(new KeyValuePair<string, object>(SearchArgs.RECEIVE_RETURN_DATE_TO, args[19]));
            }
            else
            {
                // Reached for any count other than 0 or 20, e.g. a call with 19 values.
                throw new Exception("Wrong number of parameters!");
            }
            return list.ToArray();
        }

        /// <summary>
        /// Key names sent with each value; editing a string here changes the name the base
        /// collection receives for that filter.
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
        }
    }
}
