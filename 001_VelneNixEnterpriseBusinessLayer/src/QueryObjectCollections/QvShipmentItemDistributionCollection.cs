/*
 * Turns four ids into named parameters for a shipment item distribution query and passes them to
 * the PersistentEntityCollection base, with LoadMethod always "BookedByItemLocationAndAccount".
 * The filter constructor builds the parameters in its base initializer, then assigns the load
 * method. The parameterless constructor sets the same load method without any parameters.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    using Qo = QueryObjects;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VelneNix.Shared.BusinessLayer.Entities.Base;

    public class QvShipmentItemDistributionCollection : PersistentEntityCollection<Qo.QvShipmentItemDistribution>
    {
        public QvShipmentItemDistributionCollection()
               : base()
        {
            LoadMethod = "BookedByItemLocationAndAccount";
        }

        /// <summary>
        /// The default branch repeats the only case, so an undefined Filter cast still gets
        /// "BookedByItemLocationAndAccount".
        /// </summary>
        public QvShipmentItemDistributionCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.BookedByItemLocationAndAccount:
                    LoadMethod = "BookedByItemLocationAndAccount";
                    break;
                default:
                    LoadMethod = "BookedByItemLocationAndAccount";
                    break;
            }
        }

        protected QvShipmentItemDistributionCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        { }

        protected QvShipmentItemDistributionCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        { }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // With no args the method returns null rather than an empty array, and the count check
            // below is never reached. The base therefore receives a null parameter array instead
            // of an exception being thrown.
            if (args.Count() == 0)
                return null;

            var list = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.BookedByItemLocationAndAccount:

                    // Non-empty args must number exactly four, in the order user, item, location,
                    // item account.
                    if (args.Count() != 4)
                        throw new Exception("Wrong number of parameters!");

                    // The ids are passed exactly as given. A null is not replaced by DBNull.Value,
                    // unlike in the shipment and stock collections.
                    list.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    list.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[1]));
                    list.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, args[2]));
                    list.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ACCOUNT_ID, args[3]));

                    break;
            }

            return list.ToArray();
        }

        public enum Filter
        {
            BookedByItemLocationAndAccount = 0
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
