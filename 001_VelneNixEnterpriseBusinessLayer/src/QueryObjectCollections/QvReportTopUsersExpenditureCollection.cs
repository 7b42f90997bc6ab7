/*
 * Assembles the parameters for a top-users expenditure report query and passes them to the
 * PersistentEntityCollection base with LoadMethod "BySearchParameters". ConvertIntoMethodParams
 * runs in the base initializer of the filter constructor. A wrong argument count therefore throws
 * before any base state exists. Callers give a date range; the code adds the current UTC time, the
 * whole-hour offset of PcStaticProxy.DefaultTimeZone and the current user's id at construction
 * time.
 */
namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    using Qo = QueryObjects;

    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using VelneNix.Shared.BusinessLayer;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VelneNix.Enterprise.BusinessLayer.Shared;

    public class QvReportTopUsersExpenditureCollection : PersistentEntityCollection<Qo.QvReportTopUsersExpenditure>
    {
        public QvReportTopUsersExpenditureCollection()
               : base()
        {
            LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// Both switch branches set the same LoadMethod, so every Filter value, defined or not,
        /// loads by search parameters.
        /// </summary>
        public QvReportTopUsersExpenditureCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break;
                default:
                    LoadMethod = "BySearchParameters";
                    break;
            }
        }

        /// <summary>
        /// For derived classes that already hold a built parameter array; these skip all
        /// validation.
        /// </summary>
        protected QvReportTopUsersExpenditureCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        { }

        protected QvReportTopUsersExpenditureCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        { }

        /// <summary>
        /// An undefined Filter value bypasses the only case and returns an empty array.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            var list = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.BySearchParameters:
                    // The args must be exactly date-from and date-to in that order; any other
                    // count throws a generic Exception.
                    if (args.Count() == 2)
                    {
                        DateTime now = DateTime.UtcNow;
                        DateTime localNow = TimeZoneInfo.ConvertTimeFromUtc(now, PcStaticProxy.DefaultTimeZone);

                        list.Add(new KeyValuePair<string, object>(SearchArgs.NOW, now));
                        // TimeSpan.Hours drops minutes and keeps the sign. UTC+05:45 becomes 5 and
                        // UTC-02:30 becomes -2. The offset is taken at the current instant, so
                        // daylight saving is included.
                        list.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (localNow - now).Hours));
                        list.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, StaticProxy.UserManager.CurrentUser.Id));
                        // Dates are forwarded as given; nulls are not turned into DBNull.Value.
                        list.Add(new KeyValuePair<string, object>(SearchArgs.DATE_FROM, args[0]));
                        list.Add(new KeyValuePair<string, object>(SearchArgs.DATE_TO, args[1]));
                    }
                    else
                    {
                        throw new Exception("Wrong number of parameters for query!");
                    }
                    break;
            }

            return list.ToArray();
        }

        public enum Filter
        {
            BySearchParameters = 0,
        }

        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string NOW = "Now";
            public const string OFFSET = "Offset";
            public const string DATE_FROM = "DateFrom";
            public const string DATE_TO = "DateTo";
        }
    }
}
