/*
 * Exposes user permission department records by loading them through
 * UserPermissionDepartmentCollection and converting each item to SlUserPermissionDepartment.
 * Paging works by round-tripping the descriptor: SetLoadParameters copies its order, direction,
 * page number and rows per page into a new collection. The collection then loads or steps a page,
 * and the row count and page number are written back for the caller's next request. Failed loads
 * return null and set RowCount to EnterpriseConstants.ZeroValue.
 */
#region Usings

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.Common.Enterprise;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.StorageManagers;
using System.Collections.Generic;
using System.Data;

#endregion

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	public static class SlUserPermissionDepartmentCollection
	{
		#region Public Methods

		public static IEnumerable<SlUserPermissionDepartment> Load(SlObjectCollectionDescriptor descriptor)
		{
			UserPermissionDepartmentCollection collection = new UserPermissionDepartmentCollection();

			SetLoadParameters(descriptor, collection);
			bool result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : EnterpriseConstants.ZeroValue;

			return result ? FillList(collection) : null;
		}

		public static IEnumerable<SlUserPermissionDepartment> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// The filter is cast by numeric value to the business-layer enum, so ByUserPermission
			// is sent as 1 and ByUser as 2. The args carry the filter's inputs unchanged.
			UserPermissionDepartmentCollection collection = new UserPermissionDepartmentCollection((UserPermissionDepartmentCollection.Filter)filter, args);

			SetLoadParameters(descriptor, collection);
			bool result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : EnterpriseConstants.ZeroValue;
			return result ? FillList(collection) : null;
		}

		public static IEnumerable<SlUserPermissionDepartment> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			UserPermissionDepartmentCollection collection = new UserPermissionDepartmentCollection();

			SetLoadParameters(descriptor, collection);
			// For a descriptor on page 3, that page is copied in and the collection steps forward.
			// Whatever page the collection then reports is saved to descriptor.PageNumber, even if
			// the step failed.
			bool result = collection.NextPage(true);
			descriptor.RowCount = result ? collection.RowCount : EnterpriseConstants.ZeroValue;
			descriptor.PageNumber = collection.PageNumber;
			return result ? FillList(collection) : null;
		}

		public static IEnumerable<SlUserPermissionDepartment> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			UserPermissionDepartmentCollection collection = new UserPermissionDepartmentCollection();

			SetLoadParameters(descriptor, collection);
			bool result = collection.PreviousPage(true);
			descriptor.RowCount = result ? collection.RowCount : EnterpriseConstants.ZeroValue;
			descriptor.PageNumber = collection.PageNumber;
			return result ? FillList(collection) : null;
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			UserPermissionDepartmentCollection collection = new UserPermissionDepartmentCollection();

			SetLoadParameters(descriptor, collection);
			// RowCount here comes from the same Load as the list methods, so a caller can use the
			// descriptor's count with either result shape.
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
			ByUserPermission,
			ByUser
		}

		#endregion Public Enumerators

		#region Internal Methods

		/// <summary>
		/// Adds service-layer items to a business-layer collection, relying on Add accepting each
		/// SlUserPermissionDepartment. With clear set, existing entries are removed first, so the
		/// collection ends up holding only the given items.
		/// </summary>
		internal static void AddItems(UserPermissionDepartmentCollection itemCollection, IEnumerable<SlUserPermissionDepartment> items, bool clear)
		{
			if (itemCollection == null) itemCollection = new UserPermissionDepartmentCollection();
			if (clear) itemCollection.Clear();

			foreach (SlUserPermissionDepartment item in items)
			{
				itemCollection.Add(item);
			}
		}

		#endregion Internal Methods

		#region Private Methods

		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, UserPermissionDepartmentCollection userPermissionDepartments)
		{
			userPermissionDepartments.OrderBy = descriptor.OrderBy;
			userPermissionDepartments.OrderDirection = descriptor.OrderDirection;
			userPermissionDepartments.PageNumber = descriptor.PageNumber;
			userPermissionDepartments.RowsPerPage = descriptor.RowsPerPage;
		}

		internal static IEnumerable<SlUserPermissionDepartment> FillList(UserPermissionDepartmentCollection userPermissionDepartments)
		{
			List<SlUserPermissionDepartment> items = new List<SlUserPermissionDepartment>();

			// Each business object is added to a list typed as the service-layer type, so the
			// conversion happens per item here.
			foreach (UserPermissionDepartment userPermissionDepartment in userPermissionDepartments)
			{
				items.Add(userPermissionDepartment);
			}

			return items;
		}

		#endregion Private Methods
	}
}
