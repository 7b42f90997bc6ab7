/*
 * Exposes the top-items-not-invoiced expenditure report to service-layer callers, either as a list
 * of service-layer objects or as a DataTable. Every public method follows the same steps. It
 * builds a fresh business-layer collection, copies sort and paging settings from the descriptor
 * into it through SetLoadParameters, and runs one fetch. It then writes the row count back into
 * the same descriptor; the paging and table calls also write back the page number. Because the
 * descriptor is both input and output, it carries paging state from one call to the next. A failed
 * fetch returns null rather than an empty list.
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
	public static class SlQvReportTopItemsExpenditureCollection
	{
		#region Filter
		/// <summary>
		/// These values are cast by number, not by name, to the business-layer Filter enum in the
		/// filtered loads. Each value here must therefore equal the value it maps to there.
		/// </summary>
		public enum Filter
		{
			BySearchParameters = 0,
		}
		#endregion
		#region Load methods
		/// <summary>
		/// The unfiltered load does not copy PageNumber back, so the descriptor keeps the page it
		/// was called with.
		/// </summary>
		public static IEnumerable<SlQvReportTopItemsExpenditure> Load(SlObjectCollectionDescriptor descriptor)
		{
			QvReportTopItemsExpenditureCollection report = new QvReportTopItemsExpenditureCollection();
			SetLoadParameters(descriptor, report);
			bool result = report.Load();
			// On failure RowCount is set to 0 so a count from an earlier call does not linger. The
			// return value is then null, which callers must still check for.
			descriptor.RowCount = result ? report.RowCount : 0;
			return result ? FillList(report) : null;
		}
		public static IEnumerable<SlQvReportTopItemsExpenditure> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			QvReportTopItemsExpenditureCollection report = new QvReportTopItemsExpenditureCollection((QvReportTopItemsExpenditureCollection.Filter)filter, args);
			SetLoadParameters(descriptor, report);
			bool result = report.Load();
			descriptor.RowCount = result ? report.RowCount : 0;
			return result ? FillList(report) : null;
		}
		/// <summary>
		/// Follows the same steps as the filtered Load, but awaits the fetch and passes
		/// cancellationToken on to the business layer's LoadAsync.
		/// </summary>
		public static async Task<IEnumerable<SlQvReportTopItemsExpenditure>> LoadAsync(SlObjectCollectionDescriptor descriptor, CancellationToken cancellationToken, Filter filter, params object[] args)
		{
			QvReportTopItemsExpenditureCollection report = new QvReportTopItemsExpenditureCollection((QvReportTopItemsExpenditureCollection.Filter)filter, args);
			SetLoadParameters(descriptor, report);
			bool result = await report.LoadAsync(cancellationToken);
			descriptor.RowCount = result ? report.RowCount : 0;
			return result ? FillList(report) : null;
		}
		#endregion
		#region NextPage
		public static IEnumerable<SlQvReportTopItemsExpenditure> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			QvReportTopItemsExpenditureCollection report = new QvReportTopItemsExpenditureCollection();
			SetLoadParameters(descriptor, report);
			// PageNumber is copied back after the move, so the descriptor holds the page the
			// business layer ended on. The next NextPage or PreviousPage call starts from that
			// page.
			bool result = report.NextPage(true);
			descriptor.RowCount = result ? report.RowCount : 0;
			descriptor.PageNumber = report.PageNumber;
			return result ? FillList(report) : null;
		}
		#endregion
		#region PreviousPage
		public static IEnumerable<SlQvReportTopItemsExpenditure> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			QvReportTopItemsExpenditureCollection report = new QvReportTopItemsExpenditureCollection();
			SetLoadParameters(descriptor, report);
			bool result = report.PreviousPage(true);
			descriptor.RowCount = result ? report.RowCount : 0;
			descriptor.PageNumber = report.PageNumber;
			return result ? FillList(report) : null;
		}
		#endregion
		#region GetAsDataTable
		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			QvReportTopItemsExpenditureCollection report = new QvReportTopItemsExpenditureCollection();
			SetLoadParameters(descriptor, report);
			bool result = report.Load();
			descriptor.RowCount = result ? report.RowCount : 0;
			descriptor.PageNumber = report.PageNumber;
			return result ? report.ConvertToDataTable() : null;
		}
		#endregion
		#region SetLoadParameters
		/// <summary>
		/// Must run before any fetch. The collection is created new on every call, so these four
		/// settings are the only sort and paging state it has.
		/// </summary>
		static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvReportTopItemsExpenditureCollection report)
		{
			report.OrderBy = descriptor.OrderBy;
			report.OrderDirection = descriptor.OrderDirection;
			report.PageNumber = descriptor.PageNumber;
			report.RowsPerPage = descriptor.RowsPerPage;
		}
		#endregion
		#region FillList
		/// <summary>
		/// Casts each business-layer row to its service-layer type and keeps enumeration order. A
		/// successful load with no rows gives an empty list, not null.
		/// </summary>
		internal static IEnumerable<SlQvReportTopItemsExpenditure> FillList(QvReportTopItemsExpenditureCollection reports)
		{
			var list = new List<SlQvReportTopItemsExpenditure>();
			foreach(QvReportTopItemsExpenditure report in reports)
			{
				list.Add((SlQvReportTopItemsExpenditure)report);
			}
			return list;
		}
		#endregion
	}
}
