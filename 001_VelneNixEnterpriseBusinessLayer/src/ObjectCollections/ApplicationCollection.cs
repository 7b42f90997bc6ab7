/*
 * Builds a UserApplication collection whose load is chosen by a Filter value. The public filtered
 * constructor first turns the filter and its loose arguments into named key-value pairs for the
 * PersistentEntityCollection base constructor, then records the matching LoadMethod constant. The
 * pair array is built while the base-constructor argument is evaluated, so a wrong argument count
 * throws before any LoadMethod is assigned. The parameterless constructor passes no pairs and
 * selects ALL.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer.Entities.Base;

using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Constants;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class ApplicationCollection : PersistentEntityCollection<UserApplication>
    {
        public ApplicationCollection() : base()
        {
            this.LoadMethod = Constants.LoadMethod.ALL;
        }

        /// <summary>
        /// Example: Filter.ByUser with the single value 7 yields one pair ("UserId", 7) for the
        /// base, and then LoadMethod becomes BY_USER. An integer cast outside the enum, such as
        /// (Filter)5, falls to the default case and loads ALL.
        /// </summary>
        public ApplicationCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = Constants.LoadMethod.ALL;
                    break;
                case Filter.AllActive:
                    this.LoadMethod = Constants.LoadMethod.ALL_ACTIVE;
                    break;
                case Filter.ByUser:
                    this.LoadMethod = Constants.LoadMethod.BY_USER;
                    break;
                default:
                    this.LoadMethod = Constants.LoadMethod.ALL;
                    break;
            }
        }

        #region Auxiliar-Protected Methods

        /// <summary>
        /// These hand pairs straight to the base without any Filter mapping, so no LoadMethod is
        /// assigned here.
        /// </summary>
        protected ApplicationCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {

        }

        protected ApplicationCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
        {

        }

        #endregion

        #region Auxiliar-Private Methods

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // An empty argument array returns null before any per-filter count check. With one or
            // more arguments the result is an array, which stays empty for All and AllValid.
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> aMethodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:

                    break;

                case Filter.AllActive:

                    break;

                case Filter.ByUser:

                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters for query!");
                    }

                    // The user id is forwarded as given, so a null stays null rather than becoming
                    // DBNull.Value.
                    aMethodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));

                    break;
            }

            return aMethodParams.ToArray();
        }

        #endregion

        #region Enumerators

        public enum Filter
        {
            All = 0,
            AllActive = 1,
            ByUser = 2
        }

        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
        }

        #endregion
    }
}
