/*
 * Loads the monthly spending statistics, choosing the load method and its parameters from the
 * filter. Parameters are built before the base constructor runs, and the method name is set
 * afterwards.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    /// <summary>
    /// Rows of the monthly spending statistics: every month ("All"), or the months of one year
    /// ("ByYear", which takes the year).
    /// </summary>
    public class QvApplicationStatisticsMonthlyExpenditureCollection : PersistentEntityCollection<QvApplicationStatisticsMonthlyExpenditure>
    {
        public enum Filter
        {
            All,
            ByYear
        }

        /// <summary>
        /// No filter means no parameters and the "All" method.
        /// </summary>
        public QvApplicationStatisticsMonthlyExpenditureCollection() : base()
        {
            base.LoadMethod = "All";
        }

        public QvApplicationStatisticsMonthlyExpenditureCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            // Any filter other than ByYear falls back to "All".
            base.LoadMethod = filter == Filter.ByYear ? "ByYear" : "All";
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, object[] args)
        {
            // All takes no parameters, so null is passed to the base constructor.
            if (filter != Filter.ByYear) return null;
            // This check runs inside the base(...) call, so a wrong count throws before LoadMethod
            // is set; a single argument becomes the "Year" parameter.
            if (args.Length != 1) throw new Exception("Wrong number of parameters!");
            return new[] { new KeyValuePair<string, object>("Year", args[0]) };
        }
    }
}
