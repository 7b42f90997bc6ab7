/*
 * Loads typed collections of ReportFavorite entities: all of them, those the All-Valid load method
 * returns, or one report's favourites for the signed-in user. The filter constructor builds named
 * parameters through ConvertIntoMethodParams before the PersistentEntityCollection base
 * constructor runs, then stores the load method name. ByReportAndUser draws the user from
 * User.CurrentUser, so its result depends on who is signed in when the collection is constructed.
 * The parameter-free constructor sets LoadMethod to "All", and the protected constructors forward
 * prepared parameters.
 */
namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    #region Using directives

    using System;
    using System.Linq;
    using System.Collections.Generic;

    using VelneNix.Shared.BusinessLayer.Entities.Base;

    using VelneNix.Enterprise.BusinessLayer.Objects;

    #endregion

    /// <summary>
    /// Collection class for ReportFavorite
    /// </summary>
    public class ReportFavoriteCollection : PersistentEntityCollection<ReportFavorite>
    {
        #region Filters

        /// <summary>
        /// Filter definitions
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            ByReportAndUser
        }

        #endregion

        #region Searchs

        /// <summary>
        /// The Search Arguments
        /// </summary>
        internal struct SearchArgs
        {
            #region Attributes

            /// <summary>
            /// Key names for the report-and-user lookup. They match the literals that
            /// ConvertIntoMethodParams adds, including the capital "ID" in "ReportID", which
            /// differs from "UserId".
            /// </summary>
            public const string USER_ID = "UserId";
            public const string REPORT_ID = "ReportID";
            

            #endregion
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ReportFavoriteCollection()
            : base()
        {
            this.LoadMethod = "All";
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ReportFavoriteCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // Each filter maps to the load method of the same name. Values outside the enum fall
            // back to "All".
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.AllValid:
                    this.LoadMethod = "AllValid";
                    break;
                case Filter.ByReportAndUser:
                    this.LoadMethod = "ByReportAndUser";
                    break;
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected ReportFavoriteCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected ReportFavoriteCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        #endregion

        #region Convertion

        /// <summary>
        /// Convert args into KeyValue Pairs
        /// </summary>
        /// <param name="filter">Filter enum</param>
        /// <param name="args">Method Arguments</param>
        /// <returns>Key/Value pair</returns>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Zero arguments give null, so ByReportAndUser with no report id sends neither the
            // report nor the current user's id.
            if (args.Count() == 0)
            {
                return null;
            }

            List<KeyValuePair<string, object>> inputValues = new List<System.Collections.Generic.KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
                // AllValid takes no parameters, and any arguments passed with it are dropped.
                case Filter.AllValid:
                    break;
                case Filter.ByReportAndUser:
                    // Callers pass only the report id. The second pair is added here from
                    // User.CurrentUser.Id, so one argument produces two pairs, ReportID first and
                    // UserId second.
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    inputValues.Add(new KeyValuePair<string, object>("ReportID", args[0]));
                    inputValues.Add(new KeyValuePair<string, object>("UserId", User.CurrentUser.Id));
                    break;
            }

            return inputValues.ToArray();
        }

        #endregion
    }
}
