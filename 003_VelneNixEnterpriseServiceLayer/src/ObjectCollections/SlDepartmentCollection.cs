/*
 * Exposes department lookups to the service layer by delegating to the business-layer department
 * collection. Every public method creates a new business collection and applies the descriptor's
 * order, direction, page and page size through SetLoadParameters. It then performs a single load
 * or page step and reports the row count back on the descriptor, plus the page number for paging
 * and DataTable export. Loaded rows become service-layer departments through FillList, or a
 * DataTable, with null returned on any failed load. AddDepartments runs the other way, pushing
 * service-layer departments into a business collection.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.WebCommon.Enums;
using System.Collections.Generic;
using System.Data;
using BlAccount = VelneNix.Enterprise.BusinessLayer.Objects.Account;
using BlDepartment = VelneNix.Enterprise.BusinessLayer.Objects.Department;
using BlDepartmentCollection = VelneNix.Enterprise.BusinessLayer.ObjectCollections.DepartmentCollection;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlDepartmentCollection
    {
        #region Public Constants

        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_NAME = "name";
        public const string ORDER_BY_CODE = "code";
        public const string ORDER_BY_DATE_MODIFIED = "modifiedon";
        public const string ORDER_BY_COMPANY_ID = "companyId";

        public const string ORDER_BY_LOCATION = "location";
        public const string ORDER_BY_PARENT = "parentDepartmentName";
        public const string ORDER_BY_COMPANY_CODE = "companyCode";
        public const string ORDER_BY_COMPANY_NAME = "companyName";
        public const string ORDER_BY_ACCOUNT_LIMIT = "accountLimit";
        public const string ORDER_BY_IS_ACTIVE = "isActive";
        /// <summary>
        /// Holds two sort keys, separated by a comma, in one value.
        /// </summary>
        public const string ORDER_BY_LEVEL_AND_DEPARTMENT_NAME = "LevelOrderPath, Department_Name";
        /// <summary>
        /// Unlike the other entries, this is a static field computed once at type initialization by
        /// OrderByEnum from FinancialPeriodTypeEnum and the [FinancialPeriodType] column, not a
        /// literal. It therefore cannot be used where a compile-time constant is required.
        /// </summary>
        public static string ORDER_BY_BUDGET_TYPE = OrderByEnum.GetOrderByLocalizedEnumValuesSQLQuery<BlAccount.FinancialPeriodTypeEnum>("[FinancialPeriodType]");

        #endregion Public Constants

        #region Public Enums

        /// <summary>
        /// The filtered Load overload casts members to the business-layer Filter by number, so this
        /// list must keep the same order as that enum. A member added here ahead of
        /// ForPOByWorksOrderSearchParameters would send it, and every later member, to the wrong
        /// business filter.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            AllValidBySearchParameters,
            ByUserCreated,
            ByCompany,
            ByAccount,
            ByParentDepartment,
            ByOrderSearchParameters,
            BySearchParameters,
            ByIdCollection,
            ForPermissions,
            AllowedParentDepartments,
            ByAutocompleteTerm,
            ByStockRequisitionSearchParameters,
            ByWorksOrderSearchParameters,
            ByCodeCompany,
            ByAssetItemSearchParameters,
            ByAssetAssignmentSearchParameters,
            ByFleetItemSearchParameters,
            ByFleetAssignmentSearchParameters,
            IntegrationNotExisting,
            ByCodeAutocompleteTerm,
            ByLocation,
            ByCompanyAndLocation,
            ByCodeNameCompany,
            ForPOByWorksOrderSearchParameters
        }

        #endregion Public Enums

        #region Public Methods

        /// <summary>
        /// Default business collection, so no filter applies; the descriptor's PageNumber is used
        /// but not updated afterwards.
        /// </summary>
        public static IEnumerable<SlDepartment> Load(SlObjectCollectionDescriptor descriptor)
        {
            BlDepartmentCollection departments = new BlDepartmentCollection();

            SetLoadParameters(descriptor, departments);

            bool loaded = departments.Load();

            // A failed load yields RowCount 0 and a null result, not an empty sequence.
            descriptor.RowCount = loaded ? departments.RowCount : 0;

            return loaded ? FillList(departments) : null;
        }

        /// <summary>
        /// The filter is converted by value and args pass straight through to the business
        /// constructor, which alone decides how many arguments each filter expects.
        /// </summary>
        public static IEnumerable<SlDepartment> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            BlDepartmentCollection departments = new BlDepartmentCollection((BlDepartmentCollection.Filter)filter, args);

            SetLoadParameters(descriptor, departments);

            bool loaded = departments.Load();

            descriptor.RowCount = loaded ? departments.RowCount : 0;

            return loaded ? FillList(departments) : null;
        }

        /// <summary>
        /// Paging depends on the caller passing back the descriptor from the previous call, since
        /// its PageNumber is the only record of the current position.
        /// </summary>
        public static IEnumerable<SlDepartment> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            BlDepartmentCollection departments = new BlDepartmentCollection();

            SetLoadParameters(descriptor, departments);

            bool loaded = departments.NextPage(true);

            descriptor.RowCount = loaded ? departments.RowCount : 0;
            // Written back even when loaded is false, so the page number can change while RowCount
            // drops to 0.
            descriptor.PageNumber = departments.PageNumber;

            return loaded ? FillList(departments) : null;
        }

        public static IEnumerable<SlDepartment> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            BlDepartmentCollection departments = new BlDepartmentCollection();

            SetLoadParameters(descriptor, departments);

            bool loaded = departments.PreviousPage(true);

            descriptor.RowCount = loaded ? departments.RowCount : 0;
            descriptor.PageNumber = departments.PageNumber;

            return loaded ? FillList(departments) : null;
        }

        /// <summary>
        /// Reads the unfiltered collection and returns its rows via ConvertToDataTable rather than
        /// as SlDepartment objects.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            BlDepartmentCollection departments = new BlDepartmentCollection();

            SetLoadParameters(descriptor, departments);

            bool loaded = departments.Load();

            descriptor.RowCount = loaded ? departments.RowCount : 0;
            descriptor.PageNumber = departments.PageNumber;

            return loaded ? departments.ConvertToDataTable() : null;
        }

        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// With clear set, the target is emptied first and then refilled; with clear false, the
        /// departments are appended after whatever it already holds. Each SlDepartment must be
        /// implicitly convertible to the business-layer department for Add to compile. The
        /// departments argument must not be null, because foreach over null throws.
        /// </summary>
        internal static void AddDepartments(BlDepartmentCollection departmentCollection, IEnumerable<SlDepartment> departments, bool clear)
        {
            if (departmentCollection == null)
            {
                departmentCollection = new BlDepartmentCollection();
            }

            if (clear)
            {
                departmentCollection.Clear();
            }

            foreach (SlDepartment department in departments)
            {
                departmentCollection.Add(department);
            }
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Copies the four paging and sorting settings; it must run before the load call, because
        /// every public method starts from a collection that has none of the caller's settings.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BlDepartmentCollection departments)
        {
            departments.OrderBy = descriptor.OrderBy;
            departments.OrderDirection = descriptor.OrderDirection;
            departments.PageNumber = descriptor.PageNumber;
            departments.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Adding business-layer departments to a List of SlDepartment relies on an implicit
        /// conversion to the service-layer type; the list keeps the collection's enumeration order.
        /// </summary>
        internal static IEnumerable<SlDepartment> FillList(BlDepartmentCollection departments)
        {
            List<SlDepartment> list = new List<SlDepartment>();

            foreach (BlDepartment department in departments)
            {
                list.Add(department);
            }

            return list;
        }

        #endregion Private Methods
    }
}
