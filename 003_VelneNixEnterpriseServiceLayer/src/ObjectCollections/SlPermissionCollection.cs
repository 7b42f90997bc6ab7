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
    /// Static service-layer wrapper over the business-layer permission collection, following the
    /// same load-then-update-descriptor pattern as the group and user permission wrappers.
    /// </summary>
    public static class SlPermissionCollection
    {
        #region Public Members

        /// <summary>
        /// Only sort key exposed; descriptor OrderBy is passed through as given.
        /// </summary>
        public const String ORDER_BY_ID = "id";

        #endregion

        #region Public Enums

        /// <summary>
        /// Only All is defined, so the filtered Load currently behaves the same as the unfiltered
        /// one apart from the args passed along.
        /// </summary>
        public enum Filter
        {
            All = 0
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Loads one page of permissions; failure gives RowCount 0 and a null result. PageNumber is
        /// not written back.
        /// </summary>
        public static IEnumerable<SlPermission> Load(SlObjectCollectionDescriptor descriptor)
        {
            // Create Object Collection
            PermissionCollection permissions = new PermissionCollection();
            
            // Setup load parameters
            SetLoadParameters(descriptor, permissions);

            // Load permissions
            Boolean loaded = permissions.Load();

            // Set descriptor row count
            descriptor.RowCount = ((loaded == true) ? permissions.RowCount : 0);

            // Return result
            if (loaded) return FillList(permissions);

            // Default
            return null;
        }

        /// <summary>
        /// Filter and args reach the permission collection constructor; the descriptor still
        /// controls paging and sorting.
        /// </summary>
        public static IEnumerable<SlPermission> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params Object[] args)
        {
            // Create Object Collection
            PermissionCollection permissions = new PermissionCollection((PermissionCollection.Filter)filter, args);

            // Setup load parameters
            SetLoadParameters(descriptor, permissions);

            // Load permissions
            Boolean loaded = permissions.Load();

            // Set descriptor row count
            descriptor.RowCount = ((loaded == true) ? permissions.RowCount : 0);

            // Return result
            if (loaded) return FillList(permissions);

            // Default
            return null;
        }

        /// <summary>
        /// Forward paging; the collection's page number is copied to the descriptor whether or not
        /// the load succeeded.
        /// </summary>
        public static IEnumerable<SlPermission> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            // Create Object Collection
            PermissionCollection permissions = new PermissionCollection();

            // Setup load parameters
            SetLoadParameters(descriptor, permissions);

            // Load permissions
            Boolean loaded = permissions.NextPage(true);

            // Set descriptor row count
            descriptor.RowCount = ((loaded == true) ? permissions.RowCount : 0);

            // Set descriptor page number
            descriptor.PageNumber = permissions.PageNumber;

            // Return result
            if (loaded) return FillList(permissions);

            // Default
            return null;
        }

        /// <summary>
        /// Backward paging with the same unconditional page number write-back.
        /// </summary>
        public static IEnumerable<SlPermission> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            // Create Object Collection
            PermissionCollection permissions = new PermissionCollection();

            // Setup load parameters
            SetLoadParameters(descriptor, permissions);

            // Load permissions
            Boolean loaded = permissions.PreviousPage(true);

            // Set descriptor row count
            descriptor.RowCount = ((loaded == true) ? permissions.RowCount : 0);

            // Set descriptor page number
            descriptor.PageNumber = permissions.PageNumber;

            // Return result
            if (loaded) return FillList(permissions);

            // Default
            return null;
        }

        /// <summary>
        /// Returns the loaded page as a data table, or null on failure, and updates both row count
        /// and page number.
        /// </summary>
        public static System.Data.DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            // Create Object Collection
            PermissionCollection permissions = new PermissionCollection();

            // Setup load parameters
            SetLoadParameters(descriptor, permissions);

            // Load permissions
            Boolean loaded = permissions.Load();

            // Set descriptor row count
            descriptor.RowCount = ((loaded == true) ? permissions.RowCount : 0);

            // Set descriptor page number
            descriptor.PageNumber = permissions.PageNumber;

            // Return result
            if (loaded) return permissions.ConvertToDataTable();

            // Default
            return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Applies sort and paging from the descriptor before each load.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, PermissionCollection permissions)
        {
            // Setup permission collection parameters
            permissions.OrderBy = descriptor.OrderBy;
            permissions.OrderDirection = descriptor.OrderDirection;
            permissions.PageNumber = descriptor.PageNumber;
            permissions.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Returns a new list built by converting each business permission to a service permission.
        /// </summary>
        internal static IEnumerable<SlPermission> FillList(PermissionCollection permissions)
        {
            // Create list collection
            List<SlPermission> slPermissions = new List<SlPermission>();

            // Fill list
            foreach (Permission iterator in permissions)
                slPermissions.Add(iterator);
            // Return collection
            return slPermissions;
        }

        #endregion
    }
}
