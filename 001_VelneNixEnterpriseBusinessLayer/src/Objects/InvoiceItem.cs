/*
 * Maps one invoice line row: the key is the invoice id plus the position held in id, and fields
 * marked VirtualColumn are read back with the row, most of them exposed read-only. The Attributes
 * collection is built lazily and stays null while the container definition for the runtime type is
 * inactive. The Invoice property likewise builds its invoice object on first read from invoiceId.
 * Save(out …) picks its path from InvoicePosition: a line with a stored position goes straight to
 * Update with no checks, while a new line must pass IsValid before the parameterless Save runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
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
    /// Rows of the InvoiceItem table.
    /// </summary>
    [Table("InvoiceItem")]
    public class InvoiceItem : ShAuditBase, ISinglePrimaryKeyEntity, IAttributeContainer
    {
        #region Fields

        /// <summary>
        /// A line is keyed by its invoice and its position on that invoice.
        /// </summary>
        [Key, Column("Position")]
        protected int id;
        /// <summary>
        /// Filled on the first read of Attributes, and only when the container definition is
        /// active; until then it stays null.
        /// </summary>
        private ShAttributeCollection attributes;
        [VirtualColumn("ChargeToName")]
        protected string chargeToName;
        [Column("Code")]
        protected string code;
        [VirtualColumn("DepartmentId")]
        protected int departmentId;
        [Column("Description")]
        protected string description;
        [Column("Discount")]
        protected decimal discount;
        [VirtualColumn("GeneralLedgerCode")]
        protected string generalLedgerCode;
        [Column("GeneralLedgerId")]
        protected int generalLedgerId;
        /// <summary>
        /// Cache behind the Invoice property; it is set either by that setter or lazily from
        /// invoiceId on the first read.
        /// </summary>
        private Invoice invoice;
        [Key, Column("InvoiceId")]
        protected int invoiceId;
        /// <summary>
        /// The stored position, read back from the row; zero for a line that was never saved.
        /// </summary>
        [VirtualColumn("Position")]
        protected int invoicePosition;
        [VirtualColumn("OrderAuthorizedBy")]
        protected int orderAuthorizedBy;
        [Column("Price")]
        protected decimal price;
        [Column("PurchaseOrderNumber")]
        protected string purchaseOrderNumber;
        [Column("PurchaseRequestOrderId")]
        protected int? purchaseRequestOrderId;
        [Column("PurchaseRequestOrderItemId")]
        protected int? purchaseRequestOrderItemId;
        [Column("Quantity")]
        protected decimal quantity;
        [VirtualColumn("QuantityReceived")]
        protected decimal quantityReceived;
        [VirtualColumn("TaxAmount")]
        protected decimal taxAmount;
        [VirtualColumn("TaxArchived")]
        protected bool taxArchived;
        [VirtualColumn("TaxCode")]
        protected string taxCode;
        [Column("TaxId")]
        protected int taxId;
        [Column("TaxRate")]
        protected decimal taxRate;
        [VirtualColumn("Total")]
        protected decimal total;
        [Column("UnitOfMeasure")]
        protected string unitOfMeasure;
        [Column("UnitOfMeasureId")]
        protected int unitOfMeasureId;

        #endregion

        #region Constructors

        public InvoiceItem()
        {
        }

        /// <summary>
        /// Sets both key parts but leaves invoicePosition at zero, so a line built here still takes
        /// the validated path in Save(out …).
        /// </summary>
        public InvoiceItem(int invoiceId, int position)
        {
            this.invoiceId = invoiceId;
            id = position;
        }

        #endregion

        #region Properties

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public ShAttributeCollection Attributes
        {
            get
            {
                // Null while the container definition is inactive, as for the other attribute containers.
                if (attributes == null && ContainerDefinition.IsActive)
                {
                    // Built once and cached in the field, so later reads of Attributes return the
                    // same collection.
                    attributes = new ShAttributeCollection(this, default(int?));
                }

                return attributes;
            }
        }

        public void LoadAttributes(bool loadValues = false)
        {
            // The null-conditional call makes this a no-op while the container definition is
            // inactive and Attributes is null.
            Attributes?.Load(loadValues);
        }

        public string ChargeToName => chargeToName;

        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        /// <summary>
        /// Looked up again on every access using the runtime type's full name, so a derived class
        /// resolves its own definition rather than this class's.
        /// </summary>
        public virtual ShAttributeContainerDefinition ContainerDefinition => StaticProxy.AttributeManager.ContainerManager.GetContainerByType(this.GetType().FullName);

        public int DepartmentId => departmentId;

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

        public string GeneralLedgerCode
        {
            get { return generalLedgerCode; }
            set { generalLedgerCode = value; }
        }

        public int GeneralLedgerId
        {
            get { return generalLedgerId; }
            set { generalLedgerId = value; }
        }

        public Invoice Invoice
        {
            get
            {
                // An invoiceId of zero means no invoice, so the getter returns null; for example,
                // with invoiceId 42 the first read creates Invoice(42) and caches it for later
                // reads.
                if (invoice == null && invoiceId != 0)
                {
                    invoice = new Invoice(invoiceId);
                }

                return invoice;
            }
            set
            {
                // Keeps the foreign key in step with the object; assigning null sets invoiceId
                // back to zero.
                invoiceId = value?.Id ?? 0;
                invoice = value;
            }
        }

        public int InvoiceId
        {
            get { return invoiceId; }
            set { invoiceId = value; }
        }

        public int InvoicePosition
        {
            get { return invoicePosition; }
            set { invoicePosition = value; }
        }

        public int OrderAuthorizedBy => orderAuthorizedBy;

        public decimal Price
        {
            get { return price; }
            set { price = value; }
        }

        public string PurchaseOrderNumber
        {
            get { return purchaseOrderNumber; }
            set { purchaseOrderNumber = value; }
        }

        public int? PurchaseRequestOrderId
        {
            get { return purchaseRequestOrderId; }
            set { purchaseRequestOrderId = value; }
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

        public decimal QuantityReceived => quantityReceived;

        public decimal TaxAmount => taxAmount;

        public bool TaxArchived => taxArchived;

        public string TaxCode
        {
            get { return taxCode; }
            set { taxCode = value; }
        }

        public int TaxId
        {
            get { return taxId; }
            set { taxId = value; }
        }

        public decimal TaxRate
        {
            get { return taxRate; }
            set { taxRate = value; }
        }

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
        /// Saves a new line after checking it; a line read from the database is updated.
        /// </summary>
        public virtual bool Save(out List<string> validationMessages)
        {
            // A line loaded with a stored position, say 3, goes straight to Update, returns an
            // empty message list and skips IsValid; only a line whose InvoicePosition is zero is
            // checked. Setting Id alone does not change which path is taken.
            if (InvoicePosition != 0)
            {
                validationMessages = new List<string>();
                return Update();
            }

            // The && short-circuits, so the parameterless Save is never called when validation
            // fails, and the caller gets the messages that explain why.
            return IsValid(out validationMessages) && Save();
        }

        /// <summary>
        /// A line needs a description and a quantity other than zero.
        /// </summary>
        protected bool IsValid(out List<string> validationMessages)
        {
            // The list is created before any check, so callers always get a non-null list even
            // when every check passes.
            validationMessages = new List<string>();

            if (string.IsNullOrWhiteSpace(Description))
            {
                validationMessages.Add(StaticProxy.Local.GetString("Model", "InvoiceSave_ItemDescriptionRequired_Message"));
            }

            // Only exactly zero is rejected; a negative quantity such as -1 passes this check.
            if (Quantity == 0)
            {
                // The message is formatted with the description, which may itself be blank when
                // the first check has already failed.
                validationMessages.Add(string.Format(StaticProxy.Local.GetString("Model", "InvoiceSave_ItemQuantityRequired_Message"), Description));
            }

            // Both checks always run, so a line with no description and a zero quantity comes back
            // with two messages.
            return validationMessages.Count == 0;
        }

        #endregion
    }
}
