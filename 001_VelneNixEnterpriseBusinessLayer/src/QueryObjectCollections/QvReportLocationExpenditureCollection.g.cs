namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    #region using block

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VelneNix.Enterprise.BusinessLayer.Shared;
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using VelneNix.Shared.BusinessLayer.Interfaces;

    using T = VelneNix.Enterprise.BusinessLayer.QueryObjects.QvReportLocationExpenditure;

    #endregion using block

    /// <summary>
    /// Collection class for query <c>T</c>.
    /// </summary>
    public class QvReportLocationExpenditureCollection : PersistentEntityCollection<T>
    {
        #region constants

        /// <summary>
        /// Used to get reference to the stored procedure or function that is used to fill this collection.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// This filter defines that the collection will be filled using the BySearchParametersForExpenditureAndInvoiced method.
            /// </summary>
            BySearchParametersForExpenditureAndInvoiced = 0
        }

        internal struct SearchArgs
        {
            public const string COMPANY_ID = "CompanyId";
            public const string LOCATION_ID = "LocationId";
            public const string NOW = "Now";
            public const string OFFSET = "Offset";
            public const string USER_ID = "UserID";
        }

        #endregion

        #region constructors

        /// <summary>
        /// Constructor used to create an collection of T and load it using predefined set of filter.
        /// </summary>
        /// <param name="filter">Used to determinte method to use to fill collection with.</param>
        /// <param name="args">Parameters to use.</param>
        public QvReportLocationExpenditureCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.BySearchParametersForExpenditureAndInvoiced:
                    this.LoadMethod = "BySearchParametersForExpenditureAndInvoiced";
                    break;
                default:
                    this.LoadMethod = "BySearchParameters";
                    break;
            }
        }

        /// <summary>
        /// Converts input values into expected stored procedure parameters.
        /// </summary>
        /// <param name="filter">Used to determine set of parameters to use.</param>
        /// <param name="args">Parameter values.</param>
        /// <returns>Returns converted set parameter values.</returns>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0)
                return null;
            else
            {
                var methodParams = new List<KeyValuePair<string, object>>();

                switch (filter)
                {
                    case Filter.BySearchParametersForExpenditureAndInvoiced:

                        if (args.Count() == 2)
                        {
                            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[0]));
                            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, args[1]));
                            var utcNow = DateTime.UtcNow;
                            var now = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
                            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow));
                            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (now - utcNow).Hours));
                            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, VelneNix.Enterprise.BusinessLayer.Objects.User.CurrentUser.Id));
                        }
                        else
                        {
                            throw new Exception("Wrong number of parameters for query!");
                        }
                        break;
                }

                return methodParams.ToArray();
            }
        }

        #endregion
    }
}
