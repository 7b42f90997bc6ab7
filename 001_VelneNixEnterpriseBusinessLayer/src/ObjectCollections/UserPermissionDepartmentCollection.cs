/*
 * Builds a persistent collection of UserPermissionDepartment entities: all of them, those for one
 * user permission, or those for one user. Each filtered form takes one id, which
 * ConvertIntoMethodParams wraps as a named pair before the base constructor runs. The body then
 * records the filter's name in LoadMethod, and any other value becomes "All".
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class UserPermissionDepartmentCollection : PersistentEntityCollection<UserPermissionDepartment>
    {

        #region Constructors

        /// <summary>
        /// Passes an empty array to the base; the filter constructor with no arguments passes null.
        /// </summary>
        public UserPermissionDepartmentCollection() : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        /// <summary>
        /// Example: (Filter.ByUser, 8) builds UserId=8, passes it to the base, then sets LoadMethod
        /// "ByUser". (Filter.ByUser) with nothing passes null and still sets "ByUser".
        /// </summary>
        public UserPermissionDepartmentCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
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

        protected UserPermissionDepartmentCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        protected UserPermissionDepartmentCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        #endregion

        #region Auxliar Methods

        /// <summary>
        /// Returns null with no arguments and an empty array for All or an undeclared filter value.
        /// Each id filter throws unless it gets exactly one argument.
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
                    // This string must stay identical to SearchArgs.USER_PERMISSION_ID.
                    items.Add(new KeyValuePair<string, object>("UserPermissionId", args[0]));
                    break;
                case Filter.ByUser:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    // This string must stay identical to SearchArgs.USER_ID.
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
        /// Key strings matching the literals in ConvertIntoMethodParams.
        /// </summary>
        internal struct SearchArgs
        {
            public const string USER_PERMISSION_ID = "UserPermissionId";
            public const string USER_ID = "UserId";
        }
        
        #endregion
    }
}
