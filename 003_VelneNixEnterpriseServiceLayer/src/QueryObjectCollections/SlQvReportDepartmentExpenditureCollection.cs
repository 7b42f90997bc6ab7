/*
 * Serves a department expenditure report as lists of service-layer objects or as a DataTable, on
 * top of the business-layer collection for that report. Filtered loads are available both
 * synchronously and through LoadAsync. Each call creates its own business-layer collection, so
 * state between calls lives only in the caller's descriptor. SetLoadParameters copies ordering and
 * paging into the collection before the query. Afterwards the row count goes back into the
 * descriptor, and so does the page number for the paging and table calls. FillList copies out the
 * loaded rows, and a failed load returns null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Shared = VelneNix.Shared;
using BusinessLayer = VelneNix.Enterprise.BusinessLayer;
using BusinessLayerQueryCollections = VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using BusinessLayerQueryObjects = VelneNix.Enterprise.BusinessLayer.QueryObjects;
using ServiceLayerQueryObjects = VelneNix.Enterprise.ServiceLayer.QueryObjects;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	public static class SlQvReportDepartmentExpenditureCollection
	{
		/// <summary>
		/// Column names for descriptor.OrderBy; the string reaches the business-layer collection
		/// untouched through SetLoadParameters.
		/// </summary>
		public const string ORDER_BY_ID = "Department_ID";
		public const string ORDER_BY_NAME = "Department_Name";
		public const string ORDER_BY_LOCATION = "Department_Location";
		public const string ORDER_BY_CODE = "Department_Code";

		/// <summary>
		/// The three members are cast by value onto the business-layer Filter, so their order must
		/// match that enum's; for example ByDepartmentBudgetSearchParameters (1) picks member 1
		/// there.
		/// </summary>
		public enum Filter
		{
			BySearchParameters,
			ByDepartmentBudgetSearchParameters,
			BySearchParametersForExpenditureAndInvoiced
		}

		public static IEnumerable<ServiceLayerQueryObjects.SlQvReportDepartmentExpenditure> Load(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor)
		{
			var reportDepartments = new BusinessLayerQueryCollections.QvReportDepartmentExpenditureCollection();

			SetLoadParameters(descriptor, reportDepartments);

			var loaded = reportDepartments.Load();

			descriptor.RowCount = loaded ? reportDepartments.RowCount : 0;

			return loaded ? FillList(reportDepartments) : null;
		}
		public static IEnumerable<ServiceLayerQueryObjects.SlQvReportDepartmentExpenditure> Load(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			var reportDepartments = new BusinessLayerQueryCollections.QvReportDepartmentExpenditureCollection((BusinessLayerQueryCollections.QvReportDepartmentExpenditureCollection.Filter)filter, args);

			SetLoadParameters(descriptor, reportDepartments);

			var loaded = reportDepartments.Load();
			
			// Both Load overloads set only RowCount and leave descriptor.PageNumber as the caller
			// set it, unlike the paging and table calls.
			descriptor.RowCount = loaded ? reportDepartments.RowCount : 0;

			return loaded ? FillList(reportDepartments) : null;
		}

		/// <summary>
		/// The token goes straight to the business-layer LoadAsync. The descriptor is written only
		/// after the awaited load returns, so a call that throws during the await leaves RowCount
		/// at its old value.
		/// </summary>
		public static async Task<IEnumerable<ServiceLayerQueryObjects.SlQvReportDepartmentExpenditure>> LoadAsync(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor, CancellationToken cancellationToken, Filter filter, params object[] args)
		{
			var reportDepartments = new BusinessLayerQueryCollections.QvReportDepartmentExpenditureCollection((BusinessLayerQueryCollections.QvReportDepartmentExpenditureCollection.Filter)filter, args);

			SetLoadParameters(descriptor, reportDepartments);

			var loaded = await reportDepartments.LoadAsync(cancellationToken);
			
			descriptor.RowCount = loaded ? reportDepartments.RowCount : 0;

			return loaded ? FillList(reportDepartments) : null;
		}

		public static IEnumerable<ServiceLayerQueryObjects.SlQvReportDepartmentExpenditure> NextPage(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor)
		{
			// Built without a filter or args, so any filter used by an earlier Load does not apply
			// when paging.
			var reportDepartments = new BusinessLayerQueryCollections.QvReportDepartmentExpenditureCollection();

			SetLoadParameters(descriptor, reportDepartments);

			var loaded = reportDepartments.NextPage(true);

			descriptor.RowCount = loaded ? reportDepartments.RowCount : 0;
			descriptor.PageNumber = reportDepartments.PageNumber;

			return loaded ? FillList(reportDepartments) : null;
		}
		public static IEnumerable<ServiceLayerQueryObjects.SlQvReportDepartmentExpenditure> PreviousPage(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor)
		{
			var reportDepartments = new BusinessLayerQueryCollections.QvReportDepartmentExpenditureCollection();

			SetLoadParameters(descriptor, reportDepartments);

			var loaded = reportDepartments.PreviousPage(true);

			descriptor.RowCount = loaded ? reportDepartments.RowCount : 0;
			// The collection's page is copied back whether or not the move succeeded, so the next
			// paging call starts from wherever the collection ended up.
			descriptor.PageNumber = reportDepartments.PageNumber;

			return loaded ? FillList(reportDepartments) : null;
		}

		/// <summary>
		/// Runs the same unfiltered load as the first Load overload but returns the collection's
		/// own DataTable form, skipping FillList.
		/// </summary>
		public static DataTable GetAsDataTable(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor)
		{
			var reportDepartments = new BusinessLayerQueryCollections.QvReportDepartmentExpenditureCollection();

			SetLoadParameters(descriptor, reportDepartments);

			var loaded = reportDepartments.Load();

			descriptor.RowCount = loaded ? reportDepartments.RowCount : 0;
			descriptor.PageNumber = reportDepartments.PageNumber;

			return loaded ? reportDepartments.ConvertToDataTable() : null;
		}

		private static void SetLoadParameters(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor, BusinessLayerQueryCollections.QvReportDepartmentExpenditureCollection reportDepartments)
		{
			reportDepartments.OrderBy = descriptor.OrderBy;
			reportDepartments.OrderDirection = descriptor.OrderDirection;
			reportDepartments.PageNumber = descriptor.PageNumber;
			reportDepartments.RowsPerPage = descriptor.RowsPerPage;
		}

		/// <summary>
		/// Returns an empty list when no rows were loaded. Each item is cast to the business-layer
		/// type by the foreach and must be assignable to the service-layer type to be added.
		/// </summary>
		internal static IEnumerable<ServiceLayerQueryObjects.SlQvReportDepartmentExpenditure> FillList(BusinessLayerQueryCollections.QvReportDepartmentExpenditureCollection reportDepartments)
		{
			var list = new List<ServiceLayerQueryObjects.SlQvReportDepartmentExpenditure>();

			foreach (BusinessLayerQueryObjects.QvReportDepartmentExpenditure departments in reportDepartments) list.Add(departments);

			return list;
		}
	}
}
