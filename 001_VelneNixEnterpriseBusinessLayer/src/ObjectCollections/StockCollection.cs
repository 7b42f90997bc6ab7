/*
 * Builds a Stock collection for one of three Filter values. It passes converted pairs to the
 * PersistentEntityCollection base and then sets the LoadMethod that matches the filter. Only
 * BySearchParameters produces pairs; All and AllValid yield null without arguments and an empty
 * array with them. The arguments are checked while the base-constructor argument is evaluated, so
 * a wrong count throws before LoadMethod is set.
 */
using System;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Constants;
using VelneNix.Shared.BusinessLayer.Entities.Base;

using VelneNix.Enterprise.BusinessLayer.Objects;

using System.Collections.Generic;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class StockCollection : PersistentEntityCollection<Stock>
    {
        public StockCollection() : base()
        {
            this.LoadMethod = Constants.LoadMethod.ALL;
        }

        /// <summary>
        /// Example: Filter.AllValid with no arguments sends null to the base and then sets
        /// ALL_VALID. A Filter value cast from an integer outside the enum sets ALL.
        /// </summary>
        public StockCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = Constants.LoadMethod.ALL;
                    break;
                case Filter.AllValid:
                    this.LoadMethod = Constants.LoadMethod.ALL_VALID;
                    break;
                case Filter.BySearchParameters:
                    this.LoadMethod = Constants.LoadMethod.BY_SEARCH_PARAMETERS;
                    break;
                default:
                    this.LoadMethod = Constants.LoadMethod.ALL;
                    break;
            }
        }

        #region Auxiliar-Protected Methods

        /// <summary>
        /// These forward pairs, and optionally a method name, directly to the base without
        /// assigning a LoadMethod.
        /// </summary>
        protected StockCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {

        }

        protected StockCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
        {

        }

        #endregion

        #region Auxiliar-Private Methods

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Null for no arguments. Otherwise an array, empty for every filter except
            // BySearchParameters, since only that filter has a case below.
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> aMethodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.BySearchParameters:

                    // Exactly nine positional arguments are required. Pairs come from positions 1
                    // to 4, in the order UserId, LocationId, Status, IncludeArchived. Values are
                    // forwarded as given, so a null stays null rather than becoming DBNull.Value.
                    if (args.Count() != 9) throw new Exception("Wrong number of parameters for query.");

                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[1]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, args[2]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[3]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[4]));

                    break;
            }

            return aMethodParams.ToArray();
        }

        #endregion

        #region Enumerators

        /// <summary>
        /// Explicit numbers fix the integer value of each filter for callers that cast from int.
        /// </summary>
        public enum Filter
        {
            All = 0,
            AllValid = 1,
            BySearchParameters = 2
        }

        /// <summary>
        /// Key names for the pairs handed to the base.
        /// </summary>
        internal struct SearchArgs
        {
            public const string SEARCH_STRING = "SearchString";
            public const string ONLY_VALID = "OnlyValid";
            public const string USER_ID = "UserId";
            public const string LOCATION_ID = "LocationId";
            public const string STATUS = "Status";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
        }

        #endregion
    }
}
