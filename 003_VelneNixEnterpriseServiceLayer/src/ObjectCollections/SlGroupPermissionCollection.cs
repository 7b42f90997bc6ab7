/*
 * Loads group permission records through the business-layer GroupPermissionCollection and returns
 * them as service-layer SlGroupPermission lists or as a DataTable. Every public call builds a
 * fresh collection and copies ordering and paging settings from the caller's descriptor into it
 * through SetLoadParameters. It then runs the load and writes the row count back into the
 * descriptor, and for the paging and table calls also the page number. The descriptor is therefore
 * the only state carried between calls, and a failed load returns null rather than an empty list.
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
	public static class SlGroupPermissionCollection
	{
		#region Public Methods

		/// <summary>
		/// Unlike the paging methods, this leaves descriptor.PageNumber untouched. On failure
		/// RowCount is reset to EnterpriseConstants.ZeroValue and null is returned, so callers must
		/// test for null before enumerating.
		/// </summary>
		public static IEnumerable<SlGroupPermission> Load(SlObjectCollectionDescriptor descriptor)
		{
			GroupPermissionCollection collection = new GroupPermissionCollection();

			SetLoadParameters(descriptor, collection);
			bool result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : EnterpriseConstants.ZeroValue;

			return result ? FillList(collection) : null;
		}

		public static IEnumerable<SlGroupPermission> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// The enum cast converts by numeric value, so All is passed as 0 and ByGroup as 1. The
			// member order of Filter must therefore stay aligned with the business-layer enum it
			// is cast to. The args are passed through unchanged for the filter to use.
			GroupPermissionCollection collection = new GroupPermissionCollection((GroupPermissionCollection.Filter)filter, args);

			SetLoadParameters(descriptor, collection);
			bool result = collection.Load();
			descriptor.RowCount = result ? collection.RowCount : EnterpriseConstants.ZeroValue;
			return result ? FillList(collection) : null;
		}

		public static IEnumerable<SlGroupPermission> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			GroupPermissionCollection collection = new GroupPermissionCollection();

			SetLoadParameters(descriptor, collection);
			// The starting page is read from descriptor.PageNumber via SetLoadParameters, and the
			// resulting page is written back two lines below, so repeated calls with the same
			// descriptor keep stepping forward.
			bool result = collection.NextPage(true);
			descriptor.RowCount = result ? collection.RowCount : EnterpriseConstants.ZeroValue;
			descriptor.PageNumber = collection.PageNumber;
			return result ? FillList(collection) : null;
		}

		public static IEnumerable<SlGroupPermission> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			GroupPermissionCollection collection = new GroupPermissionCollection();

			SetLoadParameters(descriptor, collection);
			bool result = collection.PreviousPage(true);
			descriptor.RowCount = result ? collection.RowCount : EnterpriseConstants.ZeroValue;
			descriptor.PageNumber = collection.PageNumber;
			return result ? FillList(collection) : null;
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			GroupPermissionCollection collection = new GroupPermissionCollection();

			SetLoadParameters(descriptor, collection);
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
			ByGroup
		}

		#endregion Public Enumerators

		#region Internal Methods

		internal static void AddItems(GroupPermissionCollection itemCollection, IEnumerable<SlGroupPermission> items, bool clear)
		{
			if (itemCollection == null) itemCollection = new GroupPermissionCollection();
			if (clear) itemCollection.Clear();

			foreach (SlGroupPermission item in items)
			{
				itemCollection.Add(item);
			}
		}

		#endregion Internal Methods

		#region Private Methods

		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, GroupPermissionCollection groupPermissions)
		{
			groupPermissions.OrderBy = descriptor.OrderBy;
			groupPermissions.OrderDirection = descriptor.OrderDirection;
			groupPermissions.PageNumber = descriptor.PageNumber;
			groupPermissions.RowsPerPage = descriptor.RowsPerPage;
		}

		internal static IEnumerable<SlGroupPermission> FillList(GroupPermissionCollection groupPermissions)
		{
			List<SlGroupPermission> items = new List<SlGroupPermission>();

			foreach (GroupPermission groupPermission in groupPermissions)
			{
				items.Add(groupPermission);
			}

			return items;
		}

		#endregion Private Methods
	}
}
