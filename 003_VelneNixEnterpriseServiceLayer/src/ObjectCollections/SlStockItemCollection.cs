/*
 * Adapts the business-layer StockItemCollection into SlStockItem results for the service layer.
 * Each public loader builds a fresh StockItemCollection, copies ordering and paging from the
 * descriptor through SetLoadParameters, runs one load or page step, and writes RowCount back to
 * the descriptor. The paging and table loaders also write back PageNumber, so the caller keeps its
 * paging state in the descriptor between calls. When a load fails, RowCount becomes 0 and null is
 * returned, not an empty list. FillList turns business objects into SlStockItem values by casting
 * each one, and AddItems adds service objects into a business collection.
 */
#region Using Directives

using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;

#endregion

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlStockItemCollection
    {
        /// <summary>
        /// Load casts these values straight to StockItemCollection.Filter, which matches on the
        /// underlying number and not on the name. Adding or reordering members here therefore
        /// changes which business filter gets applied.
        /// </summary>
        public enum Filter
        {
            All,
            ByItem,
            ByStock,
            ByMyStockSearchParameters,
            ByUserStockSearchParameters,
            ByDepartmentStockSearchParameters,
            ByStockNotificationsSearchParameters,
            ByLocationStockSearchParameters
        }
        #region Public Constants

        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_SUPPLIERITEM = "supplieritemid";
        public const string ORDER_BY_ITEMNAME = "itemname";
        public const string ORDER_BY_ITEMCODE = "itemcode";
        public const string ORDER_BY_LOCATION = "location";
        public const string ORDER_BY_USER = "user";
        public const string ORDER_BY_ACTUALQTY = "actualqty";
        public const string ORDER_BY_REQUESTEDBYQTY = "requestedbyqty";
        public const string ORDER_BY_REQUESTEDFROMQTY = "requestedfromqty";
        public const string ORDER_BY_MINQTY = "minqty";
        public const string ORDER_BY_MAXQTY = "maxqty";
        public const string ORDER_BY_STOCK = "stockid";
        /// <summary>
        /// This has the same value as ORDER_BY_ITEM_ACCOUNT_NAME, so both constants request the
        /// same ordering.
        /// </summary>
        public const string ORDER_BY_ITEM_ACCOUNT = "ItemAccountName";
        public const string ORDER_BY_DEPARTMENT_NAME = "DepartmentName";
        /// <summary>
        /// This differs from ORDER_BY_LOCATION only in letter case.
        /// </summary>
        public const string ORDER_BY_LOCATION_NAME = "Location";
        public const string ORDER_BY_ITEM_NAME = "ItemName";
        public const string ORDER_BY_IDENTIFIER = "Identifier";
        public const string ORDER_BY_USER_NAME = "UserName";
        public const string ORDER_BY_ITEM_MAKE = "ItemMake";
        public const string ORDER_BY_ITEM_ACCOUNT_NAME = "ItemAccountName";
        public const string ORDER_BY_MINIMUM_QUANTITY = "MinQty";
        public const string ORDER_BY_MAXIMUM_QUANTITY = "MaxQty";
        public const string ORDER_BY_POINTOFREORDER_QUANTITY = "PointOfReorderQty";

        #endregion

        #region Public Static Methods

        public static IEnumerable<SlStockItem> Load(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockItemCollection();
            SetLoadParameters(descriptor, collection);

            var success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;
            return success ? FillList(collection) : null;
        }

        /// <summary>
        /// The args go to the business collection unchanged, and the chosen filter decides how many
        /// are expected and what they mean.
        /// </summary>
        public static IEnumerable<SlStockItem> Load(SlObjectCollectionDescriptor descriptor, Filter filter,
            params object[] args)
        {
            var collection = new StockItemCollection((StockItemCollection.Filter)filter, args);
            SetLoadParameters(descriptor, collection);

            var success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;
            return success ? FillList(collection) : null;
        }

        public static IEnumerable<SlStockItem> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockItemCollection();
            SetLoadParameters(descriptor, collection);

            // PageNumber is read back after this step, because paging moves it inside the
            // collection. The caller must pass the same descriptor into the next NextPage or
            // PreviousPage call to continue from the new page.
            var success = collection.NextPage(true);
            descriptor.RowCount = success ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;
            return success ? FillList(collection) : null;
        }

        public static IEnumerable<SlStockItem> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockItemCollection();
            SetLoadParameters(descriptor, collection);

            var success = collection.PreviousPage(true);
            descriptor.RowCount = success ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;
            return success ? FillList(collection) : null;
        }

        /// <summary>
        /// This runs the same load as the unfiltered Load but returns the business collection's
        /// DataTable conversion instead of SlStockItem objects.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            var collection = new StockItemCollection();
            SetLoadParameters(descriptor, collection);

            var success = collection.Load();
            descriptor.RowCount = success ? collection.RowCount : 0;
            descriptor.PageNumber = collection.PageNumber;
            return success ? collection.ConvertToDataTable() : null;
        }

        /// <summary>
        /// When clear is true, existing entries are removed before the new ones go in. When it is
        /// false, the items are appended after whatever the collection already holds.
        /// </summary>
        public static void AddItems(StockItemCollection itemsCollection, IEnumerable<SlStockItem> items, bool clear)
        {
            //Create a new collection of StockItemCollection
            if(itemsCollection is null) itemsCollection = new StockItemCollection();

            //Clear the StockItemCollection
            if(clear) itemsCollection.Clear();

            //Add each item to the StockItemCollection
            foreach(var slStockItem in items) itemsCollection.Add(slStockItem);
        }

        /// <summary>
        /// Each stock item is cast in enumeration order, so the list keeps the collection's
        /// ordering. An empty collection gives an empty list, not null.
        /// </summary>
        public static IEnumerable<SlStockItem> FillList(StockItemCollection collection)
        {
            var stockItems = new List<SlStockItem>();
            foreach(VelneNix.Enterprise.BusinessLayer.Objects.StockItem stockItem in collection)
            {
                var slStockItem = (SlStockItem)stockItem;
                stockItems.Add(slStockItem);
            }

            return stockItems;
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// This has to run before Load, NextPage or PreviousPage, because those calls use the
        /// ordering and page settings copied here.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, StockItemCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }

        #endregion
    }
}
