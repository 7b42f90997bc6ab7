/*
 * Gives the service layer paged, ordered access to supplier item records held by the
 * business-layer SupplierItemCollection. Each public call creates a new collection, applies the
 * descriptor's ordering and paging via SetLoadParameters, and performs one load or page step. It
 * then stores the resulting row count back on the descriptor, plus the page number for the paging
 * and DataTable calls. FillList converts loaded entries to SlSupplierItem objects, while AddItems
 * goes the other way, adding service objects into a business collection. A failed load returns
 * null.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

using VelneNix.Common;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlSupplierItemCollection
    {
        #region Subclasses
        /// <summary>
        /// The Load overload converts this enum by numeric value to SupplierItemCollection.Filter,
        /// so its twenty members must stay in the same order as that enum. The cast is unchecked,
        /// so reordering or inserting here selects a different filter without any error.
        /// </summary>
        public enum Filter
        {
            All,
            ByItem,
            BySupplier,
            ByItemValid,
            BySupplierValid,
            ByOrderSearchParameters,
            BySearchParameters,
            ByIdCollection,
            ByRequisitionSearchParameters,
            ByAssetSearchParameters,
            ByAssetAssign,
            ByAssetAssignee,
            ByFleetSearchParameters,
            ByEquipmentSearchParameters,
            ByFleetAssign,
            ByFleetAssignee,
            AllBySupplier,
            ByItemListAndControlTag,
            BySupplierIncludeDummy,
            ByWorksOrderItem
        }
        #endregion

        #region Constants
        /// <summary>
        /// SetLoadParameters copies descriptor.OrderBy without any checking or mapping, so
        /// mixed-case values such as SupplierId and Category_Name reach the collection exactly as
        /// written.
        /// </summary>
        public const string ORDER_BY_ID = "id";
        public const string ORDER_BY_CODE = "code";
        public const string ORDER_BY_NAME = "name";
        public const string ORDER_BY_DESCRIPTION = "description";
        public const string ORDER_BY_ITEM_NAME = "item_name";
        public const string ORDER_BY_ITEM_DESCRIPTION = "item_description";
        public const string ORDER_BY_PRICE = "price";
        public const string ORDER_BY_ITEM = "itemid";
        public const string ORDER_BY_SUPPLIER = "SupplierId";
        public const string ORDER_BY_STATUS = "isActive";
        public const string ORDER_BY_ACTUAL_QUANTITY = "ActualQty";
        public const string ORDER_BY_IDENTIFIER = "Identifier";
        public const string ORDER_BY_CATEGORY = "Category_Name";
        public const string ORDER_BY_SUPPLIER_NAME = "Supplier_Name";
        public const string ORDER_BY_MAKER_NAME = "MakerName";
        public const string ORDER_BY_UNIT_OF_MEASURE = "UnitOfMeasure";
        #endregion

        #region Public static methods
        public static IEnumerable<SlSupplierItem> Load(SlObjectCollectionDescriptor descriptor)
        {
            SupplierItemCollection col = new SupplierItemCollection();
            SetLoadParameters(descriptor, col);
            bool loaded = col.Load();
            descriptor.RowCount = loaded ? col.RowCount : 0;
            if (loaded) return FillList(col);
            return null;
        }
        /// <summary>
        /// args go straight to the SupplierItemCollection constructor together with the converted
        /// filter; nothing here checks their count or types.
        /// </summary>
        public static IEnumerable<SlSupplierItem> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            SupplierItemCollection col = new SupplierItemCollection((SupplierItemCollection.Filter)filter, args);
            SetLoadParameters(descriptor, col);
            bool loaded = col.Load();
            descriptor.RowCount = loaded ? col.RowCount : 0;
            if (loaded) return FillList(col);
            return null;
        }
        /// <summary>
        /// Writes col.PageNumber back whether or not the load succeeds, so after the call the
        /// descriptor holds the collection's page; RowCount becomes 0 on failure.
        /// </summary>
        public static IEnumerable<SlSupplierItem> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            SupplierItemCollection col = new SupplierItemCollection();
            SetLoadParameters(descriptor, col);
            bool loaded = col.NextPage(true);
            descriptor.RowCount = loaded ? col.RowCount : 0;
            descriptor.PageNumber = col.PageNumber;
            if (loaded) return FillList(col);
            return null;
        }

        /// <summary>
        /// Mirrors NextPage but calls PreviousPage, with the same write-back of PageNumber and
        /// RowCount.
        /// </summary>
        public static IEnumerable<SlSupplierItem> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            SupplierItemCollection col = new SupplierItemCollection();
            SetLoadParameters(descriptor, col);
            bool loaded = col.PreviousPage(true);
            descriptor.RowCount = loaded ? col.RowCount : 0;
            descriptor.PageNumber = col.PageNumber;
            if (loaded) return FillList(col);
            return null;
        }        
        /// <summary>
        /// Runs the default unfiltered load and returns col.ConvertToDataTable() instead of service
        /// objects.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            SupplierItemCollection col = new SupplierItemCollection();
            SetLoadParameters(descriptor, col);
            bool loaded = col.Load();
            descriptor.RowCount = loaded ? col.RowCount : 0;
            descriptor.PageNumber = col.PageNumber;
            if (loaded) return col.ConvertToDataTable();
            return null;
        }
        #endregion

        #region Internal static methods
        /// <summary>
        /// When clear is true the existing entries are removed first; otherwise items are appended.
        /// Each SlSupplierItem is passed to Add, which relies on a conversion to the collection's
        /// element type. items must not be null, because foreach over null throws
        /// NullReferenceException.
        /// </summary>
        public static void AddItems(SupplierItemCollection itemsCollection, IEnumerable<SlSupplierItem> items, bool clear)
        {
            if (itemsCollection == null)
            {
                itemsCollection = new SupplierItemCollection();
            }
            if (clear)
            {
                itemsCollection.Clear();
            }
            foreach (SlSupplierItem item in items)
            {
                itemsCollection.Add(item);
            }
        }
        #endregion

        #region Private static methods
        /// <summary>
        /// Each entry is converted with an explicit cast to SlSupplierItem, and the list keeps the
        /// collection's order; an empty collection yields an empty list.
        /// </summary>
        public static IEnumerable<SlSupplierItem> FillList(SupplierItemCollection collection)
        {
            List<SlSupplierItem> list = new List<SlSupplierItem>();

            foreach (SupplierItem entry in collection)
            {
                SlSupplierItem slObject = (SlSupplierItem)entry;
                
                list.Add(slObject);
            }

            return list;
        }       

        /// <summary>
        /// Copies OrderBy, OrderDirection, PageNumber and RowsPerPage. Every public method calls
        /// this before Load or a page call so that those settings apply to that query.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, SupplierItemCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }
        #endregion
    }
}
