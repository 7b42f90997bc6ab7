/*
 * Builds a search collection of QvGoodsInwards entries from twenty filter values. The constructor
 * forwards its arguments in declared order to ConvertIntoMethodParams. That method pairs each
 * value with a name from SearchArgs and returns the array the PersistentEntityCollection base
 * constructor receives, after which the body sets LoadMethod. Values are matched to names only by
 * their position in an object array, so the argument order in the constructor call and the index
 * order in ConvertIntoMethodParams must stay in step.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Linq;
    using QueryObjects;

    using VelneNix.Shared.BusinessLayer.Entities.Base;

    public class QvGoodsInwardsCollection : PersistentEntityCollection<QvGoodsInwards>
    {
        /// <summary>
        /// Every parameter is forwarded, so ConvertIntoMethodParams receives exactly twenty values
        /// and its count check passes. Because they travel as an untyped params array, swapping two
        /// same-typed arguments in this call would still compile but attach each value to the
        /// other's name.
        /// </summary>
        public QvGoodsInwardsCollection(int userId, string orderNumber, string supplierName, string productName, string departmentName, string companyName,
            DateTime? orderDateFrom, DateTime? orderDateTo, DateTime? dueDateFrom, DateTime? dueDateTo, string status, string deliveryLocation,
            string person, string requestedBy, string authorizedBy, DateTime? budgetDateFrom, DateTime? budgetDateTo, string includeArchived,
            DateTime? confirmedDeliveryDateFrom, DateTime? confirmedDeliveryDateTo) : base(
            ConvertIntoMethodParams(userId, orderNumber, supplierName, productName, departmentName, companyName, orderDateFrom, orderDateTo, dueDateFrom,
            dueDateTo, status, deliveryLocation, person, requestedBy, authorizedBy, budgetDateFrom, budgetDateTo, includeArchived, 
            confirmedDeliveryDateFrom, confirmedDeliveryDateTo))
        {
            // By this point the base constructor already holds the parameter array, because a base
            // initializer runs before the constructor body.
            this.LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// These are the names paired with the values. Changing a string here renames the key built
        /// for that position but doesn't move the value.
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
            public const string BUDGET_DATE_FROM = "BudgetDateFrom";
            public const string BUDGET_DATE_TO = "BudgetDateTo";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string CONFIRMED_DELIVERY_DATE_FROM = "ConfirmedDeliveryDateFrom";
            public const string CONFIRMED_DELIVERY_DATE_TO = "ConfirmedDeliveryDateTo";
        }

        /// <summary>
        /// Turns positional values into name/value pairs, one per argument and in the same order,
        /// so twenty values give twenty pairs.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {

            // An empty array yields null rather than an empty pair array.
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();

            // Query Parameters.
            if (args.Count() != 20)
            {
                // Any other count, such as nineteen, throws a plain Exception before any pair is
                // built.
                throw new Exception("Wrong number of parameters!");
            }

            // userId arrives as a boxed int, so it can't be null and needs no DBNull substitution.
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
            // A null string is swapped for DBNull.Value: a null orderNumber gives the pair
            // (OrderNumber, DBNull.Value), while "PO1" is passed unchanged.
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_NUMBER, (args[1] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_NAME, (args[2] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, (args[3] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, (args[4] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_NAME, (args[5] ?? DBNull.Value)));
            // A DateTime? with no value boxes to null, so the same ?? turns an empty orderDateFrom
            // into DBNull.Value, while a set date goes in as a boxed DateTime.
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_FROM, (args[6] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_DATE_TO, (args[7] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DUE_DATE_FROM, (args[8] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DUE_DATE_TO, (args[9] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, (args[10] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION, (args[11] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PERSON, (args[12] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTED_BY, (args[13] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.AUTHORIZED_BY, (args[14] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.BUDGET_DATE_FROM, (args[15] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.BUDGET_DATE_TO, (args[16] ?? DBNull.Value)));
            // From here on there is no ?? so a null includeArchived, confirmedDeliveryDateFrom or
            // confirmedDeliveryDateTo stays a null reference in its pair instead of becoming
            // DBNull.Value.
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[17]));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CONFIRMED_DELIVERY_DATE_FROM, args[18]));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CONFIRMED_DELIVERY_DATE_TO, args[19]));

            // The pairs come back in insertion order, which matches the argument order.
            return methodParams.ToArray();
        }
    }
}
