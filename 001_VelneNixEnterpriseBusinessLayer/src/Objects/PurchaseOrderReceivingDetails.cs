/*
 * Holds one line of a receipt or return: which order line it concerns, the quantity moved, the
 * item's code and name and the unit of measure, stored in the PurchaseOrderReceivingDetails table.
 * The parent receipt is linked both by id and by a lazily built object, kept in step when the
 * object is set. The order number and the unit name are read-only here and have no setters.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// The quantity of one order line received or returned in a receipt.
    /// </summary>
    [Table("PurchaseOrderReceivingDetails")]
    public class PurchaseOrderReceivingDetails : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// No setter on Id, so a new line keeps 0 until the id constructor or the persistence layer
        /// supplies one.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [Column("ItemCode")]
        private string itemCode;
        [Column("ItemName")]
        private string itemName;
        /// <summary>
        /// Read-only value; OrderNumber has no setter, so this field is filled only from outside
        /// these properties.
        /// </summary>
        [VirtualColumn("OrderNumber")]
        private string orderNumber;
        /// <summary>
        /// Cached parent receipt; only purchaseOrderReceivingId is marked as a column.
        /// </summary>
        private PurchaseOrderReceiving purchaseOrderReceiving;
        [Column("PurchaseOrderReceivingId")]
        private int purchaseOrderReceivingId;
        /// <summary>
        /// The order line is kept as a bare id, with no object link.
        /// </summary>
        [Column("PurchaseRequestOrderItemId")]
        private int purchaseRequestOrderItemId;
        /// <summary>
        /// The quantity received or returned on this line.
        /// </summary>
        [Column("ReceivedQty")]
        private decimal receivedQty;
        /// <summary>
        /// Like orderNumber, exposed only through a getter.
        /// </summary>
        [VirtualColumn("UOM")]
        private string uOM;
        /// <summary>
        /// Nullable, so a line may carry no unit id at all.
        /// </summary>
        [Column("UOMId")]
        private int? uOMId;

        #endregion

        #region Constructors

        public PurchaseOrderReceivingDetails()
        {
        }

        public PurchaseOrderReceivingDetails(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string ItemCode
        {
            get { return itemCode; }
            set { itemCode = value; }
        }

        public string ItemName
        {
            get { return itemName; }
            set { itemName = value; }
        }

        public string OrderNumber => orderNumber;

        public PurchaseOrderReceiving PurchaseOrderReceiving
        {
            get
            {
                // The parent is created from its id on first read when none is cached and the id
                // isn't 0. Only the id is set on it, and Load is not called here.
                if (purchaseOrderReceiving == null && purchaseOrderReceivingId != 0)
                {
                    purchaseOrderReceiving = new PurchaseOrderReceiving(purchaseOrderReceivingId);
                }

                return purchaseOrderReceiving;
            }
            set
            {
                // Assigning null sets the id to 0. Writing PurchaseOrderReceivingId alone does not
                // replace a receipt already cached here.
                purchaseOrderReceivingId = value?.Id ?? 0;
                purchaseOrderReceiving = value;
            }
        }

        public int PurchaseOrderReceivingId
        {
            get { return purchaseOrderReceivingId; }
            set { purchaseOrderReceivingId = value; }
        }

        public int PurchaseRequestOrderItemId
        {
            get { return purchaseRequestOrderItemId; }
            set { purchaseRequestOrderItemId = value; }
        }

        public decimal ReceivedQty
        {
            get { return receivedQty; }
            set { receivedQty = value; }
        }

        public string UOM => uOM;

        public int? UOMId
        {
            get { return uOMId; }
            set { uOMId = value; }
        }

        #endregion
    }
}
