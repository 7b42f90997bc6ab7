/*
 * Prepares the parameters for a department export query and picks the load routine of the base
 * collection. For BySearchParameters, ConvertIntoMethodParams takes eleven positional values and
 * inserts two computed ones, the current UTC time and the default time zone's hour offset, before
 * the final Attributes value. The constructor body then maps the filter to a LoadMethod name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections {
    public class QvDepartmentExportToCsvCollection : PersistentEntityCollection<QueryObjects.QvDepartmentExportToCsv> {

        /// <summary>
        /// Gives the base an empty parameter array; no LoadMethod is set in this class.
        /// </summary>
        public QvDepartmentExportToCsvCollection() : base(new KeyValuePair<string, Object>[] { }) {
        }

        /// <summary>
        /// Parameters are built before this body runs, so a wrong count throws before LoadMethod is
        /// set. An undefined Filter value selects All here and gets an empty parameter array.
        /// </summary>
        public QvDepartmentExportToCsvCollection(QvDepartmentExportToCsvCollection.Filter filter, params Object[] args) : base(QvDepartmentExportToCsvCollection.ConvertIntoMethodParams(filter, args)) {
            switch (filter) {
                case Filter.BySearchParameters:
                    this.LoadMethod = "BySearchParameters";
                    break;
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// ConvertIntoMethodParams writes these strings as literals instead of referring to the
        /// constants.
        /// </summary>
        internal struct SearchArgs {
            public const string COMPANY_ID = "CompanyId";
            public const string ACCOUNT_ID = "AccountID";
            public const string USER_CREATED_ID = "CreatedById";
            public const string SEARCH_STRING = "SearchString";
            public const string ONLY_VALID = "OnlyValid";
            public const string USER_ID = "UserId";
            public const string CODE = "Code";
            public const string NAME = "Name";
            public const string LOCATION = "Location";
            public const string ACCOUNT_LIMIT = "AccountLimit";
            public const string STATUS = "Status";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string ID_COLLECTION = "IdCollection";
            public const string NOW = "Now";
            public const string OFFSET = "Offset";
            public const string TERM = "Term";
            public const string PARENT_ID = "ParentDepartmentId";
            public const string ACCOUNTLIMITFROM = "AccountLimitFrom";
            public const string ACCOUNTLIMITTO = "AccountLimitTo";
            public const string ATTRIBUTES = "Attributes";
        }

        public enum Filter {
            BySearchParameters
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(QvDepartmentExportToCsvCollection.Filter filter, params Object[] args) {
            // Empty args yields null, not an empty array.
            if (args.Count() == 0) return null;
            var listOfParams = new List<KeyValuePair<string, Object>>();

            switch (filter) {
                case Filter.BySearchParameters:
                    // Order is Code, Name, CompanyId, Location, AccountLimit, Status,
                    // ParentDepartmentId, AccountLimitFrom, AccountLimitTo, IncludeArchived,
                    // Attributes; values are not replaced with DBNull.Value, so nulls pass
                    // through.
                    if (args.Count() != 11) throw new Exception("Wrong number of parameters for query.");

                    // The clock is read once so that Now and Offset describe the same instant.
                    var utcNow = DateTime.UtcNow;
                    var localDateTime = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);

                    listOfParams.Add(new KeyValuePair<String, Object>("Code", args[0]));
                    listOfParams.Add(new KeyValuePair<String, Object>("Name", args[1]));
                    listOfParams.Add(new KeyValuePair<String, Object>("CompanyId", args[2]));
                    listOfParams.Add(new KeyValuePair<String, Object>("Location", args[3]));
                    listOfParams.Add(new KeyValuePair<String, Object>("AccountLimit", args[4]));
                    listOfParams.Add(new KeyValuePair<String, Object>("Status", args[5]));
                    listOfParams.Add(new KeyValuePair<String, Object>("ParentDepartmentId", args[6]));
                    listOfParams.Add(new KeyValuePair<String, Object>("AccountLimitFrom", args[7]));
                    listOfParams.Add(new KeyValuePair<String, Object>("AccountLimitTo", args[8]));
                    listOfParams.Add(new KeyValuePair<String, Object>("IncludeArchived", args[9]));
                    listOfParams.Add(new KeyValuePair<String, Object>("Now", utcNow));
                    // Subtracting UTC from the converted local time gives the zone offset as a
                    // TimeSpan, and Hours keeps only its whole-hour part: UTC+10 gives 10, UTC-5
                    // gives -5, UTC+5:30 gives 5.
                    listOfParams.Add(new KeyValuePair<String, Object>("Offset", (localDateTime - utcNow).Hours));
                    // Attributes is the last positional value, args[10], though it is added after
                    // the two computed entries.
                    listOfParams.Add(new KeyValuePair<String, Object>("Attributes", args[10]));
                    break;
                default:
                    break;
            }
            // Empty for any Filter value other than BySearchParameters.
            return listOfParams.ToArray();
        }
    }
}
