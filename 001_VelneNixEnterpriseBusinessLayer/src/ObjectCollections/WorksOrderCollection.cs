/*
 * Builds a collection of WorksOrder entities for listing, searching and approval views. The
 * filtered constructor first maps its positional arguments to named pairs in
 * ConvertIntoMethodParams, which the base PersistentEntityCollection receives, and then sets
 * LoadMethod to the string spelled like the chosen filter. Argument positions are fixed per
 * filter, so callers must pass values in the exact order the converter reads them. A count that
 * does not match the filter throws a plain Exception before LoadMethod is assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Exceptions;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class WorksOrderCollection : PersistentEntityCollection<WorksOrder>
    {
        #region Embedded Types
        /// <summary>
        /// The six My/Other approval filters each take only the current user's id,
        /// BySearchParameters takes twelve positional values, and All and AllValid take none.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            BySearchParameters,
            MyWaitingForApproval,
            OtherWaitingForApproval,
            MyApproved,
            OtherApproved,
            MyRejected,
            OtherRejected
        }
        /// <summary>
        /// These are the names given to each converted argument; for example, the current user id
        /// is sent as UserId and the order number as WONo.
        /// </summary>
        internal struct SearchArgs
        {
            public const string CURRENT_USER_ID = "UserId";
            public const string WORKS_ORDER_ID = "Id";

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
            public const string DEPARTMENT_ID = "DepartmentId";
            public const string COMPANY_ID = "CompanyId";
            public const string REQUESTED_DELIVERY_DATE_FROM = "RequestedDeliveryDateFrom";
            public const string REQUESTED_DELIVERY_DATE_TO = "RequestedDeliveryDateTo";
            public const string ATTRIBUTES = "Attributes";
        }
        #endregion

        public WorksOrderCollection()
            : base(new KeyValuePair<string, object>[] { })
        {
            this.LoadMethod = "All";
        }

        /// <summary>
        /// For example, (Filter.MyApproved, userId) yields the single pair UserId=userId and
        /// LoadMethod "MyApproved".
        /// </summary>
        public WorksOrderCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.AllValid:
                    this.LoadMethod = "AllValid";
                    break;
                case Filter.BySearchParameters:
                    this.LoadMethod = "BySearchParameters";
                    break;
                case Filter.MyWaitingForApproval:
                    this.LoadMethod = "MyWaitingForApproval";
                    break;
                case Filter.OtherWaitingForApproval:
                    this.LoadMethod = "OtherWaitingForApproval";
                    break;
                case Filter.MyApproved:
                    this.LoadMethod = "MyApproved";
                    break;
                case Filter.OtherApproved:
                    this.LoadMethod = "OtherApproved";
                    break;
                case Filter.MyRejected:
                    this.LoadMethod = "MyRejected";
                    break;
                case Filter.OtherRejected:
                    this.LoadMethod = "OtherRejected";
                    break;
                // Reachable only with an integer cast to Filter outside the enum. Such a value
                // also converts to an empty array, so it loads as All with no parameters.
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// These protected constructors let a subclass pass pairs straight to the base, and in the
        /// second form a method name as well, skipping the Filter conversion.
        /// </summary>
        protected WorksOrderCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }
        protected WorksOrderCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }


        #region STATIC PART
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // No arguments yields null before any count check, so even BySearchParameters or an
            // approval filter called with no arguments does not throw here.
            if (args.Count() == 0)
            {
                return null;
            }

            List<KeyValuePair<string, object>> eventMethodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // All and AllValid accept any arguments and discard them, returning an empty
                // array.
                case Filter.All:
                    break;
                case Filter.AllValid:
                    break;
                case Filter.BySearchParameters:
                    // Positions are fixed: 0 user id, 1 order number, 2 requested-by id, 3
                    // department id, 4 company id, 5 item name, 6 item comment, 7 status, 8 and 9
                    // the delivery date range, 10 and 11 the requested date range.
                    if (args.Count() != 12)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }


                    // The user id is passed as given, while each later null is replaced by
                    // DBNull.Value, so all twelve keys are always sent. A search with only an
                    // order number still sends the other ten criteria as DBNull.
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
                // The six approval views share one shape: exactly one argument, sent as UserId,
                // with only LoadMethod telling them apart.
                case Filter.MyWaitingForApproval:
                case Filter.OtherWaitingForApproval:
                case Filter.MyApproved:
                case Filter.OtherApproved:
                case Filter.MyRejected:
                case Filter.OtherRejected:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    eventMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_USER_ID, args[0]));
                    break;
            }

            // The pairs keep the order they were added in, which follows the argument positions
            // above.
            return eventMethodParams.ToArray();
        }
        #endregion
    }
}
