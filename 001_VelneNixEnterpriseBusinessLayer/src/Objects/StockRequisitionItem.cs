/*
 * Represents one line of a stock requisition, mapped to stockroom.StockRequisitionItem: the item,
 * its quantities, its price and discount, and a link to an earlier revision of the same line.
 * Editable fields pass straight through. Total, the remaining quantities and the item's names have
 * getters only, and nothing in the class assigns them. Child objects are reached lazily: the
 * distributions collection is built on first use and loaded only for a saved line.
 * Save(requisitionNumber, location) writes the line first and then each distribution, pointing
 * each one at the line's id. A nested comparer lets collections treat lines with equal ids as one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One line of a stock requisition.
    /// </summary>
    [Table("stockroom.StockRequisitionItem")]
    public class StockRequisitionItem : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("Comment")]
        private string comment;
        [Column("DateAuthorized")]
        private DateTime? dateAuthorized;
        [Column("Discount")]
        private decimal discount;
        private StockRequisitionItemDistributionCollection distributions;
        [VirtualColumn("IsExpirationDateRequired")]
        private bool isExpirationDateRequired;
        [VirtualColumn("IsIdentifierRequired")]
        private bool isIdentifierRequired;
        [VirtualColumn("IsServiceDateRequired")]
        private bool isServiceDateRequired;
        [Column("ItemAccountId")]
        private int itemAccountId;
        [VirtualColumn("ItemAccountName")]
        private string itemAccountName;
        [VirtualColumn("ItemDescription")]
        private string itemDescription;
        [Column("ItemId")]
        private int? itemId;
        [Column("ItemMakerId")]
        private int? itemMakerId;
        [VirtualColumn("ItemMakerName")]
        private string itemMakerName;
        [Column("Name")]
        private string name;
        /// <summary>
        /// Collection filtered by this line's id, built only for a saved line.
        /// </summary>
        private StockRequisitionItemCollection nextRevisions;
        private StockRequisitionItem previousRevision;
        /// <summary>
        /// Null and 0 both mean there is no earlier revision; PreviousRevision checks for both.
        /// </summary>
        [Column("PreviousRevisionId")]
        private int? previousRevisionId;
        [Column("Price")]
        private decimal price;
        [Column("PurchaseRequestOrderItemId")]
        private int? purchaseRequestOrderItemId;
        [Column("Quantity")]
        private decimal quantity;
        [Column("QuantityReceived")]
        private decimal quantityReceived;
        /// <summary>
        /// The two remaining quantities and Total have no setters here. Nothing in this class works
        /// them out from Quantity, QuantitySent or QuantityReceived.
        /// </summary>
        [VirtualColumn("QuantityRemainingToReceive")]
        private decimal quantityRemainingToReceive;
        [VirtualColumn("QuantityRemainingToSend")]
        private decimal quantityRemainingToSend;
        [Column("QuantitySent")]
        private decimal quantitySent;
        private StockRequisition stockRequisition;
        [Column("StockRequisitionId")]
        private int stockRequisitionId;
        [VirtualColumn("SupplierId")]
        private int? supplierId;
        [VirtualColumn("Total")]
        private decimal total;
        [Column("UnitOfMeasure")]
        private string unitOfMeasure;
        [Column("UnitOfMeasureId")]
        private int unitOfMeasureId;
        /// <summary>
        /// Written only by Save(requisitionNumber, location). Neither this field nor
        /// deliveryLocationId has a property.
        /// </summary>
        [Column("RequisitionNumber")]
        private string requisitionNumber;
        [Column("DeliveryLocationId")]
        private int? deliveryLocationId;

        #endregion

        #region Constructors

        public StockRequisitionItem()
        {
        }

        public StockRequisitionItem(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }

        public DateTime? DateAuthorized
        {
            get { return dateAuthorized; }
            set { dateAuthorized = value; }
        }

        public decimal Discount
        {
            get { return discount; }
            set { discount = value; }
        }

        public StockRequisitionItemDistributionCollection Distributions
        {
            get
            {
                // A saved line's distributions are read with it, when first asked for.
                if (distributions == null)
                {
                    // A new line (id 0) still gets an empty collection, which Save later walks.
                    // Loading is skipped because there is no id to filter by.
                    distributions = new StockRequisitionItemDistributionCollection(StockRequisitionItemDistributionCollection.Filter.ByStockRequisitionItem, id);
                    if (id != 0)
                        distributions.Load();
                }
                return distributions;
            }
            // Replacing the collection replaces the set of distributions that Save writes.
            set { distributions = value; }
        }

        public bool IsExpirationDateRequired => isExpirationDateRequired;

        public bool IsIdentifierRequired => isIdentifierRequired;

        public bool IsServiceDateRequired => isServiceDateRequired;

        public int ItemAccountId
        {
            get { return itemAccountId; }
            set { itemAccountId = value; }
        }

        public string ItemAccountName => itemAccountName;

        public string ItemDescription => itemDescription;

        public int? ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }

        public int? ItemMakerId
        {
            get { return itemMakerId; }
            set { itemMakerId = value; }
        }

        public string ItemMakerName => itemMakerName;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public StockRequisitionItemCollection NextRevisions
        {
            get
            {
                // Only a saved line gets a collection, and the getter does not load it. For a new
                // line it returns null, so callers must check before iterating.
                if (nextRevisions == null && Id != 0)
                {
                    nextRevisions = new StockRequisitionItemCollection(StockRequisitionItemCollection.Filter.ByStockRequisitionItem, Id);
                }

                return nextRevisions;
            }
            set { nextRevisions = value; }
        }

        public StockRequisitionItem PreviousRevision
        {
            get
            {
                // Built from the stored id on first read and then kept. There is no setter, so
                // changing PreviousRevisionId afterwards does not replace the cached line.
                if (previousRevision == null && previousRevisionId.HasValue && previousRevisionId.Value != 0)
                {
                    previousRevision = new StockRequisitionItem(previousRevisionId.Value);
                }

                return previousRevision;
            }
        }

        public int? PreviousRevisionId
        {
            get { return previousRevisionId; }
            set { previousRevisionId = value; }
        }

        public decimal Price
        {
            get { return price; }
            set { price = value; }
        }

        public int? PurchaseRequestOrderItemId
        {
            get { return purchaseRequestOrderItemId; }
            set { purchaseRequestOrderItemId = value; }
        }

        public decimal Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        public decimal QuantityReceived
        {
            get { return quantityReceived; }
            set { quantityReceived = value; }
        }

        public decimal QuantityRemainingToReceive => quantityRemainingToReceive;

        public decimal QuantityRemainingToSend => quantityRemainingToSend;

        public decimal QuantitySent
        {
            get { return quantitySent; }
            set { quantitySent = value; }
        }

        public StockRequisition StockRequisition
        {
            get
            {
                if (stockRequisition == null && stockRequisitionId != 0)
                {
                    stockRequisition = new StockRequisition(stockRequisitionId);
                }

                return stockRequisition;
            }
            set
            {
                stockRequisitionId = value?.Id ?? 0;
                stockRequisition = value;
            }
        }

        public int StockRequisitionId
        {
            get { return stockRequisitionId; }
            set { stockRequisitionId = value; }
        }

        public int? SupplierId => supplierId;

        public decimal Total => total;

        public string UnitOfMeasure
        {
            get { return unitOfMeasure; }
            set { unitOfMeasure = value; }
        }

        public int UnitOfMeasureId
        {
            get { return unitOfMeasureId; }
            set { unitOfMeasureId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Saves the line with the requisition's number and the location it goes to, then its
        /// distributions.
        /// </summary>
        public bool Save(string requisitionNumber, DeliveryLocation location)
        {
            // Both values are set before the write so they go out with the line. A null location
            // stores a null delivery location.
            this.requisitionNumber = requisitionNumber;
            deliveryLocationId = location?.Id;
            // A line with id 0 is inserted and any other is updated. If that write fails, no
            // distribution is touched.
            if (!(Id == 0 ? Save() : Update()))
            {
                return false;
            }

            foreach (StockRequisitionItemDistribution distribution in Distributions)
            {
                // Each distribution is pointed at this line just before it is written, so
                // distributions added while the line was unsaved pick up its id.
                distribution.StockRequisitionItemId = Id;
                // Stops at the first failed write and returns false. Nothing here undoes the line
                // or the distributions written before the failure.
                if (!(distribution.Id == 0 ? distribution.Save() : distribution.Update()))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Treats two lines as the same line when their ids match, whatever else differs.
        /// </summary>
        public class PrimaryEqualityComparer : IEqualityComparer<StockRequisitionItem>
        {
            public bool Equals(StockRequisitionItem x, StockRequisitionItem y)
            {
                // Only Id is compared, so two unsaved lines (both id 0) count as equal, and a set
                // or a Distinct call keeps just one of them.
                return x.Id == y.Id;
            }

            public int GetHashCode(StockRequisitionItem obj)
            {
                // Hashes by the same Id, so lines that Equals calls equal always get equal hash
                // codes.
                return obj.Id.GetHashCode();
            }
        }
    }
}
