/*
 * Builds a persisted collection of StockItemBatch entities with All as its only query. The filter
 * constructor passes its arguments through a static helper, evaluated as the base constructor
 * argument, and then sets LoadMethod to All. Because All maps no arguments to parameters, any
 * arguments given do not change what is loaded.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class StockItemBatchCollection : PersistentEntityCollection<StockItemBatch>
    {
        #region Search Enums

        public enum Filter
        {
            [DefaultValue]
            All,
        }

        #endregion

        #region Constructors

        public StockItemBatchCollection()
            : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        public StockItemBatchCollection(Filter filter, params object[] args)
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
        /// Pass-through constructors for derived types that supply parameter pairs and an optional
        /// method name.
        /// </summary>
        protected StockItemBatchCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {

        }

        protected StockItemBatchCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {

        }
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // No arguments gives null, while any arguments give an empty array. For example, (All,
            // "x") reaches the base with zero pairs.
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
