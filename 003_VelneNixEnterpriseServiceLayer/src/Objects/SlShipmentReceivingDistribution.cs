/*
 * Wraps a business-layer ShipmentReceivingDistribution, which links a shipment receiving to a
 * shipment item distribution and carries a quantity. Properties pass straight through to the
 * entity held in Target. Detail rows are handed out as SlShipmentReceivingDistributionDetail
 * wrappers built by SlShipmentReceivingDistributionDetailCollection. The add methods create the
 * detail collection on first use. Update forwards to the entity and maps its result into the local
 * ValidationResult.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlShipmentReceivingDistribution : SlAuditBase<ShipmentReceivingDistribution>
    {
        #region Properties

        public int Id { get { return this.Target.Id; } }

        public int ShipmentReceivingId
        {
            get { return base.Target.ShipmentReceivingId; }
            set { base.Target.ShipmentReceivingId = value; }
        }

        public int ShipmentItemDistributionId
        {
            get { return base.Target.ShipmentItemDistributionId; }
            set { base.Target.ShipmentItemDistributionId = value; }
        }

        public decimal Quantity
        {
            get { return base.Target.Quantity; }
            set { base.Target.Quantity = value; }
        }

        #endregion

        #region Objects Properties

        /// <summary>
        /// Reads and writes go through the entity's ShipmentReceiving member; this wrapper stores
        /// no parent reference of its own.
        /// </summary>
        public SlShipmentReceiving ShipmentReceiving
        {
            get { return (SlShipmentReceiving)base.Target.ShipmentReceiving; }
            set { base.Target.ShipmentReceiving = value; }
        }

        public SlShipmentItemDistribution ShipmentItemDistribution
        {
            get { return (SlShipmentItemDistribution)base.Target.ShipmentItemDistribution; }
            set { base.Target.ShipmentItemDistribution = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Unlike SlShipmentReceiving.GetShipmentReceivingDistributions, every path here ends by
        /// wrapping the entity's current detail collection; Id and reload only decide whether Load
        /// runs first.
        /// </summary>
        public IEnumerable<SlShipmentReceivingDistributionDetail> GetShipmentReceivingDistributionDetails(bool reload = false)
        {
            // An unsaved row (Id 0) never calls Load, even when reload is true.
            if (base.Target.Id == 0) { return SlShipmentReceivingDistributionDetailCollection.FillList(base.Target.ShipmentReceivingDistributionDetails); }

            if (!reload) { return SlShipmentReceivingDistributionDetailCollection.FillList(base.Target.ShipmentReceivingDistributionDetails); }

            // When Load returns false, the final return still wraps the collection as it was, so
            // the caller cannot tell a failed reload from a successful one.
            if (base.Target.ShipmentReceivingDistributionDetails.Load()) { return SlShipmentReceivingDistributionDetailCollection.FillList(base.Target.ShipmentReceivingDistributionDetails); }

            return SlShipmentReceivingDistributionDetailCollection.FillList(base.Target.ShipmentReceivingDistributionDetails);
        }

        public void AddShipmentReceivingDistributionDetails(IEnumerable<SlShipmentReceivingDistributionDetail> items, bool clear = false)
        {
            // Lazy creation lets the first add work on a new distribution; the clear flag is
            // forwarded to AddItems unchanged.
            if (base.Target.ShipmentReceivingDistributionDetails == null) { base.Target.ShipmentReceivingDistributionDetails = new ShipmentReceivingDistributionDetailCollection(); }

            SlShipmentReceivingDistributionDetailCollection.AddItems(base.Target.ShipmentReceivingDistributionDetails, items, clear);
        }

        public void AddShipmentReceivingDistributionDetail(SlShipmentReceivingDistributionDetail item)
        {
            // Uses the same lazy creation as the bulk add, so either add method can be called
            // first on a fresh object.
            if (base.Target.ShipmentReceivingDistributionDetails == null) { base.Target.ShipmentReceivingDistributionDetails = new ShipmentReceivingDistributionDetailCollection(); }

            base.Target.ShipmentReceivingDistributionDetails.Add(item);
        }

        #endregion

        #region Constructors

        public SlShipmentReceivingDistribution() { }

        public SlShipmentReceivingDistribution(int id)
            : base(id) { }

        public SlShipmentReceivingDistribution(ShipmentReceivingDistribution shipmentReceivingDistribution) : base(shipmentReceivingDistribution) { }

        /// <summary>
        /// Writes through ShipmentReceiving, so the entity in Target must exist once the
        /// parameterless base constructor returns.
        /// </summary>
        public SlShipmentReceivingDistribution(SlShipmentReceiving shipmentReceiving)
        {
            this.ShipmentReceiving = shipmentReceiving;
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
        /// Hides the base Update and turns the entity's result into the local enum with
        /// EnumMap.ByName; messages come straight from the entity.
        /// </summary>
        public new ValidationResult Update(out List<String> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(base.Target.Update(out validationMessages));
        }

        #endregion

        #region Impicit

        /// <summary>
        /// Returns the held entity itself, so edits made through the wrapper and through the entity
        /// affect the same object.
        /// </summary>
        public static implicit operator ShipmentReceivingDistribution(SlShipmentReceivingDistribution slObject) { return slObject == null ? null : slObject.Target; }

        /// <summary>
        /// Null maps to null; any other entity gets a new wrapper on every conversion.
        /// </summary>
        public static implicit operator SlShipmentReceivingDistribution(ShipmentReceivingDistribution blObject) { return blObject == null ? null : new SlShipmentReceivingDistribution(blObject); }

        #endregion
    }
}
