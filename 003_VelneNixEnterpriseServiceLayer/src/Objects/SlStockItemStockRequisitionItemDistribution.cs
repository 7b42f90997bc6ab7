/*
 * Wraps a business-layer StockItemStockRequisitionItemDistribution, which pairs a stock item
 * distribution with a stock requisition item distribution. Only the two link ids can be set.
 * Quantity, booked and available amounts, location section and batch data are read-only views of
 * the entity held in Target. A Filter constructor loads the entity through one of two lookups.
 * Update takes a changes string and forwards it to the entity.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlStockItemStockRequisitionItemDistribution : SlObject<StockItemStockRequisitionItemDistribution>
    {
        #region Properties

        /// <summary>
        /// Has no setter, so it only ever reflects whatever the entity holds.
        /// </summary>
        public Int32 Id { get { return base.Target.Id; } }
        public Int32 StockItemDistributionId
        {
            get { return base.Target.StockItemDistributionId; }
            set { base.Target.StockItemDistributionId = value; }
        }

        public Int32 StockRequisitionItemDistributionId
        {
            get { return base.Target.StockRequisitionItemDistributionId; }
            set { base.Target.StockRequisitionItemDistributionId = value; }
        }

        /// <summary>
        /// This property and the ones below it have no setters, so this wrapper cannot change them
        /// directly.
        /// </summary>
        public Decimal Quantity { get { return base.Target.Quantity; } }

        public Decimal BookedQuantity { get { return base.Target.BookedQuantity; } }

        public Decimal AvailableQuantity { get { return base.Target.AvailableQuantity; } }

        public Int32 LocationSectionId { get { return base.Target.LocationSectionId; } }

        public DateTime? BatchExpirationDate { get { return base.Target.BatchExpirationDate; } }

        public String BatchIdentifier { get { return base.Target.BatchIdentifier; } }
        #endregion

        #region Enums
        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success
        }

        /// <summary>
        /// The constructor casts this enum by numeric value, so ByStockRequisitionDistribution (0)
        /// and ByItemDistribution (1) must equal the business filter members with the same meaning.
        /// </summary>
        public enum Filter
        {
            ByStockRequisitionDistribution,
            ByItemDistribution
        }
        #endregion

        #region Constructors

        public SlStockItemStockRequisitionItemDistribution() { }

        public SlStockItemStockRequisitionItemDistribution(Int32 id) : base(id) { }

        public SlStockItemStockRequisitionItemDistribution(StockItemStockRequisitionItemDistribution stockItemStockRequisitionItemDistribution) : base(stockItemStockRequisitionItemDistribution) { }

        /// <summary>
        /// Assigns targetEntity directly; args are handed to the entity's Filter constructor
        /// unchanged.
        /// </summary>
        public SlStockItemStockRequisitionItemDistribution(Filter filter, params object[] args)
        {
            this.targetEntity = new StockItemStockRequisitionItemDistribution((StockItemStockRequisitionItemDistribution.Filter)filter, args);
        }


        #endregion

        #region Public Methods

        /// <summary>
        /// Not marked new, so it is an overload next to any base Update; the changes string goes to
        /// the entity as is, and the result is mapped with EnumMap.ByName.
        /// </summary>
        public ValidationResult Update(String changes, out List<String> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(base.Target.Update(changes, out validationMessages));
        }

        #endregion

        #region Impicit

        /// <summary>
        /// Unwrapping returns the held entity itself, not a copy.
        /// </summary>
        public static implicit operator StockItemStockRequisitionItemDistribution(SlStockItemStockRequisitionItemDistribution slObject) { return slObject == null ? null : slObject.Target; }

        /// <summary>
        /// Null stays null; otherwise a new wrapper is built on every conversion.
        /// </summary>
        public static implicit operator SlStockItemStockRequisitionItemDistribution(StockItemStockRequisitionItemDistribution blObject) { return blObject == null ? null : new SlStockItemStockRequisitionItemDistribution(blObject); }

        #endregion

    }
}
