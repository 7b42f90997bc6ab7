/*
 * Fetches user permission location records page by page via the business-layer collection and
 * returns them as service-layer objects or a DataTable. Each public loader starts with a new
 * business collection, applies the descriptor's ordering and paging through SetLoadParameters,
 * performs a single fetch, and stores the row count back on the descriptor. Paging and table calls
 * also store the page number. Null marks failure. AddItems pushes service objects into a business
 * collection.
 */
using System.Collections.Generic;
using System.Data;

using BlCollection = VelneNix.Enterprise.BusinessLayer.ObjectCollections.UserPermissionLocationCollection;
using BlObject = VelneNix.Enterprise.BusinessLayer.Objects.UserPermissionLocation;

using VelneNix.Shared.ServiceLayer.Descriptors;

using SlObject = VelneNix.Enterprise.ServiceLayer.Objects.SlUserPermissionLocation;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlUserPermissionLocationCollection
    {
        #region Public Constants

        /// <summary>
        /// Offered as an ordering key. Nothing in this class uses it; the descriptor's OrderBy is
        /// what gets forwarded.
        /// </summary>
        public const string ORDER_BY_ID = "id";

        #endregion

        #region Public Methods

        /// <summary>
        /// Success sets descriptor.RowCount from the business collection and returns converted
        /// records. Failure sets it to 0 and returns null rather than an empty list. PageNumber is
        /// not copied back here.
        /// </summary>
        public static IEnumerable<SlObject> Load(SlObjectCollectionDescriptor descriptor)
        {
            var posiitons = new BlCollection();
            SetLoadParameters(descriptor, posiitons);

            var success = posiitons.Load();

            descriptor.RowCount = success ? posiitons.RowCount : 0;

            if (success)
            {
                return FillList(posiitons);
            }
            else
                return null;
        }

        public static IEnumerable<SlObject> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The cast converts by underlying integer value, so the order of members in Filter
            // must match BlCollection.Filter. Args are passed on as given.
            var posiitons = new BlCollection((BlCollection.Filter)filter, args);
            SetLoadParameters(descriptor, posiitons);

            var success = posiitons.Load();

            descriptor.RowCount = success ? posiitons.RowCount : 0;

            if (success)
            {
                return FillList(posiitons);
            }
            else
                return null;
        }

        public static IEnumerable<SlObject> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var posiitons = new BlCollection();
            SetLoadParameters(descriptor, posiitons);

            // Whatever page the business collection reports afterwards becomes the descriptor's
            // PageNumber, including when the call returns false.
            var success = posiitons.NextPage(true);

            descriptor.RowCount = success ? posiitons.RowCount : 0;
            descriptor.PageNumber = posiitons.PageNumber;

            if (success)
            {
                return FillList(posiitons);
            }
            else
                return null;
        }

        public static IEnumerable<SlObject> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var posiitons = new BlCollection();
            SetLoadParameters(descriptor, posiitons);

            // Backward counterpart of NextPage, with identical write-back of RowCount and
            // PageNumber.
            var success = posiitons.PreviousPage(true);

            descriptor.RowCount = success ? posiitons.RowCount : 0;
            descriptor.PageNumber = posiitons.PageNumber;

            if (success)
            {
                return FillList(posiitons);
            }
            else
                return null;
        }

        /// <summary>
        /// Uses the unfiltered fetch from Load but returns the business collection's DataTable, and
        /// also copies PageNumber to the descriptor.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var items = new BlCollection();
            SetLoadParameters(descriptor, items);

            var success = items.Load();

            descriptor.RowCount = success ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            if (success)
            {
                return items.ConvertToDataTable();
            }
            else
                return null;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// When clear is true the collection is emptied first; otherwise items are appended to what
        /// it holds. Items must be non-null for the foreach, and each service object must convert
        /// to the business type for Add.
        /// </summary>
        internal static void AddItems(BlCollection collection, IEnumerable<SlObject> items, bool clear)
        {
            if (collection == null)
            {
                collection = new BlCollection();
            }

            if (clear)
            {
                collection.Clear();
            }

            foreach (var pr in items)
            {
                collection.Add(pr);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called by every loader before fetching, so the business collection uses the caller's
        /// order, direction, page and page size exactly as given.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, BlCollection userPermissionLocations)
        {
            userPermissionLocations.OrderBy = descriptor.OrderBy;
            userPermissionLocations.OrderDirection = descriptor.OrderDirection;
            userPermissionLocations.PageNumber = descriptor.PageNumber;
            userPermissionLocations.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Converts by adding business objects to a List of service objects, which needs BlObject
        /// to convert to SlObject. No rows yields an empty list.
        /// </summary>
        internal static IEnumerable<SlObject> FillList(BlCollection userPermissionLocations)
        {
            List<SlObject> list = new List<SlObject>();
            foreach (BlObject permissionLocation in userPermissionLocations)
            {
                list.Add(permissionLocation);
            }

            return list;
        }

        #endregion

        #region Public Enums

        /// <summary>
        /// Cast to the business filter by position in the filtered Load, so its member order must
        /// be kept in step.
        /// </summary>
        public enum Filter
        {
            All,
            ByUserPermission,
            ByUser,
        }

        #endregion
    }
}
