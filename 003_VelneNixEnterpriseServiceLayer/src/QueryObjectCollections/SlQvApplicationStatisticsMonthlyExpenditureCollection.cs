/*
 * Serves monthly expenditure statistics by building the business-layer query collection, copying
 * sort and paging settings onto it from the caller's descriptor, loading it and turning the rows
 * into service-layer items. Both Load overloads follow the same order: construct,
 * SetLoadParameters, Load, write RowCount back, then FillList. The descriptor is read before
 * loading and written afterwards; when loading fails its RowCount becomes zero and null is
 * returned instead of a list.
 */
using System;
using System.Collections.Generic;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.BusinessLayer;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvApplicationStatisticsMonthlyExpenditureCollection
    {
        /// <summary>
        /// The second Load casts this enum to the business-layer Filter by underlying value, so All
        /// is 0 and ByYear is 1; inserting or reordering members here changes which business-layer
        /// filter is chosen.
        /// </summary>
        public enum Filter
        {
            All,
            ByYear
        }

        public static IEnumerable<SlQvApplicationStatisticsMonthlyExpenditure> Load(SlObjectCollectionDescriptor descriptor)
        {
            QvApplicationStatisticsMonthlyExpenditureCollection expenditure = new QvApplicationStatisticsMonthlyExpenditureCollection();
            SetLoadParameters(descriptor, expenditure);
            bool done = expenditure.Load();
            descriptor.RowCount = done ? expenditure.RowCount : 0;
            if (done)
            {
                return FillList(expenditure);
            }
            return null;
        }
        /// <summary>
        /// args goes straight to the business-layer constructor with the filter, so what each
        /// filter expects in args is decided there.
        /// </summary>
        public static IEnumerable<SlQvApplicationStatisticsMonthlyExpenditure> Load(SlObjectCollectionDescriptor descriptor, SlQvApplicationStatisticsMonthlyExpenditureCollection.Filter filter, params Object[] args)
        {
            QvApplicationStatisticsMonthlyExpenditureCollection expenditure = new QvApplicationStatisticsMonthlyExpenditureCollection((QvApplicationStatisticsMonthlyExpenditureCollection.Filter)filter, args);
            SetLoadParameters(descriptor, expenditure);
            bool done = expenditure.Load();
            descriptor.RowCount = done ? expenditure.RowCount : 0;
            if (done)
            {
                return FillList(expenditure);
            }
            return null;
        }
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvApplicationStatisticsMonthlyExpenditureCollection expenditure)
        {
            expenditure.OrderBy = descriptor.OrderBy;
            expenditure.OrderDirection = descriptor.OrderDirection;
            expenditure.PageNumber = descriptor.PageNumber;
            expenditure.RowsPerPage = descriptor.RowsPerPage;
        }
        /// <summary>
        /// Builds a new list instead of handing out the collection itself; each row is added as the
        /// service-layer type, which compiles only because the business-layer row is assignable to
        /// it.
        /// </summary>
        internal static IEnumerable<SlQvApplicationStatisticsMonthlyExpenditure> FillList(QvApplicationStatisticsMonthlyExpenditureCollection expenditure)
        {
            List<SlQvApplicationStatisticsMonthlyExpenditure> result = new List<SlQvApplicationStatisticsMonthlyExpenditure>();
            foreach (QvApplicationStatisticsMonthlyExpenditure monthlyExpenditure in expenditure)
            {
                result.Add(monthlyExpenditure);
            }
            return result;
        }
    }
}
