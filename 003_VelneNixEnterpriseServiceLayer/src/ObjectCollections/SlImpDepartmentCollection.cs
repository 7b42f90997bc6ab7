using System;
using System.Collections.Generic;
using System.Data;

using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.DAL.Base;

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	/// <summary>
	/// Represents a collection of <see cref="ImpDepartment"/> objects.
	/// </summary>
	public class SlImpDepartmentCollection
	{
		/// <summary>
		/// Enumeration with possible filters to use when filling the collection.
		/// </summary>
		public enum Filter
		{
			All,
			ByIdCollection,
			ByError,
		}

		/// <summary>
		/// Order by column name for object ImpDepartment.
		/// </summary>
		public const string ORDER_BY_ID = "Id";
		/// <summary>
		/// Order by column name for object ImpDepartment.
		/// </summary>
		public const string ORDER_BY_NAME = "Department_Name";
		/// <summary>
		/// Order by column name for object ImpDepartment.
		/// </summary>
		public const string ORDER_BY_LOCATION = "Department_Location";
		/// <summary>
		/// Order by column name for object ImpDepartment.
		/// </summary>
		public const string ORDER_BY_CODE = "Department_Code";
		/// <summary>
		/// Order by column name for object ImpDepartment.
		/// </summary>
		public const string ORDER_BY_LIMIT = "Purchase_Limit";
		/// <summary>
		/// Order by column name for object ImpDepartment.
		/// </summary>
		public const string ORDER_BY_COMPANY_CODE = "Company_Code";
		/// <summary>
		/// Order by column name for object ImpDepartment.
		/// </summary>
		public const string ORDER_BY_CURRENT_FP_TYPE = "CurrentFinancialPeriodType";

		/// <summary>
		/// Order by column name for object ImpDepartment.
		/// </summary>
		public const string ORDER_BY_MONTH01 = "MonthlyLimit01";
		/// <summary>
		/// Order by column name for object ImpDepartment.
		/// </summary>
		public const string ORDER_BY_MONTH02 = "MonthlyLimit02";
		/// <summary>
		/// Order by column name for object ImpDepartment.
		/// </summary>
		public const string ORDER_BY_MONTH03 = "MonthlyLimit03";
		/// <summary>
		/// Order by column name for object ImpDepartment.
		/// </summary>
		public const string ORDER_BY_MONTH04 = "MonthlyLimit04";
		/// <summary>
		/// Order by column name for object ImpDepartment.
		/// </summary>
		public const string ORDER_BY_MONTH05 = "MonthlyLimit05";
		/// <summary>
		/// Order by column name for object ImpDepartment.
		/// </summary>
		public const string ORDER_BY_MONTH06 = "MonthlyLimit06";
		/// <summary>
		/// Order by column name for object ImpDepartment.
		/// </summary>
		public const string ORDER_BY_MONTH07 = "MonthlyLimit07";
		/// <summary>
		/// Order by column name for object ImpDepartment.
		/// </summary>
		public const string ORDER_BY_MONTH08 = "MonthlyLimit08";
		/// <summary>
		/// Order by column name for object ImpDepartment.
		/// </summary>
		public const string ORDER_BY_MONTH09 = "MonthlyLimit09";
		/// <summary>
		/// Order by column name for object ImpDepartment.
		/// </summary>
		public const string ORDER_BY_MONTH10 = "MonthlyLimit10";
		/// <summary>
		/// Order by column name for object ImpDepartment.
		/// </summary>
		public const string ORDER_BY_MONTH11 = "MonthlyLimit11";
		/// <summary>
		/// Order by column name for object ImpDepartment.
		/// </summary>
		public const string ORDER_BY_MONTH12 = "MonthlyLimit12";

		/// <summary>
		/// Order by column name for object ImpDepartment.
		/// </summary>
		public const string ORDER_BY_ERROR_MESSAGE = "errormessage";
		/// <summary>
		/// Order by column name for object ImpDepartment.
		/// </summary>
		public const string ORDER_BY_IMPORT_ACTION = "impaction";

		/// <summary>
		/// Returns a list of <see cref="SlImpDepartment"/> objects from the database with default parameters.
		/// </summary>
		/// <param name="descriptor">Collection load parameters.</param>
		/// <returns>An <see cref="IEnumerable<SlImpDepartment>"/> object.</returns>
		public static IEnumerable<SlImpDepartment> Load(SlObjectCollectionDescriptor descriptor)
		{
			// A new collection is built on each call, so no state is kept between calls; paging
			// state lives only in the descriptor.
			ImpDepartmentCollection impDepartments = new ImpDepartmentCollection();
			// Parameters have to be set before Load, because Load uses the ordering and page
			// values already on the collection.
			SetLoadParameters(descriptor, impDepartments);
			bool result = impDepartments.Load();
			// A failed load sets RowCount to 0, so callers can rely on the count even when the
			// result is null.
			descriptor.RowCount = result ? impDepartments.RowCount : 0;

			// Null means the load failed. A successful load with no rows gives an empty list, not
			// null.
			if (result) {return FillList(impDepartments);} else return null;
		}

		/// <summary>
		/// Returns a list of <see cref="SlImpDepartment"/> objects from the database using filter and arguments to match.
		/// </summary>
		/// <param name="descriptor">Collection load parameters.</param>
		/// <param name="filter">Filter to use on load.</param>
		/// <param name="args">Arguments to match in the <see cref="ImpDepartment"/> data load.</param>
		/// <returns>An <see cref="IEnumerable<SlImpDepartment>"/> object.</returns>
		public static IEnumerable<SlImpDepartment> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// The filter and args are passed to the business collection constructor. With
			// ByIdCollection or ByError, args must match what that filter expects.
			ImpDepartmentCollection impDepartments = new ImpDepartmentCollection((ImpDepartmentCollection.Filter)filter, args);
			SetLoadParameters(descriptor, impDepartments);
			bool result = impDepartments.Load();
			// Unlike NextPage and PreviousPage, this overload does not copy PageNumber back to the
			// descriptor.
			descriptor.RowCount = result ? impDepartments.RowCount : 0;

			if (result) {return FillList(impDepartments);} else return null;
		}

		/// <summary>
		/// Returns a list of <see cref="SlImpDepartment"/> objects from the database with default parameters, from the next page.
		/// </summary>
		/// <returns>An <see cref="IEnumerable<SlImpDepartment>"/> object.</returns>
		public static IEnumerable<SlImpDepartment> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			// Starts from the descriptor's PageNumber. The business collection does the paging.
			ImpDepartmentCollection impDepartments = new ImpDepartmentCollection();
			SetLoadParameters(descriptor, impDepartments);
			// The true argument is passed on to the business collection's NextPage.
			bool result = impDepartments.NextPage(true);
			descriptor.RowCount = result ? impDepartments.RowCount : 0;
			// The collection's page number is written back whether or not the move succeeded. This
			// keeps the descriptor in step for the next call.
			descriptor.PageNumber = impDepartments.PageNumber;

			if (result) {return FillList(impDepartments);} else return null;
		}

		/// <summary>
		/// Returns a list of <see cref="SlImpDepartment"/> objects from the database with default parameters, from the previous page.
		/// </summary>
		/// <returns>An <see cref="IEnumerable<SlImpDepartment>"/> object.</returns>
		public static IEnumerable<SlImpDepartment> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			// Mirrors NextPage, but moves one page back from the descriptor's PageNumber.
			ImpDepartmentCollection impDepartments = new ImpDepartmentCollection();
			SetLoadParameters(descriptor, impDepartments);
			bool result = impDepartments.PreviousPage(true);
			descriptor.RowCount = result ? impDepartments.RowCount : 0;
			// Written back even on failure, so a move that could not go before the first page
			// still leaves the descriptor with the collection's page number.
			descriptor.PageNumber = impDepartments.PageNumber;

			if (result) {return FillList(impDepartments);} else return null;
		}

		/// <summary>
		/// Gets a <see cref="DataTable"/> with result of loading list of <see cref="ImpDepartment"/> objects from the database with default parameters.
		/// </summary>
		/// <param name="descriptor">Collection load parameters.</param>
		/// <returns>An <see cref="DataTable"/> object.</returns>
		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			// Runs the same load as Load, but returns the raw DataTable so callers can bind it
			// directly.
			ImpDepartmentCollection impDepartments = new ImpDepartmentCollection();
			SetLoadParameters(descriptor, impDepartments);
			bool result = impDepartments.Load();
			descriptor.RowCount = result ? impDepartments.RowCount : 0;
			// This method does copy PageNumber back, unlike both Load overloads.
			descriptor.PageNumber = impDepartments.PageNumber;

            // Null signals a failed load; an empty result still produces a DataTable.
            if (result) { return impDepartments.ConvertToDataTable(); } else return null;
		}

		#region Auxiliar Methods
        /// <summary>
        /// Add service objects in object collection.
        /// </summary>
        /// <param name="ImpDepartmentCollection">Object collection to add.</param>
        /// <param name="ImpDepartments">list of service objects.</param>
        /// <param name="clear">Indicate if object collection will be cleaned or not.</param>
        internal static void AddImpDepartments(ImpDepartmentCollection ImpDepartmentCollection, IEnumerable<SlImpDepartment> ImpDepartments, bool clear)
        {
            // A null collection is replaced with a new local instance. The caller's reference is
            // not updated, so only a collection passed in non-null receives the items.
            if (ImpDepartmentCollection == null)
            {
                ImpDepartmentCollection = new ImpDepartmentCollection();
            }

            // With clear false the items are appended, so existing entries stay and duplicates are
            // not filtered out.
            if (clear)
            {
                ImpDepartmentCollection.Clear();
            }

            // ImpDepartments must not be null; the loop enumerates it without a check.
            foreach (SlImpDepartment ImpDepartment in ImpDepartments)
            {
                ImpDepartmentCollection.Add(ImpDepartment);
            }
        }
        /// <summary>
        /// Sets parameterers for objects to load.
        /// </summary>
        /// <param name="descriptor">Descriptor file to set as parameters.</param>
        /// <param name="ImpDepartments">Object in which parameters are loaded.</param>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ImpDepartmentCollection ImpDepartments)
        {

            // OrderBy is expected to be one of the ORDER_BY_ column names declared above.
            ImpDepartments.OrderBy = descriptor.OrderBy;
            ImpDepartments.OrderDirection = descriptor.OrderDirection;
            // PageNumber and RowsPerPage together decide which rows a load returns.
            ImpDepartments.PageNumber = descriptor.PageNumber;
            ImpDepartments.RowsPerPage = descriptor.RowsPerPage;
        }
        /// <summary>
        /// Fills service object.
        /// </summary>
        /// <param name="ImpDepartments">Business objects to filled in service object.</param>
        /// <returns>A <see cref="List<SlImpDepartment>"/> with service objects.</returns>
        internal static IEnumerable<SlImpDepartment> FillList(ImpDepartmentCollection ImpDepartments)
        {
            List<SlImpDepartment> SlImpDepartments = new List<SlImpDepartment>();
            // Each business object is added to a list of SlImpDepartment as it stands, in the
            // collection's order.
            foreach (var ImpDepartment in ImpDepartments)
            {
                SlImpDepartments.Add(ImpDepartment);
            }
            return SlImpDepartments;
        }
		#endregion
	}
}
