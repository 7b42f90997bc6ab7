/*
 * Builds a collection of AddressCountryCode entities whose load is selected by a Filter value. The
 * public filtered constructor turns the caller's positional arguments into named key/value pairs
 * for the base collection, then records the matching load method name in LoadMethod. Keys come
 * from SearchArgs, so those names and the positional order must stay in step.
 */
namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections {
    using System.Collections.Generic;
    using System.Linq;
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using VelneNix.Enterprise.BusinessLayer.Objects;
    public class AddressCountryCodeCollection : PersistentEntityCollection<AddressCountryCode> {
        #region Enums
        public enum Filter {
            All,
            AllValidBySearchParameters
        }
        #endregion

        #region Constructors
        public AddressCountryCodeCollection() : base() {
            this.LoadMethod = "All";
        }

        /// <summary>
        /// The argument conversion runs inside the base initializer, before the switch sets
        /// LoadMethod; a Filter value outside the enum falls back to "All".
        /// </summary>
        public AddressCountryCodeCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args)) {
            switch (filter) {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.AllValidBySearchParameters:
                    this.LoadMethod = "AllValidBySearchParameters";
                    break;
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        protected AddressCountryCodeCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }
        protected AddressCountryCodeCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }
        #endregion

        #region Methods
        /// <summary>
        /// Static because it is called from a constructor initializer. With no arguments it returns
        /// null for any filter, even AllValidBySearchParameters; with arguments, All yields an
        /// empty array.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args) {
            if (args.Count() == 0) return null;

            var addressCountryCodeSearchParameters = new List<KeyValuePair<string, object>>();

            switch (filter) {
                case Filter.All: 
                    break;
                
                case Filter.AllValidBySearchParameters:
                    // Expects exactly two values in order: the search string, then the only-valid
                    // flag; e.g. ("DE", true) becomes SearchString="DE", OnlyValid=true.
                    if(args.Count() != 2) throw new System.Exception("Wrong number of parameters!");
                    addressCountryCodeSearchParameters.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    addressCountryCodeSearchParameters.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    break;
            }

            return addressCountryCodeSearchParameters.ToArray();
        }
        #endregion

        #region Subclasses
        internal struct SearchArgs {
            public const string SEARCH_STRING = "SearchString";
            public const string ONLY_VALID = "OnlyValid";
        }
        #endregion
    }
}
