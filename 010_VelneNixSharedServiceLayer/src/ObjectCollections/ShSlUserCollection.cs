/*
 * Provides service-layer access to users by delegating each load or page move to a new
 * business-layer user collection. The caller's descriptor feeds Utils.SetLoadParameters first, and
 * RowCount, plus PageNumber for paging and DataTable calls, flows back into it afterwards. Results
 * arrive as lists of service user objects or a DataTable. The class is static and keeps no state.
 */
namespace VelneNix.Shared.ServiceLayer.ObjectCollections
{
    using VelneNix.Shared.BusinessLayer.ObjectCollections;
    using VelneNix.Shared.ServiceLayer.Base;
    using VelneNix.Shared.ServiceLayer.Descriptors;
    using VelneNix.Shared.ServiceLayer.Objects;
    using System.Collections.Generic;
    using System.Data;

    public static class ShSlUserCollection
    {
        #region ORDER BY

        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_USERNAME = "username";
        /// <summary>
        /// Unlike the other keys, this value names two fields joined with a plus sign rather than a
        /// single field.
        /// </summary>
        public const string ORDER_BY_NAME = "firstname+lastname";
        public const string ORDER_BY_DATECREATED = "createdon";
        public const string ORDER_BY_LASTLOGINDATE = "lastlogindate";

        #endregion ORDER BY

        #region Methods

        /// <summary>
        /// Returns null, not an empty list, when the load fails, after setting RowCount to 0;
        /// PageNumber is not updated.
        /// </summary>
        public static IEnumerable<ShSlUser> Load(SlObjectCollectionDescriptor descriptor)
        {
            var users = new ShUserCollection();
            Utils.SetLoadParameters(descriptor, users);

            var result = users.Load();
            descriptor.RowCount = (result) ? users.RowCount : 0;
            if (!result)
            {
                return null;
            }

            return FillList(users);
        }

        public static IEnumerable<ShSlUser> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The cast goes by numeric value: All (0), AllActive (1) and BySearchParameters (2)
            // map to the business-layer members holding those values, and args is passed on
            // unchanged.
            var users = new ShUserCollection((ShUserCollection.Filter)filter, args);
            Utils.SetLoadParameters(descriptor, users);

            var result = users.Load();
            descriptor.RowCount = (result) ? users.RowCount : 0;
            if (!result)
            {
                return null;
            }

            return FillList(users);
        }

        public static IEnumerable<ShSlUser> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var users = new ShUserCollection();
            Utils.SetLoadParameters(descriptor, users);

            var result = users.NextPage(true);
            descriptor.RowCount = (result) ? users.RowCount : 0;
            // Updated even when NextPage fails, so RowCount 0 alongside a page number means the
            // move failed.
            descriptor.PageNumber = users.PageNumber;
            if (!result)
            {
                return null;
            }

            return FillList(users);
        }

        public static IEnumerable<ShSlUser> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var users = new ShUserCollection();
            Utils.SetLoadParameters(descriptor, users);

            var result = users.PreviousPage(true);
            descriptor.RowCount = (result) ? users.RowCount : 0;
            descriptor.PageNumber = users.PageNumber;
            if (!result)
            {
                return null;
            }

            return FillList(users);
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var users = new ShUserCollection();
            Utils.SetLoadParameters(descriptor, users);

            var result = users.Load();
            descriptor.RowCount = (result) ? users.RowCount : 0;
            descriptor.PageNumber = users.PageNumber;
            // Null on failure instead of an empty table.
            return (result) ? users.ConvertToDataTable() : null;
        }

        #endregion Methods

        #region Behavior Methods

        /// <summary>
        /// Builds a new List in enumeration order, casting each element to ShSlUser; an empty
        /// collection gives an empty list.
        /// </summary>
        internal static IEnumerable<ShSlUser> FillList(ShUserCollection users)
        {
            var list = new List<ShSlUser>();
            foreach (var user in users)
            {
                list.Add((ShSlUser)user);
            }
            return list;
        }

        #endregion Behavior Methods

        #region Nested Classes

        /// <summary>
        /// Order defines the numeric values the Load cast relies on; keep it matched with the
        /// business-layer Filter.
        /// </summary>
        public enum Filter
        {
            All,
            AllActive,
            BySearchParameters
        }

        #endregion Nested Classes
    }
}
