using CoreEntities = VelneNix.Enterprise.BusinessLayer.QueryObjects;
using SlObjects = VelneNix.Enterprise.ServiceLayer.Objects;

using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Service layer QvStockRoomShipmentSending
    /// </summary>
    public class SlQvStockRoomShipmentSending : SlObject<CoreEntities.QvStockRoomShipmentSending>
    {
        /// <summary>
        /// Identifier
        /// </summary>
        public int StockRequisitionId
        {
            get
            {
                // Every member of this view is a read-only pass-through to Target, and the class
                // offers no setters.
                return base.Target.StockRequisitionId;
            }
        }

        /// <summary>
        /// Requisition number
        /// </summary>
        public string RequisitionNumber
        {
            get
            {
                return base.Target.RequisitionNumber;
            }
        }

        /// <summary>
        /// Shipment number
        /// </summary>
        public string ShipmentNumber
        {
            get
            {
                return base.Target.ShipmentNumber;
            }
        }

        /// <summary>
        /// Shipment status
        /// </summary>
        public SlObjects.SlShipment.Status ShipmentStatus
        {
            get
            {
                // Typed as the service-layer shipment status enum. The target's ShipmentStatus
                // must already be that type or convert to it implicitly.
                return EnumMap.ByName<SlObjects.SlShipment.Status>(base.Target.ShipmentStatus);
            }
        }

        /// <summary>
        /// Status
        /// </summary>
        public SlObjects.SlStockRequisition.StockRequisitionStatus Status
        {
            get
            {
                return (SlObjects.SlStockRequisition.StockRequisitionStatus)base.Target.Status;
            }
        }

        /// <summary>
        /// Supply location name
        /// </summary>
        public string SupplyLocationName
        {
            get
            {
                return base.Target.SupplyLocationName;
            }
        }

        /// <summary>
        /// Department name
        /// </summary>
        public string DepartmentName
        {
            get
            {
                return base.Target.DepartmentName;
            }
        }

        /// <summary>
        /// Company code
        /// </summary>
        public string CompanyCode
        {
            get
            {
                return base.Target.CompanyCode;
            }
        }

        /// <summary>
        /// Requested first name
        /// </summary>
        public string RequestedFirstName
        {
            get
            {
                return base.Target.RequestedFirstName;
            }
        }

        /// <summary>
        /// Rrequested last name
        /// </summary>
        public string RequestedLastName
        {
            get
            {
                return base.Target.RequestedLastName;
            }
        }

        /// <summary>
        /// Delivery date
        /// </summary>
        public System.DateTime DeliveryDate
        {
            get
            {
                // Returned exactly as stored, with no time zone conversion. The goods inwards
                // views convert from UTC before display; this one does not.
                return base.Target.DeliveryDate;
            }
        }

        /// <summary>
        /// Comments
        /// </summary>
        public string Comments
        {
            get
            {
                return base.Target.Comments;
            }
        }

        /// <summary>
        /// Stock Requisition Type
        /// </summary>
        public SlObjects.SlStockRequisition.StockRequisitionType Type
        {
            get
            {
                return (SlObjects.SlStockRequisition.StockRequisitionType)base.Target.Type;
            }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public SlQvStockRoomShipmentSending()
        {
        }

        /// <summary>
        /// Constructor that is sent a target
        /// </summary>
        public SlQvStockRoomShipmentSending(CoreEntities.QvStockRoomShipmentSending QvStockRoomShipmentSending) : base(QvStockRoomShipmentSending)
        {
        }

        /// <summary>
        /// Convert to this entity from its corresponding BusinessLayer object
        /// </summary>
        public static implicit operator CoreEntities.QvStockRoomShipmentSending(SlQvStockRoomShipmentSending slQvStockRoomShipmentSending)
        {
            // Null maps to null. Otherwise the wrapped Target itself is returned, so the
            // business-layer object and this wrapper share the same data.
            return slQvStockRoomShipmentSending == null ? null : slQvStockRoomShipmentSending.Target;
        }

        /// <summary>
        /// Convert to a ServiceLayer entity
        /// </summary>
        public static implicit operator SlQvStockRoomShipmentSending(CoreEntities.QvStockRoomShipmentSending QvStockRoomShipmentSending)
        {
            // A null source yields null rather than an empty wrapper. Each call builds a new
            // wrapper, so converting the same object twice gives two separate instances.
            return QvStockRoomShipmentSending == null ? null : new SlQvStockRoomShipmentSending(QvStockRoomShipmentSending);
        }
    }
}
