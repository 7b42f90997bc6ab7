using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    /// Collection of MasterCurrencys.
    /// </summary>
    public class MasterCurrencyCollection : PersistentEntityCollection<MasterCurrency>
    {
        #region Constructors

        /// <summary>
        /// Constructs a default MasterCurrencyCollection. Will not retrieve anything.
        /// </summary>
        public MasterCurrencyCollection() : base()
        {
            /* Only Setting default load method; default constructor is meant
             * to retrieve all */
            LoadMethod = "All";
        }

        /// <summary>
        /// Constructs a MasterCurrencyCollection using given filter and arguments.
        /// </summary>
        /// <param name="filter">Type of filtering to be applied when retrieving data.</param>
        /// <param name="args">Arguments inteded for specified filter as a collection.</param>
        public MasterCurrencyCollection(Filter filter, params object[] args) :
            base(ConvertIntoMethodParams(filter, args))
        {
            // The only filter is All, so every instance loads through "All".
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break ;

                default:
                    LoadMethod = "All";
                    break ;
            }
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
        private static KeyValuePair<string, object>[]
            ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Any arguments give an empty array rather than null, because Filter.All adds no
            // parameters; only an empty call passes null.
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
        }
        #endregion Nested Classes

    }
}
