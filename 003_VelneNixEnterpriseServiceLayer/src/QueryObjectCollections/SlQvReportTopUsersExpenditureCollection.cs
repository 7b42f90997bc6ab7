/*
 * Runs the top-users expenditure report query through the business-layer collection and hands the
 * rows to callers as service-layer objects. Every public method builds a fresh collection, copies
 * ordering and paging from the descriptor with SetLoadParameters, runs a load or page move, writes
 * the row count back into the descriptor, and then converts the rows. The descriptor is the only
 * state carried between calls, so paging callers must pass back the same descriptor each time.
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
	public static class SlQvReportTopUsersExpenditureCollection
    {
        #region Enums

        /// <summary>
        /// Converted to the business-layer Filter by numeric value, so member order here must match
        /// that enum.
        /// </summary>
        public enum Filter
        {
            BySearchParameters
        }
        #endregion

        #region Methods

        public static IEnumerable<SlQvReportTopUsersExpenditure> Load(SlObjectCollectionDescriptor descriptor)
        {
			var report = new QvReportTopUsersExpenditureCollection();
			SetLoadParameters(descriptor, report);
            var ok = report.Load();
			// A failed load reports zero rows rather than a stale count left in the descriptor.
			descriptor.RowCount = ok ? report.RowCount : 0;
			// Null means the load failed; a successful load with no rows gives an empty list.
			return ok ? FillList(report) : null;
		}

        public static IEnumerable<SlQvReportTopUsersExpenditure> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
			// Filter arguments go to the business-layer constructor unchanged, while paging and
			// ordering still come from the descriptor.
			var report = new QvReportTopUsersExpenditureCollection((QvReportTopUsersExpenditureCollection.Filter)filter, args);
			SetLoadParameters(descriptor, report);
            var ok = report.Load();
			descriptor.RowCount = ok ? report.RowCount : 0;
			return ok ? FillList(report) : null;
		}

        public static async Task<IEnumerable<SlQvReportTopUsersExpenditure>> LoadAsync(SlObjectCollectionDescriptor descriptor, CancellationToken cancellationToken, Filter filter, params object[] args)
        {
			var report = new QvReportTopUsersExpenditureCollection((QvReportTopUsersExpenditureCollection.Filter)filter, args);
			SetLoadParameters(descriptor, report);
            // Only the load is awaited; copying the parameters and converting the rows run
            // synchronously.
            var ok = await report.LoadAsync(cancellationToken);
			descriptor.RowCount = ok ? report.RowCount : 0;
			return ok ? FillList(report) : null;
		}

        public static IEnumerable<SlQvReportTopUsersExpenditure> NextPage(SlObjectCollectionDescriptor descriptor)
        {
			var report = new QvReportTopUsersExpenditureCollection();
			SetLoadParameters(descriptor, report);
            // The move starts from the descriptor's current PageNumber, because SetLoadParameters
            // has just copied it in.
            var ok = report.NextPage(true);
			descriptor.RowCount = ok ? report.RowCount : 0;
			// Written back even when the move fails, so the descriptor follows the collection's
			// page.
			descriptor.PageNumber = report.PageNumber;
			return ok ? FillList(report) : null;
		}

		public static IEnumerable<SlQvReportTopUsersExpenditure> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
			var report = new QvReportTopUsersExpenditureCollection();
			SetLoadParameters(descriptor, report);
            var ok = report.PreviousPage(true);
			descriptor.RowCount = ok ? report.RowCount : 0;
			descriptor.PageNumber = report.PageNumber;
			return ok ? FillList(report) : null;
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
			var report = new QvReportTopUsersExpenditureCollection();
			SetLoadParameters(descriptor, report);
            var ok = report.Load();
			descriptor.RowCount = ok ? report.RowCount : 0;
			descriptor.PageNumber = report.PageNumber;
			// Gives the rows as a DataTable without converting them to service-layer objects.
			return ok ? report.ConvertToDataTable() : null;
		}

		/// <summary>
		/// Must run before any load or page call, because those calls read these four settings from
		/// the collection.
		/// </summary>
		private static void SetLoadParameters(
			SlObjectCollectionDescriptor descriptor,
			QvReportTopUsersExpenditureCollection report)
        {
			report.OrderBy = descriptor.OrderBy;
			report.OrderDirection = descriptor.OrderDirection;
			report.PageNumber = descriptor.PageNumber;
			report.RowsPerPage = descriptor.RowsPerPage;
		}

		internal static IEnumerable<SlQvReportTopUsersExpenditure> FillList(
			QvReportTopUsersExpenditureCollection reports)
        {
			var list = new List<SlQvReportTopUsersExpenditure>();

			// Each row is explicitly converted to the service-layer type, and the copies go into a
			// new list.
			foreach (var report in reports)
            {
				list.Add((SlQvReportTopUsersExpenditure)report);
			}

			return list;
		}

		#endregion
	}
}
