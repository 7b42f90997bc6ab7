/*
 * Loads one page of per-user expenditure-by-company report rows and returns them as a list. Load
 * builds the business-layer collection from a filter and its arguments. SetLoadParameters then
 * copies ordering and paging from the descriptor onto that collection. After the business Load
 * runs, the row count goes back into the descriptor and FillList copies the rows into a new list.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    #region Filters and Order by Enums

    public static partial class SlQvReportUserExpenditureByCompanyCollection
    {
        /// <summary>
        /// Load casts this value by its number to the business-layer Filter. Each member here must
        /// therefore have the same numeric value as the matching member there; BySearchParameters
        /// is 0.
        /// </summary>
        public enum Filter
        {
            BySearchParameters = 0
        };

        /// <summary>
        /// These are column names for ordering. Only descriptor.OrderBy reaches the collection,
        /// through SetLoadParameters.
        /// </summary>
        public const string ORDER_BY_ID = "User_ID";
        public const string ORDER_BY_EMAIL = "User_EmailId";
        public const string ORDER_BY_FIRSTNAME = "User_FirstName";
        public const string ORDER_BY_LASTNAME = "User_LastName";
    }

    #endregion

    #region Load methods

    public static partial class SlQvReportUserExpenditureByCompanyCollection
    {
        public static IEnumerable<SlQvReportUserExpenditureByCompany>
                    Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            var reportUsers = new QvReportUserExpenditureByCompanyCollection((QvReportUserExpenditureByCompanyCollection.Filter)filter, args);

            // Ordering and paging are set before the business Load is called, so they are in place
            // when it runs.
            SetLoadParameters(descriptor, reportUsers);

            var loadSuccess = reportUsers.Load();

            // On failure, RowCount is forced to 0 and null is returned rather than an empty list,
            // so callers see no rows either way.
            descriptor.RowCount = loadSuccess ? reportUsers.RowCount : 0;

            if (loadSuccess)
                return FillList(reportUsers);

            return null;
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
                    QvReportUserExpenditureByCompanyCollection reportUsers)
        {
            reportUsers.OrderBy = descriptor.OrderBy;
            reportUsers.OrderDirection = descriptor.OrderDirection;
            reportUsers.PageNumber = descriptor.PageNumber;
            reportUsers.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Copies each row the business collection enumerates into a new list, in enumeration
        /// order.
        /// </summary>
        internal static IEnumerable<SlQvReportUserExpenditureByCompany>
                    FillList(QvReportUserExpenditureByCompanyCollection reportUsers)
        {
            var list = new List<SlQvReportUserExpenditureByCompany>();

            foreach (var summary in reportUsers)
            {
                list.Add(summary);
            }

            return list;
        }
    }

    #endregion
}
