/*
 * Wraps business-layer report query collections for the service layer, returning service-layer
 * report items. Every public method builds a fresh
 * QvReportCategoryExpenditureByDepartmentCollection, copies sort and paging settings from the
 * caller's descriptor through SetLoadParameters, runs one load or page move, and then writes the
 * result count back into that same descriptor. The descriptor is therefore both input and output
 * and carries the paging state between calls. No collection is kept between calls, so every
 * request reloads from the business layer.
 */
namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
    using VelneNix.Enterprise.BusinessLayer.QueryObjects;
    using VelneNix.Enterprise.ServiceLayer.QueryObjects;
    using VelneNix.Shared.BusinessLayer.DAL.Base;
    using VelneNix.Shared.ServiceLayer.Descriptors;
    using System.Collections.Generic;
    using System.Data;

    public static class SlQvReportCategoryExpenditureByDepartmentCollection
    {
        /// <summary>
        /// Members are converted to the business-layer Filter by a plain enum cast, which matches
        /// by numeric value, so member order here must stay aligned with that enum.
        /// </summary>
        public enum Filter
        {
            BySearchParameters
        }

        public const string ORDER_BY_ID = "ID";
        public const string ORDER_BY_NAME = "Name";
        public const string ORDER_BY_CODE = "Code";

        /// <summary>
        /// Runs an unfiltered load. On success it returns the converted items; on failure it sets
        /// descriptor.RowCount to 0 and returns null. Unlike the paging methods, it does not write
        /// PageNumber back.
        /// </summary>
        public static IEnumerable<SlQvReportCategoryExpenditureByDepartment> Load(SlObjectCollectionDescriptor descriptor)
        {
            QvReportCategoryExpenditureByDepartmentCollection reportCategories = new QvReportCategoryExpenditureByDepartmentCollection();

            SetLoadParameters(descriptor, reportCategories);

            bool success = reportCategories.Load();
            // The row count is forced to 0 on failure so the descriptor does not keep a count left
            // over from an earlier call.
            descriptor.RowCount = success ? reportCategories.RowCount : 0;

            if (success)
            {
                return FillList(reportCategories);
            }

            // Null means the load failed, while an empty list means the load succeeded with no
            // rows, so callers must test for both.
            return null;
        }

        public static IEnumerable<SlQvReportCategoryExpenditureByDepartment> Load(SlObjectCollectionDescriptor descriptor, SlQvReportCategoryExpenditureByDepartmentCollection.Filter filter, params object[] args)
        {
            // The filter and args are passed together to the business-layer constructor. The args
            // must be in the count and order that filter expects.
            QvReportCategoryExpenditureByDepartmentCollection reportCategories = new QvReportCategoryExpenditureByDepartmentCollection((QvReportCategoryExpenditureByDepartmentCollection.Filter)filter, args);

            SetLoadParameters(descriptor, reportCategories);

            bool success = reportCategories.Load();
            descriptor.RowCount = success ? reportCategories.RowCount : 0;

            if (success)
            {
                return FillList(reportCategories);
            }

            return null;
        }

        /// <summary>
        /// Moves one page forward from descriptor.PageNumber. The collection's page number is then
        /// copied back, so the descriptor follows whatever page the collection settled on.
        /// </summary>
        public static IEnumerable<SlQvReportCategoryExpenditureByDepartment> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            QvReportCategoryExpenditureByDepartmentCollection reportCategories = new QvReportCategoryExpenditureByDepartmentCollection();

            SetLoadParameters(descriptor, reportCategories);

            bool success = reportCategories.NextPage(true);
            descriptor.RowCount = success ? reportCategories.RowCount : 0;
            // PageNumber is written back whether the move succeeded or not, while RowCount falls
            // to 0 on failure.
            descriptor.PageNumber = reportCategories.PageNumber;

            if (success)
            {
                return FillList(reportCategories);
            }

            return null;
        }

        public static IEnumerable<SlQvReportCategoryExpenditureByDepartment> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            QvReportCategoryExpenditureByDepartmentCollection reportCategories = new QvReportCategoryExpenditureByDepartmentCollection();

            SetLoadParameters(descriptor, reportCategories);

            bool success = reportCategories.PreviousPage(true);
            descriptor.RowCount = success ? reportCategories.RowCount : 0;
            descriptor.PageNumber = reportCategories.PageNumber;

            if (success)
            {
                return FillList(reportCategories);
            }

            return null;
        }

        /// <summary>
        /// Loads with the same settings as the unfiltered Load but returns a DataTable built by the
        /// collection. It also copies PageNumber back, which Load does not.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            QvReportCategoryExpenditureByDepartmentCollection reportCategories = new QvReportCategoryExpenditureByDepartmentCollection();

            SetLoadParameters(descriptor, reportCategories);

            bool success = reportCategories.Load();
            descriptor.RowCount = success ? reportCategories.RowCount : 0;
            descriptor.PageNumber = reportCategories.PageNumber;

            if (success)
            {
                return reportCategories.ConvertToDataTable();
            }

            return null;
        }

        /// <summary>
        /// This must run before Load, NextPage or PreviousPage, because those calls read order and
        /// paging from the collection and not from the descriptor.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvReportCategoryExpenditureByDepartmentCollection reportCategories)
        {
            reportCategories.OrderBy = descriptor.OrderBy;
            reportCategories.OrderDirection = descriptor.OrderDirection;
            reportCategories.PageNumber = descriptor.PageNumber;
            reportCategories.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Copies each loaded item into a new list in enumeration order. An empty collection yields
        /// an empty list, never null. It is internal so other service-layer code can convert an
        /// already loaded collection.
        /// </summary>
        internal static IEnumerable<SlQvReportCategoryExpenditureByDepartment> FillList(QvReportCategoryExpenditureByDepartmentCollection reportCategories)
        {
            List<SlQvReportCategoryExpenditureByDepartment> list = new List<SlQvReportCategoryExpenditureByDepartment>();

            foreach (QvReportCategoryExpenditureByDepartment itemDC in reportCategories)
            {
                // Each business-layer item is converted to the service-layer type by an explicit
                // cast, one item at a time.
                list.Add((SlQvReportCategoryExpenditureByDepartment)itemDC);
            }

            return list;
        }
    }
}
