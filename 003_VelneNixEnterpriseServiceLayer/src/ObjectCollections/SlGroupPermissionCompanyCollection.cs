/*
 * Exposes group-permission-company loading to callers outside the business layer. Each public read
 * method creates a new business collection, copies sort and paging settings from the descriptor
 * into it, and runs one load or page move. It then records RowCount, and PageNumber for page moves
 * and the table form, back in the descriptor. Only the descriptor carries state from one call to
 * the next. Failure returns null with RowCount 0. AddItems moves service-layer items into a
 * business collection, and FillList turns a loaded collection into a list.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	/// <summary>
	/// Class that makes the access to GroupPermissionCompany's logic available outside the BusinessLayer assembly.
	/// </summary>
	public static class SlGroupPermissionCompanyCollection
	{
		/// <summary>
		/// The second Load casts this enum by underlying value to the business-layer filter, so
		/// member order fixes which filter each name selects.
		/// </summary>
		public enum Filter
		{
			All,
			ByGroupPermission,
			ByGroup
		}

		/// <summary>
		/// A sort key a caller can set in descriptor.OrderBy; it is passed on unchanged.
		/// </summary>
		public const string ORDER_BY_ID = "id";
		
		public static IEnumerable<SlGroupPermissionCompany> Load(SlObjectCollectionDescriptor descriptor)
		{
			GroupPermissionCompanyCollection collection = new GroupPermissionCompanyCollection();

			SetLoadParameters(descriptor, collection);

			bool loadCompleted = collection.Load();
			// RowCount becomes 0 when loading fails, replacing any count from an earlier call; the
			// null return marks the same case.
			descriptor.RowCount = (loadCompleted ? collection.RowCount : 0);

			if (loadCompleted)
			{
				return FillList(collection);
			}

			return null;
		}

		public static IEnumerable<SlGroupPermissionCompany> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// The args travel with the filter to the business collection as given.
			GroupPermissionCompanyCollection collection = new GroupPermissionCompanyCollection((GroupPermissionCompanyCollection.Filter)filter, args);

			SetLoadParameters(descriptor, collection);

			bool loadCompleted = collection.Load();
			descriptor.RowCount = (loadCompleted ? collection.RowCount : 0);

			if (loadCompleted)
			{
				return FillList(collection);
			}

			return null;
		}

		public static IEnumerable<SlGroupPermissionCompany> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			GroupPermissionCompanyCollection collection = new GroupPermissionCompanyCollection();

			SetLoadParameters(descriptor, collection);

			bool loadCompleted = collection.NextPage(true);
			descriptor.RowCount = (loadCompleted ? collection.RowCount : 0);
			// Storing the page the collection reached lets the next NextPage or PreviousPage call
			// with this descriptor continue from it.
			descriptor.PageNumber = collection.PageNumber;

			if (loadCompleted)
			{
				return FillList(collection);
			}

			return null;
		}

		public static IEnumerable<SlGroupPermissionCompany> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			GroupPermissionCompanyCollection collection = new GroupPermissionCompanyCollection();

			SetLoadParameters(descriptor, collection);

			bool loadCompleted = collection.PreviousPage(true);
			descriptor.RowCount = (loadCompleted ? collection.RowCount : 0);
			descriptor.PageNumber = collection.PageNumber;

			if (loadCompleted)
			{
				return FillList(collection);
			}

			return null;
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			GroupPermissionCompanyCollection collection = new GroupPermissionCompanyCollection();

			SetLoadParameters(descriptor, collection);

			bool loadCompleted = collection.Load();
			descriptor.RowCount = (loadCompleted ? collection.RowCount : 0);
			// GetAsDataTable loads like Load but returns ConvertToDataTable output and writes the
			// page number back as well.
			descriptor.PageNumber = collection.PageNumber;

			if (loadCompleted)
			{
				return collection.ConvertToDataTable();
			}

			return null;
		}

		/// <summary>
		/// Adds the given items to a business collection in enumeration order, optionally emptying
		/// it first.
		/// </summary>
		internal static void AddItems(GroupPermissionCompanyCollection collection, IEnumerable<SlGroupPermissionCompany> items, bool clear)
		{
			if (collection == null)
			{
				collection = new GroupPermissionCompanyCollection();
			}

			// This check does not depend on the null test above, so clear empties the collection
			// whenever it is set, and with clear false the new items follow the existing ones.
			if (clear)
			{
				collection.Clear();
			}

			foreach (SlGroupPermissionCompany item in items)
			{
				collection.Add(item);
			}
		}

		private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, GroupPermissionCompanyCollection groupPermissionCompanies)
		{
			// Every public read method runs this first, so sorting and paging follow the
			// descriptor.
			groupPermissionCompanies.OrderBy = descriptor.OrderBy;
			groupPermissionCompanies.OrderDirection = descriptor.OrderDirection;

			groupPermissionCompanies.PageNumber = descriptor.PageNumber;
			groupPermissionCompanies.RowsPerPage = descriptor.RowsPerPage;
		}

		internal static IEnumerable<SlGroupPermissionCompany> FillList(GroupPermissionCompanyCollection groupPermissionCompanies)
		{
			List<SlGroupPermissionCompany> list = new List<SlGroupPermissionCompany>();

			// Each enumerated item goes into a new list, so callers get a List object separate
			// from the business collection.
			foreach (var groupPermissionCompany in groupPermissionCompanies)
				list.Add(groupPermissionCompany);

			return list;
		}
	}
}
