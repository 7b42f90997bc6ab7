/*
 * Pages fleet assignments out of the business-layer FleetAssignmentCollection for service-layer
 * callers. Sorting and paging travel in on an SlObjectCollectionDescriptor and are copied into a
 * business collection built fresh for each call. After loading, RowCount flows back into that
 * descriptor, along with PageNumber for page moves and table export. Results come back either as
 * an SlFleetAssignment list or as a DataTable, and as null in both cases when loading fails.
 */
using System.Collections.Generic;
using System.Data;

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;

using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	public class SlFleetAssignmentCollection
	{
		/// <summary>
		/// Sort keys for descriptor.OrderBy; several are expressions or table-prefixed columns
		/// rather than plain names. SetLoadParameters passes them through unchanged, so the text
		/// reaches the business collection exactly as written here.
		/// </summary>
		public const string ORDER_BY_ASSIGNMENT_NUMBER = "AssignmentNumber";
		public const string ORDER_BY_DATE_REQUESTED = "RequestedDate";
		public const string ORDER_BY_DATE_REJECTED = "RejectedDate";
		public const string ORDER_BY_REQUESTED_BY = "RequestedFirstName + ' ' + RequestedLastName";
		public const string ORDER_BY_AUTHORISED_BY = "AuthorizedFirstName + ' ' + AuthorizedLastName";
		public const string ORDER_BY_FORWARD_TO = "ForwardToFirstName + ' ' + ForwardToLastName";
		public const string ORDER_BY_REJECT_BY = "RejectedByFirstName + ' ' + RejectedByLastName";
		public const string ORDER_BY_DELIVERY_LOCATION = "DL.DeliveryLocation_Name";
		public const string ORDER_BY_SUPPLY_LOCATION = "SL.DeliveryLocation_Name";
		public const string ORDER_BY_DEPARTMENT = "D.Department_Name";
		public const string ORDER_BY_DATE_AUTHORISED = "AuthorizedDate";

		/// <summary>
		/// Cast to the business Filter by underlying value, so ByStatus (4) maps to business value
		/// 4; members here must stay in step with that enum.
		/// </summary>
		public enum Filter
		{
			All,
			AllValid,
			BySearchParameters,
			Revisions,
			ByStatus,
			ByFleetAssignmentNumber,
			AllAuthorizedBySearchParameters
		}

		public static IEnumerable<SlFleetAssignment> Load(SlObjectCollectionDescriptor descriptor)
		{
			FleetAssignmentCollection assignments = new FleetAssignmentCollection();
			SetLoadParameters(descriptor, assignments);

			bool loaded = assignments.Load();
			// Reset to 0 on failure, so a count from an earlier call does not survive.
			descriptor.RowCount = (loaded ? assignments.RowCount : 0);

			if (loaded)
			{
				return FillList(assignments);
			}

			return null;
		}
		public static IEnumerable<SlFleetAssignment> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// args reaches the business constructor unchanged; which values it needs depends on
			// the filter.
			FleetAssignmentCollection assignments = new FleetAssignmentCollection((FleetAssignmentCollection.Filter)filter, args);
			SetLoadParameters(descriptor, assignments);

			bool loaded = assignments.Load();
			descriptor.RowCount = (loaded ? assignments.RowCount : 0);

			if (loaded)
			{
				return FillList(assignments);
			}

			return null;
		}

		public static IEnumerable<SlFleetAssignment> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			FleetAssignmentCollection assignments = new FleetAssignmentCollection();
			SetLoadParameters(descriptor, assignments);

			// Built without a filter, so the next page comes from an unfiltered collection
			// starting at descriptor.PageNumber.
			bool loaded = assignments.NextPage(true);
			descriptor.RowCount = (loaded ? assignments.RowCount : 0);

			descriptor.PageNumber = assignments.PageNumber;

			if (loaded)
			{
				return FillList(assignments);
			}

			return null;
		}
		public static IEnumerable<SlFleetAssignment> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			FleetAssignmentCollection assignments = new FleetAssignmentCollection();
			SetLoadParameters(descriptor, assignments);

			bool loaded = assignments.PreviousPage(true);
			descriptor.RowCount = (loaded ? assignments.RowCount : 0);

			// Written back whether or not the move succeeded, so the caller sees the collection's
			// page even when null is returned.
			descriptor.PageNumber = assignments.PageNumber;

			if (loaded)
			{
				return FillList(assignments);
			}

			return null;
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			FleetAssignmentCollection assignments = new FleetAssignmentCollection();
			SetLoadParameters(descriptor, assignments);

			// The table comes from Load, so it holds the page at
			// descriptor.PageNumber, and the descriptor's page is copied back.
			bool loaded = assignments.Load();
			descriptor.RowCount = (loaded ? assignments.RowCount : 0);

			descriptor.PageNumber = assignments.PageNumber;

			if (loaded)
			{
				return assignments.ConvertToDataTable();
			}

			return null;
		}

		/// <summary>
		/// Empties the target only when clear is true, then adds every assignment in enumeration
		/// order.
		/// </summary>
		internal static void AddItems(FleetAssignmentCollection assignmentCollection, IEnumerable<SlFleetAssignment> assignments, bool clear)
		{
			if (assignmentCollection == null)
			{
				assignmentCollection = new FleetAssignmentCollection();
			}

			if (clear)
			{
				assignmentCollection.Clear();
			}

			foreach (SlFleetAssignment assignment in assignments)
			{
				assignmentCollection.Add(assignment);
			}
		}

		/// <summary>
		/// All four values are copied from the descriptor without checks, so page numbers and sizes
		/// reach the business collection as given.
		/// </summary>
		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, FleetAssignmentCollection assignments)
		{
			assignments.OrderBy = descriptor.OrderBy;
			assignments.OrderDirection = descriptor.OrderDirection;

			assignments.PageNumber = descriptor.PageNumber;
			assignments.RowsPerPage = descriptor.RowsPerPage;
		}

		/// <summary>
		/// Returns a new list, never null, filled through the conversion from each business
		/// FleetAssignment to SlFleetAssignment.
		/// </summary>
		internal static IEnumerable<SlFleetAssignment> FillList(FleetAssignmentCollection assignments)
		{
			List<SlFleetAssignment> list = new List<SlFleetAssignment>();

			foreach (Enterprise.BusinessLayer.Objects.FleetAssignment assignment in assignments)
			{
				list.Add(assignment);
			}

			return list;
		}
	}
}
