/*
 * Gives a read-only service-layer view of one shipment item distribution row: the shipment's
 * number, status, id, date and revision, plus the booked quantity and unit of measure, all read
 * from Target. Implicit conversions wrap and unwrap the query object and map null to null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using static VelneNix.Enterprise.ServiceLayer.Objects.SlStockRequisition;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;
using System;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvShipmentItemDistribution: SlObject<QvShipmentItemDistribution>
    {
        // Shipment
        public string ShipmentNumber => Target.ShipmentNumber;

        /// <summary>
        /// Converted on every read through EnumMap.ByName, from the business-layer status into
        /// SlShipment.Status.
        /// </summary>
        public SlShipment.Status ShipmentStatus => EnumMap.ByName<SlShipment.Status>(Target.ShipmentStatus);

        public int ShipmentId => Target.ShipmentId;

        public DateTime ShipmentDate => Target.ShipmentDate;

        public int? EditRevisionNumber => Target.EditRevisionNumber;

        // ShipmentItem
        public decimal BookedQuantity => Target.BookedQuantity;

        // Item
        public string UnitOfMeasure => Target.UnitOfMeasure;

        public SlQvShipmentItemDistribution() { }

        public SlQvShipmentItemDistribution(QvShipmentItemDistribution qvShipmentItemDistribution)
            : base(qvShipmentItemDistribution)
        { }

        public static implicit operator QvShipmentItemDistribution(SlQvShipmentItemDistribution slqvShipmentItemDistribution)
        {
            return slqvShipmentItemDistribution?.Target;
        }

        /// <summary>
        /// Each conversion creates a new wrapper, so converting the same object twice gives two
        /// distinct wrapper instances.
        /// </summary>
        public static implicit operator SlQvShipmentItemDistribution(QvShipmentItemDistribution qvShipmentItemDistribution)
        {
            return qvShipmentItemDistribution == null ? null : new SlQvShipmentItemDistribution(qvShipmentItemDistribution);
        }
    }
}
