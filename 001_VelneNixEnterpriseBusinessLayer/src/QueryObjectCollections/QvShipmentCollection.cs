/*
 * Packs the twenty search fields of a shipment query into named parameters for the
 * PersistentEntityCollection base and fixes LoadMethod to "BySearchParameters". The single public
 * constructor forwards its typed arguments positionally into ConvertIntoMethodParams, which runs
 * in the base initializer. The position of each argument in that call decides which key it is sent
 * under. Null filters are replaced with DBNull.Value, so every key is present in the array even
 * when the caller leaves that filter unset.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    using Qo = QueryObjects;

    using VelneNix.Shared.BusinessLayer.Entities.Base;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class QvShipmentCollection : PersistentEntityCollection<Qo.QvShipment>
    {
        /// <summary>
        /// Nullable parameters box to null when they have no value. An unset dueDateFrom, for
        /// example, reaches the converter as null and is sent as DBNull.Value. An empty string is
        /// not null and is sent as "".
        /// </summary>
        public QvShipmentCollection(int userId, string requisitionNumber, string supplierName, string productName, string departmentName, string companyCode, DateTime? requisitionDateFrom, DateTime? requisitionDateTo, DateTime? dueDateFrom, DateTime? dueDateTo, string status, int shipmentStatus, int? requestedById, int? requisitionType, string shipmentNumber, string deliveryLocationName, string requestedByName, string serialNumber, DateTime? expiryDate, bool includeHistoric)
            : base(ConvertIntoMethodParams(userId, requisitionNumber, supplierName, productName, departmentName, companyCode, requisitionDateFrom, requisitionDateTo, dueDateFrom, dueDateTo, status, shipmentStatus, requestedById, requisitionType, shipmentNumber, deliveryLocationName, requestedByName, serialNumber, expiryDate, includeHistoric))
        {
            LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// The list order follows the args index, not the declaration order in SearchArgs. For
        /// example, requestedByName at index 16 is added before serialNumber at index 17, even
        /// though SearchArgs declares SERIAL_NUMBER first.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {
            if (args.Count() == 0)
                return null;

            var list = new List<KeyValuePair<string, object>>();

            // The count check catches a missing or extra argument but not a reordered one. A
            // reordered argument would send values under the wrong keys without any error.
            if (args.Count() != 20)
                throw new Exception("Wrong number of parameters!");

            // userId is not null-substituted; it arrives as a boxed int and cannot be null here.
            list.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
            list.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_NUMBER, args[1] ?? DBNull.Value));
            // The supplierName argument is sent under the "SupplyLocationName" key.
            list.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLY_LOCATION_NAME, args[2] ?? DBNull.Value));
            list.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[3] ?? DBNull.Value));
            list.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[4] ?? DBNull.Value));
            list.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_CODE, args[5] ?? DBNull.Value));
            list.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_DATE_FROM, args[6] ?? DBNull.Value));
            list.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_DATE_TO, args[7] ?? DBNull.Value));
            list.Add(new KeyValuePair<string, object>(SearchArgs.DUE_DATE_FROM, args[8] ?? DBNull.Value));
            list.Add(new KeyValuePair<string, object>(SearchArgs.DUE_DATE_TO, args[9] ?? DBNull.Value));
            list.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[10] ?? DBNull.Value));
            // shipmentStatus is a non-nullable int, so this substitution never applies and 0 is
            // sent as 0.
            list.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_STATUS, args[11] ?? DBNull.Value));
            // requestedById and requisitionType are nullable ints, so an unset value becomes
            // DBNull.Value here.
            list.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTED_BY_ID, args[12] ?? DBNull.Value));
            list.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_TYPE, args[13] ?? DBNull.Value));
            list.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_NUMBER, args[14] ?? DBNull.Value));
            list.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_NAME, args[15] ?? DBNull.Value));
            list.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTED_BY_NAME, args[16] ?? DBNull.Value));
            list.Add(new KeyValuePair<string, object>(SearchArgs.SERIAL_NUMBER, args[17] ?? DBNull.Value));
            list.Add(new KeyValuePair<string, object>(SearchArgs.EXPIRY_DATE, args[18] ?? DBNull.Value));
            // includeHistoric is a bool, so false is sent as false rather than DBNull.Value.
            list.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_HISTORIC, args[19] ?? DBNull.Value));

            return list.ToArray();
        }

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
            public const string SHIPMENT_STATUS = "ShipmentStatus";
            public const string REQUESTED_BY_ID = "RequestedById";
            public const string REQUISITION_TYPE = "RequisitionType";
            public const string SHIPMENT_NUMBER = "ShipmentNumber";
            public const string DELIVERY_LOCATION_NAME = "DeliveryLocationName";
            public const string SERIAL_NUMBER = "SerialNumber";
            public const string EXPIRY_DATE = "ExpiryDate";
            public const string REQUESTED_BY_NAME = "RequestedByName";
            public const string INCLUDE_HISTORIC = "IncludeHistoric";
        }
    }
}
