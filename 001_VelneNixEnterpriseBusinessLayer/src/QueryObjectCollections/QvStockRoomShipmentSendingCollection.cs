/*
 * Builds a search collection of QvStockRoomShipmentSending entries from fifteen filter values. The
 * constructor forwards its arguments in order to ConvertIntoMethodParams, which pairs each with a
 * SearchArgs name and returns fifteen pairs for the base constructor, after which LoadMethod is
 * set. Every position except the user id turns a null into DBNull.Value, so a caller may pass null
 * for any string or date filter.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using QueryObjects;
    using System.ComponentModel.DataAnnotations.Schema;


    public class QvStockRoomShipmentSendingCollection : PersistentEntityCollection<QvStockRoomShipmentSending>
    {
        /// <summary>
        /// All fifteen values are forwarded in order. supplierName, at position 2, is sent under
        /// the SupplyLocationName key, and companyCode goes out as CompanyCode.
        /// </summary>
        public QvStockRoomShipmentSendingCollection(int userId, string requisitionNumber, string supplierName, string productName, string departmentName, 
            string companyCode, DateTime? requisitionDateFrom, DateTime? requisitionDateTo, DateTime? dueDateFrom, DateTime? dueDateTo, string status, 
            string shipmentNumber, string deliveryLocationName, string userName, string stockQueueStatus) : base(
          ConvertIntoMethodParams(userId, requisitionNumber, supplierName, productName, departmentName, companyCode, requisitionDateFrom, requisitionDateTo,
            dueDateFrom, dueDateTo, status, shipmentNumber, deliveryLocationName, userName, stockQueueStatus))
        {
            // This is set once the base constructor already holds the pairs.
            this.LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// These strings are the keys of the pairs. A key here can differ from the constructor
        /// parameter whose value it carries.
        /// </summary>
        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string REQUISITION_NUMBER = "RequisitionNumber";
            public const string SUPPLY_LOCATION_NAME = "SupplyLocationName";
            public const string PRODUCT_NAME = "ProductName";
            public const string DEPARTMENT_NAME = "DepartmentName";
            public const string COMPANY_CODE = "CompanyCode";
            public const string REQUISITION_DATE_FROM = "RequisitionDateFrom";
            public const string REQUISITION_DATE_TO = "RequisitionDateTo";
            public const string DUE_DATE_FROM = "DueDateFrom";
            public const string DUE_DATE_TO = "DueDateTo";
            public const string STATUS = "Status";
            public const string SHIPMENT_NUMBER = "ShipmentNumber";
            public const string DELIVERY_LOCATION_NAME = "DeliveryLocationName";
            public const string USER_NAME = "UserName";
            public const string STOCK_QUEUE_STATUS = "StockQueueStatus";
        }

        /// <summary>
        /// Maps fifteen positional values to fifteen named pairs in the same order.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {

            // Zero arguments return null rather than an empty array.
            if (args.Count() == 0) return null;

            // The list is created before the count check, and that check throws a plain Exception
            // for any count other than fifteen.
            var methodParams = new List<KeyValuePair<string, object>>();

            // Query Parameters.
            if (args.Count() != 15)
                throw new Exception("Wrong number of parameters!");

            // userId is a boxed int, so it is never null.
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
            // A null becomes DBNull.Value. For example, a null requisitionNumber gives
            // (RequisitionNumber, DBNull.Value), and "R10" is passed as is.
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_NUMBER, (args[1] ?? DBNull.Value)));
            // The value at this position is the constructor's supplierName.
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLY_LOCATION_NAME, (args[2] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, (args[3] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, (args[4] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_CODE, (args[5] ?? DBNull.Value)));
            // An unset DateTime? boxes to null and so becomes DBNull.Value as well.
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_DATE_FROM, (args[6] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_DATE_TO, (args[7] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DUE_DATE_FROM, (args[8] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DUE_DATE_TO, (args[9] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, (args[10] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_NUMBER, (args[11] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_NAME, (args[12] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_NAME, (args[13] ?? DBNull.Value)));
            // This is the final position. A new filter needs matching changes in the constructor
            // call, in this index list and in the count check.
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_QUEUE_STATUS, (args[14] ?? DBNull.Value)));

            // Returns the fifteen pairs in insertion order.
            return methodParams.ToArray();
        }
    }
}
