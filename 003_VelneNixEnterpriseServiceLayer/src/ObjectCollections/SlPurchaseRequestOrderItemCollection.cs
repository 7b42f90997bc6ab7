/*
 * Gives the service layer access to the business-layer purchase request order item collection.
 * Every public method creates a new collection, applies the descriptor's order, direction, page
 * and page size through SetLoadParameters, and loads or pages once. It reports RowCount back (0 on
 * failure), and for paging and DataTable calls also PageNumber. Results come back as service items
 * or a DataTable, or null when loading fails.
 */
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
    public class SlPurchaseRequestOrderItemCollection
    {
        #region Enumerators

        /// <summary>
        /// This enum is cast by numeric value to PurchaseRequestOrderItemCollection.Filter. Member
        /// order must match that enum exactly, or a request lands on a different filter.
        /// </summary>
        public enum Filter
        {
            All,
            ByPurchaseOrder,
            ByPurchaseOrderItem,
            ByItem,
            ByInvoice,
            ByOrderAndControlTag,
            Stockable,
            ByIdCollection,
            ByPurchaseOrderNumber
        }

        #endregion

        #region Constants

        public const string ORDER_BY_POSITION = "position";
        public const string ORDER_BY_INVOICEID = "invoiceId";

        #endregion

        /// <summary>
        /// This overload applies no filter. The descriptor's PageNumber is read but not written
        /// back.
        /// </summary>
        public static IEnumerable<SlPurchaseRequestOrderItem> Load(SlObjectCollectionDescriptor descriptor)
        {
            PurchaseRequestOrderItemCollection items = new PurchaseRequestOrderItemCollection();

            SetLoadParameters(descriptor, items);

            bool success = items.Load();

            // Zeroing the count on failure stops a stale count from an earlier call surviving in
            // the same descriptor.
            descriptor.RowCount = success ? items.RowCount : 0;

            return success ? FillList(items) : default(IEnumerable<SlPurchaseRequestOrderItem>);
        }

        /// <summary>
        /// The cast filter and args go to the business constructor before the paging settings are
        /// applied, and the args are not checked here.
        /// </summary>
        public static IEnumerable<SlPurchaseRequestOrderItem> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            PurchaseRequestOrderItemCollection items = new PurchaseRequestOrderItemCollection((PurchaseRequestOrderItemCollection.Filter)filter, args);

            SetLoadParameters(descriptor, items);

            bool success = items.Load();

            descriptor.RowCount = success ? items.RowCount : 0;

            return success ? FillList(items) : default(IEnumerable<SlPurchaseRequestOrderItem>);
        }

        /// <summary>
        /// No filter is passed to the constructor. PageNumber is copied from the collection
        /// whatever the outcome, so the descriptor stays in step with the page the collection ended
        /// on.
        /// </summary>
        public static IEnumerable<SlPurchaseRequestOrderItem> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            PurchaseRequestOrderItemCollection items = new PurchaseRequestOrderItemCollection();

            SetLoadParameters(descriptor, items);

            bool success = items.NextPage(true);

            descriptor.RowCount = success ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            return success ? FillList(items) : default(IEnumerable<SlPurchaseRequestOrderItem>);
        }

        public static IEnumerable<SlPurchaseRequestOrderItem> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            PurchaseRequestOrderItemCollection items = new PurchaseRequestOrderItemCollection();

            SetLoadParameters(descriptor, items);

            bool success = items.PreviousPage(true);

            descriptor.RowCount = success ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            return success ? FillList(items) : default(IEnumerable<SlPurchaseRequestOrderItem>);
        }

        /// <summary>
        /// This method loads exactly as the unfiltered Load does, but returns ConvertToDataTable's
        /// result and also copies PageNumber back.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            PurchaseRequestOrderItemCollection items = new PurchaseRequestOrderItemCollection();

            SetLoadParameters(descriptor, items);

            bool success = items.Load();

            descriptor.RowCount = success ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            return success ? items.ConvertToDataTable() : default(DataTable);
        }

        /// <summary>
        /// Service items are added one by one; clear chooses between replacing and appending. A
        /// null orderItems sequence throws when the foreach enumerates it.
        /// </summary>
        internal static void AddItems(PurchaseRequestOrderItemCollection itemCollection,
            IEnumerable<SlPurchaseRequestOrderItem> orderItems,
            bool clear)
        {
            if(itemCollection == null)
            {
                itemCollection = new PurchaseRequestOrderItemCollection();
            }
            if(clear)
            {
                itemCollection.Clear();
            }

            foreach(SlPurchaseRequestOrderItem oi in orderItems)
            {
                itemCollection.Add(oi);
            }
        }

        /// <summary>
        /// Every load path calls this before loading, so sort and paging settings come only from
        /// the descriptor.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, PurchaseRequestOrderItemCollection items)
        {
            items.OrderBy = descriptor.OrderBy;
            items.OrderDirection = descriptor.OrderDirection;
            items.PageNumber = descriptor.PageNumber;
            items.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlPurchaseRequestOrderItem> FillList(PurchaseRequestOrderItemCollection items) 
        {
            List<SlPurchaseRequestOrderItem> list = new List<SlPurchaseRequestOrderItem>();

            // A null collection gives an empty list rather than an exception.
            if(items != null)
            {
                // The foreach casts each element to PurchaseRequestOrderItem, and the Add needs
                // that type to be assignable to SlPurchaseRequestOrderItem.
                foreach(Enterprise.BusinessLayer.Objects.PurchaseRequestOrderItem o in items)
                {
                    list.Add(o);
                }
            }

            return list;
        }
    }
}
