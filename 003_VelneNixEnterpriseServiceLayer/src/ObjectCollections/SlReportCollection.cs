/*
 * Loads reports through the business-layer ReportCollection and returns them either as SlReport
 * lists or as a DataTable, with sort, paging and filtering driven by an
 * SlObjectCollectionDescriptor. Every public method creates a fresh ReportCollection and copies
 * the descriptor's order and page settings into it with SetLoadParameters. It then runs one load
 * or page step and writes the row count back into the descriptor. The paging and table methods
 * also write back the resulting page number. The descriptor therefore carries paging state between
 * calls: NextPage and PreviousPage start from whatever PageNumber it holds and leave the new one
 * there for the next call.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlReportCollection
    {
        /// <summary>
        /// Sort key names; SetLoadParameters passes the descriptor's OrderBy through unchanged, so
        /// a caller choosing one of these must supply it with exactly this spelling and case.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_NAME = "Name";
        public const string ORDER_BY_PLACEHOLDER = "Placeholder";
        public const string ORDER_BY_OBJECTID = "ObjectId";
        public const string ORDER_BY_STATUS = "isactive";
        public const string ORDER_BY_CREATEDBY = "createdby";
        public const string ORDER_BY_CREATEDON = "createdon";
        public const string ORDER_BY_MODIFIEDBY = "modifiedby";
        public const string ORDER_BY_MODIFIEDON = "modifiedon";

        /// <summary>
        /// Cast by numeric value to ReportCollection.Filter, so member order must match that enum;
        /// FavoriteByUser (value 7) maps to whatever member has value 7 there.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            WithLineItems,
            EntityType,
            PlaceholderEntityType,
            AllByType,
            Placeholder,
            FavoriteByUser,
        }

        public enum ReportType
        {
            Report,
            Export,
        }

        /// <summary>
        /// Unfiltered load of one page; returns null rather than an empty list when there are no
        /// rows, and RowCount is then set to 0.
        /// </summary>
        public static IEnumerable<SlReport> Load(SlObjectCollectionDescriptor descriptor)
        {
            var reports = new ReportCollection();

            SetLoadParameters(descriptor, reports);

            bool hasRows = reports.Load();

            descriptor.RowCount = hasRows ? reports.RowCount : 0;

            return hasRows ? FillList(reports) : null;
        }

        /// <summary>
        /// args go straight to the business constructor, so their number and meaning depend on the
        /// chosen filter.
        /// </summary>
        public static IEnumerable<SlReport> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            var reports = new ReportCollection((ReportCollection.Filter)filter, args);

            SetLoadParameters(descriptor, reports);

            bool hasRows = reports.Load();

            descriptor.RowCount = hasRows ? reports.RowCount : 0;

            return hasRows ? FillList(reports) : null;
        }

        /// <summary>
        /// Same flow as the filtered Load but awaits LoadAsync with the token; if the await throws,
        /// the descriptor's RowCount is left as it was.
        /// </summary>
        public static async Task<IEnumerable<SlReport>> LoadAsync(SlObjectCollectionDescriptor descriptor, CancellationToken cancellationToken, Filter filter, params object[] args)
        {
            var reports = new ReportCollection((ReportCollection.Filter)filter, args);

            SetLoadParameters(descriptor, reports);

            bool hasRows = await reports.LoadAsync(cancellationToken);

            descriptor.RowCount = hasRows ? reports.RowCount : 0;

            return hasRows ? FillList(reports) : null;
        }

        /// <summary>
        /// No filter is applied, only order and paging. The collection steps from the descriptor's
        /// PageNumber, and the page it lands on is copied back so the next call continues from
        /// there. For example, if NextPage advances one page, 2 becomes 3.
        /// </summary>
        public static IEnumerable<SlReport> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var reports = new ReportCollection();

            SetLoadParameters(descriptor, reports);

            bool hasRows = reports.NextPage(true);

            descriptor.RowCount = hasRows ? reports.RowCount : 0;
            // Written back even when no rows come back, so the descriptor reflects wherever the
            // collection's paging ended.
            descriptor.PageNumber = reports.PageNumber;

            return hasRows ? FillList(reports) : null;
        }

        /// <summary>
        /// Mirror of NextPage stepping backward; the resulting page number is copied back to the
        /// descriptor the same way.
        /// </summary>
        public static IEnumerable<SlReport> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var reports = new ReportCollection();

            SetLoadParameters(descriptor, reports);

            bool hasRows = reports.PreviousPage(true);

            descriptor.RowCount = hasRows ? reports.RowCount : 0;
            descriptor.PageNumber = reports.PageNumber;

            return hasRows ? FillList(reports) : null;
        }

        /// <summary>
        /// Loads the same page as Load but returns ConvertToDataTable's result instead of SlReport
        /// objects, or null when there are no rows.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var reports = new ReportCollection();

            SetLoadParameters(descriptor, reports);

            bool hasRows = reports.Load();

            descriptor.RowCount = hasRows ? reports.RowCount : 0;
            descriptor.PageNumber = reports.PageNumber;

            return hasRows ? reports.ConvertToDataTable() : null;
        }

        /// <summary>
        /// Only order and paging flow into the collection; RowCount and, in some callers,
        /// PageNumber flow the other way after loading.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ReportCollection reports)
        {
            reports.OrderBy = descriptor.OrderBy;
            reports.OrderDirection = descriptor.OrderDirection;
            reports.PageNumber = descriptor.PageNumber;
            reports.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Each Report is added through its conversion to SlReport. There is no null or empty
        /// check, so the public methods here call it only after a load has reported rows.
        /// </summary>
        internal static IEnumerable<SlReport> FillList(ReportCollection reports)
        {
            var list = new List<SlReport>();
            foreach (Report report in reports)
            {
                list.Add(report);
            }
            return list;
        }
    }
}
