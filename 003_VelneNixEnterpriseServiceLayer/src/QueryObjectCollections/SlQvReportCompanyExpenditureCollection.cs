/*
 * Serves a company expenditure report as lists of service-layer objects or as a DataTable, on top
 * of the business-layer collection for the same report. The class keeps no state. Each public
 * method builds a new business-layer collection and copies ordering and paging into it from the
 * caller's descriptor through SetLoadParameters. It then runs the query and writes the row count
 * back into the same descriptor, plus the page number for the paging and table calls. Rows are
 * copied out by FillList, and a failed load returns null instead of a list.
 */
using System.Collections.Generic;
using System.Data;
using Shared = VelneNix.Shared;
using BusinessLayer = VelneNix.Enterprise.BusinessLayer;
using BusinessLayerQueryCollections = VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using BusinessLayerQueryObjects = VelneNix.Enterprise.BusinessLayer.QueryObjects;
using ServiceLayerQueryObjects = VelneNix.Enterprise.ServiceLayer.QueryObjects;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	public static class SlQvReportCompanyExpenditureCollection
	{
		/// <summary>
		/// Column names a caller can put in descriptor.OrderBy; SetLoadParameters hands that string
		/// to the business layer as it is.
		/// </summary>
		public const string ORDER_BY_ID = "Company_ID";
		public const string ORDER_BY_NAME = "Company_Name";
		public const string ORDER_BY_CODE = "Company_Code";

		public enum Filter
		{
			BySearchParameters
		}

		public static IEnumerable<ServiceLayerQueryObjects.SlQvReportCompanyExpenditure> Load(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor)
		{
			var reportCompanies = new BusinessLayerQueryCollections.QvReportCompanyExpenditureCollection();

			SetLoadParameters(descriptor, reportCompanies);

			var loaded = reportCompanies.Load();

			// The descriptor's previous count is overwritten even on failure, with 0, so a count
			// from an earlier call does not remain.
			descriptor.RowCount = loaded ? reportCompanies.RowCount : 0;

			return loaded ? FillList(reportCompanies) : null;
		}
		public static IEnumerable<ServiceLayerQueryObjects.SlQvReportCompanyExpenditure> Load(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// The cast goes by underlying value, so BySearchParameters (0) selects member 0 of the
			// business-layer Filter; both enums have to keep their members in the same order. args
			// go to that filter unchanged.
			var reportCompanies = new BusinessLayerQueryCollections.QvReportCompanyExpenditureCollection((BusinessLayerQueryCollections.QvReportCompanyExpenditureCollection.Filter)filter, args);

			SetLoadParameters(descriptor, reportCompanies);

			var loaded = reportCompanies.Load();
			
			descriptor.RowCount = loaded ? reportCompanies.RowCount : 0;

			return loaded ? FillList(reportCompanies) : null;
		}

		public static IEnumerable<ServiceLayerQueryObjects.SlQvReportCompanyExpenditure> NextPage(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor)
		{
			// No filter is passed, so paging runs the unfiltered query, starting from the page
			// held in descriptor.PageNumber.
			var reportCompanies = new BusinessLayerQueryCollections.QvReportCompanyExpenditureCollection();

			SetLoadParameters(descriptor, reportCompanies);

			var loaded = reportCompanies.NextPage(true);

			descriptor.RowCount = loaded ? reportCompanies.RowCount : 0;
			// Written back even when the move fails, so the descriptor follows the collection's
			// page; if the collection went from page 2 to 3, the next NextPage call starts from 3.
			descriptor.PageNumber = reportCompanies.PageNumber;

			return loaded ? FillList(reportCompanies) : null;
		}
		public static IEnumerable<ServiceLayerQueryObjects.SlQvReportCompanyExpenditure> PreviousPage(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor)
		{
			var reportCompanies = new BusinessLayerQueryCollections.QvReportCompanyExpenditureCollection();

			SetLoadParameters(descriptor, reportCompanies);

			var loaded = reportCompanies.PreviousPage(true);

			descriptor.RowCount = loaded ? reportCompanies.RowCount : 0;
			descriptor.PageNumber = reportCompanies.PageNumber;

			return loaded ? FillList(reportCompanies) : null;
		}

		public static DataTable GetAsDataTable(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor)
		{
			var reportCompanies = new BusinessLayerQueryCollections.QvReportCompanyExpenditureCollection();

			SetLoadParameters(descriptor, reportCompanies);

			var loaded = reportCompanies.Load();

			descriptor.RowCount = loaded ? reportCompanies.RowCount : 0;
			descriptor.PageNumber = reportCompanies.PageNumber;

			return loaded ? reportCompanies.ConvertToDataTable() : null;
		}

		private static void SetLoadParameters(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor, BusinessLayerQueryCollections.QvReportCompanyExpenditureCollection reportCompanies)
		{
			reportCompanies.OrderBy = descriptor.OrderBy;
			reportCompanies.OrderDirection = descriptor.OrderDirection;
			reportCompanies.PageNumber = descriptor.PageNumber;
			reportCompanies.RowsPerPage = descriptor.RowsPerPage;
		}

		/// <summary>
		/// A load with no rows gives an empty list, not null. The foreach casts each item to the
		/// business-layer type, and that type must be assignable to the service-layer type for Add
		/// to accept it.
		/// </summary>
		internal static IEnumerable<ServiceLayerQueryObjects.SlQvReportCompanyExpenditure> FillList(BusinessLayerQueryCollections.QvReportCompanyExpenditureCollection reportCompanies)
		{
			var list = new List<ServiceLayerQueryObjects.SlQvReportCompanyExpenditure>();

			foreach (BusinessLayerQueryObjects.QvReportCompanyExpenditure companies in reportCompanies) list.Add(companies);

			return list;
		}
	}
}
