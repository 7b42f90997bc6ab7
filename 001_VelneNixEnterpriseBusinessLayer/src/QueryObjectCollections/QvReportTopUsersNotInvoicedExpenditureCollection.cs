/*
 * Produces the parameters for a top-users not-invoiced expenditure report and passes them to the
 * PersistentEntityCollection base, always with LoadMethod "BySearchParameters". The filter
 * constructor builds the parameters in its base initializer and only then sets the load method.
 * Validation failures therefore stop construction entirely. Two caller-supplied dates are combined
 * with the current UTC time, the whole-hour offset of PcStaticProxy.DefaultTimeZone and the
 * current user's id.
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

    public class QvReportTopUsersNotInvoicedExpenditureCollection : PersistentEntityCollection<Qo.QvReportTopUsersNotInvoicedExpenditure>
    {
        public QvReportTopUsersNotInvoicedExpenditureCollection()
               : base()
        {
            LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// Each branch assigns the same LoadMethod, so even an undefined Filter cast loads by
        /// search parameters.
        /// </summary>
        public QvReportTopUsersNotInvoicedExpenditureCollection(Filter filter, params object[] args)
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
        /// Lets subclasses hand a prepared parameter array, optionally with a method name, directly
        /// to the base with no count check.
        /// </summary>
        protected QvReportTopUsersNotInvoicedExpenditureCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        { }

        protected QvReportTopUsersNotInvoicedExpenditureCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        { }

        /// <summary>
        /// For a Filter value outside the enum the switch does nothing and an empty array is
        /// returned.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            var list = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.BySearchParameters:
                    // Exactly two args, date-from then date-to, are accepted; any other count
                    // throws inside the base initializer.
                    if (args.Count() == 2)
                    {
                        DateTime now = DateTime.UtcNow;
                        DateTime localNow = TimeZoneInfo.ConvertTimeFromUtc(now, PcStaticProxy.DefaultTimeZone);

                        list.Add(new KeyValuePair<string, object>(SearchArgs.NOW, now));
                        // Only whole hours survive TimeSpan.Hours. For example, UTC+10:30 yields
                        // 10 and UTC-03:30 yields -3, with daylight saving included because the
                        // current instant is converted.
                        list.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (localNow - now).Hours));
                        list.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, StaticProxy.UserManager.CurrentUser.Id));
                        // The two dates pass through as given, so a null bound is sent as null,
                        // not DBNull.Value.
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
