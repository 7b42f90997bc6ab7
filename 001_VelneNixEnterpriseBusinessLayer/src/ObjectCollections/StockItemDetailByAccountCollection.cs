/*
 * Builds a persisted collection of StockItemDetailByAccount entities whose only query is All. The
 * filter constructor runs a static helper as its base constructor argument to turn arguments into
 * named pairs, then sets LoadMethod. All adds no pairs, so arguments have no effect on the load.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class StockItemDetailByAccountCollection : PersistentEntityCollection<StockItemDetailByAccount>
    {
        #region Search Enums

        public enum Filter
        {
            [DefaultValue]
            All,
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Passes an empty parameter array and does not set LoadMethod itself, unlike the filter
        /// constructor.
        /// </summary>
        public StockItemDetailByAccountCollection()
            : base(Array.Empty<KeyValuePair<string, object>>())
        {
        }

        public StockItemDetailByAccountCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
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

        /// <summary>
        /// Pass-through constructors letting derived types supply parameter pairs and an optional
        /// method name.
        /// </summary>
        protected StockItemDetailByAccountCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {

        }

        protected StockItemDetailByAccountCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {

        }
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // An empty argument list returns null. Any other list produces an empty array, since
            // All adds nothing.
            if (args.Count() == 0) return null;

            var parameters = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
            }

            return parameters.ToArray();
        }

        #endregion
    }
}
