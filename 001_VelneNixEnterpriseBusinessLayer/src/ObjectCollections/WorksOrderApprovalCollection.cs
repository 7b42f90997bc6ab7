/*
 * Builds works order approval collections filtered by works order, by user, or by works order plus
 * approval rule step. The filter's positional arguments are converted to named pairs inside the
 * base(...) initializer, so a wrong count throws before the constructor switch sets LoadMethod.
 * The parameterless constructor, unlike the filtered one, never assigns LoadMethod and keeps
 * whatever the base sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class WorksOrderApprovalCollection : PersistentEntityCollection<WorksOrderApproval>
    {
        internal struct SearchArgs
        {
            internal const string WORKS_ORDER_ID = "WorksOrderId";
            internal const string USER_ID = "UserId";
            internal const string APPROVAL_RULE_STEP_ID = "ApprovalRuleStepId";
        }

        /// <summary>
        /// Each member maps to a same-named LoadMethod string. Values outside the enum fall back to
        /// "All".
        /// </summary>
        public enum Filter { All, ByWorksOrder, ByUser, ByWorksOrderStepApproved };
        public WorksOrderApprovalCollection() : base() { }
        /// <summary>
        /// Example: new WorksOrderApprovalCollection(Filter.ByWorksOrderStepApproved, 42, 7) gives
        /// WorksOrderId=42, ApprovalRuleStepId=7 and LoadMethod "ByWorksOrderStepApproved".
        /// </summary>
        public WorksOrderApprovalCollection(WorksOrderApprovalCollection.Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch(filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.ByWorksOrder:
                    LoadMethod = "ByWorksOrder";
                    break;
                case Filter.ByUser:
                    LoadMethod = "ByUser";
                    break;
                case Filter.ByWorksOrderStepApproved:
                    LoadMethod = "ByWorksOrderStepApproved";
                    break;
                default:
                    LoadMethod = "All";
                    break;
            }
        }
        /// <summary>
        /// Protected, so only subclasses can pass named pairs directly, without the count checks.
        /// </summary>
        protected WorksOrderApprovalCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }
        protected WorksOrderApprovalCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// Returns null when no arguments are given, even for filters that need them. Otherwise
        /// each filter needs an exact count, and All given arguments yields an empty array.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(WorksOrderApprovalCollection.Filter filter, params object[] args)
        {
            if (args.Count() == 0)
                return null;
            
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All: break;

                case Filter.ByWorksOrder:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.WORKS_ORDER_ID, args[0]));
                    break;

                case Filter.ByUser:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    break;

                // Two arguments: works order id first, then approval rule step id.
                case Filter.ByWorksOrderStepApproved:
                    if (args.Count() != 2)
                        throw new System.Exception("Wrong number of parameters for query.");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.WORKS_ORDER_ID, args[0]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.APPROVAL_RULE_STEP_ID, args[1]));
                    break;
            }

            return parameters.ToArray();
        }
    }
}
