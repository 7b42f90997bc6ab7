/*
 * Holds one row of the PurchaseOrderItemDetails table: the quantities received and invoiced and
 * the money totals of a single purchase order line, kept as plain stored values. Two links, to the
 * order and to the order line, each pair an id mapped to the row with an object that is not
 * mapped. Setting either object writes its id. Reading either object builds it from the id the
 * first time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// Summary figures of a purchase order line.
    /// </summary>
    [Table("PurchaseOrderItemDetails")]
    public class PurchaseOrderItemDetails : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Read-only through Id; only the id constructor or the persistence layer sets it, and a
        /// default-constructed row has 0.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        private PurchaseRequestOrder purchaseOrder;
        [Column("PurchaseOrderId")]
        private int purchaseOrderId;
        /// <summary>
        /// Cached line object; only purchaseOrderItemId below is mapped to a column.
        /// </summary>
        private PurchaseRequestOrderItem purchaseOrderItem;
        [Column("PurchaseOrderItemId")]
        private int purchaseOrderItemId;
        [Column("QtyReceivedInvoiced")]
        private decimal qtyReceivedInvoiced;
        [Column("QtyReceivedNotInvoiced")]
        private decimal qtyReceivedNotInvoiced;
        [Column("TotaInvoiced")]
        private decimal totaInvoiced;
        [Column("TotalNotInvoiced")]
        private decimal totalNotInvoiced;
        [Column("TotalReceivedNotInvoiced")]
        private decimal totalReceivedNotInvoiced;

        #endregion

        #region Constructors

        public PurchaseOrderItemDetails()
        {
        }

        public PurchaseOrderItemDetails(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public PurchaseRequestOrder PurchaseOrder
        {
            get
            {
                // Built from the id only when none is cached and the id is non-zero, so an
                // unlinked row gives null. The new order holds only its id, because nothing here
                // calls Load on it.
                if (purchaseOrder == null && purchaseOrderId != 0)
                {
                    purchaseOrder = new PurchaseRequestOrder(purchaseOrderId);
                }

                return purchaseOrder;
            }
            set
            {
                // A null order resets the id to 0. Assigning PurchaseOrderId by itself does not
                // replace an order already cached.
                purchaseOrderId = value?.Id ?? 0;
                purchaseOrder = value;
            }
        }

        public int PurchaseOrderId
        {
            get { return purchaseOrderId; }
            set { purchaseOrderId = value; }
        }

        public PurchaseRequestOrderItem PurchaseOrderItem
        {
            get
            {
                // Same rule as the order link: an id of 0 yields null, and the line object is
                // created with its id only and is not loaded here.
                if (purchaseOrderItem == null && purchaseOrderItemId != 0)
                {
                    purchaseOrderItem = new PurchaseRequestOrderItem(purchaseOrderItemId);
                }

                return purchaseOrderItem;
            }
            set
            {
                // Keeps purchaseOrderItemId equal to the assigned line's Id, or 0 for null. The id
                // setter alone leaves a cached line object unchanged.
                purchaseOrderItemId = value?.Id ?? 0;
                purchaseOrderItem = value;
            }
        }

        public int PurchaseOrderItemId
        {
            get { return purchaseOrderItemId; }
            set { purchaseOrderItemId = value; }
        }

        public decimal QtyReceivedInvoiced
        {
            get { return qtyReceivedInvoiced; }
            set { qtyReceivedInvoiced = value; }
        }

        public decimal QtyReceivedNotInvoiced
        {
            get { return qtyReceivedNotInvoiced; }
            set { qtyReceivedNotInvoiced = value; }
        }

        public decimal TotaInvoiced
        {
            get { return totaInvoiced; }
            set { totaInvoiced = value; }
        }

        public decimal TotalNotInvoiced
        {
            get { return totalNotInvoiced; }
            set { totalNotInvoiced = value; }
        }

        public decimal TotalReceivedNotInvoiced
        {
            get { return totalReceivedNotInvoiced; }
            set { totalReceivedNotInvoiced = value; }
        }

        #endregion
    }
}
