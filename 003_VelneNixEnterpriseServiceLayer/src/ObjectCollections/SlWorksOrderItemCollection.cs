/*
 * Exposes the business-layer WorksOrderItemCollection to service-layer callers as SlWorksOrderItem
 * sequences or a DataTable. Each public loader creates a new collection and applies the
 * descriptor's sort and paging through SetLoadParameters. It then loads or moves one page and
 * copies RowCount back into the descriptor, and PageNumber too for the paging and export methods.
 * FillList turns business items into service items one by one and, unlike the other conversion
 * steps, accepts null. The sort keys below are either plain column names or a status expression
 * computed once at type initialization.
 */
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.WebCommon.Enums;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public class SlWorksOrderItemCollection
    {
        /// <summary>
        /// Cast to WorksOrderItemCollection.Filter by underlying integer, so the member order must
        /// match the business enum exactly; ByPurchaseOrderItem is 8 and maps to that enum's member
        /// 8.
        /// </summary>
        public enum Filter
        {
            All,
            ByWorksOrder,
            ByWorksOrderItem,
            ByItem,
            ByIdCollection,
            BySearchParameters,
            AllValidBySearchParameters,
            AllValidForPOBySearchParameters,
            ByPurchaseOrderItem
        }

        /// <summary>
        /// Built at run time, hence static rather than const: an order-by expression over the
        /// [Status] column made from the localized values of the WorksOrder.WorksOrderStatus enum,
        /// computed once when the type is first used.
        /// </summary>
        public static string ORDER_BY_STATUS =
            OrderByEnum.GetOrderByLocalizedEnumValuesSQLQuery
                <Enterprise.BusinessLayer.Objects.WorksOrder.WorksOrderStatus>("[Status]");

        /// <summary>
        /// ORDER_BY_ID is qualified with the WI alias while the other keys are bare column names.
        /// ORDER_BY_DEPARTMENT names one combined column rather than three separate ones.
        /// </summary>
        public const string ORDER_BY_ID = "WI.Id";
        public const string ORDER_BY_ITEM_NAME = "ItemName";
        public const string ORDER_BY_QTY = "Quantity";
        public const string ORDER_BY_UOM = "UnitOfMeasureId";
        public const string ORDER_BY_WONO = "WONo";
        public const string ORDER_BY_REQUESTED_BY = "RequestedByFullName";
        public const string ORDER_BY_DEPARTMENT = "DepartmentNameCodeCompanyCode";
        public const string ORDER_BY_DELIVERY_DATE = "RequestedDeliveryDate";

        public const string ORDER_BY_PONO = "PONo";
        public const string ORDER_BY_SUPPLIER = "SupplierName";
        public const string ORDER_BY_PRICE = "Price";

        /// <summary>
        /// Unfiltered load with the descriptor's settings. On failure RowCount becomes 0 and null
        /// is returned; PageNumber is not copied back here.
        /// </summary>
        public static IEnumerable<SlWorksOrderItem> Load
            (SlObjectCollectionDescriptor descriptor)
        {
            WorksOrderItemCollection items = new WorksOrderItemCollection();
            SetLoadParameters(descriptor, items);

            bool loaded = items.Load();

            descriptor.RowCount = loaded ? items.RowCount : 0;

            if (loaded)
            {
                return FillList(items);
            }

            return null;
        }

        public static IEnumerable<SlWorksOrderItem> Load
            (SlObjectCollectionDescriptor descriptor, Filter filter,
            params object[] args)
        {
            // The filter is cast by value and args is handed on unchanged;
            // WorksOrderItemCollection decides what each filter, such as ByIdCollection, expects
            // in args.
            WorksOrderItemCollection items = new WorksOrderItemCollection((WorksOrderItemCollection.Filter)filter, args);
            SetLoadParameters(descriptor, items);

            bool loaded = items.Load();

            descriptor.RowCount = loaded ? items.RowCount : 0;

            if (loaded)
            {
                return FillList(items);
            }

            return null;
        }

        /// <summary>
        /// Example: with PageNumber 1 and RowsPerPage 20 on the descriptor, both reach the
        /// collection before NextPage runs. Afterwards the collection's PageNumber replaces the
        /// descriptor's, even when loading fails, so the next call starts from that page.
        /// </summary>
        public static IEnumerable<SlWorksOrderItem> NextPage
            (SlObjectCollectionDescriptor descriptor)
        {
            WorksOrderItemCollection items = new WorksOrderItemCollection();
            SetLoadParameters(descriptor, items);

            bool loaded = items.NextPage(true);

            descriptor.RowCount = loaded ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            if (loaded)
            {
                return FillList(items);
            }
            return null;
        }

        /// <summary>
        /// Moves back one page by the same steps as NextPage, including writing PageNumber back on
        /// failure.
        /// </summary>
        public static IEnumerable<SlWorksOrderItem> PreviousPage
            (SlObjectCollectionDescriptor descriptor)
        {
            WorksOrderItemCollection items = new WorksOrderItemCollection();
            SetLoadParameters(descriptor, items);

            bool loaded = items.PreviousPage(true);

            descriptor.RowCount = loaded ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            if (loaded)
            {
                return FillList(items);
            }
            return null;
        }

        /// <summary>
        /// Loads the descriptor's current page, so the table covers that page and the
        /// descriptor's PageNumber is kept.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            WorksOrderItemCollection items = new WorksOrderItemCollection();
            SetLoadParameters(descriptor, items);

            bool loaded = items.Load();

            descriptor.RowCount = loaded ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            if (loaded)
            {
                return items.ConvertToDataTable();
            }
            return null;
        }

        /// <summary>
        /// Appends each SlWorksOrderItem to itemCollection in enumeration order, clearing it first
        /// when clear is true; orderItems must not be null, because foreach would throw.
        /// </summary>
        internal static void AddItems
            (WorksOrderItemCollection itemCollection,
             IEnumerable<SlWorksOrderItem> orderItems,
             bool clear)
        {
            if (itemCollection == null)
            {
                itemCollection = new WorksOrderItemCollection();
            }
            if (clear)
            {
                itemCollection.Clear();
            }

            foreach (var slItem in orderItems)
            {
                itemCollection.Add(slItem);
            }
        }

        /// <summary>
        /// Copies sort order, direction, page and page size onto the new collection; every load and
        /// paging method calls it first, since the collection is created fresh on each call.
        /// </summary>
        private static void SetLoadParameters
            (SlObjectCollectionDescriptor descriptor, 
             WorksOrderItemCollection items)
        {
            items.OrderBy = descriptor.OrderBy;
            items.OrderDirection = descriptor.OrderDirection;
            items.PageNumber = descriptor.PageNumber;
            items.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// A null items argument yields an empty list, never null or an exception. Otherwise each
        /// business WorksOrderItem becomes an SlWorksOrderItem through the implicit conversion on
        /// assignment, in enumeration order.
        /// </summary>
        internal static IEnumerable<SlWorksOrderItem> FillList(WorksOrderItemCollection items)
        {
            List<SlWorksOrderItem> itemsList = new List<SlWorksOrderItem>();
            if (items != null)
            {
                foreach (Enterprise.BusinessLayer.Objects.WorksOrderItem bItem in items)
                {
                    SlWorksOrderItem sItem = bItem;
                    itemsList.Add(sItem);
                }
            }
            return itemsList;
        }
    }
}
