/*
 * Wraps a PurchaseRequestOrderItemWorksOrderItem, which joins a purchase request order item to a
 * works order item, and forwards its fields to Target. Each side of the link is exposed both as an
 * id and as a navigation property. IsActive and IsDeleted are held as two separate flags. The
 * implicit operators convert between wrapper and entity and map null to null.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.Common;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlPurchaseRequestOrderItemWorksOrderItem : SlObject<PurchaseRequestOrderItemWorksOrderItem>, ISinglePrimaryKeyEntity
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
        /// The two ids can be set apart from the WorksOrderItem and PurchaseRequestOrderItem
        /// properties below, and this class does not keep an id and its object in step.
        /// </summary>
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
        public int WorksOrderItemId
        {
            get
            {
                return Target.WorksOrderItemId;
            }
            set
            {
                Target.WorksOrderItemId = value;
            }
        }
        /// <summary>
        /// IsActive and IsDeleted are independent, and setting IsDeleted to true does not clear
        /// IsActive here, so callers set both as needed.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return Target.IsActive;
            }
            set
            {
                Target.IsActive = value;
            }
        }
        public bool IsDeleted
        {
            get
            {
                return Target.IsDeleted;
            }
            set
            {
                Target.IsDeleted = value;
            }
        }
        #endregion


        #region NavigationPropertiesAs SL
        public static implicit operator PurchaseRequestOrderItemWorksOrderItem(SlPurchaseRequestOrderItemWorksOrderItem slPurchaseRequestOrderItemWorksOrderItem)
        {
            return slPurchaseRequestOrderItemWorksOrderItem == null ? null : slPurchaseRequestOrderItemWorksOrderItem.Target;
        }
        /// <summary>
        /// A new wrapper is made each time, so reference equality between wrappers does not show
        /// that they hold the same entity.
        /// </summary>
        public static implicit operator SlPurchaseRequestOrderItemWorksOrderItem(PurchaseRequestOrderItemWorksOrderItem purchaseRequestOrderItemWorksOrderItem)
        {
            return purchaseRequestOrderItemWorksOrderItem == null ? null : new SlPurchaseRequestOrderItemWorksOrderItem(purchaseRequestOrderItemWorksOrderItem);
        }

        #endregion
        #region ForeignkeyNavigationProperties
        /// <summary>
        /// Both link properties read from and write to Target on every access, converting between
        /// the service and business types.
        /// </summary>
        public SlWorksOrderItem WorksOrderItem
        {
            get
            {
                return Target.WorksOrderItem;
            }
            set
            {
                Target.WorksOrderItem = value;
            }
        }
        public SlPurchaseRequestOrderItem PurchaseRequestOrderItem
        {
            get
            {
                return Target.PurchaseRequestOrderItem;
            }
            set
            {
                Target.PurchaseRequestOrderItem = value;
            }
        }
        #endregion

        #region Constructors
        public SlPurchaseRequestOrderItemWorksOrderItem() { }
        public SlPurchaseRequestOrderItemWorksOrderItem(int id) : base(id) { }

        /// <summary>
        /// The conversion operator above uses this constructor to wrap an existing entity.
        /// </summary>
        protected internal SlPurchaseRequestOrderItemWorksOrderItem(PurchaseRequestOrderItemWorksOrderItem woItem) : base(woItem)
        {

        }
        #endregion


    }
}
