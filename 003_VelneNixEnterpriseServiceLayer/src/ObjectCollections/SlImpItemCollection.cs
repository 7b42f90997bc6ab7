using System;
using System.Collections.Generic;
using System.Data;

using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.DAL.Base;

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
	/// <summary>
	/// Represents a collection of <see cref="ImpItem"/> objects.
	/// </summary>
	public static class SlImpItemCollection
	{
		/// <summary>
		/// Enumeration with possible filters to use when filling the collection.
		/// </summary>
		public enum Filter
		{
			All,
			ByIdCollection,
			ByError,
		}

		/// <summary>
		/// Order by column name for object ImpItem.
		/// </summary>
		public const string ORDER_BY_ID = "id";
		/// <summary>
		/// Order by column name for object ImpItem.
		/// </summary>
		public const string ORDER_BY_NAME = "name";
		/// <summary>
		/// Order by column name for object ImpItem.
		/// </summary>
		public const string ORDER_BY_CODE = "code";
		/// <summary>
		/// Order by column name for object ImpItem.
		/// </summary>
		public const string ORDER_BY_SUPPLIER_CODE = "SupplierCode";
		/// <summary>
		/// Order by column name for object ImpItem.
		/// </summary>
		public const string ORDER_BY_SUPPLIER_NAME = "SupplierName";
		/// <summary>
		/// Order by column name for object ImpItem.
		/// </summary>
		public const string ORDER_BY_SUPPLIER_ITEM_CODE = "SupplierItemCode";
		/// <summary>
		/// Order by column name for object ImpItem.
		/// </summary>
		public const string ORDER_BY_SUPP_ITEM_DESCRIPTION = "description";
		/// <summary>
		/// Order by column name for object ImpItem.
		/// </summary>
		public const string ORDER_BY_ITEM_DESCRIPTION = "Item_Description";
		/// <summary>
		/// Order by column name for object ImpItem.
		/// </summary>
		public const string ORDER_BY_GENERALLEDGER = "GeneralLedger";
		/// <summary>
		/// Order by column name for object ImpItem.
		/// </summary>
		public const string ORDER_BY_PRICE = "price";
		/// <summary>
		/// Order by column name for object ImpItem.
		/// </summary>
		public const string ORDER_BY_ISACTIVE = "IsActive";
		/// <summary>
		/// Order by column name for object ImpItem.
		/// </summary>
		public const string ORDER_BY_ISARCHIVE = "IsArchive";
		/// <summary>
		/// Order by column name for object ImpItem.
		/// </summary>
		public const string ORDER_BY_REMOVE_SUPPLIER_ITEM = "RemoveSupplierItem";
		/// <summary>
		/// Order by column name for object ImpItem.
		/// </summary>
		public const string ORDER_BY_IMPORT_ACTION = "ImpItemAction";
		/// <summary>
		/// Order by column name for object ImpItem.
		/// </summary>
		public const string ORDER_BY_IMPORT_SUPPLIER_ITEM_ACTION = "ImpSupplierItemAction";
		/// <summary>
		/// Order by column name for object ImpItem.
		/// </summary>
		public const string ORDER_BY_ERROR_MESSAGE = "errormessage";
		/// <summary>
		/// Order by column name for object ImpItem.
		/// </summary>

		public const string ORDER_BY_COMPANY_CODE = "CompanyCode";
		/// <summary>
		/// Order by column name for object ImpItem.
		/// </summary>
		public const string ORDER_BY_CATEGORY_CODE = "CategoryCode";
		/// <summary>
		/// Order by column name for object ImpItem.
		/// </summary>
		public const string ORDER_BY_UNIT_OF_MEASURE = "UnitOfMeasure";
		/// <summary>
		/// Order by column name for object ImpItem.
		/// </summary>
		public const string ORDER_BY_MAKER = "maker";
		/// <summary>
		/// Order by column name for object ImpItem.
		/// </summary>
		public const string ORDER_BY_TAX = "tax";

		/// <summary>
		/// Returns a list of <see cref="SlImpItem"/> objects from the database with default parameters.
		/// </summary>
		/// <param name="descriptor">Collection load parameters.</param>
		/// <returns>An <see cref="IEnumerable<SlImpItem>"/> object.</returns>
		public static IEnumerable<SlImpItem> Load(SlObjectCollectionDescriptor descriptor)
		{
			// Loads one page of imported items using the descriptor's ordering and paging. It
			// returns null on failure and sets RowCount to 0 in that case.
			ImpItemCollection impItems = new ImpItemCollection();
			// Parameters have to be set before Load, because Load reads them from the collection.
			SetLoadParameters(descriptor, impItems);
			bool result = impItems.Load();
			// RowCount is overwritten on every call, so a count from an earlier call never
			// survives a failed load.
			descriptor.RowCount = result ? impItems.RowCount : 0;

			// Null means the load failed. An empty list means a successful load that found no
			// rows.
			if (result) {return FillList(impItems);} else return null;
		}

		/// <summary>
		/// Returns a list of <see cref="SlImpItem"/> objects from the database using filter and arguments to match.
		/// </summary>
		/// <param name="descriptor">Collection load parameters.</param>
		/// <param name="filter">Filter to use on load.</param>
		/// <param name="args">Arguments to match in the <see cref="ImpItem"/> data load.</param>
		/// <returns>An <see cref="IEnumerable<SlImpItem>"/> object.</returns>
		public static IEnumerable<SlImpItem> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
		{
			// The filter and args go to the business collection constructor. The args must fit the
			// chosen filter.
			ImpItemCollection impItems = new ImpItemCollection((ImpItemCollection.Filter)filter, args);
			SetLoadParameters(descriptor, impItems);
			bool result = impItems.Load();
			// This overload leaves the descriptor's PageNumber unchanged.
			descriptor.RowCount = result ? impItems.RowCount : 0;

			if (result) {return FillList(impItems);} else return null;
		}

		/// <summary>
		/// Returns a list of <see cref="SlImpItem"/> objects from the database with default parameters, from the next page.
		/// </summary>
		/// <param name="descriptor">Collection load parameters.</param>
		/// <returns>An <see cref="IEnumerable<SlImpItem>"/> object.</returns>
		public static IEnumerable<SlImpItem> NextPage(SlObjectCollectionDescriptor descriptor)
		{
			// Moves one page forward from the descriptor's current PageNumber. The new page number
			// is written back so the next call continues from it.
			ImpItemCollection impItems = new ImpItemCollection();
			SetLoadParameters(descriptor, impItems);
			// The true argument is passed through to the business collection's NextPage.
			bool result = impItems.NextPage(true);
			descriptor.RowCount = result ? impItems.RowCount : 0;
			// Copied back even when the move fails, so the descriptor matches the collection's
			// final state.
			descriptor.PageNumber = impItems.PageNumber;

			if (result) {return FillList(impItems);} else return null;
		}

		/// <summary>
		/// Returns a list of <see cref="SlImpItem"/> objects from the database with default parameters, from the previous page.
		/// </summary>
		/// <param name="descriptor">Collection load parameters.</param>
		/// <returns>An <see cref="IEnumerable<SlImpItem>"/> object.</returns>
		public static IEnumerable<SlImpItem> PreviousPage(SlObjectCollectionDescriptor descriptor)
		{
			// Mirrors NextPage, but steps one page back.
			ImpItemCollection impItems = new ImpItemCollection();
			SetLoadParameters(descriptor, impItems);
			bool result = impItems.PreviousPage(true);
			descriptor.RowCount = result ? impItems.RowCount : 0;
			// Written back on failure too, so the descriptor keeps whatever page the collection
			// settled on.
			descriptor.PageNumber = impItems.PageNumber;

			if (result) {return FillList(impItems);} else return null;
		}

		/// <summary>
		/// Gets a <see cref="DataTable"/> with result of loading list of <see cref="ImpItem"/> objects from the database with default parameters.
		/// </summary>
		/// <param name="descriptor">Collection load parameters.</param>
		/// <returns>An <see cref="DataTable"/> object.</returns>
		public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
		{
			// Runs the same load as Load but returns a DataTable, or null on failure.
			ImpItemCollection impItems = new ImpItemCollection();
			SetLoadParameters(descriptor, impItems);
			bool result = impItems.Load();
			descriptor.RowCount = result ? impItems.RowCount : 0;
			// Unlike the Load overloads, this method copies PageNumber back.
			descriptor.PageNumber = impItems.PageNumber;

            if (result) { return impItems.ConvertToDataTable(); } else return null;
		}

		#region Auxiliar Methods
        /// <summary>
        /// Add service objects in object collection.
        /// </summary>
        /// <param name="ImpItemCollection">Object collection to add.</param>
        /// <param name="ImpItems">list of service objects.</param>
        /// <param name="clear">Indicate if object collection will be cleaned or not.</param>
        internal static void AddImpItems(ImpItemCollection ImpItemCollection, IEnumerable<SlImpItem> ImpItems, bool clear)
        {
            // A null collection is replaced by a local instance only. The caller never sees the
            // added items in that case.
            if (ImpItemCollection == null)
            {
                ImpItemCollection = new ImpItemCollection();
            }

            // With clear false, items are appended after the existing entries with no duplicate
            // check.
            if (clear)
            {
                ImpItemCollection.Clear();
            }

            // ImpItems must not be null, since it is enumerated directly.
            foreach (SlImpItem ImpItem in ImpItems)
            {
                ImpItemCollection.Add(ImpItem);
            }
        }
        /// <summary>
        /// Sets parameterers for objects to load.
        /// </summary>
        /// <param name="descriptor">Descriptor file to set as parameters.</param>
        /// <param name="ImpItems">Object in which parameters are loaded.</param>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ImpItemCollection ImpItems)
        {

            // OrderBy is expected to be one of the ORDER_BY_ column names declared in this class.
            ImpItems.OrderBy = descriptor.OrderBy;
            ImpItems.OrderDirection = descriptor.OrderDirection;
            // PageNumber and RowsPerPage select which rows are returned.
            ImpItems.PageNumber = descriptor.PageNumber;
            ImpItems.RowsPerPage = descriptor.RowsPerPage;
        }
        /// <summary>
        /// Fills service object.
        /// </summary>
        /// <param name="ImpItems">Business objects to filled in service object.</param>
        /// <returns>A <see cref="List<SlImpItem>"/> with service objects.</returns>
        internal static IEnumerable<SlImpItem> FillList(ImpItemCollection ImpItems)
        {
            List<SlImpItem> SlImpItems = new List<SlImpItem>();
            // Items are added in the collection's order, one list entry per business object.
            foreach (var ImpItem in ImpItems)
            {
                SlImpItems.Add(ImpItem);
            }
            return SlImpItems;
        }
		#endregion
	}
}
