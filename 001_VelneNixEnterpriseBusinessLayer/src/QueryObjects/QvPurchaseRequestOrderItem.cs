/*
 * Represents one purchase-order line read from the qvPurchaseRequestOrderItems source, with its
 * columns bound to private fields through Column attributes and further values bound through
 * VirtualColumn attributes. Most values are exposed read-only, while price, quantity and the
 * charge-to pair can be changed after loading. Custom attributes are shared with the
 * PurchaseRequestOrderItem entity: the container definition is looked up by that type's name, and
 * the attribute collection is created lazily on first access, then filled by LoadAttributes.
 */
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Attributes;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using System;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{

    [Table("qvPurchaseRequestOrderItems")]
    public class QvPurchaseRequestOrderItem : VolatileEntity, IAttributeContainer
    {
        [Column("Purchase_Request_Order_ID")]
        private Int32 orderId;

        [Column("Item_Detail_ID")]
        private Int32 orderItemId;

        [Column("PO_No")]
        private String orderNumber;

        [Column("Item_Code")]
        private String orderItemCode;

        [Column("Item_Description")]
        private String orderItemDescription;

        [Column("Item_Price")]
        private Decimal orderItemPrice;

        [Column("Item_Qty")]
        private Decimal orderItemQty;

        [Column("Item_Discount")]
        private Decimal orderItemDiscount;

        [Column("Item_Qty_Received")]
        private Decimal orderItemQtyReceived;

        [Column("UnitOfMeasure")]
        private String orderItemUnitOfMeasure;

        [Column("UnitOfMeasureId")]
        private Int32 orderItemUnitOfMeasureId;

        [Column("Supplier_ID")]
        private Int32? supplierId;

        /// <summary>
        /// Fields from here down are marked VirtualColumn rather than Column. The GL code, general
        /// ledger and tax values come in item and department variants alongside the plain ones.
        /// </summary>
        [VirtualColumn("QtyInvoiced")]
        private decimal orderItemQtyInvoiced;

        [VirtualColumn("GLCode")]
        private string glCode;

        [VirtualColumn("TaxId")]
        private int? taxId;

        [VirtualColumn("GeneralLedgerId")]
        private int? generalLedgerId;        

        [VirtualColumn("GLCodeItem")]
        private string glCodeItem;

        [VirtualColumn("GeneralLedgerIdDepartment")]
        private int? generalLedgerIdDepartment;

        [VirtualColumn("GLCodeDepartment")]
        private string gLCodeDepartment;

        [VirtualColumn("TaxIdItem")]
        private int? taxIdItem;

        [VirtualColumn("GeneralLedgerIdItem")]
        private int? generalLedgerIdItem;

        [VirtualColumn("ChargeToId")]
        private int? chargeToId;

        [VirtualColumn("ChargeToName")]
        private string chargeToName;

        public int OrderId => orderId;
        public int OrderItemId => orderItemId;
        public string OrderNumber => orderNumber;
        public string OrderItemCode => orderItemCode;
        public string OrderItemDescription => orderItemDescription;
        /// <summary>
        /// Unlike most of the surrounding properties, price and quantity have setters, so callers
        /// can overwrite the loaded values in memory.
        /// </summary>
        public decimal OrderItemPrice
        {
            get { return orderItemPrice; }
            set { orderItemPrice = value; }
        }
        public decimal OrderItemQty
        {
            get { return orderItemQty; }
            set { orderItemQty = value; }
        }
        public decimal OrderItemDiscount => orderItemDiscount;
        public decimal OrderItemQtyReceived => orderItemQtyReceived;
        public string OrderItemUnitOfMeasure => orderItemUnitOfMeasure;
        public int OrderItemUnitOfMeasureId => orderItemUnitOfMeasureId;
        public int? SupplierId => supplierId;

        public decimal OrderItemQtyInvoiced => orderItemQtyInvoiced;
        public string GlCode => glCode;
        public int? GeneralLedgerId => generalLedgerId;
        public int? TaxId => taxId;
        public string GlCodeItem => glCodeItem;
        public int? GeneralLedgerIdItem => generalLedgerIdItem;
        public string GLCodeDepartment => gLCodeDepartment;
        public int? GeneralLedgerIdDepartment => generalLedgerIdDepartment;
        public int? TaxIdItem => taxIdItem;
        public int? ChargeToId { get => chargeToId; set => chargeToId = value; }
        public string ChargeToName { get => chargeToName; set => chargeToName = value; }

        /// <summary>
        /// This is resolved again on every access through the shared attribute manager. It is keyed
        /// by PurchaseRequestOrderItem's full type name rather than this class, so this view and
        /// that entity use the same attribute container.
        /// </summary>
        public ShAttributeContainerDefinition ContainerDefinition => VelneNix.Shared.BusinessLayer.StaticProxy.AttributeManager.ContainerManager.GetContainerByType(typeof(PurchaseRequestOrderItem).ToString());
        private ShAttributeCollection attributes = null;
        public ShAttributeCollection Attributes
        {
            // The collection is built at most once, and only while the container is active. While
            // the container is inactive the getter returns null and checks the definition again on
            // each call. Once built, the collection is kept even if the container later becomes
            // inactive.
            get
            {
                if (attributes == null && ContainerDefinition.IsActive)
                    attributes = new ShAttributeCollection(this);
                return attributes;
            }
        }

        /// <summary>
        /// Identity is the item detail ID, not the order ID, so lines of the same order get
        /// distinct Ids.
        /// </summary>
        public int Id => orderItemId;

        public void LoadAttributes(bool loadValues = false)
        {
            // The null-conditional makes this a no-op when the container is inactive. loadValues
            // is passed straight through to the collection's Load.
            Attributes?.Load(loadValues);
        }
    }
}
