/*
 * Prepares the parameters for a report of top suppliers by not-invoiced expenditure and passes
 * them to the PersistentEntityCollection base, always loading with "BySearchParameters". Parameter
 * building runs in the filter constructor's base initializer, before the body sets LoadMethod. A
 * bad argument count therefore aborts construction outright. Of the five parameters, only the date
 * range comes from the caller. The current UTC time, the hour offset of
 * PcStaticProxy.DefaultTimeZone and the current user's id are added automatically.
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

    public class QvReportTopSuppliersNotInvoicedExpenditureCollection : PersistentEntityCollection<Qo.QvReportTopSuppliersNotInvoicedExpenditure>
    {
        public QvReportTopSuppliersNotInvoicedExpenditureCollection()
               : base()
        {
            LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// The switch assigns the same LoadMethod in both branches. An out-of-range Filter cast
        /// ends up with "BySearchParameters" too.
        /// </summary>
        public QvReportTopSuppliersNotInvoicedExpenditureCollection(Filter filter, params object[] args)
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
        /// Pass-through constructors for derived classes that build their own parameter array; no
        /// count check is applied.
        /// </summary>
        protected QvReportTopSuppliersNotInvoicedExpenditureCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        { }

        protected QvReportTopSuppliersNotInvoicedExpenditureCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        { }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            var list = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.BySearchParameters:
                    // The two args are read positionally as date-from and date-to. One or three
                    // args throws the generic Exception from within the base initializer.
                    if (args.Count() == 2)
                    {
                        // "Now" is sent as UTC, while the offset tells the query how far the
                        // default zone is from it.
                        DateTime now = DateTime.UtcNow;
                        DateTime localNow = TimeZoneInfo.ConvertTimeFromUtc(now, PcStaticProxy.DefaultTimeZone);

                        list.Add(new KeyValuePair<string, object>(SearchArgs.NOW, now));
                        // Only the Hours component of the difference is kept. For example,
                        // UTC+09:30 gives 9 and UTC-04:00 gives -4, so half-hour zones are
                        // truncated toward zero.
                        list.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (localNow - now).Hours));
                        list.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, StaticProxy.UserManager.CurrentUser.Id));
                        // No DBNull substitution is done here, so null dates reach the base as
                        // plain nulls.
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
