/*
 * Builds a typed collection of FleetAssignmentItem rows, selected by assignment, item, supplier
 * item, or assignment plus control tag. The filter constructor's base call runs
 * ConvertIntoMethodParams, which checks the argument count for the chosen filter and wraps each
 * value in a pair keyed by a SearchArgs constant. The constructor body then sets LoadMethod to the
 * name matching the filter. The protected pair-based constructors are left for derived classes.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class FleetAssignmentItemCollection : PersistentEntityCollection<FleetAssignmentItem>
    {
        public enum Filter
        {
            All,
            ByFleetAssignment,
            ByFleetAssignmentItem,
            BySupplierItem,
            ByAssignmentAndControlTag,
        }

        /// <summary>
        /// FLEET_ASSIGNMENT_ID serves both ByFleetAssignment and ByAssignmentAndControlTag, so both
        /// searches send the assignment under the same key.
        /// </summary>
        internal struct SearchArgs
        {
            public const string FLEET_ASSIGNMENT_ID = "FleetAssignmentId";
            public const string FLEET_ASSIGNMENT_ITEM_ID = "FleetAssignmentItemId";
            public const string SUPPLIERITEM_ID = "SupplierItemId";
            public const string ITEM_CONTROL_TAG = "ItemControlTag";
            public const string ITEM_ID_LIST = "ItemIdList";
        }

        /// <summary>
        /// Passes an empty pair array and assigns no LoadMethod, unlike the filter constructor.
        /// </summary>
        public FleetAssignmentItemCollection() : base(Array.Empty<KeyValuePair<string, object>>())
        {
        }

        /// <summary>
        /// Conversion in the base call happens first, so a wrong argument count throws before this
        /// switch runs.
        /// </summary>
        public FleetAssignmentItemCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.ByFleetAssignment:
                    LoadMethod = "ByFleetAssignment";
                    break;
                case Filter.ByFleetAssignmentItem:
                    LoadMethod = "ByFleetAssignmentItem";
                    break;
                case Filter.BySupplierItem:
                    LoadMethod = "BySupplierItem";
                    break;
                case Filter.ByAssignmentAndControlTag:
                    LoadMethod = "ByAssignmentAndControlTag";
                    break;
                // Only a Filter value cast from an integer outside the declared members lands
                // here; it loads as All.
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Protected, so only derived collections can pass raw pairs or a method name directly.
        /// </summary>
        protected FleetAssignmentItemCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        protected FleetAssignmentItemCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// ByFleetAssignment, ByFleetAssignmentItem and BySupplierItem need one value each.
        /// ByAssignmentAndControlTag needs the assignment id and then the tag, so (5, "T1") yields
        /// [FleetAssignmentId=5, ItemControlTag="T1"].
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // An empty argument list returns null for any filter, so the count checks below apply
            // only when at least one value is passed.
            if (args.Count() == 0)
            {
                return null;
            }

            var ret = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // Arguments passed with All are ignored and an empty array is returned.
                case Filter.All:
                    break;
                case Filter.ByFleetAssignment:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.FLEET_ASSIGNMENT_ID, args[0]));
                    break;
                case Filter.ByFleetAssignmentItem:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.FLEET_ASSIGNMENT_ITEM_ID, args[0]));
                    break;
                case Filter.BySupplierItem:
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIERITEM_ID, args[0]));
                    break;
                case Filter.ByAssignmentAndControlTag:
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.FLEET_ASSIGNMENT_ID, args[0]));
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.ITEM_CONTROL_TAG, args[1]));
                    break;
            }

            return ret.ToArray();
        }
    }
}
