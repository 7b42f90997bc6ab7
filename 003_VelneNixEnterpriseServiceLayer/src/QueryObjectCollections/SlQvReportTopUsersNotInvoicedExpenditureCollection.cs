/*
 * Serves the top-users not-invoiced expenditure report by wrapping the business-layer collection
 * and returning its rows as service-layer objects. Each public method creates a new collection,
 * copies sort order, page number and page size from the caller's descriptor, then loads or moves
 * one page. It records the row count in the descriptor and returns the converted rows, or null if
 * the operation failed. Calls share nothing except the descriptor, which carries the current page
 * from one paging call to the next.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	public static class SlQvReportTopUsersNotInvoicedExpenditureCollection
    {
        #region Enums

        /// <summary>
        /// Cast to the business-layer Filter by underlying value, so adding or reordering members
        /// here must keep it aligned with that enum.
        /// </summary>
        public enum Filter
        {
            BySearchParameters
        }
        #endregion

        #region Methods

        public static IEnumerable<SlQvReportTopUsersNotInvoicedExpenditure> Load(SlObjectCollectionDescriptor descriptor)
        {
			var report = new QvReportTopUsersNotInvoicedExpenditureCollection();
			SetLoadParameters(descriptor, report);
            var ok = report.Load();
			// Reset to zero on failure, so callers never see a count from an earlier successful
			// call.
			descriptor.RowCount = ok ? report.RowCount : 0;
			// An empty list only means the query found no rows; null means the load itself failed.
			return ok ? FillList(report) : null;
		}

        public static IEnumerable<SlQvReportTopUsersNotInvoicedExpenditure> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
			// The params array passes straight to the business-layer constructor, which receives
			// the search values for the chosen filter.
			var report = new QvReportTopUsersNotInvoicedExpenditureCollection((QvReportTopUsersNotInvoicedExpenditureCollection.Filter)filter, args);
			SetLoadParameters(descriptor, report);
            var ok = report.Load();
			descriptor.RowCount = ok ? report.RowCount : 0;
			return ok ? FillList(report) : null;
		}

        public static async Task<IEnumerable<SlQvReportTopUsersNotInvoicedExpenditure>> LoadAsync(SlObjectCollectionDescriptor descriptor, CancellationToken cancellationToken, Filter filter, params object[] args)
        {
			var report = new QvReportTopUsersNotInvoicedExpenditureCollection((QvReportTopUsersNotInvoicedExpenditureCollection.Filter)filter, args);
			SetLoadParameters(descriptor, report);
            // The cancellation token reaches only the async load; row conversion runs afterwards
            // and cannot be cancelled.
            var ok = await report.LoadAsync(cancellationToken);
			descriptor.RowCount = ok ? report.RowCount : 0;
			return ok ? FillList(report) : null;
		}

        public static IEnumerable<SlQvReportTopUsersNotInvoicedExpenditure> NextPage(SlObjectCollectionDescriptor descriptor)
        {
			var report = new QvReportTopUsersNotInvoicedExpenditureCollection();
			SetLoadParameters(descriptor, report);
            // The starting page is whatever the descriptor held; for example, a descriptor at page
            // 2 enters this call with the collection also at page 2.
            var ok = report.NextPage(true);
			descriptor.RowCount = ok ? report.RowCount : 0;
			// Copied back unconditionally, so the caller's descriptor records the page the
			// collection ended on, even after a failed move.
			descriptor.PageNumber = report.PageNumber;
			return ok ? FillList(report) : null;
		}

		public static IEnumerable<SlQvReportTopUsersNotInvoicedExpenditure> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
			var report = new QvReportTopUsersNotInvoicedExpenditureCollection();
			SetLoadParameters(descriptor, report);
            var ok = report.PreviousPage(true);
			descriptor.RowCount = ok ? report.RowCount : 0;
			descriptor.PageNumber = report.PageNumber;
			return ok ? FillList(report) : null;
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
			var report = new QvReportTopUsersNotInvoicedExpenditureCollection();
			SetLoadParameters(descriptor, report);
            var ok = report.Load();
			descriptor.RowCount = ok ? report.RowCount : 0;
			descriptor.PageNumber = report.PageNumber;
			// Unlike the other methods, rows stay in the business layer's table form rather than
			// being converted.
			return ok ? report.ConvertToDataTable() : null;
		}

		/// <summary>
		/// The four copied settings are the only inputs the descriptor passes to the collection
		/// besides the filter.
		/// </summary>
		private static void SetLoadParameters(
			SlObjectCollectionDescriptor descriptor,
			QvReportTopUsersNotInvoicedExpenditureCollection report)
        {
			report.OrderBy = descriptor.OrderBy;
			report.OrderDirection = descriptor.OrderDirection;
			report.PageNumber = descriptor.PageNumber;
			report.RowsPerPage = descriptor.RowsPerPage;
		}

		internal static IEnumerable<SlQvReportTopUsersNotInvoicedExpenditure> FillList(
			QvReportTopUsersNotInvoicedExpenditureCollection reports)
        {
			var list = new List<SlQvReportTopUsersNotInvoicedExpenditure>();

			// A new list is filled by converting each row in turn, so later changes to the
			// returned list do not touch the collection.
			foreach (var report in reports)
            {
				list.Add((SlQvReportTopUsersNotInvoicedExpenditure)report);
			}

			return list;
		}

		#endregion
	}
}
