/*
 * Wraps a business-layer StockRequisitionItem, one line of a stock requisition, passing most
 * properties straight through to Target and exposing computed quantities and totals as read-only.
 * Items form a revision chain: PreviousRevision points back, and the NextRevisions collection,
 * reached through GeNextRevisions and the Add methods, points forward. Batch distributions are
 * handled the same way, and ExpiryDate is derived from them. Each Get method returns null for an
 * item whose Id is still 0. When asked to reload, a Get method returns null if the collection's
 * Load fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlStockRequisitionItem : SlObject<StockRequisitionItem>, ISinglePrimaryKeyEntity
    {
        #region Properties

        public int Id => Target.Id;

        public int StockRequisitionId
        {
            get { return Target.StockRequisitionId; }
            set { Target.StockRequisitionId = value; }
        }

        public int? ItemId
        {
            get { return Target.ItemId; }
            set { Target.ItemId = value; }
        }

        public string Name
        {
            get { return Target.Name; }
            set { Target.Name = value; }
        }

        public decimal Price
        {
            get { return Target.Price; }
            set { Target.Price = value; }
        }

        public decimal Discount
        {
            get { return Target.Discount; }
            set { Target.Discount = value; }
        }

        public string UnitOfMeasure
        {
            get { return Target.UnitOfMeasure; }
            set { Target.UnitOfMeasure = value; }
        }

        public int UnitOfMeasureId
        {
            get { return Target.UnitOfMeasureId; }
            set { Target.UnitOfMeasureId = value; }
        }

        public decimal Quantity
        {
            get { return Target.Quantity; }
            set { Target.Quantity = value; }
        }

        public decimal QuantitySent
        {
            get { return Target.QuantitySent; }
            set { Target.QuantitySent = value; }
        }

        public decimal QuantityReceived
        {
            get { return Target.QuantityReceived; }
            set { Target.QuantityReceived = value; }
        }

        /// <summary>
        /// Read-only: Total, like the remaining-quantity properties below, comes from the entity
        /// and cannot be set here.
        /// </summary>
        public decimal Total => base.Target.Total;

        public string ItemMakerName { get { return base.Target.ItemMakerName; } }

        public int? ItemMakerId
        { 
            get { return base.Target.ItemMakerId; }
            set { base.Target.ItemMakerId = value; }
        }

        public string Comment
        {
            get { return Target.Comment; }
            set { Target.Comment = value; }
        }

        public int? PreviousRevisionId
        {
            get { return Target.PreviousRevisionId; }
            set { Target.PreviousRevisionId = value; }
        }

        public DateTime? AuthorisationDate
        {
            // AuthorisationDate maps onto the entity's DateAuthorized, so the name differs between
            // the two layers.
            get { return Target.DateAuthorized; }
            set { Target.DateAuthorized = value; }
        }

        public decimal QuantityRemainingToSend => Target.QuantityRemainingToSend;

        public decimal QuantityRemainingToReceive => Target.QuantityRemainingToReceive;

        public int? SupplierId => Target.SupplierId;

        public string ItemDescription => Target.ItemDescription;


        public int? PurchaseRequestOrderItemId
        {
            get { return Target.PurchaseRequestOrderItemId; }
            set { Target.PurchaseRequestOrderItemId = value; }
        }

        public int ItemAccountId
        {
            get { return Target.ItemAccountId; }
            set { Target.ItemAccountId = value; }
        }

        public string ItemAccountName => Target.ItemAccountName;

        public bool IsExpirationDateRequired => Target.IsExpirationDateRequired;

        public bool IsServiceDateRequired => base.Target.IsServiceDateRequired;

        public bool IsIdentifierRequired => base.Target.IsIdentifierRequired;


        public DateTime? ExpiryDate
        {
            get
            {
                // Passes reload as true, so every read of ExpiryDate reloads the distributions
                // from the entity before reading them.
                var distributions = GetStockRequisitionItemDistributions(true);

                // Uses the batch expiration date of the first distribution only. The result is
                // null when the item is unsaved (Id 0), when the reload fails, or when there are
                // no distributions.
                return distributions?.FirstOrDefault()?.BatchExpirationDate;
            }
        }
        #endregion

        #region Property Links

        public SlStockRequisition StockRequisition
        {
            get { return (SlStockRequisition)base.Target.StockRequisition; }
            set { base.Target.StockRequisition = value; }
        }

        /// <summary>
        /// Read-only link; this class changes the back link only through PreviousRevisionId.
        /// </summary>
        public SlStockRequisitionItem PreviousRevision => (SlStockRequisitionItem)base.Target.PreviousRevision;


        #endregion

        #region NextRevision Links

        /// <summary>
        /// Has three outcomes. It returns null when the item has no Id yet. With reload false, it
        /// wraps the collection currently on the entity as it is. With reload true, it wraps the
        /// collection after Load succeeds, or returns null when Load returns false.
        /// </summary>
        public IEnumerable<SlStockRequisitionItem> GeNextRevisions(bool reload = false)
        {
            if (Target.Id == 0) return null;

            return  !reload
                ? SlStockRequisitionItemCollection.FillList(Target.NextRevisions)
                : Target.NextRevisions.Load()
                ? SlStockRequisitionItemCollection.FillList(Target.NextRevisions)
                : null;
        }

        /// <summary>
        /// Like AddNextRevision, this creates the collection when it is null.
        /// </summary>
        public void AddNextRevisions(IEnumerable<SlStockRequisitionItem> items, bool clear = false)
        {
            if (Target.NextRevisions == null) Target.NextRevisions = new StockRequisitionItemCollection();
            // The clear flag is passed on to AddItems unchanged.
            SlStockRequisitionItemCollection.AddItems(Target.NextRevisions, items, clear);
        }

        public void AddNextRevision(SlStockRequisitionItem item)
        {
            if (Target.NextRevisions == null) Target.NextRevisions = new StockRequisitionItemCollection();
            // The item reaches the entity collection through this class's implicit conversion to
            // StockRequisitionItem, so a null item converts to a null entity.
            Target.NextRevisions.Add(item);
        }

        #endregion

        #region StockRequisitionItemDistribution Links

        /// <summary>
        /// Same three outcomes as GeNextRevisions, applied to the distributions collection.
        /// </summary>
        public IEnumerable<SlStockRequisitionItemDistribution> GetStockRequisitionItemDistributions(bool reload = false)
        {
            if (Target.Id == 0)
                return null;

            return !reload ?
                SlStockRequisitionItemDistributionCollection.FillList(Target.Distributions) :
                Target.Distributions.Load() ?
                SlStockRequisitionItemDistributionCollection.FillList(Target.Distributions) :
                null;
        }

        public void AddStockRequisitionItemDistributions(IEnumerable<SlStockRequisitionItemDistribution> items, bool clear = false)
        {
            // Created on demand, so adding to an item whose collection was never set does not hit
            // a null collection.
            if (Target.Distributions == null)
                Target.Distributions = new StockRequisitionItemDistributionCollection();

            SlStockRequisitionItemDistributionCollection.AddItems(Target.Distributions, items, clear);
        }

        public void AddStockRequisitionItemDistribution(SlStockRequisitionItemDistribution item)
        {
            if (Target.Distributions == null)
                Target.Distributions = new StockRequisitionItemDistributionCollection();

            Target.Distributions.Add(item);
        }

        public void RemoveStockRequisitionItemDistribution(SlStockRequisitionItemDistribution item)
        {
            // Does nothing when the collection was never created.
            Target.Distributions?.Remove(item);
        }
        #endregion

        #region Constructors

        public SlStockRequisitionItem()
        {
        }

        public SlStockRequisitionItem(int id)
            : base(id)
        {
        }

       /// <summary>
       /// Wraps an existing entity; the implicit conversion from StockRequisitionItem uses this
       /// constructor.
       /// </summary>
       protected internal SlStockRequisitionItem(StockRequisitionItem item) :
            base(item)
        {

        }

        #endregion

        #region Conversion Operators

        public static implicit operator StockRequisitionItem(SlStockRequisitionItem slItem)
        {
            // A null wrapper gives a null entity.
            return slItem?.Target;
        }

        public static implicit operator SlStockRequisitionItem(StockRequisitionItem item)
        {
            // Every conversion of a non-null entity builds a new wrapper.
            return item != null ? new SlStockRequisitionItem(item) : null;
        }
        #endregion
    }
}
