#region

using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;

#endregion

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    /// <summary>
    /// Static wrapper over ShUserGroupCollection, following the same pattern as the purchase
    /// collections. On failure every method returns null and RowCount is set to 0.
    /// </summary>
    public static class SlUserGroupCollection
    {
        #region Enumerators

        public enum Filter
        {
            All,
            ByGroup,
            ByUser
        }

        #endregion

        /// <summary>
        /// Loads all user-group memberships with the caller's sort and paging settings.
        /// </summary>
        public static IEnumerable<SlUserGroup> Load(SlObjectCollectionDescriptor descriptor)
        {
            ShUserGroupCollection slCollection = new ShUserGroupCollection();

            SetLoadParameters(descriptor, slCollection);

            bool success = slCollection.Load();

            descriptor.RowCount = success ? slCollection.RowCount : 0;

            return success ? FillList(slCollection) : null;
        }

        /// <summary>
        /// Filter ByGroup or ByUser takes its key through args, which are interpreted by
        /// ShUserGroupCollection.
        /// </summary>
        public static IEnumerable<SlUserGroup> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            ShUserGroupCollection collection = new ShUserGroupCollection((ShUserGroupCollection.Filter)filter, args);

            SetLoadParameters(descriptor, collection);

            bool success = collection.Load();

            descriptor.RowCount = success ? collection.RowCount : 0;

            return success ? FillList(collection) : null;
        }

        /// <summary>
        /// PageNumber is written back whether or not the move succeeds.
        /// </summary>
        public static IEnumerable<SlUserGroup> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            ShUserGroupCollection collection = new ShUserGroupCollection();

            SetLoadParameters(descriptor, collection);

            bool success = collection.NextPage();

            descriptor.RowCount = success ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;

            return success ? FillList(collection) : null;
        }

        public static IEnumerable<SlUserGroup> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            ShUserGroupCollection collection = new ShUserGroupCollection();

            SetLoadParameters(descriptor, collection);

            bool success = collection.PreviousPage();

            descriptor.RowCount = success ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;

            return success ? FillList(collection) : null;
        }

        /// <summary>
        /// Unlike Load, this also copies PageNumber back to the descriptor.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            ShUserGroupCollection collection = new ShUserGroupCollection();

            SetLoadParameters(descriptor, collection);

            bool success = collection.Load();

            descriptor.RowCount = success ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;

            return success ? collection.ConvertToDataTable() : null;
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ShUserGroupCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// A null collection is not handled here. Each UserGroup must be assignable or convertible
        /// to SlUserGroup.
        /// </summary>
        internal static IEnumerable<SlUserGroup> FillList(ShUserGroupCollection collection) 
        {
            List<SlUserGroup> list = new List<SlUserGroup>();

            foreach(Enterprise.BusinessLayer.Objects.UserGroup o in collection) list.Add(o);

            return list;
        }
    }
}
