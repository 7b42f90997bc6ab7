/*
 * Builds a collection of QvStockRoomShipment query rows, filtered by delivery provider and a
 * shipment date range, and always loaded through BySearchParameters. The constructor hands its
 * three typed arguments to the params array, so from this constructor ConvertIntoMethodParams
 * always sees exactly three values.
 */
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using static VelneNix.Enterprise.BusinessLayer.Objects.Shipment;
using System;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvStockRoomShipmentCollection : PersistentEntityCollection<QvStockRoomShipment>
    {
        public QvStockRoomShipmentCollection(ShipmentDeliveryProvider shippedWith, DateTime? shipmentDateFrom, DateTime? shipmentDateTo) :
            base(ConvertIntoMethodParams(shippedWith, shipmentDateFrom, shipmentDateTo))
        {
                    LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// Each null becomes DBNull.Value, so every key is still sent. For example, a null
        /// shipmentDateTo yields ShipmentDateTo=DBNull.Value rather than a null entry, letting that
        /// end of the range stay open.
        /// </summary>
        static private KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();

            if (args.Count() != 3) throw new System.Exception("Wrong number of parameters!");
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SHIPPED_WITH, args[0] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_DATE_FROM, args[1] ?? DBNull.Value));
            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_DATE_TO, args[2] ?? DBNull.Value));
          
            return methodParams.ToArray();
        }

        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string SHIPPED_WITH = "ShippedWith";
            public const string SHIPMENT_DATE_FROM = "ShipmentDateFrom";
            public const string SHIPMENT_DATE_TO = "ShipmentDateTo";
        }
    }
}
