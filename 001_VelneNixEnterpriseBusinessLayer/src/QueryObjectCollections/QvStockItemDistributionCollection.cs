/*
 * Builds a collection of QvStockItemDistribution query rows, with the load chosen by a Filter
 * value. The constructor passes the caller's positional arguments through ConvertIntoMethodParams,
 * which checks their count for the chosen filter and pairs each one with a SearchArgs key name.
 * The resulting array goes to the base constructor before the constructor body runs. The body then
 * sets LoadMethod to the string matching the same filter, so the parameter names and the load
 * method both come from one Filter value. Callers must pass arguments in the exact order each case
 * reads them.
 */
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvStockItemDistributionCollection : PersistentEntityCollection<QvStockItemDistribution>
    {
        /// <summary>
        /// ConvertIntoMethodParams runs as part of the base call, so a wrong argument count throws
        /// before LoadMethod is assigned. Calling with no args at all passes null to the base
        /// instead of an array.
        /// </summary>
        public QvStockItemDistributionCollection(Filter filter, params object[] args) :
            base(ConvertIntoMethodParams(filter, args))
        {
            // Each LoadMethod string matches the enum member's name. A Filter value outside the
            // seven members, such as a cast integer, falls to the default and loads ByLocation.
            switch (filter)
            {
                case Filter.ByLocation:
                    LoadMethod = "ByLocation";
                    break;
                case Filter.ByItemLocationAndAccount:
                    LoadMethod = "ByItemLocationAndAccount";
                    break;
                case Filter.ByItemLocationAccountAndShipment:
                    LoadMethod = "ByItemLocationAccountAndShipment";
                    break;
                case Filter.ByItemLocationAccountAndOrder:
                    LoadMethod = "ByItemLocationAccountAndOrder";
                    break;
                case Filter.ByIdCollection:
                    LoadMethod = "ByIdCollection";
                    break;
                case Filter.ByIdAndShipment:
                    LoadMethod = "ByIdAndShipment";
                    break;
                case Filter.ByStockRequisitionAndLocation:
                    LoadMethod = "ByStockRequisitionAndLocation";
                    break;
                default:
                    LoadMethod = "ByLocation";
                    break;
            }
        }

        /// <summary>
        /// Returns null when args is empty; otherwise returns name/value pairs in argument order.
        /// Because the list is created before the switch, a filter with no matching case yields an
        /// empty array rather than null. Values are stored exactly as given, with no conversion or
        /// null replacement.
        /// </summary>
        static private KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();
            switch (filter)
            {
                // ByLocation puts the location first. For example, args (5, 12, 3, "bolt") become
                // LocationId=5, UserId=12, Categoryid=3, SearchString="bolt".
                case Filter.ByLocation:
                {
                    if (args.Count() != 4) throw new System.Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CATEGORY_ID, args[2]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[3]));
                    break;
                }
                // The item-based filters put the user first, so the location value sits at index 2
                // here rather than index 0 as in ByLocation.
                case Filter.ByItemLocationAndAccount:
                {
                    if (args.Count() != 5) throw new System.Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, args[2]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ACCOUNT_ID, args[3]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[4]));
                    break;
                }
                // Seven arguments: the five of ByItemLocationAndAccount, with ShipmentId and
                // UnitOfMeasureId inserted before the search string, which stays last.
                case Filter.ByItemLocationAccountAndShipment:
                {
                    if (args.Count() != 7) throw new System.Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, args[2]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ACCOUNT_ID, args[3]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_ID, args[4]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.UNITOFMEASURE_ID, args[5]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[6]));

                    break;
                }
                // Six arguments, laid out like the shipment case but with PurchaseOrderId in slot
                // 4 and no unit of measure.
                case Filter.ByItemLocationAccountAndOrder:
                {
                    if (args.Count() != 6) throw new System.Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, args[2]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ACCOUNT_ID, args[3]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ID, args[4]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[5]));

                    break;
                }
                // A single argument carries the whole id collection, passed on as one value under
                // IdCollection.
                case Filter.ByIdCollection:
                {
                    if (args.Count() != 1) throw new System.Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ID_COLLECTION, args[0]));
                    break;
                }
                // ByIdAndShipment and ByStockRequisitionAndLocation send no search string, and the
                // requisition case again starts with the user id.
                case Filter.ByIdAndShipment:
                    if (args.Count() != 2) throw new System.Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_ID, args[1]));
                    break;

                case Filter.ByStockRequisitionAndLocation:
                    if (args.Count() != 3) throw new System.Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_REQUISITION_ID, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, args[2]));
                    break;
            }

            return methodParams.ToArray();
        }

        /// <summary>
        /// Adding a member needs a case in both switches. Without one, LoadMethod falls back to
        /// ByLocation and the parameter array comes out empty.
        /// </summary>
        public enum Filter
        {
            ByLocation,
            ByItemLocationAndAccount,
            ByItemLocationAccountAndShipment,
            ByItemLocationAccountAndOrder,
            ByIdCollection,
            ByIdAndShipment,
            ByStockRequisitionAndLocation
        }

        /// <summary>
        /// Key names attached to each value. The constant's text, not its identifier, is the name
        /// handed to the base constructor, so editing a value changes the parameter name the load
        /// receives.
        /// </summary>
        internal struct SearchArgs
        {
            public const string LOCATION_ID = "LocationId";
            public const string USER_ID = "UserId";
            public const string SEARCH_STRING = "SearchString";
            public const string ITEM_ID = "ItemId";
            public const string ITEM_ACCOUNT_ID = "ItemAccountId";
            public const string CATEGORY_ID = "Categoryid";
            public const string SHIPMENT_ID = "ShipmentId";
            public const string UNITOFMEASURE_ID = "UnitOfMeasureId";
            public const string ID = "Id";
            public const string PURCHASE_ORDER_ID = "PurchaseOrderId";
            public const string ID_COLLECTION = "IdCollection";
            public const string STOCK_REQUISITION_ID = "StockRequisitionId";
        }
    }
}
