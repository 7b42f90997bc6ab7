/*
 * Loads report columns through the business-layer ReportColumnCollection and returns them as
 * SlReportColumn lists or as a DataTable. Each call builds a new business collection and copies
 * the descriptor's order and paging into it with SetLoadParameters. It then makes one Load,
 * NextPage or PreviousPage call and writes the row count back to the descriptor. The paging and
 * table methods also write back the page number. The class is not static, but every member is
 * static and it holds no instance state, so the descriptor is the only state that survives between
 * calls.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public class SlReportColumnCollection
    {
        /// <summary>
        /// Sort key names; SetLoadParameters passes the descriptor's OrderBy through unchanged, so
        /// callers must supply these values exactly as written.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_NAME = "ReportId";
        public const string ORDER_BY_COLUMN_NUMBER = "ColumnNumber";
        public const string ORDER_BY_PROPERTY_NAME = "PropertyName";
        public const string ORDER_BY_COLUMN_HEADER = "ColumnHeader";
        public const string ORDER_BY_CREATEDBY = "createdby";
        public const string ORDER_BY_CREATEDON = "createdon";
        public const string ORDER_BY_MODIFIEDBY = "modifiedby";
        public const string ORDER_BY_MODIFIEDON = "modifiedon";

        /// <summary>
        /// Cast by numeric value to ReportColumnCollection.Filter: ByReport (value 2) maps to
        /// whatever member has value 2 there, and the filtered Load's args must supply what that
        /// filter expects.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            ByReport,
        }

        /// <summary>
        /// Returns the page of all columns that the descriptor's paging selects. It returns null,
        /// with RowCount set to 0, when there are none.
        /// </summary>
        public static IEnumerable<SlReportColumn> Load(SlObjectCollectionDescriptor descriptor)
        {
            var reportColumns = new ReportColumnCollection();

            SetLoadParameters(descriptor, reportColumns);

            bool hasRows = reportColumns.Load();

            descriptor.RowCount = hasRows ? reportColumns.RowCount : 0;

            return hasRows ? FillList(reportColumns) : null;
        }

        /// <summary>
        /// Same as the unfiltered Load, except that the filter and its args are handed to the
        /// business constructor before paging is applied.
        /// </summary>
        public static IEnumerable<SlReportColumn> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            var reportColumns = new ReportColumnCollection((ReportColumnCollection.Filter)filter, args);

            SetLoadParameters(descriptor, reportColumns);

            bool hasRows = reportColumns.Load();

            descriptor.RowCount = hasRows ? reportColumns.RowCount : 0;

            return hasRows ? FillList(reportColumns) : null;
        }

        /// <summary>
        /// Steps forward from the descriptor's PageNumber and copies the collection's resulting
        /// page number back, even when no rows are found.
        /// </summary>
        public static IEnumerable<SlReportColumn> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var reportColumns = new ReportColumnCollection();

            SetLoadParameters(descriptor, reportColumns);

            bool hasRows = reportColumns.NextPage(true);

            descriptor.RowCount = hasRows ? reportColumns.RowCount : 0;
            descriptor.PageNumber = reportColumns.PageNumber;

            return hasRows ? FillList(reportColumns) : null;
        }

        /// <summary>
        /// Steps backward from the descriptor's PageNumber, and the page the collection ends on is
        /// written back for the next call.
        /// </summary>
        public static IEnumerable<SlReportColumn> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var reportColumns = new ReportColumnCollection();

            SetLoadParameters(descriptor, reportColumns);

            bool hasRows = reportColumns.PreviousPage(true);

            descriptor.RowCount = hasRows ? reportColumns.RowCount : 0;
            descriptor.PageNumber = reportColumns.PageNumber;

            return hasRows ? FillList(reportColumns) : null;
        }

        /// <summary>
        /// Runs a normal Load and returns the page as a DataTable, or null for no rows, updating
        /// both RowCount and PageNumber.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var reportColumns = new ReportColumnCollection();

            SetLoadParameters(descriptor, reportColumns);

            bool hasRows = reportColumns.Load();

            descriptor.RowCount = hasRows ? reportColumns.RowCount : 0;
            descriptor.PageNumber = reportColumns.PageNumber;

            return hasRows ? reportColumns.ConvertToDataTable() : null;
        }

        /// <summary>
        /// Copies order and paging into the collection; this must run before Load or a page step,
        /// or those use the collection's own defaults.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ReportColumnCollection reportColumns)
        {
            reportColumns.OrderBy = descriptor.OrderBy;
            reportColumns.OrderDirection = descriptor.OrderDirection;
            reportColumns.PageNumber = descriptor.PageNumber;
            reportColumns.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Returns an empty list for a null or empty collection. The public methods here still
        /// return null for no rows, because they call this only when a load reports rows.
        /// </summary>
        internal static IEnumerable<SlReportColumn> FillList(ReportColumnCollection reportColumns)
        {
            var list = new List<SlReportColumn>();

            if (reportColumns != null && reportColumns.Count > 0)
            {
                foreach (ReportColumn reportColumn in reportColumns)
                {
                    list.Add(reportColumn);
                }
            }

            return list;
        }
    }
}
