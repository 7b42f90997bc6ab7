/*
 * Loads typed collections of PurchaseOrderReceivingDetails entities, either all of them or those
 * belonging to one purchase order receiving. The filter constructor calls ConvertIntoMethodParams
 * before the PersistentEntityCollection base constructor runs, so any argument-count error comes
 * first. It then sets LoadMethod to the name matching the filter. The parameter-free constructor
 * does not set LoadMethod, and the protected constructors hand ready key/value parameters, and
 * optionally a method name, to the base.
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
    /// Collection class for PurchaseOrderReceivingDetails
    /// </summary>
    public class PurchaseOrderReceivingDetailsCollection : PersistentEntityCollection<PurchaseOrderReceivingDetails>
    {
        #region Filters

        /// <summary>
        /// Filter definitions
        /// </summary>
        public enum Filter
        {
            All,
            ByPurchaseOrderReceiving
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
            /// Key name for the receiving search. It matches the literal key that
            /// ConvertIntoMethodParams adds for ByPurchaseOrderReceiving, so changing one requires
            /// changing the other.
            /// </summary>
            public const string PurchaseOrderReceivingId = "PurchaseOrderReceivingId";

            #endregion
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public PurchaseOrderReceivingDetailsCollection()
            : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PurchaseOrderReceivingDetailsCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // Each filter maps to a load method of the same name. The default sends values outside
            // the enum, such as (Filter)7, to "All".
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.ByPurchaseOrderReceiving:
                    this.LoadMethod = "ByPurchaseOrderReceiving";
                    break;
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected PurchaseOrderReceivingDetailsCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected PurchaseOrderReceivingDetailsCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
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
            // No arguments means null whatever the filter, so a ByPurchaseOrderReceiving load
            // built without an id reaches the base with null parameters.
            if (args.Count() == 0)
            {
                return null;
            }

            List<KeyValuePair<string, object>> inputValues = new List<System.Collections.Generic.KeyValuePair<string, object>>();

            switch (filter)
            {
                // All accepts arguments but ignores them, returning an empty array.
                case Filter.All:
                    break;
                case Filter.ByPurchaseOrderReceiving:
                    // The receiving filter needs exactly one argument, the receiving id, stored
                    // under "PurchaseOrderReceivingId". For example, passing the id 12 gives a
                    // single pair whose key is "PurchaseOrderReceivingId" and whose value is 12.
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    inputValues.Add(new KeyValuePair<string, object>("PurchaseOrderReceivingId", args[0]));
                    break;
            }

            return inputValues.ToArray();
        }

        #endregion
    }
}
