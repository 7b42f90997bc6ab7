using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{    
    /// <summary>
    /// Provides collection functionality to load supplier codes (business layer) over service layer.
    /// </summary>
    public static class SlSupplierCodeCollection
    {
        #region Enums

        /// <summary>
        /// Specifies supplier code filters.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// Includes all items.
            /// </summary>
            All,
            /// <summary>
            /// Includes all items by supplier.
            /// </summary>
            BySupplier,
            /// <summary>
            /// Includes all items by supplier and company.
            /// </summary>
            ByCOmpany
        }

        #endregion
        #region Methods

        /// <summary>
        /// Load supplier codes (all).
        /// </summary>
        /// <param name="descriptor">Represents a container object, containing parameters that must passed during load operation.</param>
        /// <returns>Enumerable collection of supplier codes.</returns>
        public static IEnumerable<SlSupplierCode> Load(SlObjectCollectionDescriptor descriptor)
        {
            // Load supplier code collection.
            SupplierCodeCollection collection = new SupplierCodeCollection();
            // Paging and sort settings are copied before Load because Load reads them from the
            // collection.
            SetLoadParameters(descriptor, collection);
            // A false result means failure. The method then returns null and sets RowCount to
            // zero.
            bool success = collection.Load();

            // Set additional properties.
            descriptor.RowCount = (success) ? collection.RowCount : 0;

            // A successful load with no rows returns an empty list.
            return (success) ? FillList(collection) : null;
        }
        /// <summary>
        /// Load items by the filter provided.
        /// </summary>
        /// <param name="descriptor">Represents a container object, containing parameters that must passed during load operation.</param>
        /// <param name="filter">Specifies enumeration filter.</param>
        /// <param name="args">Filter arguments specific to the filter provided. Separated by comma(,).</param>
        /// <returns>Enumerable collection of supplier codes.</returns>
        public static IEnumerable<SlSupplierCode> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // Load supplier code collection.
            SupplierCodeCollection collection = new SupplierCodeCollection(EnumMap.ByName<SupplierCodeCollection.Filter>(filter), args);
            // The filter and its args are fixed at construction. BySupplier and ByCOmpany take
            // their values through args.
            SetLoadParameters(descriptor, collection);
            // Whether the args match the filter is left to the business layer; this method only
            // sees success or failure.
            bool success = collection.Load();

            // Set additional properties.
            descriptor.RowCount = (success) ? collection.RowCount : 0;

            // After a failed load, null is returned and RowCount is zero.
            return (success) ? FillList(collection) : null;
        }
        /// <summary>
        /// Navigate to next page and load corresponding supplier codes page (all).
        /// </summary>
        /// <param name="descriptor">Represents a container object, containing parameters that must passed during load operation.</param>
        /// <returns>Enumerable collection of supplier codes.</returns>
        public static IEnumerable<SlSupplierCode> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            // Load supplier code collection.
            SupplierCodeCollection collection = new SupplierCodeCollection();
            // The descriptor's page is the starting point for moving forward.
            SetLoadParameters(descriptor, collection);
            // The true argument is passed through unchanged to the business layer.
            bool success = collection.NextPage(true);

            // Set additional properties.
            descriptor.RowCount = (success) ? collection.RowCount : 0;
            // The page is written back even when the move fails, so the descriptor tracks where
            // the collection ended.
            descriptor.PageNumber = collection.PageNumber;

            // Null means the page move or the load failed.
            return (success) ? FillList(collection) : null;
        }
        /// <summary>
        /// Navigate to previous page and load corresponding supplier codes page (all).
        /// </summary>
        /// <param name="descriptor">Represents a container object, containing parameters that must passed during load operation.</param>
        /// <returns>Enumerable collection of supplier codes.</returns>
        public static IEnumerable<SlSupplierCode> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            // Load supplier code collection.
            SupplierCodeCollection collection = new SupplierCodeCollection();
            // The descriptor's page is the starting point for moving back.
            SetLoadParameters(descriptor, collection);
            // The true argument is passed through unchanged.
            bool success = collection.PreviousPage(true);

            // Set additional properties.
            descriptor.RowCount = (success) ? collection.RowCount : 0;
            // The page the collection ends on is copied back whether or not the call succeeded.
            descriptor.PageNumber = collection.PageNumber;

            return (success) ? FillList(collection) : null;
        }
        /// <summary>
        /// Convert supplier codes for specific search criteria to a data table.
        /// </summary>
        /// <param name="descriptor">Represents a container object, containing parameters that must passed during load operation.</param>
        /// <returns>Output data table.</returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            // Load supplier code collection.
            SupplierCodeCollection collection = new SupplierCodeCollection();
            // Only the requested page goes into the exported table.
            SetLoadParameters(descriptor, collection);
            bool success = collection.Load();

            // Set additional properties.
            descriptor.RowCount = (success) ? collection.RowCount : 0;
            // PageNumber is written back to match the other load paths.
            descriptor.PageNumber = collection.PageNumber;

            // Null is returned on failure. Columns follow the business SupplierCode type.
            return (success) ? collection.ConvertToDataTable() : null;
        }
        /// <summary>
        /// Add new collection of supplier codes to an existing collection.
        /// </summary>
        /// <param name="codes">Specifies target collection where new collection will be added. If reference is null, a new collection will be created.</param>
        /// <param name="items">Specifies new collection to be added to an existing container.</param>
        /// <param name="clear">If set to true existing collection container will be cleared before adding a new collection.</param>
        /// <returns>The target collection, the new one when the reference was null.</returns>
        internal static SupplierCodeCollection AddItems(SupplierCodeCollection codes, IEnumerable<SlSupplierCode> items, bool clear)
        {
            // Adding scenario?
            if (codes == null)
                codes = new SupplierCodeCollection();

            // Clear?
            if (clear)
                codes.Clear();

            // Fill supplier codes.
            foreach (SlSupplierCode code in items)
                codes.Add((SupplierCode)code);

            return codes;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Configure database object collection and set descriptor parameters.
        /// </summary>
        /// <param name="descriptor">Represents a container object, containing parameters that must passed during load operation.</param>
        /// <param name="collection">Load parameters will be set for this supplier code collection.</param>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, SupplierCodeCollection collection)
        {
            // The descriptor passes only these four settings; filters must be given through the
            // Load overload.
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }
        /// <summary>
        /// Fill list with service layer items.
        /// </summary>
        /// <param name="collection">Collection of supplier codes.</param>
        /// <returns>Enumerable collection of supplier codes.</returns>
        internal static IEnumerable<SlSupplierCode> FillList(SupplierCodeCollection collection)
        {
            // A new list is built on each call, separate from the business collection.
            List<SlSupplierCode> results = new List<SlSupplierCode>();

            // Convert to service layer objects
            foreach (SupplierCode code in collection)
            {
                // An explicit conversion maps each business supplier code to its service-layer
                // type. If one item fails to convert, the whole fill fails.
                SlSupplierCode slCode = (SlSupplierCode)code;
                results.Add(slCode);
            }

            // A list is returned as IEnumerable, so callers should not rely on it being a List.
            return results;
        }

        #endregion

    }
}
