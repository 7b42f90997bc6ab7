/*
 * Wraps a business-layer purchase-request order item row and also serves it as an attribute
 * container. Scalar values forward to Target. Price, quantity and the charge-to pair are writable
 * and change the business object directly. Attribute access runs through Target.Attributes:
 * LoadAttributes asks that collection to load, and GetAttributes casts each entry to the
 * service-layer attribute type. The exportable and searchable variants filter that cast list,
 * while GlCodeAttribute picks the department GL code drop-down out of the same collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Attributes.Enums;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    using BlObject = VelneNix.Enterprise.BusinessLayer.QueryObjects.QvPurchaseRequestOrderItem;

    public class SlQvPurchaseRequestOrderItem : SlObject<BlObject>, IAttributeContainer
    {
        public int OrderId => Target.OrderId;
        public int OrderItemId => Target.OrderItemId;
        public string OrderNumber => Target.OrderNumber;
        public string OrderItemCode => Target.OrderItemCode;
        public string OrderItemDescription => Target.OrderItemDescription;
        /// <summary>
        /// Writes update Target directly, and no validation happens at this layer.
        /// </summary>
        public decimal OrderItemPrice
        {
            get => Target.OrderItemPrice;
            set => Target.OrderItemPrice = value;
        }
        
        public decimal OrderItemQty
        {
            get => Target.OrderItemQty;
            set => Target.OrderItemQty = value;
        }
        
        public string OrderItemUnitOfMeasure => Target.OrderItemUnitOfMeasure;
        public int OrderItemUnitOfMeasureId => Target.OrderItemUnitOfMeasureId;
        public decimal OrderItemDiscount => Target.OrderItemDiscount;
        public decimal OrderItemQtyReceived => Target.OrderItemQtyReceived;
        public int? SupplierId => Target.SupplierId;
        public decimal OrderItemQtyInvoiced => Target.OrderItemQtyInvoiced;
        public string GlCode => Target.GlCode;
        public int? TaxId => Target.TaxId;
        public int? GeneralLedgerId => Target.GeneralLedgerId;
        public string GlCodeItem => Target.GlCodeItem;
        public string GLCodeDepartment => Target.GLCodeDepartment;
        public int? GeneralLedgerIdDepartment => Target.GeneralLedgerIdDepartment;
        public int? TaxIdItem => Target.TaxIdItem;

        public int? ChargeToId
        {
            get => Target.ChargeToId;
            set => Target.ChargeToId = value;
        }
        
        public string ChargeToName
        {
            get => Target.ChargeToName;
            set => Target.ChargeToName = value;
        }
        
        public int? GeneralLedgerIdItem => Target.GeneralLedgerIdItem;

        /// <summary>
        /// Null or empty Attributes yields null, because null?.Count() is a null int? and null &gt;
        /// 0 is false. Otherwise it returns the first active drop-down whose definition refers to
        /// GLCodeDepartment, or null when none matches.
        /// </summary>
        public ShAttribute GlCodeAttribute => Attributes?.Count() > 0
                ? Attributes.Where(a => a.DataType == AttributeDataType.DropDownList &&
                                        a.Definition.ReferenceType == (int) AttributeLookupReferenceType.GLCodeDepartment && a.IsActive)
                    .FirstOrDefault()
                : null;

        /// <inheritdoc />
        public SlQvPurchaseRequestOrderItem()
        {
        }
        
        /// <inheritdoc />
        public SlQvPurchaseRequestOrderItem(BlObject qvPurchaseRequestOrderItem) : base(qvPurchaseRequestOrderItem)
        {
        }
        
        public static implicit operator BlObject(SlQvPurchaseRequestOrderItem slQvPurchaseRequestOrderItem) =>
            slQvPurchaseRequestOrderItem?.Target;

        public static implicit operator SlQvPurchaseRequestOrderItem(BlObject qvPurchaseRequestOrderItem) =>
            qvPurchaseRequestOrderItem == null ? null : new SlQvPurchaseRequestOrderItem(qvPurchaseRequestOrderItem);
        
        /// <summary>
        /// Target.Attributes must not be null here, since foreach over a null collection throws.
        /// Each call builds a new list, so changes to the result do not alter the underlying
        /// collection.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetAttributes()
        {
            var result = new List<ShSlAttribute>();

            foreach (var attribute in Target.Attributes)
            {
                var slAttribute = (ShSlAttribute)attribute;
                result.Add(slAttribute);
            }

            return result;
        }
        
        /// <summary>
        /// Filtering is deferred over the list GetAttributes just built, so IsExportable is read
        /// only when the caller enumerates.
        /// </summary>
        public IEnumerable<ShSlAttribute> GetExportableAttributes()
        {
            var attributes = GetAttributes();
            return attributes.Where(m => m.IsExportable);
        }
        
        public IEnumerable<ShSlAttribute> GetSearchableAttributes()
        {
            var attributes = GetAttributes();
            return attributes.Where(m => m.IsSearchable);
        }

        public ShAttributeContainerDefinition ContainerDefinition => Target.ContainerDefinition;
        
        public ShAttributeCollection Attributes => Target.Attributes;

        /// <summary>
        /// The container identity is the order item id, not OrderId, so each line of an order is
        /// its own attribute container.
        /// </summary>
        public int Id => OrderItemId;
        
        /// <summary>
        /// Does nothing when Attributes is null. loadValues is passed through unchanged and
        /// defaults to false.
        /// </summary>
        public void LoadAttributes(bool loadValues = false)
        {
            Attributes?.Load(loadValues);
        }
    }
}
