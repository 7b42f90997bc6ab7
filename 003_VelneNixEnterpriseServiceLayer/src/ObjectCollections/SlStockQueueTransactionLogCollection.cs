/*
 * Wraps the business-layer stock queue transaction log collection for service-layer callers. Each
 * entry point builds a fresh collection and copies ordering and paging from the descriptor into it
 * through SetLoadParameters. It then runs one load or page move and writes the row count, and for
 * paging and table calls the page number, back into the same descriptor. On success the domain
 * rows are converted by FillList into service-layer objects, or returned as a DataTable. On
 * failure the row count is set to 0 and null is returned.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using static VelneNix.Enterprise.BusinessLayer.Objects.StockQueue;
using VelneNix.Shared.WebCommon.Enums;
using System.Collections.Generic;
using System.Data;
using System;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlStockQueueTransactionLogCollection
    {
        /// <summary>
        /// Converted to the business-layer Filter by a plain enum cast, which maps by numeric
        /// value, so these members must stay in the same order as that enum's members.
        /// </summary>
        public enum Filter
        {
            All,
            ActualForStorageLocationBySearchParameters,
            ActualForUsageLocationBySearchParameters,
            RequestedByStorageLocationBySearchParameters,
            RequestedByUsageLocationBySearchParameters,
            RequestedFromForStorageLocationBySearchParameters,
            BookedForStorageLocationBySearchParameters
        }

        // Order By Enum
        public static string ORDER_BY_STOCK_QUEUE_ACTION = OrderByEnum.GetOrderByLocalizedEnumValuesSQLQuery<StockQueueAction>("[StockQueueAction]");
        /// <summary>
        /// Sort keys are plain column names, and sorting by date uses the Id column. The stock
        /// queue action key above is a static field rather than a const because OrderByEnum
        /// computes its text when the type initializes.
        /// </summary>
        public const string ORDER_BY_USER_NAME             = "CreatedByName";
        public const string ORDER_BY_DATE                  = "Id";
        public const string ORDER_BY_DOCUMENT              = "DocumentName";
        public const string ORDER_BY_QUANTITY              = "Quantity";
        public const string ORDER_BY_TOTAL_QUANTITY        = "QuantityTotal";
        public const string ORDER_BY_BOOKED_QUANTITY       = "BookedQuantity";
        public const string ORDER_BY_TOTAL_BOOKED_QUANTITY = "BookedTotal";
        public const string ORDER_BY_REQUESTED_FROM_QUANTITY = "RequestedFromQuantity";
        public const string ORDER_BY_TOTAL_REQUESTED_FROM_QUANTITY = "RequestedFromTotal";
        public const string ORDER_BY_REQUESTED_BY_QUANTITY = "RequestedByQuantity";
        public const string ORDER_BY_TOTAL_REQUESTED_BY_QUANTITY = "RequestedByTotal";

        /// <summary>
        /// Loads without a filter, using only the order and paging taken from the descriptor.
        /// </summary>
        public static IEnumerable<SlStockQueueTransactionLog> Load(SlObjectCollectionDescriptor descriptor)
        {
            StockQueueTransactionLogCollection items = new StockQueueTransactionLogCollection();
            SetLoadParameters(descriptor, items);

            bool operationResult = items.Load();

            // The descriptor carries the result size back to the caller: a successful load with
            // RowCount 42 stores 42, and a failed load stores 0.
            descriptor.RowCount = operationResult ? items.RowCount : 0;

            // Success yields a list, which may be empty, while failure yields null, so callers
            // must tell the two apart.
            if (operationResult) return FillList(items);

            return null;
        }

        public static IEnumerable<SlStockQueueTransactionLog> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // The extra args are passed on unchanged, so their number and types must match what
            // the chosen filter expects in the business layer.
            StockQueueTransactionLogCollection items = new StockQueueTransactionLogCollection((StockQueueTransactionLogCollection.Filter)filter, args);
            SetLoadParameters(descriptor, items);

            bool operationResult = items.Load();

            descriptor.RowCount = operationResult ? items.RowCount : 0;

            //set return table
            if (operationResult) return FillList(items);

            return null;
        }

        /// <summary>
        /// Moves one page forward from the descriptor's PageNumber and reports the page actually
        /// reached.
        /// </summary>
        public static IEnumerable<SlStockQueueTransactionLog> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            StockQueueTransactionLogCollection items = new StockQueueTransactionLogCollection();
            SetLoadParameters(descriptor, items);

            bool operationResult = items.NextPage(true);

            descriptor.RowCount = operationResult ? items.RowCount : 0;
            // PageNumber is copied back even when the move fails, so the descriptor always shows
            // the collection's page after the call.
            descriptor.PageNumber = items.PageNumber;

            //set return table
            if (operationResult) return FillList(items);

            return null;
        }

        /// <summary>
        /// Mirror of NextPage, moving one page back, with the same write-back of RowCount and
        /// PageNumber.
        /// </summary>
        public static IEnumerable<SlStockQueueTransactionLog> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            StockQueueTransactionLogCollection items = new StockQueueTransactionLogCollection();
            SetLoadParameters(descriptor, items);

            bool operationResult = items.PreviousPage(true);

            descriptor.RowCount = operationResult ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            //set return table
            if (operationResult) return FillList(items);

            return null;
        }

        /// <summary>
        /// Runs the same unfiltered load as Load but returns the rows as a DataTable, and also
        /// writes the page number back, which Load does not.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            StockQueueTransactionLogCollection items = new StockQueueTransactionLogCollection();
            SetLoadParameters(descriptor, items);

            bool operationResult = items.Load();

            descriptor.RowCount = operationResult ? items.RowCount : 0;
            descriptor.PageNumber = items.PageNumber;

            //set return table
            if (operationResult) return items.ConvertToDataTable();

            return null;
        }

        /// <summary>
        /// When clear is true, existing entries are removed before the new ones are appended;
        /// otherwise the items are added after them.
        /// </summary>
        public static void AddItems(StockQueueTransactionLogCollection itemsCollection, IEnumerable<SlStockQueueTransactionLog> items, Boolean clear)
        {
            if (itemsCollection == null)
            {
                itemsCollection = new StockQueueTransactionLogCollection();
            }

            if (clear)
            {
                itemsCollection.Clear();
            }

            // A null items sequence makes this foreach throw, and each Add depends on a conversion
            // from the service-layer type to the domain type.
            foreach (SlStockQueueTransactionLog item in items)
            {
                itemsCollection.Add(item);
            }
        }

        public static IEnumerable<SlStockQueueTransactionLog> FillList(StockQueueTransactionLogCollection collection)
        {
            List<SlStockQueueTransactionLog> list = new List<SlStockQueueTransactionLog>();

            foreach (StockQueueTransactionLog domainItem in collection)
            {
                // The assignment relies on a conversion from the domain object to the
                // service-layer object, applied to each row in collection order.
                SlStockQueueTransactionLog listItem = domainItem;
                list.Add(listItem);
            }

            return list;
        }

        /// <summary>
        /// Must run before Load, NextPage or PreviousPage, because those calls use the order,
        /// direction, page and page size set here.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, StockQueueTransactionLogCollection collection)
        {
            collection.OrderBy = descriptor.OrderBy;
            collection.OrderDirection = descriptor.OrderDirection;
            collection.PageNumber = descriptor.PageNumber;
            collection.RowsPerPage = descriptor.RowsPerPage;
        }
    }
}
