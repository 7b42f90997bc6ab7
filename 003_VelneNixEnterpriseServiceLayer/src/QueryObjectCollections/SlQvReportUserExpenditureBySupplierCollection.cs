/*
 * Loads one page of per-user expenditure-by-supplier report rows and returns them as a list. Load
 * creates the business-layer collection from a filter value and its arguments. SetLoadParameters
 * then hands it the descriptor's ordering and paging. The descriptor's RowCount reflects the
 * outcome of the business Load, and on success FillList copies the enumerated rows into a new
 * list.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    #region Filters and Order by Enums

    public static partial class SlQvReportUserExpenditureBySupplierCollection
    {
        /// <summary>
        /// Load casts these values by number to the business-layer Filter. For example, ByCompanies
        /// is 2 and arrives there as 2, so the order and values must match that enum.
        /// </summary>
        public enum Filter
        {
            BySearchParameters = 0,
            ByDepartments,
            ByCompanies,
            BySuppliers
        };

        /// <summary>
        /// These are ordering column names, applied only through descriptor.OrderBy.
        /// </summary>
        public const string ORDER_BY_ID = "User_ID";
        public const string ORDER_BY_EMAIL = "User_EmailId";
        public const string ORDER_BY_FIRSTNAME = "User_FirstName";
        public const string ORDER_BY_LASTNAME = "User_LastName";
    }

    #endregion

    #region Load methods

    public static partial class SlQvReportUserExpenditureBySupplierCollection
    {
        public static IEnumerable<SlQvReportUserExpenditureBySupplier>
                    Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            var reportUsers = new QvReportUserExpenditureBySupplierCollection((QvReportUserExpenditureBySupplierCollection.Filter)filter, args);

            // Paging and ordering are copied before the business Load is called, so the load uses
            // them.
            SetLoadParameters(descriptor, reportUsers);

            var loadSuccess = reportUsers.Load();

            // When the load fails, the descriptor reports 0 rows and null is returned instead of a
            // list.
            descriptor.RowCount = loadSuccess ? reportUsers.RowCount : 0;

            if (loadSuccess)
                return FillList(reportUsers);

            return null;
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
                    QvReportUserExpenditureBySupplierCollection reportUsers)
        {
            reportUsers.OrderBy = descriptor.OrderBy;
            reportUsers.OrderDirection = descriptor.OrderDirection;
            reportUsers.PageNumber = descriptor.PageNumber;
            reportUsers.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Copies every enumerated row into a new list, in the order the business collection yields
        /// them.
        /// </summary>
        internal static IEnumerable<SlQvReportUserExpenditureBySupplier>
                    FillList(QvReportUserExpenditureBySupplierCollection reportUsers)
        {
            var list = new List<SlQvReportUserExpenditureBySupplier>();

            foreach (var summary in reportUsers)
            {
                list.Add(summary);
            }

            return list;
        }
    }

    #endregion
}
