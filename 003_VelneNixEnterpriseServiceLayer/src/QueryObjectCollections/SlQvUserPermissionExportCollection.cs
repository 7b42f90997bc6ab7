/*
 * Loads pages of user permission export rows, with sort and paging state held by the caller in an
 * SlObjectCollectionDescriptor. Every public method works the same way. It creates a new
 * QvUserPermissionExportCollection, fills it from the descriptor through SetLoadParameters and
 * performs a single load or page step. It then stores the outcome's row count on the descriptor
 * and converts the rows with FillList. Because each call starts from a fresh collection, the
 * descriptor is the only place paging progress survives between calls.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections {
	public class SlQvUserPermissionExportCollection {
		#region ORDER BY

		/// <summary>
		/// These keys match those of the user export collection. A key set as descriptor.OrderBy is
		/// handed to the query collection as is, including the UM and U prefixed name expressions.
		/// </summary>
		public const string ORDER_BY_ID = "id";
		public const string ORDER_BY_FULLNAME = "UM.user_firstname+UM.user_lastname";
		public const string ORDER_BY_APPROVER_FULLNAME = "U.user_firstname+U.user_lastname";
		public const string ORDER_BY_FIRSTNAME = "user_firstname";
		public const string ORDER_BY_LASTNAME = "user_lastname";
		public const string ORDER_BY_GROUP = "name";
		public const string ORDER_BY_DEPARTMENT = "department_name";
		public const string ORDER_BY_SUPERVISOR = "SupervisorFullName";
		public const string ORDER_BY_OFFPHONE = "user_off_phone";
		public const string ORDER_BY_EMAIL = "user_emailid";
		public const string ORDER_BY_STATUS = "isactive";
		public const string ORDER_BY_CREATEDBY = "createdby";
		public const string ORDER_BY_CREATEDON = "createdon";
		public const string ORDER_BY_MODIFIEDBY = "modifiedby";
		public const string ORDER_BY_MODIFIEDON = "modifiedon";
		public const string ORDER_BY_TRANSACTION_LIMIT = "TransactionLimit";
		public const string ORDER_BY_PERIODIC_LIMIT = "PeriodicLimit";

		#endregion

		/// <summary>
		/// The enum is converted to QvUserPermissionExportCollection.Filter by its underlying
		/// number, so adding or reordering members here without the same change there selects the
		/// wrong filter.
		/// </summary>
		public enum Filter {
			BySearchParameters
		}

		public static IEnumerable<SlQvUserPermissionExport> Load(SlObjectCollectionDescriptor descriptor) {
			QvUserPermissionExportCollection users = new QvUserPermissionExportCollection();
			SetLoadParameters(descriptor, users);
			bool blnLoad = users.Load();
			// A failed load leaves RowCount at 0 and returns null, not an empty sequence.
			descriptor.RowCount = blnLoad ? users.RowCount : 0;

			if (blnLoad)
				return FillList(users);

			return null;
		}

		public static IEnumerable<SlQvUserPermissionExport> Load(SlObjectCollectionDescriptor descriptor,
			Filter filter, params object[] args) {
			// The filter picks how the business collection reads args, and args are passed through
			// without any check here.
			QvUserPermissionExportCollection users = new QvUserPermissionExportCollection((QvUserPermissionExportCollection.Filter)filter, args);
			SetLoadParameters(descriptor, users);
			bool blnLoad = users.Load();
			descriptor.RowCount = blnLoad ? users.RowCount : 0;

			if (blnLoad)
				return FillList(users);

			return null;
		}

		public static IEnumerable<SlQvUserPermissionExport> NextPage(SlObjectCollectionDescriptor descriptor) {
			QvUserPermissionExportCollection users = new QvUserPermissionExportCollection();
			SetLoadParameters(descriptor, users);
			// After NextPage the collection's PageNumber may differ from the one sent in, so it is
			// copied back into the descriptor along with the row count.
			bool blnLoad = users.NextPage(true);
			descriptor.RowCount = blnLoad ? users.RowCount : 0;
			descriptor.PageNumber = users.PageNumber;

			if (blnLoad)
				return FillList(users);

			return null;
		}

		public static IEnumerable<SlQvUserPermissionExport> PreviousPage(SlObjectCollectionDescriptor descriptor) {
			QvUserPermissionExportCollection users = new QvUserPermissionExportCollection();
			SetLoadParameters(descriptor, users);
			bool blnLoad = users.PreviousPage(true);
			descriptor.RowCount = blnLoad ? users.RowCount : 0;
			// Same write-back as NextPage. Without it, repeated calls would keep asking for the
			// same page.
			descriptor.PageNumber = users.PageNumber;

			if (blnLoad)
				return FillList(users);

			return null;
		}

		#region Helpers

		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvUserPermissionExportCollection users) {
			// All four settings must be applied before the load or page call, which is why every
			// public method calls this first.
			users.OrderBy = descriptor.OrderBy;
			users.OrderDirection = descriptor.OrderDirection;
			users.PageNumber = descriptor.PageNumber;
			users.RowsPerPage = descriptor.RowsPerPage;
		}

		internal static IEnumerable<SlQvUserPermissionExport> FillList(QvUserPermissionExportCollection users) {
			List<SlQvUserPermissionExport> list = new List<SlQvUserPermissionExport>();
			foreach (QvUserPermissionExport user in users) {
				// Each business row becomes one service-layer object through an explicit cast, in
				// enumeration order.
				list.Add((SlQvUserPermissionExport)user);
			}
			return list;
		}
		#endregion
	}
}
