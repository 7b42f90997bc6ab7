/*
 * Builds LocationSection collections that the base PersistentEntityCollection loads by a
 * load-method name and named parameters. The filter constructor converts the caller's positional
 * arguments into name/value pairs first, then sets LoadMethod to the string matching the filter.
 * Each filter has its own fixed argument count, which ConvertIntoMethodParams enforces. Null ids
 * are turned into DBNull.Value so that a database parameter can carry them.
 */
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections {
    public class LocationSectionCollection : PersistentEntityCollection<VelneNix.Enterprise.BusinessLayer.Objects.LocationSection> {

        public LocationSectionCollection()
            : base() {
            // The parameterless form loads "All" with no parameters.
            this.LoadMethod = "All";
        }

        /// <summary>
        /// Pairs are built, and counts are checked, during the base call, before the switch runs.
        /// Example: Filter.ByLocationAndItem with (3, null) yields LocationId=3 and
        /// ItemId=DBNull.Value, and then selects "ByLocationAndItem".
        /// </summary>
        public LocationSectionCollection(LocationSectionCollection.Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args)) {
            switch (filter) {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.ByLocation:
                    this.LoadMethod = "ByLocation";
                    break;
                case Filter.ByLocationAndItem:
                    this.LoadMethod = "ByLocationAndItem";
                    break;
                case Filter.ByParentLocationSection:
                    this.LoadMethod = "ByParentLocationSection";
                    break;
				case Filter.ByLocationAndFilled:
                    this.LoadMethod = "ByLocationAndFilled";
                    break;
                // Only an out-of-range cast Filter value gets here; it falls back to "All".
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// For subclasses that already hold named pairs or want a load method outside Filter.
        /// </summary>
        protected LocationSectionCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams) { }

        protected LocationSectionCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams) { }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(LocationSectionCollection.Filter filter, params object[] args) {
            // Zero arguments return null before the per-filter count check, so no exception is
            // thrown for filters that expect arguments.
            if (args.Count() == 0) return null;
            switch (filter) {
                case Filter.All:
                    return new KeyValuePair<string, object>[0];
                case Filter.ByLocation:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters for query!");
                    // A null location id becomes DBNull.Value, not a null reference, in the pair.
                    return new[] { new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, (args[0] == null) ? DBNull.Value : args[0]) };
                case Filter.ByLocationAndItem:
                    if (args.Count() != 2) throw new Exception("Wrong number of parameters for query!");
                    return new[] { new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, (args[0] == null) ? DBNull.Value : args[0]), new KeyValuePair<string, object>(SearchArgs.ITEM_ID, (args[1] == null) ? DBNull.Value : args[1]) };
                case Filter.ByParentLocationSection:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters for query!");
                    return new[] { new KeyValuePair<string, object>(SearchArgs.PARENT_LOCATIONSECTION_ID, (args[0] == null) ? DBNull.Value : args[0]) };
				// Takes two arguments: a location id, which is null-mapped, and a search string.
				case Filter.ByLocationAndFilled:
                    if (args.Count() != 2) throw new Exception("Wrong number of parameters for query!");
                    // The search string is passed exactly as given, with no DBNull substitution,
                    // unlike the id beside it.
                    return new[] { new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, (args[0] == null) ? DBNull.Value : args[0]), new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1]) };
                default:
                    return new KeyValuePair<string, object>[0];
            }
        }

        /// <summary>
        /// Key names for the generated pairs.
        /// </summary>
        internal struct SearchArgs {
            public const string LOCATION_ID = "LocationId";
            public const string ITEM_ID = "ItemId";
            public const string PARENT_LOCATIONSECTION_ID = "ParentLocationSectionId";
            public const string SEARCH_STRING = "SearchString";
        }

        /// <summary>
        /// Each member name is also the LoadMethod string the constructor assigns.
        /// </summary>
        public enum Filter {
            All,
            ByLocation,
            ByLocationAndItem,
            ByParentLocationSection,
            ByLocationAndFilled
        }
    }
}
