/*
 * Exposes the stock-room shipment sending search as lists or as a DataTable. Each public method
 * builds a new business-layer collection from the same fifteen filter values, copies sort and
 * paging settings from the descriptor through SetLoadParameters, and then loads, pages forward or
 * pages back. RowCount on the descriptor is set from the collection, or to zero on failure, and
 * the paging methods and GetAsDataTable also write the collection's PageNumber back. A failed
 * query returns null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvStockRoomShipmentSendingCollection
    {
        /// <summary>
        /// Values meant for descriptor.OrderBy, which reaches the collection unchanged;
        /// ORDER_BY_SUPPLIER sorts on the supply location name, and ORDER_BY_REQUESTED_BY on a
        /// first and last name joined with a space.
        /// </summary>
        public const String ORDER_BY_REQUISITION_NUMBER = "RequisitionNumber";
        public const String ORDER_BY_DUE_DATE = "DeliveryDate";
        public const String ORDER_BY_SUPPLIER = "SupplyLocationName";
        public const String ORDER_BY_REQUESTED_BY = "RequestedFirstName + ' ' + RequestedLastName";
        public const String ORDER_BY_ITEM_QUANTITY = "ItemQuantity";
        public const String ORDER_BY_ITEM_QUANTITY_SENT = "ItemQuantitySent";
        public const String ORDER_BY_DEPARTMENT = "DepartmentName";

        /// <summary>
        /// All fifteen filters pass through unchecked, so what a null date or a null or empty
        /// string means is settled by the business-layer collection; only RowCount is written back
        /// here, not PageNumber.
        /// </summary>
        public static IEnumerable<SlQvStockRoomShipmentSending> Load(SlObjectCollectionDescriptor descriptor, Int32 userId, String requisitionNumber, String supplyLocationName, String productName, String departmentName, String companyCode, DateTime? requisitionDateFrom, DateTime? requisitionDateTo, DateTime? dueDateFrom, DateTime? dueDateTo, String status, String shipmentNumber, String deliveryLocationName, String userName, String stockQueueStatus)
        {
            QvStockRoomShipmentSendingCollection requisitions = new QvStockRoomShipmentSendingCollection(userId, requisitionNumber, supplyLocationName, productName, departmentName, companyCode, requisitionDateFrom, requisitionDateTo, dueDateFrom, dueDateTo, status, shipmentNumber, deliveryLocationName, userName, stockQueueStatus);
            SetLoadParameters(descriptor, requisitions);
            bool done = requisitions.Load();
            descriptor.RowCount = done ? requisitions.RowCount : 0;
            if (done) return FillList(requisitions);
            return null;
        }
        /// <summary>
        /// A fresh collection each call means paging depends only on descriptor.PageNumber, which
        /// NextPage advances from.
        /// </summary>
        public static IEnumerable<SlQvStockRoomShipmentSending> NextPage(SlObjectCollectionDescriptor descriptor, Int32 userId, String requisitionNumber, String supplyLocationName, String productName, String departmentName, String companyCode, DateTime? requisitionDateFrom, DateTime? requisitionDateTo, DateTime? dueDateFrom, DateTime? dueDateTo, String status, String shipmentNumber, String deliveryLocationName, String userName, String stockQueueStatus)
        {
            QvStockRoomShipmentSendingCollection requisitions = new QvStockRoomShipmentSendingCollection(userId, requisitionNumber, supplyLocationName, productName, departmentName, companyCode, requisitionDateFrom, requisitionDateTo, dueDateFrom, dueDateTo, status, shipmentNumber, deliveryLocationName, userName, stockQueueStatus);
            SetLoadParameters(descriptor, requisitions);
            bool done = requisitions.NextPage(true);
            descriptor.RowCount = done ? requisitions.RowCount : 0;
            // The page reached is written back even when done is false, so the caller's next
            // request starts from it.
            descriptor.PageNumber = requisitions.PageNumber;
            if (done) return FillList(requisitions);
            return null;
        }
        public static IEnumerable<SlQvStockRoomShipmentSending> PreviousPage(SlObjectCollectionDescriptor descriptor, Int32 userId, String requisitionNumber, String supplyLocationName, String productName, String departmentName, String companyCode, DateTime? requisitionDateFrom, DateTime? requisitionDateTo, DateTime? dueDateFrom, DateTime? dueDateTo, String status, String shipmentNumber, String deliveryLocationName, String userName, String stockQueueStatus)
        {
            QvStockRoomShipmentSendingCollection requisitions = new QvStockRoomShipmentSendingCollection(userId, requisitionNumber, supplyLocationName, productName, departmentName, companyCode, requisitionDateFrom, requisitionDateTo, dueDateFrom, dueDateTo, status, shipmentNumber, deliveryLocationName, userName, stockQueueStatus);
            SetLoadParameters(descriptor, requisitions);
            // Steps back from descriptor.PageNumber on a fresh collection, the mirror of NextPage.
            bool done = requisitions.PreviousPage(true);
            descriptor.RowCount = done ? requisitions.RowCount : 0;
            // As with NextPage, the page reached is copied back whatever the outcome.
            descriptor.PageNumber = requisitions.PageNumber;
            if (done) return FillList(requisitions);
            return null;
        }
        /// <summary>
        /// Same query as Load under the same page and page-size settings, but the rows come back
        /// through ConvertToDataTable.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, Int32 userId, String requisitionNumber, String supplyLocationName, String productName, String departmentName, String companyCode, DateTime? requisitionDateFrom, DateTime? requisitionDateTo, DateTime? dueDateFrom, DateTime? dueDateTo, String status, String shipmentNumber, String deliveryLocationName, String userName, String stockQueueStatus)
        {
            QvStockRoomShipmentSendingCollection requisitions = new QvStockRoomShipmentSendingCollection(userId, requisitionNumber, supplyLocationName, productName, departmentName, companyCode, requisitionDateFrom, requisitionDateTo, dueDateFrom, dueDateTo, status, shipmentNumber, deliveryLocationName, userName, stockQueueStatus);
            SetLoadParameters(descriptor, requisitions);
            bool done = requisitions.Load();
            descriptor.RowCount = done ? requisitions.RowCount : 0;
            // Unlike Load, this copies the page number back as well.
            descriptor.PageNumber = requisitions.PageNumber;
            if (done) return requisitions.ConvertToDataTable();
            return null;
        }

        #region Privates Methods

        /// <summary>
        /// Has to run before every query call so that sort column, direction, page and page size
        /// come from the descriptor.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvStockRoomShipmentSendingCollection requisitions)
        {
            requisitions.OrderBy = descriptor.OrderBy;
            requisitions.OrderDirection = descriptor.OrderDirection;
            requisitions.PageNumber = descriptor.PageNumber;
            requisitions.RowsPerPage = descriptor.RowsPerPage;
        }
        /// <summary>
        /// Returns a new list instead of the collection; adding each business-layer row as the
        /// service-layer type compiles only because it is assignable to that type.
        /// </summary>
        internal static IEnumerable<SlQvStockRoomShipmentSending> FillList(QvStockRoomShipmentSendingCollection requisitions)
        {
            List<SlQvStockRoomShipmentSending> result = new List<SlQvStockRoomShipmentSending>();
            foreach (QvStockRoomShipmentSending requisition in requisitions) result.Add(requisition);
            return result;
        }

        #endregion
    }
}
