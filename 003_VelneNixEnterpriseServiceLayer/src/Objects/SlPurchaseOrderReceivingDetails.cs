/*
 * Forwards the fields of a PurchaseOrderReceivingDetails business object, one line of a receiving,
 * through properties on Target. ItemCode, ItemName, ReceivedQty and the ids are writable, while
 * OrderNumber and UOM are read-only. The PurchaseOrderReceiving property links back to the parent,
 * and the implicit operators convert between wrapper and entity with null kept as null.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlPurchaseOrderReceivingDetails : SlObject<PurchaseOrderReceivingDetails>, ISinglePrimaryKeyEntity
    {
 
        #region Attributes

        public int Id
        {
            get
            {
                return Target.Id;
            }
        }
        /// <summary>
        /// This stores only the parent's id. It is separate from the PurchaseOrderReceiving
        /// navigation property, and neither setter updates the other here.
        /// </summary>
        public int PurchaseOrderReceivingId
        {
            get
            {
                return Target.PurchaseOrderReceivingId;
            }
            set
            {
                Target.PurchaseOrderReceivingId = value;
            }
        }
        public int PurchaseRequestOrderItemId
        {
            get
            {
                return Target.PurchaseRequestOrderItemId;
            }
            set
            {
                Target.PurchaseRequestOrderItemId = value;
            }
        }
        public string ItemCode
        {
            get
            {
                return Target.ItemCode;
            }
            set
            {
                Target.ItemCode = value;
            }
        }
        public string ItemName
        {
            get
            {
                return Target.ItemName;
            }
            set
            {
                Target.ItemName = value;
            }
        }
        /// <summary>
        /// The value goes straight to Target with no sign or range check, so a zero or negative
        /// quantity reaches the business layer as given.
        /// </summary>
        public decimal ReceivedQty
        {
            get
            {
                return Target.ReceivedQty;
            }
            set
            {
                Target.ReceivedQty = value;
            }
        }

        /// <summary>
        /// The id is nullable, so a line can carry no unit. UOM is read-only, and nothing here
        /// derives it from UOMId.
        /// </summary>
        public int? UOMId
        {
            get
            {
                return Target.UOMId;
            }
            set
            {
                Target.UOMId = value;
            }
        }
        /// <summary>
        /// Like UOM, this has only a getter, so both values come from the business object and
        /// cannot be set here.
        /// </summary>
        public string OrderNumber
        {
            get
            {
                return Target.OrderNumber;
            }
        }
         
        public string UOM
        {
            get
            {
                return Target.UOM;
            }
        }
        #endregion


        #region NavigationPropertiesAs SL
        public static implicit operator PurchaseOrderReceivingDetails(SlPurchaseOrderReceivingDetails slPurchaseOrderReceivingDetails)
        {
            return slPurchaseOrderReceivingDetails == null ? null : slPurchaseOrderReceivingDetails.Target;
        }
        /// <summary>
        /// Each call wraps the entity in a new object through the protected internal constructor.
        /// </summary>
        public static implicit operator SlPurchaseOrderReceivingDetails(PurchaseOrderReceivingDetails purchaseOrderReceivingDetails)
        {
            return purchaseOrderReceivingDetails == null ? null : new SlPurchaseOrderReceivingDetails(purchaseOrderReceivingDetails);
        }

        #endregion
        #region ForeignkeyNavigationProperties
        /// <summary>
        /// Both directions go straight through Target with no caching, converting between the
        /// wrapper type and the business type.
        /// </summary>
        public SlPurchaseOrderReceiving PurchaseOrderReceiving
        {
            get
            {
                return Target.PurchaseOrderReceiving;
            }
            set
            {
                Target.PurchaseOrderReceiving = value;
            }
        }

        #endregion

        #region Constructors
        public SlPurchaseOrderReceivingDetails() { }
        public SlPurchaseOrderReceivingDetails(int id) : base(id) { }

        protected internal SlPurchaseOrderReceivingDetails(PurchaseOrderReceivingDetails purchaseOrderReceivingDetails) : base(purchaseOrderReceivingDetails)
        {

        }
        #endregion
    }
}
