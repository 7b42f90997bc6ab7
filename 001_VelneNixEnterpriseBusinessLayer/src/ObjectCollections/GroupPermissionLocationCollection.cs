/*
 * Builds a typed collection of GroupPermissionLocation records, either all of them or those for
 * one group permission or one group. The filter constructor's base call runs
 * ConvertIntoMethodParams, which turns the single id into a pair keyed by a SearchArgs constant,
 * and then the constructor sets LoadMethod to match the filter. A call with no arguments sends
 * null pairs to the base.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class GroupPermissionLocationCollection : PersistentEntityCollection<GroupPermissionLocation>
    {
        public enum Filter
        {
            All,
            ByGroupPermission,
            ByGroup
        }

        internal struct SearchArgs
        {
            public const string GROUP_PERMISSION_ID = "GroupPermissionId";
            public const string GROUP_ID = "GroupId";
        }

        /// <summary>
        /// Sets LoadMethod to All explicitly and passes an empty pair array.
        /// </summary>
        public GroupPermissionLocationCollection() : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        /// <summary>
        /// The base call does the conversion and count check first, so a bad count throws before
        /// LoadMethod is set.
        /// </summary>
        public GroupPermissionLocationCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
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
                // Reached only by a Filter value cast from an integer outside the three declared
                // members.
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        protected GroupPermissionLocationCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        protected GroupPermissionLocationCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// ByGroupPermission and ByGroup each need exactly one id; for example, (ByGroup, 8) yields
        /// [GroupId=8], and (ByGroup, 8, 9) throws.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Zero arguments return null for any filter, so ByGroup with no id reaches the base as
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
                case Filter.ByGroupPermission:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.GROUP_PERMISSION_ID, args[0]));
                    break;
                case Filter.ByGroup:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.GROUP_ID, args[0]));
                    break;
            }

            return ret.ToArray();
        }
    }
}
