/*
 * Serves item account lists to callers on top of ItemAccountCollection. Every public method
 * creates a new collection, seeds it with the descriptor's sort and paging values through
 * SetLoadParameters, and runs Load, NextPage or PreviousPage. It then reports the outcome back
 * through the descriptor's RowCount, and for page moves and tables also its PageNumber. Results
 * come back as SlItemAccount lists built by FillList or as a DataTable, with null on any failed
 * load.
 */
using VelneNix.Enterprise.BusinessLayer;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;

using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlItemAccountCollection
    {
        #region Columns Instances
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_NAME = "name";
        public const string ORDER_BY_PARENTNAME = "ParentItemAccountName";
        public const string ORDER_BY_IS_ACTIVE = "isActive";
        /// <summary>
        /// Sorts by two keys in turn, LevelOrderPath first and Name to break ties.
        /// </summary>
        public const string ORDER_BY_LEVEL_ORDER_PATH = "LevelOrderPath, Name";
        #endregion

        #region Public Static Methods
        public static IEnumerable<SlItemAccount> Load(SlObjectCollectionDescriptor descriptor)
        {
            var currencies = new ItemAccountCollection();

            SetLoadParameters(descriptor, currencies);

            bool loaded = currencies.Load();

            // A failed load leaves RowCount at 0 rather than a stale count; Load does not touch
            // PageNumber.
            descriptor.RowCount = loaded ? currencies.RowCount : 0;

            // Only a successful load gives a list, possibly empty, so callers must handle null
            // separately from no rows.
            if (loaded)
                return FillList(currencies);
            else
                return null;
        }

        public static IEnumerable<SlItemAccount> Load(SlObjectCollectionDescriptor descriptor, SlItemAccountCollection.Filter filter, params object[] args)
        {
            // The cast maps by number, so ByParent (3) arrives as value 3 of
            // ItemAccountCollection.Filter, and args are passed through untouched for that filter
            // to use.
            var collection = new ItemAccountCollection((ItemAccountCollection.Filter)filter, args);

            SetLoadParameters(descriptor, collection);

            bool loaded = collection.Load();

            descriptor.RowCount = loaded ? collection.RowCount : 0;

            if (loaded)
                return FillList(collection);
            else
                return null;
        }

        public static IEnumerable<SlItemAccount> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var currencies = new ItemAccountCollection();

            SetLoadParameters(descriptor, currencies);

            // The collection starts from the descriptor's page, because SetLoadParameters ran
            // first; skipping it would page from the collection's defaults.
            bool loaded = currencies.NextPage(true);

            descriptor.RowCount = loaded ? currencies.RowCount : 0;
            // The descriptor keeps the page reached here so a following page call continues from
            // it.
            descriptor.PageNumber = currencies.PageNumber;

            if (loaded)
                return FillList(currencies);
            else
                return null;
        }

        public static IEnumerable<SlItemAccount> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var currencies = new ItemAccountCollection();

            SetLoadParameters(descriptor, currencies);

            bool loaded = currencies.PreviousPage(true);

            descriptor.RowCount = loaded ? currencies.RowCount : 0;
            descriptor.PageNumber = currencies.PageNumber;

            if (loaded)
                return FillList(currencies);
            else
                return null;
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new ItemAccountCollection();

            SetLoadParameters(descriptor, collection);

            bool loaded = collection.Load();

            descriptor.RowCount = loaded ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;

            // Goes straight from the collection to ConvertToDataTable without building
            // SlItemAccount objects.
            return loaded ? collection.ConvertToDataTable() : null;
        }
        #endregion

        #region Private \ Internal Methods
        /// <summary>
        /// Copies OrderBy, OrderDirection, PageNumber and RowsPerPage one to one; nothing is
        /// checked or defaulted here.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, ItemAccountCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Casts each element to SlItemAccount into a new list, keeping the collection's order.
        /// </summary>
        internal static IEnumerable<SlItemAccount> FillList(ItemAccountCollection collection)
        {
            var retorno = new List<SlItemAccount>();

            foreach (var itemAccount in collection)
                retorno.Add((SlItemAccount)itemAccount);

            return retorno;
        }
        #endregion

        #region Inner Classes
        public enum Filter
        {
            /// <summary>
            ///     Specifies that the filter must return all item accounts.
            /// </summary>
            All,

            /// <summary>
            ///     Specifies that the filter must return all valid item accounts.
            /// </summary>
            AllValid,

            /// <summary>
            ///     Specifies that the filter must return all valid item accounts by search parameter
            /// </summary>
            AllValidBySearchParameters,

            /// <summary>
            ///     Specifies that the filter must return all item accounts by parent id
            /// </summary>
            ByParent,

            /// <summary>
            ///     Specifies that the filter must return all valid item accounts for permissions.
            /// </summary>
            ForPermissions,

            /// <summary>
            ///     Specifies that the filter must return all valid others item accounts by search parameters
            /// </summary>
            BySearchParameters,

            /// <summary>
            /// From here the members carry no summary; by position they are values 6 to 11, which
            /// the cast in Load passes on as the same numbers.
            /// </summary>
            AllowedParentItemAccounts,

            ByIdCollection,

            AllValidByUserPermission,

            BySearchString,

            ByDefault,

            ByOrderItemSearchString
        }
        #endregion
    }
}
