/*
 * Wraps a business-layer StockQueueDistribution, a stock queue entry. It is tied to a location
 * section, an optional batch and source account, and quantities in a unit and a base unit, along
 * with event and user details. All properties read and write straight through the entity held in
 * Target. Only creation is supported: Create forwards to the entity, while Update and Archive
 * throw NotSupportedException, so entries cannot be changed or archived through this wrapper.
 * Implicit operators convert between wrapper and entity.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlStockQueueDistribution : SlObject<StockQueueDistribution>
    {
        #region Properties

        /// <summary>
        /// Has a setter that writes the entity's key directly.
        /// </summary>
        public int Id { get { return Target.Id; } set { Target.Id = value; } }

        public int StockQueueId
        {
            get { return Target.StockQueueId; }
            set { Target.StockQueueId = value; }
        }

        public int LocationSectionId
        {
            get { return Target.LocationSectionId; }
            set { Target.LocationSectionId = value; }
        }

        /// <summary>
        /// The nullable ids here and below may stay null; each setter stores the value as given,
        /// null included.
        /// </summary>
        public int? StockItemBatchId
        {
            get { return Target.StockItemBatchId; }
            set { Target.StockItemBatchId = value; }
        }

        public int? FromItemAccountId
        {
            get { return Target.FromItemAccountId; }
            set { Target.FromItemAccountId = value; }
        }

        /// <summary>
        /// No value here is derived from another: Quantity, BookedQuantity and the BaseUOM pair are
        /// all stored exactly as set.
        /// </summary>
        public Decimal? Quantity
        {
            get { return Target.Quantity; }
            set { Target.Quantity = value; }
        }

        public Decimal? BookedQuantity
        {
            get { return Target.BookedQuantity; }
            set { Target.BookedQuantity = value; }
        }

        public Int32? UnitOfMeasureId
        {
            get { return Target.UnitOfMeasureId; }
            set { Target.UnitOfMeasureId = value; }
        }

        public Decimal? BaseUOMQuantity
        {
            get { return Target.BaseUOMQuantity; }
            set { Target.BaseUOMQuantity = value; }
        }

        public Decimal? BaseUOMBookedQuantity
        {
            get { return Target.BaseUOMBookedQuantity; }
            set { Target.BaseUOMBookedQuantity = value; }
        }

        public Int32? BaseUnitOfMeasureId
        {
            get { return Target.BaseUnitOfMeasureId; }
            set { Target.BaseUnitOfMeasureId = value; }
        }

        /// <summary>
        /// EventId, EventDate and the two comment fields are stored independently; setting one does
        /// not fill the others.
        /// </summary>
        public int? EventId
        {
            get { return Target.EventId; }
            set { Target.EventId = value; }
        }

        public DateTime? EventDate
        {
            get { return Target.EventDate; }
            set { Target.EventDate = value; }
        }

        public string EventUserComment
        {
            get { return Target.EventUserComment; }
            set { Target.EventUserComment = value; }
        }

        public string EventSystemComment
        {
            get { return Target.EventSystemComment; }
            set { Target.EventSystemComment = value; }
        }

        public int? UserId
        {
            get { return Target.UserId; }
            set { Target.UserId = value; }
        }

        public String UserName
        {
            get { return Target.UserName; }
            set { Target.UserName = value; }
        }

        public int? DepartmentId
        {
            get { return Target.DepartmentId; }

            set { Target.DepartmentId = value; }
        }

        #endregion

        #region Constructors

        public SlStockQueueDistribution() { }

        public SlStockQueueDistribution(int id) : base(id) { }

        public SlStockQueueDistribution(StockQueueDistribution stockQueueDistribution) : base(stockQueueDistribution) { }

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
        /// Hides the base Create and maps the entity's result into the local enum through
        /// EnumMap.ByName.
        /// </summary>
        public new ValidationResult Create(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Create(out validationMessages));
        }

        /// <summary>
        /// Always throws NotSupportedException. Because new hides rather than overrides, a call
        /// made through a base-class reference reaches the base Update instead.
        /// </summary>
        public new ValidationResult Update(out List<string> validationMessages)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Also always throws, so archiving is not available through this type; the same hiding
        /// rule as Update applies to base-class references.
        /// </summary>
        public new ValidationResult Archive(out List<string> validationMessages)
        {
            throw new NotSupportedException();
        }



        #endregion

        #region Impicit

        /// <summary>
        /// Unwrapping returns the held entity itself, not a copy.
        /// </summary>
        public static implicit operator StockQueueDistribution(SlStockQueueDistribution slObject) { return slObject == null ? null : slObject.Target; }

        /// <summary>
        /// Null stays null; otherwise a new wrapper is built around the given entity.
        /// </summary>
        public static implicit operator SlStockQueueDistribution(StockQueueDistribution blObject) { return blObject == null ? null : new SlStockQueueDistribution(blObject); }

        #endregion
    }
}
