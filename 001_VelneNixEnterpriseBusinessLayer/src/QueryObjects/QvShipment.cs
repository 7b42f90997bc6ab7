/*
 * Exposes one row of the shared.qvShipment source as an object holding requisition columns
 * (number, status, type, locations, department, requester, dates, quantities) alongside shipment
 * columns (number, tracking number, provider, status, id). Each field is tagged with VirtualColumn
 * naming its column, and most properties just return their field. ShipmentProvider, however, turns
 * a stored integer into a nullable enum, and ShipmentStatus and StockQueueStatus can also be set.
 * The static usings let nested types of Shipment, Stock and StockRequisition be named without
 * their outer class.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Enterprise.BusinessLayer.Objects;
using static VelneNix.Enterprise.BusinessLayer.Objects.Shipment;
using static VelneNix.Enterprise.BusinessLayer.Objects.Stock;
using static VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    /// <summary>
    /// Unlike the expenditure report query objects, this Table name carries the shared. schema
    /// prefix.
    /// </summary>
    [Table("shared.qvShipment")]
    public class QvShipment : VolatileEntity
    {
        // Id
        [VirtualColumn("Id")]
        int stockRequisitionId = 0;
        /// <summary>
        /// The column named Id is held as StockRequisitionId. The shipment's own identifier comes
        /// separately from the ShipmentId column, so the two ids must not be swapped.
        /// </summary>
        public int StockRequisitionId => stockRequisitionId;

        // RequisitionNumber
        [VirtualColumn("RequisitionNumber")]
        string requisitionNumber = null;
        public string RequisitionNumber => requisitionNumber;

        // Status
        [VirtualColumn("Status")]
        StockRequisitionStatus status = StockRequisitionStatus.None;
        /// <summary>
        /// Defaults to StockRequisitionStatus.None until filled.
        /// </summary>
        public StockRequisitionStatus Status => status;

        // SupplyLocationName
        [VirtualColumn("SupplyLocationName")]
        string supplyLocationName = null;
        public string SupplyLocationName => supplyLocationName;

        // DeliveryLocationName
        [VirtualColumn("DeliveryLocationName")]
        string deliveryLocationName = null;
        public string DeliveryLocationName => deliveryLocationName;

        // DepartmentName
        [VirtualColumn("DepartmentName")]
        string departmentName = null;
        public string DepartmentName => departmentName;

        // Company_Code
        [VirtualColumn("Company_Code")]
        string companyCode = null;
        public string CompanyCode => companyCode;

        // RequestedFirstName
        [VirtualColumn("RequestedFirstName")]
        string requestedFirstName = null;
        public string RequestedFirstName => requestedFirstName;

        // RequestedLastName
        [VirtualColumn("RequestedLastName")]
        string requestedLastName = null;
        public string RequestedLastName => requestedLastName;

        // DeliveryDate
        [VirtualColumn("DeliveryDate")]
        DateTime deliveryDate = DateTime.MinValue;
        /// <summary>
        /// DeliveryDate, like TransferDate below, is a non-nullable DateTime defaulting to
        /// DateTime.MinValue. An absent date therefore has to be detected by comparing with
        /// MinValue, not null.
        /// </summary>
        public DateTime DeliveryDate => deliveryDate;

        // ItemQuantity
        [VirtualColumn("ItemQuantity")]
        decimal itemQuantity = 0;
        /// <summary>
        /// ItemQuantity and ItemQuantityReceived are independent decimals defaulting to 0. The
        /// class does not compare them or cap the received amount.
        /// </summary>
        public decimal ItemQuantity => itemQuantity;

        // ItemQuantityReceived
        [VirtualColumn("ItemQuantityReceived")]
        decimal itemQuantityReceived = 0;
        public decimal ItemQuantityReceived => itemQuantityReceived;

        // Comments
        [VirtualColumn("Comments")]
        string comments = null;
        public string Comments => comments;

        // Type
        [VirtualColumn("Type")]
        StockRequisitionType type = StockRequisitionType.None;
        public StockRequisitionType Type => type;

        // ShipmentNumber
        [VirtualColumn("ShipmentNumber")]
        string shipmentNumber = null;
        public string ShipmentNumber => shipmentNumber;

        // ShipmentTrackNumber
        [VirtualColumn("ShipmentTrackNumber")]
        string shipmentTrackNumber = null;
        public string ShipmentTrackNumber => shipmentTrackNumber;

        // ShipmentProvider
        [VirtualColumn("ShipmentProvider")]
        int shipmentProvider = 0;
        /// <summary>
        /// The column is stored as a plain int and converted on each read, so an unexpected stored
        /// number surfaces as null instead of an exception or a stray cast.
        /// </summary>
        public ShipmentDeliveryProvider? ShipmentProvider
        {
            get
            {
                // A value is accepted only if it runs from 0 up to one less than the number of
                // members, a count that Enum.GetValues recomputes on every read. For example, with
                // four members, 3 is cast and returned, while 4 or -1 give null.
                if (shipmentProvider >= 0 && shipmentProvider < Enum.GetValues(typeof(ShipmentDeliveryProvider)).Length)
                {
                    return (ShipmentDeliveryProvider)shipmentProvider;
                }

                // Any number outside that range, negatives included, yields null.
                return null;
            }
        }

        // ShipmentStatus
        [VirtualColumn("ShipmentStatus")]
        Objects.Shipment.Status shipmentStatus = Objects.Shipment.Status.None;
        /// <summary>
        /// Written in full as Objects.Shipment.Status because, inside this class, the simple name
        /// Status refers to the Status property above. This property and StockQueueStatus are the
        /// only ones with setters, so both can change on an existing instance.
        /// </summary>
        public Objects.Shipment.Status ShipmentStatus
        {
            get => shipmentStatus;
            set => shipmentStatus = value;
        }

        // ShipmentId
        [VirtualColumn("ShipmentId")]
        int shipmentId = 0;
        /// <summary>
        /// The shipment's identifier, distinct from the requisition id read from the Id column,
        /// with 0 as its initializer.
        /// </summary>
        public int ShipmentId => shipmentId;

        // TransferDate
        [VirtualColumn("TransferDate")]
        DateTime transferDate = DateTime.MinValue;
        public DateTime TransferDate => transferDate;

        // EditRevisionNumber
        [VirtualColumn("EditRevisionNumber")]
        int? editRevisionNumber = null;
        /// <summary>
        /// Nullable, so a missing revision is null rather than 0.
        /// </summary>
        public int? EditRevisionNumber => editRevisionNumber;

        // StockQueueStatus
        [VirtualColumn("StockQueueStatus")]
        protected QueueStatus stockQueueStatus = QueueStatus.None;
        /// <summary>
        /// Its field is protected rather than private, so derived classes can write it directly as
        /// well as through this setter.
        /// </summary>
        public QueueStatus StockQueueStatus
        {
            set => stockQueueStatus = value;
            get => stockQueueStatus;
        }
    }
}
