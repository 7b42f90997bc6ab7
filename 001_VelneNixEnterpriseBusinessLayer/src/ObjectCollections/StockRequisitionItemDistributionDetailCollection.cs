/*
 * Builds StockRequisitionItemDistributionDetail collections, which load either all rows or the
 * rows for one StockRequisitionItemDistribution. The filter constructor turns the argument into a
 * named pair during the base call, then sets the matching LoadMethod string.
 */
using VelneNix.Shared.BusinessLayer.Entities.Base;
using NodaTime;
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections {
    public class StockRequisitionItemDistributionDetailCollection : PersistentEntityCollection<VelneNix.Enterprise.BusinessLayer.Objects.StockRequisitionItemDistributionDetail> {

        public StockRequisitionItemDistributionDetailCollection()
            : base() {
            // The parameterless form loads "All" with no parameters.
            this.LoadMethod = "All";
        }

        /// <summary>
        /// Example: Filter.ByStockRequisitionItemDistribution with 6 passes
        /// StockRequisitionItemDistributionId=6 and selects that load method; a second argument
        /// throws before LoadMethod is set.
        /// </summary>
        public StockRequisitionItemDistributionDetailCollection(StockRequisitionItemDistributionDetailCollection.Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args)) {
            switch (filter) {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.ByStockRequisitionItemDistribution:
                    this.LoadMethod = "ByStockRequisitionItemDistribution";
                    break;
                // Reached only by an undeclared Filter value; it loads "All".
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// For subclasses that provide named pairs or an explicit method name.
        /// </summary>
        protected StockRequisitionItemDistributionDetailCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams) { }

        protected StockRequisitionItemDistributionDetailCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams) { }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(StockRequisitionItemDistributionDetailCollection.Filter filter, params object[] args) {
            // No arguments returns null, skipping the single-argument check.
            if (args.Count() == 0) return null;
            switch (filter) {
                case Filter.All:
                    return new KeyValuePair<string, object>[0];
                case Filter.ByStockRequisitionItemDistribution:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters for query.");
                    return new[] { new KeyValuePair<string, object>(SearchArgs.STOCKREQUISITIONITEMDISTRIBUTION_ID, args[0]) };
                default:
                    return new KeyValuePair<string, object>[0];
            }
        }

        /// <summary>
        /// Key name for the single filter parameter.
        /// </summary>
        internal struct SearchArgs {
            public const string STOCKREQUISITIONITEMDISTRIBUTION_ID = "StockRequisitionItemDistributionId";
        }

        public enum Filter {
            All,
            ByStockRequisitionItemDistribution
        }
    }
}
