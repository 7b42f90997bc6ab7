/*
 * Builds filtered collections of purchase-order account links. The Filter value chooses
 * LoadMethod, and ConvertIntoMethodParams turns the single positional argument into an order or
 * account key before the base constructor runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class PurchaseRequestOrderAccountCollection : PersistentEntityCollection<PurchaseRequestOrderAccount>
    {
        #region Fields
        /// <summary>
        /// Key names for the two single-argument filters. They match the literals sent by
        /// ConvertIntoMethodParams, but that method does not read these constants.
        /// </summary>
        internal struct SearchArgs
        {
            public const string PURCHASE_ORDER_ID = "PurchaseOrderId";
            public const string ACCOUNT_ID = "AccountId";
        }

        public enum Filter
        {
            All,
            ByPurchaseOrder,
            ByAccount
        }
        #endregion

        #region Constructors
        public PurchaseRequestOrderAccountCollection()
            : base()
        {
        }

        /// <summary>
        /// Argument conversion runs inside the base call, so a wrong count throws before LoadMethod
        /// is assigned. A Filter cast from an undeclared integer falls back to "All".
        /// </summary>
        public PurchaseRequestOrderAccountCollection(PurchaseRequestOrderAccountCollection.Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case PurchaseRequestOrderAccountCollection.Filter.All:
                    LoadMethod = "All";
                    break;
                case PurchaseRequestOrderAccountCollection.Filter.ByPurchaseOrder:
                    LoadMethod = "ByPurchaseOrder";
                    break;
                case PurchaseRequestOrderAccountCollection.Filter.ByAccount:
                    LoadMethod = "ByAccount";
                    break;
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Lets derived types supply already-named parameters, skipping the Filter mapping and its
        /// count checks.
        /// </summary>
        protected PurchaseRequestOrderAccountCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        protected PurchaseRequestOrderAccountCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }
        #endregion

        #region Methods
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(PurchaseRequestOrderAccountCollection.Filter filter, params object[] args)
        {
            // No arguments gives null and skips the count checks. Filter.All with arguments gives
            // an empty array instead.
            if (args.Count() == 0) return null;

            List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case PurchaseRequestOrderAccountCollection.Filter.All:
                    break;
                case PurchaseRequestOrderAccountCollection.Filter.ByPurchaseOrder:
                    // Exactly one argument is required. For example, ByPurchaseOrder with (42)
                    // yields the single pair ("PurchaseOrderId", 42).
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    // No DBNull fallback is applied here or for ByAccount, so a null id is sent as
                    // a plain null.
                    methodParams.Add(new KeyValuePair<string, object>("PurchaseOrderId", args[0]));
                    break;
                case PurchaseRequestOrderAccountCollection.Filter.ByAccount:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>("AccountId", args[0]));
                    break;
            }

            return methodParams.ToArray();
        }
        #endregion
    }
}
