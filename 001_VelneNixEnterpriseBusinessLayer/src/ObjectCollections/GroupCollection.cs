/*
 * Builds a persistent collection of Group entities, with what it loads picked by a Filter value
 * and a list of positional arguments. The filter constructor first turns the arguments into named
 * key/value pairs through ConvertIntoMethodParams and hands them to the PersistentEntityCollection
 * base constructor. Only then does it set LoadMethod to the string that matches the filter. Each
 * filter fixes how many arguments it takes and in what order, and SearchArgs supplies the key
 * names.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class GroupCollection : PersistentEntityCollection<Group>
    {
        #region Constructors

        /// <summary>
        /// Passes an empty pair array rather than null, so this differs from the filter constructor
        /// called with no arguments, which passes null to the base.
        /// </summary>
        public GroupCollection() : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        /// <summary>
        /// ConvertIntoMethodParams runs while the base initializer is evaluated, so a wrong
        /// argument count throws before this body runs. LoadMethod is assigned only after the base
        /// constructor has finished. Example: (Filter.BySearchString, "abc", true) gives
        /// SearchString="abc" and OnlyValid=true, then LoadMethod "BySearchString".
        /// </summary>
        public GroupCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.AllValid:
                    LoadMethod = "AllValid";
                    break;
                case Filter.BySearchString:
                    LoadMethod = "BySearchString";
                    break;
                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break;
                case Filter.BySearchParametersExtended:
                    LoadMethod = "BySearchParametersExtended";
                    break;
                case Filter.ByLicense:
                    LoadMethod = "ByLicense";
                    break;
                // Reached only by an integer cast to Filter outside the declared values. If
                // arguments were given, such a value also gets an empty pair array from
                // ConvertIntoMethodParams.
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Lets derived classes supply prepared pairs directly, which skips the Filter mapping and
        /// the argument-count checks; this constructor does not set LoadMethod.
        /// </summary>
        protected GroupCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        /// <summary>
        /// Hands a method name to the base constructor along with the pairs; this class sets no
        /// LoadMethod here.
        /// </summary>
        protected GroupCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        #endregion

        #region Auxliar Methods

        /// <summary>
        /// Maps positional arguments onto named pairs in a fixed order for each filter. It returns
        /// null for zero arguments and an empty array for All, AllValid or an unmatched filter. A
        /// filter that needs arguments and gets the wrong count throws a plain Exception.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // This check comes before any count rule, so a filter that needs arguments, such as
            // ByLicense, called with none returns null instead of throwing. A null args array
            // makes Count() throw ArgumentNullException.
            if (args.Count() == 0) return null;
            
            List<KeyValuePair<string, object>> items = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // These filters take no arguments: any that are passed are ignored and an empty
                // array is returned.
                case Filter.All:
                    break;
                case Filter.AllValid:
                    break;
                case Filter.BySearchString:
                    // Takes the search string first and the only-valid flag second.
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    items.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    items.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    break;
                case Filter.BySearchParameters:
                    // Takes exactly six values in this order: name, description, organization unit
                    // id, status, include-archived flag and search string. Values are stored as
                    // given, with no type check.
                    if (args.Count() != 6)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    items.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[0]));
                    items.Add(new KeyValuePair<string, object>(SearchArgs.DESCRIPTION, args[1]));
                    items.Add(new KeyValuePair<string, object>(SearchArgs.ORGANIZATION_UNIT_ID, args[2]));
                    items.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[3]));
                    items.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[4]));
                    items.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[5]));
                    break;
                case Filter.BySearchParametersExtended:
                    // Uses the same six keys in the same order as BySearchParameters and adds the
                    // license type as the seventh argument; for example, six arguments throw here.
                    if (args.Count() != 7)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    items.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[0]));
                    items.Add(new KeyValuePair<string, object>(SearchArgs.DESCRIPTION, args[1]));
                    items.Add(new KeyValuePair<string, object>(SearchArgs.ORGANIZATION_UNIT_ID, args[2]));
                    items.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[3]));
                    items.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[4]));
                    items.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[5]));
                    items.Add(new KeyValuePair<string, object>(SearchArgs.LICENSE_TYPE, args[6]));
                    break;
                case Filter.ByLicense:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    // Takes a single argument, stored under LicenseType.
                    items.Add(new KeyValuePair<string, object>(SearchArgs.LICENSE_TYPE, args[0]));
                    break;
            }

            return items.ToArray();
        }

        #endregion

        #region auxiliar

        /// <summary>
        /// Each value selects a LoadMethod string spelled the same as the value, and an argument
        /// layout in ConvertIntoMethodParams.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            BySearchString,
            BySearchParameters,
            BySearchParametersExtended,
            ByLicense
        }

        /// <summary>
        /// Key names for the pairs built in ConvertIntoMethodParams; renaming a constant changes
        /// the key that is sent to the base collection.
        /// </summary>
        internal struct SearchArgs
        {
            public const string SEARCH_STRING = "SearchString";
            public const string ONLY_VALID = "OnlyValid";
            public const string NAME = "Name";
            public const string DESCRIPTION = "Description";
            public const string ORGANIZATION_UNIT_ID = "OrganizationUnitId";
            public const string STATUS = "Status";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string LICENSE_TYPE = "LicenseType";
        }

        #endregion
    }
}
