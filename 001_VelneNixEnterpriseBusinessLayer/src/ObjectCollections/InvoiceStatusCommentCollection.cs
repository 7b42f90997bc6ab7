/*
 * Builds collections of InvoiceStatusComment entities through PersistentEntityCollection, either
 * loading all records or loading those for one invoice. The filter constructor turns its arguments
 * into named pairs with ConvertIntoMethodParams before the base constructor runs, then sets
 * LoadMethod from the filter.
 */
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class InvoiceStatusCommentCollection : PersistentEntityCollection<InvoiceStatusComment>
    {
        public InvoiceStatusCommentCollection()
            : base()
        {
        }

        /// <summary>
        /// Any filter value other than ByInvoice, including a number outside the enum, ends with
        /// LoadMethod set to All.
        /// </summary>
        public InvoiceStatusCommentCollection(Filter filter, params object[] args)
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
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        protected InvoiceStatusCommentCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        protected InvoiceStatusCommentCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Empty arguments return null ahead of the filter switch, so the one-argument rule for
            // ByInvoice applies only when at least one argument is passed.
            if (args.Count() == 0) return null;
            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // All ignores its arguments and yields an empty array, so passing an id with All
                // does not narrow the result.
                case Filter.All:
                    break;
                case Filter.ByInvoice:
                    // ByInvoice with two ids throws; with (42) it yields the single pair
                    // InvoiceId=42.
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_ID, args[0]));
                    break;
            }
            return methodParams.ToArray();
        }

        #region Enum(s)

        public enum Filter
        {
            All,
            ByInvoice,
        }

        internal struct SearchArgs
        {
            public const string INVOICE_ID = "InvoiceId";
            public const string PURCHASE_ORDER_ID = "PurchaseOrderId";
            public const string PURCHASE_ORDER_ITEM_ID = "PurchaseOrderItemId";
        }
        #endregion
    }
}
