/*
 * Produces the parameter array and LoadMethod name handed to the base PersistentEntityCollection
 * for QueryObjects.QvReportTopItemsExpenditure rows. The Filter constructor computes its base
 * argument through the static ConvertIntoMethodParams, so argument checking happens before its own
 * body runs. The generated pairs start with the current UTC time, the default time zone's
 * whole-hour offset and the current user's Id, then add the caller's date range. The parameterless
 * and Filter constructors both set LoadMethod to BySearchParameters, while SearchArgs provides
 * each key.
 */
using System.Collections.Generic;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    /// <summary>
    ///     Producction Collection
    /// </summary>
    public class QvReportTopItemsExpenditureCollection : PersistentEntityCollection<QueryObjects.QvReportTopItemsExpenditure>
    {
        #region Constructors

        /// <summary>Will run the Get</summary>
        public QvReportTopItemsExpenditureCollection()
            : base(new KeyValuePair<string, object>[0])
        {
            // The base receives an empty array, so no time, offset, user or date entries exist;
            // only the method name is stored.
            LoadMethod = "BySearchParameters";
        }

        /// <summary>
        ///     Will run the specified productionand query method using the parameters set out in the array passed in.
        /// </summary>
        /// <param name="filter">Query to run</param>
        /// <param name="args">Arguments for the query</param>
        public QvReportTopItemsExpenditureCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // By now the base call has built, or refused to build, the parameters. Both branches
            // of the switch produce the same LoadMethod, so the filter makes no difference.
            switch(filter)
            {
                case Filter.BySearchParameters:
                    // nothing to do here
                    break;
                default:
                    // Only a non-member value cast to Filter gets here, with an empty parameter
                    // array already passed to the base.
                    LoadMethod = "BySearchParameters";
                    return;
            }

            LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// Forwards pairs supplied by a subclass; LoadMethod keeps whatever the base gave it.
        /// </summary>
        protected QvReportTopItemsExpenditureCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
        }

        /// <summary>
        /// Gives a subclass control of the method name passed to the base; LoadMethod is not set.
        /// </summary>
        protected QvReportTopItemsExpenditureCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }
        #endregion Constructors

        #region Public Members
        /// <summary>
        /// BySearchParameters is the sole member and the sole case with a parameter layout.
        /// </summary>
        public enum Filter
        {
            BySearchParameters,
        }
        #endregion Public Members

        #region Private Members
        /// <summary>
        /// Collects pairs in order, placing the computed entries before the caller's two dates.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            var methodParams = new List<KeyValuePair<string, object>>();

            switch(filter)
            {
                case Filter.BySearchParameters:
                    // Only two arguments pass, the from and to dates, and they are stored untyped,
                    // so three arguments or none both throw.
                    if(args.Length == 2)
                    {
                        var now = System.DateTime.UtcNow;
                        // The offset is derived from the same instant recorded as Now, keeping
                        // them aligned.
                        var offset = System.TimeZoneInfo.ConvertTimeFromUtc(now, BusinessLayer.Shared.PcStaticProxy.DefaultTimeZone);

                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOW, now));
                        // Hours truncates to whole hours, so a UTC+10:30 zone yields 10 and UTC-5
                        // yields -5. The offset reflects daylight saving at the moment of the
                        // call.
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (offset - now).Hours));
                        // The Id comes from the user who is current when this runs.
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, VelneNix.Shared.BusinessLayer.StaticProxy.UserManager.CurrentUser.Id));

                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DATE_FROM, args[0]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DATE_TO, args[1]));
                    }
                    else
                    {
                        // A general System.Exception with no narrower type for callers to catch.
                        throw new System.Exception("Wrong number of parameters for query!");
                    }
                    break;
                default:
                    // Other filter values produce an empty result rather than an error.
                    break;
            }

            // Order: Now, Offset, UserId, DateFrom, DateTo.
            return methodParams.ToArray();
        }
        #endregion Private Members

        #region Structures
        /// <summary>
        /// Key names for each pair; a changed string changes what the base receives.
        /// </summary>
        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string NOW = "Now";
            public const string OFFSET = "Offset";
            public const string DATE_FROM = "DateFrom";
            public const string DATE_TO = "DateTo";
        }
        #endregion Structures
    }
}
