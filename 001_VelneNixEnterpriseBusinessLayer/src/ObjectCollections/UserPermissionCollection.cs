/*
 * Builds a persistent collection of UserPermission entities, either unfiltered or for one user.
 * The filter constructor wraps an optional user id in a UserId pair for the base constructor, then
 * sets LoadMethod to "All" or "ByUser".
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class UserPermissionCollection : PersistentEntityCollection<UserPermission>
    {

        #region Constructors

        /// <summary>
        /// Passes an empty array, unlike the filter constructor with no arguments, which passes
        /// null.
        /// </summary>
        public UserPermissionCollection() : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        /// <summary>
        /// The pairs exist before the base constructor runs, so a wrong count throws and LoadMethod
        /// is never set.
        /// </summary>
        public UserPermissionCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.ByUser:
                    LoadMethod = "ByUser";
                    break;
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        protected UserPermissionCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        protected UserPermissionCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        #endregion

        #region Auxliar Methods

        /// <summary>
        /// Zero arguments give null. All with arguments gives an empty array and ignores them.
        /// ByUser needs exactly one, so (ByUser, 5, 6) throws.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0) return null;
            
            List<KeyValuePair<string, object>> items = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
                case Filter.ByUser:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    // This string is the same as SearchArgs.USER_ID.
                    items.Add(new KeyValuePair<string, object>("UserId", args[0]));
                    break;
            }

            return items.ToArray();
        }

        #endregion

        #region auxiliar

        /// <summary>
        /// Each value has a LoadMethod string spelled the same in the constructor switch.
        /// </summary>
        public enum Filter
        {
            All,
            ByUser
        }

        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
        }
        #endregion
    }
}
