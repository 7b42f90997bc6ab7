/*
 * Serves the item-expenditure-by-department report to the service layer. It builds a
 * business-layer query collection from a filter and its arguments, then copies sorting and paging
 * from the caller's descriptor onto it. It then runs the load, writes the row count back into the
 * same descriptor and converts each loaded row to its service-layer type. The descriptor is both
 * input and output of every call.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	public static class SlQvReportItemExpenditureByDepartmentCollection
	{
		#region Public Constants

		/// <summary>
		/// String values a caller can put in descriptor.OrderBy, which SetLoadParameters copies
		/// onto the query before it runs.
		/// </summary>
		public const string ORDER_BY_NAME = "Item_Name";
		public const string ORDER_BY_CODE = "Code";

		#endregion

		#region Public Enums

		public enum Filter
		{
			BySearchParameters
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The Filter value is cast to the business-layer enum by its underlying number, so its
		/// members must keep the same numeric order as that enum. On a failed load this returns
		/// null rather than an empty list, so callers must check for null.
		/// </summary>
		public static IEnumerable<SlQvReportItemExpenditureByDepartment> Load(out bool timeOutError, SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			timeOutError = false;
			QvReportItemExpenditureByDepartmentCollection reportItems = new QvReportItemExpenditureByDepartmentCollection(filter: (QvReportItemExpenditureByDepartmentCollection.Filter)filter, args: args);
			SetLoadParameters(descriptor, reportItems);

			bool result = reportItems.Load();

			// A failed load that still reports rows raises the timeout flag; a failed load with
			// zero rows leaves it false.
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
		public static IEnumerable<SlQvReportItemExpenditureByDepartment> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			QvReportItemExpenditureByDepartmentCollection reportItems = new QvReportItemExpenditureByDepartmentCollection(filter: (QvReportItemExpenditureByDepartmentCollection.Filter)filter, args: args);
			SetLoadParameters(descriptor, reportItems);

			bool result = reportItems.Load();

			descriptor.RowCount = result ? reportItems.RowCount : 0;

			if (result)
			{
				return FillList(reportItems);
			}

			return null;
		}
		#endregion

		#region Private Methods

		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvReportItemExpenditureByDepartmentCollection reportItems)
		{
			reportItems.OrderBy = descriptor.OrderBy;
			reportItems.OrderDirection = descriptor.OrderDirection;
			reportItems.PageNumber = descriptor.PageNumber;
			reportItems.RowsPerPage = descriptor.RowsPerPage;
		}
		/// <summary>
		/// Copies the rows into a new List with an explicit cast per element, so the whole result
		/// is built before it is returned.
		/// </summary>
		internal static IEnumerable<SlQvReportItemExpenditureByDepartment> FillList(QvReportItemExpenditureByDepartmentCollection reportItems)
		{
			List<SlQvReportItemExpenditureByDepartment> result = new List<SlQvReportItemExpenditureByDepartment>();

			foreach (QvReportItemExpenditureByDepartment report in reportItems)
			{
				result.Add((SlQvReportItemExpenditureByDepartment)report);
			}

			return result;
		}

		#endregion
	}
}
