/*
 * Builds a StockItem collection for one of eight Filter values. Positional arguments are turned
 * into named pairs for the PersistentEntityCollection base, and then the matching LoadMethod is
 * set. ConvertIntoMethodParams runs first, as part of the base-constructor call, and enforces an
 * exact argument count for every filter that adds pairs, so callers must supply every position.
 * The five search filters share most keys but place them at different positions. Each of them
 * forwards UserId, and any attribute slots, as given, while turning other nulls into DBNull.Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Constants;
using VelneNix.Shared.BusinessLayer.Entities.Base;

using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class StockItemCollection : PersistentEntityCollection<StockItem>
    {
        public StockItemCollection() : base()
        {
            // No pairs are passed, and the collection loads with ALL.
            this.LoadMethod = Constants.LoadMethod.ALL;
        }

        /// <summary>
        /// Example: Filter.ByStock with the value 42 yields one pair ("StockId", 42), and then
        /// LoadMethod becomes BY_STOCK. A Filter value cast from an integer outside the enum falls
        /// to the default case and loads ALL.
        /// </summary>
        public StockItemCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = Constants.LoadMethod.ALL;
                    break;
                case Filter.ByItem:
                    this.LoadMethod = Constants.LoadMethod.BY_ITEM;
                    break;
                case Filter.ByStock:
                    this.LoadMethod = Constants.LoadMethod.BY_STOCK;
                    break;
                case Filter.ByMyStockSearchParameters:
                    this.LoadMethod = Constants.LoadMethod.BY_MY_STOCK_SEARCH_PARAMETERS;
                    break;
                case Filter.ByUserStockSearchParameters:
                    this.LoadMethod = Constants.LoadMethod.BY_USER_STOCK_SEARCH_PARAMETERS;
                    break;
                case Filter.ByDepartmentStockSearchParameters:
                    this.LoadMethod = Constants.LoadMethod.BY_DEPARTMENT_STOCK_SEARCH_PARAMETERS;
                    break;
                case Filter.ByStockNotificationsSearchParameters:
                    this.LoadMethod = Constants.LoadMethod.BY_STOCK_NOTIFICATIONS_SEARCH_PARAMETERS;
                    break;
                case Filter.ByLocationStockSearchParameters:
                    this.LoadMethod = Constants.LoadMethod.BY_LOCATION_STOCK_SEARCH_PARAMETERS;
                    break;
                default:
                    this.LoadMethod = Constants.LoadMethod.ALL;
                    break;
            }
        }

        #region Auxiliar-Protected Methods

        /// <summary>
        /// Subclass entry points that send pairs, and optionally a method name, straight to the
        /// base. They leave LoadMethod untouched.
        /// </summary>
        protected StockItemCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {

        }

        protected StockItemCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
        {

        }

        #endregion

        #region Auxiliar-Private Methods

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Null for an empty argument array, ahead of every count check. With any arguments the
            // result is an array, empty for All or for an unknown filter value.
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> aMethodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // All adds no pairs, so arguments supplied with it produce an empty array.
                case Filter.All:

                    break;

                case Filter.ByItem:

                    // One argument, forwarded under ItemId as given.
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters for query.");

                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[0]));

                    break;

                case Filter.ByStock:

                    // One argument, forwarded under StockId as given.
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters for query.");

                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_ID, args[0]));
                    
                    break;

                case Filter.ByMyStockSearchParameters:

                    // Twenty-two positions are read. Position 0 is UserId; 1 ProductName; 2
                    // CategoryId; 3 ItemAccountId; 4 MasterItemAccountId; 5 Identifier. Positions
                    // 6 to 9 hold the service date from and to, then the expiration date from and
                    // to. Positions 10 to 15 hold attribute values 1 to 6, and 16 to 21 hold
                    // attribute definition ids 1 to 6. Any other count, such as 23, throws before
                    // any pair is added.
                    if (args.Count() != 22) throw new Exception("Wrong number of parameters for query.");

                    // The user id is not null-converted. Positions 1 to 9 have nulls replaced with
                    // DBNull.Value, so those keys are always present with a usable value.
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_USER_ID, args[0]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[1] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.CATEGORY_ID, args[2] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ACCOUNT_ID, args[3] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.MASTER_ITEM_ACCOUNT_ID, args[4] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.IDENTIFIER, args[5] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.SERVICE_DATE_FROM, args[6] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.SERVICE_DATE_TO, args[7] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.EXPIRATION_DATE_FROM, args[8] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.EXPIRATION_DATE_TO, args[9] ?? DBNull.Value));
                    // The attribute slots are forwarded as given, so a null stays null. Attribute
                    // n pairs with the definition six positions later: for example, args[10] feeds
                    // attribute1Value and args[16] feeds attributeDefinition1Id.
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_1_VALUE, args[10]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_2_VALUE, args[11]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_3_VALUE, args[12]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_4_VALUE, args[13]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_5_VALUE, args[14]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_6_VALUE, args[15]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_DEFINITION_1_ID, args[16]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_DEFINITION_2_ID, args[17]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_DEFINITION_3_ID, args[18]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_DEFINITION_4_ID, args[19]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_DEFINITION_5_ID, args[20]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_DEFINITION_6_ID, args[21]));

                    break;

                case Filter.ByUserStockSearchParameters:

                    // This layout differs from ByMyStockSearchParameters. UserName takes position
                    // 2 and MasterItemAccountId is absent, so CategoryId is at 3 and ItemAccountId
                    // at 4. Identifier, the dates, the attribute values and the definitions keep
                    // positions 5 to 21, and ItemMake is appended at 22.
                    if (args.Count() != 23) throw new Exception("Wrong number of parameters for query.");

                    // As in the other searches, the user id travels unchanged while the text, id
                    // and date criteria below get DBNull.Value for null.
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_USER_ID, args[0]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[1] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_NAME, args[2] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.CATEGORY_ID, args[3] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ACCOUNT_ID, args[4] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.IDENTIFIER, args[5] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.SERVICE_DATE_FROM, args[6] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.SERVICE_DATE_TO, args[7] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.EXPIRATION_DATE_FROM, args[8] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.EXPIRATION_DATE_TO, args[9] ?? DBNull.Value));
                    // The twelve attribute slots are again taken as given, with no DBNull
                    // substitution.
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_1_VALUE, args[10]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_2_VALUE, args[11]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_3_VALUE, args[12]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_4_VALUE, args[13]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_5_VALUE, args[14]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_6_VALUE, args[15]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_DEFINITION_1_ID, args[16]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_DEFINITION_2_ID, args[17]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_DEFINITION_3_ID, args[18]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_DEFINITION_4_ID, args[19]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_DEFINITION_5_ID, args[20]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_DEFINITION_6_ID, args[21]));
                    // This uses the key ItemMake, which is distinct from the ItemMaker key used by
                    // the notification and location searches.
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_MAKE, args[22] ?? DBNull.Value));

                    break;

                case Filter.ByDepartmentStockSearchParameters:

                    // DepartmentName and DeliveryLocationName take positions 2 and 3, which puts
                    // everything after one place later than in ByUserStockSearchParameters.
                    // CategoryId is at 4, ItemAccountId at 5 and Identifier at 6. The dates take 7
                    // to 10, attribute values 11 to 16, definitions 17 to 22, and ItemMake 23, for
                    // twenty-four in all.
                    if (args.Count() != 24) throw new Exception("Wrong number of parameters for query.");

                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_USER_ID, args[0]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[1] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[2] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_NAME, args[3] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.CATEGORY_ID, args[4] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ACCOUNT_ID, args[5] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.IDENTIFIER, args[6] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.SERVICE_DATE_FROM, args[7] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.SERVICE_DATE_TO, args[8] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.EXPIRATION_DATE_FROM, args[9] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.EXPIRATION_DATE_TO, args[10] ?? DBNull.Value));
                    // The attribute values and definition ids, args[11] to args[22], are forwarded
                    // without null conversion.
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_1_VALUE, args[11]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_2_VALUE, args[12]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_3_VALUE, args[13]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_4_VALUE, args[14]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_5_VALUE, args[15]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_6_VALUE, args[16]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_DEFINITION_1_ID, args[17]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_DEFINITION_2_ID, args[18]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_DEFINITION_3_ID, args[19]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_DEFINITION_4_ID, args[20]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_DEFINITION_5_ID, args[21]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTE_DEFINITION_6_ID, args[22]));
                    // The last position feeds ItemMake; a null there becomes DBNull.Value.
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_MAKE, args[23] ?? DBNull.Value));

                    break;

                case Filter.ByStockNotificationsSearchParameters:

                    // Eight positions, with no date or attribute slots: UserId, ProductName,
                    // ItemMaker, DeliveryLocationName, CategoryId, ItemAccountId,
                    // MasterItemAccountId, StockReceivingDocument.
                    if (args.Count() != 8) throw new Exception("Wrong number of parameters for query.");

                    // Only the user id is passed as given; every later position has null replaced
                    // with DBNull.Value.
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_USER_ID, args[0]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[1] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_MAKER, args[2] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_NAME, args[3] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.CATEGORY_ID, args[4] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ACCOUNT_ID, args[5] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.MASTER_ITEM_ACCOUNT_ID, args[6] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_RECEIVING_DOCUMENT, args[7] ?? DBNull.Value));

                    break;

                case Filter.ByLocationStockSearchParameters:

                    // The notification layout with DepartmentName inserted at position 3.
                    // DeliveryLocationName moves to 4, CategoryId to 5, ItemAccountId to 6,
                    // MasterItemAccountId to 7 and StockReceivingDocument to 8.
                    if (args.Count() != 9) throw new Exception("Wrong number of parameters for query.");

                    // The user id is again unchanged, while positions 1 to 8 get DBNull.Value for
                    // null.
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_USER_ID, args[0]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[1] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_MAKER, args[2] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[3] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_NAME, args[4] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.CATEGORY_ID, args[5] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ACCOUNT_ID, args[6] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.MASTER_ITEM_ACCOUNT_ID, args[7] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_RECEIVING_DOCUMENT, args[8] ?? DBNull.Value));

                    break;
            }

            // Pairs keep the order in which they were added, which follows the argument positions.
            // For example, a valid ByLocationStockSearchParameters call returns nine pairs with
            // UserId first and StockReceivingDocument last.
            return aMethodParams.ToArray();
        }

        #endregion

        #region Enumerators

        /// <summary>
        /// Explicit numbers fix each filter's integer value. The constructor's switch and
        /// ConvertIntoMethodParams both match on these values.
        /// </summary>
        public enum Filter
        {
            All = 0,
            ByItem = 1,
            ByStock = 2,
            ByMyStockSearchParameters = 3,
            ByUserStockSearchParameters = 4,
            ByDepartmentStockSearchParameters = 5,
            ByStockNotificationsSearchParameters = 6,
            ByLocationStockSearchParameters = 7
        }

        /// <summary>
        /// Key names for the pairs passed to the base. CURRENT_USER_ID's key text is UserId. The
        /// attribute keys begin in lowercase while the others begin in uppercase, and ITEM_MAKER
        /// and ITEM_MAKE are separate keys.
        /// </summary>
        internal struct SearchArgs
        {
            public const string ITEM_ID = "ItemId";
            public const string STOCK_ID = "StockId";
            public const string CURRENT_USER_ID = "UserId";
            public const string PRODUCT_NAME = "ProductName";
            public const string ITEM_MAKER = "ItemMaker";
            public const string USER_NAME = "UserName";
            public const string DEPARTMENT_NAME = "DepartmentName";
            public const string DELIVERY_LOCATION_NAME = "DeliveryLocationName";
            public const string CATEGORY_ID = "CategoryId";
            public const string SUPPLIER_ID = "SupplierId";
            public const string ITEM_ACCOUNT_ID = "ItemAccountId";
            public const string MASTER_ITEM_ACCOUNT_ID = "MasterItemAccountId";
            public const string IDENTIFIER = "Identifier";
            public const string SERVICE_DATE_FROM = "ServiceDateFrom";
            public const string SERVICE_DATE_TO = "ServiceDateTo";
            public const string EXPIRATION_DATE_FROM = "ExpirationDateFrom";
            public const string EXPIRATION_DATE_TO = "ExpirationDateTo";
            public const string ATTRIBUTE_1_VALUE = "attribute1Value";
            public const string ATTRIBUTE_2_VALUE = "attribute2Value";
            public const string ATTRIBUTE_3_VALUE = "attribute3Value";
            public const string ATTRIBUTE_4_VALUE = "attribute4Value";
            public const string ATTRIBUTE_5_VALUE = "attribute5Value";
            public const string ATTRIBUTE_6_VALUE = "attribute6Value";
            public const string ATTRIBUTE_DEFINITION_1_ID = "attributeDefinition1Id";
            public const string ATTRIBUTE_DEFINITION_2_ID = "attributeDefinition2Id";
            public const string ATTRIBUTE_DEFINITION_3_ID = "attributeDefinition3Id";
            public const string ATTRIBUTE_DEFINITION_4_ID = "attributeDefinition4Id";
            public const string ATTRIBUTE_DEFINITION_5_ID = "attributeDefinition5Id";
            public const string ATTRIBUTE_DEFINITION_6_ID = "attributeDefinition6Id";
            public const string STOCK_RECEIVING_DOCUMENT = "StockReceivingDocument";
            public const string ITEM_MAKE = "ItemMake";
        }

        #endregion
    }
}
