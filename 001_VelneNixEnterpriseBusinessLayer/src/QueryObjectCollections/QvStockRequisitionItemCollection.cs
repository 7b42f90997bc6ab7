/*
 * Builds a collection of QvStockRequisitionItem query rows for a user, item, location and item
 * account. The public filter constructor converts four positional arguments into named pairs for
 * the base constructor, then names the load method after the filter. Both filters use the same
 * four keys in the same order, so only LoadMethod tells them apart. The parameterless constructor
 * supplies no parameters and selects RequestedFromByOrdersItemLocationAndAccount. The two
 * protected constructors pass a method name or parameters straight to the base.
 */
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;


namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvStockRequisitionItemCollection : PersistentEntityCollection<QvStockRequisitionItem>
    {
        /// <summary>
        /// Gives the same load method the filter constructor falls back to, but with no parameters
        /// supplied.
        /// </summary>
        public QvStockRequisitionItemCollection() : base()
        {
            LoadMethod = "RequestedFromByOrdersItemLocationAndAccount";
        }

        public QvStockRequisitionItemCollection(Filter filter, params object[] args) :
            base(ConvertIntoMethodParams(filter, args))
        {
            // Any value other than RequestedByByOrdersItemLocationAndAccount ends up loading
            // RequestedFromByOrdersItemLocationAndAccount.
            switch (filter)
            {
                case Filter.RequestedFromByOrdersItemLocationAndAccount:
                    LoadMethod = "RequestedFromByOrdersItemLocationAndAccount";
                    break;
                case Filter.RequestedByByOrdersItemLocationAndAccount:
                    LoadMethod = "RequestedByByOrdersItemLocationAndAccount";
                    break;

                default:
                    LoadMethod = "RequestedFromByOrdersItemLocationAndAccount";
                    break;
            }
        }

        /// <summary>
        /// These constructors skip ConvertIntoMethodParams, so no count check happens and this
        /// class assigns no LoadMethod.
        /// </summary>
        protected QvStockRequisitionItemCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
        }

        protected QvStockRequisitionItemCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
        {
        }

        /// <summary>
        /// Returns null for no arguments; otherwise exactly four are required, or it throws. For
        /// example, (7, 42, 3, 9) becomes UserId=7, ItemId=42, LocationId=3, ItemAccountId=9. A
        /// filter with no case gives an empty array.
        /// </summary>
        static private KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();
            switch (filter)
            {
                case Filter.RequestedFromByOrdersItemLocationAndAccount:
                    {
                        if (args.Count() != 4) throw new System.Exception("Wrong number of parameters!");
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[1]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, args[2]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ACCOUNT_ID, args[3]));
                        break;
                    }

                case Filter.RequestedByByOrdersItemLocationAndAccount:
                    {
                        if (args.Count() != 4) throw new System.Exception("Wrong number of parameters!");
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[1]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, args[2]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ACCOUNT_ID, args[3]));
                        break;
                    }
            }

            return methodParams.ToArray();
        }

        public enum Filter
        {
            RequestedFromByOrdersItemLocationAndAccount,
            RequestedByByOrdersItemLocationAndAccount
        }

        internal struct SearchArgs
        {
            public const string ITEM_ID = "ItemId";
            public const string LOCATION_ID = "LocationId";
            public const string USER_ID = "UserId";
            public const string ITEM_ACCOUNT_ID = "ItemAccountId";
        }
    }
}
