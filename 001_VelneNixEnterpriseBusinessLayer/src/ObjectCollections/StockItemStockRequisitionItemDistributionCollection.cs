/*
 * Builds a persisted collection of StockItemStockRequisitionItemDistribution entities, loaded in
 * full or by a collection of stock requisition distribution ids. The filter constructor first runs
 * a static helper, as the base constructor argument, that checks the argument count and maps the
 * arguments to named pairs. The body then sets the load method name, and undeclared filter values
 * fall back to All.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class StockItemStockRequisitionItemDistributionCollection : PersistentEntityCollection<StockItemStockRequisitionItemDistribution>
    {
        #region Search Enums

        public enum Filter
        {
            [DefaultValue]
            All,
            ByStockRequisitionDistributionIdCollection
        }

        internal struct SearchArgs
        {
            /// <summary>
            /// Key under which the whole id collection travels as one parameter value.
            /// </summary>
            public const string STOCK_REQUISITION_DISTRIBUTION_ID_COLLECTION = "StockRequisitionDistributionIdCollection";
        }

        #endregion

        #region Constructors

        public StockItemStockRequisitionItemDistributionCollection()
            : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        public StockItemStockRequisitionItemDistributionCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.ByStockRequisitionDistributionIdCollection:
                    LoadMethod = "ByStockRequisitionDistributionIdCollection";
                    break;
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Pass-through constructors for derived types that already hold parameter pairs and,
        /// optionally, a method name.
        /// </summary>
        protected StockItemStockRequisitionItemDistributionCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {

        }

        protected StockItemStockRequisitionItemDistributionCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {

        }
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // No arguments returns null before the count check.
            if (args.Count() == 0) return null;

            var parameters = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;

                case Filter.ByStockRequisitionDistributionIdCollection:
                    // A single object holding the ids, such as a list, counts as one argument and
                    // passes. Ids given as separate arguments raise the count above one and throw.
                    if ((args.Count()) != 1)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_REQUISITION_DISTRIBUTION_ID_COLLECTION, args[0]));
                    break;
            }

            return parameters.ToArray();
        }

        #endregion
    }
}
