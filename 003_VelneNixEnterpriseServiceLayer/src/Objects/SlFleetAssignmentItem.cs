/*
 * Wraps a fleet assignment line item: what is assigned, its price, discount and quantities, and
 * how much has been sent and received. Most properties forward to the wrapped FleetAssignmentItem.
 * The total, the remaining quantities and a few lookup values are read-only and come from the
 * business object. Items form revision chains, with PreviousRevision pointing back and the
 * NextRevisions collection pointing forward. The collection methods read, reload or extend that
 * forward list.
 */
using Newtonsoft.Json.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.StorageManagers;
using VelneNix.Shared.WebCommon;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    #region SlFleetAssignmentItem

    public class SlFleetAssignmentItem : SlObject<FleetAssignmentItem>, ISinglePrimaryKeyEntity
    {
        #region Properties

        /// <summary>
        /// Read-only here. GeNextRevisions also checks it and returns null when it is 0.
        /// </summary>
        public int Id
        {
            get { return Target.Id; }
        }

        public int FleetAssignmentId
        {
            get { return Target.FleetAssignmentId; }
            set { Target.FleetAssignmentId = value; }
        }

        public int? SupplierItemId
        {
            get { return Target.SupplierItemId; }
            set { Target.SupplierItemId = value; }
        }

        public int? LocationSectionId
        {
            get { return Target.LocationSectionId; }
            set { Target.LocationSectionId = value; }
        }

        public int? ItemInstanceInfoId
        {
            get { return Target.ItemInstanceInfoId; }
            set { Target.ItemInstanceInfoId = value; }
        }

        public string Name
        {
            get { return Target.Name; }
            set { Target.Name = value; }
        }

        public string Identifier
        {
            get { return Target.Identifier; }
            set { Target.Identifier = value; }
        }

        public decimal Price
        {
            get { return Target.Price; }
            set { Target.Price = value; }
        }

        public decimal Discount
        {
            get { return Target.Discount; }
            set { Target.Discount = value; }
        }

        public decimal Quantity
        {
            get { return Target.Quantity; }
            set { Target.Quantity = value; }
        }

        public decimal QuantitySent
        {
            get { return Target.QuantitySent; }
            set { Target.QuantitySent = value; }
        }

        public decimal QuantityReceived
        {
            get { return Target.QuantityReceived; }
            set { Target.QuantityReceived = value; }
        }

        /// <summary>
        /// Read-only, like the remaining quantities, SupplierId and LocationSectionName below. The
        /// wrapper offers no way to set these values directly.
        /// </summary>
        public decimal Total
        {
            get { return Target.Total; }
        }

        public string Code
        {
            get { return Target.Code; }
            set { Target.Code = value; }
        }

        public int? PreviousRevisionId
        {
            get { return Target.PreviousRevisionId; }
            set { Target.PreviousRevisionId = value; }
        }

        /// <summary>
        /// Maps to the differently named business field DateAuthorized. Null means no authorisation
        /// date is held.
        /// </summary>
        public DateTime? AuthorisationDate
        {
            get { return Target.DateAuthorized; }
            set { Target.DateAuthorized = value; }
        }

        public decimal QuantityRemainingToSend
        {
            get { return Target.QuantityRemainingToSend; }
        }

        public decimal QuantityRemainingToReceive
        {
            get { return Target.QuantityRemainingToReceive; }
        }

        public int? SupplierId
        {
            get { return Target.SupplierId; }
        }

        public string LocationSectionName
        {
            get { return Target.LocationSectionName; }
        }

        /// <summary>
        /// The new modifier hides an inherited member of the same name. The casts go through the
        /// conversions between SlFleetAssignment and FleetAssignment.
        /// </summary>
        public new SlFleetAssignment FleetAssignment
        {
            get { return (SlFleetAssignment)Target.FleetAssignment; }
            set { Target.FleetAssignment = (FleetAssignment)value; }
        }

        /// <summary>
        /// Read-only. The cast uses this class's own conversion operator, so a null previous
        /// revision stays null and any other value gives a new wrapper on every read.
        /// </summary>
        public SlFleetAssignmentItem PreviousRevision
        {
            get { return (SlFleetAssignmentItem)Target.PreviousRevision; }
        }

        #endregion

        #region Collections

        /// <summary>
        /// Returns null in two cases: when Id is 0, before NextRevisions is touched, and when a
        /// reload is requested but Load returns false. Without reload, the current contents of
        /// NextRevisions are wrapped as they stand; with reload true, they are loaded again first.
        /// Example: Id 12 and reload false gives the items already held; Id 0 and reload true gives
        /// null with no load attempted.
        /// </summary>
        public IEnumerable<SlFleetAssignmentItem> GeNextRevisions(bool reload = false)
        {
            if (Target.Id == 0)
                return null;
            else if (!reload)
                return SlFleetAssignmentItemCollection.FillList(Target.NextRevisions);
            else if (Target.NextRevisions.Load())
                return SlFleetAssignmentItemCollection.FillList(Target.NextRevisions);
            else
                return null;
        }

        /// <summary>
        /// Passes the collection and the clear flag to SlFleetAssignmentItemCollection.AddItems,
        /// which decides how existing entries are handled. No collection is created here if
        /// NextRevisions is null.
        /// </summary>
        public void AddNextRevisions(IEnumerable<SlFleetAssignmentItem> items, bool clear = false)
        {
            SlFleetAssignmentItemCollection.AddItems(Target.NextRevisions, items, clear);
        }

        public void AddNextRevision(SlFleetAssignmentItem item)
        {
            // Creates the collection on first use so that Add always has a collection to add to.
            if (Target.NextRevisions == null) { Target.NextRevisions = new FleetAssignmentItemCollection(); }
            // The implicit operator below converts item to the business type, so a null item
            // arrives as null.
            Target.NextRevisions.Add(item);
        }
        #endregion

        #region Constructors

        public SlFleetAssignmentItem()
        {
        }

        public SlFleetAssignmentItem(int id)
            : base(id)
        {
        }

        protected internal SlFleetAssignmentItem(FleetAssignmentItem item)
            : base(item)
        {
        }

        /// <summary>
        /// Null maps to null; otherwise the wrapped Target is handed back for business-layer calls.
        /// </summary>
        public static implicit operator FleetAssignmentItem(SlFleetAssignmentItem slItem)
        {
            return slItem == null ? null : slItem.Target;
        }

        /// <summary>
        /// A non-null business item gets a new wrapper each time it is converted, through the
        /// protected internal constructor.
        /// </summary>
        public static implicit operator SlFleetAssignmentItem(FleetAssignmentItem item)
        {
            return item == null ? null : new SlFleetAssignmentItem(item);
        }

        #endregion
    }

    #endregion
}
