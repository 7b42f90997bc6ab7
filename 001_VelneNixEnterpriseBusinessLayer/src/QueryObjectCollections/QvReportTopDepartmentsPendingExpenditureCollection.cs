/*
 * Builds named parameters and the LoadMethod value for the base PersistentEntityCollection of
 * QueryObjects.QvReportTopDepartmentsPendingExpenditure rows. The public Filter constructor feeds
 * its arguments to the static ConvertIntoMethodParams within the base call, so they are converted
 * before the constructor body. This version expects four arguments, the date range plus a search
 * string and a result count. It puts the current UTC time, the default time zone's whole-hour
 * offset and the current user's Id before them. Both public constructors set LoadMethod to
 * BySearchParameters, and SearchArgs lists the seven key names.
 */
using System.Collections.Generic;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    /// <summary>
    ///     Producction Collection
    /// </summary>
    public class QvReportTopDepartmentsPendingExpenditureCollection : PersistentEntityCollection<QueryObjects.QvReportTopDepartmentsPendingExpenditure>
    {
        #region Constructors

        /// <summary>Will run the Get</summary>
        public QvReportTopDepartmentsPendingExpenditureCollection()
            : base(new KeyValuePair<string, object>[0])
        {
            // No parameters are passed to the base, so none of the seven SearchArgs keys, the
            // search string and result count included, are supplied.
            LoadMethod = "BySearchParameters";
        }

        /// <summary>
        ///     Will run the specified productionand query method using the parameters set out in the array passed in.
        /// </summary>
        /// <param name="filter">Query to run</param>
        /// <param name="args">Arguments for the query</param>
        public QvReportTopDepartmentsPendingExpenditureCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // The four-argument check has already run in the base call, so this body is reached
            // only with valid counts or an out-of-range filter. Both branches store the same
            // LoadMethod.
            switch(filter)
            {
                case Filter.BySearchParameters:
                    // nothing to do here
                    break;
                default:
                    // Reached only by a cast value other than BySearchParameters; its parameter
                    // array came back empty.
                    LoadMethod = "BySearchParameters";
                    return;
            }

            LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// Passes subclass-built pairs straight through and leaves LoadMethod unassigned.
        /// </summary>
        protected QvReportTopDepartmentsPendingExpenditureCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams)
        {
        }

        /// <summary>
        /// Lets a subclass give both the method name and the pairs to the base; LoadMethod is not
        /// set here.
        /// </summary>
        protected QvReportTopDepartmentsPendingExpenditureCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }
        #endregion Constructors

        #region Public Members
        /// <summary>
        /// The only member, matching the single case handled below.
        /// </summary>
        public enum Filter
        {
            BySearchParameters,
        }
        #endregion Public Members

        #region Private Members
        /// <summary>
        /// Creates seven pairs in a fixed order: three computed values, then the four caller values
        /// by position.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            var methodParams = new List<KeyValuePair<string, object>>();

            switch(filter)
            {
                case Filter.BySearchParameters:
                    // Unlike the sibling collections, this one needs exactly four arguments: from
                    // date, to date, search string and result count. For example, passing just the
                    // two dates throws.
                    if(args.Length == 4)
                    {
                        var now = System.DateTime.UtcNow;
                        // Using the same UTC instant as Now keeps both entries describing one
                        // moment.
                        var offset = System.TimeZoneInfo.ConvertTimeFromUtc(now, BusinessLayer.Shared.PcStaticProxy.DefaultTimeZone);

                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOW, now));
                        // Keeps the whole hours of the zone's UTC offset at this instant, so
                        // UTC+5:30 gives 5 and UTC-6 gives -6. Daylight saving active at call time
                        // is included.
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (offset - now).Hours));
                        // The current user's Id is read while these pairs are built.
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, VelneNix.Shared.BusinessLayer.StaticProxy.UserManager.CurrentUser.Id));

                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DATE_FROM, args[0]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DATE_TO, args[1]));
                        // The third argument is passed on as an object without any check on its
                        // type or emptiness.
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[2]));
                        // The fourth argument, for example 10, is forwarded as given; no range or
                        // type check happens here.
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NUMBER_OF_TOP_RESULTS_TO_RETURN, args[3]));
                    }
                    else
                    {
                        // A general System.Exception, so it cannot be caught separately from other
                        // failures by type.
                        throw new System.Exception("Wrong number of parameters for query!");
                    }
                    break;
                default:
                    // Unknown filter values yield an empty array.
                    break;
            }

            // Order: Now, Offset, UserId, DateFrom, DateTo, SearchString,
            // NumberOfTopResultsToReturn.
            return methodParams.ToArray();
        }
        #endregion Private Members

        #region Structures
        /// <summary>
        /// Key strings for all seven pairs; changing one changes the name the base receives.
        /// </summary>
        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string NOW = "Now";
            public const string OFFSET = "Offset";
            public const string DATE_FROM = "DateFrom";
            public const string DATE_TO = "DateTo";
            public const string SEARCH_STRING = "SearchString";
            public const string NUMBER_OF_TOP_RESULTS_TO_RETURN = "NumberOfTopResultsToReturn";
        }
        #endregion Structures
    }
}
