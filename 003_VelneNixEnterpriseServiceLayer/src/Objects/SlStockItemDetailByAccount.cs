/*
 * Wraps a business-layer StockItemDetailByAccount, which holds per-account stock figures for one
 * stock item. These are minimum, maximum and reorder quantities, plus requested, booked and sent
 * amounts in a base unit of measure. Every property reads and writes straight through the entity
 * held in Target. The Filter constructor lets the entity load itself through its single
 * ByItemLocationAndAccount lookup. Create and Update forward to the entity and map its results
 * with EnumMap.ByName.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlStockItemDetailByAccount : SlAuditBase<StockItemDetailByAccount>, ISinglePrimaryKeyEntity
    {
        #region Properties

        public Int32 Id { get { return this.Target.Id; } set { this.Target.Id = value; } }

        public Int32 StockItemId { get { return base.Target.StockItemId; } set { base.Target.StockItemId = value; } }

        public Int32 ItemAccountId { get { return base.Target.ItemAccountId; } set { base.Target.ItemAccountId = value; } }

        /// <summary>
        /// RangeAttribute acts only when DataAnnotations validation runs; the setter itself accepts
        /// any value. Null passes the check, 0 and 999999999.99 fall inside the range, and -1 fails
        /// it.
        /// </summary>
        [Range(0d, 999999999.99d)]
        public Decimal? MinQty
        {
            get { return base.Target.MinQty; }
            set { base.Target.MinQty = value; }
        }

        /// <summary>
        /// Has the same bounds as MinQty; the attribute checks each value on its own, not against
        /// MinQty.
        /// </summary>
        [Range(0d, 999999999.99d)]
        public Decimal? MaxQty
        {
            get { return base.Target.MaxQty; }
            set { base.Target.MaxQty = value; }
        }

        /// <summary>
        /// Also bounded to 0 through 999999999.99 when validated; null is allowed.
        /// </summary>
        [Range(0d, 999999999.99d)]
        public Decimal? PointOfReorderQty
        {
            get { return base.Target.PointOfReorderQty; }
            set { base.Target.PointOfReorderQty = value; }
        }

        /// <summary>
        /// The base-UOM figures from here down carry no range attribute, so validation leaves them
        /// unchecked, negative values included.
        /// </summary>
        public Decimal? RequestedFromBaseUOMQuantity { get { return base.Target.RequestedFromBaseUOMQuantity; } set { base.Target.RequestedFromBaseUOMQuantity = value; } }

        public Decimal? RequestedByBaseUOMQuantity { get { return base.Target.RequestedByBaseUOMQuantity; } set { base.Target.RequestedByBaseUOMQuantity = value; } }

        public Int32? BaseUOMId { get { return base.Target.BaseUOMId; } set { base.Target.BaseUOMId = value; } }

        public Decimal? BaseUOMQuantity { get { return base.Target.BaseUOMQuantity; } set { base.Target.BaseUOMQuantity = value; } }

        public Decimal? BaseUOMBookedQuantity { get { return base.Target.BaseUOMBookedQuantity; } set { base.Target.BaseUOMBookedQuantity = value; } }

        public Decimal? BaseUOMSentTo { get { return base.Target.BaseUOMSentTo; } set { base.Target.BaseUOMSentTo = value; } }

        #endregion

        #region Enums

        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success
        }

        /// <summary>
        /// The constructor casts this enum by numeric value, so its only member,
        /// ByItemLocationAndAccount (0), must match the business filter member with that meaning.
        /// </summary>
        public enum Filter
        {
            ByItemLocationAndAccount
        }

        #endregion

        #region Constructors

        public SlStockItemDetailByAccount() { }

        public SlStockItemDetailByAccount(Int32 id) : base(id) { }

        /// <summary>
        /// protected internal limits direct wrapping to this assembly and to subclasses; other
        /// callers get a wrapper through the implicit conversion below.
        /// </summary>
        protected internal SlStockItemDetailByAccount(StockItemDetailByAccount item) : base(item) { }

        /// <summary>
        /// Assigns targetEntity directly; args reach the entity's Filter constructor unchanged.
        /// </summary>
        public SlStockItemDetailByAccount(Filter filter, params object[] args)
        {
            this.targetEntity = new StockItemDetailByAccount((StockItemDetailByAccount.Filter)filter, args);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Hides the base Create; the entity's result goes through EnumMap.ByName into this class's
        /// ValidationResult.
        /// </summary>
        public new ValidationResult Create(out List<String> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Create(out validationMessages));
        }

        /// <summary>
        /// Hides the base Update and maps the result the same way as Create.
        /// </summary>
        public new ValidationResult Update(out List<String> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(base.Target.Update(out validationMessages));
        }

        #endregion

        #region Impicit

        public static implicit operator StockItemDetailByAccount(SlStockItemDetailByAccount slItem) { return slItem == null ? null : slItem.Target; }

        /// <summary>
        /// Null stays null; otherwise a new wrapper is built through the protected internal
        /// constructor.
        /// </summary>
        public static implicit operator SlStockItemDetailByAccount(StockItemDetailByAccount item) { return item == null ? null : new SlStockItemDetailByAccount(item); }

        #endregion
    }
}
