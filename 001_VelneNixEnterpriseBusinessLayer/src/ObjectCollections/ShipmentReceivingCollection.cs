/*
 * Builds a persisted collection of ShipmentReceiving entities, loaded either in full or for one
 * shipment. The filter constructor first converts its positional arguments into named pairs in a
 * static helper, run as the base constructor argument. The body then sets the load method name,
 * and an undeclared filter value falls back to All.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class ShipmentReceivingCollection : PersistentEntityCollection<ShipmentReceiving>
    {
        #region Search Enums

        public enum Filter
        {
            [DefaultValue]
            All,
            ByShipment,
        }

        internal struct SearchArgs
        {
            public const string SHIPMENT_ID = "ShipmentId";
        }

        #endregion

        #region Constructors

        public ShipmentReceivingCollection()
            : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        public ShipmentReceivingCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;

                case Filter.ByShipment:
                    // The load method name is ByShipmentId, which differs from the enum member's
                    // name. Anything matching on the query name must use this string.
                    LoadMethod = "ByShipmentId";
                    break;

                default:
                    LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Pass-through constructors letting derived types give parameter pairs, and optionally a
        /// method name, directly to the base.
        /// </summary>
        protected ShipmentReceivingCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {

        }

        protected ShipmentReceivingCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {

        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // An empty argument list returns null without checking the count. For ByShipment
            // exactly one argument is required: (ByShipment, 3) yields ShipmentId = 3, and a
            // second argument throws.
            if (args.Count() == 0) return null;

            var parameters = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;

                case Filter.ByShipment:
                    if ((args.Count()) != 1) throw new Exception("Wrong number of parameters for query.");
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_ID, args[0]));
                    break;
            }

            return parameters.ToArray();
        }
        #endregion
    }
}
