namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Objects;
    using VelneNix.Shared.BusinessLayer.Entities.Base;

    /// <summary>
    /// Represents a collection of <see cref="AssetUsage"/> objects.
    /// </summary>
    public class AssetUsageCollection : PersistentEntityCollection<AssetUsage>
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="AssetUsageCollection"/> that loads all items.
        /// </summary>
        public AssetUsageCollection() : base()
        {
            // Sets All so that the parameterless constructor loads everything.
            this.LoadMethod = nameof(Filter.All);
        }

        /// <summary>
        /// Initializes a new instance of a <see cref="AssetUsageCollection"/> with a specified filter.
        /// </summary>
        /// <param name="filter">The filter of the collection.</param>
        /// <param name="args">
        /// Arguments for the query.  Each is paired sequentially with its field in the <see cref="SearchArgs"/> struct. 
        /// Where omitted, defaults are assumed.
        /// </param>
        public AssetUsageCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            // LoadMethod is the filter's member name. ByUser and ByUserSearchParameters build
            // identical parameters, so only this name separates them.
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = nameof(Filter.All);
                    break;

                case Filter.ByUser:
                    this.LoadMethod = nameof(Filter.ByUser);
                    break;

                case Filter.ByDepartment:
                    this.LoadMethod = nameof(Filter.ByDepartment);
                    break;

                case Filter.ByLocation:
                    this.LoadMethod = nameof(Filter.ByLocation);
                    break;

                case Filter.ByUserSearchParameters:
                    this.LoadMethod = nameof(Filter.ByUserSearchParameters);
                    break;

                // Reached only by an undefined cast value, which falls back to All.
                default:
                    this.LoadMethod = nameof(Filter.All);
                    break;
            }

            return;
        }

        /// <summary>
        /// Initializes a new uninitialised instance of a <see cref="AssetUsageCollection"/> with a specified DAO Method.
        /// </summary>
        /// <param name="methodParams">If Params but needed on the load method.</param>
        protected AssetUsageCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        /// <summary>
        /// Initializes a new uninitialised instance of a <see cref="AssetUsageCollection"/> with a specified DAO Method.
        /// </summary>
        /// <param name="methodName">Name of the DAO method.</param>
        /// <param name="methodParams">If search parameters are needed on the load method.</param>
        protected AssetUsageCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// With no args it returns null before the count checks, so a filter that needs an id does
        /// not throw when none is given.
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

                // Exactly one argument, the user id.
                case Filter.ByUser:
                {
                    if (
                        (args.Count() != 1)
                    )
                        throw new Exception("Wrong number of parameters for query.");

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
                    break;
                }

                // Exactly one argument, the department id.
                case Filter.ByDepartment:
                {
                    if (
                        (args.Count() != 1)
                    )
                        throw new Exception("Wrong number of parameters for query.");

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[0]));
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

                // Takes the same single user id as ByUser and sends it under the same name. The
                // queries differ only by the load method chosen in the constructor.
                case Filter.ByUserSearchParameters:
                {
                    if (
                        (args.Count() != 1)
                    )
                        throw new Exception("Wrong number of parameters for query.");

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, args[0]));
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
            ByUser,
            ByDepartment,
            ByLocation,
            ByUserSearchParameters,
        }

        // ReSharper disable once InconsistentNaming
        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string DEPARTMENT_ID = "DepartmentId";
            public const string LOCATION_ID = "LocationId";
        }
    }
}
