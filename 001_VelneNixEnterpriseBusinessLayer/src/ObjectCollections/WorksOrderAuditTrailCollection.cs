/*
 * Builds works order audit trail collections filtered by event, by works order or by user. Each of
 * these filters takes one id, which ConvertIntoMethodParams names with its SearchArgs key before
 * the base constructor runs; the constructor then sets LoadMethod to the filter's name. The
 * named-parameter constructors are public here, so any caller can pass keys and a load method name
 * straight to the base, skipping the count checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class WorksOrderAuditTrailCollection : PersistentEntityCollection<WorksOrderAuditTrail>
    {
        internal struct SearchArgs
        {
            internal const string EVENT_ID = "EventId";
            internal const string WORKS_ORDER_ID = "WorksOrderId";
            internal const string USER_ID = "UserId";
        }

        /// <summary>
        /// Each member maps to a same-named LoadMethod string. Values outside the enum fall back to
        /// "All".
        /// </summary>
        public enum Filter { All, ByWorksOrder, ByUser, ByEvent};
        /// <summary>
        /// Does not assign LoadMethod, unlike the filtered constructor.
        /// </summary>
        public WorksOrderAuditTrailCollection() : base() { }
        /// <summary>
        /// Example: new WorksOrderAuditTrailCollection(Filter.ByEvent, 3) gives EventId=3 and
        /// LoadMethod "ByEvent".
        /// </summary>
        public WorksOrderAuditTrailCollection(WorksOrderAuditTrailCollection.Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch(filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.ByEvent:
                    LoadMethod = "ByEvent";
                    break;
                case Filter.ByWorksOrder:
                    LoadMethod = "ByWorksOrder";
                    break;
                case Filter.ByUser:
                    LoadMethod = "ByUser";
                    break;
                default:
                    LoadMethod = "All";
                    break;
            }
        }
        public WorksOrderAuditTrailCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }
        public WorksOrderAuditTrailCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// Zero arguments return null before any check. Each filter other than All needs exactly
        /// one id, and All given arguments yields an empty array.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(WorksOrderAuditTrailCollection.Filter filter, params object[] args)
        {
            if (args.Count() == 0)
                return null;
            
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All: break;

                case Filter.ByEvent:
                    if(args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.EVENT_ID, args[0]));
                    break;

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
            }

            return parameters.ToArray();
        }
    }
}
