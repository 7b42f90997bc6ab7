/*
 * Builds parameter lists for six stock item instance queries and selects the matching load routine
 * in the base collection. The filter constructor passes its arguments to ConvertIntoMethodParams,
 * which checks the count each filter needs (four, eighteen, one, two, two or five) and pairs each
 * position with a fixed key. The constructor body then sets LoadMethod to the name spelled like
 * the filter. The three-argument constructor is a shortcut into the equipment search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvStockItemInstanceInfoCollection : PersistentEntityCollection<QueryObjects.QvStockItemInstanceInfo>
    {
        /// <summary>
        /// Supplies DBNull.Value as the fourth value, so the four-value count check passes and
        /// DepartmentId carries a database null.
        /// </summary>
        public QvStockItemInstanceInfoCollection(string searchString, bool onlyValid, int userId)
            : this(Filter.ByEquipmentSearchParameters, new Object[] { searchString, onlyValid, userId, DBNull.Value })
        {

        }

        /// <summary>
        /// The conversion runs as the base-constructor argument, so a wrong count throws before
        /// LoadMethod is set. An undefined Filter value falls back to ByEquipmentSearchParameters
        /// here, while the conversion returns an empty array for it when args is not empty.
        /// </summary>
        public QvStockItemInstanceInfoCollection(QvStockItemInstanceInfoCollection.Filter filter, params Object[] args) : base(QvStockItemInstanceInfoCollection.ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.ByEquipmentSearchParameters:
                    this.LoadMethod = "ByEquipmentSearchParameters";
                    break;
                case Filter.BySearchParameters:
                    this.LoadMethod = "BySearchParameters";
                    break;
                case Filter.ByIdCollection:
                    this.LoadMethod = "ByIdCollection";
                    break;
                case Filter.ByUser:
                    this.LoadMethod = "ByUser";
                    break;
                case Filter.ByDepartment:
                    this.LoadMethod = "ByDepartment";
                    break;
                case Filter.ByItemLocationAccountAndOrder:
                    this.LoadMethod = "ByItemLocationAccountAndOrder";
                    break;
                default:
                    this.LoadMethod = "ByEquipmentSearchParameters";
                    break;
            }
        }
        /// <summary>
        /// Key names for all six queries; the conversion writes matching literals instead of using
        /// these constants, so the two must be kept equal by hand.
        /// </summary>
        internal struct SearchArgs
        {
            public const string SEARCH_STRING = "SearchString";
            public const string ONLY_VALID = "OnlyValid";
            public const string USER_ID = "UserId";
            public const string STOCK_USER_ID = "StockUserId";
            public const string STOCK_DEPARTMENT_ID = "StockDepartmentId";
            public const string ITEM_NAME = "ItemName";
            public const string ITEM_MAKER = "ItemMaker";
            public const string CATEGORY_ID = "CategoryId";
            public const string ITEM_ACCOUNT_ID = "ItemAccountId";
            public const string IDENTIFIER = "Identifier";
            public const string DELIVERY_LOCATION_NAME = "DeliveryLocationName";
            public const string SERVICE_DATE_FROM = "ServiceDateFrom";
            public const string SERVICE_DATE_TO = "ServiceDateTo";
            public const string EXPIRATION_DATE_TO = "ExpirationDateTo";
            public const string EXPIRATION_DATE_FROM = "ExpirationDateFrom";
            public const string ATTRIBUTES = "Attributes";
            public const string STOCK_RECEIVING_DOCUMENT = "StockReceivingDocument";
            public const string ID_COLLECTION = "IdCollection";
            public const string DEPARTMENT_ID = "DepartmentId";
            public const string INCLUDE_WRITTEN_OF = "IncludeWrittenOff";
            public const string PURCHASE_ORDER_ID = "PurchaseOrderId";
            public const string ITEM_ID = "ItemId";
            public const string LOCATION_ID = "LocationId";
            public const string OPERATOR_USER_ID = "OperatorUserId";
            public const string MASTER_ITEM_ACCOUNT_ID = "MasterItemAccountId";
        }

        /// <summary>
        /// Each member fixes both the argument layout in ConvertIntoMethodParams and the load
        /// routine name.
        /// </summary>
        public enum Filter
        {
            ByEquipmentSearchParameters,
            BySearchParameters,
            ByIdCollection,
            ByUser,
            ByDepartment,
            ByItemLocationAccountAndOrder
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(QvStockItemInstanceInfoCollection.Filter filter, params Object[] args)
        {
            // Empty args yields null for every filter, ahead of any count check.
            if (args.Count() == 0) return null;
            var listOfParams = new List<KeyValuePair<string, Object>>();

            switch (filter)
            {
                case Filter.ByEquipmentSearchParameters:
                    // Layout is SearchString, OnlyValid, UserId, DepartmentId; none of them gets
                    // DBNull.Value substitution.
                    if (args.Count() != 4) throw new Exception("Wrong number of parameters!");
                    listOfParams.Add(new KeyValuePair<String, Object>("SearchString", args[0]));                    
                    listOfParams.Add(new KeyValuePair<String, Object>("OnlyValid", args[1]));                    
                    listOfParams.Add(new KeyValuePair<String, Object>("UserId", args[2]));                    
                    listOfParams.Add(new KeyValuePair<String, Object>("DepartmentId", args[3]));                    
                    break;
                case Filter.BySearchParameters:
                    // Eighteen values in the order of the Add calls below. Only the last,
                    // MasterItemAccountId, becomes DBNull.Value when null, and every other value
                    // is passed as given. UserId in args[0], StockUserId in args[1] and
                    // OperatorUserId in args[16] are three separate positions, so callers must not
                    // swap them.
                    if (args.Count() != 18) { throw new Exception("Wrong number of parameters!"); }
                    listOfParams.Add(new KeyValuePair<String, Object>("UserId", args[0]));
                    listOfParams.Add(new KeyValuePair<String, Object>("StockUserId", args[1]));
                    listOfParams.Add(new KeyValuePair<String, Object>("StockDepartmentId", args[2]));
                    listOfParams.Add(new KeyValuePair<String, Object>("ItemName", args[3]));
                    listOfParams.Add(new KeyValuePair<String, Object>("ItemMaker", args[4]));
                    listOfParams.Add(new KeyValuePair<String, Object>("CategoryId", args[5]));
                    listOfParams.Add(new KeyValuePair<String, Object>("ItemAccountId", args[6]));
                    listOfParams.Add(new KeyValuePair<String, Object>("Identifier", args[7]));
                    listOfParams.Add(new KeyValuePair<String, Object>("DeliveryLocationName", args[8]));
                    listOfParams.Add(new KeyValuePair<String, Object>("ServiceDateFrom", args[9]));
                    listOfParams.Add(new KeyValuePair<String, Object>("ServiceDateTo", args[10]));
                    listOfParams.Add(new KeyValuePair<String, Object>("ExpirationDateFrom", args[11]));
                    listOfParams.Add(new KeyValuePair<String, Object>("ExpirationDateTo", args[12]));
                    listOfParams.Add(new KeyValuePair<String, Object>("StockReceivingDocument", args[13]));
                    listOfParams.Add(new KeyValuePair<String, Object>("Attributes", args[14]));
                    listOfParams.Add(new KeyValuePair<String, Object>("IncludeWrittenOff", args[15]));
                    listOfParams.Add(new KeyValuePair<String, Object>("OperatorUserId", args[16]));
                    listOfParams.Add(new KeyValuePair<String, Object>("MasterItemAccountId", args[17] ?? DBNull.Value));
                    break;
                case Filter.ByIdCollection:
                    // The single value is passed unchanged as IdCollection.
                    if (args.Count() != 1) { throw new Exception("Wrong number of parameters!"); }
                    listOfParams.Add(new KeyValuePair<String, Object>("IdCollection", args[0]));
                    break;
                case Filter.ByUser:
                    // ByUser and ByDepartment share a two-value shape with SearchString second;
                    // only the key of the first value differs.
                    if (args.Count() != 2) throw new Exception("Wrong number of parameters for query.");

                    listOfParams.Add(new KeyValuePair<String, Object>("UserId", args[0]));
                    listOfParams.Add(new KeyValuePair<String, Object>("SearchString", args[1]));
                    break;
                case Filter.ByDepartment:
                    if (args.Count() != 2) throw new Exception("Wrong number of parameters for query.");
                    
                    listOfParams.Add(new KeyValuePair<String, Object>("DepartmentId", args[0]));
                    listOfParams.Add(new KeyValuePair<String, Object>("SearchString", args[1]));
                    break;
                case Filter.ByItemLocationAccountAndOrder:
                    // Layout is ItemId, LocationId, ItemAccountId, PurchaseOrderId, SearchString.
                    // SearchString comes last here, unlike the equipment search, where it is
                    // first.
                    if (args.Count() != 5) { throw new Exception("Wrong number of parameters!"); }
                    listOfParams.Add(new KeyValuePair<String, Object>("ItemId", args[0]));
                    listOfParams.Add(new KeyValuePair<String, Object>("LocationId", args[1]));
                    listOfParams.Add(new KeyValuePair<String, Object>("ItemAccountId", args[2]));
                    listOfParams.Add(new KeyValuePair<String, Object>("PurchaseOrderId", args[3]));
                    listOfParams.Add(new KeyValuePair<String, Object>("SearchString", args[4]));
                    break;
                default:
                    break;
            }
            // Empty for a Filter value outside the six named members.
            return listOfParams.ToArray();
        }
    }
}
