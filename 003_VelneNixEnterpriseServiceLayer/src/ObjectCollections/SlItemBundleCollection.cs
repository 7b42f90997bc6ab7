/*
 * Serves item bundle lists to callers over ItemBundleCollection, and also copies bundles back into
 * such a collection. The load, page and table methods each build a new collection and apply the
 * descriptor's sort and paging through SetLoadParameters. They then query and store RowCount, plus
 * PageNumber for page moves and tables, back in the descriptor, returning null when the query
 * fails. FillList converts loaded ItemBundle rows to SlItemBundle, while AddItemBundles goes the
 * other way, casting SlItemBundle items into ItemBundle entries.
 */
using VelneNix.Enterprise.BusinessLayer;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlItemBundleCollection
    {
        #region Columns Instances
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_NAME = "name";
        public const string ORDER_BY_IS_ACTIVE = "isActive";
        #endregion

        public static IEnumerable<SlItemBundle> Load(SlObjectCollectionDescriptor descriptor)
        {
            var items = new ItemBundleCollection();
            SetLoadParameters(descriptor, items);

            var loaded = items.Load();
            // RowCount falls to 0 when loading fails, so the descriptor reflects only this
            // request.
            descriptor.RowCount = loaded ? items.RowCount : 0;

            if (loaded)
            {
                return FillList(items);
            }

            // Null marks a failed load; a successful one returns a list even when it holds no
            // rows.
            return null;
        }

        public static IEnumerable<SlItemBundle> Load(SlObjectCollectionDescriptor descriptor, SlItemBundleCollection.Filter filter, params object[] args)
        {
            // The filter is passed through EnumMap.ByName before the constructor receives it,
            // rather than through a plain enum cast.
            var items = new ItemBundleCollection(EnumMap.ByName<ItemBundleCollection.Filter>(filter), args);
            SetLoadParameters(descriptor, items);

            var loaded = items.Load();
            descriptor.RowCount = loaded ? items.RowCount : 0;

            if (loaded)
            {
                return FillList(items);
            }

            return null;
        }

        public static IEnumerable<SlItemBundle> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var items = new ItemBundleCollection();
            // The page to move from comes only from the descriptor, so parameters must be set
            // before NextPage.
            SetLoadParameters(descriptor, items);

            bool retorno = items.NextPage(true);

            descriptor.RowCount = retorno ? items.RowCount : 0;
            // Storing the reached page lets the caller's next page request continue from here.
            descriptor.PageNumber = items.PageNumber;

            if (retorno)
            {
                return FillList(items);
            }

            return null;
        }

        public static IEnumerable<SlItemBundle> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var items = new ItemBundleCollection();
            SetLoadParameters(descriptor, items);

            bool retorno = items.PreviousPage(true);

            descriptor.RowCount = retorno ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            if (retorno)
            {
                return FillList(items);
            }

            return null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var items = new ItemBundleCollection();
            SetLoadParameters(descriptor, items);

            bool retorno = items.Load();

            descriptor.RowCount = retorno ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            if (retorno)
            {
                // Returns rows as a DataTable directly, bypassing the SlItemBundle conversion in
                // FillList.
                return items.ConvertToDataTable();
            }

            return null;
        }

        #region Private / Internal Methods
        /// <summary>
        /// With clear set, existing entries are removed first; otherwise new bundles are appended
        /// after them in the order given, with no duplicate check. A null itemBundles makes the
        /// foreach throw NullReferenceException, and a null collection is replaced by an instance
        /// local to this method.
        /// </summary>
        internal static void AddItemBundles(ItemBundleCollection itemBundleCollection, IEnumerable<SlItemBundle> itemBundles, bool clear)
        {
            if (itemBundleCollection == null)
            {
                itemBundleCollection = new ItemBundleCollection();
            }

            if (clear)
            {
                itemBundleCollection.Clear();
            }

            foreach (var item in itemBundles)
            {
                itemBundleCollection.Add((ItemBundle)item);
            }
        }
        #endregion

        #region Private \ Internal Methods
        /// <summary>
        /// Copies sort key, direction, page number and page size into the collection before each
        /// query.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ItemBundleCollection itemBundles)
        {
            itemBundles.OrderBy = descriptor.OrderBy;
            itemBundles.OrderDirection = descriptor.OrderDirection;
            itemBundles.PageNumber = descriptor.PageNumber;
            itemBundles.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Casts every loaded ItemBundle to SlItemBundle into a new list, in enumeration order.
        /// </summary>
        internal static IEnumerable<SlItemBundle> FillList(ItemBundleCollection itemBundles)
        {
            var retorno = new List<SlItemBundle>();

            foreach (var item in itemBundles)
            {
                retorno.Add((SlItemBundle)item);
            }

            return retorno;
        }
        #endregion

        #region Inner Classes
        public enum Filter
        {
            /// <summary>
            ///     Specifies that the filter must return all Item Bundle.
            /// </summary>
            All,

            /// <summary>
            ///     Specifies that the filter must return all valid Item Bundle.
            /// </summary>
            AllValid,

            /// <summary>
            ///     Specifies that the filter must return all valid Item Bundle by search parameters
            /// </summary>
            AllValidBySearchParameters,

            /// <summary>
            ///     Specifies that the filter must return all Item Bundle by user created
            /// </summary>
            ByUserCreated,

            /// <summary>
            ///     Specifies that the filter must return all Item Bundle by search parameters
            /// </summary>
            BySearchParameters,

            /// <summary>
            /// These last two members have no summary; by position they are values 5 and 6.
            /// </summary>
            ByIdCollection,

            ForPermissions
        }
        #endregion
    }
}
