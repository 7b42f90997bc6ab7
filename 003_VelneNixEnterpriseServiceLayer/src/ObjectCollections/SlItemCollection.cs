/*
 * Serves item lists to the service layer on top of the business-layer item collection. Each public
 * method constructs a new business collection and hands it the descriptor's sort column,
 * direction, page number and page size via SetLoadParameters. It then runs one Load, NextPage or
 * PreviousPage and copies the row count back to the descriptor, plus the page number except in
 * Load; the descriptor is the only state kept between calls. Items return as SlItem objects
 * through FillList or as a DataTable, or null if loading fails, and AddItems moves SlItem objects
 * the opposite way.
 */
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;
using BlItem = VelneNix.Enterprise.BusinessLayer.Objects.Item;
using BlItemCollection = VelneNix.Enterprise.BusinessLayer.ObjectCollections.ItemCollection;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlItemCollection
    {
        #region Public Constants

        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_NAME = "name";
        public const string ORDER_BY_CODE = "code";
        public const string ORDER_BY_DESCRIPTION = "description";
        public const string ORDER_BY_PRICE = "price";
        public const string ORDER_BY_STATUS = "isActive";
        public const string ORDER_BY_CATEGORY = "CategoryName";
        public const string ORDER_BY_SUPPLIER = "Supplier_Name";
        public const string ORDER_BY_MAKE = "MakerName";
        public const string ORDER_BY_Code = "Item_Code";

        #endregion Public Constants

        #region Public Enums

        /// <summary>
        /// Converted by numeric value to the business-layer Filter, so member order here must
        /// mirror that enum; moving ByCategory above ByIdCollection, for example, would make each
        /// select the other's business filter.
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            BySupplier,
            BySupplierValid,
            ByOrderSearchParameters,
            BySearchParameters,
            ByIdCollection,
            ByCategory,
            ByAutocompleteTerm,
            CodeByAutocompleteTerm,
            ByItemListAndControlTag,
            ByRequisitionSearchParameters,
            ByDefault,
            ReceivedByRequisitionSearchParameters,
            ByItemBundle,
            BySearchString,
            StockableBySearchParameters,
            ForPOByWorksOrderSearchParameters,
            IntegrationNotExisting,
            IntegrationSuppItemByCompanyNotImported
        }

        #endregion Public Enums

        #region Public Methods

        /// <summary>
        /// Uses the default, unfiltered collection; the PageNumber sent is not refreshed on the
        /// descriptor afterwards.
        /// </summary>
        public static IEnumerable<SlItem> Load(SlObjectCollectionDescriptor descriptor)
        {
            BlItemCollection items = new BlItemCollection();

            SetLoadParameters(descriptor, items);

            bool loaded = items.Load();

            // RowCount falls to 0 and null is returned when loading fails, so callers need a null
            // check rather than an empty-sequence check.
            descriptor.RowCount = loaded ? items.RowCount : 0;

            return loaded ? FillList(items) : null;
        }

        /// <summary>
        /// The cast filter and args go straight to the business constructor; nothing here checks
        /// that args fit the chosen filter.
        /// </summary>
        public static IEnumerable<SlItem> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            BlItemCollection items = new BlItemCollection((BlItemCollection.Filter)filter, args);

            SetLoadParameters(descriptor, items);

            bool loaded = items.Load();

            descriptor.RowCount = loaded ? items.RowCount : 0;

            return loaded ? FillList(items) : null;
        }

        /// <summary>
        /// Starts from the page stored in descriptor.PageNumber and stores the page the collection
        /// ends on, so passing the same descriptor again continues from where the last call
        /// stopped.
        /// </summary>
        public static IEnumerable<SlItem> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            BlItemCollection items = new BlItemCollection();

            SetLoadParameters(descriptor, items);

            bool loaded = items.NextPage(true);

            descriptor.RowCount = loaded ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            return loaded ? FillList(items) : null;
        }

        public static IEnumerable<SlItem> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            BlItemCollection items = new BlItemCollection();

            SetLoadParameters(descriptor, items);

            bool loaded = items.PreviousPage(true);

            descriptor.RowCount = loaded ? items.RowCount : 0;
            // Set regardless of loaded, so a failed move can still change the page while RowCount
            // becomes 0.
            descriptor.PageNumber = items.PageNumber;

            return loaded ? FillList(items) : null;
        }

        /// <summary>
        /// Reads the unfiltered collection and returns it through ConvertToDataTable instead of
        /// building SlItem objects.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            BlItemCollection items = new BlItemCollection();

            SetLoadParameters(descriptor, items);

            bool loaded = items.Load();

            descriptor.RowCount = loaded ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            return loaded ? items.ConvertToDataTable() : null;
        }

        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// With clear true, the target's existing entries are removed before the items are added;
        /// with false, they are appended. Each SlItem needs an implicit conversion to the
        /// business-layer item, and items must not be null, because foreach over null throws.
        /// </summary>
        internal static void AddItems(BlItemCollection itemCollection, IEnumerable<SlItem> items, bool clear)
        {
            if (itemCollection == null)
                itemCollection = new BlItemCollection();

            if (clear)
                itemCollection.Clear();

            foreach (SlItem item in items)
                itemCollection.Add(item);
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Runs before every load or page move, since each call builds a collection that carries
        /// none of the caller's sort or paging settings.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BlItemCollection items)
        {
            items.OrderBy = descriptor.OrderBy;
            items.OrderDirection = descriptor.OrderDirection;
            items.PageNumber = descriptor.PageNumber;
            items.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Relies on each business-layer item converting implicitly to SlItem; the new list
        /// preserves enumeration order.
        /// </summary>
        internal static IEnumerable<SlItem> FillList(BlItemCollection items)
        {
            List<SlItem> list = new List<SlItem>();

            foreach (BlItem item in items)
                list.Add(item);

            return list;
        }

        #endregion Private Methods
    }
}
