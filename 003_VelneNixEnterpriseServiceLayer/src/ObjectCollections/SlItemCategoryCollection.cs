using VelneNix.Shared.ServiceLayer;
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using BlItemCategoryCollection = VelneNix.Enterprise.BusinessLayer.ObjectCollections.ItemCategoryCollection;
using BlItemCategory = VelneNix.Enterprise.BusinessLayer.Objects.ItemCategory;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// Class to give some methods that return categories.
    /// </summary>
    public static class SlItemCategoryCollection
    {
        /// <summary>
        /// Returns all categories.
        /// </summary>
        /// <param name="descriptor">
        /// Descriptor with the parameters to load list items.
        /// </param>
        /// <returns>Returns a list of categories.</returns>
        public static IEnumerable<SlItemCategory> Load(SlObjectCollectionDescriptor descriptor)
        {
            // A fresh business collection is created on every call, so no state carries over
            // between requests except what the descriptor holds.
            var categoryCollection = new BlItemCategoryCollection();

            // Order and paging settings must be copied before Load, because Load is where the
            // collection applies them.
            SetLoadParameters(descriptor, categoryCollection);

            var resultado = categoryCollection.Load();

            // RowCount is set to zero on failure so the caller does not keep a count from an
            // earlier request. A failed load returns null rather than an empty list.
            descriptor.RowCount = resultado ? categoryCollection.RowCount : 0;

            return resultado ? FillList(categoryCollection) : null;
        }

        /// <summary>
        /// Returns categories filtered.
        /// </summary>
        /// <param name="descriptor">
        /// Descriptor with the parameters to load list items.
        /// </param>
        /// <param name="filter">Filter that will be used on load.</param>
        /// <param name="args">Arguments from filter.</param>
        /// <returns>Returns a list of categories.</returns>
        public static IEnumerable<SlItemCategory> Load(
            SlObjectCollectionDescriptor descriptor,
            Filter filter,
            params object[] args)
        {
            // The filter and its arguments go to the business collection as they are. The number,
            // order and types of args must match what that filter expects.
            var categoryCollection = new BlItemCategoryCollection((BlItemCategoryCollection.Filter)filter, args);

            SetLoadParameters(descriptor, categoryCollection);

            var resultado = categoryCollection.Load();

            descriptor.RowCount = resultado ? categoryCollection.RowCount : 0;

            return resultado ? FillList(categoryCollection) : null;
        }

        /// <summary>
        /// Returns the next category page.
        /// </summary>
        /// <param name="descriptor">
        /// Descriptor with the parameters to load list items.
        /// </param>
        /// <returns>Returns a list of categories.</returns>
        public static IEnumerable<SlItemCategory> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var categoryCollection = new BlItemCategoryCollection();

            SetLoadParameters(descriptor, categoryCollection);

            // NextPage moves from the page number copied in from the descriptor. The true argument
            // is passed through to the business collection as it is.
            var resultado = categoryCollection.NextPage(true);

            descriptor.RowCount = resultado ? categoryCollection.RowCount : 0;
            // The page number is copied back even when the move fails, so the descriptor holds
            // whatever page the collection ended on.
            descriptor.PageNumber = categoryCollection.PageNumber;

            return resultado ? FillList(categoryCollection) : null;
        }

        /// <summary>
        /// Returns the previous category page.
        /// </summary>
        /// <param name="descriptor">
        /// Descriptor with the parameters to load list items.
        /// </param>
        /// <returns>Returns a list of categories.</returns>
        public static IEnumerable<SlItemCategory> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var categoryCollection = new BlItemCategoryCollection();

            SetLoadParameters(descriptor, categoryCollection);

            var resultado = categoryCollection.PreviousPage(true);

            descriptor.RowCount = resultado ? categoryCollection.RowCount : 0;
            // The page number is written back on both success and failure, as in NextPage.
            descriptor.PageNumber = categoryCollection.PageNumber;

            return resultado ? FillList(categoryCollection) : null;
        }

        /// <summary>
        /// Gets the categories page as a datatable.
        /// This is used on reports and External ModuLes.
        /// </summary>
        /// <param name="descriptor">
        /// Descriptor with parameters to use on load.
        /// </param>
        /// <returns>
        /// Datatable with categories readed from database.
        /// </returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var categoryCollection = new BlItemCategoryCollection();

            SetLoadParameters(descriptor, categoryCollection);

            // This performs the same load as Load, but the result is converted to a table and the
            // page number is also copied back.
            var resultado = categoryCollection.Load();

            descriptor.RowCount = resultado ? categoryCollection.RowCount : 0;
            descriptor.PageNumber = categoryCollection.PageNumber;

            return resultado ? categoryCollection.ConvertToDataTable() : null;
        }

        /// <summary>
        /// Hepler method, it sets parametters to load categories.
        /// </summary>
        /// <param name="descriptor">
        /// Descriptor to read load parameters from.
        /// </param>
        /// <param name="collection">
        /// Category collection to be set load parameters.
        /// </param>
        private static void SetLoadParameters(
            SlObjectCollectionDescriptor descriptor,
            BlItemCategoryCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            // The descriptor's page number and rows per page decide which slice of rows the
            // collection loads.
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Helper method, fills a IEnumerable with categories.
        /// </summary>
        /// <param name="collection">
        /// Category collection to convert to IEnumerable.
        /// </param>
        /// <returns>Returns a list of categories filled with information.</returns>
        internal static IEnumerable<SlItemCategory> FillList(BlItemCategoryCollection collection)
        {
            var listobject = new List<SlItemCategory>();
            foreach (BlItemCategory c in collection)
            {
                // Each business object is added through a conversion to SlItemCategory. The
                // enumeration order of the collection is kept.
                listobject.Add(c);
            }
            return listobject;
        }

        /// <summary>
        /// Filters to get item categories list.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// These values only reach the business collection constructor, which decides how each
            /// filter restricts the query.
            /// </summary>
            All, ByItem, ByCategory
        }
    }
}
