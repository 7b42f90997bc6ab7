/*
 * Builds the named parameter list for a company expenditure report query and picks the load method
 * the base collection uses. A caller passes a Filter and positional arguments, and before the
 * constructor body runs, the static ConvertIntoMethodParams turns those arguments into key/value
 * pairs named by the SearchArgs constants. It also adds three values of its own: the current UTC
 * time, the default time zone's whole-hour offset and the current user's id. The constructor body
 * then sets LoadMethod from the same Filter, while the protected constructors hand ready-made
 * pairs, with or without a method name, straight to PersistentEntityCollection.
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
    public class QvReportCompanyExpenditureCollection : PersistentEntityCollection<QvReportCompanyExpenditure>
    {
        /// <summary>
        /// Parameterless construction passes no parameters to the base and still selects the
        /// BySearchParameters load method.
        /// </summary>
        public QvReportCompanyExpenditureCollection() : base()
        {
            // #BEGIN_NONGENERATED_REGION SET_LOAD_METHOD_DEFAULT_EMPTY_LOAD_CONTSTRUCTOR
            LoadMethod = "BySearchParameters";
            // #END_NONGENERATED_REGION
        }

        /// <summary>
        /// A wrong argument count throws from ConvertIntoMethodParams inside the base initializer,
        /// so construction fails before LoadMethod is ever assigned.
        /// </summary>
        public QvReportCompanyExpenditureCollection(Filter filter, params object[] args) :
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
                // This Filter has a single member, so this branch is reached only by casting an
                // undefined integer to Filter, and it keeps the same load method.
                default:
                {
                    // #BEGIN_NONGENERATED_REGION SET_LOAD_METHOD_DEFAULT_FILTERED_CONTSTRUCTOR
                    LoadMethod = "BySearchParameters";
                    // #END_NONGENERATED_REGION
                    break;
                }
            }
        }

        protected QvReportCompanyExpenditureCollection(params KeyValuePair<string, object>[] methodParams) : 
            base(methodParams)
        {
        }

        protected QvReportCompanyExpenditureCollection(string methodName, params KeyValuePair<string, object>[] methodParams) :
            base(methodName, methodParams)
        {
        }

        /// <summary>
        /// Returns null for an empty argument list and an empty array for a filter with no case;
        /// otherwise it returns one pair per argument plus three computed pairs, so eight arguments
        /// give eleven pairs in the order added.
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
                {
                    // The eight positions are fixed: 0 to 4 are Code, Name, Address, Phone and
                    // Status, 5 and 6 are From and To, and 7 is IncludeArchived.
                    if(args.Count() != 8) throw new Exception("Wrong number of parameters for query!");

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[0]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[1]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.ADDRESS, args[2]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.PHONE, args[3]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[4]));

                    // The offset uses PcStaticProxy.DefaultTimeZone rather than the machine's
                    // zone; for a zone at UTC-5, a 14:00 UTC reading converts to 09:00 and Offset
                    // becomes -5.
                    var utcNow = DateTime.UtcNow;
                    var dateTimeNowUtc = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow));
                    // Only whole hours are kept, so a zone at UTC+5:30 sends 5 and drops the half
                    // hour. The same UTC reading is used for both sides of the difference.
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (dateTimeNowUtc - utcNow).Hours));

                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.FROM, args[5]));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.TO, args[6]));
                    // The user id is read from User.CurrentUser at construction time rather than
                    // taken from the caller's arguments.
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, User.CurrentUser.Id));
                    parameters.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[7]));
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
            // #END_NONGENERATED_REGION
        }

        /// <summary>
        /// Key names for each pair built above; the string values, not the constant names, are what
        /// the base receives.
        /// </summary>
        internal struct SearchArgs
        {
            public const string CODE = "Code";
            public const string NAME = "Name";
            public const string ADDRESS = "Address";
            public const string PHONE = "Phone";
            public const string STATUS = "Status";
            public const string NOW = "Now";
            public const string OFFSET = "Offset";
            public const string FROM = "From";
            public const string TO = "To";
            public const string SUPPLIER_ID = "SupplierId";
            public const string USER_ID = "UserID";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
        }
        #endregion
        // #BEGIN_NONGENERATED_REGION EXTERNAL METHODS
        // #END_NONGENERATED_REGION
    }
}
