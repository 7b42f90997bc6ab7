/*
 * Builds StockItemDistribution collections for the base PersistentEntityCollection, which loads by
 * a method name and a list of named parameters. The filter constructor maps positional arguments
 * to name/value pairs through ConvertIntoMethodParams during the base call, then assigns the
 * LoadMethod string that has the same name as the filter. Each filter fixes how many arguments it
 * takes and in what order. The keys come from SearchArgs.
 */
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections {
    public class StockItemDistributionCollection : PersistentEntityCollection<VelneNix.Enterprise.BusinessLayer.Objects.StockItemDistribution> {

        public StockItemDistributionCollection()
            : base() {
            // No filter means "All" with no parameters.
            this.LoadMethod = "All";
        }

        /// <summary>
        /// A wrong argument count throws from inside the base call, before any LoadMethod is
        /// chosen. Example: Filter.ByStock with 12 gives StockId=12 and "ByStock".
        /// </summary>
        public StockItemDistributionCollection(StockItemDistributionCollection.Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args)) {
            switch (filter) {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.ByItem:
                    this.LoadMethod = "ByItem";
                    break;
                case Filter.ByStock:
                    this.LoadMethod = "ByStock";
                    break;
                case Filter.ByStockItem:
                    this.LoadMethod = "ByStockItem";
                    break;
                case Filter.ByItemAndLocationSection:
                    this.LoadMethod = "ByItemAndLocationSection";
                    break;
                case Filter.ByIdCollection:
                    this.LoadMethod = "ByIdCollection";
                    break;
				case Filter.ByItemAndItemAccount:
                    this.LoadMethod = "ByItemAndItemAccount";
                    break;
                // Reached only by a Filter value cast from an undeclared integer; it loads "All".
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// For derived types that supply named pairs or an explicit method name themselves.
        /// </summary>
        protected StockItemDistributionCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams) { }

        protected StockItemDistributionCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams) { }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(StockItemDistributionCollection.Filter filter, params object[] args) {
            // With no arguments the result is null, and the count checks below are skipped.
            if (args.Count() == 0) return null;
            switch (filter) {
                case Filter.All:
                    return new KeyValuePair<string, object>[0];
                case Filter.ByItem:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters for query.");
                    return new[] { new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[0]) };
                case Filter.ByStock:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters for query.");
                    return new[] { new KeyValuePair<string, object>(SearchArgs.STOCK_ID, args[0]) };
                case Filter.ByStockItem:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters for query.");
                    return new[] { new KeyValuePair<string, object>(SearchArgs.STOCKITEM_ID, args[0]) };
                case Filter.ByItemAndLocationSection:
                    // Length and Count() give the same result on the array.
                    if(args.Length != 2)
                        throw new Exception("Wrong number of parameters!");
                    // The second argument is keyed "LocationSectionId", through
                    // BY_LOCATIONSECTION_FILTER_NAME.
                    return new[] { new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[0]), new KeyValuePair<string, object>(SearchArgs.BY_LOCATIONSECTION_FILTER_NAME, args[1]) };
                case Filter.ByIdCollection:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    // The id collection is passed on as one parameter value, whatever its type.
                    return new[] { new KeyValuePair<string, object>(SearchArgs.ID_COLLECTION, args[0]) };
				case Filter.ByItemAndItemAccount:
                    // Needs exactly three arguments, in order: item id, item account id, location
                    // id.
                    if(args.Length != 3)
                        throw new Exception("Wrong number of parameters!");
                    // Example: (5, 8, 2) yields ItemId=5, ItemAccountId=8, LocationId=2.
                    return new[] { new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[0]), new KeyValuePair<string, object>(SearchArgs.ITEM_ACCOUNT_ID, args[1]), new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, args[2]) };
                default:
                    return new KeyValuePair<string, object>[0];
            }
        }

        /// <summary>
        /// Pair key names; only some of them are referenced by the filters above.
        /// </summary>
        internal struct SearchArgs {
            public const string ITEM_ID = "ItemId";
            public const string SUPPLIERITEM_ID = "SupplierItemId";
            public const string STOCK_ID = "StockId";
            public const string STOCKITEM_ID = "StockItemId";
            public const string ITEM_ACCOUNT_ID = "ItemAccountId";
            public const string USER_ID = "UserId";
            public const string LOCATION_ID = "LocationId";
            public const string BY_LOCATIONSECTION_FILTER_NAME = "LocationSectionId";
            public const string ID_COLLECTION = "IdCollection";
        }

        /// <summary>
        /// Member names double as the LoadMethod strings.
        /// </summary>
        public enum Filter {
            All,
            ByItem,
            ByStock,
            ByStockItem,
            ByItemAndLocationSection,
            ByIdCollection,
			ByItemAndItemAccount
        }
    }

}
