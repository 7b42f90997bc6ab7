/*
 * Builds queryable collections of FleetItem entities by turning a Filter choice plus positional
 * arguments into named key/value parameters for the PersistentEntityCollection base, then setting
 * LoadMethod to a string equal to the filter's name. ConvertIntoMethodParams runs first, inside
 * the base-constructor call, so an argument-count error surfaces before the base or the
 * constructor body runs. SearchArgs holds the key names the conversion writes into the pairs.
 */
namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VelneNix.Shared.BusinessLayer.Entities.Base;

    using Objects;

    public class FleetItemCollection : PersistentEntityCollection<FleetItem>
    {
        public enum Filter
        {
            All,
            BySupplierItem,
            ByLocation,
            ByAttributeValue,
            ByLicenseNumber
        }

        /// <summary>
        /// Passes an empty parameter array and selects the "All" load method; the filter
        /// constructor with Filter.All and no arguments passes null instead.
        /// </summary>
        public FleetItemCollection()
            : base(new KeyValuePair<String, Object>[] { })
        {
            this.LoadMethod = "All";
        }

        /// <summary>
        /// Example: (Filter.ByAttributeValue, "Colour", "Red") yields the pairs
        /// AttributeName=Colour and AttributeValue=Red with LoadMethod "ByAttributeValue"; the same
        /// filter with one argument throws from ConvertIntoMethodParams before this body runs.
        /// </summary>
        public FleetItemCollection(FleetItemCollection.Filter filter, params Object[] args)
            : base(FleetItemCollection.ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All: { this.LoadMethod = "All"; break; }
                case Filter.BySupplierItem: { this.LoadMethod = "BySupplierItem"; break; }
                case Filter.ByLocation: { this.LoadMethod = "ByLocation"; break; }
                case Filter.ByAttributeValue: { this.LoadMethod = "ByAttributeValue"; break; }
                case Filter.ByLicenseNumber: { this.LoadMethod = "ByLicenseNumber"; break; }
                // Reached only by values outside the declared members, such as a cast integer;
                // such a value also gets no parameters, because ConvertIntoMethodParams has no
                // case for it.
                default: { this.LoadMethod = "All"; break; }
            }
        }

        protected FleetItemCollection(params KeyValuePair<String, Object>[] methodParams)
            : base(methodParams) { }

        protected FleetItemCollection(String methodName, params KeyValuePair<String, Object>[] methodParams)
            : base(methodName, methodParams) { }

        #region Internal Structs

        /// <summary>
        /// Key names placed in the pairs handed to the base; renaming one changes the name the base
        /// receives.
        /// </summary>
        internal struct SearchArgs
        {
            public const String SUPPLIERITEM_ID = "SupplierItemId";
            public const String LOCATION_ID = "LocationId";
            public const String ATTRIBUTE_NAME = "AttributeName";
            public const String ATTRIBUTE_VALUE = "AttributeValue";
            public const String LICENSE_NUMBER = "LicenseNumber";
        }

        #endregion

        private static KeyValuePair<String, Object>[] ConvertIntoMethodParams(FleetItemCollection.Filter filter, params Object[] args)
        {
            // An empty argument list returns null before the filter is examined, so the count
            // checks below run only when at least one argument is given; an explicitly passed null
            // array makes Count() throw ArgumentNullException.
            if (args.Count() == 0) { return null; }

            var methodParams = new List<KeyValuePair<String, Object>>();

            switch (filter)
            {
                // Any arguments given with All are ignored and an empty, non-null array is
                // returned.
                case FleetItemCollection.Filter.All: break;

                case FleetItemCollection.Filter.BySupplierItem:
                    {
                        if (args.Count() != 1) { throw new Exception("Wrong number of parameters for query."); }

                        methodParams.Add(new KeyValuePair<String, Object>(FleetItemCollection.SearchArgs.SUPPLIERITEM_ID, args[0]));

                        break;
                    }

                case FleetItemCollection.Filter.ByLocation:
                    {
                        if (args.Count() != 1) { throw new Exception("Wrong number of parameters for query."); }

                        methodParams.Add(new KeyValuePair<String, Object>(FleetItemCollection.SearchArgs.LOCATION_ID, args[0]));

                        break;
                    }

                case FleetItemCollection.Filter.ByAttributeValue:
                    {
                        // Argument order is fixed: the attribute name comes first and its value
                        // second.
                        if (args.Count() != 2) { throw new Exception("Wrong number of parameters for query."); }

                        methodParams.Add(new KeyValuePair<String, Object>(FleetItemCollection.SearchArgs.ATTRIBUTE_NAME, args[0]));
                        methodParams.Add(new KeyValuePair<String, Object>(FleetItemCollection.SearchArgs.ATTRIBUTE_VALUE, args[1]));

                        break;
                    }

                case FleetItemCollection.Filter.ByLicenseNumber:
                    {
                        if (args.Count() != 1) { throw new Exception("Wrong number of parameters for query."); }

                        methodParams.Add(new KeyValuePair<String, Object>(FleetItemCollection.SearchArgs.LICENSE_NUMBER, args[0]));

                        break;
                    }
            }

            return methodParams.ToArray();
        }
    }
}
