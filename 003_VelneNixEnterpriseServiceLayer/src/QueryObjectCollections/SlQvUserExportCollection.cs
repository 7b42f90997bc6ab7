/*
 * Loads pages of user export rows for callers that keep their sort and paging state in an
 * SlObjectCollectionDescriptor. Each public method builds a new QvUserExportCollection and copies
 * the descriptor's settings into it with SetLoadParameters. It then runs one load or page move,
 * writes the row count back to the descriptor and converts the rows with FillList. No state is
 * kept between calls; the descriptor carries it from one call to the next.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections {
	public class SlQvUserExportCollection {
		#region ORDER BY

		/// <summary>
		/// Sort keys. A value put in descriptor.OrderBy reaches the query collection's OrderBy
		/// unchanged, so each string must be a sort expression that collection accepts. The
		/// full-name keys join first and last name under the prefixes UM and U.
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
		/// This enum is cast to QvUserExportCollection.Filter by numeric value, not by name, so its
		/// members must stay in the same order as that enum; BySearchParameters is 0.
		/// </summary>
		public enum Filter {
			BySearchParameters
		}

		public static IEnumerable<SlQvUserExport> Load(SlObjectCollectionDescriptor descriptor) {
			QvUserExportCollection users = new QvUserExportCollection();
			SetLoadParameters(descriptor, users);
			bool blnLoad = users.Load();
			// When the load fails, RowCount becomes 0 and the method returns null rather than an
			// empty list, so callers must check for null.
			descriptor.RowCount = blnLoad ? users.RowCount : 0;

			if (blnLoad)
				return FillList(users);

			return null;
		}

		public static IEnumerable<SlQvUserExport> Load(SlObjectCollectionDescriptor descriptor,
			Filter filter, params object[] args) {
			// The args are passed straight to the business collection, and what they must contain
			// depends on the chosen filter.
			QvUserExportCollection users = new QvUserExportCollection((QvUserExportCollection.Filter)filter, args);
			SetLoadParameters(descriptor, users);
			bool blnLoad = users.Load();
			descriptor.RowCount = blnLoad ? users.RowCount : 0;

			if (blnLoad)
				return FillList(users);

			return null;
		}

		public static IEnumerable<SlQvUserExport> NextPage(SlObjectCollectionDescriptor descriptor) {
			QvUserExportCollection users = new QvUserExportCollection();
			SetLoadParameters(descriptor, users);
			// PageNumber is written back after the move so the descriptor's next call starts from
			// the new page; the Load overloads do not write it back.
			bool blnLoad = users.NextPage(true);
			descriptor.RowCount = blnLoad ? users.RowCount : 0;
			descriptor.PageNumber = users.PageNumber;

			if (blnLoad)
				return FillList(users);

			return null;
		}

		public static IEnumerable<SlQvUserExport> PreviousPage(SlObjectCollectionDescriptor descriptor) {
			QvUserExportCollection users = new QvUserExportCollection();
			SetLoadParameters(descriptor, users);
			bool blnLoad = users.PreviousPage(true);
			descriptor.RowCount = blnLoad ? users.RowCount : 0;
			descriptor.PageNumber = users.PageNumber;

			if (blnLoad)
				return FillList(users);

			return null;
		}

		#region Helpers

		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvUserExportCollection users) {
			users.OrderBy = descriptor.OrderBy;
			users.OrderDirection = descriptor.OrderDirection;
			// These are copied before Load, NextPage or PreviousPage runs, so the new collection
			// already has the caller's sort and page size when it queries.
			users.PageNumber = descriptor.PageNumber;
			users.RowsPerPage = descriptor.RowsPerPage;
		}

		internal static IEnumerable<SlQvUserExport> FillList(QvUserExportCollection users) {
			List<SlQvUserExport> list = new List<SlQvUserExport>();
			foreach (QvUserExport user in users) {
				// The explicit cast turns each business object into the service-layer type,
				// keeping the collection's order.
				list.Add((SlQvUserExport)user);
			}
			return list;
		}
		#endregion
	}
}
