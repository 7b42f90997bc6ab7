/*
 * Builds the parameter pairs and load-method name for a collection of Account entities from a
 * Filter value and loose arguments. The filter constructor runs ConvertIntoMethodParams inside its
 * base-constructor call. That method checks the argument count and pairs each value with a
 * SearchArgs key. Only afterwards does the body choose the LoadMethod string, which is spelled
 * like the filter name, with "All" for any unlisted value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class AccountCollection : PersistentEntityCollection<Account>
    {
        #region Constants

        /// <summary>
        /// Key names that ConvertIntoMethodParams pairs with argument values before the array goes
        /// to the base constructor.
        /// </summary>
        internal struct SearchArgs
        {
            public const string CREATED_BY_ID = "CreatedById";
            public const string DELIVERY_LOCATION_ID = "DeliveryLocationId";
            public const string ACCOUNT_ID = "AccountId";
            public const string PURCHASASE_REQUEST_ORDER_ID = "PurchaseRequestOrderId";
            public const string USER_ID = "UserId";
            public const string NOW = "Now";
            public const string OFFSET = "Offset";
        }

        #endregion Constants

        public enum Filter
        {
            All,
            AllValid,
            BreachedByPurchaseOrder
        }

        public AccountCollection()
            : base()
        {
            base.LoadMethod = "All";
        }

        /// <summary>
        /// The conversion sits in the base-constructor call, so it runs before this body; a wrong
        /// argument count therefore throws before LoadMethod is set.
        /// </summary>
        public AccountCollection(AccountCollection.Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    base.LoadMethod = "All";
                    break;
                case Filter.AllValid:
                    base.LoadMethod = "AllValid";
                    break;
                case Filter.BreachedByPurchaseOrder:
                    base.LoadMethod = "BreachedByPurchaseOrder";
                    break;
                default:
                    base.LoadMethod = "All";
                    break;
            }
        }

        protected AccountCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        protected AccountCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(AccountCollection.Filter filter, params object[] args)
        {
            // With no arguments the method returns null before any count check, so even
            // BreachedByPurchaseOrder called with zero arguments gets null rather than an
            // exception.
            if (args.Count() == 0) return null;
            List<KeyValuePair<string, object>> vars = new List<KeyValuePair<string, object>>();
            switch (filter)
            {
                case Filter.All:
                case Filter.AllValid:
                    break;
                case Filter.BreachedByPurchaseOrder:
                    // Expects the purchase request order id first and the user id second.
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    DateTime utcNow = DateTime.UtcNow;
                    DateTime siteDateTime = (TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone));

                    vars.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASASE_REQUEST_ORDER_ID, args[0]));
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[1]));
                    // Now takes its own DateTime.UtcNow reading, separate from the utcNow local
                    // used for the offset.
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.NOW, DateTime.UtcNow));
                    // Offset is only the whole-hours component of the TimeSpan between site time
                    // and UTC: a zone at UTC+05:30 gives 5, one at UTC-08:00 gives -8.
                    vars.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (siteDateTime - utcNow).Hours));
                    break;
            }
            // For All and AllValid any supplied arguments are dropped and an empty array is
            // returned.
            return vars.ToArray();
        }
    }
}
