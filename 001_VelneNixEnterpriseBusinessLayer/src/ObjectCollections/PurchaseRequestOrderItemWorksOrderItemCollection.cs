/*
 * Loads typed collections of PurchaseRequestOrderItemWorksOrderItem entities, which pair a
 * purchase order item with a works order item. The collection is filtered by either side of the
 * pair or loaded whole. The filter constructor first turns one id argument into a named parameter
 * through ConvertIntoMethodParams, passes it to the PersistentEntityCollection base, and then sets
 * the load method name. Because the conversion runs before the base constructor, a wrong argument
 * count stops construction at once. The parameter-free and protected constructors do not set
 * LoadMethod.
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
    /// Collection class for PurchaseRequestOrderItemWorksOrderItem
    /// </summary>
    public class PurchaseRequestOrderItemWorksOrderItemCollection : PersistentEntityCollection<PurchaseRequestOrderItemWorksOrderItem>
    {
        #region Filters

        /// <summary>
        /// Filter definitions
        /// </summary>
        public enum Filter
        {
            All,
            ByPurchaseOrderItem,
            ByWorksOrderItem
        }

        #endregion

        #region Searchs

        /// <summary>
        /// The Search Arguments
        /// </summary>
        internal struct SearchArgs
        {
            #region Attributes

            /// <summary>
            /// Key names for the two lookups. Each equals the literal key that
            /// ConvertIntoMethodParams writes for the filter of the same side, so they must change
            /// together.
            /// </summary>
            public const string PURCHASE_ORDER_ITEM_ID = "PurchaseOrderItemId";
            public const string WORKS_ORDER_ITEM_ID = "WorksOrderItemId";

            #endregion
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public PurchaseRequestOrderItemWorksOrderItemCollection()
            : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PurchaseRequestOrderItemWorksOrderItemCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // Each filter selects the load method of the same name. The default catches values
            // outside the enum and falls back to "All".
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.ByPurchaseOrderItem:
                    this.LoadMethod = "ByPurchaseOrderItem";
                    break;
                case Filter.ByWorksOrderItem:
                    this.LoadMethod = "ByWorksOrderItem";
                    break;
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected PurchaseRequestOrderItemWorksOrderItemCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected PurchaseRequestOrderItemWorksOrderItemCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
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
            // Returns null for an empty argument list before any filter is checked, so a by-item
            // filter without an id skips the count validation.
            if (args.Count() == 0)
            {
                return null;
            }

            List<KeyValuePair<string, object>> inputValues = new List<System.Collections.Generic.KeyValuePair<string, object>>();

            switch (filter)
            {
                // All adds nothing, so extra arguments give an empty array.
                case Filter.All:
                    break;
                case Filter.ByPurchaseOrderItem:
                    // The purchase-order-item lookup takes one id, stored under
                    // "PurchaseOrderItemId". Two ids throw a plain Exception rather than filtering
                    // by both.
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    inputValues.Add(new KeyValuePair<string, object>("PurchaseOrderItemId", args[0]));
                    break;
                case Filter.ByWorksOrderItem:
                    // The works-order-item lookup likewise requires exactly one id, stored under
                    // "WorksOrderItemId", so only one side of the pair can be filtered per load.
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    inputValues.Add(new KeyValuePair<string, object>("WorksOrderItemId", args[0]));
                    break;
            }

            return inputValues.ToArray();
        }

        #endregion
    }
}
