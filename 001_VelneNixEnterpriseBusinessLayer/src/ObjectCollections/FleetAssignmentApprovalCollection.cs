/*
 * Builds a typed collection of FleetAssignmentApproval entities, chosen by a Filter value plus
 * positional arguments. The filter constructor first passes the arguments through
 * ConvertIntoMethodParams, which turns them into named key/value pairs for the
 * PersistentEntityCollection base constructor. Only after that does the constructor body set
 * LoadMethod to the name matching the filter. The caller's argument order must match the order in
 * which each case reads args.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class FleetAssignmentApprovalCollection : PersistentEntityCollection<FleetAssignmentApproval>
    {
        public enum Filter
        {
            All,
            ByFleetAssignment,
            ByUser,
            ByAssignmentStepApproved,
        }

        /// <summary>
        /// Key names for the pairs built below; ASSET_ASSIGNMNET_ID is sent by both
        /// ByFleetAssignment and ByAssignmentStepApproved.
        /// </summary>
        internal struct SearchArgs
        {            
            public const string ASSET_ASSIGNMNET_ID = "FleetAssignmentId";
            public const string USER_ID = "UserId";
            public const string APPROVAL_RULE_STEP_ID = "ApprovalRuleStepId";
        }

        /// <summary>
        /// Passes an empty pair array and assigns no LoadMethod, unlike the filter constructor.
        /// </summary>
        public FleetAssignmentApprovalCollection() : base(Array.Empty<KeyValuePair<string, object>>()) { }

        /// <summary>
        /// The base constructor runs first, so a wrong argument count throws from
        /// ConvertIntoMethodParams before LoadMethod is ever assigned.
        /// </summary>
        public FleetAssignmentApprovalCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.ByFleetAssignment:
                    LoadMethod = "ByFleetAssignment";
                    break;
                case Filter.ByUser:
                    LoadMethod = "ByUser";
                    break;
                case Filter.ByAssignmentStepApproved:
                    LoadMethod = "ByAssignmentStepApproved";
                    break;
                // Reached only by a Filter value cast from an integer outside the declared
                // members; such a value loads as All.
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        protected FleetAssignmentApprovalCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        protected FleetAssignmentApprovalCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// Maps args by position: ByFleetAssignment and ByUser take one value, and
        /// ByAssignmentStepApproved takes the assignment id and then the rule step id. For example,
        /// (ByAssignmentStepApproved, 7, 3) yields [FleetAssignmentId=7, ApprovalRuleStepId=3].
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // With no arguments the result is null for any filter, so the count checks below run
            // only when at least one argument was given; (ByUser) alone returns null rather than
            // throwing. A null array passed explicitly makes Count() throw ArgumentNullException.
            if (args.Count() == 0)
            {
                return null;
            }

            var ret = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // Arguments given with All are ignored and an empty array is returned.
                case Filter.All:
                    break;
                case Filter.ByFleetAssignment:

                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.ASSET_ASSIGNMNET_ID, args[0]));
                    break;

                case Filter.ByUser:

                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    break;

                case Filter.ByAssignmentStepApproved:
                    if (args.Count() != 2)
                    {
                        throw new Exception($"Wrong number of parameters for query.");
                    }
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.ASSET_ASSIGNMNET_ID, args[0]));
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.APPROVAL_RULE_STEP_ID, args[1]));
                    break;
            }

            return ret.ToArray();
        }
    }
}
