/*
 * Builds a persistent collection of GeneralLedger entities from a Filter value and positional
 * arguments. ConvertIntoMethodParams runs inside the base-constructor call: it checks the argument
 * count for the filter and binds each argument, by position, to a SearchArgs key. Only after the
 * base constructor returns does the filter constructor body set LoadMethod, so a wrong argument
 * count throws before LoadMethod is ever assigned. The two protected constructors skip this
 * mapping and pass prebuilt key/value pairs, with or without a method name, straight to the base
 * class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    /// Collection of GeneralLedgers.
    /// </summary>
    public class GeneralLedgerCollection : PersistentEntityCollection<GeneralLedger>
    {
        #region Constructors

        /// <summary>
        /// Constructs a default GeneralLedgerCollection. Will not retrieve anything.
        /// </summary>
        public GeneralLedgerCollection() : base()
        {
        }

        /// <summary>
        /// Constructs a GeneralLedgerCollection using given filter and arguments.
        /// </summary>
        /// <param name="filter">Type of filtering to be applied when retrieving data.</param>
        /// <param name="args">Arguments inteded for specified filter as a collection.</param>
        public GeneralLedgerCollection(Filter filter, params object[] args) :
            base(ConvertIntoMethodParams(filter, args))
        {
            // Each case assigns a string identical to the enum member's name. A new Filter member
            // left out here falls into the default and loads with "All", while still passing
            // whatever pairs ConvertIntoMethodParams built for it.
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break ;

                case Filter.AllValid:
                    LoadMethod = "AllValid";
                    break ;

                case Filter.ByCompany:
                    LoadMethod = "ByCompany";
                    break ;

                case Filter.ByPurchaseOrder:
                    LoadMethod = "ByPurchaseOrder";
                    break ;

                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break ;
                
                case Filter.BySearchParametersAndCompanyIdList:
                    LoadMethod = "BySearchParametersAndCompanyIdList";
                    break;

                case Filter.ByAutocompleteTerm:
                    LoadMethod = "ByAutocompleteTerm";
                    break ;

                case Filter.IntegrationNotExisting:
                    LoadMethod = "IntegrationNotExisting";
                    break ;
                case Filter.BySearchParametersIncludingInactive:
                    LoadMethod = "BySearchParametersIncludingInactive";
                    break ;

                // Reached only by values outside the declared members, such as (Filter)99.
                // ConvertIntoMethodParams has no case for such a value either, so any arguments
                // given become an empty array, and the load falls back to "All".
                default:
                    LoadMethod = "All";
                    break ;
            }
        }

        /// <summary>
        /// Constructs a new GeneralLedgerCollection using default retrieve method
        /// with given arguments.
        /// </summary>
        /// <param name="methodParams">Arguments to be used when performing a search.</param>
        protected GeneralLedgerCollection
            (params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
            /* Let the default retrieve method be used */
        }

        /// <summary>
        /// Constructs a new GeneralLedgerCollection using given stored procedure
        /// as the retrieving procedure and the given arguments.
        /// </summary>
        /// <param name="methodName">Stored Procedure to be used when searching.</param>
        /// <param name="methodParams">Arguments to be used when performing a search.</param>
        protected GeneralLedgerCollection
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
            // An empty args array returns before any count check. So a filter such as ByCompany
            // called with no arguments does not throw, and the base constructor receives null
            // instead of an array. Count() is the LINQ extension, so an explicitly passed null
            // array throws ArgumentNullException here.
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
                    // All and AllValid bind nothing: any arguments supplied are discarded and an
                    // empty, non-null array is returned, unlike the null returned for zero
                    // arguments.
                    case Filter.All:
                        {
                            break ;
                        }

                    case Filter.AllValid:
                        {
                            break;
                        }

                    case Filter.ByCompany:
                        {
                            // Position decides the key. For example ("4000", 12, false) yields
                            // Code="4000", CompanyId=12, IncludeArchived=false. Values are neither
                            // type-checked nor converted, and nulls are stored as they are.
                            if (args.Count() != 3)
                            {
                                throw new Exception("Wrong number of parameters!");
                            }
                            
                            parameters.Add(new KeyValuePair<string, object>
                                (GeneralLedgerCollection.SearchArgs.CODE, args[0]));
                            parameters.Add(new KeyValuePair<string, object>
                                (GeneralLedgerCollection.SearchArgs.COMPANY_ID, args[1]));
                            parameters.Add(new KeyValuePair<string, object>
                                (GeneralLedgerCollection.SearchArgs.INCLUDE_ARCHIVED, args[2]));
                            break ;
                        }
                            
                    // Also three arguments, but bound as order id, search string, company id.
                    // Calling ByCompany with these values instead would bind the order id as Code
                    // without any error.
                    case Filter.ByPurchaseOrder:
                        {
                            if (args.Count() != 3)
                            {
                                throw new Exception("Wrong number of parameters!");
                            }
                            
                            parameters.Add(new KeyValuePair<string, object>
                                (GeneralLedgerCollection.SearchArgs.ORDER_ID, args[0]));
                            parameters.Add(new KeyValuePair<string, object>
                                (GeneralLedgerCollection.SearchArgs.SEARCH_STRING, args[1]));
                            parameters.Add(new KeyValuePair<string, object>
                                (GeneralLedgerCollection.SearchArgs.COMPANY_ID, args[2]));
                            break ;
                        }

                    // Two arguments: search text at index 0, archived flag at index 1; no company
                    // key is bound.
                    case Filter.BySearchParameters:
                        {
                            if (args.Count() != 2)
                            {
                                throw new Exception("Wrong number of parameters!");
                            }
                            
                            parameters.Add(new KeyValuePair<string, object>
                                (SearchArgs.SEARCH_STRING, args[0]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SearchArgs.INCLUDE_ARCHIVED, args[1]));
                            break ;
                        }
                    
                     // Repeats the BySearchParameters layout for indexes 0 and 1 and adds the
                     // company id list at index 2 as a single value, passed on unchanged.
                     case Filter.BySearchParametersAndCompanyIdList:
                        {
                            if (args.Count() != 3)
                            {
                                throw new Exception("Wrong number of parameters!");
                            }

                            parameters.Add(new KeyValuePair<string, object>
                                (SearchArgs.SEARCH_STRING, args[0]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SearchArgs.INCLUDE_ARCHIVED, args[1]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SearchArgs.COMPANY_ID_LIST, args[2]));
                            break;
                        }

                    case Filter.BySearchParametersIncludingInactive:
                        {
                            // Seven arguments, indexes 0 to 6: search string, archived flag,
                            // status, code, description, company id, imported status.
                            if (args.Count() != 7)
                            {
                                throw new Exception("Wrong number of parameters!");
                            }

                            parameters.Add(new KeyValuePair<string, object>
                                (SearchArgs.SEARCH_STRING, args[0]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SearchArgs.INCLUDE_ARCHIVED, args[1]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SearchArgs.STATUS, args[2]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SearchArgs.CODE, args[3]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SearchArgs.DESCRIPTION, args[4]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SearchArgs.COMPANY_ID, args[5]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SearchArgs.IMPORTED_STATUS, args[6]));
                            break;
                        }

                    // One argument, bound to the Term key; this case and IntegrationNotExisting
                    // throw a differently worded message from the cases above.
                    case Filter.ByAutocompleteTerm:
                        {
                            if (args.Count() != 1)
                            {
                                throw new Exception("Wrong number of parameters for query.");
                            }

                            parameters.Add(new KeyValuePair<string, object>
                                (GeneralLedgerCollection.SearchArgs.TERM, args[0]));
                            break;
                        }

                    case Filter.IntegrationNotExisting:
                        {
                            // Binds a company code under CompanyCode, not the CompanyId key used
                            // by the other filters.
                            if (args.Count() != 2)
                            {
                                throw new Exception("Wrong number of parameters for query.");
                            }

                            parameters.Add(new KeyValuePair<string, object>
                                (SearchArgs.INTEGRATION_HISTORY_ID, args[0]));
                            parameters.Add(new KeyValuePair<string, object>
                                (SearchArgs.COMPANY_CODE, args[1]));
                            break;
                        }
                }

                // Pairs come out in the order they were added, which mirrors argument positions;
                // whenever at least one argument is given, the result is non-null for every
                // declared filter.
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
            /// <summary>
            /// Members get implicit ordinals in declaration order, so All is 0 and
            /// BySearchParametersAndCompanyIdList is 8. Inserting a member mid-list shifts the
            /// number of every later member.
            /// </summary>
            All,
            ByCompany,
            ByPurchaseOrder,
            BySearchParameters,
            ByAutocompleteTerm,
            AllValid,
            IntegrationNotExisting,
            BySearchParametersIncludingInactive,
            BySearchParametersAndCompanyIdList
        }

        /// <summary>
        /// Parameter names used as pair keys. Changing a constant renames that parameter for every
        /// filter that binds it; COMPANY_ID, for instance, is used by ByCompany, ByPurchaseOrder
        /// and BySearchParametersIncludingInactive.
        /// </summary>
        internal struct SearchArgs
        {
            public const string COMPANY_ID = "CompanyId";
            public const string COMPANY_ID_LIST = "CompanyIdList";
            public const string COMPANY_CODE = "CompanyCode";
            public const string ORDER_ID = "OrderId";
            public const string SEARCH_STRING = "SearchString";
            public const string CODE = "Code";
            public const string DESCRIPTION = "Description";
            public const string STATUS = "Status";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string TERM = "Term"; 
            public const string INTEGRATION_HISTORY_ID = "IntegrationHistoryId";
            public const string IMPORTED_STATUS = "ImportedStatus";
        }
        #endregion Nested Classes

    }
}
