/*
 * Holds one row of the PurchaseOrderDetails table, keyed by its own id: a purchase order's
 * quantities ordered, received and invoiced, and its money totals received, invoiced, approved and
 * not invoiced. Each figure is a plain stored value, and nothing here computes one from another.
 * The only behaviour is the link to the order, which keeps the order's id and the order object in
 * step when set, and builds the object from the id on first read.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// Summary figures of a purchase order.
    /// </summary>
    [Table("PurchaseOrderDetails")]
    public class PurchaseOrderDetails : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Id has no setter, so the key comes only from the id constructor or from whatever fills
        /// this field; the default constructor leaves it 0.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Cached order object; it carries no Column attribute, unlike purchaseOrderId, the value
        /// mapped to the row.
        /// </summary>
        private PurchaseRequestOrder purchaseOrder;
        [Column("PurchaseOrderId")]
        private int purchaseOrderId;
        [Column("Qty")]
        private decimal qty;
        [Column("QtyReceived")]
        private decimal qtyReceived;
        [Column("QtyReceivedInvoiced")]
        private decimal qtyReceivedInvoiced;
        [Column("QtyReceivedNotInvoiced")]
        private decimal qtyReceivedNotInvoiced;
        [Column("TotalInvoiced")]
        private decimal totalInvoiced;
        [Column("TotalInvoicedApproved")]
        private decimal totalInvoicedApproved;
        [Column("TotalNotInvoiced")]
        private decimal totalNotInvoiced;
        [Column("TotalReceived")]
        private decimal totalReceived;
        [Column("TotalReceivedNotInvoiced")]
        private decimal totalReceivedNotInvoiced;

        #endregion

        #region Constructors

        public PurchaseOrderDetails()
        {
        }

        public PurchaseOrderDetails(int id)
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
                // The object is built only when none is cached and the id isn't 0, so an unlinked
                // row returns null. It carries just the id, as no Load is called here, and its
                // other fields stay unset until the caller loads it.
                if (purchaseOrder == null && purchaseOrderId != 0)
                {
                    purchaseOrder = new PurchaseRequestOrder(purchaseOrderId);
                }

                return purchaseOrder;
            }
            set
            {
                // Setting null resets the id to 0, and setting an order copies its Id. Setting
                // PurchaseOrderId directly leaves an order already cached here in place, so this
                // getter keeps returning that object.
                purchaseOrderId = value?.Id ?? 0;
                purchaseOrder = value;
            }
        }

        public int PurchaseOrderId
        {
            get { return purchaseOrderId; }
            set { purchaseOrderId = value; }
        }

        public decimal Qty
        {
            get { return qty; }
            set { qty = value; }
        }

        public decimal QtyReceived
        {
            get { return qtyReceived; }
            set { qtyReceived = value; }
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

        public decimal TotalInvoiced
        {
            get { return totalInvoiced; }
            set { totalInvoiced = value; }
        }

        public decimal TotalInvoicedApproved
        {
            get { return totalInvoicedApproved; }
            set { totalInvoicedApproved = value; }
        }

        public decimal TotalNotInvoiced
        {
            get { return totalNotInvoiced; }
            set { totalNotInvoiced = value; }
        }

        public decimal TotalReceived
        {
            get { return totalReceived; }
            set { totalReceived = value; }
        }

        public decimal TotalReceivedNotInvoiced
        {
            get { return totalReceivedNotInvoiced; }
            set { totalReceivedNotInvoiced = value; }
        }

        #endregion
    }
}
