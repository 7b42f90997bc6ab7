/*
 * Exposes a business-layer report collection of department budgets to the service layer, either as
 * service-layer rows or as a DataTable. Every public method follows the same sequence: create the
 * business collection, copy sorting and paging from the descriptor, load or move a page, then
 * write the results back into the descriptor. The descriptor therefore carries state between
 * calls. RowCount is updated every time, and PageNumber is also updated by the paging and
 * DataTable methods, so each call can resume from the page the previous call reached. A failed
 * load returns null and sets RowCount to zero.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvReportDecreasingDepartmentBudgetCollection
    {
        #region Properties

        /// <summary>
        /// Sort column names for the descriptor's OrderBy. The name constant carries a prefix the
        /// others lack, so callers should pass the constant as written rather than build the name
        /// themselves.
        /// </summary>
        public const string ORDER_BY_ID = "Department_ID";
        public const string ORDER_BY_NAME = "DP.Department_Name";
        public const string ORDER_BY_LOCATION = "Department_Location";
        public const string ORDER_BY_CODE = "Department_Code";

        #endregion

        #region Enums

        /// <summary>
        /// The Load overloads cast this enum to the business-layer Filter by numeric value, so
        /// member order must match on both sides.
        /// </summary>
        public enum Filter
        {
            BySearchParameters
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Builds the business collection with no filter or arguments, then applies only the
        /// descriptor's sort and paging.
        /// </summary>
        public static IEnumerable<SlQvReportDecreasingDepartmentBudget> Load(SlObjectCollectionDescriptor descriptor)
        {
            var reportDepartments = new QvReportDecreasingDepartmentBudgetCollection();
            SetLoadParameters(descriptor, reportDepartments);

            var loaded = reportDepartments.Load();
            descriptor.RowCount = loaded ? reportDepartments.RowCount : 0;

            return loaded ? FillList(reportDepartments) : null;
        }

        public static IEnumerable<SlQvReportDecreasingDepartmentBudget> Load(SlObjectCollectionDescriptor descriptor,
            Filter filter, params object[] args)
        {
            var reportDepartments = new QvReportDecreasingDepartmentBudgetCollection((QvReportDecreasingDepartmentBudgetCollection.Filter)filter, args);
            SetLoadParameters(descriptor, reportDepartments);

            var loaded = reportDepartments.Load();
            descriptor.RowCount = loaded ? reportDepartments.RowCount : 0;

            return loaded ? FillList(reportDepartments) : null;
        }

        public static IEnumerable<SlQvReportDecreasingDepartmentBudget> Load(out bool timeOutError,
            SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            timeOutError = false;

            var reportDepartments = new QvReportDecreasingDepartmentBudgetCollection((QvReportDecreasingDepartmentBudgetCollection.Filter)filter, args);
            SetLoadParameters(descriptor, reportDepartments);

            var loaded = reportDepartments.Load();

            // With Load false and RowCount above zero the failure is reported as a timeout. With
            // RowCount 0 the flag stays false. Either way the method returns null.
            if(!loaded && reportDepartments.RowCount > 0) timeOutError = true;

            descriptor.RowCount = loaded ? reportDepartments.RowCount : 0;

            return loaded ? FillList(reportDepartments) : null;
        }

        /// <summary>
        /// Moves one page forward from the descriptor's PageNumber, then stores the resulting page
        /// back in the descriptor. Calling this repeatedly walks through the pages, and the stored
        /// value comes from the collection even when the move fails.
        /// </summary>
        public static IEnumerable<SlQvReportDecreasingDepartmentBudget> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var reportDepartments = new QvReportDecreasingDepartmentBudgetCollection();
            SetLoadParameters(descriptor, reportDepartments);

            var loaded = reportDepartments.NextPage(true);
            descriptor.RowCount = loaded ? reportDepartments.RowCount : 0;
            descriptor.PageNumber = reportDepartments.PageNumber;

            return loaded ? FillList(reportDepartments) : null;
        }

        /// <summary>
        /// Mirror of NextPage moving backward. The descriptor's PageNumber is again overwritten
        /// with the collection's page after the attempt.
        /// </summary>
        public static IEnumerable<SlQvReportDecreasingDepartmentBudget> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var reportDepartments = new QvReportDecreasingDepartmentBudgetCollection();
            SetLoadParameters(descriptor, reportDepartments);

            var loaded = reportDepartments.PreviousPage(true);
            descriptor.RowCount = loaded ? reportDepartments.RowCount : 0;
            descriptor.PageNumber = reportDepartments.PageNumber;

            return loaded ? FillList(reportDepartments) : null;
        }

        /// <summary>
        /// Runs the same unfiltered load as Load(descriptor) but returns the rows as a DataTable,
        /// not cast objects. It also writes PageNumber back, unlike the Load overloads.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var reportDepartments = new QvReportDecreasingDepartmentBudgetCollection();
            SetLoadParameters(descriptor, reportDepartments);

            var loaded = reportDepartments.Load();
            descriptor.RowCount = loaded ? reportDepartments.RowCount : 0;
            descriptor.PageNumber = reportDepartments.PageNumber;

            return loaded ? reportDepartments.ConvertToDataTable() : null;
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Must run before any load or page move; a null descriptor throws NullReferenceException
        /// here.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
            QvReportDecreasingDepartmentBudgetCollection reportDepartments)
        {
            reportDepartments.OrderBy = descriptor.OrderBy;
            reportDepartments.OrderDirection = descriptor.OrderDirection;
            reportDepartments.PageNumber = descriptor.PageNumber;
            reportDepartments.RowsPerPage = descriptor.RowsPerPage;
        }

        #endregion

        #region Internal Static Methods

        internal static IEnumerable<SlQvReportDecreasingDepartmentBudget> FillList(
            QvReportDecreasingDepartmentBudgetCollection reportDepartments)
        {
            // No rows after a successful load gives an empty list, whereas a failed load makes the
            // callers return null.
            var slReportDepartments = new List<SlQvReportDecreasingDepartmentBudget>();

            foreach(var reportDepartment in reportDepartments)
            {
                slReportDepartments.Add((SlQvReportDecreasingDepartmentBudget) reportDepartment);
            }

            return slReportDepartments;
        }

        #endregion
        
    }
}
