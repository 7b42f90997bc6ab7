/*
 * Builds StockItemDistributionDetail collections by converting a Filter and positional arguments
 * into named key/value parameters for the PersistentEntityCollection base, then naming the load
 * method after the filter. The conversion runs in the base-constructor call, so a wrong argument
 * count throws before the switch below. Three filters take one argument and
 * ByStockRequisitionAndLocation takes three, the first of which is a user id not reflected in the
 * filter name.
 */
namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VelneNix.Shared.BusinessLayer.Entities.Base;

    using Objects;

    public class StockItemDistributionDetailCollection : PersistentEntityCollection<StockItemDistributionDetail>
    {
        public enum Filter
        {
            All,
            ByStockItem,
            ByStockItemDistribution,
            ByStockItemInstanceInfo,
            ByStockRequisitionAndLocation
        }

        /// <summary>
        /// Sets LoadMethod to "All" with an empty parameter array; the filter constructor with
        /// Filter.All and no arguments passes null instead.
        /// </summary>
        public StockItemDistributionDetailCollection()
            : base(new KeyValuePair<String, Object>[] { })
        {
            this.LoadMethod = "All";
        }

        /// <summary>
        /// LoadMethod is assigned after the base constructor has already received the converted
        /// parameters.
        /// </summary>
        public StockItemDistributionDetailCollection(StockItemDistributionDetailCollection.Filter filter, params Object[] args)
            : base(StockItemDistributionDetailCollection.ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All: { this.LoadMethod = "All"; break; }
                case Filter.ByStockItem: { this.LoadMethod = "ByStockItem"; break; }
                case Filter.ByStockItemDistribution: { this.LoadMethod = "ByStockItemDistribution"; break; }
                case Filter.ByStockItemInstanceInfo: { this.LoadMethod = "ByStockItemInstanceInfo"; break; }
                case Filter.ByStockRequisitionAndLocation: { this.LoadMethod = "ByStockRequisitionAndLocation"; break; }
                // Only undefined enum values reach this branch.
                default: { this.LoadMethod = "All"; break; }
            }
        }

        protected StockItemDistributionDetailCollection(params KeyValuePair<String, Object>[] methodParams)
            : base(methodParams) { }

        protected StockItemDistributionDetailCollection(String methodName, params KeyValuePair<String, Object>[] methodParams)
            : base(methodName, methodParams) { }

        #region Internal Structs

        /// <summary>
        /// USER_ID is used only by ByStockRequisitionAndLocation.
        /// </summary>
        internal struct SearchArgs
        {
            public const String STOCKITEM_ID = "StockItemId";
            public const String STOCKITEMDISTRIBUTION_ID = "StockItemDistributionId";
            public const String STOCK_ITEM_INSTANCE_INFO_ID = "StockItemInstanceInfoId";
            public const String STOCK_REQUISITION_ID = "StockRequisitionId";
            public const String USER_ID = "UserId";
            public const String LOCATION_ID = "LocationId";
        }

        #endregion

        private static KeyValuePair<String, Object>[] ConvertIntoMethodParams(StockItemDistributionDetailCollection.Filter filter, params Object[] args)
        {
            // Empty argument lists short-circuit to null, so none of the single-argument filters
            // complain when called without arguments.
            if (args.Count() == 0) { return null; }

            var methodParams = new List<KeyValuePair<String, Object>>();

            switch (filter)
            {
                // Arguments given with All are ignored; an empty array is returned.
                case StockItemDistributionDetailCollection.Filter.All: break;

                case StockItemDistributionDetailCollection.Filter.ByStockItem:
                    {
                        if (args.Count() != 1) { throw new Exception("Wrong number of parameters for query."); }

                        methodParams.Add(new KeyValuePair<String, Object>(StockItemDistributionDetailCollection.SearchArgs.STOCKITEM_ID, args[0]));

                        break;
                    }

                // The case order here differs from the enum order, which has no effect since each
                // case matches by value.
                case StockItemDistributionDetailCollection.Filter.ByStockItemInstanceInfo:
                    {
                        if (args.Count() != 1) { throw new Exception("Wrong number of parameters for query."); }

                        methodParams.Add(new KeyValuePair<String, Object>(StockItemDistributionDetailCollection.SearchArgs.STOCK_ITEM_INSTANCE_INFO_ID, args[0]));

                        break;
                    }

                case StockItemDistributionDetailCollection.Filter.ByStockItemDistribution:
                    {
                        if (args.Count() != 1) { throw new Exception("Wrong number of parameters for query."); }

                        methodParams.Add(new KeyValuePair<String, Object>(StockItemDistributionDetailCollection.SearchArgs.STOCKITEMDISTRIBUTION_ID, args[0]));

                        break;
                    }

                // Example: (Filter.ByStockRequisitionAndLocation, userId, requisitionId,
                // locationId) yields UserId, StockRequisitionId and LocationId pairs in that
                // order; passing just the requisition and location ids (two arguments) throws
                // System.Exception.
                case StockItemDistributionDetailCollection.Filter.ByStockRequisitionAndLocation:
                    {
                        // Its message differs from the other cases in this method, so code
                        // matching on exception text sees two different strings.
                        if (args.Count() != 3) { throw new Exception("Wrong number of parameters!"); }

                        methodParams.Add(new KeyValuePair<String, Object>(StockItemDistributionDetailCollection.SearchArgs.USER_ID, args[0]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockItemDistributionDetailCollection.SearchArgs.STOCK_REQUISITION_ID, args[1]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockItemDistributionDetailCollection.SearchArgs.LOCATION_ID, args[2]));

                        break;
                    }
            }

            return methodParams.ToArray();
        }
    }
}
