/*
 * Builds a persistent collection of UserLimitByDepartment entities: all of them, all valid ones,
 * or the valid ones for one user. The filter constructor turns an optional user id into a UserId
 * pair and passes it to the base. It then sets LoadMethod to the filter's name.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class UserLimitByDepartmentCollection : PersistentEntityCollection<UserLimitByDepartment>
    {
        #region Constructors

        /// <summary>
        /// Hands the base an empty array; the filter constructor without arguments hands it null.
        /// </summary>
        public UserLimitByDepartmentCollection() : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        /// <summary>
        /// The pairs are built and the count is checked before the base constructor runs;
        /// LoadMethod is assigned afterwards. Example: (Filter.ValidByUser, 9) gives UserId=9 and
        /// LoadMethod "ValidByUser".
        /// </summary>
        public UserLimitByDepartmentCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.AllValid:
                    LoadMethod = "AllValid";
                    break;
                case Filter.ValidByUser:
                    LoadMethod = "ValidByUser";
                    break;
            }
        }

        protected UserLimitByDepartmentCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        protected UserLimitByDepartmentCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        #endregion

        #region Auxliar Methods

        /// <summary>
        /// Returns null when no arguments are given, an empty array for All or AllValid, and one
        /// UserId pair for ValidByUser.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Any() here has the same effect as the Count() == 0 checks in the other collections:
            // if there are no arguments, the result is null.
            if (!args.Any()) return null;
            
            List<KeyValuePair<string, object>> items = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
                case Filter.AllValid:
                    break;
                case Filter.ValidByUser:
                    // Exactly one argument is needed, so (ValidByUser, 9, 10) throws.
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    items.Add(new KeyValuePair<string, object>("UserId", args[0]));
                    break;
            }

            return items.ToArray();
        }

        #endregion

        #region auxiliar

        public enum Filter
        {
            All,
            AllValid,
            ValidByUser,
            
        }

        internal struct SearchArgs
        {
            /// <summary>
            /// Its value is the same string as the literal key used for ValidByUser.
            /// </summary>
            public const string USERID = "UserId";
        }

        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }

        #endregion
    }
}
