/*
 * Builds a persisted collection of StockQueueDocumentTransactionLog entities whose only query is
 * All. The filter constructor runs a static helper as its base constructor argument to convert
 * arguments into named pairs, then sets the load method name. All adds no pairs, so any arguments
 * are dropped.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class StockQueueDocumentTransactionLogCollection : PersistentEntityCollection<StockQueueDocumentTransactionLog>
    {
        #region Search Enums

        public enum Filter
        {
            [DefaultValue]
            All,
        }

        #endregion

        #region Constructors

        public StockQueueDocumentTransactionLogCollection()
            : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        public StockQueueDocumentTransactionLogCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // There is no default branch, so a filter value outside the enum leaves LoadMethod
            // unset by this constructor.
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Pass-through constructors letting derived types supply parameter pairs and an optional
        /// method name.
        /// </summary>
        protected StockQueueDocumentTransactionLogCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {

        }

        protected StockQueueDocumentTransactionLogCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {

        }
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // An empty argument list returns null, and a non-empty one returns an empty array,
            // since All adds nothing.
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
