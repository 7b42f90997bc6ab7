/*
 * Builds a persistent collection of GroupPermissionCategory entities, either unfiltered or
 * filtered by a group permission id or by a group id. The filter constructor turns its one
 * positional argument into a named pair before the base constructor runs. It then sets LoadMethod
 * to the name of the filter, falling back to "All".
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class GroupPermissionCategoryCollection : PersistentEntityCollection<GroupPermissionCategory>
    {

        #region Constructors

        /// <summary>
        /// Uses an empty array, not null; the filter constructor passes null to the base when it
        /// gets no arguments.
        /// </summary>
        public GroupPermissionCategoryCollection() : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        /// <summary>
        /// Example: (Filter.ByGroup, 7) passes GroupId=7 to the base and then sets LoadMethod to
        /// "ByGroup". (Filter.ByGroup) with no argument passes null and still sets "ByGroup".
        /// </summary>
        public GroupPermissionCategoryCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.ByGroupPermission:
                    LoadMethod = "ByGroupPermission";
                    break;
                case Filter.ByGroup:
                    LoadMethod = "ByGroup";
                    break;
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        protected GroupPermissionCategoryCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        protected GroupPermissionCategoryCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        #endregion

        #region Auxliar Methods

        /// <summary>
        /// Returns null for no arguments and an empty array for All or an unmatched filter. It
        /// throws when ByGroupPermission or ByGroup gets anything other than exactly one argument.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0) return null;
            
            List<KeyValuePair<string, object>> items = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
                case Filter.ByGroupPermission:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    // This literal key equals SearchArgs.GROUP_PERMISSION_ID; if either spelling
                    // changes, change both.
                    items.Add(new KeyValuePair<string, object>("GroupPermissionId", args[0]));
                    break;
                case Filter.ByGroup:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    // Has the same string as SearchArgs.GROUP_ID, written here as a literal.
                    items.Add(new KeyValuePair<string, object>("GroupId", args[0]));
                    break;
            }

            return items.ToArray();
        }

        #endregion

        #region auxiliar

        public enum Filter
        {
            All,
            ByGroupPermission,
            ByGroup
        }

        /// <summary>
        /// Holds the same key strings that ConvertIntoMethodParams writes as literals.
        /// </summary>
        internal struct SearchArgs
        {
            public const string GROUP_PERMISSION_ID = "GroupPermissionId";
            public const string GROUP_ID = "GroupId";
        }

        #endregion
    }
}
