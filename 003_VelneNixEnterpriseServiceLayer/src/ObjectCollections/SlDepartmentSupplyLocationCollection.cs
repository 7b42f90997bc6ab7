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
    /// Service to <see cref="DepartmentSupplyLocationCollection"/>.
    /// </summary>
    public static class SlDepartmentSupplyLocationCollection
    {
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
            /// Load itens by SupplyLocation.
            /// Parameters: [0] = SupplyLocationId.
            /// </summary>
            BySupplyLocation,
            /// <summary>
            /// Load itens by Department.
            /// Parameters: [0] = DepartmentId.
            /// </summary>
            ByDepartment,
            /// <summary>
            /// Load default location by Department.
            /// Parameters: [0] = DepartmentId.
            /// </summary>
            DefaultLocationByDepartment
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Load all itens.
        /// </summary>
        /// <param name="descriptor">Service properties to load.</param>
        /// <returns>List of <see cref="SlDepartmentSupplyLocation"/>.</returns>
        public static IEnumerable<SlDepartmentSupplyLocation> Load(SlObjectCollectionDescriptor descriptor)
        {
            // Every call starts from a new collection, so no page or sort carries over except
            // through the descriptor.
            DepartmentSupplyLocationCollection itens = new DepartmentSupplyLocationCollection();
            // Sorting and paging must be set before Load, which reads them when building the
            // query.
            SetLoadParameters(descriptor, itens);

            Boolean isLoaded = itens.Load();
            // On failure RowCount becomes 0 rather than keeping a stale value.
            descriptor.RowCount = isLoaded ? itens.RowCount : 0;

            // A failed load gives null, not an empty sequence, and callers must handle both.
            if (isLoaded)
                return FillList(itens);
            else
                return null;
        }

        /// <summary>
        /// Load all itens using filter.
        /// </summary>
        /// <param name="descriptor">Service properties to load.</param>
        /// <param name="filter">Filter to load.</param>
        /// <param name="args">Parameters used in filter.</param>
        /// <returns>List of <see cref="SlDepartmentSupplyLocation"/>.</returns>
        public static IEnumerable<SlDepartmentSupplyLocation> Load(SlObjectCollectionDescriptor descriptor,
            Filter filter, params object[] args)
        {
            // args must match the filter. BySupplyLocation, ByDepartment and
            // DefaultLocationByDepartment each read a single id at args[0].
            DepartmentSupplyLocationCollection itens = new DepartmentSupplyLocationCollection((DepartmentSupplyLocationCollection.Filter)filter, args);
            SetLoadParameters(descriptor, itens);

            // The filtered query runs with the sorting and paging set just above.
            Boolean isLoaded = itens.Load();
            descriptor.RowCount = isLoaded ? itens.RowCount : 0;

            if (isLoaded)
                return FillList(itens);
            else
                return null;
        }

        /// <summary>
        /// Load next page of itens.
        /// </summary>
        /// <param name="descriptor">Service properties to load.</param>
        /// <returns>List of <see cref="SlDepartmentSupplyLocation"/>.</returns>
        public static IEnumerable<SlDepartmentSupplyLocation> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            DepartmentSupplyLocationCollection itens = new DepartmentSupplyLocationCollection();
            SetLoadParameters(descriptor, itens);

            // The move starts from the descriptor's PageNumber, so the caller has to pass back the
            // page it last received.
            Boolean isLoaded = itens.NextPage(true);
            descriptor.RowCount = isLoaded ? itens.RowCount : 0;
            // PageNumber is copied back even on failure, keeping the descriptor in step with the
            // collection's position.
            descriptor.PageNumber = itens.PageNumber;

            if (isLoaded)
                return FillList(itens);
            else
                return null;
        }

        /// <summary>
        /// Load previous page of itens.
        /// </summary>
        /// <param name="descriptor">Service properties to load.</param>
        /// <returns>List of <see cref="SlDepartmentSupplyLocation"/>.</returns>
        public static IEnumerable<SlDepartmentSupplyLocation> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            DepartmentSupplyLocationCollection itens = new DepartmentSupplyLocationCollection();
            SetLoadParameters(descriptor, itens);

            // This moves back from the descriptor's current page.
            Boolean isLoaded = itens.PreviousPage(true);
            descriptor.RowCount = isLoaded ? itens.RowCount : 0;
            // The page is written back in every case, so the next call continues from here.
            descriptor.PageNumber = itens.PageNumber;

            if (isLoaded)
                return FillList(itens);
            else
                return null;
        }

        /// <summary>
        /// Conver list of itens in a <see cref="DataTable"/>.
        /// </summary>
        /// <param name="descriptor">Service properties to load.</param>
        /// <returns>Itens <see cref="DataTable"/>.</returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            DepartmentSupplyLocationCollection itens = new DepartmentSupplyLocationCollection();
            SetLoadParameters(descriptor, itens);

            // This is the unfiltered load, so the table holds one sorted page of all department
            // supply locations.
            Boolean isLoaded = itens.Load();
            descriptor.RowCount = isLoaded ? itens.RowCount : 0;
            // PageNumber is copied back here, which the plain Load does not do.
            descriptor.PageNumber = itens.PageNumber;

            if (isLoaded)
                return itens.ConvertToDataTable();
            else
                return null;
        }

        /// <summary>
        /// Add SupplyLocations.
        /// </summary>
        /// <param name="supplyLocations">SupplyLocations.</param>
        /// <param name="items">Items to add into SupplyLocations.</param>
        /// <param name="clear">Clear SupplyLocations before add?</param>
        internal static void AddSupplyLocations(DepartmentSupplyLocationCollection supplyLocations, IEnumerable<SlDepartmentSupplyLocation> items, Boolean clear)
        {
            if (supplyLocations == null)
            {
                supplyLocations = new DepartmentSupplyLocationCollection();
            }

            // Without clear, items are appended and existing entries stay, even when they repeat.
            if (clear)
            {
                supplyLocations.Clear();
            }

            // A null items sequence throws when enumerated.
            foreach (SlDepartmentSupplyLocation item in items)
            {
                // Each SlDepartmentSupplyLocation goes into the business collection through a
                // conversion to its element type.
                supplyLocations.Add(item);
            }
        }

        /// <summary>
        /// Transfer sort properties from desciptor to object.
        /// </summary>
        /// <param name="descriptor">Object descriptor.</param>
        /// <param name="collection">DbObject collection.</param>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
            DepartmentSupplyLocationCollection collection)
        {
            // Only sorting and paging cross over here. The filter is given to the constructor.
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Fill itens with entity properties.
        /// </summary>
        /// <param name="collection">Entity collection.</param>
        /// <returns>Service collection.</returns>
        internal static IEnumerable<SlDepartmentSupplyLocation> FillList(DepartmentSupplyLocationCollection collection)
        {
            // The result is a separate list, so callers cannot change the business collection
            // through it.
            List<SlDepartmentSupplyLocation> slCollection = new List<SlDepartmentSupplyLocation>();

            // Each DepartmentSupplyLocation converts to SlDepartmentSupplyLocation while the
            // entity's order is kept.
            foreach (DepartmentSupplyLocation suppply in collection)
                slCollection.Add(suppply);

            return slCollection;
        }

        #endregion
    }
}
