/*>>>SUMMARY<<<
* Service Layer object for PurchaseRequestOrderItem.
*/
using System;
using System.Linq;
using System.Collections.Generic;

using VelneNix.Enterprise.Common;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    /// <summary>
    /// Service Layer object for PurchaseRequestOrderItem.
    /// </summary>
    public class SlPurchaseRequestOrderItem : SlObject<PurchaseRequestOrderItem>, ISinglePrimaryKeyEntity, IAttributeContainer
    {
        /// <summary>
        /// Gets the unique identifier in the data source.
        /// </summary>
        public Int32 Id { get { return this.Target.Id; } }
        /// <summary>
        /// Gets or sets the value of the PurchaseRequestOrderId property.
        /// </summary>
        public Int32 PurchaseRequestOrderId 
        {
            // Setters in this wrapper write straight through to Target, with no check or copy of
            // their own.
            get { return this.Target.PurchaseRequestOrderId; }
            set { this.Target.PurchaseRequestOrderId = value; }
        }
        /// <summary>
        /// Gets or sets the value of the Position property.
        /// </summary>
        public Int32? Position 
        {
            get { return this.Target.Position; }
            set { this.Target.Position = value; }
        }
        /// <summary>
        /// Gets or sets the value of the ItemId property.
        /// </summary>
        public Int32? ItemId 
        {
            get { return this.Target.ItemId; }
            set { this.Target.ItemId = value; }
        }
        /// <summary>
        /// Gets or sets the value of the Description property.
        /// </summary>
        public String Description 
        {
            get { return this.Target.Description; }
            set { this.Target.Description = value; }
        }
        /// <summary>
        /// Gets or sets the value of the Price property.
        /// </summary>
        public Decimal Price 
        {
            get { return this.Target.Price; }
            set { this.Target.Price = value; }
        }
        /// <summary>
        /// Gets or sets the value of the Discount property.
        /// </summary>
        public Decimal Discount 
        {
            get { return this.Target.Discount; }
            set { this.Target.Discount = value; }
        }
        /// <summary>
        /// Gets or sets the value of the UnitOfMeasure property.
        /// </summary>
        public String UnitOfMeasure 
        {
            get { return this.Target.UnitOfMeasure; }
            set { this.Target.UnitOfMeasure = value; }
        }
        /// <summary>
        /// Gets or sets the value of the UnitOfMeasureId property.
        /// </summary>
        public Int32 UnitOfMeasureId 
        {
            get { return this.Target.UnitOfMeasureId; }
            set { this.Target.UnitOfMeasureId = value; }
        }
        /// <summary>
        /// Gets or sets the value of the Quantity property.
        /// </summary>
        public Decimal Quantity 
        {
            get { return this.Target.Quantity; }
            set { this.Target.Quantity = value; }
        }
        /// <summary>
        /// Gets or sets the value of the QuantityReceived property.
        /// </summary>
        public Decimal QuantityReceived 
        {
            get { return this.Target.QuantityReceived; }
            set { this.Target.QuantityReceived = value; }
        }
        /// <summary>
        /// Gets the value of the Total property.
        /// </summary>
        public Decimal Total { get { return this.Target.Total; } }
        /// <summary>
        /// Gets or sets the value of the Code property.
        /// </summary>
        public String Code
        {
            get { return this.Target.Code; }
            set { this.Target.Code = value; }
        }
        /// <summary>
        /// Gets or sets the value of the PreviousRevisionId property.
        /// </summary>
        public Int32? PreviousRevisionId 
        {
            // Setting PreviousRevisionId writes to Target only. The PreviousRevision object
            // property below is read from Target and has no setter here.
            get { return this.Target.PreviousRevisionId; }
            set { this.Target.PreviousRevisionId = value; }
        }
        /// <summary>
        /// Gets or sets the value of the AuthorisationDate property.
        /// </summary>
        public DateTime? AuthorisationDate 
        {
            // AuthorisationDate is the name used here for Target.DateAuthorized, and both
            // accessors go straight to that property.
            get { return this.Target.DateAuthorized; }
            set { this.Target.DateAuthorized = value; }
        }
        /// <summary>
        /// Gets the value of the TotalAccured property.
        /// </summary>
        public Decimal? TotalAccured { get { return this.Target.TotalAccrued; } }
        /// <summary>
        /// Gets or sets the value of the ChargeToId property.
        /// </summary>
        public Int32? ChargeToId
        {
            get { return this.Target.ChargeToId; }
            set { this.Target.ChargeToId = value; }
        }
        /// <summary>
        /// Gets or sets the value of the ChargeToName property.
        /// </summary>
        public String ChargeToName
        {
            get { return this.Target.ChargeToName; }
            set { this.Target.ChargeToName = value; }
        }
        /// <summary>
        /// Gets or sets the value of the TaxCode property.
        /// </summary>
        public String TaxCode
        {
            get { return this.Target.TaxCode; }
            set { this.Target.TaxCode = value; }
        }
        /// <summary>
        /// Gets or sets the value of the TaxRate property.
        /// </summary>
        public Decimal? TaxRate
        {
            get { return this.Target.TaxRate; }
            set { this.Target.TaxRate = value; }
        }
        /// <summary>
        /// Gets or sets the value of the TaxId property.
        /// </summary>
        public Int32? TaxId
        {
            get { return this.Target.TaxId; }
            set { this.Target.TaxId = value; }
        }
        /// <summary>
        /// Gets the value of the QuantityRemaining property.
        /// </summary>
        public Decimal QuantityRemaining { get { return this.Target.QuantityRemaining; } }
        /// <summary>
        /// Gets the value of the SupplierId property.
        /// </summary>
        public Int32? SupplierId { get { return this.Target.SupplierId; } }
        /// <summary>
        /// Gets the value of the OrderNumber property.
        /// </summary>
        public String OrderNumber { get { return this.Target.OrderNumber; } }
        /// <summary>
        /// Gets the value of the RequisitionNumber property.
        /// </summary>
        public String RequisitionNumber { get { return this.Target.RequisitionNumber; } }
        /// <summary>
        /// Gets the value of the InvoicedQuantity property.
        /// </summary>
        public Decimal? InvoicedQuantity { get { return this.Target.InvoicedQuantity; } }
        /// <summary>
        /// Gets the value of the InvoicedTotal property.
        /// </summary>
        public Decimal? InvoicedTotal { get { return this.Target.InvoicedTotal; } }
        /// <summary>
        /// Gets the value of the IsInvoiced property.
        /// </summary>
        public Boolean? IsInvoiced { get { return this.Target.IsInvoiced; } }
        /// <summary>
        /// Gets the value of the IsDummySupplier property.
        /// </summary>
        public Boolean? IsDummySupplier { get { return this.Target.IsDummySupplier; } }
        /// <summary>
        /// Gets the value of the ItemPriceIsSetInCP property.
        /// </summary>
        public Boolean ItemPriceIsSetInCP { get { return this.Target.ItemPriceIsSetInCP; } }
        /// <summary>
        /// Gets or sets the value of the ParentItemId property.
        /// </summary>
        public Int32? ParentItemId
        {
            get { return this.Target.ParentItemId; }
            set { this.Target.ParentItemId = value; }
        }
        /// <summary>
        /// Gets the value of the ItemAccountId property.
        /// </summary>
        public Int32? ItemAccountId { get { return this.Target.ItemAccountId; } }
        /// <summary>
        /// Gets the value of the ItemAccountName property.
        /// </summary>
        public String ItemAccountName { get { return this.Target.ItemAccountName; } }
        /// <summary>
        /// Gets the value of the ItemMakerId property.
        /// </summary>
        public Int32? ItemMakerId { get { return this.Target.ItemMakerId; } }
        /// <summary>
        /// Gets the value of the IsStockable property.
        /// </summary>
        public Boolean IsStockable { get { return this.Target.IsStockable; } }
        /// <summary>
        /// Gets the value of the GeneralLedgerId property.
        /// </summary>
        public Int32? GeneralLedgerId { get { return this.Target.GeneralLedgerId; } }
        /// <summary>
        /// Gets or sets the value of the FromDuplicateOrder property.
        /// </summary>
        public Boolean FromDuplicateOrder
        {
            get { return this.Target.FromDuplicateOrder; }
            set { this.Target.FromDuplicateOrder = value; }
        }
        /// <summary>
        /// Gets or sets the value of the PunchOutExternalReference property.
        /// </summary>
        public String PunchOutExternalReference
        {
            get { return this.Target.PunchOutExternalReference; }
            set { this.Target.PunchOutExternalReference = value; }
        }

        /// <summary>
        /// Get's or set's the object for the property PurchaseRequestOrder.
        /// </summary>
        public SlPurchaseRequestOrder PurchaseRequestOrder { get { return this.Target.PurchaseRequestOrder; } set { this.Target.PurchaseRequestOrder = value; } }
        /// <summary>
        /// Get's or set's the object for the property ChargeTo.
        /// </summary>
        public SlChargeTo ChargeTo { get { return this.Target.ChargeTo; } set { this.Target.ChargeTo = value; } }
        /// <summary>
        /// Get's or set's the object for the property Tax.
        /// </summary>
        public SlTax Tax { get { return this.Target.Tax; } set { this.Target.Tax = value; } }

        /// <summary>
        /// Gets the object for the property PreviousRevision.
        /// </summary>
        public SlPurchaseRequestOrderItem PreviousRevision { get { return this.Target.PreviousRevision; } }

        /// <summary>
        /// Gets the corresponding instances.
        /// </summary>
        public IEnumerable<SlInvoiceItem> GetInvoiceItems(Boolean reload = false)
        {
            // An Id of 0 gives null instead of an empty sequence, so callers must test for null
            // before enumerating. This check runs before the collection is touched, so no load is
            // tried.
            if (this.Target.Id == 0) return null;

            // Without reload, the current contents of Target.InvoiceItems are wrapped as they
            // stand. With reload, the collection is loaded first, and a false result from Load
            // gives null, not the earlier contents.
            return (reload == false) ? SlInvoiceItemCollection.FillList(this.Target.InvoiceItems) :
                (this.Target.InvoiceItems.Load()) ? SlInvoiceItemCollection.FillList(this.Target.InvoiceItems) : null;
        }
        /// <summary>
        /// Adds instances of the object SlInvoiceItem to the collection Target.InvoiceItems.
        /// </summary>
        /// <param name="items">(IEnumerable[SlInvoiceItem]) Items to add.</param>
        /// <param name="clear">(Boolean) Clear the collection before adding new items.</param>
        public void AddInvoiceItems(IEnumerable<SlInvoiceItem> items, Boolean clear = false)
        {
            SlInvoiceItemCollection.AddItems(this.Target.InvoiceItems, items, clear);
        }
        /// <summary>
        /// Adds an instance of the object SlInvoiceItem to the collection Target.InvoiceItems.
        /// </summary>
        /// <param name="item">(SlInvoiceItem) Items to add.</param>
        public void AddInvoiceItem(SlInvoiceItem item)
        {
            // The collection is created on first use, so a single item can be added before
            // anything has been loaded.
            if (this.Target.InvoiceItems == null) this.Target.InvoiceItems = new InvoiceItemCollection();
            this.Target.InvoiceItems.Add(item);
        }
        /// <summary>
        /// Gets the corresponding instances.
        /// </summary>
        public IEnumerable<SlPurchaseRequestOrderItem> GeNextRevisions(Boolean reload = false)
        {
            // Same rule as GetInvoiceItems: Id 0 gives null, and with reload a false result from
            // Load gives null.
            if (this.Target.Id == 0) return null;

            return (reload == false) ? SlPurchaseRequestOrderItemCollection.FillList(this.Target.NextRevisions) :
                (this.Target.NextRevisions.Load()) ? SlPurchaseRequestOrderItemCollection.FillList(this.Target.NextRevisions) : null;
        }
        /// <summary>
        /// Adds instances of the object SlPurchaseRequestOrderItem to the collection Target.NextRevisions.
        /// </summary>
        /// <param name="items">(IEnumerable[SlPurchaseRequestOrderItem]) Items to add.</param>
        /// <param name="clear">(Boolean) Clear the collection before adding new items.</param>
        public void AddNextRevisions(IEnumerable<SlPurchaseRequestOrderItem> items, Boolean clear = false)
        {
            SlPurchaseRequestOrderItemCollection.AddItems(this.Target.NextRevisions, items, clear);
        }
        /// <summary>
        /// Adds an instance of the object SlPurchaseRequestOrderItem to the collection Target.NextRevisions.
        /// </summary>
        /// <param name="item">(SlPurchaseRequestOrderItem) Items to add.</param>
        public void AddNextRevision(SlPurchaseRequestOrderItem item)
        {
            // The collection is created on first use, so a single revision can be added before
            // anything has been loaded.
            if (this.Target.NextRevisions == null) this.Target.NextRevisions = new PurchaseRequestOrderItemCollection();
            this.Target.NextRevisions.Add(item);
        }
        /// <summary>
        /// Gets the corresponding instances.
        /// </summary>
        public IEnumerable<SlPurchaseRequestOrderItemWorksOrderItem> GetWorksOrderItems(Boolean reload = false)
        {
            // Same rule as GetInvoiceItems: Id 0 gives null, and with reload a false result from
            // Load gives null.
            if (this.Target.Id == 0) return null;

            return (reload == false) ? SlPurchaseRequestOrderItemWorksOrderItemCollection.FillList(this.Target.WorksOrderItems) :
                (this.Target.WorksOrderItems.Load()) ? SlPurchaseRequestOrderItemWorksOrderItemCollection.FillList(this.Target.WorksOrderItems) : null;
        }
        /// <summary>
        /// Gets the corresponding instances.
        /// </summary>
        public IEnumerable<SlWorksOrderItem> GetWOItems(Boolean reload = false)
        {
            if (this.Target.Id == 0) return null;

            // This reads WOItems, a separate collection from WorksOrderItems. AddWorksOrderItem
            // and AddWorksOrderItems only ever write to WorksOrderItems.
            return (reload == false) ? SlWorksOrderItemCollection.FillList(this.Target.WOItems) :
                (this.Target.WOItems.Load()) ? SlWorksOrderItemCollection.FillList(this.Target.WOItems) : null;
        }
        /// <summary>
        /// Adds instances of the object SlPurchaseRequestOrderItemWorksOrderItem to the collection Target.WorksOrderItems.
        /// </summary>
        /// <param name="items">(IEnumerable[SlPurchaseRequestOrderItemWorksOrderItem]) Items to add.</param>
        /// <param name="clear">(Boolean) Clear the collection before adding new items.</param>
        public void AddWorksOrderItems(IEnumerable<SlPurchaseRequestOrderItemWorksOrderItem> items, Boolean clear = false)
        {
            // The collection is made non-null before AddItems receives it, so a bulk add also
            // works when the links were never loaded. With clear set, existing entries are removed
            // before the new ones go in.
            if (this.Target.WorksOrderItems == null) this.Target.WorksOrderItems = new PurchaseRequestOrderItemWorksOrderItemCollection();
            SlPurchaseRequestOrderItemWorksOrderItemCollection.AddItems(this.Target.WorksOrderItems, items, clear);
        }
        /// <summary>
        /// Adds an instance of the object SlPurchaseRequestOrderItemWorksOrderItem to the collection Target.WorksOrderItems.
        /// </summary>
        /// <param name="item">(SlPurchaseRequestOrderItemWorksOrderItem) Items to add.</param>
        public void AddWorksOrderItem(SlPurchaseRequestOrderItemWorksOrderItem item)
        {
            // The collection is created on first use, so a single link can be added before
            // anything has been loaded.
            if (this.Target.WorksOrderItems == null) this.Target.WorksOrderItems = new PurchaseRequestOrderItemWorksOrderItemCollection();
            this.Target.WorksOrderItems.Add(item);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public SlPurchaseRequestOrderItem() : base() { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">(System.Int32) The unique identifier.</param>
        public SlPurchaseRequestOrderItem(Int32 id) : base(id) { }

        /// <summary>
        /// Internal constructor.
        /// </summary>
        protected internal SlPurchaseRequestOrderItem(PurchaseRequestOrderItem item) : base(item) { }

        /// <summary>
        /// Gets the corresponding instances.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetAttributes()
        {
            // A new list is built on each call, so adding or removing entries in the result leaves
            // Target.Attributes unchanged.
            var items = new List<ShSlAttribute>();
            // Target.Attributes must be non-null here, since foreach over null throws
            // NullReferenceException.
            foreach (ShAttribute attribute in this.Target.Attributes)
            {
                // Relies on an implicit conversion from ShAttribute to ShSlAttribute.
                ShSlAttribute item = attribute;
                items.Add(item);
            }
            return items;
        }
        /// <summary>
        /// Gets the corresponding instances.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetExportableAttributes()
        {
            IEnumerable<ShSlAttribute> items = this.GetAttributes();
            // The filter is deferred, but it runs over the list GetAttributes built during this
            // call, so attributes added to Target afterwards are not seen. Only items whose
            // IsExportable compares equal to true pass.
            return items.Where(m => m.IsExportable == true);
        }
        /// <summary>
        /// Gets the corresponding instances.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetSearchableAttributes()
        {
            IEnumerable<ShSlAttribute> items = this.GetAttributes();
            // Same as GetExportableAttributes, keeping only items whose IsSearchable compares
            // equal to true.
            return items.Where(m => m.IsSearchable == true);
        }

        /// <summary>
        /// Gets the value of the ContainerDefinition property.
        /// </summary>
        public ShAttributeContainerDefinition ContainerDefinition { get { return this.Target.ContainerDefinition; } }
        /// <summary>
        /// Gets the containing instances.
        /// </summary>
        public ShAttributeCollection Attributes { get { return this.Target.Attributes; } }

        /// <summary>
        /// Loads the collections.
        /// </summary>
        /// <param name="loadValues">(Boolean) True if to load attribute instance values, false otherwise.</param>
        public void LoadAttributes(Boolean loadValues = false)
        {
            // A null Attributes collection is skipped, so this call does nothing in that case. By
            // default the collection is loaded without the attribute instance values.
            if (this.Attributes != null) this.Attributes.Load(loadValues);
        }

        /// <summary>
        /// Returns an instance of the type PurchaseRequestOrderItem from the instance of the SlPurchaseRequestOrderItem type.
        /// </summary>
        /// <param name="slItem">(SlPurchaseRequestOrderItem) The instance.</param>
        public static implicit operator PurchaseRequestOrderItem(SlPurchaseRequestOrderItem slItem)
        {
            // Hands back the wrapped Target itself, so changes made through the business object
            // show through this wrapper too. Null gives null.
            return slItem == null ? null : slItem.Target;
        }
        /// <summary>
        /// Returns an instance of the type SlPurchaseRequestOrderItem from the instance of the PurchaseRequestOrderItem type.
        /// </summary>
        /// <param name="item">(PurchaseRequestOrderItem) The instance.</param>
        public static implicit operator SlPurchaseRequestOrderItem(PurchaseRequestOrderItem item)
        {
            // Every conversion makes a new wrapper, so wrappers from separate conversions are
            // different references around the same item.
            return item == null ? null : new SlPurchaseRequestOrderItem(item);
        }
    }
}
