/*
 * Turns top-locations expenditure report rows into service-layer objects or a DataTable, driven by
 * a descriptor the caller owns. Each public method builds a fresh business-layer collection and
 * copies the descriptor's sort and paging settings into it through SetLoadParameters. It then runs
 * one load or page step and writes RowCount back into the descriptor, and the paging and DataTable
 * paths also write back PageNumber. When the load result is not true, the methods return null and
 * set RowCount to 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	public static class SlQvReportTopLocationsExpenditureCollection
	{
		#region Public Enumerations

		/// <summary>
		/// Values are cast by number to the business-layer collection's Filter enum, so each member
		/// must keep the same underlying value as its counterpart there.
		/// </summary>
		public enum Filter
		{
			BySearchParameters = 0,
		}

		#endregion

		#region Public Methods

		public static IEnumerable<SlQvReportTopLocationsExpenditure> Load(SlObjectCollectionDescriptor descriptor)
		{
			var reports = new QvReportTopLocationsExpenditureCollection();

			SetLoadParameters(descriptor, reports);

			var result = reports.Load();

			// A failed load resets RowCount to 0 rather than keeping the caller's earlier count,
			// so a count from a previous request never survives a failure.
			descriptor.RowCount = result == true ? reports.RowCount : 0;

			return result == true ? FillList(reports) : null;
		}

		public static IEnumerable<SlQvReportTopLocationsExpenditure> Load(SlObjectCollectionDescriptor descriptor,
			Filter filter, params object[] args)
		{
			// The args array goes to the business-layer collection unchanged; nothing here checks
			// its length or element types.
			var reports = new QvReportTopLocationsExpenditureCollection((QvReportTopLocationsExpenditureCollection.Filter)filter, args);

			SetLoadParameters(descriptor, reports);

			var result = reports.Load();

			descriptor.RowCount = result == true ? reports.RowCount : 0;

			return result == true ? FillList(reports) : null;
		}

		public static async Task<IEnumerable<SlQvReportTopLocationsExpenditure>> LoadAsync(
			SlObjectCollectionDescriptor descriptor, CancellationToken cancellationToken, Filter filter, params object[] args)
		{
			var reports = new QvReportTopLocationsExpenditureCollection((QvReportTopLocationsExpenditureCollection.Filter)filter, args);

			SetLoadParameters(descriptor, reports);

			var result = await reports.LoadAsync(cancellationToken);

			descriptor.RowCount = result == true ? reports.RowCount : 0;

			return result == true ? FillList(reports) : null;
		}

		public static IEnumerable<SlQvReportTopLocationsExpenditure> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			var reports = new QvReportTopLocationsExpenditureCollection();

			SetLoadParameters(descriptor, reports);

			var result = reports.NextPage(true);

			descriptor.RowCount = result == true ? reports.RowCount : 0;
			// The page number is read back from the collection after the move. Passing the same
			// descriptor to NextPage again starts from the page the collection ended on.
			descriptor.PageNumber = reports.PageNumber;

			return result == true ? FillList(reports) : null;
		}

		public static IEnumerable<SlQvReportTopLocationsExpenditure> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			var reports = new QvReportTopLocationsExpenditureCollection();

			SetLoadParameters(descriptor, reports);

			var result = reports.PreviousPage(true);

			descriptor.RowCount = result == true ? reports.RowCount : 0;
			descriptor.PageNumber = reports.PageNumber;

			return result == true ? FillList(reports) : null;
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			var reports = new QvReportTopLocationsExpenditureCollection();

			SetLoadParameters(descriptor, reports);

			var result = reports.Load();

			descriptor.RowCount = result == true ? reports.RowCount : 0;
			descriptor.PageNumber = reports.PageNumber;

			return result == true ?
				reports.ConvertToDataTable()
				: null;
		}

		#endregion

		#region Private Methods

		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvReportTopLocationsExpenditureCollection report)
		{
			report.OrderBy = descriptor.OrderBy;
			report.OrderDirection = descriptor.OrderDirection;
			report.PageNumber = descriptor.PageNumber;
			report.RowsPerPage = descriptor.RowsPerPage;
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Builds a new list eagerly, applying an explicit cast to each loaded item; the result is
		/// never null, and an empty collection yields an empty list.
		/// </summary>
		internal static IEnumerable<SlQvReportTopLocationsExpenditure> FillList(QvReportTopLocationsExpenditureCollection reports)
		{
			var records = new List<SlQvReportTopLocationsExpenditure>();

			foreach (var report in reports)
			{
				records.Add((SlQvReportTopLocationsExpenditure)report);
			}

			return records;
		}

		#endregion
	}
}
