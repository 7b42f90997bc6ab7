/*
 * Builds filtered term collections. ConvertIntoMethodParams runs inside the base(...) initializer,
 * checks the argument count for the chosen Filter and turns the positional arguments into named
 * pairs. The constructor then sets LoadMethod to the filter's name. Keys come from SearchArgs or
 * from the literals "Name" and "Code", which hold the same text as SearchArgs.NAME and
 * SearchArgs.VALUE. A filter given no arguments passes null to the base, while All and AllValid
 * given arguments pass an empty array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class TermCollection : PersistentEntityCollection<Term>
    {
        /// <summary>
        /// Key names for the named parameters. VALUE holds "Code", so the ByValue filter's key is
        /// Code, not Value.
        /// </summary>
        internal struct SearchArgs
        {

            internal const string CREATED_BY_ID = "CreatedByUserId";
            internal const string VALUE = "Code";
            internal const string NAME = "Name";
            internal const string INCLUDE_ARCHIVED = "IncludeArchived";
            internal const string SEARCH_STRING = "SearchString";
            internal const string INTEGRATION_HISTORY_ID = "IntegrationHistoryId";
            internal const string COMPANY_CODE = "CompanyCode";
            internal const string COMPANY_ID = "CompanyId";
            internal const string STATUS = "Status";
            internal const string IMPORTED_STATUS = "ImportedStatus";
        }

        /// <summary>
        /// Each member needs a case in both switches. A member without one gets LoadMethod "All"
        /// and, if arguments are passed, an empty parameter array.
        /// </summary>
        public enum Filter { All, AllValid, ByUserCreated, ByName, ByValue, BySearchParameters, IntegrationNotExisting, ValidByCompany, ByCompany };
        /// <summary>
        /// The parameterless form passes no parameters and loads with the All method.
        /// </summary>
        public TermCollection() : base() { LoadMethod = "All"; }
        /// <summary>
        /// Example: new TermCollection(Filter.ByValue, "NET30") gives the single pair Code="NET30"
        /// and LoadMethod "ByValue".
        /// </summary>
        public TermCollection(TermCollection.Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch(filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;

                case Filter.AllValid:
                    this.LoadMethod = "AllValid";
                    break;

                case Filter.ByUserCreated:
                    this.LoadMethod = "ByUserCreated";
                    break;

                case Filter.ByName:
                    LoadMethod = "ByName";
                    break;

                case Filter.ByValue:
                    LoadMethod = "ByValue";
                    break;

                case Filter.BySearchParameters:
                    this.LoadMethod = "BySearchParameters";
                    break;

                case Filter.ValidByCompany:
                    LoadMethod = "ValidByCompany";
                    break;
                case Filter.IntegrationNotExisting:
                    LoadMethod = "IntegrationNotExisting";
                    break;
                case Filter.ByCompany:
                    this.LoadMethod = "ByCompany";
                    break;

                // Reached only for a Filter value cast from an integer that is not one of the
                // declared members.
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }
        /// <summary>
        /// Lets a subclass pass named pairs straight to the base, bypassing the count checks below.
        /// </summary>
        protected TermCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }
        protected TermCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// Zero arguments return null before any count check. Otherwise a wrong count throws a
        /// plain Exception. AllValid takes no arguments here, so any arguments passed with it or
        /// with All are discarded.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(TermCollection.Filter filter, params object[] args)
        {
            if (args.Count() == 0)
            {
                return null;
            }

            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                case Filter.AllValid:
                    break;

                case Filter.ByUserCreated:
                    if (args.Count() != 1)
                    {
                        throw new System.Exception("Wrong number of parameters for query.");
                    }
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.CREATED_BY_ID, args[0]));
                    break;    

                // The literal "Code" equals SearchArgs.VALUE, but changing that constant would not
                // change this key.
                case Filter.ByValue:
                    if (args.Count() != 1)
                    {
                        throw new System.Exception("Wrong number of parameters for query.");
                    }
                    parameters.Add(new KeyValuePair<string, object>("Code", args[0]));
                    break;                                   

                // The literal "Name" equals SearchArgs.NAME and must be kept in step with it by
                // hand.
                case Filter.ByName:
                    if (args.Count() != 1)
                    {
                        throw new System.Exception("Wrong number of parameters for query.");
                    }
                    parameters.Add(new KeyValuePair<string, object>("Name", args[0]));
                    break;

                // Seven arguments in order: search string, include archived, name, code, status,
                // company id, imported status.
                case Filter.BySearchParameters:
                    if (args.Count() != 7)
                    {
                        throw new System.Exception("Wrong number of parameters for query.");
                    }

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[1]));
                    parameters.Add(new KeyValuePair<string, object>("Name", args[2]));
                    parameters.Add(new KeyValuePair<string, object>("Code", args[3]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[4]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[5]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.IMPORTED_STATUS, args[6]));
                    break;

                // Two arguments: integration history id, then company code.
                case Filter.IntegrationNotExisting:
                    if (args.Count() != 2)
                        throw new System.Exception("Wrong number of parameters for query.");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.INTEGRATION_HISTORY_ID, args[0]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_CODE, args[1]));
                    break;

                // Two arguments: search string, then company id.
                case Filter.ValidByCompany:
                    if (args.Count() != 2)
                        throw new Exception("Wrong number of parameters for query.");

                    User user = User.CurrentUser as User;
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[1]));
                    break;

                // Three arguments: name, company id, include-archived flag, in the same order as
                // the tax ByCompany filter.
                case Filter.ByCompany:
                    if (args.Count() != 3)
                        throw new Exception("Wrong number of parameters for query.");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[0]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[1]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[2]));
                    break;
            }

            // For All and AllValid this is an empty array.
            return parameters.ToArray();
        }
    }
}
