/*
 * Builds collections of OrderAuditTrail entities through PersistentEntityCollection, unfiltered or
 * filtered by event, purchase order, user or secondary user. The filter constructor converts its
 * argument to one named pair via ConvertIntoMethodParams before the base constructor runs. It then
 * picks the LoadMethod name that matches the filter. The raw key/value constructors are public, so
 * any caller can skip Filter and pass pairs or a method name straight to the base.
 */
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class OrderAuditTrailCollection : PersistentEntityCollection<OrderAuditTrail>
    {
        #region Constructors

        public OrderAuditTrailCollection()
            : base()
        {
        }

        /// <summary>
        /// LoadMethod is assigned after the base constructor has already taken the pairs; an
        /// out-of-range filter value gets All.
        /// </summary>
        public OrderAuditTrailCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.ByEvent:
                    LoadMethod = "ByEvent";
                    break;
                case Filter.ByPurchaseOrder:
                    LoadMethod = "ByPurchaseOrder";
                    break;
                case Filter.ByUser:
                    LoadMethod = "ByUser";
                    break;
                case Filter.BySecondaryUser:
                    LoadMethod = "BySecondaryUser";
                    break;
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// This class sets no LoadMethod on this path; the pairs go straight to the base
        /// constructor.
        /// </summary>
        public OrderAuditTrailCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        /// <summary>
        /// Supplies the method name directly, so the filter-to-name switch above is skipped.
        /// </summary>
        public OrderAuditTrailCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        #endregion

        #region Methods

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Returns null for an empty argument list before the switch, so a keyed filter given
            // no id is not rejected at this point.
            if (args.Count() == 0) return null;
            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // All drops any arguments and yields an empty array.
                case Filter.All:
                    break;

                // Each keyed filter takes exactly one argument and throws otherwise. For example,
                // ByUser with (5) yields the single pair UserId=5.
                case Filter.ByEvent:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.EVENT_ID, args[0]));
                    break;
                case Filter.ByPurchaseOrder:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ID, args[0]));
                    break;
                case Filter.ByUser:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    break;
                case Filter.BySecondaryUser:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SECONDARY_USER_ID, args[0]));
                    break;
            }
            return methodParams.ToArray();
        }

        #endregion

        #region Enum(s)

        /// <summary>
        /// The switches list cases in a different order from this declaration, but they match by
        /// member. Only the declared position sets each number, so ByEvent is 4 and ByPurchaseOrder
        /// is 1.
        /// </summary>
        public enum Filter
        {
            All,
            ByPurchaseOrder,
            ByUser,
            BySecondaryUser,
            ByEvent,
        }

        /// <summary>
        /// Key names for the single pair each filter produces; PURCHASE_ORDER_ID keys the id given
        /// to ByPurchaseOrder.
        /// </summary>
        internal struct SearchArgs
        {
            public const string EVENT_ID = "EventId";
            public const string PURCHASE_ORDER_ID = "PurchaseOrderId";
            public const string USER_ID = "UserId";
            public const string SECONDARY_USER_ID = "SecondaryUserId";
        }

        #endregion
    }
}
