/*
 * Wraps a business-layer ShipmentReceiving entity for the service layer. Every property reads and
 * writes straight through the entity held in Target, so the wrapper keeps no state of its own. Its
 * receiving distributions are handed out as service-layer wrappers, which
 * SlShipmentReceivingDistributionCollection builds from the entity's collection. The add methods
 * create that collection on first use. Update and Save forward to the entity, and the two implicit
 * operators let callers move freely between wrapper and entity.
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
    public class SlShipmentReceiving : SlAuditBase<ShipmentReceiving>
    {
        #region Properties

        /// <summary>
        /// Read-only here; the value comes from the entity, and the distribution methods below
        /// treat 0 as a receiving that is not yet stored.
        /// </summary>
        public int Id { get { return this.Target.Id; } }

        public int ShipmentId
        {
            get { return base.Target.ShipmentId; }
            set { base.Target.ShipmentId = value; }
        }

        public int ReceivingNumber
        {
            get { return base.Target.ReceivingNumber; }
            set { base.Target.ReceivingNumber = value; }
        }

        public DateTime ReceivingDate
        {
            get { return base.Target.ReceivingDate; }
            set { base.Target.ReceivingDate = value; }
        }

        public String createdByName { get { return base.Target.CreatedByName; } set { base.Target.CreatedByName = value; } }

        public int StockRequisitionId {
			get { return base.Target.StockRequisitionId; }
			set { base.Target.StockRequisitionId = value; }
		}

        #endregion

        #region Objects Properties

        /// <summary>
        /// Reading casts the entity's Shipment to its service-layer wrapper, and writing hands the
        /// wrapper to the entity's property; no reference is kept in this class.
        /// </summary>
        public SlShipment Shipment
        {
            get { return (SlShipment)base.Target.Shipment; }
            set { base.Target.Shipment = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns stored distributions as wrappers. An unsaved receiving (Id 0) gives null even
        /// when distributions were added in memory; GetCurrentShipmentReceivingDistributions
        /// returns those.
        /// </summary>
        public IEnumerable<SlShipmentReceivingDistribution> GetShipmentReceivingDistributions(bool reload = false)
        {
            if (base.Target.Id == 0) { return null; }

            // Without reload, the collection the entity already holds is wrapped as it stands and
            // Load is never called.
            if (!reload) { return SlShipmentReceivingDistributionCollection.FillList(base.Target.ReceivingDistributions); }

            // With reload, Load refreshes the collection first; if Load returns false, the method
            // falls through and returns null rather than the old items.
            if (base.Target.ReceivingDistributions.Load()) { return SlShipmentReceivingDistributionCollection.FillList(base.Target.ReceivingDistributions); }

            return null;
        }

        /// <summary>
        /// Wraps whatever is in memory, including items added before the receiving was saved; it
        /// returns null only when the entity has no collection yet.
        /// </summary>
        public IEnumerable<SlShipmentReceivingDistribution> GetCurrentShipmentReceivingDistributions()
        {
            if (base.Target.ReceivingDistributions == null) { return null; }

            return SlShipmentReceivingDistributionCollection.FillList(base.Target.ReceivingDistributions);
        }

        public void AddShipmentReceivingDistributions(IEnumerable<SlShipmentReceivingDistribution> items, bool clear = false)
        {
            // Lazy creation lets the first add work on a new receiving whose collection was never
            // set; the clear flag goes to AddItems unchanged.
            if (base.Target.ReceivingDistributions == null) { base.Target.ReceivingDistributions = new ShipmentReceivingDistributionCollection(); }

            SlShipmentReceivingDistributionCollection.AddItems(base.Target.ReceivingDistributions, items, clear);
        }

        public void AddShipmentReceivingDistribution(SlShipmentReceivingDistribution item)
        {
            if (base.Target.ReceivingDistributions == null) { base.Target.ReceivingDistributions = new ShipmentReceivingDistributionCollection(); }

            base.Target.ReceivingDistributions.Add(item);
        }

        /// <summary>
        /// Does nothing when no collection exists, so removing from a fresh receiving raises no
        /// error.
        /// </summary>
        public void RemoveShipmentReceivingDistribution(SlShipmentReceivingDistribution item)
        {
            if (base.Target.ReceivingDistributions != null) { base.Target.ReceivingDistributions.Remove(item); }
        }

        #endregion

        #region Constructors

        public SlShipmentReceiving() { }

        public SlShipmentReceiving(int id)
            : base(id) { }

        public SlShipmentReceiving(ShipmentReceiving shipmentReceiving) : base(shipmentReceiving) { }
        /// <summary>
        /// Writes through the Shipment property, so the entity in Target must exist as soon as the
        /// parameterless base constructor returns.
        /// </summary>
        public SlShipmentReceiving(SlShipment Shipment)
        {
            this.Shipment = Shipment;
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
        /// Hides the base Update; EnumMap.ByName turns the entity's result into this class's
        /// ValidationResult, and the validation messages come straight from the entity.
        /// </summary>
        public new ValidationResult Update(out List<String> validationMessages)
		{
			return EnumMap.ByName<ValidationResult>(base.Target.Update(out validationMessages));
		}

        /// <summary>
        /// The default guid is Guid.Empty; the guid and the boolean outcome both pass through the
        /// entity's Save unchanged.
        /// </summary>
        public Boolean Save(out List<String> validationMessages, Guid guid = new Guid())
        {
            return base.Target.Save(out validationMessages, guid);
        }

        #endregion

        #region Impicit

        /// <summary>
        /// Unwrapping returns the very entity the wrapper holds, so a change made on either side is
        /// seen by both.
        /// </summary>
        public static implicit operator ShipmentReceiving(SlShipmentReceiving slObject) { return slObject == null ? null : slObject.Target; }

        /// <summary>
        /// Each conversion builds a new wrapper, so converting one entity twice gives two wrappers
        /// that are not reference-equal; null maps to null.
        /// </summary>
        public static implicit operator SlShipmentReceiving(ShipmentReceiving blObject) { return blObject == null ? null : new SlShipmentReceiving(blObject); }

        #endregion
    }
}
