/*
 * Builds currency lists chosen by a Filter value. The public constructor turns the filter and
 * loose positional arguments into named key/value pairs for the base collection, then records
 * which load method the base should run. ConvertIntoMethodParams maps the arguments and checks
 * their count, and SearchArgs supplies the key names. The helper must be static because it runs
 * inside the base-constructor call, before the constructor body assigns LoadMethod.
 */
namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    using VelneNix.Enterprise.BusinessLayer.Objects;
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class CurrencyCollection : PersistentEntityCollection<Currency>
    {
        public enum Filter
        {
            All,
            AllValid,
            ByUserCreated,
            ByCode,
            ByName,
            BySearchParameters
        }


        /// <summary>
        /// The parameterless form passes no pairs and sets the All load method explicitly.
        /// </summary>
        public CurrencyCollection()
            : base()
        {
            LoadMethod = "All";
        }
        /// <summary>
        /// Arguments are positional and must fit the chosen filter: ByCode takes one value, and
        /// BySearchParameters takes five in the order search string, include-archived, name, code,
        /// status. A value outside the enum, such as a cast integer, falls to the default and loads
        /// All.
        /// </summary>
        public CurrencyCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.AllValid:
                    LoadMethod = "AllValid";
                    break;
                case Filter.ByUserCreated:
                    LoadMethod = "ByUserCreated";
                    break;
                case Filter.ByCode:
                    LoadMethod = "ByCode";
                    break;
                case Filter.ByName:
                    LoadMethod = "ByName";
                    break;
                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break;
                default:
                    LoadMethod = "All";
                    break;
            }
        }
        /// <summary>
        /// Derived collections can supply pairs that are already named, and optionally a load
        /// method name, which skips the Filter mapping and its count checks.
        /// </summary>
        protected CurrencyCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        { }
        protected CurrencyCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        { }


        #region Helpers

        /// <summary>
        /// Returns null, not an empty array, when no arguments are given, so the count checks below
        /// run only once at least one argument is passed; ByCode with zero arguments raises no
        /// error. All and AllValid with arguments return an empty array and drop the values.
        /// </summary>
        static KeyValuePair<string, object>[] ConvertIntoMethodParams(
            Filter filter,
            params object[] args)
        {
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> kvps = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                case Filter.AllValid:
                    break;
                case Filter.ByUserCreated:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.CREATED_BY_ID, args[0]));
                    break;
                case Filter.ByCode:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[0]));
                    break;
                case Filter.ByName:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[0]));
                    break;
                case Filter.BySearchParameters:
                    // For example, five values give five pairs keyed SearchString,
                    // IncludeArchived, Name, Code and Status, while four values throw.
                    if (args.Count() != 5) throw new Exception("Wrong number of parameters!");
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[1]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[2]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[3]));
                    kvps.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[4]));
                    break;
            }

            return kvps.ToArray();
        }


        #endregion

        /// <summary>
        /// Key names for the pairs; CREATED_BY_ID holds the same string as USER_CREATED_ID in the
        /// delivery location collection.
        /// </summary>
        internal struct SearchArgs
        {
            public const string CREATED_BY_ID = "CreatedByUserId";
            public const string CODE = "Code";
            public const string NAME = "Name";
            public const string SYMBOL = "Symbol";
            public const string STATUS = "Status";
            public const string THREE_LETTER_CODE = "ThreeLetterCode";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string SEARCH_STRING = "SearchString";
        }
    }
}
