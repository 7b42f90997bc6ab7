/*
 * Loads typed collections of PurchaseOrderItemDetails entities, with All as the only filter. Both
 * public constructors end with LoadMethod set to "All". The filter constructor computes its
 * parameters through ConvertIntoMethodParams before the PersistentEntityCollection base
 * constructor runs. The protected constructors forward prepared key/value parameters, and
 * optionally a method name, unchanged.
 */
namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    #region Using directives

    using System;
    using System.Linq;
    using System.Collections.Generic;

    using VelneNix.Shared.BusinessLayer.Entities.Base;

    using VelneNix.Enterprise.BusinessLayer.Objects;

    #endregion

    /// <summary>
    /// Collection class for PurchaseOrderItemDetails
    /// </summary>
    public class PurchaseOrderItemDetailsCollection : PersistentEntityCollection<PurchaseOrderItemDetails>
    {
        #region Filters

        /// <summary>
        /// Filter definitions
        /// </summary>
        public enum Filter
        {
            All
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public PurchaseOrderItemDetailsCollection()
            : base()
        {
            this.LoadMethod = "All";
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PurchaseOrderItemDetailsCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // Both the All branch and the default choose "All", so even an out-of-range value such
            // as (Filter)3 loads everything.
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected PurchaseOrderItemDetailsCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected PurchaseOrderItemDetailsCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        #endregion

        #region Convertion

        /// <summary>
        /// Convert args into KeyValue Pairs
        /// </summary>
        /// <param name="filter">Filter enum</param>
        /// <param name="args">Method Arguments</param>
        /// <returns>Key/Value pair</returns>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // An empty argument list returns null. Any arguments produce an empty array instead,
            // since no case adds pairs, so passing values changes null into empty but adds no
            // criteria.
            if (args.Count() == 0)
            {
                return null;
            }

            List<KeyValuePair<string, object>> inputValues = new List<System.Collections.Generic.KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
            }

            return inputValues.ToArray();
        }

        #endregion
    }
}
