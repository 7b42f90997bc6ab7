/*
 * Exposes fleet assignment audit trail rows to the service layer through
 * FleetAssignmentAuditTrailCollection. A caller's SlObjectCollectionDescriptor carries sort and
 * paging settings in and carries RowCount and the page position out. Every call creates its own
 * business collection, so paging works only by passing the updated descriptor back. Loaded items
 * are copied into SlFleetAssignmentAuditTrail lists, and a failed load returns null.
 */
using System.Collections.Generic;
using System.Data;

using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	public static class SlFleetAssignmentAuditTrailCollection
	{
		/// <summary>
		/// Converted to the business Filter by numeric value, so BySecondaryUser (3) selects
		/// business value 3; adding or reordering members here shifts that mapping.
		/// </summary>
		public enum Filter
		{
			All,
			ByFleetAssignment,
			ByUser,
			BySecondaryUser,
			ByEvent
		}

		/// <summary>
		/// Meant for descriptor.OrderBy; SetLoadParameters hands it unchanged to the business
		/// collection.
		/// </summary>
		public const string ORDER_BY_DATE = "EventDate";

		public static IEnumerable<SlFleetAssignmentAuditTrail> Load(SlObjectCollectionDescriptor descriptor)
		{
			FleetAssignmentAuditTrailCollection auditTrails = new FleetAssignmentAuditTrailCollection();
			SetLoadParameters(descriptor, auditTrails);

			bool loaded = auditTrails.Load();
			descriptor.RowCount = (loaded ? auditTrails.RowCount : 0);

			if (loaded)
			{
				return FillList(auditTrails);
			}

			return null;
		}
		public static IEnumerable<SlFleetAssignmentAuditTrail> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// args is passed straight to the business constructor, so its number and types depend
			// on the chosen filter; NextPage and PreviousPage use the parameterless constructor
			// and carry no filter.
			FleetAssignmentAuditTrailCollection auditTrails = new FleetAssignmentAuditTrailCollection((FleetAssignmentAuditTrailCollection.Filter)filter, args);
			SetLoadParameters(descriptor, auditTrails);

			bool loaded = auditTrails.Load();
			descriptor.RowCount = (loaded ? auditTrails.RowCount : 0);

			if (loaded)
			{
				return FillList(auditTrails);
			}

			return null;
		}

		public static IEnumerable<SlFleetAssignmentAuditTrail> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			FleetAssignmentAuditTrailCollection auditTrails = new FleetAssignmentAuditTrailCollection();
			SetLoadParameters(descriptor, auditTrails);

			// The page moved from is descriptor.PageNumber as set by SetLoadParameters; the
			// resulting page is read back below.
			bool loaded = auditTrails.NextPage(true);
			descriptor.RowCount = (loaded ? auditTrails.RowCount : 0);

			descriptor.PageNumber = auditTrails.PageNumber;

			if (loaded)
			{
				return FillList(auditTrails);
			}

			return null;
		}
		public static IEnumerable<SlFleetAssignmentAuditTrail> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			FleetAssignmentAuditTrailCollection auditTrails = new FleetAssignmentAuditTrailCollection();
			SetLoadParameters(descriptor, auditTrails);

			bool loaded = auditTrails.PreviousPage(true);
			// Mirrors NextPage: RowCount falls to 0 and null is returned on failure, yet
			// PageNumber is still copied from the collection.
			descriptor.RowCount = (loaded ? auditTrails.RowCount : 0);

			descriptor.PageNumber = auditTrails.PageNumber;

			if (loaded)
			{
				return FillList(auditTrails);
			}

			return null;
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			FleetAssignmentAuditTrailCollection auditTrails = new FleetAssignmentAuditTrailCollection();
			SetLoadParameters(descriptor, auditTrails);

			// Loaded through Load, so the exported table is the page at
			// descriptor.PageNumber, and the descriptor keeps that page.
			bool loaded = auditTrails.Load();
			descriptor.RowCount = (loaded ? auditTrails.RowCount : 0);

			descriptor.PageNumber = auditTrails.PageNumber;

			if (loaded)
			{
				return auditTrails.ConvertToDataTable();
			}

			return null;
		}

		/// <summary>
		/// Appends every item in enumeration order, after emptying the target only when clear is
		/// true.
		/// </summary>
		internal static void AddItems(FleetAssignmentAuditTrailCollection auditTrailCollection, IEnumerable<SlFleetAssignmentAuditTrail> auditTrails, bool clear)
		{
			if (auditTrailCollection == null)
			{
				auditTrailCollection = new FleetAssignmentAuditTrailCollection();
			}

			if (clear)
			{
				auditTrailCollection.Clear();
			}

			foreach (SlFleetAssignmentAuditTrail auditTrail in auditTrails)
			{
				auditTrailCollection.Add(auditTrail);
			}
		}

		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, FleetAssignmentAuditTrailCollection auditTrails)
		{
			auditTrails.OrderBy = descriptor.OrderBy;
			auditTrails.OrderDirection = descriptor.OrderDirection;

			auditTrails.PageNumber = descriptor.PageNumber;
			auditTrails.RowsPerPage = descriptor.RowsPerPage;
		}

		/// <summary>
		/// Each business FleetAssignmentAuditTrail is added to a new list of
		/// SlFleetAssignmentAuditTrail through the conversion between the two types, so the list is
		/// never null.
		/// </summary>
		internal static IEnumerable<SlFleetAssignmentAuditTrail> FillList(FleetAssignmentAuditTrailCollection auditTrails)
		{
			List<SlFleetAssignmentAuditTrail> list = new List<SlFleetAssignmentAuditTrail>();

			foreach (Enterprise.BusinessLayer.Objects.FleetAssignmentAuditTrail auditTrail in auditTrails)
			{
				list.Add(auditTrail);
			}

			return list;
		}
	}
}
