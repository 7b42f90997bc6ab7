/*
 * Serves paged stock-room transfer queries to the service layer by wrapping the business-layer
 * QvStockRoomTransferCollection. Each public method constructs a new collection from the transfer
 * filters, which include a nullable delivery provider. It copies sort and paging settings from the
 * descriptor, calls Load, NextPage or PreviousPage, and then records the outcome back in the
 * descriptor. Rows come back as a list from FillList or as a DataTable, with null and a row count
 * of 0 when the query fails.
 */
using System;
using System.Data;
using System.Collections.Generic;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjectCollections
{
    public static class SlQvStockRoomTransferCollection
    {
        /// <summary>
        /// Sort keys for transfers. descriptor.OrderBy is passed to the collection unchanged, so
        /// the string the caller sets there is what the business layer receives.
        /// </summary>
        public const string ORDER_BY_TRANSFER_NUMBER = "TransferNumber";
        public const string ORDER_BY_TRANSFER_DATE = "TransferDate";
        public const string ORDER_BY_USER_NAME = "UserFullName";
        public const string ORDER_BY_REQUESTOR_NAME = "RequestorFullName";
        public const string ORDER_BY_REQUISITION_STATUS = "RequisitionStatus";
        public const string ORDER_BY_SHIPMENT_NUMBER = "ShipmentNumber";
        public const string ORDER_BY_SHIPMENT_STATUS = "ShipmentStatus";

        /// <summary>
        /// Loads the page already named by descriptor.PageNumber. Only RowCount is written back,
        /// and the page number is left as the caller sent it.
        /// </summary>
        public static IEnumerable<Enterprise.ServiceLayer.QueryObjects.SlQvStockRoomTransfer> Load(SlObjectCollectionDescriptor descriptor, int userId, string transferName, DateTime? transferDateFrom, DateTime? transferDateTo, string userName, int requisitionType, int requisitionStatus, int? deliveryProvider, string trackingNumber, int shipmentStatus )
        {
            QvStockRoomTransferCollection transfers = new QvStockRoomTransferCollection(userId, transferName, transferDateFrom, transferDateTo, userName, requisitionType, requisitionStatus, deliveryProvider, trackingNumber, shipmentStatus);
            SetLoadParameters(descriptor, transfers);
            // A failed load yields null, not an empty sequence.
            if (transfers.Load())
            {
                descriptor.RowCount = transfers.RowCount;
                return FillList(transfers);
            }
            else
            {
                descriptor.RowCount = 0;
                return null;
            }
        }

        /// <summary>
        /// Steps one page forward. The collection's resulting page number is copied into the
        /// descriptor whether or not the step succeeded.
        /// </summary>
        public static IEnumerable<Enterprise.ServiceLayer.QueryObjects.SlQvStockRoomTransfer> NextPage(SlObjectCollectionDescriptor descriptor, int userId, string transferName, DateTime? transferDateFrom, DateTime? transferDateTo, string userName, int requisitionType, int requisitionStatus, int? deliveryProvider, string trackingNumber, int shipmentStatus)
        {
            QvStockRoomTransferCollection transfers = new QvStockRoomTransferCollection(userId, transferName, transferDateFrom, transferDateTo, userName, requisitionType, requisitionStatus, deliveryProvider, trackingNumber, shipmentStatus);
            SetLoadParameters(descriptor, transfers);
            if (transfers.NextPage(true))
            {
                descriptor.RowCount = transfers.RowCount;
                descriptor.PageNumber = transfers.PageNumber;
                return FillList(transfers);
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = transfers.PageNumber;
                return null;
            }
        }

        /// <summary>
        /// Steps one page back, with the same write-back of RowCount and PageNumber as NextPage.
        /// </summary>
        public static IEnumerable<Enterprise.ServiceLayer.QueryObjects.SlQvStockRoomTransfer> PreviousPage(SlObjectCollectionDescriptor descriptor, int userId, string transferName, DateTime? transferDateFrom, DateTime? transferDateTo, string userName, int requisitionType, int requisitionStatus, int? deliveryProvider, string trackingNumber, int shipmentStatus)
        {
            QvStockRoomTransferCollection transfers = new QvStockRoomTransferCollection(userId, transferName, transferDateFrom, transferDateTo, userName, requisitionType, requisitionStatus, deliveryProvider, trackingNumber, shipmentStatus);
            SetLoadParameters(descriptor, transfers);
            if (transfers.PreviousPage(true))
            {
                descriptor.RowCount = transfers.RowCount;
                descriptor.PageNumber = transfers.PageNumber;
                return FillList(transfers);
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = transfers.PageNumber;
                return null;
            }
        }

        /// <summary>
        /// Runs the same query as Load but returns a DataTable from ConvertToDataTable, and also
        /// copies the page number back.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor, int userId, string transferName, DateTime? transferDateFrom, DateTime? transferDateTo, string userName, int requisitionType, int requisitionStatus, int? deliveryProvider, string trackingNumber, int shipmentStatus)
        {
            QvStockRoomTransferCollection transfers = new QvStockRoomTransferCollection(userId, transferName, transferDateFrom, transferDateTo, userName, requisitionType, requisitionStatus, deliveryProvider, trackingNumber, shipmentStatus);
            SetLoadParameters(descriptor, transfers);
            if (transfers.Load())
            {
                descriptor.RowCount = transfers.RowCount;
                descriptor.PageNumber = transfers.PageNumber;
                return transfers.ConvertToDataTable();
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = transfers.PageNumber;
                return null;
            }
        }

        #region Auxiliar methods

        /// <summary>
        /// Called between construction and the query in every public method. Without it, the
        /// descriptor's sort column, direction, page number and page size would not reach the
        /// collection.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, QvStockRoomTransferCollection transfers)
        {
            transfers.OrderBy = descriptor.OrderBy;
            transfers.OrderDirection = descriptor.OrderDirection;
            transfers.PageNumber = descriptor.PageNumber;
            transfers.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Builds a new list in the collection's enumeration order. Adding each item relies on a
        /// conversion from the business-layer QvStockRoomTransfer to the service-layer type. An
        /// empty collection returns an empty list.
        /// </summary>
        internal static IEnumerable<Enterprise.ServiceLayer.QueryObjects.SlQvStockRoomTransfer> FillList(QvStockRoomTransferCollection transfers)
        {
            List<Enterprise.ServiceLayer.QueryObjects.SlQvStockRoomTransfer> transfersList = new List<Enterprise.ServiceLayer.QueryObjects.SlQvStockRoomTransfer>();

            foreach (BusinessLayer.QueryObjects.QvStockRoomTransfer transfer in transfers)
            {
                transfersList.Add(transfer);
            }

            return transfersList;
        }

        #endregion
    }
}
