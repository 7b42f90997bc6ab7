/*
 * Exposes the business-layer department export collection to the service layer as lists of
 * SlQvDepartmentExportToCsv. Load reads either the unfiltered set or one chosen by a Filter with
 * its arguments, while NextPage and PreviousPage always page the unfiltered set. Each call builds
 * a new collection, applies the descriptor's ordering and paging via SetLoadParameters, and loads
 * once. It then reports RowCount, plus PageNumber when paging, back into the descriptor.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public class SlQvDepartmentExportToCsvCollection
    {
        #region Constants

        /// <summary>
        /// Values for descriptor.OrderBy, handed to the business collection exactly as written,
        /// including their mixed casing.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_NAME = "name";
        public const string ORDER_BY_CODE = "code";
        public const string ORDER_BY_DATE_MODIFIED = "modifiedon";
        public const string ORDER_BY_COMPANY_ID = "companyId";
        public const string ORDER_BY_LOCATION = "location";
        public const string ORDER_BY_COMPANY_CODE = "companyCode";
        public const string ORDER_BY_COMPANY_NAME = "companyName";
        public const string ORDER_BY_ACCOUNT_LIMIT = "Limit";
        public const string ORDER_BY_IS_ACTIVE = "isActive";

        #endregion

        /// <summary>
        /// Cast in Load to QvDepartmentExportToCsvCollection.Filter by numeric value, so
        /// BySearchParameters (value 0) maps to the business member with value 0; members must keep
        /// the same order as that enum.
        /// </summary>
        public enum Filter
        {
            BySearchParameters,
        }

        #region Public Methods

        /// <summary>
        /// Loads the descriptor's page with no filter; returns null with RowCount 0 when Load
        /// reports failure, and does not update PageNumber.
        /// </summary>
        public static IEnumerable<SlQvDepartmentExportToCsv> Load(SlObjectCollectionDescriptor descriptor)
        {
            QvDepartmentExportToCsvCollection departments = new QvDepartmentExportToCsvCollection();

            SetLoadParameters(descriptor, departments);

            bool loaded = departments.Load();

            descriptor.RowCount = loaded ? departments.RowCount : 0;

            if (loaded)
                return FillList(departments);
            else
                return null;
        }

        /// <summary>
        /// Filtered load; the filter and args are handed unchanged to the business constructor, and
        /// the result is handled the same way as the unfiltered Load.
        /// </summary>
        public static IEnumerable<SlQvDepartmentExportToCsv> Load(SlObjectCollectionDescriptor descriptor, SlQvDepartmentExportToCsvCollection.Filter filter, params object[] args)
        {
            QvDepartmentExportToCsvCollection departments = new QvDepartmentExportToCsvCollection((QvDepartmentExportToCsvCollection.Filter)filter, args);

            SetLoadParameters(descriptor, departments);

            bool loaded = departments.Load();

            descriptor.RowCount = loaded ? departments.RowCount : 0;

            if (loaded)
                return FillList(departments);
            else
                return null;
        }
        /// <summary>
        /// Pages the unfiltered set; the page number the collection ends on is copied back even
        /// when the move fails, so the descriptor reflects the collection's position.
        /// </summary>
        public static IEnumerable<SlQvDepartmentExportToCsv> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            QvDepartmentExportToCsvCollection departments = new QvDepartmentExportToCsvCollection();

            SetLoadParameters(descriptor, departments);

            bool loaded = departments.NextPage(true);

            descriptor.RowCount = loaded ? departments.RowCount : 0;
            descriptor.PageNumber = departments.PageNumber;

            if (loaded)
                return FillList(departments);
            else
                return null;
        }
        public static IEnumerable<SlQvDepartmentExportToCsv> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            QvDepartmentExportToCsvCollection departments = new QvDepartmentExportToCsvCollection();

            SetLoadParameters(descriptor, departments);

            bool loaded = departments.PreviousPage(true);

            descriptor.RowCount = loaded ? departments.RowCount : 0;
            descriptor.PageNumber = departments.PageNumber;

            if (loaded)
                return FillList(departments);
            else
                return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs before each load call so the descriptor's order, direction, page and page size
        /// apply to it.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvDepartmentExportToCsvCollection departments)
        {
            departments.OrderBy = descriptor.OrderBy;
            departments.OrderDirection = descriptor.OrderDirection;
            departments.PageNumber = descriptor.PageNumber;
            departments.RowsPerPage = descriptor.RowsPerPage;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Adds each business department to a new list as the service type, relying on
        /// QvDepartmentExportToCsv being assignable to SlQvDepartmentExportToCsv; an empty
        /// collection gives an empty list, never null.
        /// </summary>
        internal static IEnumerable<SlQvDepartmentExportToCsv> FillList(QvDepartmentExportToCsvCollection departments)
        {
            List<SlQvDepartmentExportToCsv> result = new List<SlQvDepartmentExportToCsv>();

            foreach (QvDepartmentExportToCsv department in departments)
            {
                result.Add(department);
            }

            return result;
        }

        #endregion
    }
}
