/*
 * Represents an invoice line tied to a purchase order. It adds lazily loaded order and order-item
 * objects and a Save path that finds the order by its number when no order item is set. Reading
 * either object property reloads it whenever its id and the cached object disagree. Save validates
 * new lines and fills in defaults for them, while existing lines go straight to Update.
 */
using System;
using System.Collections.Generic;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using static VelneNix.Shared.BusinessLayer.StaticProxy;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public class InvoiceItemWithPO : InvoiceItem
    {
        #region Attributes
        private PurchaseRequestOrder purchaseRequestOrder = null;
        private PurchaseRequestOrderItem purchaseRequestOrderItem = null; 
        #endregion

        #region Properties
        public PurchaseRequestOrder PurchaseRequestOrder
        {
            get
            {
                // Loads when nothing is cached and the id is set and non-zero, or when the cached
                // order's Id no longer equals PurchaseRequestOrderId. Example: with order 5 cached
                // and the id changed to 7, the next read loads order 7.
                if( ( purchaseRequestOrder == null && PurchaseRequestOrderId.HasValue && PurchaseRequestOrderId.Value != 0 ) || ( purchaseRequestOrder != null && PurchaseRequestOrderId != purchaseRequestOrder.Id ) )
                    purchaseRequestOrder = new PurchaseRequestOrder( PurchaseRequestOrderId.Value );

                return purchaseRequestOrder;
            }
            set
            {
                // The id is written first, so the getter sees the id and the cached object as
                // matching and keeps this instance; value must not be null, since its Id is read.
                PurchaseRequestOrderId = value.Id;
                purchaseRequestOrder = value;
            }
        }

        public PurchaseRequestOrderItem PurchaseRequestOrderItem
        {
            get
            {
                // Same reload rule as PurchaseRequestOrder, keyed on PurchaseRequestOrderItemId.
                if( ( purchaseRequestOrderItem == null && PurchaseRequestOrderItemId.HasValue && PurchaseRequestOrderItemId.Value != 0 ) || ( purchaseRequestOrderItem != null && PurchaseRequestOrderItemId != purchaseRequestOrderItem.Id ) )
                    purchaseRequestOrderItem = new PurchaseRequestOrderItem( PurchaseRequestOrderItemId.Value );

                return purchaseRequestOrderItem;
            }
            set
            {
                PurchaseRequestOrderItemId = value.Id;
                purchaseRequestOrderItem = value;
            }
        }

        public override ShAttributeContainerDefinition ContainerDefinition
        {
            get
            {
                // For an instance of this class BaseType is InvoiceItem, so the attribute
                // container is the one registered for InvoiceItem and not for this subclass.
                return AttributeManager.ContainerManager.GetContainerByType( GetType().BaseType.FullName );
            }
        }
        #endregion

        #region Constructors
        public InvoiceItemWithPO()
        {
        }

        /// <summary>
        /// The position argument is stored in Id.
        /// </summary>
        public InvoiceItemWithPO( int invoiceId, int position ) : this()
        {
            InvoiceId = invoiceId;
            Id = position;
        }
        #endregion

        #region Methods
        public override Boolean Save( out List<String> validationMessages )
        {
            validationMessages = new List<string>();

            // A non-zero InvoicePosition marks an existing line, which is updated without
            // validation or defaulting, and validationMessages stays empty.
            if( InvoicePosition != 0 )
                return Update();
            else if( IsValid( out validationMessages ) == false )
                return false;
            else
            {
                // Without an order item the order is looked up by its number
                if( PurchaseRequestOrderItemId == null )
                {
                    PurchaseRequestOrder order = new PurchaseRequestOrder();
                    // A found order supplies PurchaseRequestOrderId. An unknown number stops the
                    // save with a localized message naming the order number and the item
                    // description.
                    if( order.Load( "ByOrderNumber", new KeyValuePair<string, object>( "OrderNumber", this.PurchaseOrderNumber ) ) )
                        PurchaseRequestOrderId = order.Id;
                    else
                    {
                        validationMessages.Add( String.Format( Local.GetString( "Model", "InvoiceSave_OrderDoesNotExistForItem_Message" ), this.PurchaseOrderNumber, this.Description ) );
                        return false;
                    }
                }

                // A zero UnitOfMeasureId and an empty symbol are each replaced from the default
                // unit separately, so a line that sets only one of them keeps that one.
                if( UnitOfMeasureId == 0 )
                {
                    UnitOfMeasureId = VelneNix.Enterprise.BusinessLayer.Objects.UnitOfMeasure.DefaultUnitOfMeasure.Id;
                }
                
                if( string.IsNullOrEmpty( this.UnitOfMeasure ) )
                {
                    this.UnitOfMeasure = VelneNix.Enterprise.BusinessLayer.Objects.UnitOfMeasure.DefaultUnitOfMeasure.Symbol;
                }
                
                // base.Save() takes no message list, so validationMessages is returned as filled
                // above.
                return base.Save();
            }
        }
        #endregion
    }
}
