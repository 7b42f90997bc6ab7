/*
 * Builds a persisted collection of ShipmentReceivingDistribution entities, loaded in full, by
 * shipment receiving, or by shipment receiving plus stock requisition item. A static helper, run
 * as the base constructor argument, validates the argument count per filter and maps positional
 * arguments to named pairs. After that the constructor body sets the matching load method name. A
 * count mismatch throws before LoadMethod is assigned.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class ShipmentReceivingDistributionCollection : PersistentEntityCollection<ShipmentReceivingDistribution>
    {
        #region Search Enums

        public enum Filter
        {
            [DefaultValue]
            All,
            ByShipmentReceiving,
            ByShipmentReceivingAndStockRequisitionItem
        }

        internal struct SearchArgs
        {
            /// <summary>
            /// Both filters use this receiving key, so the same name carries the first argument in
            /// either query.
            /// </summary>
            public const string SHIPMENT_RECEIVING_ID = "ShipmentReceivingId";
            public const string STOCK_REQUISITION_ITEM_ID = "StockRequisitionItemId";
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Loads all distributions with no parameters.
        /// </summary>
        public ShipmentReceivingDistributionCollection()
            : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        public ShipmentReceivingDistributionCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;

                case Filter.ByShipmentReceiving:
                    LoadMethod = "ByShipmentReceiving";
                    break;
                case Filter.ByShipmentReceivingAndStockRequisitionItem:
                    LoadMethod = "ByShipmentReceivingAndStockRequisitionItem";
                    break;
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Pass-through constructors for derived types holding their own parameter pairs and
        /// optional method name.
        /// </summary>
        protected ShipmentReceivingDistributionCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {

        }

        protected ShipmentReceivingDistributionCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {

        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // No arguments returns null before any count check, even for filters that expect
            // arguments.
            if (args.Count() == 0) return null;

            var parameters = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;

                case Filter.ByShipmentReceiving:
                    if ((args.Count()) != 1) throw new Exception("Wrong number of parameters for query.");
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_RECEIVING_ID, args[0]));
                    break;

                case Filter.ByShipmentReceivingAndStockRequisitionItem:
                    // Order matters: the first argument is the receiving id and the second the
                    // stock requisition item id. (ByShipmentReceivingAndStockRequisitionItem, 10,
                    // 77) gives ShipmentReceivingId = 10 and StockRequisitionItemId = 77, while
                    // one argument throws.
                    if ((args.Count()) != 2) throw new Exception("Wrong number of parameters for query.");
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_RECEIVING_ID, args[0]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_REQUISITION_ITEM_ID, args[1]));
                    break;

            }

            // For All with arguments no case adds pairs, so an empty array is returned.
            return parameters.ToArray();
        }

        #endregion
    }
}
