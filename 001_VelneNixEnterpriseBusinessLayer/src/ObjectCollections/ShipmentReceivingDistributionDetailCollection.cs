/*
 * Builds a persisted collection of ShipmentReceivingDistributionDetail entities, loaded in full,
 * by distribution, or by shipment receiving. The filter constructor converts positional arguments
 * to named pairs in a static helper that runs as the base constructor argument. The body then
 * picks the load method name, and undeclared filter values fall back to All. Both narrowing
 * filters take one id and differ only in the key under which it is sent.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class ShipmentReceivingDistributionDetailCollection : PersistentEntityCollection<ShipmentReceivingDistributionDetail>
    {
        #region Search Enums

        public enum Filter
        {
            [DefaultValue]
            All,
            ByShipmentReceivingDistribution,
            ByShipmentReceiving
        }

        internal struct SearchArgs
        {
            public const string SHIPMENT_RECEIVING_DISTRIBUTION_ID = "ShipmentReceivingDistributionId";
            public const string SHIPMENT_RECEIVING_ID = "ShipmentReceivingId";
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Loads every detail row, with no parameters.
        /// </summary>
        public ShipmentReceivingDistributionDetailCollection()
            : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        public ShipmentReceivingDistributionDetailCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;

                case Filter.ByShipmentReceivingDistribution:
                    LoadMethod = "ByShipmentReceivingDistribution";
                    break;

                case Filter.ByShipmentReceiving:
                    LoadMethod = "ByShipmentReceiving";
                    break;

                default:
                    LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Pass-through constructors for derived types that already have parameter pairs and,
        /// optionally, a method name.
        /// </summary>
        protected ShipmentReceivingDistributionDetailCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {

        }

        protected ShipmentReceivingDistributionDetailCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {

        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Zero arguments returns null and skips the count checks below.
            if (args.Count() == 0) return null;

            var parameters = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;

                case Filter.ByShipmentReceivingDistribution:
                    // One argument, sent as the distribution id; two or more throw.
                    if ((args.Count()) != 1) throw new Exception("Wrong number of parameters for query.");
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_RECEIVING_DISTRIBUTION_ID, args[0]));
                    break;

                case Filter.ByShipmentReceiving:
                    // Same count rule as the previous case, but the value is sent under the
                    // receiving key, so only the filter decides which id the argument is read as.
                    if ((args.Count()) != 1) throw new Exception("Wrong number of parameters for query.");
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_RECEIVING_ID, args[0]));
                    break;
            }

            return parameters.ToArray();
        }
        #endregion
    }
}
