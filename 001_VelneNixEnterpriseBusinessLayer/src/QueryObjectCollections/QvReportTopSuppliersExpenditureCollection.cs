/*
 * Builds the parameters for a top-suppliers expenditure report query and hands them to the
 * PersistentEntityCollection base, with LoadMethod set to "BySearchParameters". The filter
 * constructor calls ConvertIntoMethodParams inside its base initializer. Argument validation, the
 * UTC clock read, the time-zone offset and the current user's id are therefore all captured before
 * the constructor body assigns LoadMethod. Callers supply only the two date bounds; the other
 * three values come from process-wide state read at construction time.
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

    public class QvReportTopSuppliersExpenditureCollection : PersistentEntityCollection<Qo.QvReportTopSuppliersExpenditure>
    {
        public QvReportTopSuppliersExpenditureCollection()
               : base()
        {
            LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// Both branches of the switch assign the same LoadMethod. Any Filter value, including an
        /// undefined cast, therefore loads by search parameters.
        /// </summary>
        public QvReportTopSuppliersExpenditureCollection(Filter filter, params object[] args)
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
        /// Lets derived classes pass an already built parameter array, or a method name with one,
        /// straight to the base without the count check.
        /// </summary>
        protected QvReportTopSuppliersExpenditureCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        { }

        protected QvReportTopSuppliersExpenditureCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        { }

        /// <summary>
        /// A Filter value outside the enum skips the switch and yields an empty array rather than
        /// an exception.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            var list = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.BySearchParameters:
                    // Exactly two args are required: date-from, then date-to. Any other count
                    // throws before the base constructor runs, so no collection is created.
                    if (args.Count() == 2)
                    {
                        DateTime now = DateTime.UtcNow;
                        DateTime localNow = TimeZoneInfo.ConvertTimeFromUtc(now, PcStaticProxy.DefaultTimeZone);

                        list.Add(new KeyValuePair<string, object>(SearchArgs.NOW, now));
                        // TimeSpan.Hours keeps only the whole-hour component. A zone at UTC+05:30
                        // yields 5 and one at UTC-03:30 yields -3, so the minutes of a fractional
                        // offset are lost. Daylight saving is reflected because the conversion
                        // uses the current instant.
                        list.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (localNow - now).Hours));
                        list.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, StaticProxy.UserManager.CurrentUser.Id));
                        // The dates are passed through unchanged, so a null bound stays null
                        // rather than becoming DBNull.Value.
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
