/*
 * Builds a collection of WorksOrderItem entities for lookups by order, item, id list or purchase
 * order item, and for several search screens. The filtered constructor turns positional arguments
 * into named pairs through ConvertIntoMethodParams in the base call and then sets LoadMethod to
 * the string spelled like the filter. Each filter fixes how many arguments it takes and in which
 * order, and a count mismatch throws a plain Exception before LoadMethod is set. The three search
 * filters differ in both count and null handling, so a caller switching between them must rebuild
 * its argument list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Exceptions;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class WorksOrderItemCollection : PersistentEntityCollection<WorksOrderItem>
    {
        #region Embedded Types
        /// <summary>
        /// Argument counts per filter are: none for All; one each for ByWorksOrder,
        /// ByWorksOrderItem, ByItem, ByIdCollection and ByPurchaseOrderItem; twelve for
        /// BySearchParameters; nine for AllValidBySearchParameters; and seven for
        /// AllValidForPOBySearchParameters.
        /// </summary>
        public enum Filter
        {
            All,
            ByWorksOrder,
            ByWorksOrderItem,
            ByItem,
            ByIdCollection,
            BySearchParameters,
            AllValidBySearchParameters,
            AllValidForPOBySearchParameters,
            ByPurchaseOrderItem
        }
        /// <summary>
        /// WORKS_ORDER_ITEM_ID is sent as Id and is used by ByWorksOrderItem, separately from
        /// WorksOrderId.
        /// </summary>
        internal struct SearchArgs
        {
            public const string WORKS_ORDER_ID = "WorksOrderId";
            public const string ITEM_ID = "ItemId";
            public const string ID_COLLECTION = "IdCollection";

            /// <summary>
            /// These are key names reused by the search filters, several of them the same as in
            /// WorksOrderCollection, such as UserId and WONo.
            /// </summary>
            public const string CURRENT_USER_ID = "UserId";
            public const string WORKS_ORDER_ITEM_ID = "Id";

            public const string WORKS_ORDER_NUMBER = "WONo";
            public const string REQUESTED_BY = "RequestedById";
            public const string ITEM_NAME = "ItemName";
            public const string ITEM_COMMENT = "ItemComment";
            public const string DELIVERY_LOCATION_NAME = "DeliveryLocationName";
            public const string REQUESTED_DATE_FROM = "RequestedDateFrom";
            public const string REQUESTED_DATE_TO = "RequestedDateTo";
            public const string DEPARTMENT_NAME = "DepartmentName";
            public const string COMPANY_NAME = "CompanyName";
            public const string STATUS = "Status";
            public const string SEARCH_STRING = "SearchString";
            public const string SUPPLIER_ID = "SupplierId";
            public const string SUPPLIER_ITEM_ID = "SupplierItemId";
            public const string WORKS_ORDER_ITEM_SELECTED_ID = "WorksOrderItemSelectedId";
            public const string PURCHASE_ORDER_ID = "PurchaseOrderId";
            public const string ONLY_FREE_TEXTED_ITEM = "OnlyFreeTexted";
            public const string DEPARTMENT_ID = "DepartmentId";
            public const string COMPANY_ID = "CompanyId";
            public const string REQUESTED_DELIVERY_DATE_FROM = "RequestedDeliveryDateFrom";
            public const string REQUESTED_DELIVERY_DATE_TO = "RequestedDeliveryDateTo";
            public const string PURCHASE_ORDER_ITEM_ID = "PurchaseOrderItemId";
        }
        #endregion

        /// <summary>
        /// Unlike the filtered constructor, this one assigns no LoadMethod, and it passes an empty
        /// array rather than null.
        /// </summary>
        public WorksOrderItemCollection()
            : base(new KeyValuePair<string, object>[] { })
        {
        }

        /// <summary>
        /// For example, (Filter.ByWorksOrder, 15) gives the pair WorksOrderId=15 and LoadMethod
        /// "ByWorksOrder".
        /// </summary>
        public WorksOrderItemCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.ByWorksOrder:
                    this.LoadMethod = "ByWorksOrder";
                    break;
                case Filter.ByWorksOrderItem:
                    this.LoadMethod = "ByWorksOrderItem";
                    break;
                case Filter.ByItem:
                    this.LoadMethod = "ByItem";
                    break;
                case Filter.ByIdCollection:
                    this.LoadMethod = "ByIdCollection";
                    break;
                case Filter.BySearchParameters:
                    this.LoadMethod = "BySearchParameters";
                    break;
                case Filter.AllValidBySearchParameters:
                    this.LoadMethod = "AllValidBySearchParameters";
                    break;
                case Filter.AllValidForPOBySearchParameters:
                    this.LoadMethod = "AllValidForPOBySearchParameters";
                    break;
                case Filter.ByPurchaseOrderItem:
                    this.LoadMethod = "ByPurchaseOrderItem";
                    break;
                // Only an integer cast to Filter outside the enum reaches this; it also converts
                // to an empty array and loads as All.
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// These protected constructors let a subclass hand pairs, and optionally a method name,
        /// straight to the base without any Filter conversion.
        /// </summary>
        protected WorksOrderItemCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }
        protected WorksOrderItemCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }


        #region STATIC PART
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // No arguments returns null ahead of every count check, so a one-argument filter
            // called with none does not throw.
            if (args.Count() == 0)
            {
                return null;
            }

            List<KeyValuePair<string, object>> eventMethodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // Arguments given with All are ignored, and an empty array results.
                case Filter.All:
                    break;
                // ByWorksOrder, ByWorksOrderItem and ByItem differ only in the key given to their
                // single argument: WorksOrderId, Id or ItemId.
                case Filter.ByWorksOrder:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.WORKS_ORDER_ID, args[0]));

                    break;
                case Filter.ByWorksOrderItem:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.WORKS_ORDER_ITEM_ID, args[0]));

                    break;
                case Filter.ByItem:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[0]));

                    break;
                case Filter.ByIdCollection:
                    // The single argument is sent as one value under IdCollection. A value typed
                    // object[] would be taken as args itself by the params rule, so it must be
                    // wrapped to arrive as one argument rather than fail this count check.
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ID_COLLECTION, args[0]));

                    break;
                case Filter.BySearchParameters:
                    // Positions are fixed: 0 user id, 1 order number, 2 requested-by id, 3
                    // department id, 4 company id, 5 item name, 6 item comment, 7 status, 8 and 9
                    // the delivery date range, 10 and 11 the requested date range.
                    if (args.Count() != 12)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    // Only the user id is passed as given; nulls in the other eleven positions
                    // become DBNull.Value, so all twelve keys are always sent.
                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_USER_ID, args[0]));

                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.WORKS_ORDER_NUMBER, args[1] ?? DBNull.Value)); // or null
                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTED_BY, args[2] ?? DBNull.Value)); // or null
                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[3] ?? DBNull.Value));
                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[4] ?? DBNull.Value));

                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_NAME, args[5] ?? DBNull.Value)); // or null
                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_COMMENT, args[6] ?? DBNull.Value)); // or null

                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[7] ?? DBNull.Value)); // or null

                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTED_DELIVERY_DATE_FROM, args[8] ?? DBNull.Value));
                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTED_DELIVERY_DATE_TO, args[9] ?? DBNull.Value));

                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTED_DATE_FROM, args[10] ?? DBNull.Value));
                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.REQUESTED_DATE_TO, args[11] ?? DBNull.Value));
                    break;

                // Positions are: 0 search string, 1 user id, 2 supplier id, 3 company id, 4
                // department id, 5 supplier item id, 6 purchase order id, 7 selected works order
                // item id, and 8 the free-text-only flag. Unlike BySearchParameters, no null is
                // converted to DBNull.Value, so nulls reach the base as null.
                case Filter.AllValidBySearchParameters:
                    if (args.Count() != 9)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_USER_ID, args[1]));
                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_ID, args[2]));

                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[3]));
                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[4]));
                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_ITEM_ID, args[5]));
                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ID, args[6]));

                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.WORKS_ORDER_ITEM_SELECTED_ID, args[7]));
                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_FREE_TEXTED_ITEM, args[8]));
                    break;
                // Positions 0 to 4 match the nine-argument search. Position 5 is then sent as
                // ItemId rather than SupplierItemId, there is no purchase order id, and position 6
                // is the selected works order item id. Nulls pass through unchanged here too.
                case Filter.AllValidForPOBySearchParameters:
                    if (args.Count() != 7)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_USER_ID, args[1]));
                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_ID, args[2]));

                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[3]));
                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[4]));
                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[5]));

                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.WORKS_ORDER_ITEM_SELECTED_ID, args[6]));
                    break;
                case Filter.ByPurchaseOrderItem:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ITEM_ID, args[0]));

                    break;
            }

            // The array keeps insertion order, which follows the argument positions, so the base
            // sees the pairs in the order listed above.
            return eventMethodParams.ToArray();
        }
        #endregion
    }
}
