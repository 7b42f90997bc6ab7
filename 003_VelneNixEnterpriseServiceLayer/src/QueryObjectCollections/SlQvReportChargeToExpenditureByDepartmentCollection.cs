/*
 * Loads the charge-to expenditure by department report into service-layer items. It passes the
 * caller's arguments to the business-layer collection and copies sort and paging settings from the
 * descriptor first. One Load overload also reports, through an out flag, a failed load in which
 * the collection still shows rows. In both overloads a failure sets descriptor.RowCount to 0 and
 * returns null.
 */
namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
    using VelneNix.Enterprise.BusinessLayer.QueryObjects;
    using VelneNix.Enterprise.ServiceLayer.QueryObjects;
    using VelneNix.Shared.BusinessLayer.DAL.Base;
    using VelneNix.Shared.ServiceLayer.Descriptors;
    using System.Collections.Generic;

    public static class SlQvReportChargeToExpenditureByDepartmentCollection
    {
        public enum Filter
        {
            BySearchParameters
        }

        public const string ORDER_BY_DEPARTMENTNAME = "DepartmentName";
        public const string ORDER_BY_NAME = "Name";

        /// <summary>
        /// Same as the plain Load, except that timeOutError reports a particular kind of failure.
        /// For example, if Load returns false while RowCount is 12, the flag becomes true,
        /// descriptor.RowCount becomes 0 and null is returned.
        /// </summary>
        public static IEnumerable<SlQvReportChargeToExpenditureByDepartment> Load(out bool timeOutError, SlObjectCollectionDescriptor descriptor, params object[] args)
        {
            // The out flag is cleared first, so a successful load, or a failure with no rows,
            // reports false.
            timeOutError = false;

            QvReportChargeToExpenditureByDepartmentCollection reportItems = new QvReportChargeToExpenditureByDepartmentCollection(args);

            SetLoadParameters(descriptor, reportItems);

            bool success = reportItems.Load();

            // This test uses the collection's row count before descriptor.RowCount is reset on the
            // next line.
            if (!success && reportItems.RowCount > 0) timeOutError = true;

            descriptor.RowCount = success ? reportItems.RowCount : 0;

            if (success)
            {
                return FillList(reportItems);
            }

            return null;
        }

        /// <summary>
        /// Runs the load without reporting the failure kind. Here the args go to the constructor
        /// with no filter value.
        /// </summary>
        public static IEnumerable<SlQvReportChargeToExpenditureByDepartment> Load(SlObjectCollectionDescriptor descriptor, params object[] args)
        {
            QvReportChargeToExpenditureByDepartmentCollection reportItems = new QvReportChargeToExpenditureByDepartmentCollection(args);

            SetLoadParameters(descriptor, reportItems);

            bool success = reportItems.Load();
            descriptor.RowCount = success ? reportItems.RowCount : 0;

            if (success)
            {
                return FillList(reportItems);
            }

            return null;
        }

        /// <summary>
        /// Copies order, direction, page and page size from the descriptor. It must run before Load
        /// so the query uses the caller's settings.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvReportChargeToExpenditureByDepartmentCollection reportItems)
        {
            reportItems.OrderBy = descriptor.OrderBy;
            reportItems.OrderDirection = descriptor.OrderDirection;
            reportItems.PageNumber = descriptor.PageNumber;
            reportItems.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Converts each loaded item by explicit cast into a new list, keeping the collection's
        /// order.
        /// </summary>
        internal static IEnumerable<SlQvReportChargeToExpenditureByDepartment> FillList(QvReportChargeToExpenditureByDepartmentCollection reportItems)
        {
            List<SlQvReportChargeToExpenditureByDepartment> list = new List<SlQvReportChargeToExpenditureByDepartment>();

            foreach (QvReportChargeToExpenditureByDepartment itemDC in reportItems)
            {
                list.Add((SlQvReportChargeToExpenditureByDepartment)itemDC);
            }

            return list;
        }
    }
}
