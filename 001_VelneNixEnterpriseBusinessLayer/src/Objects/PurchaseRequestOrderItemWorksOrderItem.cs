/*
 * Links one purchase request order line to one works order line through two id columns. Each
 * linked object is built from its id on first read and then cached. Setting a linked object writes
 * its id, or 0 for null, while setting an id leaves an already built object in place. IsActive and
 * IsDeleted are two independent flags, and nothing here ties one to the other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// Links an order line to the works order line it covers.
    /// </summary>
    [Table("PurchaseRequestOrderItemWorksOrderItem")]
    public class PurchaseRequestOrderItemWorksOrderItem : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsDeleted")]
        private bool isDeleted;
        /// <summary>
        /// Has no setter and is mapped as a virtual column, so assigning PurchaseRequestOrderItem
        /// does not change it.
        /// </summary>
        [VirtualColumn("PurchaseRequestOrderId")]
        private int purchaseRequestOrderId;
        private PurchaseRequestOrderItem purchaseRequestOrderItem;
        [Column("PurchaseRequestOrderItemId")]
        private int purchaseRequestOrderItemId;
        private WorksOrderItem worksOrderItem;
        [Column("WorksOrderItemId")]
        private int worksOrderItemId;

        #endregion

        #region Constructors

        public PurchaseRequestOrderItemWorksOrderItem()
        {
        }

        public PurchaseRequestOrderItemWorksOrderItem(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public bool IsDeleted
        {
            get { return isDeleted; }
            set { isDeleted = value; }
        }

        public int PurchaseRequestOrderId => purchaseRequestOrderId;

        public PurchaseRequestOrderItem PurchaseRequestOrderItem
        {
            get
            {
                // 0 means no line, so the getter returns null until an id or object is given.
                if (purchaseRequestOrderItem == null && purchaseRequestOrderItemId != 0)
                {
                    purchaseRequestOrderItem = new PurchaseRequestOrderItem(purchaseRequestOrderItemId);
                }

                return purchaseRequestOrderItem;
            }
            set
            {
                purchaseRequestOrderItemId = value?.Id ?? 0;
                purchaseRequestOrderItem = value;
            }
        }

        public int PurchaseRequestOrderItemId
        {
            get { return purchaseRequestOrderItemId; }
            set { purchaseRequestOrderItemId = value; }
        }

        public WorksOrderItem WorksOrderItem
        {
            get
            {
                // Same pattern as the order line: a cached WorksOrderItem is reused even if
                // WorksOrderItemId is changed later.
                if (worksOrderItem == null && worksOrderItemId != 0)
                {
                    worksOrderItem = new WorksOrderItem(worksOrderItemId);
                }

                return worksOrderItem;
            }
            set
            {
                worksOrderItemId = value?.Id ?? 0;
                worksOrderItem = value;
            }
        }

        public int WorksOrderItemId
        {
            get { return worksOrderItemId; }
            set { worksOrderItemId = value; }
        }

        #endregion

        /// <summary>
        /// Treats two lines as the same line when their ids match, whatever else differs.
        /// </summary>
        public class PrimaryEqualityComparer : IEqualityComparer<PurchaseRequestOrderItemWorksOrderItem>
        {
            /// <summary>
            /// Compares ids only. Links not yet stored all have id 0 and so count as one, which
            /// matters when they are put in a set.
            /// </summary>
            public bool Equals(PurchaseRequestOrderItemWorksOrderItem x, PurchaseRequestOrderItemWorksOrderItem y)
            {
                return x.Id == y.Id;
            }

            public int GetHashCode(PurchaseRequestOrderItemWorksOrderItem obj)
            {
                return obj.Id.GetHashCode();
            }
        }
    }
}
