/*
 * Supplies the parameter array and LoadMethod name that the base PersistentEntityCollection is
 * given for QueryObjects.QvReportTopDepartmentsNotInvoicedExpenditure rows. Arguments given to the
 * Filter constructor pass through the static ConvertIntoMethodParams inside the base call, so
 * conversion and validation finish before the body runs. Each resulting array begins with the
 * current UTC time, the whole-hour offset of the default time zone and the current user's Id, and
 * ends with the caller's from and to dates. Both public constructors assign LoadMethod as
 * BySearchParameters, and keys come from SearchArgs.
 */
using System.Collections.Generic;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    /// <summary>
    ///     Producction Collection
    /// </summary>
    public class QvReportTopDepartmentsNotInvoicedExpenditureCollection : PersistentEntityCollection<QueryObjects.QvReportTopDepartmentsNotInvoicedExpenditure>
    {
        #region Constructors

        /// <summary>Will run the Get</summary>
        public QvReportTopDepartmentsNotInvoicedExpenditureCollection()
            : base(new KeyValuePair<string, object>[0])
        {
            // The base gets zero parameters here, so the time, offset, user and date entries are
            // all missing; only the method name is set.
            LoadMethod = "BySearchParameters";
        }

        /// <summary>
        ///     Will run the specified productionand query method using the parameters set out in the array passed in.
        /// </summary>
        /// <param name="filter">Query to run</param>
        /// <param name="args">Arguments for the query</param>
        public QvReportTopDepartmentsNotInvoicedExpenditureCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // The parameter array was produced in the base call before this body, so a bad
            // argument count never reaches the switch. Each branch sets the same name, making the
            // filter irrelevant to LoadMethod.
            switch(filter)
            {
                case Filter.BySearchParameters:
                    // nothing to do here
                    break;
                default:
                    // Entered only by an integer cast to Filter that is not BySearchParameters;
                    // such a value built an empty parameter array.
                    LoadMethod = "BySearchParameters";
                    return;
            }

            LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// Accepts pairs prepared by a subclass and passes them through unchanged; no LoadMethod is
        /// set here.
        /// </summary>
        protected QvReportTopDepartmentsNotInvoicedExpenditureCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
        }

        /// <summary>
        /// A subclass can name the method explicitly through this constructor; LoadMethod is not
        /// assigned.
        /// </summary>
        protected QvReportTopDepartmentsNotInvoicedExpenditureCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }
        #endregion Constructors

        #region Public Members
        /// <summary>
        /// Holds only BySearchParameters, the single layout ConvertIntoMethodParams fills.
        /// </summary>
        public enum Filter
        {
            BySearchParameters,
        }
        #endregion Public Members

        #region Private Members
        /// <summary>
        /// Returns named pairs with the three computed entries ahead of the caller's entries.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            var methodParams = new List<KeyValuePair<string, object>>();

            switch(filter)
            {
                case Filter.BySearchParameters:
                    // Zero, one or more than two arguments all throw. The two accepted values are
                    // forwarded without a type check.
                    if(args.Length == 2)
                    {
                        var now = System.DateTime.UtcNow;
                        // Converting the very instant stored as Now keeps the offset and the
                        // timestamp in step.
                        var offset = System.TimeZoneInfo.ConvertTimeFromUtc(now, BusinessLayer.Shared.PcStaticProxy.DefaultTimeZone);

                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOW, now));
                        // Hours discards the minutes of the offset, so UTC+5:30 becomes 5 and
                        // UTC-7 becomes -7. Daylight saving in effect when this runs is included.
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (offset - now).Hours));
                        // Reads the Id of the current user at the moment the parameters are built.
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, VelneNix.Shared.BusinessLayer.StaticProxy.UserManager.CurrentUser.Id));

                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DATE_FROM, args[0]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DATE_TO, args[1]));
                    }
                    else
                    {
                        // Only the general System.Exception type marks this failure.
                        throw new System.Exception("Wrong number of parameters for query!");
                    }
                    break;
                default:
                    // Unrecognised filter values leave the list empty.
                    break;
            }

            // Resulting order is Now, Offset, UserId, DateFrom, DateTo.
            return methodParams.ToArray();
        }
        #endregion Private Members

        #region Structures
        /// <summary>
        /// Names for each pair; altering a string alters the key the base receives.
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
