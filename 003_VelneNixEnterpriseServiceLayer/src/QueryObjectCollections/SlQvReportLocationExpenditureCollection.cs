/*
 * Serves the location-expenditure report to the service layer. It offers one synchronous load with
 * a timeout flag, one without it, and an asynchronous load. Each builds a business-layer query
 * collection from the filter and arguments and copies sort and paging settings from the descriptor
 * onto it. It then loads, stores the resulting row count back on the descriptor and converts each
 * row to the service-layer type. A failed load gives null, not an empty sequence, and sets the
 * descriptor's row count to 0.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	public static class SlQvReportLocationExpenditureCollection
	{
		#region Public Constants

		/// <summary>
		/// Sort key a caller can put in descriptor.OrderBy; it reaches the query through
		/// SetLoadParameters.
		/// </summary>
		public const string ORDER_BY_NAME = "DeliveryLocation_Name";

		#endregion

		#region Public Enums

		public enum Filter
		{
			BySearchParametersForExpenditureAndInvoiced
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// timeOutError starts false and turns true only when Load fails while RowCount is above
		/// zero. For example, false with 0 rows leaves it false, and false with 40 rows sets it
		/// true.
		/// </summary>
		public static IEnumerable<SlQvReportLocationExpenditure> Load(out bool timeOutError, SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			timeOutError = false;
			QvReportLocationExpenditureCollection reportItems = new QvReportLocationExpenditureCollection(filter: (QvReportLocationExpenditureCollection.Filter)filter, args: args);
			SetLoadParameters(descriptor, reportItems);

			bool result = reportItems.Load();

			if (!result
				&&
				(reportItems.RowCount > 0))
			{
				timeOutError = true;
			}

			descriptor.RowCount = result ? reportItems.RowCount : 0;

			if (result)
			{
				return FillList(reportItems);
			}

			return null;
		}
		public static IEnumerable<SlQvReportLocationExpenditure> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			QvReportLocationExpenditureCollection reportItems = new QvReportLocationExpenditureCollection(filter: (QvReportLocationExpenditureCollection.Filter)filter, args: args);
			SetLoadParameters(descriptor, reportItems);

			bool result = reportItems.Load();

			// On failure the count is forced to 0, so a caller reading the descriptor never sees a
			// count from rows that were not returned.
			descriptor.RowCount = result ? reportItems.RowCount : 0;

			if (result)
			{
				return FillList(reportItems);
			}

			return null;
		}
		/// <summary>
		/// Same steps as the synchronous Load, but awaits LoadAsync with the given cancellation
		/// token. It has no timeout flag, so a failed load is seen only as a null result and a row
		/// count of 0.
		/// </summary>
		public static async Task<IEnumerable<SlQvReportLocationExpenditure>> LoadAsync(SlObjectCollectionDescriptor descriptor, CancellationToken cancellationToken, Filter filter, params object[] args)
		{
			QvReportLocationExpenditureCollection reportItems = new QvReportLocationExpenditureCollection(filter: (QvReportLocationExpenditureCollection.Filter)filter, args: args);
			SetLoadParameters(descriptor, reportItems);

			bool result = await reportItems.LoadAsync(cancellationToken);

			descriptor.RowCount = result ? reportItems.RowCount : 0;

			if (result)
			{
				return FillList(reportItems);
			}

			return null;
		}

		#endregion

		#region Private Methods

		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvReportLocationExpenditureCollection reportItems)
		{
			reportItems.OrderBy = descriptor.OrderBy;
			reportItems.OrderDirection = descriptor.OrderDirection;
			reportItems.PageNumber = descriptor.PageNumber;
			reportItems.RowsPerPage = descriptor.RowsPerPage;
		}
		/// <summary>
		/// Builds a new List by casting each business-layer row to its service-layer type, in the
		/// order the collection enumerates them.
		/// </summary>
		internal static IEnumerable<SlQvReportLocationExpenditure> FillList(QvReportLocationExpenditureCollection reportItems)
		{
			List<SlQvReportLocationExpenditure> result = new List<SlQvReportLocationExpenditure>();

			foreach (QvReportLocationExpenditure report in reportItems)
			{
				result.Add((SlQvReportLocationExpenditure)report);
			}

			return result;
		}

		#endregion
	}
}
