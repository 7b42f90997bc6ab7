/*
 * Wraps a business-layer StockItemBatch: a batch of stock with an identifier, expiry and received
 * dates, a quantity and initial pricing. It also implements ISinglePrimaryKeyEntity through a
 * settable Id. All properties read and write straight through the entity held in Target. A Filter
 * constructor lets the entity load itself from a lookup mode and arguments. Create and Update
 * forward to the entity and cast its result to the local enum.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlStockItemBatch : SlAuditBase<StockItemBatch>, ISinglePrimaryKeyEntity
    {
        #region Properties

        /// <summary>
        /// Has a setter that writes straight to the entity's key.
        /// </summary>
        public Int32 Id { get { return this.Target.Id; } set { this.Target.Id = value; } }

        public Int32 ExternalStockRequisitionItemId
        {
            get { return Target.ExternalStockRequisitionItemId; }
            set { Target.ExternalStockRequisitionItemId = value; }
        }

        public Int32 UnitOfMeasureId
        {
            get { return Target.UnitOfMeasureId; }
            set { Target.UnitOfMeasureId = value; }
        }

        public Int32? StockItemBatchParentId
        {
            get { return Target.StockItemBatchParentId; }
            set { Target.StockItemBatchParentId = value; }
        }

        public String BatchIdentifier
        {
            get { return Target.BatchIdentifier; }
            set { Target.BatchIdentifier = value; }
        }

        public DateTime? BatchExpirationDate
        {
            get { return Target.BatchExpirationDate; }
            set { Target.BatchExpirationDate = value; }
        }

        public DateTime? ReceivedDate
        {
            get { return Target.ReceivedDate; }
            set { Target.ReceivedDate = value; }
        }

        public String BatchComment
        {
            get { return Target.BatchComment; }
            set { Target.BatchComment = value; }
        }

        /// <summary>
        /// Quantity and the three Initial values are each stored as given; no property here derives
        /// one from another.
        /// </summary>
        public Decimal Quantity { get { return Target.Quantity; } set { Target.Quantity = value; } }

        public Decimal InitialUnitPrice { get { return Target.InitialUnitPrice; } set { Target.InitialUnitPrice = value; } }

        public Decimal InitialDiscount { get { return Target.InitialDiscount; } set { Target.InitialDiscount = value; } }

        public Decimal InitialTotalValue { get { return Target.InitialTotalValue; } set { Target.InitialTotalValue = value; } }

        #endregion

        #region Constructors

        public SlStockItemBatch() { }

        public SlStockItemBatch(Int32 Id) : base(Id) { }

        public SlStockItemBatch(StockItemBatch stockItemBatch) : base(stockItemBatch) { }

        #endregion

        #region Enums

        /// <summary>
        /// Create and Update cast the entity's result to this enum by numeric value, so
        /// NoPermissions, Error and Success (0, 1 and 2) must line up with the business result's
        /// values.
        /// </summary>
        public enum ValidationResult { NoPermissions, Error, Success }

        /// <summary>
        /// The constructor below casts this enum by numeric value, so FirstByUnitOfMeasure (0) and
        /// FirstByUnitOfMeasureType (1) must equal the StockItemBatch.Filter members with the same
        /// meaning.
        /// </summary>
        public enum Filter { FirstByUnitOfMeasure, FirstByUnitOfMeasureType }

        #endregion

        #region Constructors

        /// <summary>
        /// Assigns targetEntity directly instead of calling a base constructor; the entity's Filter
        /// constructor reads args, which pass through unchanged.
        /// </summary>
        public SlStockItemBatch(Filter filter, params object[] args)
        {
            this.targetEntity = new StockItemBatch((StockItemBatch.Filter)filter, args);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Hides the base Create; unlike the wrappers that use EnumMap.ByName, this converts the
        /// result with a plain cast.
        /// </summary>
        public new ValidationResult Create(out List<String> validationMessages)
        {
            return (ValidationResult)Target.Create(out validationMessages);
        }

        /// <summary>
        /// Hides the base Update and converts the result the same way as Create.
        /// </summary>
        public new ValidationResult Update(out List<String> validationMessages)
        {
            return (ValidationResult)Target.Update(out validationMessages);
        }

        #endregion

        #region Impicit

        public static implicit operator StockItemBatch(SlStockItemBatch slObject) { return slObject == null ? null : slObject.Target; }

        /// <summary>
        /// Null stays null; otherwise a new wrapper is built around the given entity.
        /// </summary>
        public static implicit operator SlStockItemBatch(StockItemBatch blObject) { return blObject == null ? null : new SlStockItemBatch(blObject); }

        #endregion
    }
}
