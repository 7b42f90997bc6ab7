/*
 * Builds a typed collection of UserPermissionCompany records, either all of them or those for one
 * user permission or one user. In its base call, the filter constructor passes the single id
 * through ConvertIntoMethodParams to get a key/value pair for PersistentEntityCollection. It then
 * sets LoadMethod from the filter, with All as the fallback.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class UserPermissionCompanyCollection : PersistentEntityCollection<UserPermissionCompany>
    {
        public enum Filter
        {
            All,
            ByUserPermission,
            ByUser
        }

        internal struct SearchArgs
        {
            public const string USER_PERMISSION_ID = "UserPermissionId";
            public const string USER_ID = "UserId";
        }

        /// <summary>
        /// Sets LoadMethod to All explicitly and passes an empty pair array.
        /// </summary>
        public UserPermissionCompanyCollection() : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        /// <summary>
        /// The base call converts and count-checks the arguments before this body runs, so a bad
        /// count throws before LoadMethod is assigned.
        /// </summary>
        public UserPermissionCompanyCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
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
                // Reached only by a Filter value cast from an integer outside the three declared
                // members.
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        protected UserPermissionCompanyCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        protected UserPermissionCompanyCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// ByUserPermission and ByUser each need exactly one id; for example, (ByUser, 11) yields
        /// [UserId=11], and two ids throw.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Zero arguments return null for any filter, so ByUser with no id reaches the base as
            // null instead of throwing.
            if (args.Count() == 0)
            {
                return null;
            }

            var ret = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // Arguments given with All are ignored, leaving an empty array.
                case Filter.All:
                    break;
                case Filter.ByUserPermission:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.USER_PERMISSION_ID, args[0]));
                    break;
                case Filter.ByUser:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    break;
            }

            return ret.ToArray();
        }
    }
}
