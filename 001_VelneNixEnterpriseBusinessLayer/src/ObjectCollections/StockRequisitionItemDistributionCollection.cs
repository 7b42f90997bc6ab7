/*
 * Builds StockRequisitionItemDistribution collections for the base PersistentEntityCollection,
 * which loads by a method name and named parameters. The filter constructor converts positional
 * arguments into name/value pairs during the base call, then sets the LoadMethod string of the
 * same name as the filter. Single-id filters take one argument, and ByTransfer takes three.
 */
using VelneNix.Shared.BusinessLayer.Entities.Base;
using NodaTime;
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections {
    public class StockRequisitionItemDistributionCollection : PersistentEntityCollection<VelneNix.Enterprise.BusinessLayer.Objects.StockRequisitionItemDistribution> {

        public StockRequisitionItemDistributionCollection()
            : base() {
            // Without a filter the collection loads "All" with no parameters.
            this.LoadMethod = "All";
        }

        /// <summary>
        /// A wrong argument count throws inside the base call, before the switch. Example:
        /// Filter.ByItem with 9 gives ItemId=9 and "ByItem".
        /// </summary>
        public StockRequisitionItemDistributionCollection(StockRequisitionItemDistributionCollection.Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args)) {
            switch (filter) {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.ByItem:
                    this.LoadMethod = "ByItem";
                    break;
                case Filter.ByStockRequisition:
                    this.LoadMethod = "ByStockRequisition";
                    break;
                case Filter.ByStockRequisitionItem:
                    this.LoadMethod = "ByStockRequisitionItem";
                    break;
				case Filter.ByTransfer:
                    this.LoadMethod = "ByTransfer";
                    break;
                // Only reached by a cast integer that is not a Filter member; it falls back to
                // "All".
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// For derived types that pass named pairs or a method name directly.
        /// </summary>
        protected StockRequisitionItemDistributionCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams) { }

        protected StockRequisitionItemDistributionCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams) { }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(StockRequisitionItemDistributionCollection.Filter filter, params object[] args) {
            // Empty arguments return null before the count checks, so no exception is raised for
            // missing arguments.
            if (args.Count() == 0) return null;
            switch (filter) {
                case Filter.All:
                    return new KeyValuePair<string, object>[0];
                case Filter.ByItem:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters for query.");
                    return new[] { new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[0]) };
                case Filter.ByStockRequisition:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters for query.");
                    return new[] { new KeyValuePair<string, object>(SearchArgs.STOCKREQUISITION_ID, args[0]) };
                case Filter.ByStockRequisitionItem:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters for query.");
                    return new[] { new KeyValuePair<string, object>(SearchArgs.STOCKREQUISITIONITEM_ID, args[0]) };
				case Filter.ByTransfer:
                    // Needs exactly three arguments, in order: stock requisition item id, transfer
                    // number, transfer date.
                    if (args.Count() != 3) throw new Exception("Wrong number of parameters for query.");
                    // Example: (10, "T1", d) gives StockRequisitionItemId=10, TransferNumber="T1",
                    // TransferDate=d; all values are passed unchanged.
                    return new[] { new KeyValuePair<string, object>(SearchArgs.STOCKREQUISITIONITEM_ID, args[0]), new KeyValuePair<string, object>(SearchArgs.TRANSFER_NUMBER, args[1]), new KeyValuePair<string, object>(SearchArgs.TRANSFER_DATE, args[2]) };
                default:
                    return new KeyValuePair<string, object>[0];
            }
        }

        /// <summary>
        /// Key names for the generated pairs.
        /// </summary>
        internal struct SearchArgs {
            public const string ITEM_ID = "ItemId";
            public const string STOCKREQUISITION_ID = "StockRequisitionId";
            public const string STOCKREQUISITIONITEM_ID = "StockRequisitionItemId";
            public const string TRANSFER_NUMBER = "TransferNumber";
            public const string TRANSFER_DATE = "TransferDate";
        }

        /// <summary>
        /// Each member name is also the LoadMethod string assigned.
        /// </summary>
        public enum Filter {
            All,
            ByItem,
            ByStockRequisition,
            ByStockRequisitionItem,
            ByTransfer
        }
    }
}
