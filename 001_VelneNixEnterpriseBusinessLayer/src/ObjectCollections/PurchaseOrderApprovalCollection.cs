/*
 * Builds collections of PurchaseOrderApproval entities through PersistentEntityCollection. It
 * loads all approvals, or those for a purchase order, for a user, or for a purchase order at one
 * approval rule step. The filter constructor converts the positional arguments to named pairs with
 * ConvertIntoMethodParams before the base constructor is called, then sets LoadMethod from the
 * filter.
 */
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class PurchaseOrderApprovalCollection : PersistentEntityCollection<PurchaseOrderApproval>
    {
        public PurchaseOrderApprovalCollection()
            : base()
        {
        }

        /// <summary>
        /// GetByOrderStepApproved maps to the method name ByOrderStepApproved, without the Get
        /// prefix, so here the enum member name is not the LoadMethod string. An out-of-range value
        /// loads as All.
        /// </summary>
        public PurchaseOrderApprovalCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.ByPurchaseOrder:
                    this.LoadMethod = "ByPurchaseOrder";
                    break;
                case Filter.ByUser:
                    this.LoadMethod = "ByUser";
                    break;
                case Filter.GetByOrderStepApproved:
                    this.LoadMethod = "ByOrderStepApproved";
                    break;
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Lets a derived class pass pairs directly; this class sets no LoadMethod on this path.
        /// </summary>
        protected PurchaseOrderApprovalCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        /// <summary>
        /// Also passes a method name straight to the base, skipping the filter switch.
        /// </summary>
        protected PurchaseOrderApprovalCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Empty arguments give null before any count check, so a keyed filter with no
            // arguments does not throw here.
            if (args.Count() == 0) return null;
            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // All ignores its arguments and returns an empty array.
                case Filter.All:
                    break;
                // ByPurchaseOrder and ByUser each take exactly one id and throw on any other
                // count.
                case Filter.ByPurchaseOrder:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ID, args[0]));
                    break;
                case Filter.ByUser:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    break;
                // Two arguments in order: purchase order id, then approval rule step id. For
                // example, (12, 3) gives PurchaseOrderId=12 and ApprovalRuleStepId=3; a single
                // argument throws.
                case Filter.GetByOrderStepApproved:
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PURCHASE_ORDER_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.APPROVAL_RULE_STEP_ID, args[1]));
                    break;
            }
            return methodParams.ToArray();
        }

        #region Enum(s)

        public enum Filter
        {
            All,
            ByPurchaseOrder,
            ByUser,
            GetByOrderStepApproved,
        }

        /// <summary>
        /// Key names for the pairs; PURCHASE_ORDER_ID is shared by ByPurchaseOrder and
        /// GetByOrderStepApproved.
        /// </summary>
        internal struct SearchArgs
        {
            public const string PURCHASE_ORDER_ID = "PurchaseOrderId";
            public const string USER_ID = "UserId";
            public const string APPROVAL_RULE_STEP_ID = "ApprovalRuleStepId";
        }
        #endregion
    }
}
