/*
 * Serves group permission department records to the service layer by wrapping
 * GroupPermissionDepartmentCollection. Each public method creates its own collection, applies the
 * descriptor's order and paging values, loads, and reports RowCount back on the descriptor, so no
 * collection outlives a call. Results come back either as a new SlGroupPermissionDepartment list
 * or as a DataTable, with null signalling a failed load.
 */
#region Usings

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.Common.Enterprise;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.StorageManagers;
using System.Collections.Generic;
using System.Data;
using VelneNix.Shared.ServiceLayer.Descriptors;

#endregion

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	public static class SlGroupPermissionDepartmentCollection
	{
		#region Public Methods

		public static IEnumerable<SlGroupPermissionDepartment> Load(SlObjectCollectionDescriptor descriptor)
		{
			GroupPermissionDepartmentCollection collection = new GroupPermissionDepartmentCollection();

			SetLoadParameters(descriptor, collection);
			bool result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : EnterpriseConstants.ZeroValue;

			return result ? FillList(collection) : null;
		}

		public static IEnumerable<SlGroupPermissionDepartment> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// Casting between enums keeps the number, not the name: ByGroupPermission travels as 1
			// and ByGroup as 2. Inserting or reordering members here changes which business-layer
			// filter runs.
			GroupPermissionDepartmentCollection collection = new GroupPermissionDepartmentCollection((GroupPermissionDepartmentCollection.Filter)filter, args);

			SetLoadParameters(descriptor, collection);
			bool result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : EnterpriseConstants.ZeroValue;
			return result ? FillList(collection) : null;
		}

		public static IEnumerable<SlGroupPermissionDepartment> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			GroupPermissionDepartmentCollection collection = new GroupPermissionDepartmentCollection();

			SetLoadParameters(descriptor, collection);
			bool result = collection.NextPage(true);
			descriptor.RowCount = result ? collection.RowCount : EnterpriseConstants.ZeroValue;
			descriptor.PageNumber = collection.PageNumber;
			return result ? FillList(collection) : null;
		}

		public static IEnumerable<SlGroupPermissionDepartment> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			GroupPermissionDepartmentCollection collection = new GroupPermissionDepartmentCollection();

			SetLoadParameters(descriptor, collection);
			// Mirrors NextPage in the other direction: the starting page comes from the
			// descriptor, and the page the collection lands on is stored back so the next call
			// continues from there. If the step fails, RowCount becomes
			// EnterpriseConstants.ZeroValue while PageNumber is still copied from the collection.
			bool result = collection.PreviousPage(true);
			descriptor.RowCount = result ? collection.RowCount : EnterpriseConstants.ZeroValue;
			descriptor.PageNumber = collection.PageNumber;
			return result ? FillList(collection) : null;
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			GroupPermissionDepartmentCollection collection = new GroupPermissionDepartmentCollection();

			SetLoadParameters(descriptor, collection);
			// Uses the same Load as the list path but returns the collection's own
			// ConvertToDataTable output, skipping the conversion to service-layer items.
			bool result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : EnterpriseConstants.ZeroValue;
			descriptor.PageNumber = collection.PageNumber;
			return result ? collection.ConvertToDataTable() : null;
		}

		public const string ORDER_BY_ID = "id";

		#endregion Public Methods

		#region Public Enumerators

		public enum Filter
		{
			All,
			ByGroupPermission,
			ByGroup
		}

		#endregion Public Enumerators

		#region Internal Methods

		internal static void AddItems(GroupPermissionDepartmentCollection collection, IEnumerable<SlGroupPermissionDepartment> items, bool clear)
		{
			if (collection == null) collection = new GroupPermissionDepartmentCollection();
			if (clear) collection.Clear();

			foreach (SlGroupPermissionDepartment item in items)
			{
				collection.Add(item);
			}
		}

		#endregion Internal Methods

		#region Private Methods

		/// <summary>
		/// Every caller runs this between construction and the query, so the order, direction, page
		/// and page size used by the load all come from the descriptor.
		/// </summary>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, GroupPermissionDepartmentCollection groupPermissionDepartments)
		{
			groupPermissionDepartments.OrderBy = descriptor.OrderBy;
			groupPermissionDepartments.OrderDirection = descriptor.OrderDirection;
			groupPermissionDepartments.PageNumber = descriptor.PageNumber;
			groupPermissionDepartments.RowsPerPage = descriptor.RowsPerPage;
		}

		internal static IEnumerable<SlGroupPermissionDepartment> FillList(GroupPermissionDepartmentCollection groupPermissionDepartments)
		{
			List<SlGroupPermissionDepartment> items = new List<SlGroupPermissionDepartment>();

			// Copies into a new list, so the returned sequence is independent of the collection
			// object. An empty load gives an empty list, not null.
			foreach (GroupPermissionDepartment groupPermissionDepartment in groupPermissionDepartments)
			{
				items.Add(groupPermissionDepartment);
			}

			return items;
		}

		#endregion Private Methods
	}
}
