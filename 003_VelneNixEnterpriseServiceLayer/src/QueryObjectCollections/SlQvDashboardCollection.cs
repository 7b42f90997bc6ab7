/*
 * Serves dashboard rows for one user, either as service-layer objects or as a DataTable. Every
 * public method builds a fresh QvDashboardCollection for the userId and copies sorting and paging
 * from the descriptor through SetLoadParameters. It then runs the load or page move and writes
 * RowCount back into the same descriptor, plus PageNumber for the paging and table forms. No state
 * lives in this class, so the caller's descriptor carries the page position between calls, and a
 * failed call returns null with RowCount 0.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Shared.ServiceLayer;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
	public static class SlQvDashboardCollection
	{
		#region Public Static Methods

		public static IEnumerable<SlQvDashboard> Load(
			SlObjectCollectionDescriptor descriptor,
			int userId)
		{
			QvDashboardCollection instance = new QvDashboardCollection(userId);
			SetLoadParameters(descriptor, instance);
			bool result = instance.Load();
			// On failure RowCount is reset to 0 rather than kept from an earlier call; PageNumber
			// is not written back here, so it keeps whatever the caller sent.
			descriptor.RowCount = result ? instance.RowCount : 0;
			return result ? FillList(instance) : null;
		}

		public static IEnumerable<SlQvDashboard> NextPage(
			SlObjectCollectionDescriptor descriptor,
			int userId
			)
		{
			QvDashboardCollection instance = new QvDashboardCollection(userId);
			SetLoadParameters(descriptor, instance);
			bool result = instance.NextPage(true);
			descriptor.RowCount = result ? instance.RowCount : 0;
			// PageNumber is read back after the move, so the descriptor holds the page the
			// collection reports rather than the one it was sent with.
			descriptor.PageNumber = instance.PageNumber;
			return result ? FillList(instance) : null;
		}

		public static IEnumerable<SlQvDashboard> PreviousPage(
			SlObjectCollectionDescriptor descriptor,
			int userId
			)
		{
			QvDashboardCollection instance = new QvDashboardCollection(userId);
			SetLoadParameters(descriptor, instance);
			bool result = instance.PreviousPage(true);
			descriptor.RowCount = result ? instance.RowCount : 0;
			descriptor.PageNumber = instance.PageNumber;
			return result ? FillList(instance) : null;
		}

		public static DataTable GetAsDataTable(
			SlObjectCollectionDescriptor descriptor,
			int userId
			)
		{
			QvDashboardCollection instance = new QvDashboardCollection(userId);
			SetLoadParameters(descriptor, instance);
			bool result = instance.Load();
			descriptor.RowCount = result ? instance.RowCount : 0;
			descriptor.PageNumber = instance.PageNumber;
			return result ? instance.ConvertToDataTable() : null;
		}

		#endregion Public Static Methods

		#region Private Static Methods

		private static void SetLoadParameters(
			SlObjectCollectionDescriptor descriptor,
			QvDashboardCollection instances)
		{
			instances.OrderBy = descriptor.OrderBy;
			instances.OrderDirection = descriptor.OrderDirection;
			instances.PageNumber = descriptor.PageNumber;
			instances.RowsPerPage = descriptor.RowsPerPage;
		}

		#endregion

		#region Internal Static Methods

		/// <summary>
		/// Casts every loaded item to SlQvDashboard in enumeration order; an empty load yields an
		/// empty list, never null, so a null from the public methods means only that the query call
		/// returned false.
		/// </summary>
		internal static IEnumerable<SlQvDashboard> FillList(
			QvDashboardCollection instances
			)
		{
			List<SlQvDashboard> list = new List<SlQvDashboard>();
			foreach (QvDashboard item in instances)
			{
				list.Add((SlQvDashboard)item);
			}

			return list;
		}
		#endregion
	}
}
