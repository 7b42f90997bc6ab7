/*
 * Builds a persistent collection of Permission entities. All is the only filter, so both public
 * constructors end with LoadMethod set to "All", and no arguments ever become pairs.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class PermissionCollection : PersistentEntityCollection<Permission>
    {
        #region Constructors

        /// <summary>
        /// Passes an empty array; the filter constructor with no arguments passes null instead.
        /// </summary>
        public PermissionCollection() : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        /// <summary>
        /// Arguments are accepted but never mapped: with none the base gets null, and with any
        /// number it gets an empty array. The default branch covers integers cast to Filter.
        /// </summary>
        public PermissionCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        protected PermissionCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        protected PermissionCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        #endregion

        #region Auxliar Methods

        /// <summary>
        /// All is the only case and adds nothing, so the result is null or an empty array.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0) return null;
            
            List<KeyValuePair<string, object>> items = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
            }

            return items.ToArray();
        }

        #endregion

        #region auxiliar

        /// <summary>
        /// This is the single filter value; the constructor switch maps it and any other value to
        /// "All".
        /// </summary>
        public enum Filter
        {
            All
        }

        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
        }

        #endregion
    }
}
