namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Objects;
    using VelneNix.Shared.BusinessLayer.Entities.Base;

    /// <summary>
    /// Represents a collection of <see cref="AssetOwnership"/> objects.
    /// </summary>
    public class AssetOwnershipCollection : PersistentEntityCollection<AssetOwnership>
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="AssetOwnershipCollection"/> that loads all items.
        /// </summary>
        public AssetOwnershipCollection() : base()
        {
            // Sets All so that the parameterless constructor loads everything.
            this.LoadMethod = nameof(Filter.All);
        }

        /// <summary>
        /// Initializes a new instance of a <see cref="AssetOwnershipCollection"/> with a specified filter.
        /// </summary>
        /// <param name="filter">The filter of the collection.</param>
        /// <param name="args">
        /// Arguments for the query.  Each is paired sequentially with its field in the <see cref="SearchArgs"/> struct. 
        /// Where omitted, defaults are assumed.
        /// </param>
        public AssetOwnershipCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            // LoadMethod is the filter's member name, so Filter members must match the data-access
            // method names.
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

                // Reached only by an undefined cast value, which falls back to All.
                default:
                    this.LoadMethod = nameof(Filter.All);
                    break;
            }

            return;
        }

        /// <summary>
        /// Initializes a new uninitialised instance of a <see cref="AssetOwnershipCollection"/> with a specified DAO Method.
        /// </summary>
        /// <param name="methodParams">If Params but needed on the load method.</param>
        protected AssetOwnershipCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        /// <summary>
        /// Initializes a new uninitialised instance of a <see cref="AssetOwnershipCollection"/> with a specified DAO Method.
        /// </summary>
        /// <param name="methodName">Name of the DAO method.</param>
        /// <param name="methodParams">If search parameters are needed on the load method.</param>
        protected AssetOwnershipCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// With no args it returns null before the count checks, so ByUser, ByDepartment or
        /// ByLocation with no arguments do not throw.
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
            ByLocation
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
