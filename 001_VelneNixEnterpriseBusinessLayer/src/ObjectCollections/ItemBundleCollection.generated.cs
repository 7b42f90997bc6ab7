using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    /// A generic collection of ItemBundle objects.
    /// </summary>
    public class ItemBundleCollection : PersistentEntityCollection<ItemBundle>
    {
        #region Constructor(s)
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ItemBundleCollection() : base()
        {
            // Explicitly set so a collection built without a filter still loads through "All".
            this.LoadMethod = "All";
        }

        /// <summary>
        /// Define a filter for the resulting collection
        /// </summary>
        /// <param name="filter">The valid filter</param>
        public ItemBundleCollection(Filter filter, params object[] args) 
            :base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;

                case Filter.AllValid:
                    this.LoadMethod = "AllValid";
                    break;

                case Filter.AllValidBySearchParameters:
                    this.LoadMethod = "AllValidBySearchParameters";
                    break;

                case Filter.BySearchParameters:
                    this.LoadMethod = "BySearchParameters";
                    break;

                case Filter.ByIdCollection:
                    this.LoadMethod = "ByIdCollection";
                    break;

                case Filter.ForPermissions:
                    this.LoadMethod = "ForPermissions";
                    break;
                case Filter.AllValidByUserPermission:
                    this.LoadMethod = "AllValidByUserPermission";
                    break;
                // ByAutocompleteTerm has no case here and falls back to "All".
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// To be used with custom load method.
        /// </summary>
        /// <param name="methodParams">List of key/value pair, where the key is the name of the sql parameter and object is the value of the sql parameter.</param>
        protected ItemBundleCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        /// <summary>
        /// To be used with custom load method.
        /// </summary>
        /// <param name="methodName">By default the name of the store procedure to be executed is derived from the class name. Use this constructor to specify a custom method.</param>
        /// <param name="methodParams">List of key/value pair, where the key is the name of the sql parameter and object is the value of the sql parameter.</param>
        protected ItemBundleCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }
        #endregion

        /// <summary>
        /// Converts filter and args into method params
        /// </summary>
        /// <param name="filter">The valid filter</param>
        /// <param name="args">Arguments for the filter</param>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Zero arguments short-circuits to a null parameter list before any count check.
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> Params = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
                case Filter.AllValid:
                    break;
                case Filter.AllValidBySearchParameters:
                    // Unlike the same-named item-account filter, this one takes exactly one
                    // argument.
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                    Params.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    break;
                case Filter.ForPermissions:
                    if (args.Count() != 3) throw new Exception("Wrong number of parameters for query.");

                    // Expected types, in order: search string, only-valid flag, user id.
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0])); //string
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1])); //bool
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2])); //int
                    break;
                case Filter.BySearchParameters:
                    // Order is name, status, include-archived flag, item name, search string;
                    // nulls become DBNull.
                    if (args.Count() != 5) throw new Exception("Wrong number of parameters!");

                    Params.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[0] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[1] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[2] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_NAME, args[3] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[4] ?? DBNull.Value));
                    break;
                case Filter.ByIdCollection:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                    Params.Add(new KeyValuePair<string, object>(SearchArgs.ID_COLLECTION, args[0]));
                    break;
                case Filter.AllValidByUserPermission:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                    Params.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    break;
            }

            // ByAutocompleteTerm and filters without arguments yield an empty array, so their
            // arguments are not sent.
            return Params.ToArray();
        }

        #region Filter Enumeration
        public enum Filter
        {
            All,
            AllValid,
            AllValidBySearchParameters,
            ForPermissions,
            BySearchParameters,
            ByIdCollection,
            AllValidByUserPermission,
            /// <summary>
            /// This value has no load method or parameter case of its own and is treated as "All".
            /// </summary>
            ByAutocompleteTerm
        }
        #endregion
        #region Search Args Inner Class
        internal struct SearchArgs
        {
            public const string ID = "Id";
            public const string NAME = "Name";
            public const string SEARCH_STRING = "SearchString";
            public const string ONLY_VALID = "OnlyValid";
            public const string USER_ID = "UserId";
            public const string STATUS = "Status";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string ID_COLLECTION = "IdCollection";
            public const string ITEM_NAME = "ItemName";
        }
        #endregion
    }
}
