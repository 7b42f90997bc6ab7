using BlUserPermissionCategoryCollection = VelneNix.Enterprise.BusinessLayer.ObjectCollections.UserPermissionCategoryCollection;
using BlUserPermissionCategory = VelneNix.Enterprise.BusinessLayer.Objects.UserPermissionCategory;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.ServiceLayer;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System;
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.ServiceLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// Helper methods to interact with web and Pc Client, always return a UserPermissionCategory IEnumerable.
    /// </summary>
    public static class SlUserPermissionCategoryCollection
    {
        #region Const

        /// <summary>
        /// Orders the page by the id field.
        /// </summary>
        public const string ORDER_BY_ID = "id";

        #endregion

        #region Load

        /// <summary>
        /// Returns all user permission categories.
        /// </summary>
        /// <param name="descriptor">
        /// Descriptor with the parameters to load list items.
        /// </param>
        /// <returns>
        /// Returns all user permission categories.
        /// </returns>
        public static IEnumerable<SlUserPermissionCategory> Load(SlObjectCollectionDescriptor descriptor)
        {
            // Each call builds its own business collection. Paging state lives only in the
            // descriptor passed in.
            var userPermissionCategories = new BlUserPermissionCategoryCollection();

            // Load parameters must be set before Load runs, or the default order and paging of the
            // collection would apply.
            SetLoadParameters(descriptor, userPermissionCategories);

            bool resultado = userPermissionCategories.Load();

            // On failure, RowCount is zeroed and null is returned instead of an empty list.
            descriptor.RowCount = resultado ? userPermissionCategories.RowCount : 0;

            if (resultado)
            {
                return FillList(userPermissionCategories);
            }

            return null;
        }

        /// <summary>
        /// Returns user permission categories filtered.
        /// </summary>
        /// <param name="descriptor">
        /// Descriptor with the parameters to load list items.
        /// </param>
        /// <param name="filter">Filter selected to load the list.</param>
        /// <param name="args">Objects arguments used on filters.</param>
        /// <returns>Returns user permission categories filtered.</returns>
        public static IEnumerable<SlUserPermissionCategory> Load(
            SlObjectCollectionDescriptor descriptor,
            Filter filter,
            params object[] args)
        {
            // args go to the business collection with the filter. Their count and types must match
            // the chosen filter, such as a user for ByUser.
            var userPermissionCategories = new BlUserPermissionCategoryCollection((BlUserPermissionCategoryCollection.Filter)filter, args);

            SetLoadParameters(descriptor, userPermissionCategories);

            bool resultado = userPermissionCategories.Load();

            descriptor.RowCount = resultado ? userPermissionCategories.RowCount : 0;

            if (resultado)
            {
                return FillList(userPermissionCategories);
            }

            return null;
        }

        /// <summary>
        /// Returns the next user permission category page.
        /// </summary>
        /// <param name="descriptor">
        /// Descriptor with the parameters to load list items.
        /// </param>
        /// <returns>Returns the next user permission category page.</returns>
        public static IEnumerable<SlUserPermissionCategory> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var userPermissionCategories = new BlUserPermissionCategoryCollection();

            SetLoadParameters(descriptor, userPermissionCategories);

            // The page is moved relative to the PageNumber copied from the descriptor.
            var resultado = userPermissionCategories.NextPage(true);

            descriptor.RowCount = resultado ? userPermissionCategories.RowCount : 0;
            // PageNumber is written back even on failure, so the caller sees the page the
            // collection ended on.
            descriptor.PageNumber = userPermissionCategories.PageNumber;

            if (resultado)
            {
                return FillList(userPermissionCategories);
            }

            return null;
        }

        /// <summary>
        /// Returns the previous user permission category page.
        /// </summary>
        /// <param name="descriptor">
        /// Descriptor with the parameters to load list items.
        /// </param>
        /// <returns>Returns the previous user permission category page.</returns>
        public static IEnumerable<SlUserPermissionCategory> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var userPermissionCategories = new BlUserPermissionCategoryCollection();

            SetLoadParameters(descriptor, userPermissionCategories);

            var resultado = userPermissionCategories.PreviousPage(true);

            descriptor.RowCount = resultado ? userPermissionCategories.RowCount : 0;
            // The page number is updated whether or not the move succeeded, matching NextPage.
            descriptor.PageNumber = userPermissionCategories.PageNumber;

            if (resultado)
            {
                return FillList(userPermissionCategories);
            }

            return null;
        }

        /// <summary>
        /// Gets the user permission categories page as a datatable.
        /// This is used on reports and External Modules
        /// </summary>
        /// <param name="descriptor">
        /// Object UserPermissionCategoryDescriptor with parameters to use on load.
        /// </param>
        /// <returns>
        /// Datatable with user permission categories readed from database.
        /// </returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var userPermissionCategories = new BlUserPermissionCategoryCollection();

            SetLoadParameters(descriptor, userPermissionCategories);

            var resultado = userPermissionCategories.Load();

            // The descriptor is updated before the null check, so RowCount is zero and PageNumber
            // is copied when the load fails.
            descriptor.RowCount = resultado ? userPermissionCategories.RowCount : 0;
            descriptor.PageNumber = userPermissionCategories.PageNumber;

            if (resultado)
            {
                return userPermissionCategories.ConvertToDataTable();
            }

            return null;
        }

        #endregion Load

        #region Helper Methods

        /// <summary>
        /// Helper method, add items to UserPermissionCategory Business.
        /// </summary>
        /// <param name="collection">
        /// UserPermissionCategory Business Layer object.
        /// </param>
        /// <param name="items">List of items to be added.</param>
        /// <param name="clear">
        /// Indicates that collection must be cleared before insert values.
        /// </param>
        internal static void AddItems(BlUserPermissionCategoryCollection collection, IEnumerable<SlUserPermissionCategory> items, bool clear)
        {

            if (collection == null)
            {
                collection = new BlUserPermissionCategoryCollection();
            }

            // With clear false, the items are appended to the existing contents, and duplicates
            // are not removed.
            if (clear)
            {
                collection.Clear();
            }

            // items must not be null, because enumerating it would throw a NullReferenceException.
            foreach (SlUserPermissionCategory m in items)
            {
                // Each service object is added through a conversion to the business type.
                collection.Add(m);
            }
        }

        /// <summary>
        /// Hepler method, it sets parametters to load user permission category collection.
        /// </summary>
        /// <param name="descriptor">
        /// Descriptor to read load parameters from.
        /// </param>
        /// <param name="userPermissionCategories">
        /// UserPermissionCategoryCollection to be set load parameters.
        /// </param>
        private static void SetLoadParameters(
            SlObjectCollectionDescriptor descriptor,
            BlUserPermissionCategoryCollection userPermissionCategories)
        {
            userPermissionCategories.OrderBy = descriptor.OrderBy;
            userPermissionCategories.OrderDirection = descriptor.OrderDirection;
            // The page number and rows per page are copied without checks. The business collection
            // decides what out-of-range values do.
            userPermissionCategories.PageNumber = descriptor.PageNumber;
            userPermissionCategories.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Helper method, fills a IEnumerable with user permission categories.
        /// </summary>
        /// <param name="userPermissionCategories">
        /// User permission category collection to convert to IEnumerable.
        /// </param>
        /// <returns>
        /// Returns a list of user permission categories filled with information.
        /// </returns>
        internal static IEnumerable<SlUserPermissionCategory> FillList(
            BlUserPermissionCategoryCollection userPermissionCategories)
        {
            var list = new List<SlUserPermissionCategory>();

            foreach (BlUserPermissionCategory w in userPermissionCategories)
            {
                // Each business object is converted to SlUserPermissionCategory as it is added,
                // keeping the collection's order.
                list.Add(w);
            }

            return list;
        }

        #endregion Helper Methods

        #region Filters

        /// <summary>
        /// Filters to get user permission categories list.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// Only the business collection constructor reads these values. ByUserPermission and
            /// ByUser each need matching args.
            /// </summary>
            All, ByUserPermission, ByUser
        }

        #endregion Filters
    }
}
