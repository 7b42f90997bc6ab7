/*
 * Loads typed collections of PurchaseOrderDetails entities, with All as the only filter. Both the
 * parameter-free constructor and the filter constructor set LoadMethod to "All". The filter
 * constructor first sends its arguments through ConvertIntoMethodParams, which runs before the
 * base constructor, and gives the result to PersistentEntityCollection. The protected constructors
 * pass ready-made parameters, and optionally a method name, straight to the base.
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
    /// Collection class for PurchaseOrderDetails
    /// </summary>
    public class PurchaseOrderDetailsCollection : PersistentEntityCollection<PurchaseOrderDetails>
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
        public PurchaseOrderDetailsCollection()
            : base()
        {
            this.LoadMethod = "All";
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PurchaseOrderDetailsCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // Every branch chooses "All". The default also covers integers cast to Filter that
            // name no member.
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
        protected PurchaseOrderDetailsCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected PurchaseOrderDetailsCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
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
            // Zero arguments give null. Any other number gives an empty array, because the All
            // case adds no pairs, so supplied values never reach the base.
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
