/*
 * Serves department export rows as service-layer objects or a DataTable, and copies service-layer
 * departments back into a business-layer collection. Each load or paging method creates a new
 * QvDepartmentExportCollection, with or without a filter and its arguments, and copies ordering
 * and paging from the descriptor. It then runs the query and reports RowCount back into the
 * descriptor, plus PageNumber for the paging and table forms. The class keeps no state: page
 * position travels in the caller's descriptor, and a failed query returns null with RowCount 0.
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
	public class SlQvDepartmentExportCollection
	{
		#region Public constants

		/// <summary>
		/// These are values a caller can put in descriptor.OrderBy; SetLoadParameters copies
		/// OrderBy to the query collection unchanged and does not check it against this list.
		/// </summary>
		public const string ORDER_BY_ID = "id";
		public const string ORDER_BY_NAME = "Department_Name";
		public const string ORDER_BY_CODE = "Department_Code";
		public const string ORDER_BY_DATE_MODIFIED = "modifiedon";
		public const string ORDER_BY_COMPANY_ID = "companyId";
		public const string ORDER_BY_LOCATION = "location";
		public const string ORDER_BY_PARENT = "parentDepartmentName";
		public const string ORDER_BY_COMPANY_CODE = "companyCode";
		public const string ORDER_BY_COMPANY_NAME = "companyName";
		public const string ORDER_BY_ACCOUNT_LIMIT = "Limit";
		public const string ORDER_BY_IS_ACTIVE = "isActive";

		#endregion

		#region Public Enums

		/// <summary>
		/// This enum is turned into QvDepartmentExportCollection.Filter by a plain enum cast, which
		/// maps by underlying number, so the members must stay in the same order as that enum: All
		/// is 0, AllValid is 1 and BySearchParameters is 2.
		/// </summary>
		public enum Filter
		{
			All,
			AllValid,
			BySearchParameters
		}

		#endregion

		#region Public Static Methods

		public static IEnumerable<SlQvDepartmentExport> Load(
			SlObjectCollectionDescriptor descriptor
			)
		{
			QvDepartmentExportCollection instance = new QvDepartmentExportCollection();
			SetLoadParameters(descriptor, instance);
			bool result = instance.Load();
			descriptor.RowCount = result ? instance.RowCount : 0;
			return result ? FillList(instance) : null;
		}

		public static IEnumerable<SlQvDepartmentExport> Load(
			SlObjectCollectionDescriptor descriptor,
			Filter filter,
			params object[] args)
		{
			// The filter and its args are fixed at construction, before SetLoadParameters adds
			// ordering and paging; args are handed over as the same array the caller's params
			// produced.
			QvDepartmentExportCollection instance = new QvDepartmentExportCollection((QvDepartmentExportCollection.Filter)filter, args);
			SetLoadParameters(descriptor, instance);
			bool result = instance.Load();
			descriptor.RowCount = result ? instance.RowCount : 0;
			return result ? FillList(instance) : null;
		}

		public static IEnumerable<SlQvDepartmentExport> NextPage(
			SlObjectCollectionDescriptor descriptor
			)
		{
			QvDepartmentExportCollection instance = new QvDepartmentExportCollection();
			SetLoadParameters(descriptor, instance);
			bool result = instance.NextPage(true);
			descriptor.RowCount = result ? instance.RowCount : 0;
			descriptor.PageNumber = instance.PageNumber;
			return result ? FillList(instance) : null;
		}

		public static IEnumerable<SlQvDepartmentExport> PreviousPage(
			SlObjectCollectionDescriptor descriptor
			)
		{
			QvDepartmentExportCollection instance = new QvDepartmentExportCollection();
			SetLoadParameters(descriptor, instance);
			bool result = instance.PreviousPage(true);
			descriptor.RowCount = result ? instance.RowCount : 0;
			descriptor.PageNumber = instance.PageNumber;
			return result ? FillList(instance) : null;
		}

		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			QvDepartmentExportCollection instance = new QvDepartmentExportCollection();
			SetLoadParameters(descriptor, instance);
			bool result = instance.Load();
			descriptor.RowCount = result ? instance.RowCount : 0;
			descriptor.PageNumber = instance.PageNumber;
			return result ? instance.ConvertToDataTable() : null;
		}

		#endregion Public Static Methods

		#region Internal Static Methods

		/// <summary>
		/// Casts each department to QvDepartmentExport and adds it to the collection. With clear
		/// set to true the collection is emptied first, so it ends up holding exactly the given
		/// departments; otherwise they are appended after the existing items with no duplicate
		/// check. A null departments sequence throws when the loop starts.
		/// </summary>
		internal static void AddDepartments(
			QvDepartmentExportCollection departmentCollection,
			IEnumerable<SlQvDepartmentExport> departments,
			bool clear)
		{
			if (departmentCollection == null)
			{
				departmentCollection = new QvDepartmentExportCollection();
			}

			if (clear)
			{
				departmentCollection.Clear();
			}

			foreach (SlQvDepartmentExport department in departments)
			{
				departmentCollection.Add((QvDepartmentExport)department);
			}
		}

		#endregion

		#region Private Static Methods

		private static void SetLoadParameters(
			SlObjectCollectionDescriptor descriptor,
			QvDepartmentExportCollection departments
			)
		{
			departments.OrderBy = descriptor.OrderBy;
			departments.OrderDirection = descriptor.OrderDirection;
			departments.PageNumber = descriptor.PageNumber;
			departments.RowsPerPage = descriptor.RowsPerPage;
		}

		#endregion

		#region Internal Static Methods

		/// <summary>
		/// An empty collection gives an empty list rather than null, so callers can enumerate the
		/// result without a null check whenever the query succeeded.
		/// </summary>
		internal static IEnumerable<SlQvDepartmentExport> FillList(
			QvDepartmentExportCollection departments
			)
		{
			List<SlQvDepartmentExport> list = new List<SlQvDepartmentExport>();
			foreach (QvDepartmentExport item in departments)
			{
				list.Add((SlQvDepartmentExport)item);
			}

			return list;
		}

		#endregion
	}
}
