/*
 * Builds StockAuditTrail collections by mapping a Filter and a positional argument list to named
 * key/value parameters for the PersistentEntityCollection base, and setting LoadMethod to the
 * filter's name. ConvertIntoMethodParams is evaluated inside the base-constructor call, so each
 * filter's fixed argument count is enforced before anything else runs. The multi-argument filters
 * depend entirely on position: each index maps to one SearchArgs key, so callers must supply every
 * slot in the order shown below. Unlike the sibling collections, both key/value constructors here
 * are public, so callers can also supply pairs and a method name directly.
 */
namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VelneNix.Shared.BusinessLayer.Entities.Base;

    using Objects;

    public class StockAuditTrailCollection : PersistentEntityCollection<StockAuditTrail>
    {
        public enum Filter
        {
            All,
            ByUser,
            ByEvent,
            BySearchParameters,
            ByItemLocationAndAccount,
            ByInstance
        }

        /// <summary>
        /// Only the empty parameter array reaches the base; LoadMethod is not assigned here.
        /// </summary>
        public StockAuditTrailCollection()
            : base(new KeyValuePair<String, Object>[] { }) { }

        /// <summary>
        /// Example: (Filter.ByUser, userId) yields one pair UserId=userId and LoadMethod "ByUser";
        /// Filter.ByInstance with five arguments throws before this body runs.
        /// </summary>
        public StockAuditTrailCollection(StockAuditTrailCollection.Filter filter, params Object[] args)
            : base(StockAuditTrailCollection.ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All: { this.LoadMethod = "All"; break; }
                case Filter.ByEvent: { this.LoadMethod = "ByEvent"; break; }
                case Filter.ByUser: { this.LoadMethod = "ByUser"; break; }
                case Filter.BySearchParameters: { this.LoadMethod = "BySearchParameters"; break; }
                case Filter.ByItemLocationAndAccount: { this.LoadMethod = "ByItemLocationAndAccount"; break; }
                case Filter.ByInstance: { this.LoadMethod = "ByInstance"; break; }
                // Undefined enum values load as "All" and receive no parameters.
                default: { this.LoadMethod = "All"; break; }
            }
        }

        /// <summary>
        /// Public, so callers may pass pairs directly, bypassing the argument-count checks in
        /// ConvertIntoMethodParams.
        /// </summary>
        public StockAuditTrailCollection(params KeyValuePair<String, Object>[] methodParams)
            : base(methodParams) { }

        /// <summary>
        /// The method name and pairs go straight to the base; no Filter is involved and LoadMethod
        /// is not set here.
        /// </summary>
        public StockAuditTrailCollection(String methodName, params KeyValuePair<String, Object>[] methodParams)
            : base(methodName, methodParams) { }

        #region Internal Structs

        /// <summary>
        /// The same key can sit at different positions in different filters: EVENT_DATE_FROM is
        /// index 6 for BySearchParameters but index 1 for ByItemLocationAndAccount and ByInstance.
        /// </summary>
        internal struct SearchArgs
        {
            public const String STOCK_REQUISITION_EVENT_ID = "StockRequisitionEventId";
            public const String USER_ID = "UserId";
            public const String STOCK_REQUISITION_ID = "StockRequisitionId";
            public const String STOCK_ITEM_DISTRIBUTION_ID_FROM = "StockItemDistributionIdFrom";
            public const String STOCK_ITEM_DISTRIBUTION_ID_FOR = "StockItemDistributionIdFor";
            public const String QUANTITY = "Quantity";
            public const String STOCK_ITEM_INSTANCE_INFO_ID = "StockItemInstanceInfoId";
            public const String EVENT_DATE_FROM = "EventDateFrom";
            public const String EVENT_DATE_TO = "EventDateTo";
            public const String EVENT_USER_COMMENT = "EventUserComment";
            public const String EVENT_SYSTEM_COMMENT = "EventSystemComment";
            public const String USER_NAME = "UserName";
            public const String REQUISITION_NUMBER = "RequisitionNumber";
            public const String STOCK_ITEM_ID = "StockItemId";
            public const String ITEM_ID = "ItemId";
            public const String LOCATION_ID = "LocationId";
            public const String ITEM_ACCOUNT_ID = "ItemAccountId";
        }

        #endregion

        private static KeyValuePair<String, Object>[] ConvertIntoMethodParams(StockAuditTrailCollection.Filter filter, params Object[] args)
        {
            // No arguments return null and skip every count check, so, for example,
            // BySearchParameters with no arguments does not throw here.
            if (args.Count() == 0) { return null; }

            var methodParams = new List<KeyValuePair<String, Object>>();

            switch (filter)
            {
                // All accepts and discards arguments, returning an empty array.
                case StockAuditTrailCollection.Filter.All: break;

                case StockAuditTrailCollection.Filter.ByEvent:
                    {
                        if (args.Count() != 1) { throw new Exception("Wrong number of parameters!"); }

                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.STOCK_REQUISITION_EVENT_ID, args[0]));

                        break;
                    }

                case StockAuditTrailCollection.Filter.ByUser:
                    {
                        if (args.Count() != 1) { throw new Exception("Wrong number of parameters!"); }

                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.USER_ID, args[0]));

                        break;
                    }

                case StockAuditTrailCollection.Filter.BySearchParameters:
                    {
                        // Thirteen positional arguments, in order: event id, requisition id,
                        // distribution-from id, distribution-for id, quantity, instance info id,
                        // date from, date to, user comment, system comment, user id, user name,
                        // requisition number; twelve or fourteen throw System.Exception.
                        if (args.Count() != 13) { throw new Exception("Wrong number of parameters!"); }

                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.STOCK_REQUISITION_EVENT_ID, args[0]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.STOCK_REQUISITION_ID, args[1]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.STOCK_ITEM_DISTRIBUTION_ID_FROM, args[2]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.STOCK_ITEM_DISTRIBUTION_ID_FOR, args[3]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.QUANTITY, args[4]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.STOCK_ITEM_INSTANCE_INFO_ID, args[5]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.EVENT_DATE_FROM, args[6]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.EVENT_DATE_TO, args[7]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.EVENT_USER_COMMENT, args[8]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.EVENT_SYSTEM_COMMENT, args[9]));
                        // USER_ID comes at index 10 here, after the comments, whereas ByUser
                        // passes it as the only argument.
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.USER_ID, args[10]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.USER_NAME, args[11]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.REQUISITION_NUMBER, args[12]));

                        break;
                    }

                case StockAuditTrailCollection.Filter.ByItemLocationAndAccount:
                    {
                        // Eight arguments: event id, date from, date to, user name, requisition
                        // number, item id, location id, item account id; the first five share
                        // their order with ByInstance.
                        if (args.Count() != 8) { throw new Exception("Wrong number of parameters!"); }

                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.STOCK_REQUISITION_EVENT_ID, args[0]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.EVENT_DATE_FROM, args[1]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.EVENT_DATE_TO, args[2]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.USER_NAME, args[3]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.REQUISITION_NUMBER, args[4]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.ITEM_ID, args[5]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.LOCATION_ID, args[6]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.ITEM_ACCOUNT_ID, args[7]));

                        break;
                    }

                case StockAuditTrailCollection.Filter.ByInstance:
                    {
                        // Six arguments; indexes 0 to 4 match ByItemLocationAndAccount, and index
                        // 5 is the stock item instance info id in place of the item, location and
                        // account ids.
                        if (args.Count() != 6) { throw new Exception("Wrong number of parameters!"); }

                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.STOCK_REQUISITION_EVENT_ID, args[0]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.EVENT_DATE_FROM, args[1]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.EVENT_DATE_TO, args[2]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.USER_NAME, args[3]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.REQUISITION_NUMBER, args[4]));
                        methodParams.Add(new KeyValuePair<String, Object>(StockAuditTrailCollection.SearchArgs.STOCK_ITEM_INSTANCE_INFO_ID, args[5]));

                        break;
                    }
            }

            // The list keeps insertion order, so the pairs reach the base in the sequence added
            // above.
            return methodParams.ToArray();
        }
    }
}
