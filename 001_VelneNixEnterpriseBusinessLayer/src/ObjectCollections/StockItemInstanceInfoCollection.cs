/*
 * Builds StockItemInstanceInfo collections that the base PersistentEntityCollection loads by
 * method name and named parameters. Positional arguments go through ConvertIntoMethodParams inside
 * the base call. That method checks the exact count each filter needs and keys each argument, by
 * position, with a SearchArgs name. The constructor then sets LoadMethod to the string spelled
 * like the filter. Filters take between one and six arguments, so the argument order a caller
 * passes must match the order of the pairs built here.
 */
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections {
    public class StockItemInstanceInfoCollection : PersistentEntityCollection<VelneNix.Enterprise.BusinessLayer.Objects.StockItemInstanceInfo> {

        public StockItemInstanceInfoCollection()
            : base() {
            // The parameterless form loads "All" with no parameters.
            this.LoadMethod = "All";
        }

        /// <summary>
        /// Argument validation happens during the base call, so a count mismatch throws before
        /// LoadMethod is assigned. Example: Filter.ByBatch with (4, "abc") builds BatchId=4 and
        /// SearchString="abc", and then selects "ByBatch".
        /// </summary>
        public StockItemInstanceInfoCollection(StockItemInstanceInfoCollection.Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args)) {
            switch (filter) {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.ByItemAndLocationSection:
                    this.LoadMethod = "ByItemAndLocationSection";
                    break;
                case Filter.ByItemAndUser:
                    this.LoadMethod = "ByItemAndUser";
                    break;
                case Filter.ByPurchaseOrderAndPurchaseRequestOrderItem:
                    this.LoadMethod = "ByPurchaseOrderAndPurchaseRequestOrderItem";
                    break;
                case Filter.ByBatch:
                    this.LoadMethod = "ByBatch";
                    break;
                // The distribution id is keyed "StockItemDistributionId" in
                // ConvertIntoMethodParams.
                case Filter.ByDistribution:
                    this.LoadMethod = "ByDistribution";
                    break;
                case Filter.ByItemAndLocation:
                    this.LoadMethod = "ByItemAndLocation";
                    break;
                case Filter.ByItemLocationAccountAndOrder:
                    this.LoadMethod = "ByItemLocationAccountAndOrder";
                    break;
				case Filter.ByIdCollection:
                    this.LoadMethod = "ByIdCollection";
                    break;
                // Only an undeclared integer cast to Filter lands here; it loads "All".
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// For subclasses that build their own pairs or name their own load method.
        /// </summary>
        protected StockItemInstanceInfoCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams) { }

        protected StockItemInstanceInfoCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams) { }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(StockItemInstanceInfoCollection.Filter filter, params object[] args) {
            // Zero arguments short-circuit to null, ahead of every count check below.
            if (args.Count() == 0) return null;
            switch (filter) {
                case Filter.All:
                    return new KeyValuePair<string, object>[0];
                case Filter.ByItemAndLocationSection:
                    // Needs exactly three arguments: item id, location section id, location id.
                    if (args.Count() != 3) {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    return new[] { new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[0]), new KeyValuePair<string, object>(SearchArgs.LOCATION_SECTION_ID, args[1]), new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, args[2]) };
                case Filter.ByItemAndUser:
                    if (args.Count() != 2) {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    return new[] { new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[0]), new KeyValuePair<string, object>(SearchArgs.USER_ID, args[1]) };
                case Filter.ByPurchaseOrderAndPurchaseRequestOrderItem:
                    if (args.Count() != 2) {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    return new[] { new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ID, args[0]), new KeyValuePair<string, object>(SearchArgs.PURCHASE_REQUEST_ORDER_ITEM_ID, args[1]) };
                case Filter.ByBatch:
                    if (args.Count() != 2) {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    return new[] { new KeyValuePair<string, object>(SearchArgs.BATCH_ID, args[0]), new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1]) };
                // Takes the distribution id and a search string, keyed StockItemDistributionId and
                // SearchString.
                case Filter.ByDistribution:
                    if (args.Count() != 2) {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    return new[] { new KeyValuePair<string, object>(SearchArgs.DISTRIBUTION_ID, args[0]), new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1]) };
                case Filter.ByItemAndLocation:
                    // Needs exactly six arguments, in this order: item, location, search string,
                    // shipment, unit of measure, item account.
                    if (args.Count() != 6) {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    // Example: (1, 2, "x", 3, 4, 5) gives ItemId=1, LocationId=2,
                    // SearchString="x", ShipmentId=3, UnitOfMeasureId=4, ItemAccountId=5.
                    return new[] { new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[0]), new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, args[1]), new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[2]), new KeyValuePair<string, object>(SearchArgs.SHIPMENT_ID, args[3]), new KeyValuePair<string, object>(SearchArgs.UNITOFMEASURE_ID, args[4]), new KeyValuePair<string, object>(SearchArgs.ITEM_ACCOUNT_ID, args[5]) };
                case Filter.ByItemLocationAccountAndOrder:
                    // Needs exactly five arguments: item, location, item account, purchase order,
                    // search string.
                    if (args.Count() != 5) {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    return new[] { new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[0]), new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, args[1]), new KeyValuePair<string, object>(SearchArgs.ITEM_ACCOUNT_ID, args[2]), new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ID, args[3]), new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[4]) };
                case Filter.ByIdCollection:
                    if (args.Count() != 1) {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    // The id collection goes out as a single parameter value.
                    return new[] { new KeyValuePair<string, object>(SearchArgs.ID_COLLECTION, args[0]) };
                default:
                    return new KeyValuePair<string, object>[0];
            }
        }

        /// <summary>
        /// Key names for the pairs; not every constant is used by the filters shown.
        /// </summary>
        internal struct SearchArgs {
            public const string BATCH_ID = "BatchId";
            public const string DISTRIBUTION_ID = "StockItemDistributionId";
            public const string SEARCH_STRING = "SearchString";
            public const string ITEM_ID = "ItemId";
            public const string LOCATION_SECTION_ID = "LocationSectionId";
            public const string LOCATION_ID = "LocationId";
            public const string TRANSFER_DATE = "TransferDate";
            public const string TRANSFER_NUMBER = "TransferNumber";
            public const string USER_ID = "UserId";
            public const string PURCHASE_ORDER_ID = "PurchaseOrderId";
            public const string PURCHASE_REQUEST_ORDER_ITEM_ID = "PurchaseRequestOrderItemId";
            public const string SHIPMENT_ID = "ShipmentId";
            public const string ID_COLLECTION = "IdCollection";
            public const string ITEM_ACCOUNT_ID = "ItemAccountId";
            public const string UNITOFMEASURE_ID = "UnitOfMeasureId";
        }

        /// <summary>
        /// The switches match members by name, so member order does not affect which load method or
        /// parameters are chosen.
        /// </summary>
        public enum Filter {
            All,
            ByItemAndLocationSection,
            ByItemAndUser,
            ByPurchaseOrderAndPurchaseRequestOrderItem,
            ByBatch,
            ByDistribution,
            ByItemAndLocation,
            ByIdCollection,
            ByItemLocationAccountAndOrder
        }
    }

}
