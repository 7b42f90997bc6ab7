/*
 * Exposes a business-layer report collection of department expenditure by supplier to the service
 * layer. Both Load overloads build the business collection from the filter and arguments and copy
 * sort and paging settings from the descriptor onto it. They then load it and store the row count
 * in the descriptor, zero if the load failed. Successful loads are cast row by row into
 * service-layer objects, and failed loads return null. Only the first overload separates a timeout
 * from other failures.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvReportDepartmentExpenditureBySupplierCollection
    {
        #region Properties

        /// <summary>
        /// Sort column names for callers to put in the descriptor's OrderBy; this class never reads
        /// them itself.
        /// </summary>
        public const string ORDER_BY_ID = "Department_ID";
        public const string ORDER_BY_NAME = "Department_Name";
        public const string ORDER_BY_LOCATION = "Department_Location";
        public const string ORDER_BY_CODE = "Department_Code";

        #endregion

        #region Enums

        /// <summary>
        /// The cast in Load maps this enum to the business-layer Filter by numeric value, so
        /// BySearchParameters (0) must line up with the business member of value 0.
        /// </summary>
        public enum Filter
        {
            BySearchParameters
        }

        #endregion


        public static IEnumerable<SlQvReportDepartmentExpenditureBySupplier> Load(out bool timeOutError,
            SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            timeOutError = false;

            var reportDepartments = new QvReportDepartmentExpenditureBySupplierCollection((QvReportDepartmentExpenditureBySupplierCollection.Filter)filter, args);
            SetLoadParameters(descriptor, reportDepartments);

            var loaded = reportDepartments.Load();

            // A failed load with counted rows is treated as a timeout. For example, Load false and
            // RowCount 12 sets the flag, while Load false and RowCount 0 leaves it false. Both
            // cases return null.
            if(!loaded && reportDepartments.RowCount > 0) timeOutError = true;

            descriptor.RowCount = loaded ? reportDepartments.RowCount : 0;

            return loaded ? FillList(reportDepartments) : null;            
        }

        /// <summary>
        /// Same sequence without the timeout check, so any failed load looks the same to the
        /// caller.
        /// </summary>
        public static IEnumerable<SlQvReportDepartmentExpenditureBySupplier> Load(SlObjectCollectionDescriptor descriptor,
            Filter filter, params object[] args)
        {
            var reportDepartments = new QvReportDepartmentExpenditureBySupplierCollection((QvReportDepartmentExpenditureBySupplierCollection.Filter)filter, args);
            SetLoadParameters(descriptor, reportDepartments);

            var loaded = reportDepartments.Load();
            descriptor.RowCount = loaded ? reportDepartments.RowCount : 0;

            return loaded ? FillList(reportDepartments) : null;            
        }

        #region Private Static Methods

        /// <summary>
        /// Has to run before Load for sorting and paging to reach the query; a null descriptor
        /// throws NullReferenceException here.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
            QvReportDepartmentExpenditureBySupplierCollection reportDepartments)
        {
            reportDepartments.OrderBy = descriptor.OrderBy;
            reportDepartments.OrderDirection = descriptor.OrderDirection;
            reportDepartments.PageNumber = descriptor.PageNumber;
            reportDepartments.RowsPerPage = descriptor.RowsPerPage;
        }

        #endregion

        #region Internal Static Methods

        internal static IEnumerable<SlQvReportDepartmentExpenditureBySupplier>
            FillList(QvReportDepartmentExpenditureBySupplierCollection reportDepartments)
        {
            // An empty but successful load gives an empty list, which callers can distinguish from
            // the null returned on failure.
            var slReportDepartments = new List<SlQvReportDepartmentExpenditureBySupplier>();

            foreach(var reportDepartment in reportDepartments)
            {
                slReportDepartments.Add((SlQvReportDepartmentExpenditureBySupplier) reportDepartment);
            }

            return slReportDepartments;
        }

        #endregion

    }
}
