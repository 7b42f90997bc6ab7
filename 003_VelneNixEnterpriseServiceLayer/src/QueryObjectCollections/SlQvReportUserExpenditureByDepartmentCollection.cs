/*
 * Loads one page of per-user expenditure-by-department report rows and returns them as a list.
 * Load builds the business-layer collection from a filter and its arguments. SetLoadParameters
 * copies the descriptor's order, direction, page number and page size onto it before the business
 * Load runs. The descriptor's RowCount is then updated, and on success FillList copies the
 * enumerated rows into a new list.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    #region Filters and Order by Enums

    public static partial class SlQvReportUserExpenditureByDepartmentCollection
    {
        /// <summary>
        /// Load converts this value by number to the business-layer Filter. Any member added here
        /// needs a member with the same value and meaning there.
        /// </summary>
        public enum Filter
        {
            BySearchParameters = 0
        };

        /// <summary>
        /// These are ordering column names. They take effect only when a caller puts one into
        /// descriptor.OrderBy.
        /// </summary>
        public const string ORDER_BY_ID = "User_ID";
        public const string ORDER_BY_EMAIL = "User_EmailId";
        public const string ORDER_BY_FIRSTNAME = "User_FirstName";
        public const string ORDER_BY_LASTNAME = "User_LastName";
    }

    #endregion

    #region Load methods

    public static partial class SlQvReportUserExpenditureByDepartmentCollection
    {
        public static IEnumerable<SlQvReportUserExpenditureByDepartment>
                    Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            var reportUsers = new QvReportUserExpenditureByDepartmentCollection((QvReportUserExpenditureByDepartmentCollection.Filter)filter, args);

            // This must come before the business Load so that the order and page settings apply to
            // it.
            SetLoadParameters(descriptor, reportUsers);

            var loadSuccess = reportUsers.Load();

            // A failed load leaves RowCount at 0 and returns null, not an empty list.
            descriptor.RowCount = loadSuccess ? reportUsers.RowCount : 0;

            if (loadSuccess)
                return FillList(reportUsers);

            return null;
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
                    QvReportUserExpenditureByDepartmentCollection reportUsers)
        {
            reportUsers.OrderBy = descriptor.OrderBy;
            reportUsers.OrderDirection = descriptor.OrderDirection;
            reportUsers.PageNumber = descriptor.PageNumber;
            reportUsers.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds a new list from every row the business collection enumerates, keeping their
        /// order.
        /// </summary>
        internal static IEnumerable<SlQvReportUserExpenditureByDepartment>
                    FillList(QvReportUserExpenditureByDepartmentCollection reportUsers)
        {
            var list = new List<SlQvReportUserExpenditureByDepartment>();

            foreach (var summary in reportUsers)
            {
                list.Add(summary);
            }

            return list;
        }
    }

    #endregion
}
