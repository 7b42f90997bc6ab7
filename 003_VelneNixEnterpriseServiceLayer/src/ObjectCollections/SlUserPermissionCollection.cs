using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using VelneNix.Enterprise.BusinessLayer;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// Static service-layer wrapper over the business-layer user permission collection: each call
    /// builds a fresh collection, copies the descriptor's sort and paging settings onto it, loads,
    /// and writes results back into the descriptor.
    /// </summary>
    public static class SlUserPermissionCollection
    {
        #region Public Members

        /// <summary>
        /// Sort key passed through the descriptor's OrderBy; it is the only ordering constant this
        /// class exposes.
        /// </summary>
        public const String ORDER_BY_ID = "id";

        #endregion

        #region Public Enums

        /// <summary>
        /// The numeric values are passed straight to the business-layer collection constructor, so
        /// keep them in step with what that collection expects.
        /// </summary>
        public enum Filter
        {
            All = 0,
            ByUser = 1
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Loads one page using the descriptor's paging; RowCount is set to 0 and null is returned
        /// when the load fails, so callers must test for null rather than an empty list. PageNumber
        /// is left as the caller set it.
        /// </summary>
        public static IEnumerable<SlUserPermission> Load(SlObjectCollectionDescriptor descriptor)
        {
            // Create Object Collection
            UserPermissionCollection userPermissions = new UserPermissionCollection();

            // Setup load parameters
            SetLoadParameters(descriptor, userPermissions);

            // Load user permissions
            Boolean loaded = userPermissions.Load();

            // Set descriptor row count
            descriptor.RowCount = ((loaded == true) ? userPermissions.RowCount : 0);

            // Return result
            if (loaded) return FillList(userPermissions);

            // Default
            return null;
        }

        /// <summary>
        /// Same as the unfiltered Load, but the filter and its arguments go to the collection
        /// constructor; args must match what the chosen filter needs, e.g. ByUser with a user key.
        /// PageNumber is not written back here either.
        /// </summary>
        public static IEnumerable<SlUserPermission> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params Object[] args)
        {
            // Create Object Collection
            UserPermissionCollection userPermissions = new UserPermissionCollection((UserPermissionCollection.Filter)filter, args);

            // Setup load parameters
            SetLoadParameters(descriptor, userPermissions);

            // Load user permissions
            Boolean loaded = userPermissions.Load();

            // Set descriptor row count
            descriptor.RowCount = ((loaded == true) ? userPermissions.RowCount : 0);

            // Return result
            if (loaded) return FillList(userPermissions);

            // Default
            return null;
        }

        /// <summary>
        /// Asks the collection to move one page forward from the descriptor's PageNumber, then
        /// copies the resulting page number back, even on failure, so the descriptor tracks
        /// wherever the collection ended up.
        /// </summary>
        public static IEnumerable<SlUserPermission> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            // Create Object Collection
            UserPermissionCollection userPermissions = new UserPermissionCollection();

            // Setup load parameters
            SetLoadParameters(descriptor, userPermissions);

            // Load user permissions
            Boolean loaded = userPermissions.NextPage(true);

            // Set descriptor row count
            descriptor.RowCount = ((loaded == true) ? userPermissions.RowCount : 0);

            // Set descriptor page number
            descriptor.PageNumber = userPermissions.PageNumber;

            // Return result
            if (loaded) return FillList(userPermissions);

            // Default
            return null;
        }

        /// <summary>
        /// Mirror of NextPage going backwards; the page number is again copied back whether or not
        /// the load succeeded.
        /// </summary>
        public static IEnumerable<SlUserPermission> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            // Create Object Collection
            UserPermissionCollection userPermissions = new UserPermissionCollection();

            // Setup load parameters
            SetLoadParameters(descriptor, userPermissions);

            // Load user permissions
            Boolean loaded = userPermissions.PreviousPage(true);

            // Set descriptor row count
            descriptor.RowCount = ((loaded == true) ? userPermissions.RowCount : 0);

            // Set descriptor page number
            descriptor.PageNumber = userPermissions.PageNumber;

            // Return result
            if (loaded) return FillList(userPermissions);

            // Default
            return null;
        }

        /// <summary>
        /// Loads like the unfiltered Load but returns a data table instead of service objects, and
        /// unlike Load it also writes the page number back. Returns null when the load fails.
        /// </summary>
        public static System.Data.DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            // Create Object Collection
            UserPermissionCollection userPermissions = new UserPermissionCollection();

            // Setup load parameters
            SetLoadParameters(descriptor, userPermissions);

            // Load user permissions
            Boolean loaded = userPermissions.Load();

            // Set descriptor row count
            descriptor.RowCount = ((loaded == true) ? userPermissions.RowCount : 0);

            // Set descriptor page number
            descriptor.PageNumber = userPermissions.PageNumber;

            // Return result
            if (loaded) return userPermissions.ConvertToDataTable();

            // Default
            return null;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Because itemCollection is passed by value, a null argument is replaced only locally and
        /// the new items never reach the caller. With clear set, existing items are dropped before
        /// adding; a null items sequence throws when enumerated.
        /// </summary>
        internal static void AddItems(UserPermissionCollection itemCollection, IEnumerable<SlUserPermission> items, Boolean clear)
        {
            // Validate item collection
            if (itemCollection == null)
                itemCollection = new UserPermissionCollection();

            // Clear user permission collection
            if (clear == true)
                itemCollection.Clear();

            // Append or add user permissions
            foreach (SlUserPermission item in items)
                itemCollection.Add(item);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Copies sort and paging settings from the descriptor; every public method calls this
        /// before loading so the request honours the caller's page size and order.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, UserPermissionCollection userPermissions)
        {
            // Setup userPermission collection parameters
            userPermissions.OrderBy = descriptor.OrderBy;
            // OrderBy should be one of the ORDER_BY constants above.
            userPermissions.OrderDirection = descriptor.OrderDirection;
            userPermissions.PageNumber = descriptor.PageNumber;
            userPermissions.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Each business-layer item is added directly as a service object, relying on a conversion
        /// between the two types; the returned list is a new copy.
        /// </summary>
        internal static IEnumerable<SlUserPermission> FillList(UserPermissionCollection userPermissions)
        {
            // Create list collection
            List<SlUserPermission> slUserPermissions = new List<SlUserPermission>();

            // Fill list
            foreach (UserPermission iterator in userPermissions)
                slUserPermissions.Add(iterator);
            // Return collection
            return slUserPermissions;
        }

        #endregion
    }
}
