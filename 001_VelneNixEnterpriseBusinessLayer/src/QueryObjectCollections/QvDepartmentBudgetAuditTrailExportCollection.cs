/*
 * Builds a collection of QvDepartmentBudgetAuditTrailExport records for a single search filter.
 * ConvertIntoMethodParams runs in the base initializer and checks for exactly twelve arguments. It
 * then adds two values of its own, the current UTC time and the whole-hour offset of the default
 * time zone, to the named pairs handed to the base. After that, the constructor body sets
 * LoadMethod. Protected constructors let derived types supply named parameters directly, with or
 * without a method name.
 */
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvDepartmentBudgetAuditTrailExportCollection : PersistentEntityCollection<QvDepartmentBudgetAuditTrailExport>
    {
        public enum Filter
        {
            BySearchParameters
        }

        internal struct SearchArgs
        {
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
            public const string PARENT_ID = "ParentDepartmentId";
            public const string STATUS = "Status";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
            public const string ID_COLLECTION = "IdCollection";
            /// <summary>
            /// Now and Offset are never caller arguments; ConvertIntoMethodParams fills them from
            /// the clock.
            /// </summary>
            public const string NOW = "Now";
            public const string OFFSET = "Offset";
            public const string ID = "Id";
            public const string TERM = "Term";
            public const string ACCOUNTLIMITFROM = "AccountLimitFrom";
            public const string ACCOUNTLIMITTO = "AccountLimitTo";
            public const string INTEGRATION_HISTORY_ID = "IntegrationHistoryId";
            public const string ATTRIBUTES = "Attributes";
            public const string IMPORTED_STATUS = "ImportedStatus";
        }

        /// <summary>
        /// Passes an empty, non-null array and leaves LoadMethod to the base.
        /// </summary>
        public QvDepartmentBudgetAuditTrailExportCollection() : base(Array.Empty<KeyValuePair<string, object>>()) { }

        public QvDepartmentBudgetAuditTrailExportCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters"; break;
                // Only a Filter value cast from an out-of-range integer reaches this branch. It
                // loads as All, with an empty parameter array, or null when no arguments were
                // given.
                default: LoadMethod = "All"; break;
            }
        }

        /// <summary>
        /// Lets a derived type pass named parameters straight to the base without the
        /// twelve-argument check or the clock values.
        /// </summary>
        protected QvDepartmentBudgetAuditTrailExportCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        protected QvDepartmentBudgetAuditTrailExportCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // With no arguments this returns null before the twelve-count check, so no Now or
            // Offset pair is produced either.
            if (args.Count() == 0) return null;

            var result = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.BySearchParameters:
                    // Twelve caller arguments become fourteen pairs: arguments 0 to 9, then Now
                    // and Offset, then arguments 10 and 11 as Attributes and ImportedStatus.
                    if (args.Count() != 12) throw new Exception("Wrong number of parameters!");
                    // UtcNow is read once so that the Now value and the offset are derived from
                    // the same instant.
                    var utcNow = DateTime.UtcNow;
                    // The conversion uses the current instant, so the offset reflects the default
                    // zone's daylight-saving state now, not at any other date.
                    var now = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
                    result.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[0]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[1]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[2]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION, args[3]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.ACCOUNT_LIMIT, args[4]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[5]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.PARENT_ID, args[6]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.ACCOUNTLIMITFROM, args[7]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.ACCOUNTLIMITTO, args[8]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[9]));
                    // Now carries the UTC instant; the local time computed above serves only to
                    // derive the offset.
                    result.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow));
                    // Whole-hour difference between local and UTC, taken from the same UtcNow read;
                    // e.g. a UTC-5 zone gives -5. Fractional-hour zones lose their minutes.
                    result.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (now - utcNow).Hours));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.ATTRIBUTES, args[10]));
                    result.Add(new KeyValuePair<string, object>(SearchArgs.IMPORTED_STATUS, args[11]));
                    break;
            }

            return result.ToArray();
        }
    }
}
