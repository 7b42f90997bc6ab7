/*
 * Turns a Filter and positional arguments into named query parameters for department expenditure
 * reports and selects the matching load method. ConvertIntoMethodParams runs in the base
 * initializer, before the constructor body, and supports two argument layouts. The first is a
 * ten-argument search shared by BySearchParameters and ByDepartmentBudgetSearchParameters, and the
 * second is a two-argument company and department lookup for
 * BySearchParametersForExpenditureAndInvoiced. Both layouts append the current UTC time, the
 * whole-hour offset of PcStaticProxy.DefaultTimeZone and the current user's id. The constructor
 * then assigns LoadMethod per filter, so the two filters that share a layout still load
 * differently.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

// #BEGIN_NONGENERATED_REGION USING
// #END_NONGENERATED_REGION

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvReportDepartmentExpenditureCollection : PersistentEntityCollection<QvReportDepartmentExpenditure>
    {
        /// <summary>
        /// With no arguments nothing is converted, and the search load method is chosen by default.
        /// </summary>
        public QvReportDepartmentExpenditureCollection() : base()
        {
            // #BEGIN_NONGENERATED_REGION SET_LOAD_METHOD_DEFAULT_EMPTY_LOAD_CONTSTRUCTOR
            LoadMethod = "BySearchParameters";
            // #END_NONGENERATED_REGION
        }

        /// <summary>
        /// The argument count is checked before this body runs; a mismatch throws and no object is
        /// created.
        /// </summary>
        public QvReportDepartmentExpenditureCollection(Filter filter, params object[] args) :
            base(ConvertIntoMethodParams(filter, args))
        {
            switch(filter)
            {
                case Filter.BySearchParameters:
                {
                    // #BEGIN_NONGENERATED_REGION SET_LOAD_METHOD_BYSEARCHPARAMETERS_EXECUTE_BYCODE_CONTSTRUCTOR
                    LoadMethod = "BySearchParameters";
                    // #END_NONGENERATED_REGION
                    break;
                }
                // This filter takes the same parameters as BySearchParameters; only the load
                // method name set here separates the two.
                case Filter.ByDepartmentBudgetSearchParameters:
                {
                    // #BEGIN_NONGENERATED_REGION SET_LOAD_METHOD_BYDEPARTMENTBUDGETSEARCHPARAMETERS_CONTSTRUCTOR
					LoadMethod = "ByDepartmentBudgetSearchParameters";
					// #END_NONGENERATED_REGION
					break;
                }
                case Filter.BySearchParametersForExpenditureAndInvoiced:
                {
                    // #BEGIN_NONGENERATED_REGION SET_LOAD_METHOD_BYEXPENDITUREANDINVOICED_CONTSTRUCTOR
                    LoadMethod = "BySearchParametersForExpenditureAndInvoiced";
                    // #END_NONGENERATED_REGION
                    break;
                }
                // Reached only for integers cast to Filter outside its three members.
                default:
                {
                    // #BEGIN_NONGENERATED_REGION SET_LOAD_METHOD_DEFAULT_FILTERED_CONTSTRUCTOR
                    LoadMethod = "BySearchParameters";
                    // #END_NONGENERATED_REGION
                    break;
                }
            }
        }

        protected QvReportDepartmentExpenditureCollection(params KeyValuePair<string, object>[] methodParams) : 
            base(methodParams)
        {
        }

        protected QvReportDepartmentExpenditureCollection(string methodName, params KeyValuePair<string, object>[] methodParams) :
            base(methodName, methodParams)
        {
        }

        /// <summary>
        /// Returns null when no arguments are given and an empty array for a filter with no case;
        /// the shared ten-argument layout yields thirteen pairs and the two-argument layout yields
        /// five.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            #region Constants

            if(args.Count() == 0) return null;

            #endregion
            #region Locals
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            #endregion
            #region Logic

            switch(filter)
            {
                case Filter.BySearchParameters:
                // Stacked case labels: both filters fall into this block and must supply exactly
                // ten arguments.
                case Filter.ByDepartmentBudgetSearchParameters:
                {
                    if(args.Count() != 10) throw new Exception("Wrong number of parameters for query!");

                    // Positions 0 to 5 map to Code, Name, CompanyId, Location, AccountLimit and
                    // Status; 6 and 7 to From and To; 8 to ParentDepartmentId; 9 to
                    // IncludeArchived.
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[0]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[1]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[2]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION, args[3]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.ACCOUNT_LIMIT, args[4]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[5]));

                    // Offset is the hour component of the gap between local time in the default
                    // zone and the same UTC instant; at UTC+2, 10:00 UTC becomes 12:00 and Offset
                    // is 2.
                    var utcNow = DateTime.UtcNow;
                    var dateTimeNowUtc = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (dateTimeNowUtc - utcNow).Hours));

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.FROM, args[6]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.TO, args[7]));

                    // Taken from User.CurrentUser rather than from args, so this pair always names
                    // the signed-in user.
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.PARENT_DEPARTMENT_ID, args[8]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[9]));

                    break;
                }
                case Filter.BySearchParametersForExpenditureAndInvoiced:
                {
                    // Only CompanyId and DepartmentId come from the caller; no From, To or archive
                    // flag is sent for this filter.
                    if(args.Count() != 2) throw new Exception("Wrong number of parameters for query!");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[0]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[1]));

                    // The clock is read again in this block's own scope, so Now and Offset here
                    // come from a single UTC reading within this call.
                    var utcNow = DateTime.UtcNow;
                    var dateTimeNowUtc = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (dateTimeNowUtc - utcNow).Hours));

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    break;
                }
                default:
                {
                    // #BEGIN_NONGENERATED_REGION CONVERT_INTO_METHOD_DEFAULT_PARAMS
                    // #END_NONGENERATED_REGION
                    break;
                }
            }


            return parameters.ToArray();
            #endregion
        }
        #region Constants

        public enum Filter
        {
            BySearchParameters,
            // #BEGIN_NONGENERATED_REGION ENUM FILTER_ITEMS
            ByDepartmentBudgetSearchParameters,
            BySearchParametersForExpenditureAndInvoiced,
        }

        /// <summary>
        /// Key strings for the pairs; CompanyId and DepartmentId are the only keys the two-argument
        /// layout fills from args.
        /// </summary>
        internal struct SearchArgs
        {
            public const string COMPANY_ID = "CompanyId";
            public const string CODE = "Code";
            public const string NAME = "Name";
            public const string LOCATION = "Location";
            public const string ACCOUNT_LIMIT = "AccountLimit";
            public const string STATUS = "Status";
            public const string NOW = "Now";
            public const string OFFSET = "Offset";
            public const string FROM = "From";
            public const string TO = "To";
            public const string SUPPLIER_ID = "SupplierId";
            public const string USER_ID = "UserID";
            public const string PARENT_DEPARTMENT_ID = "ParentDepartmentId";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string DEPARTMENT_ID = "DepartmentId";
        }
        #endregion
        // #END_NONGENERATED_REGION
        // #BEGIN_NONGENERATED_REGION EXTERNAL METHODS
        // #END_NONGENERATED_REGION
    }
}
