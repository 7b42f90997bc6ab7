/*
 * Represents a single line of a purchase request order and maps its fields to table columns, with
 * further values marked as virtual columns. The order, charge-to, tax and previous revision are
 * built lazily from their stored ids and cached. Their object setters write the id too, while the
 * plain id setters leave any cached object as it is. Works-order data is read on demand only for a
 * line that already has an id. User-defined attributes exist only while their container definition
 * is active.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One line of a purchase requisition or order.
    /// </summary>
    [Table("PurchaseRequestOrderItem")]
    public class PurchaseRequestOrderItem : PersistentEntity, ISinglePrimaryKeyEntity, IAttributeContainer
    {
        #region Fields

        /// <summary>
        /// Stays 0 until set by the id constructor; several getters below treat 0 as a line not yet
        /// stored and skip reading related data.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        private ShAttributeCollection attributes;
        private ChargeTo chargeTo;
        /// <summary>
        /// Nullable, unlike the order id: the ChargeTo setter stores null rather than 0 when given
        /// null.
        /// </summary>
        [Column("ChargeToId")]
        private int? chargeToId;
        [VirtualColumn("ChargeToName")]
        private string chargeToName;
        [Column("Code")]
        private string code;
        [Column("DateAuthorized")]
        private DateTime? dateAuthorized;
        [Column("Description")]
        private string description;
        /// <summary>
        /// Used as a percentage by Total. A line of 10 at 5.00 with Discount 20 gives 10 × 5.00 ×
        /// (100 − 20) / 100 = 40.00, and a Discount of 100 gives 0.
        /// </summary>
        [Column("Discount")]
        private decimal discount;
        [Column("FromDuplicateOrder")]
        private bool fromDuplicateOrder;
        /// <summary>
        /// Apart from ChargeToName and TaxCode, the virtual columns are exposed through getter-only
        /// properties, so nothing outside the class can change them.
        /// </summary>
        [VirtualColumn("GeneralLedgerId")]
        private int? generalLedgerId;
        /// <summary>
        /// InvoiceItems and NextRevisions are plain holders: unlike the related objects, they are
        /// never built here and stay null until a caller assigns them.
        /// </summary>
        private InvoiceItemCollection invoiceItems;
        [VirtualColumn("InvoicedQuantity")]
        private decimal? invoicedQuantity;
        [VirtualColumn("InvoicedTotal")]
        private decimal? invoicedTotal;
        [VirtualColumn("IsDummySupplier")]
        private bool? isDummySupplier;
        [VirtualColumn("IsInvoiced")]
        private bool? isInvoiced;
        [VirtualColumn("IsStockable")]
        private bool isStockable;
        [VirtualColumn("ItemAccountId")]
        private int? itemAccountId;
        [VirtualColumn("ItemAccountName")]
        private string itemAccountName;
        [Column("ItemId")]
        private int? itemId;
        [VirtualColumn("ItemMakerId")]
        private int? itemMakerId;
        [VirtualColumn("ItemPriceIsSetInCP")]
        private bool itemPriceIsSetInCP;
        private PurchaseRequestOrderItemCollection nextRevisions;
        [VirtualColumn("OrderNumber")]
        private string orderNumber;
        [Column("ParentItemId")]
        private int? parentItemId;
        [Column("Position")]
        private int? position;
        /// <summary>
        /// Reached only through PreviousRevisionId, because the PreviousRevision property has no
        /// setter.
        /// </summary>
        private PurchaseRequestOrderItem previousRevision;
        [Column("PreviousRevisionId")]
        private int? previousRevisionId;
        [Column("Price")]
        private decimal price;
        [Column("PunchOutExternalReference")]
        private string punchOutExternalReference;
        private PurchaseRequestOrder purchaseRequestOrder;
        [Column("PurchaseRequestOrderId")]
        private int purchaseRequestOrderId;
        [Column("Quantity")]
        private decimal quantity;
        [Column("QuantityReceived")]
        private decimal quantityReceived;
        [VirtualColumn("QuantityRemaining")]
        private decimal quantityRemaining;
        [VirtualColumn("RequisitionNumber")]
        private string requisitionNumber;
        [VirtualColumn("SupplierId")]
        private int? supplierId;
        private Tax tax;
        [VirtualColumn("TaxCode")]
        private string taxCode;
        [Column("TaxId")]
        private int? taxId;
        [Column("TaxRate")]
        private decimal? taxRate;
        [VirtualColumn("TotalAccrued")]
        private decimal? totalAccrued;
        [Column("UnitOfMeasure")]
        private string unitOfMeasure;
        /// <summary>
        /// Not nullable, unlike most other id columns here, so an unset unit reads as 0.
        /// </summary>
        [Column("UnitOfMeasureId")]
        private int unitOfMeasureId;
        /// <summary>
        /// There are two separate caches here. wOItems is filtered by this line's id but never
        /// loaded in this class, while worksOrderItems is loaded on first read for a stored line.
        /// </summary>
        private WorksOrderItemCollection wOItems;
        private PurchaseRequestOrderItemWorksOrderItemCollection worksOrderItems;

        #endregion

        #region Constructors

        public PurchaseRequestOrderItem()
        {
        }

        public PurchaseRequestOrderItem(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        /// <summary>
        /// Created once and then cached. While it is still null, the activity check runs again on
        /// each read, so the collection can appear once the definition becomes active.
        /// </summary>
        public ShAttributeCollection Attributes
        {
            get
            {
                // Null while the container definition is inactive, as for the other attribute containers.
                if (attributes == null && ContainerDefinition.IsActive)
                {
                    attributes = new ShAttributeCollection(this, default(int?));
                }

                return attributes;
            }
        }

        /// <summary>
        /// Does nothing while Attributes is null, that is, while the container definition is
        /// inactive; otherwise loadValues is passed through to the collection's Load.
        /// </summary>
        public void LoadAttributes(bool loadValues = false)
        {
            Attributes?.Load(loadValues);
        }

        public ChargeTo ChargeTo
        {
            get
            {
                // Both null and 0 count as no charge-to, so either gives null until an object is
                // assigned.
                if (chargeTo == null && chargeToId.HasValue && chargeToId.Value != 0)
                {
                    chargeTo = new ChargeTo(chargeToId.Value);
                }

                return chargeTo;
            }
            set
            {
                // Writes the object and its id together, so the getter does not rebuild from a
                // mismatched id.
                chargeToId = value?.Id;
                chargeTo = value;
            }
        }

        public int? ChargeToId
        {
            get { return chargeToId; }
            set { chargeToId = value; }
        }

        public string ChargeToName
        {
            get { return chargeToName; }
            set { chargeToName = value; }
        }

        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        /// <summary>
        /// Looked up on every read and keyed by the runtime type's full name, so a derived class
        /// would get the definition registered for its own type.
        /// </summary>
        public ShAttributeContainerDefinition ContainerDefinition => StaticProxy.AttributeManager.ContainerManager.GetContainerByType(this.GetType().FullName);

        public DateTime? DateAuthorized
        {
            get { return dateAuthorized; }
            set { dateAuthorized = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public decimal Discount
        {
            get { return discount; }
            set { discount = value; }
        }

        public bool FromDuplicateOrder
        {
            get { return fromDuplicateOrder; }
            set { fromDuplicateOrder = value; }
        }

        public int? GeneralLedgerId => generalLedgerId;

        public InvoiceItemCollection InvoiceItems
        {
            get { return invoiceItems; }
            set { invoiceItems = value; }
        }

        public decimal? InvoicedQuantity => invoicedQuantity;

        public decimal? InvoicedTotal => invoicedTotal;

        public bool? IsDummySupplier => isDummySupplier;

        public bool? IsInvoiced => isInvoiced;

        public bool IsStockable => isStockable;

        public int? ItemAccountId => itemAccountId;

        public string ItemAccountName => itemAccountName;

        public int? ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }

        public int? ItemMakerId => itemMakerId;

        public bool ItemPriceIsSetInCP => itemPriceIsSetInCP;

        public PurchaseRequestOrderItemCollection NextRevisions
        {
            get { return nextRevisions; }
            set { nextRevisions = value; }
        }

        public string OrderNumber => orderNumber;

        public int? ParentItemId
        {
            get { return parentItemId; }
            set { parentItemId = value; }
        }

        public int? Position
        {
            get { return position; }
            set { position = value; }
        }

        public PurchaseRequestOrderItem PreviousRevision
        {
            get
            {
                // Follows the revision chain one step per read; each built revision builds its own
                // predecessor only when asked.
                if (previousRevision == null && previousRevisionId.HasValue && previousRevisionId.Value != 0)
                {
                    previousRevision = new PurchaseRequestOrderItem(previousRevisionId.Value);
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

        public string PunchOutExternalReference
        {
            get { return punchOutExternalReference; }
            set { punchOutExternalReference = value; }
        }

        public PurchaseRequestOrder PurchaseRequestOrder
        {
            get
            {
                // 0 means no order, so a line with no order id returns null rather than an order
                // object.
                if (purchaseRequestOrder == null && purchaseRequestOrderId != 0)
                {
                    purchaseRequestOrder = new PurchaseRequestOrder(purchaseRequestOrderId);
                }

                return purchaseRequestOrder;
            }
            set
            {
                purchaseRequestOrderId = value?.Id ?? 0;
                purchaseRequestOrder = value;
            }
        }

        public int PurchaseRequestOrderId
        {
            get { return purchaseRequestOrderId; }
            set { purchaseRequestOrderId = value; }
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

        public decimal QuantityRemaining => quantityRemaining;

        public string RequisitionNumber => requisitionNumber;

        public int? SupplierId => supplierId;

        public Tax Tax
        {
            get
            {
                // Same rule as ChargeTo: a null or 0 TaxId gives null.
                if (tax == null && taxId.HasValue && taxId.Value != 0)
                {
                    tax = new Tax(taxId.Value);
                }

                return tax;
            }
            set
            {
                taxId = value?.Id;
                tax = value;
            }
        }

        public string TaxCode
        {
            get { return taxCode; }
            set { taxCode = value; }
        }

        public int? TaxId
        {
            get { return taxId; }
            set { taxId = value; }
        }

        /// <summary>
        /// Held on the line itself; this class does not take it from Tax, so the two can be set
        /// independently.
        /// </summary>
        public decimal? TaxRate
        {
            get { return taxRate; }
            set { taxRate = value; }
        }

        /// <summary>
        /// The line's amount: quantity at the price, less the discount (a percentage); the order
        /// sums it before its lines are stored.
        /// </summary>
        public decimal Total => Quantity * Price * (100m - Discount) / 100m;

        public decimal? TotalAccrued => totalAccrued;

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

        public WorksOrderItemCollection WOItems
        {
            get
            {
                // A new line with Id 0 gets no collection, so null is returned. For a stored line
                // the collection is built with the ByItem filter, but Load is not called here.
                if (wOItems == null && Id != 0)
                {
                    wOItems = new WorksOrderItemCollection(WorksOrderItemCollection.Filter.ByItem, Id);
                }

                return wOItems;
            }
        }

        /// <summary>
        /// The line's links to works-order lines: a stored line's as stored, read when first asked
        /// for; none yet for a new line.
        /// </summary>
        public PurchaseRequestOrderItemWorksOrderItemCollection WorksOrderItems
        {
            get
            {
                if (worksOrderItems == null)
                {
                    // A new line gets an empty, unfiltered collection so that callers can add
                    // links before the line has an id.
                    worksOrderItems = id != 0
                        ? new PurchaseRequestOrderItemWorksOrderItemCollection(PurchaseRequestOrderItemWorksOrderItemCollection.Filter.ByPurchaseOrderItem, id)
                        : new PurchaseRequestOrderItemWorksOrderItemCollection();
                    // Load runs only in the filtered case. Once cached, the same collection is
                    // returned on later reads even if the id changes.
                    if (id != 0)
                    {
                        worksOrderItems.Load();
                    }
                }

                return worksOrderItems;
            }
            // Replaces the cache outright. Assigning null makes the next read build a fresh
            // collection, and load it too for a stored line.
            set { worksOrderItems = value; }
        }

        #endregion

        /// <summary>
        /// Treats two lines as the same line when their ids match, whatever else differs.
        /// </summary>
        public class PrimaryEqualityComparer : IEqualityComparer<PurchaseRequestOrderItem>
        {
            /// <summary>
            /// Only Id is compared, so two unsaved lines with Id 0 count as equal. GetHashCode
            /// hashes the same id, so sets and dictionaries agree with Equals.
            /// </summary>
            public bool Equals(PurchaseRequestOrderItem x, PurchaseRequestOrderItem y)
            {
                return x.Id == y.Id;
            }

            public int GetHashCode(PurchaseRequestOrderItem obj)
            {
                return obj.Id.GetHashCode();
            }
        }
    }
}
