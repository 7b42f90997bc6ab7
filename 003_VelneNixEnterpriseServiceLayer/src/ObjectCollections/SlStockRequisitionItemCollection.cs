/*
 * Gives service-layer callers static access to stock requisition items through
 * StockRequisitionItemCollection. Every public method starts from a new business collection and
 * applies the descriptor's order and paging through SetLoadParameters. It performs a single load
 * or page move, copies RowCount (and for paging and tables, PageNumber) into the descriptor, and
 * returns a list, a DataTable or null on failure. Unlike its sibling approval and audit trail
 * collections, the filter conversion goes through EnumMap.ByName instead of a numeric cast.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public class SlStockRequisitionItemCollection
    {
        #region Public Enums
        /// <summary>
        /// These members reach the business collection through EnumMap.ByName rather than an
        /// integer cast.
        /// </summary>
        public enum Filter
        {
            All,
            ByStockRequisition,
            ByStockRequisitionItem,
            ByItem,
			ByRequisitionAndControlTag
        }
        #endregion
        #region Public Static Methods
        public static IEnumerable<SlStockRequisitionItem> Load(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor)
        {
            StockRequisitionItemCollection items = new StockRequisitionItemCollection();

            SetLoadParameters(descriptor, items);

            // On failure RowCount is forced to 0 and the caller receives null.
            Boolean result = items.Load();
            descriptor.RowCount = result ? items.RowCount : 0;

            return (result ? FillList(items) : null);
        }
        public static IEnumerable<SlStockRequisitionItem> Load(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor,
            Filter filter, params Object[] args)
        {
			// The filter is converted with EnumMap.ByName before construction; the args are
			// forwarded as given.
			StockRequisitionItemCollection items = new StockRequisitionItemCollection(EnumMap.ByName<StockRequisitionItemCollection.Filter>(filter), args);

            SetLoadParameters(descriptor, items);

            Boolean result = items.Load();
            descriptor.RowCount = result ? items.RowCount : 0;

            return (result ? FillList(items) : null);
        }
        public static IEnumerable<SlStockRequisitionItem> NextPage(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor)
        {
            StockRequisitionItemCollection items = new StockRequisitionItemCollection();

            SetLoadParameters(descriptor, items);

            // PageNumber is copied from the collection after the move, so the next paging call
            // starts from the page this one reached.
            Boolean result = items.NextPage(true);
            descriptor.RowCount = result ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            return (result ? FillList(items) : null);
        }
        public static IEnumerable<SlStockRequisitionItem> PreviousPage(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor)
        {
            StockRequisitionItemCollection items = new StockRequisitionItemCollection();

            SetLoadParameters(descriptor, items);

            Boolean result = items.PreviousPage(true);
            descriptor.RowCount = result ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            return (result ? FillList(items) : null);
        }
        public static DataTable GetAsDataTable(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor)
        {
            StockRequisitionItemCollection items = new StockRequisitionItemCollection();

            SetLoadParameters(descriptor, items);

            Boolean result = items.Load();
            descriptor.RowCount = result ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            // This loads through Load, like the Load overloads, but also records PageNumber and
            // returns a DataTable.
            return result ? items.ConvertToDataTable() : null;
        }
        #endregion
        #region Internal Static Methods
        internal static void AddItems(StockRequisitionItemCollection itemCollection,
            IEnumerable<SlStockRequisitionItem> orderItems, Boolean clear)
        {
            if (itemCollection == null)
            {
                itemCollection = new StockRequisitionItemCollection();
            }

            if (clear)
            {
                // Clearing only happens when requested; otherwise the items are appended after the
                // current contents.
                itemCollection.Clear();
            }

            foreach (SlStockRequisitionItem item in orderItems)
            {
                itemCollection.Add(item);
            }
        }
        #endregion
        #region Private Static Methods
        private static void SetLoadParameters(Shared.ServiceLayer.Descriptors.SlObjectCollectionDescriptor descriptor, StockRequisitionItemCollection items)
        {
            // Every public method relies on these settings being in place before the collection
            // loads or pages.
            items.OrderBy = descriptor.OrderBy;
            items.OrderDirection = descriptor.OrderDirection;
            items.PageNumber = descriptor.PageNumber;
            items.RowsPerPage = descriptor.RowsPerPage;
        }
        #endregion
        #region Internal Static Methods
        internal static IEnumerable<SlStockRequisitionItem> FillList(StockRequisitionItemCollection items)
        {
            var list = new List<SlStockRequisitionItem>();

            // A null collection produces an empty list here, whereas the public methods return
            // null on a failed load.
            if (items != null)
            {
                foreach (StockRequisitionItem item in items)
                {
                    list.Add(item);
                }
            }

            return list;
        }
        #endregion
    }
}
