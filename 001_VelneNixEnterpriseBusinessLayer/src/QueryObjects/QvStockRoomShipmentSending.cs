/*
 * Describes one row of stockroom.qvStockRoomShipmentSending, pairing a stock requisition with its
 * shipment number and status. The row also carries supply location, department, company code,
 * requester name, delivery date, comments and requisition type. The static usings bring the nested
 * types of Shipment and StockRequisition into scope. Fields carry the column mapping, and the
 * properties are read-only pass-throughs.
 */
using static VelneNix.Enterprise.BusinessLayer.Objects.Shipment;
using static VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("stockroom.qvStockRoomShipmentSending")]
    public class QvStockRoomShipmentSending : VolatileEntity
    {
        /// <summary>
        /// The Id column of this row is exposed as the stock requisition id.
        /// </summary>
        [VirtualColumn("Id")]
        private int stockRequisitionId;
        [VirtualColumn("RequisitionNumber")]
        private string requisitionNumber;
        [VirtualColumn("ShipmentNumber")]
        private string shipmentNumber;
        /// <summary>
        /// Status here is the shipment's nested Status type, imported by the static using. The
        /// property named Status below has a different type and returns the requisition status.
        /// </summary>
        [VirtualColumn("ShipmentStatus")]
        private Status shipmentStatus;
        [VirtualColumn("Status")]
        private StockRequisitionStatus status;
        [VirtualColumn("SupplyLocationName")]
        private string supplyLocationName;
        [VirtualColumn("DepartmentName")]
        private string departmentName;
        [VirtualColumn("Company_Code")]
        private string companyCode;
        /// <summary>
        /// The requester's name arrives as two separate columns and is not joined here.
        /// </summary>
        [VirtualColumn("RequestedFirstName")]
        private string requestedFirstName;
        [VirtualColumn("RequestedLastName")]
        private string requestedLastName;
        /// <summary>
        /// DeliveryDate is non-nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
        [VirtualColumn("DeliveryDate")]
        private DateTime deliveryDate;
        [VirtualColumn("Comments")]
        private string comments;
        [VirtualColumn("Type")]
        private StockRequisitionType type;

        public int StockRequisitionId => stockRequisitionId;

        public string RequisitionNumber => requisitionNumber;

        public string ShipmentNumber => shipmentNumber;

        public Status ShipmentStatus => shipmentStatus;

        public StockRequisitionStatus Status => status;

        public string SupplyLocationName => supplyLocationName;

        public string DepartmentName => departmentName;

        public string CompanyCode => companyCode;

        public string RequestedFirstName => requestedFirstName;

        public string RequestedLastName => requestedLastName;

        public DateTime DeliveryDate => deliveryDate;

        public string Comments => comments;

        public StockRequisitionType Type => type;
    }
}
