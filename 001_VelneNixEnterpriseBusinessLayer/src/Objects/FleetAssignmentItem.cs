/*
 * Holds one line of a fleet assignment as a persistent entity mapped to the
 * stockroom.FleetAssignmentItem table, with quantities, pricing, supplier and location data. It
 * reaches related records through cached navigation properties: the parent FleetAssignment from
 * fleetAssignmentId, the earlier revision from the nullable previousRevisionId, and the later
 * revisions as a collection filtered by this line's own Id. Each is built on first read and reused
 * afterwards. LocationSectionName, the two remaining quantities, SupplierId and Total have getters
 * only, so callers of this class can read them but never set them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One vehicle line of a fleet assignment, with the quantities sent and received.
    /// </summary>
    [Table("stockroom.FleetAssignmentItem")]
    public class FleetAssignmentItem : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Primary key, assigned only by the int constructor. NextRevisions uses it as its filter
        /// value, so that property stays null while the key is 0.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [Column("Code")]
        private string code;
        [Column("DateAuthorized")]
        private DateTime? dateAuthorized;
        [Column("Discount")]
        private decimal discount;
        private FleetAssignment fleetAssignment;
        [Column("FleetAssignmentId")]
        private int fleetAssignmentId;
        [Column("Identifier")]
        private string identifier;
        [Column("ItemInstanceInfoId")]
        private int? itemInstanceInfoId;
        [Column("LocationSectionId")]
        private int? locationSectionId;
        [VirtualColumn("LocationSectionName")]
        private string locationSectionName;
        [Column("Name")]
        private string name;
        /// <summary>
        /// Unmapped caches for the revision links; neither carries a column attribute, and only
        /// previousRevisionId is persisted.
        /// </summary>
        private FleetAssignmentItemCollection nextRevisions;
        private FleetAssignmentItem previousRevision;
        /// <summary>
        /// The PreviousRevision getter treats both null and 0 as having no earlier revision.
        /// </summary>
        [Column("PreviousRevisionId")]
        private int? previousRevisionId;
        [Column("Price")]
        private decimal price;
        [Column("Quantity")]
        private decimal quantity;
        [Column("QuantityReceived")]
        private decimal quantityReceived;
        /// <summary>
        /// Exposed read-only through QuantityRemainingToReceive. Nothing in this class derives it
        /// from Quantity or QuantityReceived, so setting those values does not update it.
        /// </summary>
        [VirtualColumn("QuantityRemainingToReceive")]
        private decimal quantityRemainingToReceive;
        /// <summary>
        /// Likewise, this is not recomputed when Quantity or QuantitySent change.
        /// </summary>
        [VirtualColumn("QuantityRemainingToSend")]
        private decimal quantityRemainingToSend;
        [Column("QuantitySent")]
        private decimal quantitySent;
        [VirtualColumn("SupplierId")]
        private int? supplierId;
        [Column("SupplierItemId")]
        private int? supplierItemId;
        /// <summary>
        /// Exposed read-only as Total, and not recalculated when Price, Quantity or Discount are
        /// set.
        /// </summary>
        [VirtualColumn("Total")]
        private decimal total;

        #endregion

        #region Constructors

        public FleetAssignmentItem()
        {
        }

        public FleetAssignmentItem(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        public DateTime? DateAuthorized
        {
            get { return dateAuthorized; }
            set { dateAuthorized = value; }
        }

        public decimal Discount
        {
            get { return discount; }
            set { discount = value; }
        }

        public FleetAssignment FleetAssignment
        {
            // Built from fleetAssignmentId on the first read when that id is nonzero, then cached.
            // Returns null when the id is 0 and no object was assigned.
            get
            {
                if (fleetAssignment == null && fleetAssignmentId != 0)
                {
                    fleetAssignment = new FleetAssignment(fleetAssignmentId);
                }

                return fleetAssignment;
            }
            set
            {
                // Null clears the id to 0; otherwise the object's Id becomes the stored foreign
                // key.
                fleetAssignmentId = value?.Id ?? 0;
                fleetAssignment = value;
            }
        }

        public int FleetAssignmentId
        {
            get { return fleetAssignmentId; }
            set { fleetAssignmentId = value; }
        }

        public string Identifier
        {
            get { return identifier; }
            set { identifier = value; }
        }

        public int? ItemInstanceInfoId
        {
            get { return itemInstanceInfoId; }
            set { itemInstanceInfoId = value; }
        }

        public int? LocationSectionId
        {
            get { return locationSectionId; }
            set { locationSectionId = value; }
        }

        public string LocationSectionName => locationSectionName;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public FleetAssignmentItemCollection NextRevisions
        {
            // On the first read, builds a collection using the ByFleetAssignmentItem filter and
            // this line's Id, then reuses it. An unsaved line with Id 0 gets null.
            get
            {
                if (nextRevisions == null && Id != 0)
                {
                    nextRevisions = new FleetAssignmentItemCollection(FleetAssignmentItemCollection.Filter.ByFleetAssignmentItem, Id);
                }

                return nextRevisions;
            }
            // Replaces the cached collection. Assigning null makes the next read build it again
            // from Id.
            set { nextRevisions = value; }
        }

        public FleetAssignmentItem PreviousRevision
        {
            // There is no setter, so the link is changed through PreviousRevisionId. An id of null
            // or 0 yields null, and a revision already cached is kept even if the id changes
            // later.
            get
            {
                if (previousRevision == null && previousRevisionId.HasValue && previousRevisionId.Value != 0)
                {
                    previousRevision = new FleetAssignmentItem(previousRevisionId.Value);
                }

                return previousRevision;
            }
        }

        public int? PreviousRevisionId
        {
            get { return previousRevisionId; }
            set { previousRevisionId = value; }
        }

        public decimal Price
        {
            get { return price; }
            set { price = value; }
        }

        public decimal Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        public decimal QuantityReceived
        {
            get { return quantityReceived; }
            set { quantityReceived = value; }
        }

        public decimal QuantityRemainingToReceive => quantityRemainingToReceive;

        public decimal QuantityRemainingToSend => quantityRemainingToSend;

        public decimal QuantitySent
        {
            get { return quantitySent; }
            set { quantitySent = value; }
        }

        public int? SupplierId => supplierId;

        public int? SupplierItemId
        {
            get { return supplierItemId; }
            set { supplierItemId = value; }
        }

        public decimal Total => total;

        #endregion
    }
}
