/*
 * Builds a persistent collection of UserPermissionCategory entities, either unfiltered or filtered
 * by a user permission id or by a user id. The filter constructor turns its single argument into a
 * named pair before the base constructor runs, then sets LoadMethod to the filter's name, or to
 * "All" for any other value.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class UserPermissionCategoryCollection : PersistentEntityCollection<UserPermissionCategory>
    {

        #region Constructors

        /// <summary>
        /// Supplies an empty array where the filter constructor with no arguments supplies null.
        /// </summary>
        public UserPermissionCategoryCollection() : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        /// <summary>
        /// Example: (Filter.ByUserPermission, 21) passes UserPermissionId=21 and then sets
        /// LoadMethod "ByUserPermission". A count other than one throws before LoadMethod is
        /// assigned.
        /// </summary>
        public UserPermissionCategoryCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.ByUserPermission:
                    LoadMethod = "ByUserPermission";
                    break;
                case Filter.ByUser:
                    LoadMethod = "ByUser";
                    break;
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        protected UserPermissionCategoryCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        protected UserPermissionCategoryCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        #endregion

        #region Auxliar Methods

        /// <summary>
        /// Returns null for zero arguments and an empty array for All or an undeclared filter.
        /// ByUserPermission and ByUser each accept exactly one argument.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0) return null;
            
            List<KeyValuePair<string, object>> items = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
                case Filter.ByUserPermission:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    // Keep this literal equal to SearchArgs.USER_PERMISSION_ID.
                    items.Add(new KeyValuePair<string, object>("UserPermissionId", args[0]));
                    break;
                case Filter.ByUser:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    // Keep this literal equal to SearchArgs.USER_ID.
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
            ByUserPermission,
            ByUser
        }

        /// <summary>
        /// Holds the key strings that ConvertIntoMethodParams writes as literals.
        /// </summary>
        internal struct SearchArgs
        {
            public const string USER_PERMISSION_ID = "UserPermissionId";
            public const string USER_ID = "UserId";
        }

        #endregion
    }
}
