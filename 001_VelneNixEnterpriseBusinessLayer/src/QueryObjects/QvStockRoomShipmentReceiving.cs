/*
 * Exposes one row of the stockroom.qvStockRoomShipmentReceiving source, pairing a stock
 * requisition with its shipment and receiving details. Each private field carries a VirtualColumn
 * tag naming its source column, and the public properties hand those values out. Only
 * ShipmentStatus and StockQueueStatus have setters, so they are the only values a caller can
 * change on a loaded row. The shipment provider is kept as a raw integer and is only turned into
 * an enum when it is read.
 */
using static VelneNix.Enterprise.BusinessLayer.Objects.Shipment;
using static VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// The Table attribute binds the class to this name in the stockroom schema. The other query
    /// objects here mostly use names with no schema prefix.
    /// </summary>
    [Table("stockroom.qvStockRoomShipmentReceiving")]
    public class QvStockRoomShipmentReceiving : VolatileEntity
    {
        /// <summary>
        /// Read from the Id column, so the requisition key appears here under a name that differs
        /// from its column.
        /// </summary>
        [VirtualColumn("Id")]
        private int stockRequisitionId;
        [VirtualColumn("RequisitionNumber")]
        private string requisitionNumber;
        [VirtualColumn("Status")]
        private StockRequisitionStatus status;
        [VirtualColumn("SupplyLocationName")]
        private string supplyLocationName;
        [VirtualColumn("DeliveryLocationName")]
        private string deliveryLocationName;
        [VirtualColumn("DepartmentName")]
        private string departmentName;
        [VirtualColumn("Company_Code")]
        private string companyCode;
        [VirtualColumn("RequestedFirstName")]
        private string requestedFirstName;
        [VirtualColumn("RequestedLastName")]
        private string requestedLastName;
        [VirtualColumn("DeliveryDate")]
        private DateTime deliveryDate;
        [VirtualColumn("ItemQuantity")]
        private decimal itemQuantity;
        [VirtualColumn("ItemQuantityReceived")]
        private decimal itemQuantityReceived;
        [VirtualColumn("Comments")]
        private string comments;
        [VirtualColumn("Type")]
        private StockRequisitionType type;
        [VirtualColumn("ShipmentNumber")]
        private string shipmentNumber;
        [VirtualColumn("ShipmentTrackNumber")]
        private string shipmentTrackNumber;
        /// <summary>
        /// Stored as a plain int so that any provider number can be held as it is. ShipmentProvider
        /// checks the value only when it is read.
        /// </summary>
        [VirtualColumn("ShipmentProvider")]
        private int shipmentProvider;
        [VirtualColumn("ShipmentStatus")]
        private Objects.Shipment.Status shipmentStatus;
        [VirtualColumn("StockQueueStatus")]
        protected QueueStatus stockQueueStatus = QueueStatus.None;
        [VirtualColumn("ShipmentId")]
        private int shipmentId;
        /// <summary>
        /// Nullable, unlike shipmentId, so a row can have a shipment and still have no receiving
        /// record.
        /// </summary>
        [VirtualColumn("ShipmentReceivingId")]
        private int? shipmentReceivingId;

        public int StockRequisitionId
        {
            get { return stockRequisitionId; }
        }

        public string RequisitionNumber
        {
            get { return requisitionNumber; }
        }

        public StockRequisitionStatus Status
        {
            get { return status; }
        }

        public string SupplyLocationName
        {
            get { return supplyLocationName; }
        }

        public string DeliveryLocationName
        {
            get { return deliveryLocationName; }
        }

        public string DepartmentName
        {
            get { return departmentName; }
        }

        public string CompanyCode
        {
            get { return companyCode; }
        }

        public string RequestedFirstName
        {
            get { return requestedFirstName; }
        }

        public string RequestedLastName
        {
            get { return requestedLastName; }
        }

        public DateTime DeliveryDate
        {
            get { return deliveryDate; }
        }

        public decimal ItemQuantity
        {
            get { return itemQuantity; }
        }

        public decimal ItemQuantityReceived
        {
            get { return itemQuantityReceived; }
        }

        public string Comments
        {
            get { return comments; }
        }

        public StockRequisitionType Type
        {
            get { return type; }
        }

        public string ShipmentNumber
        {
            get { return shipmentNumber; }
        }

        public string ShipmentTrackNumber
        {
            get { return shipmentTrackNumber; }
        }

        public ShipmentDeliveryProvider? ShipmentProvider
        {
            // Casts only values from 0 up to one less than the number of ShipmentDeliveryProvider
            // members, and gives null for anything else. With four members, 2 becomes the member
            // whose value is 2, while 4 or -1 give null. The check compares against the member
            // count, not against the values the enum defines.
            get { return shipmentProvider < 0 || shipmentProvider >= Enum.GetValues(typeof(ShipmentDeliveryProvider)).Length ?
                (ShipmentDeliveryProvider?)null : (ShipmentDeliveryProvider?)shipmentProvider; }
        }

        public Objects.Shipment.Status ShipmentStatus
        {
            get { return shipmentStatus; }
            // The setter changes only this field in memory.
            set { shipmentStatus = value; }
        }

        public int ShipmentId
        {
            get { return shipmentId; }
        }

        public int? ShipmentReceivingId
        {
            get { return shipmentReceivingId; }
        }

        public QueueStatus StockQueueStatus
        {
            get { return stockQueueStatus; }
            set { stockQueueStatus = value; }
        }
    }
}
