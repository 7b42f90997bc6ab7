using System;
using System.Collections.Generic;
using System.Data;

using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// Service to <see cref="GroupPermissionCategoryCollection"/>.
    /// </summary>
    public static class SlGroupPermissionCategoryCollection
    {
        #region Constants

        /// <summary>
        /// The order column of <see cref="DbObjectCollection{T}"/> is the id.
        /// </summary>
        public const string ORDER_BY_ID = "id";

        #endregion

        #region Filter Enum

        /// <summary>
        /// Filter used into load methods.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// Load all itens.
            /// </summary>
            All,
            /// <summary>
            /// Load itens by Group permission name.
            /// Parameters: [0] = group permission name;
            /// </summary>
            ByGroupPermission,
            /// <summary>
            /// Load all groups and set in object when it has the permission.
            /// Parameters: [0] = permission name.
            /// </summary>
            ByGroup
        }

        #endregion

        #region Load Methods

        /// <summary>
        /// Load all itens.
        /// </summary>
        /// <param name="descriptor">Service properties to load.</param>
        /// <returns>List of <see cref="SlGroupPermissionCategory"/>.</returns>
        public static IEnumerable<SlGroupPermissionCategory> Load(SlObjectCollectionDescriptor descriptor)
        {
            // Each request builds its own collection. Only the descriptor carries sort and page
            // between calls.
            GroupPermissionCategoryCollection itens = new GroupPermissionCategoryCollection();
            // These settings must come before Load so the query is sorted and paged as requested.
            SetLoadParameters(descriptor, itens);

            Boolean isLoaded = itens.Load();
            // A failed load sets RowCount to 0, so an old count is never left behind.
            descriptor.RowCount = isLoaded ? itens.RowCount : 0;

            // On failure the result is null, not empty.
            if (isLoaded)
            {
                return FillList(itens);
            }
            else return null;
        }

        /// <summary>
        /// Load all itens using filter.
        /// </summary>
        /// <param name="descriptor">Service properties to load.</param>
        /// <param name="filter">Filter to load.</param>
        /// <param name="args">Parameters used in filter.</param>
        /// <returns>List of <see cref="SlGroupPermissionCategory"/>.</returns>
        public static IEnumerable<SlGroupPermissionCategory> Load(SlObjectCollectionDescriptor descriptor,
            Filter filter, params Object[] args)
        {
            // args depends on the filter. ByGroupPermission reads a group permission name at
            // args[0], and ByGroup reads a permission name at args[0].
            GroupPermissionCategoryCollection itens = new GroupPermissionCategoryCollection((GroupPermissionCategoryCollection.Filter)filter, args);
            SetLoadParameters(descriptor, itens);

            // The load runs with the filter from the constructor and the paging set above.
            Boolean isLoaded = itens.Load();
            descriptor.RowCount = isLoaded ? itens.RowCount : 0;

            if (isLoaded)
            {
                return FillList(itens);
            }
            else return null;
        }

        /// <summary>
        /// Load next page of itens.
        /// </summary>
        /// <param name="descriptor">Service properties to load.</param>
        /// <returns>List of <see cref="SlGroupPermissionCategory"/>.</returns>
        public static IEnumerable<SlGroupPermissionCategory> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            GroupPermissionCategoryCollection itens = new GroupPermissionCategoryCollection();
            SetLoadParameters(descriptor, itens);

            // Paging moves from the descriptor's PageNumber, so it must hold the page last shown.
            Boolean isLoaded = itens.NextPage(true);
            descriptor.RowCount = isLoaded ? itens.RowCount : 0;
            // The page is copied back whether or not the load succeeded, so repeated calls follow
            // the collection's position.
            descriptor.PageNumber = itens.PageNumber;

            if (isLoaded)
            {
                return FillList(itens);
            }
            else return null;
        }

        /// <summary>
        /// Load previous page of itens.
        /// </summary>
        /// <param name="descriptor">Service properties to load.</param>
        /// <returns>List of <see cref="SlGroupPermissionCategory"/>.</returns>
        public static IEnumerable<SlGroupPermissionCategory> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            GroupPermissionCategoryCollection itens = new GroupPermissionCategoryCollection();
            SetLoadParameters(descriptor, itens);

            // This moves one page back from the descriptor's current page.
            Boolean isLoaded = itens.PreviousPage(true);
            descriptor.RowCount = isLoaded ? itens.RowCount : 0;
            // As with NextPage, PageNumber is written back on every outcome.
            descriptor.PageNumber = itens.PageNumber;

            if (isLoaded)
            {
                return FillList(itens);
            }
            else return null;
        }

        /// <summary>
        /// Conver list of itens in a <see cref="DataTable"/>.
        /// </summary>
        /// <param name="descriptor">Service properties to load.</param>
        /// <returns>Itens <see cref="DataTable"/>.</returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            GroupPermissionCategoryCollection itens = new GroupPermissionCategoryCollection();
            SetLoadParameters(descriptor, itens);

            // This uses the unfiltered load, so the table is one sorted page of every group
            // permission category.
            Boolean isLoaded = itens.Load();
            descriptor.RowCount = isLoaded ? itens.RowCount : 0;
            // PageNumber is returned to the descriptor, which the plain Load methods do not do.
            descriptor.PageNumber = itens.PageNumber;

            if (isLoaded)
            {
                return itens.ConvertToDataTable();
            }
            else return null;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Add itens.
        /// </summary>
        /// <param name="collection">Itens.</param>
        /// <param name="items">Items to add into itens.</param>
        /// <param name="clear">Clear itens before add?</param>
        internal static void AddItems(GroupPermissionCategoryCollection collection,
            IEnumerable<SlGroupPermissionCategory> items, Boolean clear)
        {
            if (collection == null)
            {
                collection = new GroupPermissionCategoryCollection();
            }

            // With clear false, new items follow the existing ones and duplicates are kept.
            if (clear)
            {
                collection.Clear();
            }

            // Enumerating a null items sequence throws.
            foreach (SlGroupPermissionCategory item in items)
            {
                // Each SlGroupPermissionCategory is added through a conversion to the collection's
                // element type.
                collection.Add(item);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Transfer sort properties from desciptor to object.
        /// </summary>
        /// <param name="descriptor">Object descriptor.</param>
        /// <param name="groupPermissionCategories">DbObject collection.</param>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
            GroupPermissionCategoryCollection groupPermissionCategories)
        {
            // Only these four settings move across. Filter and arguments come from the
            // constructor.
            groupPermissionCategories.OrderBy = descriptor.OrderBy;
            groupPermissionCategories.OrderDirection = descriptor.OrderDirection;
            groupPermissionCategories.PageNumber = descriptor.PageNumber;
            groupPermissionCategories.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Fill itens with entity properties.
        /// </summary>
        /// <param name="groupPermissionCategories">Entity collection.</param>
        /// <returns>Service collection.</returns>
        internal static IEnumerable<SlGroupPermissionCategory> FillList(GroupPermissionCategoryCollection groupPermissionCategories)
        {
            // A separate list is returned, so changing it leaves the business collection
            // untouched.
            List<SlGroupPermissionCategory> slCollection = new List<SlGroupPermissionCategory>();

            // Each GroupPermissionCategory converts to SlGroupPermissionCategory on add, in the
            // collection's order.
            foreach (GroupPermissionCategory groupPermission in groupPermissionCategories)
            {
                slCollection.Add(groupPermission);
            }

            return slCollection;
        }

        #endregion
    }
}
