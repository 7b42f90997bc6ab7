/*
 * Builds FleetItemEquipment collections by mapping a Filter and positional arguments to named
 * key/value parameters for the PersistentEntityCollection base, then setting LoadMethod to the
 * filter's name. The parameter conversion runs in the base-constructor call, so a wrong argument
 * count throws before any constructor body runs.
 */
namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VelneNix.Shared.BusinessLayer.Entities.Base;

    using Objects;

    public class FleetItemEquipmentCollection : PersistentEntityCollection<FleetItemEquipment>
    {
        public enum Filter
        {
            All,
            ByFleetItem,
            BySupplierItem
        }

        /// <summary>
        /// Unlike the filter constructor, this one does not assign LoadMethod; it only hands the
        /// base an empty parameter array.
        /// </summary>
        public FleetItemEquipmentCollection()
            : base(new KeyValuePair<String, Object>[] { }) { }

        public FleetItemEquipmentCollection(FleetItemEquipmentCollection.Filter filter, params Object[] args)
            : base(FleetItemEquipmentCollection.ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All: { this.LoadMethod = "All"; break; }
                case Filter.ByFleetItem: { this.LoadMethod = "ByFleetItem"; break; }
                case Filter.BySupplierItem: { this.LoadMethod = "BySupplierItem"; break; }
                // Covers only values outside the three declared members; these load as "All" and
                // receive no parameters from ConvertIntoMethodParams.
                default: { this.LoadMethod = "All"; break; }
            }
        }

        protected FleetItemEquipmentCollection(params KeyValuePair<String, Object>[] methodParams)
            : base(methodParams) { }

        protected FleetItemEquipmentCollection(String methodName, params KeyValuePair<String, Object>[] methodParams)
            : base(methodName, methodParams) { }

        #region Internal Structs

        internal struct SearchArgs
        {
            public const String FLEETITEM_ID = "FleetItemId";
            public const String SUPPLIERITEM_ID = "SupplierItemId";
        }

        #endregion

        private static KeyValuePair<String, Object>[] ConvertIntoMethodParams(FleetItemEquipmentCollection.Filter filter, params Object[] args)
        {
            // Zero arguments yield null rather than an empty array and skip the count checks, so
            // ByFleetItem with no arguments reaches the base with null parameters.
            if (args.Count() == 0) { return null; }

            var methodParams = new List<KeyValuePair<String, Object>>();

            switch (filter)
            {
                // With All, any supplied arguments are dropped and an empty array is returned.
                case FleetItemEquipmentCollection.Filter.All: break;

                case FleetItemEquipmentCollection.Filter.ByFleetItem:
                    {
                        if (args.Count() != 1) { throw new Exception("Wrong number of parameters!"); }

                        methodParams.Add(new KeyValuePair<String, Object>(FleetItemEquipmentCollection.SearchArgs.FLEETITEM_ID, args[0]));

                        break;
                    }

                case FleetItemEquipmentCollection.Filter.BySupplierItem:
                    {
                        if (args.Count() != 1) { throw new Exception("Wrong number of parameters!"); }

                        methodParams.Add(new KeyValuePair<String, Object>(FleetItemEquipmentCollection.SearchArgs.SUPPLIERITEM_ID, args[0]));

                        break;
                    }
            }

            return methodParams.ToArray();
        }
    }
}
