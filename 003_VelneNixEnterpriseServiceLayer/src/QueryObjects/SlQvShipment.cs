/*
 * Exposes one shipment query row to the service layer, mostly by reading straight through to
 * Target. A few properties build new values: the requestor's full name, a type-and-number label,
 * the provider and status converted to service-layer enums, and a combined status text.
 * ShipmentStatus and StockQueueStatus also have setters that write into Target, so anything
 * holding the same query object sees those changes.
 */
using static VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using System;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvShipment: SlObject<QvShipment>
    {
        public int StockRequisitionId => Target.StockRequisitionId;

        public string RequisitionNumber => Target.RequisitionNumber;

        public StockRequisitionStatus Status => Target.Status;

        public string SupplyLocationName => Target.SupplyLocationName;

        public string DeliveryLocationName => Target.DeliveryLocationName;
        public string DepartmentName => Target.DepartmentName;
        public string CompanyCode => Target.CompanyCode;

        public string RequestedFirstName => Target.RequestedFirstName;
        public string RequestedLastName => Target.RequestedLastName;
        /// <summary>
        /// Joins the names with a single space and no null check. Two null names give " ", and one
        /// null name leaves a leading or trailing space.
        /// </summary>
        public string RequestorFullName => Target.RequestedFirstName + " " + Target.RequestedLastName;
        public DateTime DeliveryDate => Target.DeliveryDate;

        public decimal ItemQuantity => Target.ItemQuantity;
        public decimal ItemQuantityReceived => Target.ItemQuantityReceived;
        public string Comments => Target.Comments;

        public StockRequisitionType Type => Target.Type;

        public string ShipmentNumber => Target.ShipmentNumber;
        /// <summary>
        /// Produces the enum member name of Type, a slash, then the requisition number.
        /// </summary>
        public string OrderTypeNumber => Type.ToString() + "/" + Target.RequisitionNumber;
        public string ShipmentTrackNumber => Target.ShipmentTrackNumber;
        /// <summary>
        /// Converts by numeric value when the source is set, so the two provider enums have to keep
        /// matching underlying values.
        /// </summary>
        public SlShipment.ShipmentDeliveryProvider? ShipmentProvider => Target.ShipmentProvider != null? (SlShipment.ShipmentDeliveryProvider?)Target.ShipmentProvider : null;
        /// <summary>
        /// Reading goes through EnumMap.ByName, while writing casts the numeric value into the
        /// business-layer enum. The two directions therefore use different mappings.
        /// </summary>
        public SlShipment.Status ShipmentStatus { get => EnumMap.ByName<SlShipment.Status>(Target.ShipmentStatus); set => Target.ShipmentStatus = (BusinessLayer.Objects.Shipment.Status)value; }
        public int ShipmentId => Target.ShipmentId;
        public DateTime TransferDate => Target.TransferDate;
        public int? EditRevisionNumber => Target.EditRevisionNumber;

        public QueueStatus StockQueueStatus { get => Target.StockQueueStatus; set => Target.StockQueueStatus = value; }

        public string StatusWithStockQueueStatus
        {
            get
            {
                // When the queue status is anything other than None or Completed, the result is
                // "<shipment status> / <queue status>", with both parts localized. Otherwise only
                // the localized shipment status is returned.
                if (StockQueueStatus != QueueStatus.None && StockQueueStatus != QueueStatus.Completed)
                {
                    return $"{ShipmentStatus.ToLocalizedString()} / {StockQueueStatus.ToLocalizedString()}";
                }
                return ShipmentStatus.ToLocalizedString();
            }
        }

        public SlQvShipment() { }

        public SlQvShipment(QvShipment qvShipment) : base(qvShipment) { }

        public static implicit operator QvShipment(SlQvShipment slqvShipment)
        {
            return slqvShipment?.Target;
        }

        public static implicit operator SlQvShipment(QvShipment qvShipment)
        {
            return qvShipment == null ? null : new SlQvShipment(qvShipment);
        }
    }
}
