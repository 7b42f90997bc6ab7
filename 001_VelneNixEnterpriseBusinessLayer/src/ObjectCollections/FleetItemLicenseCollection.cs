/*
 * Builds a collection of FleetItemLicense entities described by a load method name plus named
 * parameters. The filter constructor first turns the Filter value and its loose arguments into
 * key/value pairs through ConvertIntoMethodParams and hands them to the base constructor. It then
 * sets LoadMethod to the matching name. The parameterless constructor passes an empty pair array
 * and leaves LoadMethod alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Exceptions;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    /// Collection for FleetItemLicenses
    /// </summary>	
    public class FleetItemLicenseCollection : PersistentEntityCollection<FleetItemLicense>
    {
        #region [ ENUMS ]

        /// <summary>
        /// Enumeration types of filter that can be made on this collection.
        /// </summary>
        public enum Filter
        {
            All,
            ByFleetItem
        }

        #endregion

        #region [ CONSTRUTORES / FINALIZADOR ]

        public FleetItemLicenseCollection()
            : base(new KeyValuePair<string, object>[] { })
        { }

        /// <summary>
        /// The base call runs first, so a count error thrown while converting arguments stops
        /// construction before LoadMethod is set. Example: (Filter.ByFleetItem, 7) gives one pair
        /// ("FleetItemId", 7) and LoadMethod "ByFleetItem".
        /// </summary>
        public FleetItemLicenseCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;

                case Filter.ByFleetItem:
                    LoadMethod = "ByFleetItem";
                    break;

                default:
                    LoadMethod = "All";
                    break;
            }
        }

        protected FleetItemLicenseCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        { }

        protected FleetItemLicenseCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        { }

        #endregion

        #region [ METHODS ]

        /// <summary>
        /// An empty argument list returns null before any filter is checked, so ByFleetItem without
        /// an id reaches the base as null instead of throwing. Filter.All called with arguments
        /// yields an empty array, not null.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;

                case Filter.ByFleetItem:
                    if (args.Count() != 1)
                    {
                        // Any count other than one, such as (Filter.ByFleetItem, 1, 2), raises a
                        // plain System.Exception.
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>("FleetItemId", args[0]));
                    break;

            }

            return methodParams.ToArray();
        }

        #endregion

        #region [ SUBPROPRIEDADES ]

        internal struct SearchArgs
        {
            internal const string FLEETITEM_ID = "FleetItemId";
        }

        #endregion
    }
}
