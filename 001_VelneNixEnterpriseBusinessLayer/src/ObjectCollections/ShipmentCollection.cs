/*
 * Builds a persisted collection of Shipment entities, loaded through one of four named queries
 * chosen by Filter. Each filter constructor first runs the static ConvertIntoMethodParams as its
 * base constructor argument. That helper turns positional arguments into name/value pairs keyed by
 * the SearchArgs strings. The constructor body then sets LoadMethod to the query name for the
 * filter. A wrong argument count throws inside the helper, so construction stops before LoadMethod
 * is ever set.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class ShipmentCollection : PersistentEntityCollection<Shipment>
    {
        #region Search Enums

        public enum Filter
        {
            [DefaultValue]
            All,
            ByShipmentNumber,
            ByStockRequisition,
            ByOrderSearchParameters
        }

        /// <summary>
        /// Key strings used for the name/value pairs built in ConvertIntoMethodParams. Changing one
        /// changes the parameter name that reaches the base collection.
        /// </summary>
        internal struct SearchArgs
        {
            public const string SHIPMENT_NUMBER = "ShipmentNumber";
            public const string STOCK_REQUISITION_ID = "StockRequisitionId";
            public const string USER_ID = "UserId";
            public const string REVISION = "Revision";
            public const string SHIPMENT_DATE_FROM = "ShipmentDateFrom";
            public const string SHIPMENT_DATE_TO = "ShipmentDateTo";
            public const string USER_CREATED_BY = "UserCreatedBy";
            public const string SHIPMENT_STATUS = "ShipmentStatus";
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Loads every shipment, with no parameters.
        /// </summary>
        public ShipmentCollection()
            : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        public ShipmentCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;

                case Filter.ByShipmentNumber:
                    LoadMethod = "ByShipmentNumber";
                    break;

                case Filter.ByStockRequisition:
                    LoadMethod = "ByStockRequisition";
                    break;
                case Filter.ByOrderSearchParameters:
                    LoadMethod = "ByOrderSearchParameters";
                    break;
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Pass-through constructors let derived types supply ready-made parameter pairs,
        /// optionally with a method name, without going through the Filter mapping.
        /// </summary>
        protected ShipmentCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {

        }

        protected ShipmentCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {

        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Zero arguments returns null before any count check. So even a filter that needs
            // arguments, such as ByShipmentNumber, reaches the base with null parameters and still
            // gets its LoadMethod.
            if (args.Count() == 0) return null;

            var parameters = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;

                case Filter.ByShipmentNumber:
                    // Exactly one argument, the shipment number; two or more throw.
                    if ((args.Count()) != 1) throw new Exception("Wrong number of parameters for query.");
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_NUMBER, args[0]));
                    break;

                case Filter.ByStockRequisition:
                    if ((args.Count()) != 1) throw new Exception("Wrong number of parameters for query.");
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_REQUISITION_ID, args[0]));
                    // The user id comes from the current user at construction time, not from args,
                    // so one argument produces two pairs.
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    break;
                case Filter.ByOrderSearchParameters:
                    // Positional order is fixed: requisition id, user id, revision, shipment
                    // number, date from, date to, created-by user, status. Eight arguments give
                    // eight pairs in that order, and seven or nine throw.
                    if ((args.Count()) != 8) throw new Exception("Wrong number of parameters for query.");
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_REQUISITION_ID, args[0]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[1]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.REVISION, args[2]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_NUMBER, args[3]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_DATE_FROM, args[4]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_DATE_TO, args[5]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.USER_CREATED_BY, args[6]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SHIPMENT_STATUS, args[7]));

                    break;
            }

            // For All with arguments, nothing is added, so the result is an empty array and the
            // arguments are dropped.
            return parameters.ToArray();
        }

        #endregion
    }
}
