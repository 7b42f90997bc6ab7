/*
 * Exposes audit-trail queries to the service layer by driving the business-layer
 * ShAuditTrailCollection. Every entry point follows the same order: build a business collection,
 * optionally with a filter and arguments, then copy paging and sort settings from the descriptor
 * with Utils.SetLoadParameters, then run the load or page move. After that, RowCount is written
 * back into the same descriptor, and the paging and DataTable calls also write back PageNumber.
 * Results come back either as ShSlAuditTrail wrappers built by FillList or as a DataTable, and a
 * failed load yields null rather than an empty result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VelneNix_BusinessLayer_Objects = VelneNix.Shared.BusinessLayer.Objects;
using VelneNix_BusinessLayer_ObjectCollections = VelneNix.Shared.BusinessLayer.ObjectCollections;
using VelneNix_ServiceLayer_Descriptors = VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix_BusinessLayer_Enums = VelneNix.Shared.BusinessLayer.Enums;
using VelneNix_ServiceLayer_Objects = VelneNix.Shared.ServiceLayer.Objects;
using VelneNix_ServiceLayer_Base = VelneNix.Shared.ServiceLayer.Base;
using VelneNix_ServiceLayer_ObjectCollections = VelneNix.Shared.ServiceLayer.ObjectCollections;

namespace VelneNix.Shared.ServiceLayer.ObjectCollections
{
	public class ShSlAuditTrailCollection
	{
		#region Fields

		public const string ORDER_BY_ID = "id";
		public const string ORDER_BY_ENTITY_TYPE = "EntityType";
		public const string ORDER_BY_ENTITY_ID = "EntityId";
		public const string ORDER_BY_ACTION = "Action";

		#endregion

		#region Filter Enum

		/// <summary>
		/// The filtered Load casts this to the business-layer Filter by its underlying number, so
		/// the members must stay in the same order as that enum: All is 0 and ByUserId is 3.
		/// </summary>
		public enum Filter
		{
			All,
			ByEntityType,
			ByEntityTypeAndEntityId,
			ByUserId
		}
		#endregion

		#region Methods

		/// <summary>
		/// The descriptor is both input and output: on success RowCount is overwritten with the
		/// loaded count, and on failure it is reset to 0.
		/// </summary>
		public static IEnumerable<VelneNix_ServiceLayer_Objects.ShSlAuditTrail> Load(VelneNix_ServiceLayer_Descriptors.SlObjectCollectionDescriptor descriptor)
		{
			VelneNix_BusinessLayer_ObjectCollections.ShAuditTrailCollection auditTrails = new VelneNix_BusinessLayer_ObjectCollections.ShAuditTrailCollection();
			// This must run before Load so the business collection queries with the descriptor's
			// settings.
			VelneNix_ServiceLayer_Base.Utils.SetLoadParameters(descriptor, auditTrails);

			bool result = auditTrails.Load();
			descriptor.RowCount = result ? auditTrails.RowCount : 0;
			return result ? FillList(auditTrails) : null;
		}

		/// <summary>
		/// args are passed unchanged, together with the cast filter, to the business collection's
		/// constructor; the rest of the flow matches the unfiltered Load.
		/// </summary>
		public static IEnumerable<VelneNix_ServiceLayer_Objects.ShSlAuditTrail> Load(VelneNix_ServiceLayer_Descriptors.SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			VelneNix_BusinessLayer_ObjectCollections.ShAuditTrailCollection auditTrails = new VelneNix_BusinessLayer_ObjectCollections.ShAuditTrailCollection((VelneNix_BusinessLayer_ObjectCollections.ShAuditTrailCollection.Filter)filter, args);
			VelneNix_ServiceLayer_Base.Utils.SetLoadParameters(descriptor, auditTrails);

			bool result = auditTrails.Load();
			descriptor.RowCount = result ? auditTrails.RowCount : 0;
			return result ? FillList(auditTrails) : null;
		}
		

        public static IEnumerable<VelneNix_ServiceLayer_Objects.ShSlAuditTrail> NextPage(VelneNix_ServiceLayer_Descriptors.SlObjectCollectionDescriptor descriptor)
        {
            VelneNix_BusinessLayer_ObjectCollections.ShAuditTrailCollection auditTrails = new VelneNix_BusinessLayer_ObjectCollections.ShAuditTrailCollection();
            VelneNix_ServiceLayer_Base.Utils.SetLoadParameters(descriptor, auditTrails);

            // Unlike Load, PageNumber is copied back even when the move fails, so the descriptor
            // always shows the page the business collection reports afterwards.
            bool result = auditTrails.NextPage(true);
            descriptor.RowCount = result ? auditTrails.RowCount : 0;
            descriptor.PageNumber = auditTrails.PageNumber;
            return result ? FillList(auditTrails) : null;
        }
        public static IEnumerable<VelneNix_ServiceLayer_Objects.ShSlAuditTrail> PreviousPage(VelneNix_ServiceLayer_Descriptors.SlObjectCollectionDescriptor descriptor)
        {
            VelneNix_BusinessLayer_ObjectCollections.ShAuditTrailCollection auditTrails = new VelneNix_BusinessLayer_ObjectCollections.ShAuditTrailCollection();
            VelneNix_ServiceLayer_Base.Utils.SetLoadParameters(descriptor, auditTrails);

            bool result = auditTrails.PreviousPage(true);
            descriptor.RowCount = result ? auditTrails.RowCount : 0;
            descriptor.PageNumber = auditTrails.PageNumber;
            return result ? FillList(auditTrails) : null;
        }
        		
		public static DataTable GetAsDataTable(VelneNix_ServiceLayer_Descriptors.SlObjectCollectionDescriptor descriptor)
		{
			VelneNix_BusinessLayer_ObjectCollections.ShAuditTrailCollection auditTrails = new VelneNix_BusinessLayer_ObjectCollections.ShAuditTrailCollection();
			VelneNix_ServiceLayer_Base.Utils.SetLoadParameters(descriptor, auditTrails);

			bool result = auditTrails.Load();
			descriptor.RowCount = result ? auditTrails.RowCount : 0;
			descriptor.PageNumber = auditTrails.PageNumber;
			// Returns the business collection's own DataTable without building ShSlAuditTrail
			// wrappers, or null when the load fails.
			return result ? auditTrails.ConvertToDataTable() : null;
		}

		/// <summary>
		/// Each business ShAuditTrail becomes an ShSlAuditTrail through its implicit conversion as
		/// it is added to a new list, so an empty collection gives an empty list, not null.
		/// </summary>
		public static IEnumerable<VelneNix_ServiceLayer_Objects.ShSlAuditTrail> FillList(VelneNix_BusinessLayer_ObjectCollections.ShAuditTrailCollection auditTrails)
		{
			List<VelneNix_ServiceLayer_Objects.ShSlAuditTrail> list = new List<VelneNix_ServiceLayer_Objects.ShSlAuditTrail>();
			foreach (VelneNix_BusinessLayer_Objects.ShAuditTrail auditTrail in auditTrails)
				list.Add(auditTrail);

			return list;
		}

		#endregion
	}
}
