/*
 * Loads typed collections of Notification entities according to a filter. The public filter
 * constructor first turns the caller's loose arguments into named key/value parameters through
 * ConvertIntoMethodParams and hands them to the PersistentEntityCollection base constructor. It
 * then records which load method name the collection should use. Because the conversion runs
 * inside the base-constructor call, a wrong argument count throws before the collection exists.
 * The parameter-free constructor never touches LoadMethod, and the protected constructors pass
 * prepared parameters, and optionally a method name, straight to the base.
 */
namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    #region Using directives

    using System;
    using System.Linq;
    using System.Collections.Generic;

    using VelneNix.Shared.BusinessLayer.Entities.Base;

    using VelneNix.Enterprise.BusinessLayer.Objects;

    #endregion

    /// <summary>
    /// Collection class for Notification
    /// </summary>
    public class NotificationCollection : PersistentEntityCollection<Notification>
    {
        #region Filters

        /// <summary>
        /// Filter definitions
        /// </summary>
        public enum Filter
        {
            All,
            ByUISearchParameters
        }

        #endregion

        #region Searchs

        /// <summary>
        /// The Search Arguments
        /// </summary>
        internal struct SearchArgs
        {
            #region Attributes

            /// <summary>
            /// Parameter names for notification searches. USER_ID is the same string that
            /// ConvertIntoMethodParams writes as its key for ByUISearchParameters, so renaming one
            /// means renaming the other.
            /// </summary>
            public const string IS_DELETE = "IsDelete";
            public const string IS_READ = "IsRead";
            public const string TYPE = "Type";
            public const string USER_ID = "UserId";
            public const string FROM_USER_ID = "FromUserId";
            public const string ENTITY_ID = "EntityId";
            public const string ENTITY_TYPE = "EntityType";

            #endregion
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public NotificationCollection() : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public NotificationCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // Turns the filter into the load method name. The default branch catches integers cast
            // to Filter that name no member, so (Filter)5 loads with "All" just as Filter.All
            // does.
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.ByUISearchParameters:
                    this.LoadMethod = "ByUISearchParameters";
                    break;
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected NotificationCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected NotificationCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        #endregion

        #region Convertion

        /// <summary>
        /// Convert args into KeyValue Pairs
        /// </summary>
        /// <param name="filter">Filter enum</param>
        /// <param name="args">Method Arguments</param>
        /// <returns>Key/Value pair</returns>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // With no arguments the result is null rather than an empty array, whatever the
            // filter. So new NotificationCollection(Filter.ByUISearchParameters) passes null to
            // the base and never reaches the count check below.
            if (args.Count() == 0)
            {
                return null;
            }

            List<KeyValuePair<string, object>> inputValues = new List<System.Collections.Generic.KeyValuePair<string, object>>();

            switch (filter)
            {
                // All adds no pairs, so All given arguments yields an empty array and the values
                // are not passed on.
                case Filter.All:
                    break;
                case Filter.ByUISearchParameters:
                    // ByUISearchParameters takes exactly one argument, the user id; passing two
                    // throws a plain Exception.
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    inputValues.Add(new KeyValuePair<string, object>("UserId", args[0]));
                    break;
            }

            return inputValues.ToArray();
        }

        #endregion
    }
}
