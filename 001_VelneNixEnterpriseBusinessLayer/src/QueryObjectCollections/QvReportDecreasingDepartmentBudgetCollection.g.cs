namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    #region using block

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VelneNix.Enterprise.BusinessLayer.Shared;
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using VelneNix.Shared.BusinessLayer.Interfaces;

    using T = VelneNix.Enterprise.BusinessLayer.QueryObjects.QvReportDecreasingDepartmentBudget;

    #endregion using block

    /// <summary>
    /// Collection class for query <c>T</c>.
    /// </summary>
    public class QvReportDecreasingDepartmentBudgetCollection : PersistentEntityCollection<T>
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
            public const string COMPANY_ID = "CompanyId";
            public const string CODE = "Code";
            public const string NAME = "Name";
            public const string LOCATION = "Location";
            public const string ACCOUNT_LIMIT = "AccountLimit";
            public const string STATUS = "Status";
            public const string NOW = "Now";
            public const string OFFSET = "Offset";
            public const string FROM = "From";
            public const string TO = "To";
            public const string SUPPLIER_ID = "SupplierId";
            public const string USER_ID = "UserID";
            public const string PARENT_DEPARTMENT_ID = "ParentDepartmentId";
            public const string INCLUDE_ARCHIVED = "IncludeArchived";
        }

        #endregion

        #region constructors

        /// <summary>
        /// Constructor is used when we need to create an collection of all T classes.
        /// </summary>
        public QvReportDecreasingDepartmentBudgetCollection()
            : base(Array.Empty<KeyValuePair<string, object>>())
        {
            this.LoadMethod = "BySearchParameters";
        }

        /// <summary>
        /// Constructor used to create an collection of T and load it using predefined set of filter.
        /// </summary>
        /// <param name="filter">Used to determinte method to use to fill collection with.</param>
        /// <param name="args">Parameters to use.</param>
        public QvReportDecreasingDepartmentBudgetCollection(Filter filter, params object[] args)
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
        protected QvReportDecreasingDepartmentBudgetCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        {
        }

        /// <summary>
        /// This constructor overload is used by the framework.
        /// </summary>
        /// <param name="methodName">Stored procedure name.</param>
        /// <param name="methodParams">Stored procedure parameters.</param>
        protected QvReportDecreasingDepartmentBudgetCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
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
            if (args.Count() == 0)
                return null;
            else
            {
                var methodParams = new List<KeyValuePair<string, object>>();

                switch (filter)
                {
                    case Filter.BySearchParameters:

                        if (args.Count() == 11)
                        {
                            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.CODE, args[0]));
                            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[1]));
                            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.COMPANY_ID, args[2]));
                            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION, args[3]));
                            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ACCOUNT_LIMIT, args[4]));
                            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[5]));
                            var utcNow = DateTime.UtcNow;
                            var now = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
                            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow));
                            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (now - utcNow).Hours));
                            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.FROM, args[6]));
                            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.TO, args[7]));
                            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SUPPLIER_ID, args[8]));
                            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.USER_ID, VelneNix.Enterprise.BusinessLayer.Objects.User.CurrentUser.Id));
                            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PARENT_DEPARTMENT_ID, args[9]));
                            methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHIVED, args[10]));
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
