/*
 * Builds and loads sets of ItemAccount entities through the PersistentEntityCollection base, with
 * a Filter value choosing both the LoadMethod name and the named parameters. The filtering
 * constructor passes its positional arguments through ConvertIntoMethodParams, which checks their
 * count for the filter and pairs each used value with a SearchArgs name. It hands that array to
 * the base constructor, and the constructor body then sets LoadMethod to the filter's name. The
 * parameterless constructor sets All, while the protected constructors leave LoadMethod untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    /// A generic collection of ItemAccount objects.
    /// </summary>
    public class ItemAccountCollection : PersistentEntityCollection<ItemAccount>
    {
        #region Constructor(s)
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ItemAccountCollection() : base()
        {
            // Sets All explicitly, so a parameterless collection uses the same load method name as
            // Filter.All.
            this.LoadMethod = "All";
        }

        /// <summary>
        /// Define a filter for the resulting collection
        /// </summary>
        /// <param name="filter">The valid filter</param>
        public ItemAccountCollection(Filter filter, params object[] args) 
            :base(ConvertIntoMethodParams(filter, args))
        {
            // ConvertIntoMethodParams ran in the base initializer before this switch, so a wrong
            // argument count throws before any LoadMethod is chosen.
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

                case Filter.ByParent:
                    this.LoadMethod = "ByParent";
                    break;

                case Filter.BySearchParameters:
                    this.LoadMethod = "BySearchParameters";
                    break;

                case  Filter.AllowedParentItemAccounts:
                    this.LoadMethod = "AllowedParentItemAccounts";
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
                case Filter.BySearchString:
                    this.LoadMethod = "BySearchString";
                    break;
                case Filter.ByOrderItemSearchString:
                    this.LoadMethod = "ByOrderItemSearchString";
                    break;
                // ByDefault has no case in ConvertIntoMethodParams, so any args given with it are
                // neither counted nor sent. It loads with an empty parameter array, or with null
                // when no args are passed.
                case Filter.ByDefault:
                    this.LoadMethod = "ByDefault";
                    break;
                // Only reached by an int cast to Filter that matches no member.
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// To be used with custom load method.
        /// </summary>
        /// <param name="methodParams">List of key/value pair, where the key is the name of the sql parameter and object is the value of the sql parameter.</param>
        protected ItemAccountCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        /// <summary>
        /// To be used with custom load method.
        /// </summary>
        /// <param name="methodName">By default the name of the store procedure to be executed is derived from the class name. Use this constructor to specify a custom method.</param>
        /// <param name="methodParams">List of key/value pair, where the key is the name of the sql parameter and object is the value of the sql parameter.</param>
        protected ItemAccountCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }
        #endregion

        /// <summary>
        /// Converts filter and args into method params
        /// </summary>
        /// <param name="filter">The valid filter</param>
        /// <param name="args">Arguments for the filter</param>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Returning null for no arguments also bypasses every count check below. For example,
            // ByParent with no args builds without throwing, and the base receives null
            // parameters.
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> Params = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
                case Filter.AllValid:
                    break;
                case Filter.AllValidBySearchParameters:
                    // Three arguments are required, but only args[0] is sent, as SearchString.
                    // args[1] and args[2] are accepted and dropped.
                    if (args.Count() != 3) throw new Exception("Wrong number of parameters!");

                    Params.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    break;
                case Filter.ByParent:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                    // Only this case and BySearchParameters replace null with DBNull.Value. The
                    // other cases pass a null value through unchanged.
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.MasterItemAccountId, args[0] ?? DBNull.Value));
                    break;
                case Filter.ForPermissions:
                    if (args.Count() != 3) throw new Exception("Wrong number of parameters for query.");

                    // The trailing type notes give the expected value types. The values are
                    // neither converted nor checked against them.
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0])); //string
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1])); //bool
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2])); //int
                    break;
                case Filter.BySearchParameters:
                    // The six positional values map in order to Name, Description, Status,
                    // MasterItemAccountId, IncludeArchived and SearchString. Example: ("Cash",
                    // null, null, null, false, null) yields six pairs, four of them DBNull.Value,
                    // with IncludeArchived set to false.
                    if (args.Count() != 6) throw new Exception("Wrong number of parameters!");

                    Params.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[0] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.DESCRIPTION, args[1] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[2] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.MasterItemAccountId, args[3] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[4] ?? DBNull.Value));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[5] ?? DBNull.Value));
                    break;
                case Filter.AllowedParentItemAccounts:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters for query.");

                    // The value is sent under the plain Id name.
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.ID, args[0]));
                    break;
                case Filter.ByIdCollection:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                    // args[0] is sent as a single value whatever its type. No splitting or
                    // conversion happens here.
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.ID_COLLECTION, args[0]));
                    break;
                case Filter.AllValidByUserPermission:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                    Params.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    break;
                case Filter.BySearchString:
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    // Example: new ItemAccountCollection(Filter.BySearchString, "abc", true)
                    // produces [("SearchString", "abc"), ("IncludeArchived", true)] and the
                    // LoadMethod "BySearchString".
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[1]));
                    break;
                case Filter.ByOrderItemSearchString:
                    if (args.Count() != 4)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    // The order is ItemId, PurchaseOrderId, SearchString, IncludeArchived.
                    // Swapping the first two arguments would send each id under the other's name.
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[0]));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ID, args[1]));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[2]));
                    Params.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[3]));
                    break;
            }

            // All, AllValid, ByDefault and any unmatched value reach here with an empty list.
            return Params.ToArray();
        }

        #region Filter Enumeration
        /// <summary>
        /// Members are matched by name in both switches, so their declared order only fixes their
        /// numeric values, from All = 0 to ByOrderItemSearchString = 11.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            AllValidBySearchParameters,
            ByParent,
            ForPermissions,
            BySearchParameters,
            AllowedParentItemAccounts,
            ByIdCollection,
            AllValidByUserPermission,
            BySearchString,
            ByDefault,
            ByOrderItemSearchString
        }
        #endregion
        #region Search Args Inner Class
        /// <summary>
        /// These are the parameter names used as pair keys, internal so only this assembly can
        /// refer to them. ByParent and BySearchParameters both send the parent account under
        /// MasterItemAccountId.
        /// </summary>
        internal struct SearchArgs
        {
            public const string ID = "Id";
            public const string CODE = "Code";
            public const string NAME = "Name";
            public const string DESCRIPTION = "Description";
            public const string MasterItemAccountId = "MasterItemAccountId";
            public const string SEARCH_STRING = "SearchString";
            public const string ONLY_VALID = "OnlyValid";
            public const string USER_ID = "UserId";
            public const string STATUS = "Status";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string ID_COLLECTION = "IdCollection";
            public const string PURCHASE_ORDER_ID = "PurchaseOrderId";
            public const string ITEM_ID = "ItemId";
        }
        #endregion
    }
}
