/*
 * Adapts business-layer report filter collections for service-layer callers. Each public method
 * creates a new ReportFilterCollection and copies ordering and paging onto it from the descriptor.
 * It then loads or moves a page and records the outcome on the descriptor. A failure yields null
 * with RowCount 0; a success yields a list built by FillList or a DataTable.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	public class SlReportFilterCollection
	{
		#region Public Members
		/// <summary>
		/// Converted to ReportFilterCollection.Filter by a plain cast, so the numbers, not the
		/// names, must line up with the business enum; reordering or inserting members here changes
		/// which business filter runs.
		/// </summary>
		public enum Filter
		{
			/// <summary>
			/// Retrieves all Report filters.
			/// </summary>
			All = 0,

			/// <summary>
			/// Retrieves a collection of Report filters by Report.
			/// </summary>
			ByReport
		}
		public const string ORDER_BY_ID = "id";
		public const string ORDER_BY_NAME = "ReportId";
		public const string ORDER_BY_FILTER_PROPERTY_NAME = "FilterPropertyName";
		public const string ORDER_BY_CREATEDBY = "createdby";
		public const string ORDER_BY_CREATEDON = "createdon";
		public const string ORDER_BY_MODIFIEDBY = "modifiedby";
		public const string ORDER_BY_MODIFIEDON = "modifiedon";

		public static IEnumerable<SlReportFilter> Load(SlObjectCollectionDescriptor descriptor)
		{
			ReportFilterCollection results = new ReportFilterCollection();

			SetLoadParameters(descriptor, results);

			// A false result makes Load return null with RowCount 0, while an empty successful
			// load returns an empty list.
			bool loaded = results.Load();

			descriptor.RowCount = loaded
				? results.RowCount
				: 0;

			return (loaded ? FillList(results) : null);
		}
		public static IEnumerable<SlReportFilter> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// The cast keeps the integer value, so Filter.ByReport (1) becomes the business member
			// numbered 1; args are passed through unchanged.
			ReportFilterCollection results = new ReportFilterCollection((ReportFilterCollection.Filter)filter, args);

			SetLoadParameters(descriptor, results);

			bool loaded = results.Load();

			descriptor.RowCount = loaded
				? results.RowCount
				: 0;

			return (loaded ? FillList(results) : null);
		}

		public static IEnumerable<SlReportFilter> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			ReportFilterCollection results = new ReportFilterCollection();

			SetLoadParameters(descriptor, results);

			bool loaded = results.NextPage(true);

			descriptor.RowCount = loaded
				? results.RowCount
				: 0;
			// PageNumber is copied back whether or not the move succeeded, keeping the descriptor
			// in step with the page the collection reports.
			descriptor.PageNumber = results.PageNumber;

			return (loaded ? FillList(results) : null);
		}

		public static IEnumerable<SlReportFilter> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			ReportFilterCollection results = new ReportFilterCollection();

			SetLoadParameters(descriptor, results);

			// Mirrors NextPage in the other direction and updates the same two descriptor fields.
			bool loaded = results.PreviousPage(true);

			descriptor.RowCount = loaded
				? results.RowCount
				: 0;
			descriptor.PageNumber = results.PageNumber;

			return (loaded ? FillList(results) : null);
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			ReportFilterCollection results = new ReportFilterCollection();

			SetLoadParameters(descriptor, results);

			// Loads just as Load does but also writes PageNumber back and returns a DataTable, or
			// null on failure.
			bool loaded = results.Load();

			descriptor.RowCount = loaded
				? results.RowCount
				: 0;
			descriptor.PageNumber = results.PageNumber;

			return (loaded ? results.ConvertToDataTable() : null);
		}

		private static void SetLoadParameters(
			SlObjectCollectionDescriptor descriptor, 
			ReportFilterCollection reportFilters)
		{
			// Each call builds a new collection, so these four values are the only context the
			// load receives from the caller.
			reportFilters.OrderBy = descriptor.OrderBy;
			reportFilters.OrderDirection = descriptor.OrderDirection;
			reportFilters.PageNumber = descriptor.PageNumber;
			reportFilters.RowsPerPage = descriptor.RowsPerPage;
		}

		/// <summary>
		/// Converte uma ReportFilterCollection em uma lista de SlReportFilter
		/// </summary>
		/// <param name="reportFilters"></param>
		internal static IEnumerable<SlReportFilter> FillList(ReportFilterCollection reportFilters)
		{
			// Builds a new list by adding each ReportFilter as an SlReportFilter, which requires
			// ReportFilter to be assignable to that type.
			List<SlReportFilter> results = new List<SlReportFilter>();

			// A null collection gives an empty list instead of throwing.
			if (reportFilters != null)
			{
				foreach (BusinessLayer.Objects.ReportFilter rF in reportFilters)
				{
					results.Add(rF);
				}
			}

			return results;
		}
		#endregion
	}
}
