/*
 * Builds a persistent collection of GroupPermission entities, either unfiltered or limited to one
 * group. The filter constructor maps an optional group id to a GroupId pair for the base
 * constructor, then sets LoadMethod to "All" or "ByGroup".
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class GroupPermissionCollection : PersistentEntityCollection<GroupPermission>
    {

        #region Constructors

        /// <summary>
        /// Uses an empty array rather than the null that the filter constructor passes when it is
        /// called with no arguments.
        /// </summary>
        public GroupPermissionCollection() : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        /// <summary>
        /// Pairs are built before the base constructor runs, so an argument-count error throws
        /// before LoadMethod is ever assigned.
        /// </summary>
        public GroupPermissionCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.ByGroup:
                    LoadMethod = "ByGroup";
                    break;
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        protected GroupPermissionCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        protected GroupPermissionCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        #endregion

        #region Auxliar Methods

        /// <summary>
        /// Zero arguments give null. All with arguments gives an empty array and ignores them.
        /// ByGroup needs exactly one, so (ByGroup, 3, 4) throws.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0) return null;
            
            List<KeyValuePair<string, object>> items = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
                case Filter.ByGroup:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    // This key must match SearchArgs.GROUP_ID, which holds the same string.
                    items.Add(new KeyValuePair<string, object>("GroupId", args[0]));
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
            ByGroup
        }

        internal struct SearchArgs
        {
            public const string GROUP_ID = "GroupId";
        }
        #endregion
    }
}
