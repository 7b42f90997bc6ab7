using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	/// <summary>
	/// Service-layer wrapper over GroupLimitByDepartmentCollection, using the same
	/// descriptor-driven load and paging pattern.
	/// </summary>
	public class SlGroupLimitByDepartmentCollection
	{
		public enum Filter
		{
			/// <summary>
			/// Retrieves all limits of Departments.
			/// </summary>
			All = 0,

			/// <summary>
			/// Retrieves a collection of all valid Departments limits.
			/// </summary>
			AllValid,

			/// <summary>
			/// Retrieves a collection of valid Departments limits by group.
			/// </summary>
			ValidByGroup,

			/// <summary>
			/// Retrieves a collection of limits of Departments by Department.
			/// </summary>
			ByDepartment
		}

		/// <summary>
		/// NoPermissions is 0, so an unassigned ValidationResult reads as NoPermissions.
		/// </summary>
		public enum ValidationResult
		{
			NoPermissions = 0,
			Error,
			Success
		}

		#region Public Members
		/// <summary>
		/// Sort keys passed unchanged as OrderBy. Some contain spaces, and they must stay exactly
		/// as the business collection expects them.
		/// </summary>
		public const string ORDER_BY_DEPARTMENTNAME = "department_Name";
		public const string ORDER_BY_DEPARTMENTCODE = "department_Code";
		public const string ORDER_BY_COMPANYCODE = "company_Code";
		public const string ORDER_BY_LOCATION = "location";
		public const string ORDER_BY_TRANSACTIONLIMIT = "transaction Limit";
		public const string ORDER_BY_PERIODICLIMIT = "periodic Limit";
		public const string ORDER_BY_LOWERLIMIT = "lower limit";

		/// <summary>
		/// With clear set, existing entries are removed before the new items are added. Otherwise
		/// the items are appended. items must not be null.
		/// </summary>
		internal static void AddItems(
			GroupLimitByDepartmentCollection itemCollection,
			IEnumerable<SlGroupLimitByDepartment> items,
			bool clear)
		{
			if (itemCollection == null)
			{
				itemCollection = new GroupLimitByDepartmentCollection();
			}

			if (clear)
			{
				itemCollection.Clear();
			}

			// Each SlGroupLimitByDepartment is added to the business collection, which needs a
			// conversion back to the business type.
			foreach (SlGroupLimitByDepartment item in items)
			{
				itemCollection.Add(item);
			}
		}

		/// <summary>
		/// Loads with verbose set to false. The filtered overload calls the parameterless Load
		/// instead. Returns null on failure and sets RowCount to 0.
		/// </summary>
		public static IEnumerable<SlGroupLimitByDepartment> Load(SlObjectCollectionDescriptor descriptor)
		{
			GroupLimitByDepartmentCollection results = new GroupLimitByDepartmentCollection();

			SetLoadParameters(descriptor, results);

			const bool verbose = false;

			bool loaded = results.Load(verbose);

			descriptor.RowCount = loaded
				? results.RowCount
				: 0;

			return (loaded ? FillList(results) : null);
		}

		/// <summary>
		/// args must match what the chosen filter expects, for example the group for ValidByGroup
		/// or the department for ByDepartment.
		/// </summary>
		public static IEnumerable<SlGroupLimitByDepartment> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			GroupLimitByDepartmentCollection results = new GroupLimitByDepartmentCollection(EnumMap.ByName<GroupLimitByDepartmentCollection.Filter>(filter), args);

			SetLoadParameters(descriptor, results);

			bool loaded = results.Load();

			descriptor.RowCount = loaded
				? results.RowCount
				: 0;

			return (loaded ? FillList(results) : null);
		}

		/// <summary>
		/// The resulting PageNumber is written back even when no page loads.
		/// </summary>
		public static IEnumerable<SlGroupLimitByDepartment> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			GroupLimitByDepartmentCollection results = new GroupLimitByDepartmentCollection();

			SetLoadParameters(descriptor, results);

			bool loaded = results.NextPage(true);

			descriptor.RowCount = loaded
				? results.RowCount
				: 0;
			descriptor.PageNumber = results.PageNumber;

			return (loaded ? FillList(results) : null);
		}

		public static IEnumerable<SlGroupLimitByDepartment> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			GroupLimitByDepartmentCollection results = new GroupLimitByDepartmentCollection();

			SetLoadParameters(descriptor, results);

			bool loaded = results.PreviousPage(true);

			descriptor.RowCount = loaded
				? results.RowCount
				: 0;
			descriptor.PageNumber = results.PageNumber;

			return (loaded ? FillList(results) : null);
		}

		/// <summary>
		/// The result is a DataTable. PageNumber is copied back, unlike in Load.
		/// </summary>
		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			GroupLimitByDepartmentCollection results = new GroupLimitByDepartmentCollection();

			SetLoadParameters(descriptor, results);

			bool loaded = results.Load();

			descriptor.RowCount = loaded
				? results.RowCount
				: 0;
			descriptor.PageNumber = results.PageNumber;

			return (loaded ? results.ConvertToDataTable() : null);
		}

		private static void SetLoadParameters(
			SlObjectCollectionDescriptor descriptor,
			GroupLimitByDepartmentCollection limitsByDepartments)
		{
			limitsByDepartments.OrderBy = descriptor.OrderBy;
			limitsByDepartments.OrderDirection = descriptor.OrderDirection;
			limitsByDepartments.PageNumber = descriptor.PageNumber;
			limitsByDepartments.RowsPerPage = descriptor.RowsPerPage;
		}

		/// <summary>
		/// Converte uma GroupLimitByDepartmentCollection em uma lista de SlGroupLimitByDepartment
		/// </summary>
		/// <param name="limits"></param>
		internal static IEnumerable<SlGroupLimitByDepartment> FillList(GroupLimitByDepartmentCollection limits)
		{
			List<SlGroupLimitByDepartment> results = new List<SlGroupLimitByDepartment>();

			// limits must not be null, because the foreach throws on null.
			foreach (BusinessLayer.Objects.GroupLimitByDepartment p in limits)
			{
				results.Add(p);
			}

			return results;
		}
		#endregion
	}
}
