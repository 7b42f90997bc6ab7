using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using static VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition;
using VelneNix.Shared.ServiceLayer.Base;
using System;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Report DTO Object for Stock Room Transfer
    /// </summary>
    public class SlQvStockRoomTransfer : SlObject<QvStockRoomTransfer>
    {
        /// <summary>
        /// Gets the transfer number.
        /// </summary>
        /// <value>
        /// The transfer number.
        /// </value>
        public string TransferNumber
        {
            get { return Target.TransferNumber; }
        }

        /// <summary>
        /// Gets the transfer date.
        /// </summary>
        /// <value>
        /// The transfer date.
        /// </value>
        public DateTime TransferDate
        {
            get { return Target.TransferDate; }
        }

        /// <summary>
        /// Gets the name of the user full.
        /// </summary>
        /// <value>
        /// The name of the user full.
        /// </value>
        public string UserFullName
        {
            get { return Target.UserFullName; }
        }

        /// <summary>
        /// Gets the requestor full name.
        /// </summary>
        /// <value>
        /// The requestor full name.
        /// </value>
        public string RequestorFullName
        {
            get { return Target.RequestorFullName; }
        }

        /// <summary>
        /// Gets the requisition type.
        /// </summary>
        /// <value>
        /// The type of the requisition.
        /// </value>
        public StockRequisitionType RequisitionType
        {
            get { return Target.RequisitionType; }
        }

        /// <summary>
        /// Gets the requisition status.
        /// </summary>
        /// <value>
        /// The requisition status.
        /// </value>
        public StockRequisitionStatus RequisitionStatus
        {
            get { return Target.RequisitionStatus; }
        }

        /// <summary>
        /// Gets the stock requisition identifier.
        /// </summary>
        /// <value>
        /// The stock requisition identifier.
        /// </value>
        public int StockRequisitionId
        {
            get { return Target.StockRequisitionId; }
        }

        /// <summary>
        /// The TrackNumber
        /// </summary>
        public string ShipmentTrackNumber
        {
            get { return Target.ShipmentTrackNumber; }
        }

        /// <summary>
        /// The Shipment Provider
        /// </summary>
        public SlShipment.ShipmentDeliveryProvider? ShipmentProvider
        {
            get { return Target.ShipmentProvider; }
        }

        /// <summary>
        /// The Shipment Number
        /// </summary>
        public string ShipmentNumber
        {
            get { return Target.ShipmentNumber; }
        }

        /// <summary>
        /// The Order Number
        /// </summary>
        public string OrderTypeNumber
        {
            // Recomputed on each read as the requisition type's enum name, a slash, then the
            // transfer number. For a member named X and transfer number "105" this gives "X/105".
            // A value with no named enum member prints as its number. A null transfer number
            // leaves the text ending in the slash.
            get { return Target.RequisitionType.ToString() + "/" + Target.TransferNumber; }
        }

        /// <summary>
        /// The Shipment Status
        /// </summary>
        public SlShipment.Status ShipmentStatus
        {
            get { return EnumMap.ByName<SlShipment.Status>(Target.ShipmentStatus); }
            // This is the only setter in the class. It writes into the wrapped row, so the object
            // returned by conversion to QvStockRoomTransfer sees the new status too.
            set { Target.ShipmentStatus = (BusinessLayer.Objects.Shipment.Status)value; }
        }

        /// <summary>
        /// The Shipment Identifier
        /// </summary>
        public int? ShipmentId
        {
            get { return Target.ShipmentId; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlQvStockRoomTransfer"/> class.
        /// </summary>
        public SlQvStockRoomTransfer()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SlQvStockRoomTransfer"/> class.
        /// </summary>
        /// <param name="qvStockRoomTransfer">The qv stock room transfer.</param>
        public SlQvStockRoomTransfer(QvStockRoomTransfer qvStockRoomTransfer)
          : base(qvStockRoomTransfer)
        {

        }

        /// <summary>
        /// Perform an implicit conversion from <see cref="SlQvStockRoomTransfer"/> to <see cref="QvStockRoomTransfer"/>.
        /// </summary>
        /// <param name="slqvStockRoomTransfer">The sl qv stock room transfer.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
        public static implicit operator QvStockRoomTransfer(SlQvStockRoomTransfer slqvStockRoomTransfer)
        {
            // Returns the wrapped row itself, not a copy. A null wrapper maps to null.
            return slqvStockRoomTransfer == null ? null : slqvStockRoomTransfer.Target;
        }

        /// <summary>
        /// Perform an implicit conversion from <see cref="QvStockRoomTransfer"/> to <see cref="SlQvStockRoomTransfer"/>.
        /// </summary>
        /// <param name="qvStockRoomTransfer">The qv stock room transfer.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
        public static implicit operator SlQvStockRoomTransfer(QvStockRoomTransfer qvStockRoomTransfer)
        {
            // A null row gives a null wrapper. Otherwise each conversion builds a new wrapper over
            // the given row.
            return qvStockRoomTransfer == null ? null : new SlQvStockRoomTransfer(qvStockRoomTransfer);
        }
    }
}
