using System.Collections.Generic;
using System.Data;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// Contains methods to load GroupPermissionLocations from database to a list of SlGroupPermissionLocation.
    /// </summary>
    public static class SlGroupPermissionLocationCollection
    {
        /// <summary>
        /// This value is meant to be assigned to the descriptor's OrderBy and is passed to the
        /// database collection unchanged.
        /// </summary>
        public const string ORDER_BY_ID = "id";

        #region Public Methods

        /// <summary>
        /// Loads all GroupPermissionLocations from database to a list of SlGroupPermissionLocation objects.
        /// </summary>
        /// <returns>A list of SlGroupPermissionLocation objects.</returns>
        /// <param name="descriptor">Collection loading parameters.</param>
        public static IEnumerable<SlGroupPermissionLocation> Load(SlObjectCollectionDescriptor descriptor)
        {
            var groupPermissionLocations = new GroupPermissionLocationCollection();

            // This must run before Load, because sort and paging are read from the collection when
            // it queries.
            SetLoadParameters(descriptor, groupPermissionLocations);

            var wereObjectsFound = groupPermissionLocations.Load();
            // RowCount is forced to 0 when nothing is found, so a reused descriptor never keeps an
            // earlier count.
            descriptor.RowCount = wereObjectsFound ? groupPermissionLocations.RowCount : 0;

            // A null return means nothing was found, and callers must handle it instead of
            // expecting an empty list.
            return wereObjectsFound ? FillList(groupPermissionLocations) : null;
        }

        /// <summary>
        /// Filter GroupPermissionLocations from database to a list of SlGroupPermissionLocation objects.
        /// </summary>
        /// <returns>A list of SlGroupPermissionLocation objects.</returns>
        /// <param name="descriptor">Collection loading parameters.</param>
        /// <param name="filter">Filter used to load objects of collection.</param>
        /// <param name="args">Arguments to use on filter.</param>
        public static IEnumerable<SlGroupPermissionLocation> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The filter and args go straight to the database collection. args must supply what
            // the chosen filter needs, in the order it reads them.
            var groupPermissionLocations = new GroupPermissionLocationCollection((GroupPermissionLocationCollection.Filter)filter, args);

            SetLoadParameters(descriptor, groupPermissionLocations);

            var wereObjectsFound = groupPermissionLocations.Load();
            // PageNumber is not written back on either Load overload, unlike the paging and data
            // table methods.
            descriptor.RowCount = wereObjectsFound ? groupPermissionLocations.RowCount : 0;

            return wereObjectsFound ? FillList(groupPermissionLocations) : null;
        }

        /// <summary>
        /// Gets the next page of SlGroupPermissionLocation objects.
        /// </summary>
        /// <returns>A list of objects.</returns>
        /// <param name="descriptor">Collection loading parameters.</param>
        public static IEnumerable<SlGroupPermissionLocation> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var groupPermissionLocations = new GroupPermissionLocationCollection();

            SetLoadParameters(descriptor, groupPermissionLocations);

            // Paging starts from the descriptor's PageNumber, so the descriptor must carry the
            // current page into this call.
            var wereObjectsFound = groupPermissionLocations.NextPage(true);
            descriptor.RowCount = wereObjectsFound ? groupPermissionLocations.RowCount : 0;
            // The page reached is copied back even on an empty result, so the next call continues
            // from where the collection ended.
            descriptor.PageNumber = groupPermissionLocations.PageNumber;

            return wereObjectsFound ? FillList(groupPermissionLocations) : null;
        }

        /// <summary>
        /// Gets the previous page of SlGroupPermissionLocation objects.
        /// </summary>
        /// <returns>A list of objects.</returns>
        /// <param name="descriptor">Collection loading parameters.</param>
        public static IEnumerable<SlGroupPermissionLocation> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var groupPermissionLocations = new GroupPermissionLocationCollection();

            SetLoadParameters(descriptor, groupPermissionLocations);

            // Same contract as NextPage, moving backwards: the descriptor is updated so repeated
            // calls keep stepping.
            var wereObjectsFound = groupPermissionLocations.PreviousPage(true);
            descriptor.RowCount = wereObjectsFound ? groupPermissionLocations.RowCount : 0;
            descriptor.PageNumber = groupPermissionLocations.PageNumber;

            return wereObjectsFound ? FillList(groupPermissionLocations) : null;
        }

        /// <summary>
        /// Loads all GroupPermissionLocation found on database to a Data Table.
        /// </summary>
        /// <param name="descriptor">Collection loading parameters.</param>
        /// <returns>A data table with loaded data.</returns>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var groupPermissionLocations = new GroupPermissionLocationCollection();

            SetLoadParameters(descriptor, groupPermissionLocations);

            var wereObjectsFound = groupPermissionLocations.Load();
            descriptor.RowCount = wereObjectsFound ? groupPermissionLocations.RowCount : 0;
            // Here PageNumber is written back, unlike Load, so the descriptor reflects the page
            // loaded into the table.
            descriptor.PageNumber = groupPermissionLocations.PageNumber;

            // The table is built from the storage collection, so its columns are the database
            // ones, not the service object's. It is null when nothing is found.
            return wereObjectsFound ? groupPermissionLocations.ConvertToDataTable() : null;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Adds objects of SlGroupPermissionLocation to a data base calss of type GroupPermissionLocationCollection.
        /// </summary>
        /// <param name="collection">An instance of database class.</param>
        /// <param name="items">List of objects of service class.</param>
        /// <param name="clear">Controls if list is to be cleared prior to adding new items.</param>
        internal static void AddItems(GroupPermissionLocationCollection collection, IEnumerable<SlGroupPermissionLocation> items, bool clear)
        {
            // The replacement instance is local only. When collection is null, the added items are
            // not visible to the caller.
            if (collection == null) collection = new GroupPermissionLocationCollection();

            // Without clear, the new items are appended after the existing ones, with no duplicate
            // check.
            if (clear) collection.Clear();

            // items is not null-checked, so a null sequence throws here.
            foreach (var i in items)
            {
                collection.Add(i);
            }
        }

        /// <summary>
        /// Sets collection load parameters.
        /// </summary>
        /// <param name="descriptor">Collection loading parameters.</param>
        /// <param name="groupPermissionLocations">GroupPermissionLocationList of database collection.</param>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, GroupPermissionLocationCollection groupPermissionLocations)
        {
            groupPermissionLocations.OrderBy = descriptor.OrderBy;
            groupPermissionLocations.OrderDirection = descriptor.OrderDirection;
            groupPermissionLocations.PageNumber = descriptor.PageNumber;
            groupPermissionLocations.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Fill a list of SlGroupPermissionLocation object with data.
        /// </summary>
        /// <param name="groupPermissionLocations">List of loaded data.</param>
        /// <returns>A list of SlGroupPermissionLocation objects filled with data.</returns>
        internal static IEnumerable<SlGroupPermissionLocation> FillList(GroupPermissionLocationCollection groupPermissionLocations)
        {
            var sLGroupPermissionLocations = new List<SlGroupPermissionLocation>();

            // There is no null guard here, unlike the mileage version. Callers pass only
            // collections that loaded successfully.
            foreach (var groupPermissionLocation in groupPermissionLocations)
            {
                // This relies on a conversion from the loaded item to SlGroupPermissionLocation.
                // Database order is preserved.
                sLGroupPermissionLocations.Add(groupPermissionLocation);
            }

            return sLGroupPermissionLocations;
        }

        #endregion

        /// <summary>
        /// Specifies filter option to use when loading items from database.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// The database collection maps each value to its own query. ByGroupPermission and
            /// ByGroup each expect their own arguments.
            /// </summary>
            All,
            ByGroupPermission,
            ByGroup,
        }
    }
}
