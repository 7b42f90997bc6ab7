/*
 * Builds a typed collection of FleetAssignmentReason entries, either all of them or only those of
 * one type. The filter constructor converts its arguments into a Type pair in the base call and
 * then sets LoadMethod to All or ByType.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class FleetAssignmentReasonCollection : PersistentEntityCollection<FleetAssignmentReason>
    {
        public enum Filter
        {
            All,
            ByType,
        }

        internal struct SearchArgs
        {
            public const string TYPE = "Type";
        }

        /// <summary>
        /// Sets LoadMethod to All explicitly while passing an empty pair array.
        /// </summary>
        public FleetAssignmentReasonCollection() : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        /// <summary>
        /// ConvertIntoMethodParams runs in the base call, so (ByType, a, b) throws before
        /// LoadMethod is assigned.
        /// </summary>
        public FleetAssignmentReasonCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.ByType:
                    LoadMethod = "ByType";
                    break;
                // Reached only by a Filter value cast from an integer outside All and ByType.
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        protected FleetAssignmentReasonCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        protected FleetAssignmentReasonCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// ByType takes exactly one value; for example, (ByType, 2) yields [Type=2].
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // With no arguments the result is null, even for ByType, so its count check runs only
            // when at least one value is given.
            if (args.Count() == 0)
            {
                return null;
            }

            var ret = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // Arguments passed with All are dropped and an empty array is returned.
                case Filter.All:
                    break;
                case Filter.ByType:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.TYPE, args[0]));
                    break;
            }

            return ret.ToArray();
        }
    }
}
