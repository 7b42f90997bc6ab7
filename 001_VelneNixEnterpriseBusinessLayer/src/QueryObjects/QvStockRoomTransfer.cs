/*
 * Describes one row of stockroom.qvStockRoomTransfer, linking a transfer (number, date, user and
 * requestor names) to its stock requisition and, when present, a shipment. Shipment number,
 * status, tracking number and provider come with the row. Most properties are read-only.
 * Requisition type, requisition status and shipment status have setters, so callers can change
 * them after loading.
 */
using static VelneNix.Enterprise.BusinessLayer.Objects.Shipment;
using static VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("stockroom.qvStockRoomTransfer")]
    public class QvStockRoomTransfer : VolatileEntity
    {
        [VirtualColumn("TransferNumber")]
        private string transferNumber;
        [VirtualColumn("TransferDate")]
        private DateTime transferDate;
        [VirtualColumn("UserFullName")]
        private string userFullName;
        [VirtualColumn("RequestorFullName")]
        private string requestorFullName;
        [VirtualColumn("RequisitionType")]
        private StockRequisitionType requisitionType;
        [VirtualColumn("RequisitionStatus")]
        private StockRequisitionStatus requisitionStatus;
        [VirtualColumn("StockRequisitionId")]
        private int stockRequisitionId;
        [VirtualColumn("ShipmentTrackNumber")]
        private string shipmentTrackNumber;
        /// <summary>
        /// The provider is kept as a raw int, and the ShipmentProvider property turns it into an
        /// enum value.
        /// </summary>
        [VirtualColumn("ShipmentProvider")]
        private int shipmentProvider;
        [VirtualColumn("ShipmentNumber")]
        private string shipmentNumber;
        [VirtualColumn("ShipmentStatus")]
        private Status shipmentStatus;
        /// <summary>
        /// Nullable, unlike StockRequisitionId, so a transfer row can have no shipment id.
        /// </summary>
        [VirtualColumn("ShipmentId")]
        private int? shipmentId;

        public string TransferNumber => transferNumber;

        public DateTime TransferDate => transferDate;

        public string UserFullName => userFullName;

        public string RequestorFullName => requestorFullName;

        public StockRequisitionType RequisitionType { get => requisitionType; set => requisitionType = value; }
        public StockRequisitionStatus RequisitionStatus { get => requisitionStatus; set => requisitionStatus = value; }
        public int StockRequisitionId => stockRequisitionId;
        public string ShipmentTrackNumber => shipmentTrackNumber;
        /// <summary>
        /// An int becomes a provider only if it lies from 0 up to one less than the number of
        /// ShipmentDeliveryProvider members; otherwise the result is null. With three members, 0 to
        /// 2 are cast, while -1 or 3 give null.
        /// </summary>
        public ShipmentDeliveryProvider? ShipmentProvider => shipmentProvider < 0 || shipmentProvider >= Enum.GetValues(typeof(ShipmentDeliveryProvider)).Length ? null : (ShipmentDeliveryProvider?)shipmentProvider;
        public string ShipmentNumber => shipmentNumber;
        public Status ShipmentStatus { get => shipmentStatus; set => shipmentStatus = value; }
        public int? ShipmentId => shipmentId;
    }
}
