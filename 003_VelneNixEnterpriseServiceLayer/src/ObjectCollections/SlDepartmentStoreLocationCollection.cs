/*
 * Service-layer wrapper over DepartmentStoreLocationCollection that loads department and
 * store-location links as SlDepartmentStoreLocation lists or as a DataTable. Each load or page
 * call copies sort and paging settings from the caller's descriptor into a new collection, runs
 * the operation and writes RowCount back. The paging and table calls also write back PageNumber.
 * Failure gives null and RowCount 0. AddStoreLocations works the other way, pushing service-layer
 * items into a business-layer collection and optionally clearing it first.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlDepartmentStoreLocationCollection
    {
        /// <summary>
        /// The filtered Load casts this enum by underlying integer value to
        /// DepartmentStoreLocationCollection.Filter, so these four members must keep the same order
        /// as that enum.
        /// </summary>
        public enum Filter
        {
            All,
            ByStoreLocation,
            ByDepartment,
            DefaultLocationByDepartment
        }

        public static IEnumerable<SlDepartmentStoreLocation> Load(SlObjectCollectionDescriptor descriptor)
        {
            var departmentStoreLocations = new DepartmentStoreLocationCollection();

            SetLoadParameters(descriptor, departmentStoreLocations);

            var loaded = departmentStoreLocations.Load();
            descriptor.RowCount = loaded ? departmentStoreLocations.RowCount : 0;

            // Callers must handle a null result, because a failed load yields null rather than an
            // empty sequence.
            if (loaded) return FillList(departmentStoreLocations);

            return null;
        }

        /// <summary>
        /// args are forwarded unchanged with the filter, so the values needed by ByStoreLocation,
        /// ByDepartment or DefaultLocationByDepartment are decided in the business-layer
        /// constructor.
        /// </summary>
        public static IEnumerable<SlDepartmentStoreLocation> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            var departmentStoreLocations = new DepartmentStoreLocationCollection((DepartmentStoreLocationCollection.Filter)filter, args);

            SetLoadParameters(descriptor, departmentStoreLocations);

            var loaded = departmentStoreLocations.Load();
            descriptor.RowCount = loaded ? departmentStoreLocations.RowCount : 0;

            if (loaded) return FillList(departmentStoreLocations);

            return null;
        }

        public static IEnumerable<SlDepartmentStoreLocation> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var departmentStoreLocations = new DepartmentStoreLocationCollection();

            SetLoadParameters(descriptor, departmentStoreLocations);

            var loaded = departmentStoreLocations.NextPage(true);
            descriptor.RowCount = loaded ? departmentStoreLocations.RowCount : 0;
            // Copying the collection's PageNumber back lets the next call with this descriptor
            // start from the page just reached.
            descriptor.PageNumber = departmentStoreLocations.PageNumber;

            if (loaded) return FillList(departmentStoreLocations);

            return null;
        }

        public static IEnumerable<SlDepartmentStoreLocation> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var departmentStoreLocations = new DepartmentStoreLocationCollection();

            SetLoadParameters(descriptor, departmentStoreLocations);

            var loaded = departmentStoreLocations.PreviousPage(true);
            descriptor.RowCount = loaded ? departmentStoreLocations.RowCount : 0;
            descriptor.PageNumber = departmentStoreLocations.PageNumber;

            if (loaded) return FillList(departmentStoreLocations);

            return null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var departmentStoreLocations = new DepartmentStoreLocationCollection();

            SetLoadParameters(descriptor, departmentStoreLocations);

            var loaded = departmentStoreLocations.Load();
            descriptor.RowCount = loaded ? departmentStoreLocations.RowCount : 0;
            descriptor.PageNumber = departmentStoreLocations.PageNumber;

            // Uses the plain unfiltered Load, so the table holds the same rows that
            // Load(descriptor) would return.
            if (loaded) return departmentStoreLocations.ConvertToDataTable();

            return null;
        }

        /// <summary>
        /// Moves service-layer items into a business-layer collection; with clear set to true the
        /// collection is emptied first, otherwise existing entries stay and each item is passed to
        /// Add in sequence order.
        /// </summary>
        internal static void AddStoreLocations(
            DepartmentStoreLocationCollection storeLocations, 
            IEnumerable<SlDepartmentStoreLocation> items,
            bool clear)
        {
            if (storeLocations == null) 
                storeLocations = new DepartmentStoreLocationCollection();

            if (clear) 
                storeLocations.Clear();

            // items must not be null, since a foreach over null throws NullReferenceException.
            foreach (var item in items)
                storeLocations.Add(item);
        }

        /// <summary>
        /// Runs before every load or page move so the new collection takes the caller's order
        /// column, direction, page number and page size.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, DepartmentStoreLocationCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlDepartmentStoreLocation> FillList(DepartmentStoreLocationCollection collection)
        {
            var list = new List<SlDepartmentStoreLocation>();

            // Each element becomes an SlDepartmentStoreLocation through an implicit conversion,
            // and the list is built in full before it is returned.
            foreach (var item in collection) list.Add(item);

            return list;
        }
    }
}
