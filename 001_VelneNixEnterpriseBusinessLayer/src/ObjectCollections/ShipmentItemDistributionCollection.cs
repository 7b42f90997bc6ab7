/*
 * Loads typed collections of ShipmentItemDistribution entities through eleven filters, by item,
 * stock, requisition, transfer, shipment and combinations of these. The filter constructor first
 * maps its positional arguments to named parameters in ConvertIntoMethodParams, which checks the
 * count for each filter and throws before the PersistentEntityCollection base constructor runs. It
 * then sets LoadMethod to the filter's name. The parameter-free constructor loads with "All", and
 * the protected constructors forward ready parameters. Argument order matters: each filter reads
 * its values by position.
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
    /// Collection class for ShipmentItemDistribution
    /// </summary>
    public class ShipmentItemDistributionCollection : PersistentEntityCollection<ShipmentItemDistribution>
    {
        #region Filters

        /// <summary>
        /// Filter definitions
        /// </summary>
        public enum Filter
        {
            All, 
            ByItem,
            ByStock,
            ByStockItem,
            ByStockItemAndLocationSection,
            ByStockRequisition,
            ByStockRequisitionItem,
            ByTransfer,
            ByShipment,
            ByShipmentAndStockRequisitionItem,
            ByStockRequisitionAndShipmentStatus
        }

        #endregion

        #region Searchs

        /// <summary>
        /// The Search Arguments
        /// </summary>
        public struct SearchArgs
        {
            #region Attributes

            /// <summary>
            /// Parameter names for shipment distribution queries. This struct is public, so code
            /// outside the assembly can use these names as well.
            /// </summary>
            public const string STOCKITEM_ID = "StockItemId";
            public const string STOCKREQUISITIONITEMDISTRIBUTION_ID = "StockRequisitionItemDistributionId";
            public const string STOCK_ITEM_INSTANCE_INFO_ID = "StockItemInstanceInfoId";
            public const string SHIPMENTITEMDISTRIBUTION_ID = "ShipmentItemDistributionId";
            public const string ITEM_ID = "ItemId";
            public const string STOCK_REQUISITION_ITEM_ID = "StockRequisitionItemId";
            public const string LOCATION_SECTION_ID = "LocationSectionId";
            public const string STOCK_REQUISITION_ID = "StockRequisitionId";
            public const string TRANSFER_NUMBER = "TransferNumber";
            public const string TRANSFER_DATE = "TransferDate";
            public const string SHIPMENT_ID = "ShipmentId";
            public const string SHIPMENT_STATUS = "ShipmentStatus";
            public const string IS_SHIPPED = "IsShipped";
            
            #endregion
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ShipmentItemDistributionCollection()
            : base()
        {
            // With no filter the collection loads everything.
            this.LoadMethod = "All";
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ShipmentItemDistributionCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // Every filter member selects a load method spelled exactly like the member. The
            // default only catches integers cast to Filter that name no member, sending them to
            // "All".
            switch (filter)
            {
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
                case Filter.ByStockItemAndLocationSection:
                    this.LoadMethod = "ByStockItemAndLocationSection";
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
                case Filter.ByShipment:
                    this.LoadMethod = "ByShipment";
                    break;
                case Filter.ByShipmentAndStockRequisitionItem:
                    this.LoadMethod = "ByShipmentAndStockRequisitionItem";
                    break;
                case Filter.ByStockRequisitionAndShipmentStatus:
                    this.LoadMethod = "ByStockRequisitionAndShipmentStatus";
                    break;
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected ShipmentItemDistributionCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected ShipmentItemDistributionCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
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
            // An empty argument list returns null for every filter, so each count check below
            // applies only when at least one argument was passed.
            if (args.Count() == 0)
            {
                return null;
            }

            List<KeyValuePair<string, object>> inputValues = new List<System.Collections.Generic.KeyValuePair<string, object>>();

            // Filters with no case here, such as ByStock and ByStockItem, add no pairs, so any
            // arguments given with them are dropped and an empty array results.
            switch (filter)
            {
                case Filter.All:
                    break;
                case Filter.ByItem:
                    // ByItem takes one argument, the item id. Any other non-zero count throws an
                    // Exception whose message names the query.
                    if (args.Count() != 1)    
                        throw new Exception("Wrong number of parameters for query.");

                    inputValues.Add(new KeyValuePair<string, object>("ItemId", args[0]));
                    break;

                case Filter.ByStockItemAndLocationSection:
                    if (args.Count() != 2)
                        throw new Exception("Wrong number of parameters for query.");

                    inputValues.Add(new KeyValuePair<string, object>("StockRequisitionItemId", args[0]));
                    inputValues.Add(new KeyValuePair<string, object>("LocationSectionId", args[1]));
                    break;

                // One argument, the requisition id, is stored under "StockRequisitionId".
                case Filter.ByStockRequisition:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters for query.");

                    inputValues.Add(new KeyValuePair<string, object>("StockRequisitionId", args[0]));
                    break;

                // One argument, the requisition item id, is stored under "StockRequisitionItemId".
                case Filter.ByStockRequisitionItem:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters for query.");

                    inputValues.Add(new KeyValuePair<string, object>("StockRequisitionItemId", args[0]));
                    break;

                // ByTransfer needs three positional arguments: the requisition item id, the
                // transfer number and the transfer date. For example, (Filter.ByTransfer, 8,
                // "T-1", someDate) gives three pairs in that order.
                case Filter.ByTransfer:
                    if (args.Count() != 3)
                        throw new Exception("Wrong number of parameters for query.");

                    inputValues.Add(new KeyValuePair<string, object>("StockRequisitionItemId", args[0]));
                    inputValues.Add(new KeyValuePair<string, object>("TransferNumber", args[1]));
                    inputValues.Add(new KeyValuePair<string, object>("TransferDate", args[2]));
                    break;

                // ByShipment takes the shipment id followed by the shipped flag. Swapping them
                // puts each value under the wrong key, since only the count is checked.
                case Filter.ByShipment:
                    if (args.Count() != 2)
                        throw new Exception("Wrong number of parameters for query.");

                    inputValues.Add(new KeyValuePair<string, object>("ShipmentId", args[0]));
                    inputValues.Add(new KeyValuePair<string, object>("IsShipped", args[1]));
                    break;

                // The shipment id comes first and the requisition item id second, each under its
                // own key.
                case Filter.ByShipmentAndStockRequisitionItem:
                    if (args.Count() != 2)
                        throw new Exception("Wrong number of parameters for query.");

                    inputValues.Add(new KeyValuePair<string, object>("ShipmentId", args[0]));
                    inputValues.Add(new KeyValuePair<string, object>("StockRequisitionItemId", args[1]));
                    break;

                // The requisition id comes first, then the shipment status. Exactly two arguments
                // are required.
                case Filter.ByStockRequisitionAndShipmentStatus:
                    if (args.Count() != 2)
                        throw new Exception("Wrong number of parameters for query.");

                    inputValues.Add(new KeyValuePair<string, object>("StockRequisitionId", args[0]));
                    inputValues.Add(new KeyValuePair<string, object>("ShipmentStatus", args[1]));
                    break;
            }

            return inputValues.ToArray();
        }

        #endregion
    }
}
