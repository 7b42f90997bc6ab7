/*
 * Builds a persisted collection of ShipmentPackage entities, loaded either in full or for one
 * shipment. The filter constructor converts positional arguments into name/value pairs in a static
 * helper, evaluated as the base constructor argument before the body runs. The body then sets
 * LoadMethod from the filter, with unknown values falling back to All.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class ShipmentPackageCollection : PersistentEntityCollection<ShipmentPackage>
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
            /// <summary>
            /// Whatever the constant's name, the key string sent is ShipmentId.
            /// </summary>
            public const string SHIPMENT_DETAIL_ID = "ShipmentId";
        }

        #endregion

        #region Constructors

        public ShipmentPackageCollection()
            : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        public ShipmentPackageCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;

                case Filter.ByShipment:
                    LoadMethod = "ByShipment";
                    break;

                default:
                    LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Pass-through constructors for derived types that supply parameter pairs, and optionally
        /// a method name, directly.
        /// </summary>
        protected ShipmentPackageCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {

        }

        protected ShipmentPackageCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {

        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // No arguments gives null before the count check. ByShipment needs exactly one
            // argument, so (ByShipment, 7) yields ShipmentId = 7, while All with arguments yields
            // an empty array.
            if (args.Count() == 0) return null;

            var parameters = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;

                case Filter.ByShipment:
                    if ((args.Count()) != 1) throw new Exception("Wrong number of parameters!");
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_DETAIL_ID, args[0]));
                    break;
            }

            return parameters.ToArray();
        }
        #endregion
    }
}
