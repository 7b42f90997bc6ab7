/*
 * Wraps the business-layer FleetAssignmentApprovalCollection for the service layer. Each public
 * call builds a fresh business collection and copies order and paging into it from the caller's
 * SlObjectCollectionDescriptor. It then runs one load or page move and writes RowCount back into
 * the same descriptor, along with PageNumber for page moves and table export. That descriptor is
 * the only state kept between calls.
 */
using System.Collections.Generic;
using System.Data;

using VelneNix.Shared.ServiceLayer.Descriptors;

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	public class SlFleetAssignmentApprovalCollection
	{
		public const string ORDER_BY_ASSETASSIGNMENT = "fleetassignmentid";
		public const string ORDER_BY_USER = "userid";
		public const string ORDER_BY_DATE = "date";

		/// <summary>
		/// Load casts these by underlying number, so ByUser (2) becomes the business Filter member
		/// with value 2; the member order here must match that enum.
		/// </summary>
		public enum Filter
		{
			All,
			ByFleetAssignment,
			ByUser
		}

		public static IEnumerable<SlFleetAssignmentApproval> Load(SlObjectCollectionDescriptor descriptor)
		{
			FleetAssignmentApprovalCollection approvals = new FleetAssignmentApprovalCollection();
			SetLoadParameters(descriptor, approvals);

			bool loaded = approvals.Load();
			// A failed load sets RowCount to 0 and returns null, not an empty list, so callers
			// must test for null.
			descriptor.RowCount = (loaded ? approvals.RowCount : 0);

			if (loaded)
			{
				return FillList(approvals);
			}

			return null;
		}
		public static IEnumerable<SlFleetAssignmentApproval> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			FleetAssignmentApprovalCollection approvals = new FleetAssignmentApprovalCollection((FleetAssignmentApprovalCollection.Filter)filter, args);
			SetLoadParameters(descriptor, approvals);

			bool loaded = approvals.Load();
			descriptor.RowCount = (loaded ? approvals.RowCount : 0);

			if (loaded)
			{
				return FillList(approvals);
			}

			return null;
		}

		/// <summary>
		/// Uses the unfiltered constructor, as Load(descriptor) does, and writes the page the
		/// collection ends on back into the descriptor.
		/// </summary>
		public static IEnumerable<SlFleetAssignmentApproval> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			FleetAssignmentApprovalCollection approvals = new FleetAssignmentApprovalCollection();
			SetLoadParameters(descriptor, approvals);

			bool loaded = approvals.NextPage(true);
			descriptor.RowCount = (loaded ? approvals.RowCount : 0);

			// Copied even when the move fails, so a false NextPage leaves RowCount at 0, the
			// collection's page in the descriptor and a null result.
			descriptor.PageNumber = approvals.PageNumber;

			if (loaded)
			{
				return FillList(approvals);
			}

			return null;
		}
		public static IEnumerable<SlFleetAssignmentApproval> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			FleetAssignmentApprovalCollection approvals = new FleetAssignmentApprovalCollection();
			SetLoadParameters(descriptor, approvals);

			bool loaded = approvals.PreviousPage(true);
			descriptor.RowCount = (loaded ? approvals.RowCount : 0);

			descriptor.PageNumber = approvals.PageNumber;

			if (loaded)
			{
				return FillList(approvals);
			}

			return null;
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			FleetAssignmentApprovalCollection approvals = new FleetAssignmentApprovalCollection();
			SetLoadParameters(descriptor, approvals);

			// This loads the page at descriptor.PageNumber, and the descriptor's page number is
			// copied back from the collection.
			bool loaded = approvals.Load();
			descriptor.RowCount = (loaded ? approvals.RowCount : 0);

			descriptor.PageNumber = approvals.PageNumber;

			if (loaded)
			{
				return approvals.ConvertToDataTable();
			}

			return null;
		}

		/// <summary>
		/// With clear true the target is emptied first; otherwise the items are appended after its
		/// current contents, in enumeration order.
		/// </summary>
		internal static void AddItems(FleetAssignmentApprovalCollection approvalCollection, IEnumerable<SlFleetAssignmentApproval> approvals, bool clear)
		{
			if (approvalCollection == null)
			{
				approvalCollection = new FleetAssignmentApprovalCollection();
			}

			if (clear)
			{
				approvalCollection.Clear();
			}

			foreach (SlFleetAssignmentApproval approval in approvals)
			{
				approvalCollection.Add(approval);
			}
		}

		/// <summary>
		/// Copies all four settings one way, from descriptor to collection; nothing is read back
		/// here.
		/// </summary>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, FleetAssignmentApprovalCollection approvals)
		{
			approvals.OrderBy = descriptor.OrderBy;
			approvals.OrderDirection = descriptor.OrderDirection;

			approvals.PageNumber = descriptor.PageNumber;
			approvals.RowsPerPage = descriptor.RowsPerPage;
		}

		/// <summary>
		/// Builds a new list, relying on the conversion from each business FleetAssignmentApproval
		/// to SlFleetAssignmentApproval.
		/// </summary>
		internal static IEnumerable<SlFleetAssignmentApproval> FillList(FleetAssignmentApprovalCollection approvals)
		{
			List<SlFleetAssignmentApproval> list = new List<SlFleetAssignmentApproval>();

			foreach (Enterprise.BusinessLayer.Objects.FleetAssignmentApproval approval in approvals)
			{
				list.Add(approval);
			}

			return list;
		}
	}
}
