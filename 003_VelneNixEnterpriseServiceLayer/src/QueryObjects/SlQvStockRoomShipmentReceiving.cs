/*
 * Wraps one row of the stock room shipment receiving query for the service layer and turns its
 * stored codes into service-layer enums. Status, Type and ShipmentProvider are cast by numeric
 * value, while ShipmentStatus is matched by name through EnumMap when read.
 * StatusWithStockQueueStatus combines the shipment status and the stock queue status into one
 * localized text. ShipmentStatus and StockQueueStatus are the only settable members, and both
 * write through to the wrapped row.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using QueueStatus = VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition.QueueStatus;
using ServiceLayerStockRequisition = VelneNix.Enterprise.ServiceLayer.Objects.SlStockRequisition;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvStockRoomShipmentReceiving : SlObject<QvStockRoomShipmentReceiving>
    {
        #region Properties
        public int StockRequisitionId => Target.StockRequisitionId;
        public string RequisitionNumber => Target.RequisitionNumber;
        /// <summary>
        /// This is a plain numeric cast, so it relies on the business-layer and service-layer
        /// status enums sharing the same underlying values.
        /// </summary>
        public ServiceLayerStockRequisition.StockRequisitionStatus Status => (ServiceLayerStockRequisition.StockRequisitionStatus)Target.Status;
        public string SupplyLocationName => Target.SupplyLocationName;
        public string DeliveryLocationName => Target.DeliveryLocationName;
        public string DepartmentName => Target.DepartmentName;
        public string CompanyCode => Target.CompanyCode;
        public string RequestedFirstName => Target.RequestedFirstName;
        public string RequestedLastName => Target.RequestedLastName;
        public System.DateTime DeliveryDate => Target.DeliveryDate;
        public decimal ItemQuantity => Target.ItemQuantity;
        public decimal ItemQuantityReceived => Target.ItemQuantityReceived;
        public string Comments => Target.Comments;
        public ServiceLayerStockRequisition.StockRequisitionType Type => (ServiceLayerStockRequisition.StockRequisitionType)Target.Type;

        public string ShipmentNumber => Target.ShipmentNumber;

        /// <summary>
        /// The result is the Type member name, a slash, and the requisition number. If Type holds a
        /// value with no named member, ToString gives its number instead.
        /// </summary>
        public string OrderTypeNumber => Type.ToString() + "/" + Target.RequisitionNumber;

        public string ShipmentTrackNumber => Target.ShipmentTrackNumber;

        /// <summary>
        /// A null provider stays null. Otherwise the stored value is cast by number into the
        /// service-layer provider enum.
        /// </summary>
        public SlShipment.ShipmentDeliveryProvider? ShipmentProvider => Target.ShipmentProvider == null ? default(SlShipment.ShipmentDeliveryProvider?)
                                                                         : (SlShipment.ShipmentDeliveryProvider)Target.ShipmentProvider;

        /// <summary>
        /// Reading maps the status by member name, but writing casts by numeric value. Both enums
        /// therefore need matching names and matching numbers for a value to round-trip.
        /// </summary>
        public SlShipment.Status ShipmentStatus { get => EnumMap.ByName<SlShipment.Status>(Target.ShipmentStatus); set => Target.ShipmentStatus = (BusinessLayer.Objects.Shipment.Status)value; }

        public int ShipmentId => Target.ShipmentId;

        public int? ShipmentReceivingId => Target.ShipmentReceivingId;

        public QueueStatus StockQueueStatus { get => Target.StockQueueStatus; set => Target.StockQueueStatus = value; }

        public string StatusWithStockQueueStatus 
        {
            get
            {
                // The queue status is added only while it is neither None nor Completed. For
                // example, a pending queue gives "<shipment status> / <queue status>", and any
                // other case gives the shipment status alone.
                if(StockQueueStatus != QueueStatus.None && StockQueueStatus != QueueStatus.Completed)
                {
                    return $"{ShipmentStatus.ToLocalizedString()} / {StockQueueStatus.ToLocalizedString()}";
                }
                return ShipmentStatus.ToLocalizedString();
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Both constructors only forward to SlObject, and the second one sets the wrapped row that
        /// every property reads.
        /// </summary>
        public SlQvStockRoomShipmentReceiving() : base() { }
        public SlQvStockRoomShipmentReceiving(QvStockRoomShipmentReceiving qvStockRoomShipmentReceiving) : base(qvStockRoomShipmentReceiving) { }
        #endregion

        #region "Utilities"
        /// <summary>
        /// Null converts to null in both directions. Converting a row always builds a new wrapper
        /// around it.
        /// </summary>
        public static implicit operator QvStockRoomShipmentReceiving(SlQvStockRoomShipmentReceiving slQvStockRoomShipmentReceiving) => slQvStockRoomShipmentReceiving == null ? null : slQvStockRoomShipmentReceiving.Target;
        public static implicit operator SlQvStockRoomShipmentReceiving(QvStockRoomShipmentReceiving qvStockRoomShipmentReceiving) => qvStockRoomShipmentReceiving == null ? null : new SlQvStockRoomShipmentReceiving(qvStockRoomShipmentReceiving);
        #endregion
    }
}
