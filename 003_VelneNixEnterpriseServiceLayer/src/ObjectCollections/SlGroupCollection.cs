/*
 * Exposes group listings to the service layer by wrapping a business-layer GroupCollection for
 * each call. Every public method creates a fresh collection and copies ordering and paging from
 * the caller's descriptor through SetLoadParameters. It then runs one load or page move and writes
 * the results back into that same descriptor, so the descriptor carries state from one call to the
 * next. On success the groups come back as a List of SlGroup built by FillList, or as a DataTable;
 * on failure RowCount becomes 0 and null is returned.
 */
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
    public static class SlGroupCollection
    {
        #region Public Members

        /// <summary>
        /// Values meant for the descriptor's OrderBy, which SetLoadParameters hands to the
        /// collection unchanged.
        /// </summary>
        public const String ORDER_BY_ID = "id";
        public const String ORDER_BY_NAME = "name";
        public const String ORDER_BY_DESCRIPTION = "description";
        /// <summary>
        /// The status key's value is isactive, not status.
        /// </summary>
        public const String ORDER_BY_STATUS = "isactive";
        public const String ORDER_BY_CREATEDBY = "createdby";
        public const String ORDER_BY_CREATEDON = "createdon";
        public const String ORDER_BY_MODIFIEDBY = "modifiedby";
        public const String ORDER_BY_MODIFIEDON = "modifiedon";

        #endregion

        #region Public Enums

        /// <summary>
        /// The filtered Load casts these numeric values straight to GroupCollection.Filter. Each
        /// value must therefore keep matching the business-layer member with the same meaning, or a
        /// different filter is silently chosen.
        /// </summary>
        public enum Filter
        {
            All = 0,
            AllValid = 1,
            BySearchString = 2,
            BySearchParameters = 3,
            BySearchParametersExtended = 4,
            ByLicense = 5
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Loads with no filter; PageNumber is sent but not read back, unlike the paging methods.
        /// </summary>
        public static IEnumerable<SlGroup> Load(SlObjectCollectionDescriptor descriptor)
        {
            // Create Object Collection
            GroupCollection groups = new GroupCollection();

            // Setup load parameters
            SetLoadParameters(descriptor, groups);            

            // Load groups
            Boolean loaded = groups.Load();

            // Set descriptor row count
            descriptor.RowCount = ((loaded == true) ? groups.RowCount : 0);

            // Return result
            if (loaded) return FillList(groups);

            // Default
            return null;
        }

        /// <summary>
        /// args go unchanged to the GroupCollection constructor; their count and types depend on
        /// the chosen filter and are not checked here.
        /// </summary>
        public static IEnumerable<SlGroup> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params Object[] args)
        {
            // Create Object Collection
            GroupCollection groups = new GroupCollection((GroupCollection.Filter)filter, args);
            
            // Setup load parameters
            SetLoadParameters(descriptor, groups);

            // Load groups
            Boolean loaded = groups.Load();

            // Set descriptor row count
            descriptor.RowCount = ((loaded == true) ? groups.RowCount : 0);

            // Return result
            if (loaded) return FillList(groups);

            // Default
            return null;
        }

        /// <summary>
        /// Starts from the descriptor's PageNumber and lets the collection move it. The resulting
        /// page number is copied back even when loading fails, so the descriptor shows the page the
        /// collection ended on.
        /// </summary>
        public static IEnumerable<SlGroup> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            // Create Object Collection
            GroupCollection groups = new GroupCollection();

            // Setup load parameters
            SetLoadParameters(descriptor, groups);            

            // Load groups
            Boolean loaded = groups.NextPage(true);

            // Set descriptor row count
            descriptor.RowCount = ((loaded == true) ? groups.RowCount : 0);

            // Set descriptor page number
            descriptor.PageNumber = groups.PageNumber;

            // Return result
            if (loaded) return FillList(groups);

            // Default
            return null;
        }

        /// <summary>
        /// Mirror of NextPage moving backwards, with the same write-back of RowCount and
        /// PageNumber.
        /// </summary>
        public static IEnumerable<SlGroup> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            // Create Object Collection
            GroupCollection groups = new GroupCollection();

            // Setup load parameters
            SetLoadParameters(descriptor, groups);

            // Load groups
            Boolean loaded = groups.PreviousPage(true);

            // Set descriptor row count
            descriptor.RowCount = ((loaded == true) ? groups.RowCount : 0);

            // Set descriptor page number
            descriptor.PageNumber = groups.PageNumber;

            // Return result
            if (loaded) return FillList(groups);

            // Default
            return null;
        }

        /// <summary>
        /// Same query path as the unfiltered Load, but returns the collection's own DataTable
        /// conversion and also copies PageNumber back.
        /// </summary>
        public static System.Data.DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            // Create Object Collection
            GroupCollection groups = new GroupCollection();

            // Setup load parameters
            SetLoadParameters(descriptor, groups);

            // Load groups
            Boolean loaded = groups.Load();

            // Set descriptor row count
            descriptor.RowCount = ((loaded == true) ? groups.RowCount : 0);

            // Set descriptor page number
            descriptor.PageNumber = groups.PageNumber;            

            // Return result
            if (loaded) return groups.ConvertToDataTable();

            // Default
            return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Only these four settings flow from descriptor to collection; RowCount and PageNumber
        /// flow the other way afterwards. It runs before each load call so the query uses the
        /// caller's settings.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, GroupCollection groups)
        {
            // Setup group collection parameters
            groups.OrderBy = descriptor.OrderBy;
            groups.OrderDirection = descriptor.OrderDirection;
            groups.PageNumber = descriptor.PageNumber;
            groups.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds a new list on each call, one entry per group in the collection's enumeration
        /// order, relying on Group converting to SlGroup on Add. A successful load with no rows
        /// gives an empty list, not null.
        /// </summary>
        internal static IEnumerable<SlGroup> FillList(GroupCollection groups)
        {
            // Create list collection
            List<SlGroup> slGroups = new List<SlGroup>();

            // Fill list
            foreach (Group iterator in groups)
                slGroups.Add(iterator);
            // Return collection
            return slGroups;
        }

        #endregion
    }
}
