/*
 * Loads typed collections of ShipmentItemDistributionDetail entities by distribution, stock item
 * instance, shipment or stock requisition. The filter constructor runs ConvertIntoMethodParams
 * before the PersistentEntityCollection base constructor, so a wrong argument count throws before
 * anything is built. Afterwards it sets LoadMethod to the filter's name. Most filters read
 * positional arguments into named parameters. The parameter-free constructor loads with "All", and
 * the protected constructors pass prepared parameters straight through.
 */
namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    #region Using directives

    using System;
    using System.Linq;
    using System.Collections.Generic;

    using VelneNix.Shared.BusinessLayer.Entities.Base;

    using VelneNix.Enterprise.BusinessLayer.Objects;

    #endregion

    /// <summary>
    /// Collection class for ShipmentItemDistributionDetail
    /// </summary>
    public class ShipmentItemDistributionDetailCollection : PersistentEntityCollection<ShipmentItemDistributionDetail>
    {
        #region Filters

        /// <summary>
        /// Filter definitions
        /// </summary>
        public enum Filter
        {
            All,
            ByShipmentItemDistribution,
            ByStockItemInstanceInfo,
            ByShipment,
            ByStockRequisition,
            AllByStockRequisition
        }

        #endregion

        #region Searchs

        /// <summary>
        /// The Search Arguments
        /// </summary>
        internal struct SearchArgs
        {
            #region Attributes

            /// <summary>
            /// Parameter names for detail queries. The ones used below match the literal keys in
            /// ConvertIntoMethodParams, so renaming a constant means updating that literal too.
            /// </summary>
            public const string STOCKITEM_ID = "StockItemId";
            public const string STOCKREQUISITIONITEMDISTRIBUTION_ID = "StockRequisitionItemDistributionId";
            public const string STOCK_ITEM_INSTANCE_INFO_ID = "StockItemInstanceInfoId";
            public const string SHIPMENTITEMDISTRIBUTION_ID = "ShipmentItemDistributionId";
            public const string SHIPMENT_ID = "ShipmentId";
            public const string STOCK_REQUISITION_ID = "StockRequisitionId";
            public const string IS_SHIPPED = "IsShipped";

            #endregion
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ShipmentItemDistributionDetailCollection()
            : base()
        {
            // With no filter the collection loads everything.
            this.LoadMethod = "All";
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ShipmentItemDistributionDetailCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // Each filter picks the load method of the same name. The default catches integers
            // outside the enum and loads "All".
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.ByShipmentItemDistribution:
                    this.LoadMethod = "ByShipmentItemDistribution";
                    break;
                case Filter.ByStockItemInstanceInfo:
                    this.LoadMethod = "ByStockItemInstanceInfo";
                    break;
                case Filter.ByShipment:
                    this.LoadMethod = "ByShipment";
                    break;
                case Filter.ByStockRequisition:
                    this.LoadMethod = "ByStockRequisition";
                    break;
                case Filter.AllByStockRequisition:
                    this.LoadMethod = "AllByStockRequisition";
                    break;
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected ShipmentItemDistributionDetailCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected ShipmentItemDistributionDetailCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        #endregion

        #region Convertion

        /// <summary>
        /// Convert args into KeyValue Pairs
        /// </summary>
        /// <param name="filter">Filter enum</param>
        /// <param name="args">Method Arguments</param>
        /// <returns>Key/Value pair</returns>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Zero arguments return null before any count check, so a filtered load built without
            // arguments passes no parameters at all.
            if (args.Count() == 0)
            {
                return null;
            }

            List<KeyValuePair<string, object>> inputValues = new List<System.Collections.Generic.KeyValuePair<string, object>>();

            switch (filter)
            {
                // All ignores any arguments and returns an empty array.
                case Filter.All:
                    break;

                // One argument, the stock item instance info id.
                case Filter.ByStockItemInstanceInfo:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters for query.");

                    inputValues.Add(new KeyValuePair<string, object>("StockItemInstanceInfoId", args[0]));
                    break;

                // Takes two arguments, the distribution id and then the shipped flag, so it can
                // load either shipped or unshipped details of one distribution.
                case Filter.ByShipmentItemDistribution:
                    if (args.Count() != 2)
                        throw new Exception("Wrong number of parameters for query.");

                    inputValues.Add(new KeyValuePair<string, object>("ShipmentItemDistributionId", args[0]));
                    inputValues.Add(new KeyValuePair<string, object>("IsShipped", args[1]));
                    break;

                // Takes the shipment id followed by the shipped flag. Only the count of two is
                // enforced, not the order.
                case Filter.ByShipment:
                    if (args.Count() != 2)
                        throw new Exception("Wrong number of parameters for query.");

                    inputValues.Add(new KeyValuePair<string, object>("ShipmentId", args[0]));
                    inputValues.Add(new KeyValuePair<string, object>("IsShipped", args[1]));
                    break;

                // One argument, the requisition id, stored under "StockRequisitionId".
                case Filter.ByStockRequisition:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters for query.");

                    inputValues.Add(new KeyValuePair<string, object>("StockRequisitionId", args[0]));
                    break;

                // Builds the same single "StockRequisitionId" pair as ByStockRequisition. The two
                // filters differ only in the load method name the constructor sets.
                case Filter.AllByStockRequisition:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters for query.");

                    inputValues.Add(new KeyValuePair<string, object>("StockRequisitionId", args[0]));
                    break;
            }

            return inputValues.ToArray();
        }

        #endregion
    }
}
