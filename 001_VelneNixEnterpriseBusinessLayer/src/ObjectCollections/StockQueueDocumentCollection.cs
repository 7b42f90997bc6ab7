/*
 * Builds a persisted collection of StockQueueDocument entities with All as the only query. The
 * filter constructor converts arguments to named pairs in a static helper, run as the base
 * constructor argument, and then sets LoadMethod to All. Since All adds no pairs, arguments never
 * narrow the load.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class StockQueueDocumentCollection : PersistentEntityCollection<StockQueueDocument>
    {
        #region Search Enums

        public enum Filter
        {
            [DefaultValue]
            All,
        }

        #endregion

        #region Constructors

        public StockQueueDocumentCollection()
            : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        public StockQueueDocumentCollection(Filter filter, params object[] args)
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
        /// Pass-through constructors for derived types that give parameter pairs and an optional
        /// method name directly.
        /// </summary>
        protected StockQueueDocumentCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {

        }

        protected StockQueueDocumentCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {

        }
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // No arguments gives null and any arguments give an empty array. For example, (All, 1,
            // 2) reaches the base with zero pairs.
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
