/*
 * Wraps the business-layer collection for the top-items-not-invoiced expenditure report and turns
 * its rows into service-layer objects or a DataTable. The descriptor passed to each public method
 * supplies the ordering, page number and page size. After the fetch, the descriptor receives the
 * row count, plus the resulting page number for NextPage, PreviousPage and GetAsDataTable. No
 * state lives in this static class between calls; paging continuity depends on the caller reusing
 * the updated descriptor. Whenever the fetch reports failure, callers get null and a RowCount of
 * 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	public static class SlQvReportTopItemsNotInvoicedExpenditureCollection
	{
		#region Filter
		/// <summary>
		/// The filtered loads convert this enum to the business-layer Filter by its underlying
		/// integer. Adding or renumbering a value here without a matching value there would select
		/// the wrong filter.
		/// </summary>
		public enum Filter
		{
			BySearchParameters = 0,
		}
		#endregion
		#region Load methods
		/// <summary>
		/// Loads with the business layer's default filter. The descriptor's PageNumber is left as
		/// the caller set it.
		/// </summary>
		public static IEnumerable<SlQvReportTopItemsNotInvoicedExpenditure> Load(SlObjectCollectionDescriptor descriptor)
		{
			QvReportTopItemsNotInvoicedExpenditureCollection report = new QvReportTopItemsNotInvoicedExpenditureCollection();
			SetLoadParameters(descriptor, report);
			bool result = report.Load();
			descriptor.RowCount = result ? report.RowCount : 0;
			return result ? FillList(report) : null;
		}
		public static IEnumerable<SlQvReportTopItemsNotInvoicedExpenditure> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			QvReportTopItemsNotInvoicedExpenditureCollection report = new QvReportTopItemsNotInvoicedExpenditureCollection((QvReportTopItemsNotInvoicedExpenditureCollection.Filter)filter, args);
			SetLoadParameters(descriptor, report);
			bool result = report.Load();
			descriptor.RowCount = result ? report.RowCount : 0;
			return result ? FillList(report) : null;
		}
		/// <summary>
		/// The asynchronous twin of the filtered Load. The cancellation token goes straight to the
		/// business layer, and the descriptor is updated only once the awaited fetch completes.
		/// </summary>
		public static async Task<IEnumerable<SlQvReportTopItemsNotInvoicedExpenditure>> LoadAsync(SlObjectCollectionDescriptor descriptor, CancellationToken cancellationToken, Filter filter, params object[] args)
		{
			QvReportTopItemsNotInvoicedExpenditureCollection report = new QvReportTopItemsNotInvoicedExpenditureCollection((QvReportTopItemsNotInvoicedExpenditureCollection.Filter)filter, args);
			SetLoadParameters(descriptor, report);
			bool result = await report.LoadAsync(cancellationToken);
			descriptor.RowCount = result ? report.RowCount : 0;
			return result ? FillList(report) : null;
		}
		#endregion
		#region NextPage
		public static IEnumerable<SlQvReportTopItemsNotInvoicedExpenditure> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			QvReportTopItemsNotInvoicedExpenditureCollection report = new QvReportTopItemsNotInvoicedExpenditureCollection();
			SetLoadParameters(descriptor, report);
			// The page number is read back after the move rather than computed here, so the
			// descriptor always reflects the page the business layer actually settled on.
			bool result = report.NextPage(true);
			descriptor.RowCount = result ? report.RowCount : 0;
			descriptor.PageNumber = report.PageNumber;
			return result ? FillList(report) : null;
		}
		#endregion
		#region PreviousPage
		public static IEnumerable<SlQvReportTopItemsNotInvoicedExpenditure> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			QvReportTopItemsNotInvoicedExpenditureCollection report = new QvReportTopItemsNotInvoicedExpenditureCollection();
			SetLoadParameters(descriptor, report);
			bool result = report.PreviousPage(true);
			descriptor.RowCount = result ? report.RowCount : 0;
			descriptor.PageNumber = report.PageNumber;
			return result ? FillList(report) : null;
		}
		#endregion
		#region GetAsDataTable
		/// <summary>
		/// Runs the same load as the unfiltered Load, but returns the collection's own DataTable
		/// conversion instead of service-layer objects. It also copies PageNumber back into the
		/// descriptor.
		/// </summary>
		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			QvReportTopItemsNotInvoicedExpenditureCollection report = new QvReportTopItemsNotInvoicedExpenditureCollection();
			SetLoadParameters(descriptor, report);
			bool result = report.Load();
			descriptor.RowCount = result ? report.RowCount : 0;
			descriptor.PageNumber = report.PageNumber;
			return result ? report.ConvertToDataTable() : null;
		}
		#endregion
		#region SetLoadParameters
		/// <summary>
		/// Only ordering and paging are transferred; filter arguments reach the collection through
		/// its constructor instead. This has to run before Load, NextPage or PreviousPage, or the
		/// fetch would use the new collection's defaults.
		/// </summary>
		static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvReportTopItemsNotInvoicedExpenditureCollection report)
		{
			report.OrderBy = descriptor.OrderBy;
			report.OrderDirection = descriptor.OrderDirection;
			report.PageNumber = descriptor.PageNumber;
			report.RowsPerPage = descriptor.RowsPerPage;
		}
		#endregion
		#region FillList
		/// <summary>
		/// Each row is cast one by one into a new list in the order the collection enumerates them.
		/// An empty result therefore yields an empty list.
		/// </summary>
		internal static IEnumerable<SlQvReportTopItemsNotInvoicedExpenditure> FillList(QvReportTopItemsNotInvoicedExpenditureCollection reports)
		{
			var list = new List<SlQvReportTopItemsNotInvoicedExpenditure>();
			foreach(QvReportTopItemsNotInvoicedExpenditure report in reports)
			{
				list.Add((SlQvReportTopItemsNotInvoicedExpenditure)report);
			}
			return list;
		}
		#endregion
	}
}
