/*
 * Builds named query parameters for user expenditure reports from a Filter and positional
 * arguments, and sets the load method the base collection will use. ConvertIntoMethodParams runs
 * in the base initializer and knows two layouts. One is an eleven-argument user search for
 * BySearchParameters and the other is a two-argument company and user lookup for
 * BySearchParametersForExpenditureAndInvoiced; each is followed by the current UTC time, the
 * default zone's whole-hour offset and the current user's id. Other Filter members given arguments
 * produce an empty parameter array and the BySearchParameters load method. The parameterless and
 * object-array constructors call the base with no parameters and only set the load method.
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
    public class QvReportUserExpenditureCollection : PersistentEntityCollection<QvReportUserExpenditure>
    {
        /// <summary>
        /// A call whose first argument is a Filter binds here rather than to the params object[]
        /// constructor, because the exact Filter parameter is the better overload match.
        /// </summary>
        public QvReportUserExpenditureCollection(Filter filter, params object[] args) :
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
                // Uses the short two-argument layout and its own load method.
                case Filter.BySearchParametersForExpenditureAndInvoiced:
                {
                    // #BEGIN_NONGENERATED_REGION SET_LOAD_METHOD_BYEXPENDITUREANDINVOICED_CONTSTRUCTOR
                    LoadMethod = "BySearchParametersForExpenditureAndInvoiced";
                    // #END_NONGENERATED_REGION
                    break;
                }
                // ByDepartments, ByCompanies and BySuppliers have no case of their own and land
                // here with the search load method.
                default:
                {
                    // #BEGIN_NONGENERATED_REGION SET_LOAD_METHOD_DEFAULT_FILTERED_CONTSTRUCTOR
                    LoadMethod = "BySearchParameters";
                    // #END_NONGENERATED_REGION
                    break;
                }
            }
        }

        /// <summary>
        /// Selects BySearchParameters while passing nothing to the base.
        /// </summary>
        public QvReportUserExpenditureCollection() : base()
        {
            // #BEGIN_NONGENERATED_REGION SET_LOAD_METHOD_DEFAULT_EMPTY_LOAD_CONTSTRUCTOR
            LoadMethod = "BySearchParameters";
            // #END_NONGENERATED_REGION
        }

        public QvReportUserExpenditureCollection(params object[] args) : base()
        {
            // #BEGIN_NONGENERATED_REGION SET_LOAD_METHOD_DEFAULT_ONLY_ARGS_CONTSTRUCTOR
            LoadMethod = "BySearchParameters";
            // #END_NONGENERATED_REGION
        }

        /// <summary>
        /// Returns null for no arguments, fourteen pairs for the eleven-argument search, five pairs
        /// for the two-argument lookup, and an empty array for any other filter.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            #region Constants
            // An empty argument list short-circuits to null before any filter check, so even
            // BySearchParameters with no arguments does not throw.
            if(args.Count() == 0) return null;

            #endregion
            #region Locals
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            #endregion
            #region Logic

            switch(filter)
            {
                case Filter.BySearchParameters:
                {
                    // Positions 0 to 7 are UserName, FirstName, LastName, Phone, Comment,
                    // DepartmentId, RoleId and Status; 8 and 9 are From and To; 10 is
                    // IncludeArchived.
                    if(args.Count() != 11) throw new Exception("Wrong number of parameters for query!");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.USERNAME, args[0]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.FIRSTNAME, args[1]));

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.LASTNAME, args[2]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.PHONE, args[3]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.COMMENT, args[4]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[5]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.ROLE_ID, args[6]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[7]));

                    // For a default zone at UTC+1, 08:00 UTC reads 09:00 locally and Offset is 1;
                    // TimeSpan.Hours keeps only the hour part of that gap.
                    var utcNow = DateTime.UtcNow;
                    var dateTimeNowUtc = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (dateTimeNowUtc - utcNow).Hours));

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.FROM, args[8]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.TO, args[9]));

                    // UserID is always the signed-in user from User.CurrentUser, independent of
                    // the user fields searched above.
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[10]));
                    break;
                }
                case Filter.BySearchParametersForExpenditureAndInvoiced:
                {
                    // The second argument goes under UserByID, while UserID below still carries
                    // User.CurrentUser, so two user ids travel together in this layout.
                    if(args.Count() != 2) throw new Exception("Wrong number of parameters for query!");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[0]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.USERBY_ID, args[1]));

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

        /// <summary>
        /// The members after BySearchParameters sit in the editable region; only BySearchParameters
        /// and BySearchParametersForExpenditureAndInvoiced have conversion cases.
        /// </summary>
        public enum Filter
        {
            BySearchParameters,
            // #BEGIN_NONGENERATED_REGION ENUM FILTER_ITEMS
            ByDepartments,
            ByCompanies,
            BySuppliers,
            BySearchParametersForExpenditureAndInvoiced,
        }

        /// <summary>
        /// UserByID carries the caller's user argument, while UserID carries the current user.
        /// </summary>
        internal struct SearchArgs
        {
            public const string USERNAME = "UserName";
            public const string FIRSTNAME = "FirstName";
            public const string LASTNAME = "LastName";
            public const string STATUS = "Status";
            public const string ROLE_ID = "RoleId";
            public const string DEPARTMENT_ID = "DepartmentId";
            public const string COMPANY_ID = "CompanyId";
            public const string PHONE = "Phone";
            public const string COMMENT = "Comment";
            public const string NOW = "Now";
            public const string OFFSET = "Offset";
            public const string FROM = "From";
            public const string TO = "To";
            public const string SUPPLIER_ID = "SupplierId";
            public const string USER_ID = "UserID";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string USERBY_ID = "UserByID";
        }
        #endregion
        // #END_NONGENERATED_REGION
        // #BEGIN_NONGENERATED_REGION EXTERNAL METHODS
        // #END_NONGENERATED_REGION
    }
}
