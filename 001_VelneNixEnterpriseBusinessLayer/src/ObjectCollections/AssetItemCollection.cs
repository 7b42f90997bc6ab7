namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Objects;
    using VelneNix.Shared.BusinessLayer.Entities.Base;

    /// <summary>
    /// Represents a collection of <see cref="AssetItem"/> objects.
    /// </summary>
    public class AssetItemCollection : PersistentEntityCollection<AssetItem>
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="AssetItemCollection"/> that loads all items.
        /// </summary>
        public AssetItemCollection() : base()
        {
            // Unlike the approval rule collections, this parameterless constructor sets a load
            // method, so it loads every item.
            this.LoadMethod = nameof(Filter.All);
        }

        /// <summary>
        /// Initializes a new instance of a <see cref="AssetItemCollection"/> with a specified filter.
        /// </summary>
        /// <param name="filter">The filter of the collection.</param>
        /// <param name="args">
        /// Arguments for the query.  Each is paired sequentially with its field in the <see cref="SearchArgs"/> struct. 
        /// Where omitted, defaults are assumed.
        /// </param>
        public AssetItemCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            // LoadMethod is the filter's member name, so renaming a Filter member changes which
            // data-access method is called.
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = nameof(Filter.All);
                    break;

                case Filter.BySupplierItem:
                    this.LoadMethod = nameof(Filter.BySupplierItem);
                    break;

                case Filter.ByLocation:
                    this.LoadMethod = nameof(Filter.ByLocation);
                    break;

                // Reached only by an undefined cast value, which falls back to All.
                default:
                    this.LoadMethod = nameof(Filter.All);
                    break;
            }

            return;
        }

        /// <summary>
        /// Initializes a new uninitialised instance of a <see cref="AssetItemCollection"/> with a specified DAO Method.
        /// </summary>
        /// <param name="methodParams">If Params but needed on the load method.</param>
        protected AssetItemCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        /// <summary>
        /// Initializes a new uninitialised instance of a <see cref="AssetItemCollection"/> with a specified DAO Method.
        /// </summary>
        /// <param name="methodName">Name of the DAO method.</param>
        /// <param name="methodParams">If search parameters are needed on the load method.</param>
        protected AssetItemCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// With no args it returns null before the count checks, so BySupplierItem or ByLocation
        /// with no arguments reach the base without their id instead of throwing.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // Arguments given with All are ignored, and an empty array is returned.
                case Filter.All:
                {
                    break;
                }

                // Exactly one argument, the supplier item id.
                case Filter.BySupplierItem:
                {
                    if (
                        (args.Count() != 1)
                    )
                        throw new Exception("Wrong number of parameters for query.");

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIERITEM_ID, args[0]));
                    break;
                }

                // Exactly one argument, the location id.
                case Filter.ByLocation:
                {
                    if (
                        (args.Count() != 1)
                    )
                        throw new Exception("Wrong number of parameters for query.");

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, args[0]));
                    break;
                }
            }

            return methodParams.ToArray();
        }

        /// <summary>
        /// Enumerates determine what method will be called when loading the collection
        /// </summary>
        public enum Filter
        {
            All,
            BySupplierItem,
            ByLocation
        }

        // ReSharper disable once InconsistentNaming
        internal struct SearchArgs
        {
            public const string SUPPLIERITEM_ID = "SupplierItemId";
            public const string LOCATION_ID = "LocationId";
        }
    }
}
