/*
 * Builds the parameter set and load method name for a collection of PurchaseRequestOrderItem
 * objects, chosen by a Filter value. The public filtered constructor first runs
 * ConvertIntoMethodParams to check the argument count and pair each argument with a key from
 * SearchArgs. It hands that array to the base constructor, then sets LoadMethod to the name of the
 * chosen filter. Both values are set once, at construction, and the base class receives both.
 */
namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class PurchaseRequestOrderItemCollection : PersistentEntityCollection<VelneNix.Enterprise.BusinessLayer.Objects.PurchaseRequestOrderItem>
    {
        #region Constructors

        /// <summary>
        /// Passes an empty parameter array and does not set LoadMethod, so the load method is
        /// whatever the base class supplies by default.
        /// </summary>
        public PurchaseRequestOrderItemCollection() : base(new KeyValuePair<string, object>[] { })
        {
        }

        /// <summary>
        /// ConvertIntoMethodParams runs as part of the base constructor call, before this body. A
        /// wrong argument count therefore throws before the base constructor or the LoadMethod
        /// switch runs.
        /// </summary>
        public PurchaseRequestOrderItemCollection(PurchaseRequestOrderItemCollection.Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            // Each case sets LoadMethod to the exact name of its enum member. For example,
            // Filter.Stockable gives "Stockable".
            switch (filter)
            {
                case PurchaseRequestOrderItemCollection.Filter.All:
                    LoadMethod = "All";
                    break;
                case PurchaseRequestOrderItemCollection.Filter.ByPurchaseOrder:
                    LoadMethod = "ByPurchaseOrder";
                    break;
                case PurchaseRequestOrderItemCollection.Filter.ByPurchaseOrderItem:
                    LoadMethod = "ByPurchaseOrderItem";
                    break;
                case PurchaseRequestOrderItemCollection.Filter.ByItem:
                    LoadMethod = "ByItem";
                    break;
                case PurchaseRequestOrderItemCollection.Filter.ByInvoice:
                    LoadMethod = "ByInvoice";
                    break;
                case PurchaseRequestOrderItemCollection.Filter.ByOrderAndControlTag:
                    LoadMethod = "ByOrderAndControlTag";
                    break;
                case PurchaseRequestOrderItemCollection.Filter.Stockable:
                    LoadMethod = "Stockable";
                    break;
                case PurchaseRequestOrderItemCollection.Filter.ByIdCollection:
                    LoadMethod = "ByIdCollection";
                    break;
                case PurchaseRequestOrderItemCollection.Filter.ByPurchaseOrderNumber:
                    LoadMethod = "ByPurchaseOrderNumber";
                    break;
                // Only reached by an int cast to Filter outside the declared members. Such a value
                // loads as "All", and ConvertIntoMethodParams gives it an empty array, or null if
                // no arguments were passed.
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Lets derived classes pass a ready-made parameter array straight to the base class,
        /// skipping the argument-count checks.
        /// </summary>
        protected PurchaseRequestOrderItemCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
        }

        /// <summary>
        /// Lets derived classes name the load method and its parameters directly, bypassing the
        /// Filter switch.
        /// </summary>
        protected PurchaseRequestOrderItemCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams)
        {
        }

        #endregion Constructors

        #region Public Enumerators

        /// <summary>
        /// The constructor turns each member into a LoadMethod string of the same name. The numeric
        /// values are implicit, so inserting a member renumbers every member after it.
        /// </summary>
        public enum Filter
        {
            All,

            ByPurchaseOrder,

            /// <summary>
            /// Returns the PurchaseOrderItem record with the specified id (will only return one record).
            /// </summary>
            ByPurchaseOrderItem,

            ByItem,
            ByInvoice,
            ByOrderAndControlTag,
            Stockable,
            ByIdCollection,
            ByPurchaseOrderNumber
        }

        #endregion Public Enumerators

        #region Private Methods

        #region Support Methods

        /// <summary>
        /// With no arguments it returns null for every filter, before any count check runs. So
        /// ByPurchaseOrder with no arguments passes null to the base class instead of throwing.
        /// Otherwise each case requires an exact count and emits its pairs in argument order.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(PurchaseRequestOrderItemCollection.Filter filter, params object[] args)
        {
            if (args.Count() == 0)
                return null;

            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // Any arguments passed with All are ignored, and the result is an empty array.
                case PurchaseRequestOrderItemCollection.Filter.All:
                    break;

                case PurchaseRequestOrderItemCollection.Filter.ByPurchaseOrder:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ID, args[0]));
                    break;

                case PurchaseRequestOrderItemCollection.Filter.ByPurchaseOrderItem:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ITEM_ID, args[0]));
                    break;

                case PurchaseRequestOrderItemCollection.Filter.ByItem:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID, args[0]));
                    break;

                case PurchaseRequestOrderItemCollection.Filter.ByInvoice:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INVOICE_ID, args[0]));
                    break;

                // args[0] is the order id and args[1] the control tag. For example, (42, "A")
                // gives [PurchaseOrderId=42, ItemControlTag="A"].
                case PurchaseRequestOrderItemCollection.Filter.ByOrderAndControlTag:
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_CONTROL_TAG, args[1]));
                    break;

                // Shares the PurchaseOrderId key with ByPurchaseOrder. The second argument goes in
                // unchanged as the ItemIdList value.
                case PurchaseRequestOrderItemCollection.Filter.Stockable:
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_ID_LIST, args[1]));
                    break;

                case PurchaseRequestOrderItemCollection.Filter.ByIdCollection:

                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ID_COLLECTION, args[0]));
                    break;

                // The key actually sent is "OrderNumber", as SearchArgs defines
                // PURCHASE_ORDER_NUMBER.
                case PurchaseRequestOrderItemCollection.Filter.ByPurchaseOrderNumber:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_NUMBER, args[0]));
                    break;
            }

            return methodParams.ToArray();
        }

        #endregion Support Methods

        #endregion Private Methods

        #region Internal Structs

        /// <summary>
        /// These strings are the keys of every pair given to the base constructor. One key can
        /// serve several filters: PURCHASE_ORDER_ID appears in ByPurchaseOrder,
        /// ByOrderAndControlTag and Stockable.
        /// </summary>
        internal struct SearchArgs
        {
            public const string PURCHASE_ORDER_ID = "PurchaseOrderId";
            public const string PURCHASE_ORDER_ITEM_ID = "PurchaseOrderItemId";
            public const string ITEM_ID = "ItemId";
            public const string INVOICE_ID = "InvoiceId";
            public const string ITEM_CONTROL_TAG = "ItemControlTag";
            public const string ITEM_ID_LIST = "ItemIdList";
            public const string ID_COLLECTION = "IdCollection";
            public const string PURCHASE_ORDER_NUMBER = "OrderNumber";
        }

        #endregion Internal Structs
    }
}
