/*
 * Forwards the fields of a PurchaseOrderItemDetails business object through properties on Target
 * and adds no logic of its own. Each record ties to an order and to an item within it, both by id
 * and by navigation property. It carries invoiced and received totals that are stored, not
 * computed here. The implicit operators convert between wrapper and entity and map null to null.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
 
    public class SlPurchaseOrderItemDetails : SlObject<PurchaseOrderItemDetails>, ISinglePrimaryKeyEntity
    {
 
        #region Constructors
        public SlPurchaseOrderItemDetails() { }
        public SlPurchaseOrderItemDetails(int id) : base(id) { }


        protected internal SlPurchaseOrderItemDetails(PurchaseOrderItemDetails purchaseOrderItemDetails) : base(purchaseOrderItemDetails)
        {

        }
        #endregion

        #region Attributes

        public int Id
        {
            get
            {
                return Target.Id;
            }
        }
       
        /// <summary>
        /// PurchaseOrderId and PurchaseOrderItemId are set independently of the PurchaseOrder and
        /// PurchaseOrderItem navigation properties, and this class keeps no link between an id and
        /// its object.
        /// </summary>
        public int PurchaseOrderId
        {
            get
            {
                return Target.PurchaseOrderId;
            }
            set
            {
                Target.PurchaseOrderId = value;
            }
        }
        public int PurchaseOrderItemId
        {
            get
            {
                return Target.PurchaseOrderItemId;
            }
            set
            {
                Target.PurchaseOrderItemId = value;
            }
        }

        /// <summary>
        /// The name TotaInvoiced matches the member on Target, so renaming only one side breaks
        /// compilation.
        /// </summary>
        public decimal TotaInvoiced
        {
            get
            {
                return Target.TotaInvoiced;
            }
            set
            {
                Target.TotaInvoiced = value;
            }
        }
        /// <summary>
        /// This wrapper enforces no relation among TotaInvoiced, TotalNotInvoiced and
        /// TotalReceivedNotInvoiced; each setter writes only its own field.
        /// </summary>
        public decimal TotalNotInvoiced
        {
            get
            {
                return Target.TotalNotInvoiced;
            }
            set
            {
                Target.TotalNotInvoiced = value;
            }
        }
        public decimal TotalReceivedNotInvoiced
        {
            get
            {
                return Target.TotalReceivedNotInvoiced;
            }
            set
            {
                Target.TotalReceivedNotInvoiced = value;
            }
        }
        /// <summary>
        /// The two received quantities are also independent, so a caller moving quantity from not
        /// invoiced to invoiced must set both.
        /// </summary>
        public decimal QtyReceivedInvoiced
        {
            get
            {
                return Target.QtyReceivedInvoiced;
            }
            set
            {
                Target.QtyReceivedInvoiced = value;
            }
        }
        public decimal QtyReceivedNotInvoiced
        {
            get
            {
                return Target.QtyReceivedNotInvoiced;
            }
            set
            {
                Target.QtyReceivedNotInvoiced = value;
            }
        }

        #endregion


        #region NavigationPropertiesAs SL
        public static implicit operator PurchaseOrderItemDetails(SlPurchaseOrderItemDetails purchaseOrderItemDetails)
        {
            return purchaseOrderItemDetails == null ? null : purchaseOrderItemDetails.Target;
        }
        /// <summary>
        /// Each call builds a fresh wrapper through the protected internal constructor, so wrapper
        /// identity is not kept across conversions.
        /// </summary>
        public static implicit operator SlPurchaseOrderItemDetails(PurchaseOrderItemDetails purchaseOrderItemDetails)
        {
            return purchaseOrderItemDetails == null ? null : new SlPurchaseOrderItemDetails(purchaseOrderItemDetails);
        }

        #endregion
        #region ForeignkeyNavigationProperties
        public SlPurchaseRequestOrder PurchaseOrder
        {
            get
            {
                return Target.PurchaseOrder;
            }
            set
            {
                Target.PurchaseOrder = value;
            }
        }
        /// <summary>
        /// Exposes the item link as SlPurchaseRequestOrderItem, and the value is read from or
        /// written to Target on every access.
        /// </summary>
        public SlPurchaseRequestOrderItem PurchaseOrderItem
        {
            get
            {
                return Target.PurchaseOrderItem;
            }
            set
            {
                Target.PurchaseOrderItem = value;
            }
        }
        #endregion


    }
}
