/*
 * Builds a search collection of QvStockRoomTransfer entries from ten filter values. The
 * constructor forwards its arguments in order to ConvertIntoMethodParams, which returns ten
 * name/value pairs for the base constructor before LoadMethod is set. Each value after the user id
 * goes through ?? DBNull.Value, but only the nullable ones can actually trigger it.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using QueryObjects;
    using System.ComponentModel.DataAnnotations.Schema;


    public class QvStockRoomTransferCollection : PersistentEntityCollection<QvStockRoomTransfer>
    {
        /// <summary>
        /// Values are sent under the SearchArgs strings, not the parameter names. transferName goes
        /// out as TransferNumber, deliveryProvider as ShipmentProvider and trackingNumber as
        /// ShipmentTrackNumber.
        /// </summary>
        public QvStockRoomTransferCollection(int userId, string transferName, DateTime? transferDateFrom, DateTime? transferDateTo, string userName,
            int requisitionType, int requisitionStatus, int? deliveryProvider, string trackingNumber, int shipmentStatus) : base(
          ConvertIntoMethodParams(userId, transferName, transferDateFrom, transferDateTo, userName, requisitionType, requisitionStatus,
            deliveryProvider, trackingNumber, shipmentStatus))
        {
            // The base constructor has already received the pairs when this is set.
            this.LoadMethod = "BySearchParameters";
        }

        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string TRANSFER_NAME = "TransferNumber";
            public const string TRANSFER_DATE_FROM = "TransferDateFrom";
            public const string TRANSFER_DATE_TO = "TransferDateTo";
            public const string USER_NAME = "UserName";
            public const string REQUISITION_TYPE = "RequisitionType";
            public const string REQUISITION_STATUS = "RequisitionStatus";
            public const string DELIVERY_PROVIDER = "ShipmentProvider";
            public const string TRACKING_NUMBER = "ShipmentTrackNumber";
            public const string SHIPMENT_STATUS = "ShipmentStatus";
        }

        /// <summary>
        /// Ten values give ten pairs. An empty array gives null, and any other count throws.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {

            // No arguments yields null instead of an empty array.
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();

            // Query Parameters.
            if (args.Count() != 10)
            {
                throw new Exception("Wrong number of parameters!");
            }

            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TRANSFER_NAME, (args[1] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TRANSFER_DATE_FROM, (args[2] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TRANSFER_DATE_TO, (args[3] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_NAME, (args[4] ?? DBNull.Value)));
            // requisitionType, requisitionStatus and shipmentStatus are ints boxed to non-null
            // objects, so the ?? never fires for them. A value of 0 is sent as 0, not
            // DBNull.Value.
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_TYPE, (args[5] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.REQUISITION_STATUS, (args[6] ?? DBNull.Value)));
            // deliveryProvider is an int? so an unset value boxes to null and is sent as
            // DBNull.Value.
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_PROVIDER, (args[7] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TRACKING_NUMBER, (args[8] ?? DBNull.Value)));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_STATUS, (args[9] ?? DBNull.Value)));

            // Returns the ten pairs in argument order.
            return methodParams.ToArray();
        }
    }
}
