/*
 * Builds a typed collection of FleetAssignmentAuditTrail entries, selected by event, fleet
 * assignment, user, secondary user, or all. The filter constructor sends the positional arguments
 * through ConvertIntoMethodParams, which wraps each one in a pair keyed by a SearchArgs constant
 * and hands the pairs to the PersistentEntityCollection base constructor. The constructor body
 * then sets LoadMethod to the matching name. Two public pair-based constructors let callers supply
 * their own keys and method name without going through the Filter mapping.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class FleetAssignmentAuditTrailCollection : PersistentEntityCollection<FleetAssignmentAuditTrail>
    {
        public enum Filter
        {
            All,
            ByFleetAssignment,
            ByUser,
            BySecondaryUser,
            ByEvent,
        }

        /// <summary>
        /// STOCK_REQUISITION_ID holds the key FleetAssignmentId, and it is the key the
        /// ByFleetAssignment filter sends.
        /// </summary>
        internal struct SearchArgs
        {
            public const string EVENT_ID = "EventId";
            public const string STOCK_REQUISITION_ID = "FleetAssignmentId";
            public const string USER_ID = "UserId";
            public const string SECONDARY_USER_ID = "SecondaryUserId";
        }

        /// <summary>
        /// Passes an empty pair array and assigns no LoadMethod, unlike the filter constructor.
        /// </summary>
        public FleetAssignmentAuditTrailCollection() : base(Array.Empty<KeyValuePair<string, object>>())
        {
        }

        /// <summary>
        /// Argument conversion and its count checks run in the base call, before this body picks
        /// the LoadMethod name.
        /// </summary>
        public FleetAssignmentAuditTrailCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.ByEvent:
                    LoadMethod = "ByEvent";
                    break;
                case Filter.ByFleetAssignment:
                    LoadMethod = "ByFleetAssignment";
                    break;
                case Filter.ByUser:
                    LoadMethod = "ByUser";
                    break;
                case Filter.BySecondaryUser:
                    LoadMethod = "BySecondaryUser";
                    break;
                // Only a Filter value cast from an integer outside the declared members lands
                // here, and it falls back to All.
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Public in this class, unlike in the sibling collections, so outside code can hand in
        /// ready-made pairs and skip the one-argument checks.
        /// </summary>
        public FleetAssignmentAuditTrailCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        public FleetAssignmentAuditTrailCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// Each filter except All needs exactly one argument, which becomes a single pair. For
        /// example, (ByEvent, 12) yields [EventId=12], and (BySecondaryUser, 4, 5) throws.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // A call with no arguments returns null for any filter, so a filter such as ByUser
            // with no value reaches the base as null instead of failing the count check.
            if (args.Count() == 0)
            {
                return null;
            }

            var ret = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // Arguments passed with All are dropped, leaving an empty array.
                case Filter.All:
                    break;
                case Filter.ByEvent:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.EVENT_ID, args[0]));
                    break;
                case Filter.ByFleetAssignment:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.STOCK_REQUISITION_ID, args[0]));
                    break;
                case Filter.ByUser:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    break;
                case Filter.BySecondaryUser:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.SECONDARY_USER_ID, args[0]));
                    break;
            }

            return ret.ToArray();
        }
    }
}
