/*
 * Builds filtered tax collections. A caller picks a Filter and passes positional arguments,
 * ConvertIntoMethodParams turns them into named key/value pairs for the PersistentEntityCollection
 * base constructor, and the constructor body then sets LoadMethod to the string matching that
 * filter. Because the conversion runs inside the base(...) call, an argument-count check throws
 * before the base constructor runs or LoadMethod is assigned. The SearchArgs constants supply the
 * keys, so each filter's argument order is fixed by the order of its Add calls. The protected
 * overloads skip the Filter path and hand named pairs straight to the base.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;


namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class TaxCollection : PersistentEntityCollection<Tax>
    {
        /// <summary>
        /// Key names for the named parameters. One key can serve several filters, for example
        /// CompanyId under AllValid, ByPurchaseOrder and ByCompany, so changing a value here
        /// changes that key for every filter that uses it.
        /// </summary>
        internal struct SearchArgs
        {
            internal const string CREATED_BY_ID = "CreatedByUserId";
            internal const string UPDATED_BY_ID = "UpdatedByUserId";
            internal const string SEARCH_STRING = "SearchString";
            internal const string ORDER_ID = "OrderId";
            internal const string INCLUDE_ARCHIVED = "IncludeArchived";
            internal const string INTEGRATION_HISTORY_ID = "IntegrationHistoryId";
            internal const string COMPANY_CODE = "CompanyCode";
            internal const string COMPANY_ID = "CompanyId";
            internal const string COMPANY_ID_LIST = "CompanyIdList";
            internal const string INCLUDE_INACTIVE = "IncludeInactive";
            internal const string NAME = "Name";
            internal const string STATUS = "Status";
            internal const string TAX_CODE = "TaxCode";
            internal const string TAX_RATE = "TaxRate";
            internal const string IMPORTED_STATUS = "ImportedStatus";
            internal const string ATTRIBUTES = "Attributes";
            internal const string ONLY_VALID = "OnlyValid";
            internal const string USER_ID = "UserId";
        }

        /// <summary>
        /// Each member has a same-named LoadMethod string in the constructor switch. A member with
        /// no case in either switch ends up with LoadMethod "All", and with an empty parameter
        /// array whenever arguments are passed.
        /// </summary>
        public enum Filter { All, AllValid, ByUserCreated, ByUserUpdated, BySearchParameters, IntegrationNotExisting, ByPurchaseOrder, BySearchParametersIncludingInactive, BySearchParametersAndCompanyIdList, ByCompany, ByOrderSearchParameters };
        /// <summary>
        /// The parameterless form passes no parameters to the base and loads with the All method.
        /// </summary>
        public TaxCollection() : base() { LoadMethod = "All"; }
        /// <summary>
        /// Example: new TaxCollection(Filter.ByCompany, "VAT", 5, false) gives Name="VAT",
        /// CompanyId=5, IncludeArchived=false and LoadMethod "ByCompany". Called with a filter but
        /// no arguments, it passes null parameters to the base and still sets the filter's
        /// LoadMethod.
        /// </summary>
        public TaxCollection(TaxCollection.Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch(filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.AllValid:
                    LoadMethod = "AllValid";
                    break;
                case Filter.ByUserCreated:
                    LoadMethod = "ByUserCreated";
                    break;
                case Filter.ByUserUpdated:
                    LoadMethod = "ByUserUpdated";
                    break;
                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break;
                case Filter.BySearchParametersAndCompanyIdList:
                    LoadMethod = "BySearchParametersAndCompanyIdList";
                    break;
                case Filter.BySearchParametersIncludingInactive:
                    LoadMethod = "BySearchParametersIncludingInactive";
                    break;
                case Filter.IntegrationNotExisting:
                    LoadMethod = "IntegrationNotExisting";
                    break;
                case Filter.ByPurchaseOrder:
                    LoadMethod = "ByPurchaseOrder";
                    break;
                case Filter.ByCompany:
                    LoadMethod = "ByCompany";
                    break;
                case Filter.ByOrderSearchParameters:
                    LoadMethod = "ByOrderSearchParameters";
                    break;
                // Reached only for a Filter value cast from an integer that is not one of the
                // declared members.
                default:
                    LoadMethod = "All";
                    break;
            }
        }
        /// <summary>
        /// Lets a subclass pass prebuilt named pairs to the base without the per-filter count
        /// checks.
        /// </summary>
        protected TaxCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }
        protected TaxCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// With zero args it returns null before any count check, so a filter that needs arguments
        /// is not rejected when none are given. Otherwise the count must match the filter exactly
        /// or a plain Exception is thrown. All, and any filter without a case, yield an empty array
        /// rather than null.
        /// </summary>
        static private KeyValuePair<string, object>[] ConvertIntoMethodParams(TaxCollection.Filter filter, params object[] args)
        {
            if (args.Count() == 0)
                return null;
            
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All: break;

                // Takes exactly one argument, the company id.
                case Filter.AllValid:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[0]));
                    break;

                case Filter.ByUserCreated:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.CREATED_BY_ID, args[0]));
                    break;

                case Filter.ByUserUpdated:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.UPDATED_BY_ID, args[0]));
                    break;

                // Two arguments in order: search string, then the include-archived flag.
                case Filter.BySearchParameters:
                    if (args.Count() != 2)
                        throw new Exception("Wrong number of parameters!");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[1]));
                    break;

                // Same first two keys as BySearchParameters, with the company id list as the third
                // argument.
                case Filter.BySearchParametersAndCompanyIdList:
                    if (args.Count() != 3)
                        throw new Exception("Wrong number of parameters!");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[1]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID_LIST, args[2]));
                    break;

                case Filter.BySearchParametersIncludingInactive:
                    // Eight arguments in this order: search string, include archived, status, tax
                    // code, tax rate, company id, imported status, attributes. Keys are bound
                    // purely by position, so one argument out of place shifts every key after it.
                    if (args.Count() != 8)
                        throw new Exception("Wrong number of parameters!");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[1]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[2]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.TAX_CODE, args[3]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.TAX_RATE, args[4]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[5]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.IMPORTED_STATUS, args[6]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[7]));
                    break;

                // Two arguments: integration history id, then company code.
                case Filter.IntegrationNotExisting:
                    if (args.Count() != 2)
                        throw new System.Exception("Wrong number of parameters for query.");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.INTEGRATION_HISTORY_ID, args[0]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_CODE, args[1]));
                    break;

                // Three arguments: order id, search string, company id.
                case Filter.ByPurchaseOrder:
                    if (args.Count() != 3)
                        throw new Exception("Wrong number of parameters!");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.ORDER_ID, args[0]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[1]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[2]));
                    break;

                // Three arguments: name, company id, include-archived flag.
                case Filter.ByCompany:
                    if (args.Count() != 3)
                        throw new Exception("Wrong number of parameters!");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[0]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[1]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[2]));
                    break;
                // Three caller arguments (search string, only-valid flag, company id) become four
                // pairs, because UserId is read from User.CurrentUser when the filter is built
                // rather than taken from the caller.
                case Filter.ByOrderSearchParameters:
                    if (args.Count() != 3)
                        throw new Exception("Wrong number of parameters!");

                    User user = User.CurrentUser as User;
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[0]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.ONLY_VALID, args[1]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[2]));
                    break;
            }

            // For All this is an empty array, so any arguments passed with All are dropped.
            return parameters.ToArray();
        }
    }
}
