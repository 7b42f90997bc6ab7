/*
 * Wraps a business-layer collection of department budget audit trail export rows for the service
 * layer. Each public method builds a fresh business collection and copies the descriptor's
 * ordering and paging settings into it through SetLoadParameters. It then runs a load or a page
 * move and writes the row count back to the descriptor, plus the page number for paging and table
 * export. A successful result becomes a list of service-layer objects through FillList, or a
 * DataTable; a failure returns null with RowCount set to 0.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    /// <summary>
    /// Holds no instance state, so the paging position between calls lives only in the descriptor
    /// the caller passes back in.
    /// </summary>
    public class SlQvDepartmentBudgetAuditTrailExportCollection
    {

        #region Constants

        // Ordering constants
        public const string ORDER_BY_NAME = "DepartmentName";
        /// <summary>
        /// Like ORDER_BY_NAME, each value is a sort key for descriptor.OrderBy, which
        /// SetLoadParameters hands to the business collection unchanged.
        /// </summary>
        public const string ORDER_BY_CODE = "DepartmentCode";
        public const string ORDER_BY_DATE_MODIFIED = "ModifiedOn";
        public const string ORDER_BY_PARENT = "MasterDepartmentName";
        public const string ORDER_BY_COMPANY_CODE = "CompanyCode";
        public const string ORDER_BY_COMPANY_NAME = "CompanyName";
        public const string ORDER_BY_ACCOUNT_LIMIT = "TotalLimit";

        #endregion

        #region Enumerators

        // Filter enumerator
        public enum Filter
        {
            /// <summary>
            /// Search by search parameters
            /// </summary>
            BySearchParameters,
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the descriptor's page without a filter. Only RowCount is written back; PageNumber
        /// stays as the caller set it.
        /// </summary>
        public static IEnumerable<QueryObjects.SlQvDepartmentBudgetAuditTrailExport> Load(SlObjectCollectionDescriptor descriptor)
        {
            // Create business collection
            QvDepartmentBudgetAuditTrailExportCollection departments = new QvDepartmentBudgetAuditTrailExportCollection();
            SetLoadParameters(descriptor, departments);

            if (departments.Load())
            {
                descriptor.RowCount = departments.RowCount;
                return FillList(departments);
            }
            else
            {
                // A failed load gives null rather than an empty list, so callers must check for
                // null before enumerating.
                descriptor.RowCount = 0;
                return null;
            }
        }

        /// <summary>
        /// The service-layer Filter is cast to the business collection's Filter by its numeric
        /// value, so BySearchParameters (0) selects the business member whose value is 0; args are
        /// passed through unchanged.
        /// </summary>
        public static IEnumerable<QueryObjects.SlQvDepartmentBudgetAuditTrailExport> Load(SlObjectCollectionDescriptor descriptor,
            Filter filter, params object[] args)
        {
            // Create business collection
            QvDepartmentBudgetAuditTrailExportCollection departments = new QvDepartmentBudgetAuditTrailExportCollection((QvDepartmentBudgetAuditTrailExportCollection.Filter)filter, args);
            SetLoadParameters(descriptor, departments);

            if (departments.Load())
            {
                descriptor.RowCount = departments.RowCount;
                return FillList(departments);
            }
            else
            {
                descriptor.RowCount = 0;
                return null;
            }
        }

        /// <summary>
        /// Rebuilds the collection at the descriptor's current page and asks it to move forward.
        /// PageNumber is copied back on success and on failure, so if the caller sends page 2, the
        /// descriptor ends up holding whatever page the business collection reports afterwards.
        /// </summary>
        public static IEnumerable<QueryObjects.SlQvDepartmentBudgetAuditTrailExport> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            // Create business collection
            QvDepartmentBudgetAuditTrailExportCollection departments = new QvDepartmentBudgetAuditTrailExportCollection();
            SetLoadParameters(descriptor, departments);

            if (departments.NextPage(true))
            {
                descriptor.RowCount = departments.RowCount;
                descriptor.PageNumber = departments.PageNumber;
                return FillList(departments);
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = departments.PageNumber;
                return null;
            }
        }

        /// <summary>
        /// Backward counterpart of NextPage, with the same write-back of RowCount and PageNumber.
        /// </summary>
        public static IEnumerable<QueryObjects.SlQvDepartmentBudgetAuditTrailExport> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            // Create business collection
            QvDepartmentBudgetAuditTrailExportCollection departments = new QvDepartmentBudgetAuditTrailExportCollection();
            SetLoadParameters(descriptor, departments);

            if (departments.PreviousPage(true))
            {
                descriptor.RowCount = departments.RowCount;
                descriptor.PageNumber = departments.PageNumber;
                return FillList(departments);
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = departments.PageNumber;
                return null;
            }
        }

        /// <summary>
        /// Runs the same load as Load but returns the business collection's own DataTable
        /// conversion instead of service-layer objects, and also copies PageNumber back.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            // Create business collection
            QvDepartmentBudgetAuditTrailExportCollection departments = new QvDepartmentBudgetAuditTrailExportCollection();
            SetLoadParameters(descriptor, departments);

            if (departments.Load())
            {
                descriptor.RowCount = departments.RowCount;
                descriptor.PageNumber = departments.PageNumber;

                return departments.ConvertToDataTable();
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = departments.PageNumber;
                return null;
            }
        }

        /// <summary>
        /// Copies service-layer rows into a business collection, casting each one back to the
        /// business query object; departments must not be null, because the foreach would throw.
        /// </summary>
        internal static void AddDepartments(QvDepartmentBudgetAuditTrailExportCollection collection,
            IEnumerable<QueryObjects.SlQvDepartmentBudgetAuditTrailExport> departments, bool clear)
        {
            // Check there is an object to use, or create it
            if (collection == null)
            {
                collection = new QvDepartmentBudgetAuditTrailExportCollection();
            }

            // Clear the collection if wnated it
            if (clear)
            {
                // With clear false the new rows are appended after any rows already in the
                // collection, and duplicates are kept.
                collection.Clear();
            }

            // Iterate service layer collection and add it to business layer collection
            foreach (QueryObjects.SlQvDepartmentBudgetAuditTrailExport department in departments)
            {
                collection.Add((BusinessLayer.QueryObjects.QvDepartmentBudgetAuditTrailExport)department);
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Runs before every load or page move so the new business collection uses the caller's
        /// order column, direction, page number and rows per page, for example page 3 at 25 rows.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvDepartmentBudgetAuditTrailExportCollection departments)
        {
            departments.OrderBy = descriptor.OrderBy;
            departments.OrderDirection = descriptor.OrderDirection;
            departments.PageNumber = descriptor.PageNumber;
            departments.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Casts each business row to its service-layer type in enumeration order; an empty
        /// collection gives an empty list, not null.
        /// </summary>
        internal static IEnumerable<QueryObjects.SlQvDepartmentBudgetAuditTrailExport> FillList(QvDepartmentBudgetAuditTrailExportCollection collection)
        {
            List<QueryObjects.SlQvDepartmentBudgetAuditTrailExport> list =
                new List<QueryObjects.SlQvDepartmentBudgetAuditTrailExport>();
            foreach (BusinessLayer.QueryObjects.QvDepartmentBudgetAuditTrailExport department in collection)
            {
                list.Add((QueryObjects.SlQvDepartmentBudgetAuditTrailExport)department);
            }
            return list;
        }

        #endregion

    }
}
