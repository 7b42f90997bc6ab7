/*
 * Serves the not-invoiced variant of the top-locations expenditure report, with the same
 * descriptor-driven shape as its invoiced counterpart. Every public method creates a new
 * business-layer collection, so nothing persists between calls apart from what the descriptor
 * carries. Sort order, page number and page size flow in through SetLoadParameters before the
 * collection loads. Row count, and for the paging and DataTable paths the resulting page number,
 * flow back into the descriptor afterwards. Results come back as a materialized list built by
 * FillList, or as the collection's own DataTable, and as null when the load result is not true.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	public static class SlQvReportTopLocationsNotInvoicedExpenditureCollection
	{
		#region Public Enumerations

		/// <summary>
		/// The explicit enum cast further down converts by underlying value, so this member's 0 has
		/// to match the business-layer filter it is meant to select.
		/// </summary>
		public enum Filter
		{
			BySearchParameters = 0,
		}

		#endregion

		#region Public Methods
		
		public static IEnumerable<SlQvReportTopLocationsNotInvoicedExpenditure> Load(SlObjectCollectionDescriptor descriptor)
		{
			var reports = new QvReportTopLocationsNotInvoicedExpenditureCollection();

			SetLoadParameters(descriptor, reports);

			var result = reports.Load();

			descriptor.RowCount = result == true ? reports.RowCount : 0;

			return result == true ? FillList(reports) : null;
		}

		public static IEnumerable<SlQvReportTopLocationsNotInvoicedExpenditure> Load(SlObjectCollectionDescriptor descriptor,
			Filter filter, params object[] args)
		{
			var reports = new QvReportTopLocationsNotInvoicedExpenditureCollection((QvReportTopLocationsNotInvoicedExpenditureCollection.Filter)filter, args);

			SetLoadParameters(descriptor, reports);

			var result = reports.Load();

			descriptor.RowCount = result == true ? reports.RowCount : 0;

			return result == true ? FillList(reports) : null;
		}

		public static async Task<IEnumerable<SlQvReportTopLocationsNotInvoicedExpenditure>> LoadAsync(
			SlObjectCollectionDescriptor descriptor, CancellationToken cancellationToken, Filter filter, params object[] args)
		{
			var reports = new QvReportTopLocationsNotInvoicedExpenditureCollection((QvReportTopLocationsNotInvoicedExpenditureCollection.Filter)filter, args);

			SetLoadParameters(descriptor, reports);

			// RowCount is written only after the await completes. If the awaited load throws, for
			// example on cancellation, the descriptor keeps the values it had before the call.
			var result = await reports.LoadAsync(cancellationToken);

			descriptor.RowCount = result == true ? reports.RowCount : 0;

			return result == true ? FillList(reports) : null;
		}

		public static IEnumerable<SlQvReportTopLocationsNotInvoicedExpenditure> NextPage(
			SlObjectCollectionDescriptor descriptor)
		{
			var reports = new QvReportTopLocationsNotInvoicedExpenditureCollection();

			SetLoadParameters(descriptor, reports);

			var result = reports.NextPage(true);

			descriptor.RowCount = result == true ? reports.RowCount : 0;
			descriptor.PageNumber = reports.PageNumber;

			return result == true ? FillList(reports) : null;
		}

		public static IEnumerable<SlQvReportTopLocationsNotInvoicedExpenditure> PreviousPage(
			SlObjectCollectionDescriptor descriptor)
		{
			var reports = new QvReportTopLocationsNotInvoicedExpenditureCollection();

			SetLoadParameters(descriptor, reports);

			var result = reports.PreviousPage(true);

			descriptor.RowCount = result == true ? reports.RowCount : 0;
			// The descriptor's PageNumber follows the collection even when the step fails, while
			// RowCount drops to 0 in that case.
			descriptor.PageNumber = reports.PageNumber;

			return result == true ? FillList(reports) : null;
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			var reports = new QvReportTopLocationsNotInvoicedExpenditureCollection();

			SetLoadParameters(descriptor, reports);

			var result = reports.Load();

			descriptor.RowCount = result == true ? reports.RowCount : 0;
			// Unlike the Load overloads, this path also copies PageNumber back. It returns the
			// collection's own DataTable conversion rather than going through FillList.
			descriptor.PageNumber = reports.PageNumber;

			return result == true ?
				reports.ConvertToDataTable()
				: null;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// All four settings are taken from the descriptor on every call, so the caller must keep
		/// OrderBy, OrderDirection, PageNumber and RowsPerPage current before each request.
		/// </summary>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvReportTopLocationsNotInvoicedExpenditureCollection report)
		{
			report.OrderBy = descriptor.OrderBy;
			report.OrderDirection = descriptor.OrderDirection;
			report.PageNumber = descriptor.PageNumber;
			report.RowsPerPage = descriptor.RowsPerPage;
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Each item is cast explicitly into a freshly allocated list, so callers get a
		/// materialized copy rather than a live view of the collection.
		/// </summary>
		internal static IEnumerable<SlQvReportTopLocationsNotInvoicedExpenditure> FillList(
			QvReportTopLocationsNotInvoicedExpenditureCollection reports)
		{
			var records = new List<SlQvReportTopLocationsNotInvoicedExpenditure>();

			foreach (var report in reports)
			{
				records.Add((SlQvReportTopLocationsNotInvoicedExpenditure)report);
			}

			return records;
		}

		#endregion
	}
}
