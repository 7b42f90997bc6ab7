/*
 * Loads typed collections of PurchaseOrderReceiving entities, either all of them or those of one
 * purchase order. The filter constructor turns its arguments into named parameters through
 * ConvertIntoMethodParams, which runs first and can throw on a wrong argument count. It passes
 * those parameters to the PersistentEntityCollection base and then picks the load method name. The
 * parameter-free constructor leaves LoadMethod untouched, and the protected constructors forward
 * prepared parameters to the base.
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
    /// Collection class for PurchaseOrderReceiving
    /// </summary>
    public class PurchaseOrderReceivingCollection : PersistentEntityCollection<PurchaseOrderReceiving>
    {
        #region Filters

        /// <summary>
        /// Filter definitions
        /// </summary>
        public enum Filter
        {
            All,
            ByPurchaseOrder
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
            /// Key for the purchase-order search. Its value "POId" is the same literal that
            /// ConvertIntoMethodParams writes, so the two must stay in step.
            /// </summary>
            public const string PurchaseOrderId = "POId";

            #endregion
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public PurchaseOrderReceivingCollection()
            : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PurchaseOrderReceivingCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // Only ByPurchaseOrder gets its own load method, and its name "ByPO" differs from the
            // filter name. All and any other value fall through to "All".
            switch (filter)
            {
                case Filter.ByPurchaseOrder:
                    this.LoadMethod = "ByPO";
                    break;
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected PurchaseOrderReceivingCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected PurchaseOrderReceivingCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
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
            // Returns null when no arguments are given, so ByPurchaseOrder without an id reaches
            // the base with null and without the count check.
            if (args.Count() == 0)
            {
                return null;
            }

            List<KeyValuePair<string, object>> inputValues = new List<System.Collections.Generic.KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
                case Filter.ByPurchaseOrder:
                    // Exactly one argument, the purchase order id, is accepted and stored under
                    // "POId". Two or more throw a plain Exception.
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    inputValues.Add(new KeyValuePair<string, object>("POId", args[0]));
                    break;
            }

            return inputValues.ToArray();
        }

        #endregion
    }
}
