/*
 * Builds collections of InvoiceItem entities on top of PersistentEntityCollection, choosing what
 * to load through a Filter value plus positional arguments. The public filter constructor runs
 * ConvertIntoMethodParams to turn the arguments into named key/value pairs before the base
 * constructor is called. It then sets LoadMethod to the name that matches the filter. Each filter
 * other than All takes exactly one id, keyed by one of the SearchArgs constants.
 */
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class InvoiceItemCollection : PersistentEntityCollection<InvoiceItem>
    {
        public InvoiceItemCollection()
            : base()
        {
        }

        /// <summary>
        /// The base receives the pairs before this body runs, so LoadMethod is assigned only after
        /// the parameters exist. A filter value outside the enum, such as a cast integer, reaches
        /// the default branch and loads as All.
        /// </summary>
        public InvoiceItemCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.ByInvoice:
                    this.LoadMethod = "ByInvoice";
                    break;
                case Filter.ByPurchaseOrder:
                    this.LoadMethod = "ByPurchaseOrder";
                    break;
                case Filter.ByPurchaseOrderItem:
                    this.LoadMethod = "ByPurchaseOrderItem";
                    break;
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        protected InvoiceItemCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        protected InvoiceItemCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // No arguments yields null rather than an empty array. This returns before the filter
            // is examined, so ByInvoice with no arguments passes this step without its count
            // check.
            if (args.Count() == 0) return null;
            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // All drops any arguments it is given and returns an empty array; for example All
                // with one id still produces zero pairs.
                case Filter.All:
                    break;
                case Filter.ByInvoice:
                    // Exactly one id is required; ByInvoice with two ids throws, and with (42) it
                    // yields the single pair InvoiceId=42.
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_ID, args[0]));
                    break;
                case Filter.ByPurchaseOrder:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ID, args[0]));
                    break;
                case Filter.ByPurchaseOrderItem:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ITEM_ID, args[0]));
                    break;
            }
            return methodParams.ToArray();
        }

        #region Enum(s)

        public enum Filter
        {
            All,
            ByInvoice,
            ByPurchaseOrder,
            ByPurchaseOrderItem,
        }

        /// <summary>
        /// Key names attached to each argument; changing a string here changes the key every pair
        /// built above carries into the base collection.
        /// </summary>
        internal struct SearchArgs
        {
            public const string INVOICE_ID = "InvoiceId";
            public const string PURCHASE_ORDER_ID = "PurchaseOrderId";
            public const string PURCHASE_ORDER_ITEM_ID = "PurchaseOrderItemId";
        }
        #endregion
    }
}
