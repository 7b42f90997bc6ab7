/*
 * Wraps an InvoiceItem business entity as a service-layer object, and nearly every property reads
 * or writes straight through to Target, so the wrapper keeps no field data of its own. Implicit
 * conversions let callers pass either form: converting a wrapper hands back its Target, while
 * converting an entity builds a new wrapper. Attribute access goes through the entity's attribute
 * collection. GetAttributes optionally reloads that collection and then converts each entry to
 * ShSlAttribute, and the exportable and searchable filters always ask for a reload first. A nested
 * comparer treats items as the same when their invoice id and position match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Exceptions;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlInvoiceItem : SlAuditBase<InvoiceItem>, IAttributeContainer
    {
        /// <summary>
        /// Id has no setter, but it returns the same InvoicePosition that Position writes, so
        /// assigning Position also changes Id.
        /// </summary>
        public int Id => this.Target.InvoicePosition;

        public int InvoiceId
        {
            get => this.Target.InvoiceId;
            set => this.Target.InvoiceId = value;
        }

        public int Position
        {
            get => this.Target.InvoicePosition;
            set => this.Target.InvoicePosition = value;
        }

        [DisplayFormat(ConvertEmptyStringToNull = false)]
        public string Code
        {
            get => this.Target.Code;
            set => this.Target.Code = value;
        }

        public int? PurchaseRequestOrderId
        {
            get => this.Target.PurchaseRequestOrderId;
            set => this.Target.PurchaseRequestOrderId = value;
        }

        public int? PurchaseRequestOrderItemId
        {
            get => this.Target.PurchaseRequestOrderItemId;
            set => this.Target.PurchaseRequestOrderItemId = value;
        }

        [Required]
        public string PurchaseOrderNumber
        {
            get => this.Target.PurchaseOrderNumber;
            set => this.Target.PurchaseOrderNumber = value;
        }

        [Required]
        public string Description
        {
            get => this.Target.Description;
            set => this.Target.Description = value;
        }

        public decimal Price
        {
            get => this.Target.Price;
            set => this.Target.Price = value;
        }

        public decimal Quantity
        {
            get => this.Target.Quantity;
            set => this.Target.Quantity = value;
        }

        public string UnitOfMeasure
        {
            get => this.Target.UnitOfMeasure;
            set => this.Target.UnitOfMeasure = value;
        }

        public int UnitOfMeasureId
        {
            get => this.Target.UnitOfMeasureId;
            set => this.Target.UnitOfMeasureId = value;
        }

        public decimal Discount
        {
            get => this.Target.Discount;
            set => this.Target.Discount = value;
        }

        /// <summary>
        /// Total is read-only here and comes from the entity. The Range lower bound of 0.00001
        /// means validation rejects a total of zero or less.
        /// </summary>
        [Required]
        [Range(0.00001, int.MaxValue)]
        public decimal Total => this.Target.Total;

        [DisplayFormat(ConvertEmptyStringToNull = false)]
        public string GeneralLedgerCode
        {
            get => this.Target.GeneralLedgerCode;
            set => this.Target.GeneralLedgerCode = value;
        }

        public string TaxCode
        {
            get => this.Target.TaxCode;
            set => this.Target.TaxCode = value;
        }

        public decimal TaxRate
        {
            get => this.Target.TaxRate;
            set => this.Target.TaxRate = value;
        }

        public int TaxId
        {
            get => this.Target.TaxId;
            set => this.Target.TaxId = value;
        }

        /// <summary>
        /// This wrapper exposes DepartmentId through TaxAmount without setters, so callers of this
        /// class can only read them.
        /// </summary>
        public int DepartmentId => this.Target.DepartmentId;

        public int OrderAuthorizedBy => this.Target.OrderAuthorizedBy;

        public string ChargeToName => this.Target.ChargeToName;

        public decimal QuantityReceived => this.Target.QuantityReceived;

        public int GeneralLedgerId
        {
            get => this.Target.GeneralLedgerId;
            set => this.Target.GeneralLedgerId = value;
        }

        public bool TaxArchived => this.Target.TaxArchived;

        public decimal TaxAmount => Target.TaxAmount;

        public SlInvoice Invoice
        {
            // The getter casts the entity's Invoice to SlInvoice and the setter assigns an
            // SlInvoice back, so this property depends on conversions between those two types.
            get => (SlInvoice)this.Target.Invoice;
            set => this.Target.Invoice = value;
        }

        #region Constructors

        public SlInvoiceItem()
        {

        }

        /// <summary>
        /// The id and position build a fresh InvoiceItem, which becomes the wrapped entity through
        /// the base field targetEntity.
        /// </summary>
        public SlInvoiceItem(int id, int position) : base()
        {
            targetEntity = new InvoiceItem(id, position);
        }

        /// <summary>
        /// Wraps an existing entity. The implicit conversion from InvoiceItem uses this
        /// constructor.
        /// </summary>
        protected internal SlInvoiceItem(InvoiceItem invoiceItem) : base(invoiceItem)
        {

        }

        #endregion

        public static implicit operator InvoiceItem(SlInvoiceItem slInvoiceItem)
        {
            // A null wrapper gives a null entity. Otherwise the wrapper's own Target instance is
            // returned.
            return slInvoiceItem?.Target;
        }

        public static implicit operator SlInvoiceItem(InvoiceItem invoiceItem)
        {
            // Each conversion of a non-null entity creates a new wrapper, so two conversions of
            // the same entity give different objects; compare them with PrimaryEqualityComparer
            // rather than by reference.
            return invoiceItem == null ? null : new SlInvoiceItem(invoiceItem);
        }

        /// <summary>
        /// Retorna os atributos definidos no <see cref="Metadata.ShAttributeContainerDefinition" />
        /// </summary>
        /// <param name="reload">Informa se deverá recarregar a coleção de atributos do fornecedor <see cref="ShAttributeContainerDefinition" /></param>
        /// <returns>Lista de Atributos do ShSlAttributes</returns>
        public IEnumerable<ShSlAttribute> GetAttributes(bool reload = false)
        {
            // The method fills a new list on every call and returns it empty when the entity has
            // no attribute collection.
            List<ShSlAttribute> shSlAttributes = new List<ShSlAttribute>();

            // A reload loads the attribute collection again before Target.Attributes is copied
            // into the result.
            if (reload)
            {
                // LoadAttributes runs with its default of false, so a reload here loads the
                // collection without its values.
                this.LoadAttributes();
            }

            if (this.Target.Attributes != null)
            {
                foreach (var attribute in this.Target.Attributes)
                {
                    // Each entity attribute becomes an ShSlAttribute through an implicit
                    // conversion.
                    ShSlAttribute shSlAttribute = attribute;
                    shSlAttributes.Add(shSlAttribute);
                }
            }

            return shSlAttributes;
        }

        /// <summary>
        /// Retorna os atributos marcados para exportação
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ShSlAttribute> GetExportableAttributes()
        {
            // Forces a reload of the attributes before filtering.
            var attrs = this.GetAttributes(true);
            // Where is evaluated lazily, but the list it filters was already filled by
            // GetAttributes before this line.
            return attrs.Where(m => m.IsExportable);
        }

        /// <summary>
        /// Retorna os atributos marcados para busca
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ShSlAttribute> GetSearchableAttributes()
        {
            var attrs = this.GetAttributes(true);
            return attrs.Where(m => m.IsSearchable);
        }

        /// <summary>
        /// Recupera a definição do container dos atributos
        /// </summary>
        public Shared.BusinessLayer.ConfigurationManagement.Data.ShAttributeContainerDefinition ContainerDefinition => this.Target.ContainerDefinition;

        public Shared.BusinessLayer.Attributes.NonDb.ShAttributeCollection Attributes => this.Target.Attributes;

        /// <summary>
        /// Carrega os atributos do container de atributos
        /// </summary>
        /// <param name="loadValues">Informa se carrega os valores dos atributos</param>
        /// <exception cref="PersistenceException">Ocorre ao tentar carregar os atributos</exception>
        public void LoadAttributes(bool loadValues = false)
        {
            // Nothing happens when Attributes is null, which matches the null check in
            // GetAttributes.
            if (this.Attributes != null) this.Attributes.Load(loadValues);
        }

        /// <summary>
        /// Identity here uses only the key pair InvoiceId and Position. Price, quantity,
        /// description and the other fields are ignored.
        /// </summary>
        public class PrimaryEqualityComparer : IEqualityComparer<SlInvoiceItem>
        {
            public bool Equals(SlInvoiceItem item1, SlInvoiceItem item2)
            {
                // For example, two items from invoice 12 at position 2 are equal even if their
                // totals differ.
                return item1.InvoiceId == item2.InvoiceId && item1.Position == item2.Position;
            }

            public int GetHashCode(SlInvoiceItem item)
            {
                // XOR keeps equal items on equal hashes, but different pairs can collide. For
                // example, invoice 5 at position 3 gives 5^3=6, and invoice 6 at position 0 also
                // gives 6. Collisions only share hash buckets; Equals still tells the items apart.
                return (item.InvoiceId ^ item.Position).GetHashCode();
            }

        }

    }
}
