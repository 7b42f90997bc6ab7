using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    /// Collection of ShUserGroups.
    /// </summary>
    public class ShUserGroupCollection : PersistentEntityCollection<UserGroup>
    {
        #region Constructors

        /// <summary>
        /// Constructs a default ShUserGroupCollection. Will not retrieve anything.
        /// </summary>
        public ShUserGroupCollection() : base()
        {
            /* Only Setting default load method; default constructor is meant
             * to retrieve all */
            LoadMethod = "All";
        }

        /// <summary>
        /// Constructs a ShUserGroupCollection using given filter and arguments.
        /// </summary>
        /// <param name="filter">Type of filtering to be applied when retrieving data.</param>
        /// <param name="args">Arguments inteded for specified filter as a collection.</param>
        public ShUserGroupCollection(Filter filter, params object[] args) :
            base(ConvertIntoMethodParams(filter, args))
        {
            // Picks the load method name only; the parameters were already built and passed to the
            // base constructor. Unlisted filter values fall back to "All".
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break ;
                case Filter.ByGroup:
                    LoadMethod = "ByGroup";
                    break ;
                case Filter.ByUser:
                    LoadMethod = "ByUser";
                    break ;
                default:
                    LoadMethod = "All";
                    break ;
            }
        }

        /// <summary>
        /// Constructs a new ShUserGroupCollection using default retrieve method
        /// with given arguments.
        /// </summary>
        /// <param name="methodParams">Arguments to be used when performing a search.</param>
        protected ShUserGroupCollection
            (params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
            /* Let the default retrieve method be used */
        }

        /// <summary>
        /// Constructs a new ShUserGroupCollection using given stored procedure
        /// as the retrieving procedure and the given arguments.
        /// </summary>
        /// <param name="methodName">Stored Procedure to be used when searching.</param>
        /// <param name="methodParams">Arguments to be used when performing a search.</param>
        protected ShUserGroupCollection
            (string methodName, params KeyValuePair<string, object>[] methodParams) :
            base(methodName, methodParams)
        {
            /* Method is being set by call to constructor of base class */
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Creates a collection of paremeters to perform the search based
        /// on a filter and values provided by the user as an object collection.
        /// </summary>
        /// <param name="filter">Type of filtering to be applied when retrieving data.</param>
        /// <param name="args">Arguments inteded for specified filter as a collection.</param>
        /// <returns>Collection of parameters to perform search.</returns>
        /// <exception cref="System.Exception">
        /// Thrown when wrong number of parameters specified for filter.
        /// </exception>
        private static KeyValuePair<string, object>[]
            ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // No arguments gives a null parameter array to the base constructor, skipping the
            // count checks for ByGroup and ByUser.
            if (args.Count() == 0)
            {
                return null;
            }
            else
            {
                List<KeyValuePair<string, object>> parameters =
                    new List<KeyValuePair<string, object>>();

                switch (filter)
                {
                    case Filter.All:
                        {
                            break ;
                        }

                    case Filter.ByGroup:
                        {
                            // Exactly one argument is required; a null argument is sent as
                            // DBNull.Value so it reaches the query as a database null rather than
                            // being dropped.
                            if (args.Count() != 1) throw new Exception("Wrong number of parameters for query!");

                            parameters.Add(new KeyValuePair<string, object>
                                (ShUserGroupCollection.SearchArgs.GROUPID, args[0] ?? System.DBNull.Value));
                            break;
                        }
                    case Filter.ByUser:
                        {
                            if (args.Count() != 1) throw new Exception("Wrong number of parameters for query!");

                            parameters.Add(new KeyValuePair<string, object>
                                (ShUserGroupCollection.SearchArgs.USERID, args[0] ?? System.DBNull.Value));
                            break;
                        }
                }

                return parameters.ToArray();

            }
            
        }
        #endregion Private Static Methods
        
        #region Nested Classes

        /// <summary>
        /// Filters to be applied when retrieving data.
        /// </summary>
        public enum Filter
        {
            All,
            ByGroup,
            ByUser,    
        }

        /// <summary>
        /// The strings must match the parameter names the load methods expect.
        /// </summary>
        internal struct SearchArgs
        {
            public const string GROUPID = "GroupId";
            public const string USERID = "UserId";
        }
        #endregion Nested Classes

    }
}
