using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	/// <summary>
	/// Service-layer loader for top-level department spending, with paging, filtering and DataTable
	/// export.
	/// </summary>
	public static class SlQvReportMasterDepartmentExpenditureCollection
	{
		#region Public Constants

		public const string ORDER_BY_ID = "Department_ID";
		public const string ORDER_BY_NAME = "Department_Name";
		public const string ORDER_BY_LOCATION = "Department_Location";
		public const string ORDER_BY_CODE = "Department_Code";

		#endregion

		#region Public Enums

		public enum Filter
		{
			BySearchParameters
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Unfiltered load using only the descriptor's sort and paging settings.
		/// </summary>
		public static IEnumerable<SlQvReportMasterDepartmentExpenditure> Load(SlObjectCollectionDescriptor descriptor)
		{
			QvReportMasterDepartmentExpenditureCollection reportDepartments = new QvReportMasterDepartmentExpenditureCollection();
			SetLoadParameters(descriptor, reportDepartments);

			bool result = reportDepartments.Load();

			descriptor.RowCount = result ? reportDepartments.RowCount : 0;

			if (result)
			{
				return FillList(reportDepartments);
			}

			return null;
		}
		public static IEnumerable<SlQvReportMasterDepartmentExpenditure> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			QvReportMasterDepartmentExpenditureCollection reportDepartments = new QvReportMasterDepartmentExpenditureCollection(filter: (QvReportMasterDepartmentExpenditureCollection.Filter)filter, args: args);
			SetLoadParameters(descriptor, reportDepartments);

			bool result = reportDepartments.Load();

			descriptor.RowCount = result ? reportDepartments.RowCount : 0;

			if (result)
			{
				return FillList(reportDepartments);
			}

			return null;
		}
		/// <summary>
		/// A fresh collection is primed with the descriptor's current page, then moved forward with
		/// force set.
		/// </summary>
		public static IEnumerable<SlQvReportMasterDepartmentExpenditure> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			QvReportMasterDepartmentExpenditureCollection reportDepartments = new QvReportMasterDepartmentExpenditureCollection();
			SetLoadParameters(descriptor, reportDepartments);

			bool result = reportDepartments.NextPage(force: true);

			descriptor.RowCount = result ? reportDepartments.RowCount : 0;
			// The page number the business layer settled on is copied back, so the next call
			// starts from where this one ended.
			descriptor.PageNumber = reportDepartments.PageNumber;

			if (result)
			{
				return FillList(reportDepartments);
			}

			return null;
		}
		/// <summary>
		/// Mirror of NextPage; the descriptor's page number is updated even when the move fails.
		/// </summary>
		public static IEnumerable<SlQvReportMasterDepartmentExpenditure> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			QvReportMasterDepartmentExpenditureCollection reportDepartments = new QvReportMasterDepartmentExpenditureCollection();
			SetLoadParameters(descriptor, reportDepartments);

			bool result = reportDepartments.PreviousPage(force: true);

			descriptor.RowCount = result ? reportDepartments.RowCount : 0;
			descriptor.PageNumber = reportDepartments.PageNumber;

			if (result)
			{
				return FillList(reportDepartments);
			}

			return null;
		}

		/// <summary>
		/// Unlike the other loads, this returns a DataTable and writes PageNumber back; null on
		/// failure.
		/// </summary>
		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			QvReportMasterDepartmentExpenditureCollection reportDepartments = new QvReportMasterDepartmentExpenditureCollection();
			SetLoadParameters(descriptor, reportDepartments);

			bool result = reportDepartments.Load();

			descriptor.RowCount = result ? reportDepartments.RowCount : 0;
			descriptor.PageNumber = reportDepartments.PageNumber;

			if (result)
			{
				return reportDepartments.ConvertToDataTable();
			}

			return null;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// All four settings must be applied before Load or a page move, since those calls read
		/// them to build the query.
		/// </summary>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvReportMasterDepartmentExpenditureCollection reportDepartments)
		{
			reportDepartments.OrderBy = descriptor.OrderBy;
			reportDepartments.OrderDirection = descriptor.OrderDirection;
			reportDepartments.PageNumber = descriptor.PageNumber;
			reportDepartments.RowsPerPage = descriptor.RowsPerPage;
		}
		internal static IEnumerable<SlQvReportMasterDepartmentExpenditure> FillList(QvReportMasterDepartmentExpenditureCollection reportDepartments)
		{
			List<SlQvReportMasterDepartmentExpenditure> result = new List<SlQvReportMasterDepartmentExpenditure>();

			foreach (QvReportMasterDepartmentExpenditure report in reportDepartments)
			{
				result.Add((SlQvReportMasterDepartmentExpenditure)report);
			}

			return result;
		}

		#endregion
	}
}
