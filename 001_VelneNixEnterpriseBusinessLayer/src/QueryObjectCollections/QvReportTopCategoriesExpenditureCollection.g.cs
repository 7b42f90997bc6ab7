namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    #region using block

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VelneNix.Enterprise.BusinessLayer.Shared;
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using VelneNix.Shared.BusinessLayer.Interfaces;
    using static VelneNix.Shared.BusinessLayer.StaticProxy;

    using T = VelneNix.Enterprise.BusinessLayer.QueryObjects.QvReportTopCategoriesExpenditure;

    #endregion using block

    /// <summary>
    /// Collection class for query <c>T</c>.
    /// </summary>
    public class QvReportTopCategoriesExpenditureCollection : PersistentEntityCollection<T>
    {
        #region constants

        /// <summary>
        /// Used to get reference to the stored procedure or function that is used to fill this collection.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// This filter defines that the collection will be filled using the BySearchParameters method.
            /// </summary>
            BySearchParameters = 0
        }

        internal struct SearchArgs
        {
            public const string USER_ID = "UserId";
            public const string NOW = "Now";
            public const string OFFSET = "Offset";
            public const string DATE_FROM = "DateFrom";
            public const string DATE_TO = "DateTo";
        }

        #endregion

        #region constructors

        /// <summary>
        /// Constructor is used when we need to create an collection of all T classes.
        /// </summary>
        public QvReportTopCategoriesExpenditureCollection()
            : base(Array.Empty<KeyValuePair<string, object>>())
        {
            this.LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// Constructor used to create an collection of T and load it using predefined set of filter.
        /// </summary>
        /// <param name="filter">Used to determinte method to use to fill collection with.</param>
        /// <param name="args">Parameters to use.</param>
        public QvReportTopCategoriesExpenditureCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.BySearchParameters:

                    this.LoadMethod = "BySearchParameters";
                    break;
                default:
                    this.LoadMethod = "BySearchParameters";
                    break;
            }
        }

        /// <summary>
        /// This constructor overload is used by the framework.
        /// </summary>
        /// <param name="methodParams">Stored procedure parameters.</param>
        protected QvReportTopCategoriesExpenditureCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        /// <summary>
        /// This constructor overload is used by the framework.
        /// </summary>
        /// <param name="methodName">Stored procedure name.</param>
        /// <param name="methodParams">Stored procedure parameters.</param>
        protected QvReportTopCategoriesExpenditureCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        {
        }

        /// <summary>
        /// Converts input values into expected stored procedure parameters.
        /// </summary>
        /// <param name="filter">Used to determine set of parameters to use.</param>
        /// <param name="args">Parameter values.</param>
        /// <returns>Returns converted set parameter values.</returns>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.BySearchParameters:

                    if (args.Count() == 2)
                    {
                        var now = DateTime.UtcNow;
                        var nowForApp = TimeZoneInfo.ConvertTimeFromUtc(now, PcStaticProxy.DefaultTimeZone);

                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOW, now));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (nowForApp - now).Hours));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, UserManager.CurrentUser.Id));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DATE_FROM, args[0]));
                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DATE_TO, args[1]));
                    }
                    else
                    {
                        throw new Exception("Wrong number of parameters for query!");
                    }
                    break;
            }

            return methodParams.ToArray();
        }

        #endregion
    }
}
