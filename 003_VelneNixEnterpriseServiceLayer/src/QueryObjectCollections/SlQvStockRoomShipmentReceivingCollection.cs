using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    /// <summary>
    /// Static service wrapper over QvStockRoomShipmentReceivingCollection. It offers only a
    /// filtered, paged Load, with no paging or table methods.
    /// </summary>
    public static class SlQvStockRoomShipmentReceivingCollection
    {
        #region Enumerators

        public enum Filter
        {
            DepartmentBySearchParameters,
            PersonalBySearchParameters,
            StockRelocationBySearchParameters
        }

        #endregion

        #region Constants

        public const string ORDER_BY_REQUISITION_NUMBER = "RequisitionNumber";

        public const string ORDER_BY_DUE_DATE = "DeliveryDate";

        public const string ORDER_BY_SUPPLIER = "SupplyLocationName";

        /// <summary>
        /// This is an expression rather than a single column, so rows are ordered by first name, a
        /// space, then last name.
        /// </summary>
        public const string ORDER_BY_REQUESTED_BY = "RequestedFirstName + ' ' + RequestedLastName";

        public const string ORDER_BY_ITEM_QUANTITY = "ItemQuantity";

        public const string ORDER_BY_ITEM_QUANTITY_RECEIVED = "ItemQuantityReceived";

        public const string ORDER_BY_DEPARTMENT = "DepartmentName";

        public const string ORDER_BY_SHIPMENT_NUMBER = "ShipmentNumber";

        public const string ORDER_BY_DELIVERY_LOCATION = "DeliveryLocationName";

        public const string ORDER_BY_SHIPMENT_STATUS = "ShipmentStatus";

        #endregion

        #region Methods

        public static IEnumerable<SlQvStockRoomShipmentReceiving> Load(SlObjectCollectionDescriptor descriptor,
            Filter filter, params object[] args)
        {
            QvStockRoomShipmentReceivingCollection requisitions = new QvStockRoomShipmentReceivingCollection((QvStockRoomShipmentReceivingCollection.Filter)filter, args);

            SetLoadParameters(descriptor, requisitions);

            Boolean isLoaded = requisitions.Load();
            // On a failed load RowCount becomes 0 and null is returned instead of an empty list.
            descriptor.RowCount = isLoaded ? requisitions.RowCount : 0;

            if (isLoaded) return FillList(requisitions);

            return null;
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor,
            QvStockRoomShipmentReceivingCollection requisitions)
        {
            requisitions.OrderBy = descriptor.OrderBy;
            requisitions.OrderDirection = descriptor.OrderDirection;
            requisitions.PageNumber = descriptor.PageNumber;
            requisitions.RowsPerPage = descriptor.RowsPerPage;
        }

        internal static IEnumerable<SlQvStockRoomShipmentReceiving> FillList(
            QvStockRoomShipmentReceivingCollection requisitions)
        {
            List<SlQvStockRoomShipmentReceiving> list = new List<SlQvStockRoomShipmentReceiving>();

            // This relies on a conversion from QvStockRoomShipmentReceiving to
            // SlQvStockRoomShipmentReceiving. The returned list is never null.
            foreach (QvStockRoomShipmentReceiving requisition in requisitions) list.Add(requisition);

            return list;
        }

        #endregion
    }
}
