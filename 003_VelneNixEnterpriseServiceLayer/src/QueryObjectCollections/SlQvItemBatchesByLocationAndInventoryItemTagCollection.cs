/*
 * Service-layer access to the item batch query. Each method builds a new
 * QvItemBatchesByLocationAndInventoryItemTagCollection, applies the descriptor's sort and paging
 * with SetLoadParameters, performs one fetch, and reports the row count back through the
 * descriptor. Load comes in a parameterless form and a filtered form. NextPage, PreviousPage and
 * GetAsDataTable use only the parameterless constructor, and they also write the resulting page
 * number back. Typed results go through FillList and table results through ConvertToDataTable; any
 * failed fetch yields null with RowCount 0.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;

using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvItemBatchesByLocationAndInventoryItemTagCollection
    {
        /// <summary>
        /// Values are cast by number into the business layer's FilterEnum, so the member order here
        /// has to line up with that enum.
        /// </summary>
        public enum Filter
        {
            BySearchParameters
        }

        /// <summary>
        /// Sort keys for descriptor.OrderBy, passed to the business-layer collection unchanged.
        /// </summary>
        public const string ORDER_BY_RECEIVED_DATE = "ReceivedDate";
        public const string ORDER_BY_TOTAL_QUANTITY = "TotalQuantity";
        public const string ORDER_BY_BOOKED_QUANTITY = "BookedQuantity";
        public const string ORDER_BY_AVAILABLE_QUANTITY = "AvailableQuantity";
        public const string ORDER_BY_NUMBER_OF_ITEMS_WITH_SERIAL_NUMBER = "NumberOfItemsWithSerialNumber";
        public const string ORDER_BY_NUMBER_OF_ITEMS_WITHOUT_SERIAL_NUMBER = "NumberOfItemsWithoutSerialNumber";
        public const string ORDER_BY_BATCH_EXPIRATION_DATE = "BatchExpirationDate";
        public const string ORDER_BY_REQUISITION_NUMBER = "RequisitionNumber";
        public const string ORDER_BY_BATCH_ID = "StockItemBatchId";
        public const string ORDER_BY_USER_OR_DEPARTMENT_NAME = "UserOrDepartmentName";

        /// <summary>
        /// Loads with no filter arguments, using whatever the parameterless business-layer
        /// collection selects.
        /// </summary>
        public static IEnumerable<SlQvItemBatchesByLocationAndInventoryItemTag> Load(SlObjectCollectionDescriptor descriptor)
        {
            QvItemBatchesByLocationAndInventoryItemTagCollection instances = new QvItemBatchesByLocationAndInventoryItemTagCollection();

            SetLoadParameters(descriptor, instances);

            bool success = instances.Load();

            descriptor.RowCount = success ? instances.RowCount : 0;

            return success ? FillList(instances) : null;
        }

        /// <summary>
        /// Filtered load. The filter is cast to FilterEnum and args are forwarded as given; the
        /// descriptor's PageNumber is not written back.
        /// </summary>
        public static IEnumerable<SlQvItemBatchesByLocationAndInventoryItemTag> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            QvItemBatchesByLocationAndInventoryItemTagCollection instances = new QvItemBatchesByLocationAndInventoryItemTagCollection((QvItemBatchesByLocationAndInventoryItemTagCollection.FilterEnum)filter, args);

            SetLoadParameters(descriptor, instances);

            bool success = instances.Load();

            descriptor.RowCount = success ? instances.RowCount : 0;

            return success ? FillList(instances) : null;
        }

        /// <summary>
        /// Pages from the descriptor's current PageNumber, which SetLoadParameters copies in before
        /// NextPage runs. A parameterless collection is built here, so criteria passed to the
        /// filtered Load are not carried over.
        /// </summary>
        public static IEnumerable<SlQvItemBatchesByLocationAndInventoryItemTag> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            QvItemBatchesByLocationAndInventoryItemTagCollection instances = new QvItemBatchesByLocationAndInventoryItemTagCollection();

            SetLoadParameters(descriptor, instances);

            bool success = instances.NextPage(true);

            descriptor.RowCount = success ? instances.RowCount : 0;
            // Written back even when the fetch fails, so the descriptor keeps the collection's
            // page for the next call.
            descriptor.PageNumber = instances.PageNumber;

            return success ? FillList(instances) : null;
        }

        /// <summary>
        /// Same steps as NextPage, but calls PreviousPage; it likewise pages the parameterless
        /// query.
        /// </summary>
        public static IEnumerable<SlQvItemBatchesByLocationAndInventoryItemTag> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            QvItemBatchesByLocationAndInventoryItemTagCollection instances = new QvItemBatchesByLocationAndInventoryItemTagCollection();

            SetLoadParameters(descriptor, instances);

            bool success = instances.PreviousPage(true);

            descriptor.RowCount = success ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            return success ? FillList(instances) : null;
        }

        /// <summary>
        /// Fetches the descriptor's page as a DataTable. Unlike Load, it also stores the
        /// collection's PageNumber on the descriptor.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            QvItemBatchesByLocationAndInventoryItemTagCollection instances = new QvItemBatchesByLocationAndInventoryItemTagCollection();
            SetLoadParameters(descriptor, instances);

            bool success = instances.Load();

            descriptor.RowCount = success ? instances.RowCount : 0;
            descriptor.PageNumber = instances.PageNumber;

            return success ? instances.ConvertToDataTable() : null;
        }

        /// <summary>
        /// Must run before every fetch, because the sort key, direction, page and page size all
        /// come only from the descriptor.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvItemBatchesByLocationAndInventoryItemTagCollection instances)
        {
            instances.OrderBy = descriptor.OrderBy;
            instances.OrderDirection = descriptor.OrderDirection;
            instances.PageNumber = descriptor.PageNumber;
            instances.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds a new list on each call. An empty collection gives an empty list, and each
        /// QvItemBatchesByLocationAndInventoryItemTag is converted to the service-layer type on
        /// Add.
        /// </summary>
        internal static IEnumerable<SlQvItemBatchesByLocationAndInventoryItemTag> FillList(QvItemBatchesByLocationAndInventoryItemTagCollection instances)
        {
            List<SlQvItemBatchesByLocationAndInventoryItemTag> result = new List<SlQvItemBatchesByLocationAndInventoryItemTag>();

            foreach (QvItemBatchesByLocationAndInventoryItemTag instance in instances)
            {
                result.Add(instance);
            }

            return result;
        }
    }
}
