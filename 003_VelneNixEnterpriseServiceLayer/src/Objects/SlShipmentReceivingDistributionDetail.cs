/*
 * Wraps a business-layer ShipmentReceivingDistributionDetail, which ties one receiving
 * distribution to one shipment item distribution detail, both by id and by object. It derives from
 * SlObject rather than SlAuditBase. Every property reads and writes straight through the entity
 * held in Target. Update forwards to the entity, and the implicit operators convert between
 * wrapper and entity.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlShipmentReceivingDistributionDetail : SlObject<ShipmentReceivingDistributionDetail>
    {
        #region Properties

        public int Id { get { return this.Target.Id; } }

        /// <summary>
        /// The id and the object property below are separate entity members; this class sets only
        /// the one you write to and never syncs them.
        /// </summary>
        public int ShipmentReceivingDistributionId
        {
            get { return base.Target.ShipmentReceivingDistributionId; }
            set { base.Target.ShipmentReceivingDistributionId = value; }
        }

        public int ShipmentItemDistributionDetailId
        {
            get { return base.Target.ShipmentItemDistributionDetailId; }
            set { base.Target.ShipmentItemDistributionDetailId = value; }
        }

        #endregion

        #region Objects Properties

        public SlShipmentReceivingDistribution ShipmentReceivingDistribution
        {
            get { return (SlShipmentReceivingDistribution)base.Target.ShipmentReceivingDistribution; }
            set { base.Target.ShipmentReceivingDistribution = value; }
        }

        /// <summary>
        /// The cast turns the entity's detail object into its service-layer wrapper; nothing is
        /// cached in this class.
        /// </summary>
        public SlShipmentItemDistributionDetail ShipmentItemDistributionDetail
        {
            get { return (SlShipmentItemDistributionDetail)base.Target.ShipmentItemDistributionDetail; }
            set { base.Target.ShipmentItemDistributionDetail = value; }
        }

        #endregion

        #region Constructors

        public SlShipmentReceivingDistributionDetail() { }

        public SlShipmentReceivingDistributionDetail(int id)
            : base(id) { }

        public SlShipmentReceivingDistributionDetail(ShipmentReceivingDistributionDetail shipmentReceivingDistributionDetail) : base(shipmentReceivingDistributionDetail) { }

        /// <summary>
        /// Builds a detail under a parent by storing the parent through the property, so Target
        /// must exist right after the parameterless base constructor.
        /// </summary>
        public SlShipmentReceivingDistributionDetail(SlShipmentReceivingDistribution shipmentReceivingDistribution)
        {
            this.ShipmentReceivingDistribution = shipmentReceivingDistribution;
        }

        #endregion

        #region Enums

        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Hides the base Update; EnumMap.ByName maps the entity's result into this class's
        /// ValidationResult.
        /// </summary>
        public new ValidationResult Update(out List<String> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(base.Target.Update(out validationMessages));
        }

        #endregion

        #region Impicit

        /// <summary>
        /// Unwrapping hands back the held entity itself, not a copy.
        /// </summary>
        public static implicit operator ShipmentReceivingDistributionDetail(SlShipmentReceivingDistributionDetail slObject) { return slObject == null ? null : slObject.Target; }

        /// <summary>
        /// Null stays null; any other entity gets a fresh wrapper each time.
        /// </summary>
        public static implicit operator SlShipmentReceivingDistributionDetail(ShipmentReceivingDistributionDetail blObject) { return blObject == null ? null : new SlShipmentReceivingDistributionDetail(blObject); }

        #endregion
    }
}
