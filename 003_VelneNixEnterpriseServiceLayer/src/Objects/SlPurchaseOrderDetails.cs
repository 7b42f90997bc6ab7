/*
 * Exposes a PurchaseOrderDetails business object through properties that forward straight to
 * Target, with no fields, checks or derived values of their own. Id is read-only here, while every
 * quantity and total can be set. The PurchaseOrder property carries the linked order across as an
 * SlPurchaseRequestOrder. The implicit operators move between the wrapper and the business object
 * and keep null as null, so callers can pass either form.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
 
    public class SlPurchaseOrderDetails : SlObject<PurchaseOrderDetails>, ISinglePrimaryKeyEntity
    {
 
        #region Constructors
        public SlPurchaseOrderDetails() { }
        public SlPurchaseOrderDetails(int id) : base(id) { }


        /// <summary>
        /// The implicit conversion below uses this constructor to wrap an existing business object
        /// instead of loading one by id.
        /// </summary>
        protected internal SlPurchaseOrderDetails(PurchaseOrderDetails purchaseOrderDetails) : base(purchaseOrderDetails)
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
        /// Setting this id leaves PurchaseOrder untouched in this class; whether the two stay in
        /// step is up to Target.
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
         

        /// <summary>
        /// Qty, QtyReceived and the received split further down are separate stored values, and
        /// setting one never recomputes another here. A caller that changes QtyReceived must also
        /// set QtyReceivedInvoiced and QtyReceivedNotInvoiced if the three are to agree.
        /// </summary>
        public decimal Qty
        {
            get
            {
                return Target.Qty;
            }
            set
            {
                Target.Qty = value;
            }
        }
        public decimal QtyReceived
        {
            get
            {
                return Target.QtyReceived;
            }
            set
            {
                Target.QtyReceived = value;
            }
        }

        /// <summary>
        /// The money totals work the same way: TotalInvoiced and TotalNotInvoiced are forwarded
        /// independently, so this wrapper enforces no sum between them.
        /// </summary>
        public decimal TotalInvoiced
        {
            get
            {
                return Target.TotalInvoiced;
            }
            set
            {
                Target.TotalInvoiced = value;
            }
        }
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
      
        public decimal TotalInvoicedApproved
        {
            get
            {
                return Target.TotalInvoicedApproved;
            }
            set
            {
                Target.TotalInvoicedApproved = value;
            }
        }

        public decimal TotalReceived
        {
            get
            {
                return Target.TotalReceived;
            }
            set
            {
                Target.TotalReceived = value;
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
        #endregion


        #region NavigationPropertiesAs SL
        /// <summary>
        /// Returns Target as held by the base, and a null wrapper gives null.
        /// </summary>
        public static implicit operator PurchaseOrderDetails(SlPurchaseOrderDetails purchaseOrderDetails)
        {
            return purchaseOrderDetails == null ? null : purchaseOrderDetails.Target;
        }
        /// <summary>
        /// Each call wraps the entity in a fresh SlPurchaseOrderDetails through the protected
        /// internal constructor.
        /// </summary>
        public static implicit operator SlPurchaseOrderDetails(PurchaseOrderDetails purchaseOrderDetails)
        {
            return purchaseOrderDetails == null ? null : new SlPurchaseOrderDetails(purchaseOrderDetails);
        }

        #endregion
        #region ForeignkeyNavigationProperties
        /// <summary>
        /// Reads and writes go straight to Target.PurchaseOrder with no caching, converting between
        /// SlPurchaseRequestOrder and the type Target stores.
        /// </summary>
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
     
        #endregion
    }
}
