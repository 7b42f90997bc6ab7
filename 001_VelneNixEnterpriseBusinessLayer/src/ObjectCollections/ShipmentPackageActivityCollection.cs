/*
 * Builds a persisted collection of ShipmentPackageActivity entities, loaded either in full or for
 * a single shipment package. The filter constructor converts its positional arguments into
 * name/value pairs in a static helper, which runs as the base constructor argument. It then picks
 * the load method name that matches the filter. An enum value outside the declared members falls
 * back to All.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class ShipmentPackageActivityCollection : PersistentEntityCollection<ShipmentPackageActivity>
    {
        #region Search Enums

        public enum Filter
        {
            [DefaultValue]
            All,
            ByShipmentPackage,
        }

        internal struct SearchArgs
        {
            /// <summary>
            /// Key under which the package id is passed to the ByShipmentPackage query.
            /// </summary>
            public const string SHIPMENT_PACKAGE_ID = "ShipmentPackageId";
        }

        #endregion

        #region Constructors

        public ShipmentPackageActivityCollection()
            : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        public ShipmentPackageActivityCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;

                case Filter.ByShipmentPackage:
                    LoadMethod = "ByShipmentPackage";
                    break;

                default:
                    LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Pass-through constructors for derived types that already hold parameter pairs, with or
        /// without an explicit method name.
        /// </summary>
        protected ShipmentPackageActivityCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {

        }

        protected ShipmentPackageActivityCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {

        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // An empty argument list returns null and skips the count check. Otherwise All yields
            // an empty array, and ByShipmentPackage demands exactly one argument:
            // (ByShipmentPackage, 42) gives the single pair ShipmentPackageId = 42, while two
            // arguments throw.
            if (args.Count() == 0) return null;

            var parameters = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;

                case Filter.ByShipmentPackage:
                    if ((args.Count()) != 1) throw new Exception("Wrong number of parameters!");
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_PACKAGE_ID, args[0]));
                    break;
            }

            return parameters.ToArray();
        }
        #endregion
    }
}
