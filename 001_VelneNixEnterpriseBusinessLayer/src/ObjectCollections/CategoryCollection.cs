/*
 * Builds a Category collection for one of eleven Filter values. The public filtered constructor
 * sends the filter and its positional arguments through ConvertIntoMethodParams, which checks the
 * count for that filter and maps each position to a key from SearchArgs. The resulting pair array
 * goes to the PersistentEntityCollection base before the constructor body sets the matching
 * LoadMethod constant. A count mismatch therefore throws a plain Exception before any LoadMethod
 * is assigned. The parameterless constructor passes no pairs and selects ALL.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Entities.Base;

using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Constants;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{ 
    public class CategoryCollection : PersistentEntityCollection<Category>
    {
        public CategoryCollection() : base()
        {
            this.LoadMethod = Constants.LoadMethod.ALL;
        }

        /// <summary>
        /// Each Filter member maps to exactly one LoadMethod. A value cast from an integer outside
        /// the enum falls to the default case and loads ALL, and ConvertIntoMethodParams gives it
        /// an empty pair array when arguments are supplied.
        /// </summary>
        public CategoryCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = Constants.LoadMethod.ALL;
                    break;
                case Filter.AllValid:
                    this.LoadMethod = Constants.LoadMethod.ALL_VALID;
                    break;
                case Filter.AllValidBySearchParameters:
                    this.LoadMethod = Constants.LoadMethod.ALL_VALID_BY_SEARCH_PARAMETERS;
                    break;
                case Filter.ByParent:
                    this.LoadMethod = Constants.LoadMethod.BY_PARENT;
                    break;
                case Filter.BySearchParameters:
                    this.LoadMethod = Constants.LoadMethod.BY_SEARCH_PARAMETERS;
                    break;
                case Filter.AllowedParentCategories:
                    this.LoadMethod = Constants.LoadMethod.ALLOWED_PARENT_CATEGORIES;
                    break;
                case Filter.ByIdCollection:
                    this.LoadMethod = Constants.LoadMethod.BY_ID_COLLECTION;
                    break;
                case Filter.ForPermissions:
                    this.LoadMethod = Constants.LoadMethod.FOR_PERMISSIONS;
                    break;
                case Filter.AllValidByUserPermission:
                    this.LoadMethod = Constants.LoadMethod.ALL_VALID_BY_USER_PERMISSION;
                    break;
                case Filter.ByAutocompleteTerm:
                    this.LoadMethod = Constants.LoadMethod.BY_AUTOCOMPLETE_TERM;
                    break;
                case Filter.ByCodeAutocompleteTerm:
                    this.LoadMethod = Constants.LoadMethod.BY_CODE_AUTOCOMPLETE_TERM;
                    break;
                default:
                    this.LoadMethod = Constants.LoadMethod.ALL;
                    break;
            }
        }

        #region Auxiliar-Protected Methods

        /// <summary>
        /// These pass ready-made pairs, and optionally a method name, straight to the base; no
        /// LoadMethod is chosen here.
        /// </summary>
        protected CategoryCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {

        }

        protected CategoryCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
        {

        }

        #endregion

        #region Auxiliar-Private Methods

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Returns null for an empty argument array, before any per-filter count check runs.
            // With arguments, the result is always an array, possibly empty.
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> aMethodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // All and AllValid add no pairs, so any arguments passed with them are accepted
                // and produce an empty array.
                case Filter.All:

                    break;

                case Filter.AllValid:

                    break;

                case Filter.AllValidBySearchParameters:

                    // Exactly three arguments are required; the first is passed on under
                    // SearchString as given, without DBNull substitution.
                    if (args.Count() != 3) throw new Exception("Wrong number of parameters!");

                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));

                    break;

                case Filter.ByParent:

                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                    // A null parent id is replaced by DBNull.Value, so the pair is still produced.
                    // For example, args {null} gives ("ParentCategoryId", DBNull.Value).
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.PARENT_ID, args[0] ?? DBNull.Value));

                    break;

                case Filter.ForPermissions:

                    // Positions are fixed: args[0] goes to SearchString, args[1] to OnlyValid and
                    // args[2] to UserId. None of them is null-converted.
                    if (args.Count() != 3) throw new Exception("Wrong number of parameters for query.");

                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[2]));

                    break;

                case Filter.BySearchParameters:

                    // Seven positional values are taken in this order: Code, Name, Description,
                    // Status, ParentCategoryId, IncludeArchived, SearchString. Every null becomes
                    // DBNull.Value, so a valid call always yields all seven keys.
                    if (args.Count() != 7) throw new Exception("Wrong number of parameters!");

                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[0] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[1] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.DESCRIPTION, args[2] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[3] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.PARENT_ID, args[4] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[5] ?? DBNull.Value));
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[6] ?? DBNull.Value));

                    break;

                case Filter.AllowedParentCategories:

                    if(args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }

                    // The category id is forwarded under the key Id, as given.
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ID, args[0]));
                    break;

                case Filter.ByIdCollection:

                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                    // The argument is forwarded as one object; no splitting or type check of the
                    // id collection happens here.
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.ID_COLLECTION, args[0]));

                    break;

                case Filter.AllValidByUserPermission:

                    // Needs exactly one argument, passed on as UserId without null conversion.
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");

                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));

                    break;

                // Both autocomplete filters build the same single Term pair. Only the LoadMethod
                // chosen in the constructor tells them apart.
                case Filter.ByAutocompleteTerm:
                case Filter.ByCodeAutocompleteTerm:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }

                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.TERM, args[0]));
                    break;
            }


            return aMethodParams.ToArray();
        }

        #endregion

        #region Enumerators

        /// <summary>
        /// Explicit numbers fix each member's integer value. The switches match by value, so their
        /// case order does not need to follow this order.
        /// </summary>
        public enum Filter
        {
            All = 0,
            AllValid = 1,
            AllValidBySearchParameters = 2,
            ByParent = 3,
            ForPermissions = 4,
            BySearchParameters = 5,
            AllowedParentCategories = 6,
            ByIdCollection = 7,
            AllValidByUserPermission = 8,
            ByAutocompleteTerm = 9,
            ByCodeAutocompleteTerm =10
        }

        /// <summary>
        /// Key names for the pairs sent to the base. PARENT_ID's key text is ParentCategoryId, so
        /// the constant name and the key differ.
        /// </summary>
        internal struct SearchArgs
        {
            public const string ID = "Id";
            public const string CODE = "Code";
            public const string NAME = "Name";
            public const string DESCRIPTION = "Description";
            public const string PARENT_ID = "ParentCategoryId";
            public const string SEARCH_STRING = "SearchString";
            public const string ONLY_VALID = "OnlyValid";
            public const string USER_ID = "UserId";
            public const string STATUS = "Status";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string ID_COLLECTION = "IdCollection";
            public const string TERM = "Term";
        }

        #endregion
    }
}
