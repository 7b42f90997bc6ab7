/*
 * Builds named parameters for one of two stock item summary queries and passes them to the
 * PersistentEntityCollection base, then sets LoadMethod to the matching query name. Both filters
 * take nine positional args. The first eight are shared: a user id followed by seven optional
 * search fields. The ninth is a location type for the quantity search or a notification type for
 * the notification search. Nulls in the optional fields become DBNull.Value. There is no
 * parameterless constructor, so every instance is built through a Filter.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    using Qo = QueryObjects;

    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class QvStockItemSummaryCollection : PersistentEntityCollection<Qo.QvStockItemSummary>
    {
        public QvStockItemSummaryCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // A Filter value outside the enum falls to the default and loads by quantity.
            // ConvertIntoMethodParams returns an empty array for that value, so such an instance
            // gets the quantity load method with no parameters.
            switch (filter)
            {
                case Filter.ByQuantitySearchParameters:
                    LoadMethod = "ByQuantitySearchParameters";
                    break;

                case Filter.ByNotificationSearchParameters:
                    LoadMethod = "ByNotificationSearchParameters";
                    break;

                default:
                    LoadMethod = "ByQuantitySearchParameters";
                    break;
            }
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Zero args returns null before either count check. An empty call therefore passes a
            // null array to the base instead of throwing.
            if (args.Count() == 0)
                return null;

            var list = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.ByQuantitySearchParameters:

                    // Exactly nine args are required; index 8 is read as the location type.
                    if (args.Count() != 9)
                        throw new Exception("Wrong number of parameters for query.");

                    // The user id is passed unchanged, without DBNull substitution, under the key
                    // "UserId" even though the constant is named CURRENT_USER_ID.
                    list.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_USER_ID, args[0]));
                    // Unset optional fields become DBNull.Value so that all nine keys are always
                    // sent. An empty item name is not null and is sent as "".
                    list.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_NAME, args[1] ?? DBNull.Value));
                    list.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_MAKER, args[2] ?? DBNull.Value));
                    list.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_NAME, args[3] ?? DBNull.Value));
                    list.Add(new KeyValuePair<string, object>(SearchArgs.CATEGORY_ID, args[4] ?? DBNull.Value));
                    list.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ACCOUNT_ID, args[5] ?? DBNull.Value));
                    list.Add(new KeyValuePair<string, object>(SearchArgs.MASTER_ITEM_ACCOUNT_ID, args[6] ?? DBNull.Value));
                    list.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_RECEIVING_DOCUMENT, args[7] ?? DBNull.Value));
                    list.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION_TYPE, args[8] ?? DBNull.Value));

                    break;

                case Filter.ByNotificationSearchParameters:

                    // This uses the same nine-arg layout as the quantity filter. Only index 8
                    // differs and is sent under NotificationType, so a caller switching filters
                    // must change what it puts last.
                    if (args.Count() != 9)
                        throw new Exception("Wrong number of parameters for query.");

                    list.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_USER_ID, args[0]));
                    list.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_NAME, args[1] ?? DBNull.Value));
                    list.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_MAKER, args[2] ?? DBNull.Value));
                    list.Add(new KeyValuePair<string, object>(SearchArgs.DELIVERY_LOCATION_NAME, args[3] ?? DBNull.Value));
                    list.Add(new KeyValuePair<string, object>(SearchArgs.CATEGORY_ID, args[4] ?? DBNull.Value));
                    list.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ACCOUNT_ID, args[5] ?? DBNull.Value));
                    list.Add(new KeyValuePair<string, object>(SearchArgs.MASTER_ITEM_ACCOUNT_ID, args[6] ?? DBNull.Value));
                    list.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_RECEIVING_DOCUMENT, args[7] ?? DBNull.Value));
                    list.Add(new KeyValuePair<string, object>(SearchArgs.NOTIFICATION_TYPE, args[8] ?? DBNull.Value));

                    break;
            }

            return list.ToArray();
        }

        public enum Filter
        {
            ByQuantitySearchParameters = 0,
            ByNotificationSearchParameters = 1,
        }

        /// <summary>
        /// Key names shared by both filters. LOCATION_TYPE is sent only by the quantity filter and
        /// NOTIFICATION_TYPE only by the notification filter.
        /// </summary>
        internal struct SearchArgs
        {
            public const string ITEM_ID = "ItemId";
            public const string CURRENT_USER_ID = "UserId";
            public const string ITEM_NAME = "ItemName";
            public const string DELIVERY_LOCATION_NAME = "DeliveryLocationName";
            public const string CATEGORY_ID = "CategoryId";
            public const string ITEM_ACCOUNT_ID = "ItemAccountId";
            public const string MASTER_ITEM_ACCOUNT_ID = "MasterItemAccountId";
            public const string STOCK_RECEIVING_DOCUMENT = "StockReceivingDocument";
            public const string ITEM_MAKER = "ItemMaker";
            public const string LOCATION_TYPE = "LocationType";
            public const string NOTIFICATION_TYPE = "NotificationType";
        }
    }
}
