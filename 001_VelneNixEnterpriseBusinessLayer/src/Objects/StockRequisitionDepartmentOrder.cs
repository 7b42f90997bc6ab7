/*
 * Creates, changes, edits and approves a stock requisition that a department raises against a
 * supply location, adding department rules on top of the StockRequisition base class. Save inserts
 * the requisition, its items, one distribution per item in the supply location's root section, and
 * attribute values in one transaction, and copies temp files after the commit. Update compares the
 * stored items with the in-memory ones to delete, add or update rows. Edit clones the requisition
 * into a pending child linked by EditParentId. Approve walks the approval rule steps and, on the
 * final approval, stamps the items, retires any parent revision and its shipment, and enqueues
 * stock movements through PostApproveEnqueue. Validate runs before the writes in Save, Update,
 * Edit and Approve, and the lazily loaded ShipmentInCreation is shared by Approve and the enqueue
 * and cancel members.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;

using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.Shared;
using System.Xml.Linq;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    [Table("stockroom.StockRequisition")]
    [UrlPath("StockRequisition/View")]
    [FilePathAttibute("StockRequisitions", 5)]
    public class StockRequisitionDepartmentOrder : StockRequisition, IShipable
    {
        private const string SCHEME_PREFIX = "P";

        /// <summary>
        /// Backing field for ShipmentInCreation. It stays null until the property is read for a
        /// saved requisition or is assigned directly.
        /// </summary>
        Shipment shipmentInCreation;
        /// <summary>
        /// Supplies SCHEME_PREFIX to the base class in place of its own prefix, so department
        /// orders get their own constant.
        /// </summary>
        protected override string SchemePrefix
        {
            get { return SCHEME_PREFIX; }
        }

        public Shipment ShipmentInCreation
        {
            get
            {
                // The Shipment is built once and then cached. It is filtered to the shipment still
                // in creation for this requisition's Id. An unsaved requisition (Id 0) builds
                // nothing and gets null. With Id 57, a Shipment with filter
                // InCreationByStockRequisition and argument 57 is created and reused on later
                // reads. Callers in this class check Exists or call Load before using it.
                if (shipmentInCreation == null && Id != 0)
                    shipmentInCreation = new Shipment(Shipment.Filter.InCreationByStockRequisition, Id);
                return shipmentInCreation;
            }
            set
            {
                // Replaces the cached shipment. Approve uses this to adopt the parent revision's
                // shipment, so later calls to CancelParentEnqueue and CancelChangeStatus act on
                // that shipment.
                shipmentInCreation = value;
            }
        }

        #region Constructors

        public StockRequisitionDepartmentOrder()
            : base() { }

        public StockRequisitionDepartmentOrder(int id)
            : base(id) { }
        
        /// <summary>
        /// Passes the filter and its arguments to the base constructor, for lookups other than by
        /// Id.
        /// </summary>
        public StockRequisitionDepartmentOrder(Filter filter, params object[] args)
            : base(filter, args) { }

        public StockRequisitionDepartmentOrder(StockRequisition requisition)
            : base(requisition) { }

        #endregion

        #region StockRequisition Validate

        /// <summary>
        /// Loads the requisition's department and fails with one localized message when the
        /// department has no location. DepartmentId.Value throws InvalidOperationException when
        /// DepartmentId is null, so the department must be set before any write path calls this.
        /// The out list is replaced with a fresh list each time, which drops any messages the
        /// caller had collected before.
        /// </summary>
        private bool Validate(out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            var department = new Department(DepartmentId.Value);
            department.Load();

            if (!department.LocationId.HasValue)
            {
                validationMessages.Add(Local.GetString("StockRequisition", "StockRequisition_DepartmentLocationIdIsNull_Message"));
                return false;

            }
            return true;
        }

        #endregion

        #region StockRequisition Save

        /// <summary>
        /// When Id is already set, this passes the parameterless Update after validation and skips
        /// the insert logic. Otherwise one transaction sets the number, status, requester and stock
        /// ids, saves the base row, writes a Created audit entry for originals, and saves the
        /// items, their distributions and the attribute values. The temp files under tempGuid are
        /// copied only after the commit. A failure there adds a message and is logged, but the
        /// method still returns true.
        /// </summary>
        public override bool Save(out List<string> validationMessages, Guid tempGuid = default)
        {
            validationMessages = new List<string>();
            #region Validation
            if (!Validate(out validationMessages))
                return false;
            #endregion

            // An existing requisition goes straight to the parameterless Update. SetStockInfo, the
            // item diff and the audit entry from Update(out ...) do not run on this path.
            if (this.Id != 0) return Update();

            var finalFiles = string.Empty;

            using (var dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                // Set by the base save and read after the try block, so temp files are copied only
                // for a committed insert.
                bool succeeded = false;
                try
                {
                    // A pending edit copy keeps the requisition number that Edit copied from its
                    // parent, so a revision shares the parent's number. Any other status gets a
                    // fresh number from GenerateGenericRequisitionNumber, which can also fill
                    // validationMessages. An empty number stops the save with false.
                    this.requisitionNumber = EditStatus != StockRequisitionEditStatus.Pending ? GenerateGenericRequisitionNumber(out validationMessages) : RequisitionNumber;
                    if (string.IsNullOrEmpty(requisitionNumber))
                        return false;

                    // A new requisition starts in StockRequisition status with no stock queue
                    // work. Update and Approve both accept this status.
                    Status = StockRequisitionStatus.StockRequisition;
                    StockQueueStatus = QueueStatus.None;
                    User currentUser = null;

                    // Records the current user as the requester. For an edit copy these fields are
                    // overwritten below from the parent.
                    currentUser = (User)User.CurrentUser;
                    this.SetRequestedBy(currentUser);

                    // SetStockInfo runs before base.Save, so RequisitionForStockId and
                    // RequisitionFromStockId are set when the row is written. It fails when either
                    // stock cannot be ensured or any message was reported.
                    if (!SetStockInfo(ref validationMessages))
                    {
                        validationMessages.Add(Local.GetString("StockRequisition", "Save_Error_Message"));
                        dbContext.Transaction.Rollback();
                        return false;
                    }


                    // A brand-new requisition gets the current UTC request date. An edit copy
                    // instead takes the requester id, names and email from its loaded parent,
                    // replacing what SetRequestedBy set above. Its RequestedDate keeps the value
                    // Edit copied from the parent.
                    if (!EditParentId.HasValue)
                    {
                        this.requestedDate = DateTime.UtcNow;
                        var items = new StockItemCollection(StockItemCollection.Filter.ByStock, RequisitionForStockId);
                        items.Load();
                    }
                    else
                    {
                        var parentrequisition = new StockRequisition(EditParentId.Value);
                        if (parentrequisition.Load())
                        {
                            this.RequestedById = parentrequisition.RequestedById;
                            this.requestedFirstName = parentrequisition.RequestedFirstName;
                            this.requestedLastName = parentrequisition.RequestedLastName;
                            this.requestedEmail = parentrequisition.RequestedEmail;
                        }
                    }
                   // The base save writes the row. The items, the audit entry and the attribute
                   // values below all use this requisition's Id after this point.
                   succeeded = base.Save();
                    if (!succeeded)
                    {
                        validationMessages.Add(Local.GetString("StockRequisition", "Save_Error_Message"));
                        dbContext.Transaction.Rollback();
                        return false;
                    }

                    // Only originals get a Created audit entry. An edit copy is audited as Edited
                    // on its parent inside Edit.
                    if (!EditParentId.HasValue)
                    {
                        using (var i = new StockRequisitionAuditTrail(
                            Id,
                            RequestedById,
                            User.CurrentUser.FullName,
                            null,
                            StockRequisitionAuditTrail.StockRequisitionEvent.Created,
                            string.Format(Local.GetString("StockRequisition", "AuditTrail_StockRequisitionCreated_Message"), User.CurrentUser.FullName)))
                        {
                            i.Save();
                        }
                    }

                    // Sections are loaded only if the in-memory list is empty, and then the root
                    // section is taken. If the supply location has no root section, a default
                    // active root section at coordinates 0,0,0 is saved and appended to the list,
                    // so later lookups in this instance find it.
                    if (SupplyLocation.LocationSections.Count == 0)
                        SupplyLocation.LocationSections.Load();

                    var section = SupplyLocation.LocationSections.FirstOrDefault(x => x.IsRoot);
                    if (section == null)
                    {
                        section = new LocationSection();
                        section.LocationId = SupplyLocation.Id;
                        section.Name = Local.GetString("Admin", "Location_LocationSection_DefaultName");
                        section.Description = Local.GetString("Admin", "Location_LocationSection_DefaultDescription");
                        section.Coordinate1 = 0;
                        section.Coordinate2 = 0;
                        section.Coordinate3 = 0;
                        section.IsActive = true;
                        section.IsRoot = true;
                        section.Save();
                        SupplyLocation.LocationSections.Add(section);
                    }

                    #region StockRequisitionItems

                    // Each item is saved under this requisition and gets exactly one distribution
                    // for its full quantity and account, placed in the root section. For example,
                    // an item with quantity 12 on account 7 yields one distribution of 12 on
                    // account 7. The item's Distributions collection is replaced with one holding
                    // that row, so PostApproveEnqueue finds it without reloading when it runs on
                    // the same instance.
                    foreach (var item in RequisitionItems)
                    {
                        item.StockRequisitionId = Id;
                        item.Save();
                        StockRequisitionItemDistribution sud = new StockRequisitionItemDistribution
                        {
                            StockRequisitionItemId = item.Id,
                            Quantity = item.Quantity,
                            ItemAccountId = item.ItemAccountId,
                            LocationSectionId = section.Id
                        };
                        sud.Save();

                        item.Distributions = new StockRequisitionItemDistributionCollection();
                        item.Distributions.Add(sud);
                    }


                    #endregion

                    #region SR Attributes
                    // Each attribute value is attached to this requisition through ContainerId. A
                    // value with Id 0 is inserted and any other value is updated. A null
                    // Attributes collection skips this step.
                    if (Attributes != null)
                        foreach (var attribute in Attributes)
                        {
                            ShSlAttribute attr = (ShSlAttribute)attribute;
                            foreach (var value in attr.GetValues(false))
                            {
                                var val = (ShAttributeValue)value;
                                val.ContainerId = Id;
                                if (val.Id == 0)
                                    val.Save();
                                else
                                    val.Update();
                            }
                        }
                    #endregion
                    // The commit happens before the file copy, so a file failure cannot undo the
                    // database rows.
                    dbContext.Transaction.Commit();
                }
                catch (Exception exc)
                {
                    // Any exception in the insert rolls the transaction back, adds a generic save
                    // message, logs the exception and returns false.
                    dbContext.Transaction.Rollback();
                    validationMessages.Add(Local.GetString("StockRequisition", "Save_Error_Message"));
                    StaticProxy.Logger.Log(exc);
                    return false;
                }

                try
                {
                    // Runs outside the transaction's try block. Its out parameter replaces
                    // validationMessages with whatever the copy reports.
                    if (succeeded)
                    {
                        CopyFromTempToEntityDirectory(tempGuid, out validationMessages);
                    }
                }
                catch (Exception exc)
                {
                    validationMessages.Add(Local.GetString("Invoice", "Save_Error_Message"));
                    StaticProxy.Logger.Log(exc);
                }
                // Returns the result of the base save, even when the file copy failed.
                return succeeded;
            }
        }
        #endregion

        #region StockRequisition Update

        /// <summary>
        /// Saves changes to an existing requisition whose status is StockRequisition or Forwarded.
        /// The stored copy is reloaded and its items are split three ways. Stored items missing
        /// from memory are deleted along with their distributions. Items whose UniqueId is not
        /// stored are inserted with one root-section distribution. Items that match are updated but
        /// keep their server-side fields. All writes share one transaction, and any exception rolls
        /// back and returns false.
        /// </summary>
        public override bool Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            User currentUser = (User)User.CurrentUser;

            if (!Exists)
            {
                validationMessages.Add(Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return false;
            }

            // Cancelled is checked first so it gets its own message. Any other status outside
            // StockRequisition and Forwarded gets the generic status message.
            if (Status == StockRequisitionStatus.Cancelled)
            {
                validationMessages.Add(Local.GetString("StockRequisition", "UpdateStockRequisition_StockRequisitionCancelled_Message"));
                return false;
            }

            if (Status != StockRequisitionStatus.StockRequisition && Status != StockRequisitionStatus.Forwarded)
            {
                validationMessages.Add(Local.GetString("StockRequisition", "UpdateStockRequisition_StockRequisitionStatus_Message"));
                return false;
            }
            
            // A separate instance holds the stored state, so the diff below compares the database
            // contents with the caller's in-memory items.
            var requisition = new StockRequisition(Id);
            if (!requisition.Load())
            {
                validationMessages.Add(Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return false;
            }

            #region Validation
            // Validate runs after the existence and status checks and replaces the list with its
            // own.
            if (!Validate(out validationMessages))
                return false;
            #endregion

            requisition.RequisitionItems.Load();

            // These are deferred LINQ queries, evaluated when the loops inside the transaction
            // enumerate them. Example: stored items A and B, in-memory items B' and C, where B'
            // equals B under PrimaryEqualityComparer and C's UniqueId is not stored. Then old
            // yields A, added yields C, and updated yields B'. Intersect returns the in-memory
            // elements, so the updates carry the caller's values.
            var old = requisition.RequisitionItems.Except(RequisitionItems, new StockRequisitionItem.PrimaryEqualityComparer());
            var added = RequisitionItems.Where(item => requisition.RequisitionItems[item.UniqueId] == null);
            var updated = RequisitionItems.Intersect(requisition.RequisitionItems, new StockRequisitionItem.PrimaryEqualityComparer());

            using (var dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Recomputes both stock ids from the current department and supply location
                    // before the header row is written.
                    if(!SetStockInfo(ref validationMessages))
                    {
                        validationMessages.Add(Local.GetString("StockRequisition", "Save_Error_Message"));
                        dbContext.Transaction.Rollback();
                        return false;
                    }

                    // Writes the requisition header row within this transaction, before the
                    // Updated audit entry and the item changes.
                    Update();

                    using (var i = new StockRequisitionAuditTrail(
                    Id,
                    RequestedById,
                    currentUser.FullName,
                    null,
                    StockRequisitionAuditTrail.StockRequisitionEvent.Updated,
                    string.Format(Local.GetString("StockRequisition", "AuditTrail_StockRequisitionUpdated_Message"), currentUser.FullName)))
                    {
                        i.Save();
                    }

                    // Items that were removed have their distributions, loaded by item id, deleted
                    // first, and then the item row itself.
                    foreach (var item in old)
                    {
                        var distributions = new StockRequisitionItemDistributionCollection(StockRequisitionItemDistributionCollection.Filter.ByStockRequisitionItem, item.Id);

                        if (distributions.Load())
                            foreach (var distribution in distributions)
                            {

                                distribution.Delete();
                            }

                        item.Delete();
                    }

                    // Uses the same root-section lookup and creation as Save, so added items get
                    // distributions in the supply location's root section.
                    if (SupplyLocation.LocationSections.Count == 0)
                        SupplyLocation.LocationSections.Load();

                    var section = SupplyLocation.LocationSections.FirstOrDefault(x => x.IsRoot);
                    if (section == null)
                    {
                        section = new LocationSection();
                        section.LocationId = SupplyLocation.Id;
                        section.Name = Local.GetString("Admin", "Location_LocationSection_DefaultName");
                        section.Description = Local.GetString("Admin", "Location_LocationSection_DefaultDescription");
                        section.Coordinate1 = 0;
                        section.Coordinate2 = 0;
                        section.Coordinate3 = 0;
                        section.IsActive = true;
                        section.IsRoot = true;
                        section.Save();
                        SupplyLocation.LocationSections.Add(section);
                    }

                    // Each added item is bound to this requisition and gets one distribution for
                    // its whole quantity and account, the same as a new item in Save.
                    foreach (var item in added)
                    {
                        item.StockRequisitionId = Id;
                        item.Save();
                        StockRequisitionItemDistribution sud = new StockRequisitionItemDistribution
                        {
                            StockRequisitionItemId = item.Id,
                            Quantity = item.Quantity,
                            ItemAccountId = item.ItemAccountId,
                            LocationSectionId = section.Id
                        };
                        sud.Save();

                        item.Distributions = new StockRequisitionItemDistributionCollection();
                        item.Distributions.Add(sud);
                    }

                    // For kept items, the stored authorization date, previous revision link and
                    // sent and received quantities replace what the caller sent, and only the
                    // other fields come from the caller. Each distribution then takes the item's
                    // new quantity and account. Example: a stored item with 4 sent is edited from
                    // quantity 10 to 15. QuantitySent stays 4, and every distribution of that item
                    // gets quantity 15.
                    foreach (var item in updated)
                    {
                        var oldItem = requisition.RequisitionItems.First(item1 => (item1.Id == item.Id));

                        item.DateAuthorized = oldItem.DateAuthorized;
                        item.PreviousRevisionId = oldItem.PreviousRevisionId;
                        item.QuantitySent = oldItem.QuantitySent;
                        item.QuantityReceived = oldItem.QuantityReceived;

                        item.StockRequisitionId = Id;
                        item.Update();
                        if (item.Distributions.Count == 0)
                        {
                            item.Distributions.Load();
                        }
                        foreach (var distribution in item.Distributions)
                        {
                            distribution.Quantity = item.Quantity;
                            distribution.ItemAccountId = item.ItemAccountId;
                            distribution.ModifiedOn = DateTime.UtcNow;
                            distribution.ModifiedById = UserManager.CurrentUser.Id;
                            distribution.Update();
                        }
                    }

                    #region SR Attributes
                    // Existing attribute values are updated and values with Id 0 are inserted, in
                    // the same transaction as the items.
                    foreach (var attribute in Attributes)
                    {
                        ShSlAttribute attr = (ShSlAttribute)attribute;
                        foreach (var value in attr.GetValues(false))
                        {
                            var val = (ShAttributeValue)value;
                            if (val.Id == 0)
                                val.Save();
                            else
                                val.Update();
                        }
                    }
                    #endregion
                  
                    dbContext.Transaction.Commit();
                }
                catch (Exception exc)
                {
                    // Rolls back every item, distribution and attribute change made above, logs
                    // the exception and returns false.
                    dbContext.Transaction.Rollback();
                    validationMessages.Add(Local.GetString("Model", "Update_Error_Message"));
                    StaticProxy.Logger.Log(exc);
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region StockRequisition Cancel

        #region Cancel Validate message

        /// <summary>
        /// Defers entirely to the base cancel for this overload.
        /// </summary>
        public override ApproveValidationResult Cancel(out List<string> validationMessages, string reasonForCancelling)
        {
            return base.Cancel(out validationMessages, reasonForCancelling);
        }

        /// <summary>
        /// Adds a shipment check before the base cancel. If CheckShipmentStatusForCancelAndEdit
        /// fails, one localized message is returned with false. Otherwise the base performs the
        /// cancel and fills the messages itself.
        /// </summary>
        public override bool Cancel(string reasonForCancelling, out List<string> validationMessages)
        {
            if (!CheckShipmentStatusForCancelAndEdit())
            {
                validationMessages = new List<string>();
                validationMessages.Add(Local.GetString("StockRequisition", "CancelStockRequisition_ShipmentStatus_Message"));
                return false;
            }

            return base.Cancel(reasonForCancelling, out validationMessages);
        }

        #endregion

        #endregion

        #region StockRequisition Edit

        /// <summary>
        /// Leaves this requisition unchanged and creates a pending revision instead. It first
        /// checks existence, status, pending changes, shipment, permissions and the department. It
        /// then copies the header fields, the first value of each attribute and the items the user
        /// may see into a new StockRequisitionDepartmentOrder, with EditParentId set to this Id,
        /// status Pending and the revision number plus one. It saves that child, and in a second
        /// transaction stores the child's Id in EditPendingChangeId and writes an Edited audit
        /// entry.
        /// </summary>
        public override bool Edit(string reasonForEditing, out List<string> validationMessages)
        {
            User currentUser = (User)User.CurrentUser;

            validationMessages = new List<string>();
            if (!Exists)
            {
                validationMessages.Add(Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return false;
            }

            if (Status == StockRequisitionStatus.Cancelled)
            {
                validationMessages.Add(Local.GetString("StockRequisition", "EditStockRequisition_StockRequisitionCancelled_Message"));
                return false;
            }

            // Only one revision may be pending at a time. A positive EditPendingChangeId means an
            // earlier edit is still waiting for approval.
            if (EditPendingChangeId > 0)
            {
                validationMessages.Add(Local.GetString("StockRequisition", "EditStockRequisition_StockRequisitionHasPendingChanges_Message"));
                return false;
            }

            if (!CheckShipmentStatusForCancelAndEdit())
            {
                validationMessages = new List<string>();
                validationMessages.Add(Local.GetString("StockRequisition", "EditStockRequisition_ShipmentStatus_Message"));
                return false;
            }

            // CanEdit is checked after the shipment check, so a requisition blocked by its
            // shipment reports the shipment message rather than a permission message.
            if (!CanEdit())
            {
                validationMessages.Add(Local.GetString("StockRequisition", "EditStockRequisition_InsufficientPermissions_Message"));
                return false;
            }

            #region Validation
            if (!Validate(out validationMessages))
                return false;
            #endregion


            var editStockRequisition = new StockRequisitionDepartmentOrder();
            editStockRequisition.RequestedById = RequestedById;
            editStockRequisition.RequestedFirstName = RequestedFirstName;
            editStockRequisition.RequestedLastName = RequestedLastName;
            editStockRequisition.RequestedEmail = RequestedEmail;
            // The copied RequestedDate survives Save, because Save stamps a new date only when
            // EditParentId is absent.
            editStockRequisition.RequestedDate = RequestedDate;

            // The requisition number is copied, and because EditStatus is Pending, Save keeps it
            // instead of generating a new one. GroupNumber is copied too, because Approve
            // generates a group number only for originals.
            editStockRequisition.RequisitionNumber = RequisitionNumber;
            editStockRequisition.GroupNumber = GroupNumber;
            editStockRequisition.DepartmentId = DepartmentId;
            editStockRequisition.CompanyCode = CompanyCode;
            editStockRequisition.DeliveryLocationId = DeliveryLocationId;
            editStockRequisition.CurrencyConvRate = CurrencyConvRate;

            editStockRequisition.RequisitionTotal = RequisitionTotal;
            // The revision enters approval in StockRequisition status, which Update and Approve
            // accept.
            editStockRequisition.Status = StockRequisitionStatus.StockRequisition;
            editStockRequisition.IsDeleted = IsDeleted;
            editStockRequisition.EditComment = reasonForEditing;
            editStockRequisition.EditParentId = Id;
            editStockRequisition.EditById = currentUser.Id;
            editStockRequisition.EditStatus = StockRequisitionEditStatus.Pending;
            // Example: a parent at revision 2 produces a child at revision 3.
            editStockRequisition.EditRevisionNumber = EditRevisionNumber + 1;

            editStockRequisition.DeliveryName = DeliveryName;
            editStockRequisition.DeliveryAddress = DeliveryAddress;
            editStockRequisition.DeliveryDate = DeliveryDate;

            editStockRequisition.Type = Type;
            editStockRequisition.SupplyLocationId = SupplyLocationId;
            editStockRequisition.CompanyId = CompanyId;
            editStockRequisition.Comments = Comments;

            // For each attribute on the new object, the first value of the source attribute with
            // the same UniqueId is copied. Attributes with no source or with no values stay empty,
            // and any values after the first are not carried over.
            foreach (ShSlAttribute attribute in editStockRequisition.Attributes)
            {
                ShSlAttribute sourceAttribut = (ShSlAttribute)Attributes.FirstOrDefault(m => m.UniqueId == attribute.UniqueId);
                var values = sourceAttribut?.GetValues(true);
                if (sourceAttribut != null && values != null && values.Count() > 0)
                    attribute.AddValue(new ShSlAttributeValue(this, attribute.Definition, values.FirstOrDefault().Value, values.FirstOrDefault().DisplayName, values.FirstOrDefault().ExportValue));
            }

            // The child starts with an empty item collection. This requisition's items are loaded,
            // and only those returned by FilterItemsByPermissions are copied.
            editStockRequisition.RequisitionItems = new StockRequisitionItemCollection();
            RequisitionItems.Load();

            foreach (var rItem in FilterItemsByPermissions())
            {
                // Each copy records the source item's Id in PreviousRevisionId and carries over
                // the sent and received quantities and the authorization date. StockRequisitionId
                // is taken from the unsaved child here, and Save later sets it to the real Id.
                using (var item = new StockRequisitionItem())
                {
                    item.StockRequisitionId = editStockRequisition.Id;
                    item.ItemId = rItem.ItemId;
                    item.Name = rItem.Name;
                    item.Price = rItem.Price;
                    item.Discount = rItem.Discount;
                    item.Quantity = rItem.Quantity;
                    item.QuantitySent = rItem.QuantitySent;
                    item.QuantityReceived = rItem.QuantityReceived;
                    item.PreviousRevisionId = rItem.Id;
                    item.DateAuthorized = rItem.DateAuthorized;
                    item.UnitOfMeasure = rItem.UnitOfMeasure;
                    item.UnitOfMeasureId = rItem.UnitOfMeasureId;
                    item.ItemAccountId = rItem.ItemAccountId;
                    item.Comment = rItem.Comment;
                    editStockRequisition.RequisitionItems.Add(item);
                }
            }

            // The child's Save runs its own validation, keeps the copied number because it is
            // Pending, sets the stock info and inserts the items in its own transaction. A failure
            // returns the child's messages.
            if (!editStockRequisition.Save(out validationMessages))
                return false;

            using (var dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Links this requisition to its pending revision. This is the value the
                    // pending-changes check above reads, so further edits are blocked until it is
                    // cleared.
                    EditPendingChangeId = editStockRequisition.Id;
                    Update();

                    using (var i = new StockRequisitionAuditTrail(
                    Id,
                    RequestedById,
                    currentUser.FullName,
                    reasonForEditing,
                    StockRequisitionAuditTrail.StockRequisitionEvent.Edited,
                    string.Format(Local.GetString("StockRequisition", "AuditTrail_StockRequisitionEdited_Message"), currentUser.FullName)))
                    {
                        i.Save();
                    }
                    dbContext.Transaction.Commit();
                }
                catch (Exception exc)
                {
                    dbContext.Transaction.Rollback();
                    validationMessages.Add(Local.GetString("StockRequisition", "Save_Error_Message"));
                    StaticProxy.Logger.Log(exc);
                    return false;
                }
            }

            return true;

        }
        #endregion

        #region Approve

        /// <summary>
        /// Records the current user's approval on the current approval rule step. After the checks,
        /// one transaction takes one of two paths. If CheckIsLastStepInApprovalRule and
        /// CheckIsLastApprovalInStep both hold, it finalizes: items are stamped, the status is
        /// derived, a parent revision is retired, the approval is saved, audits are written, other
        /// forwarded approvals are archived and stock is enqueued, returning Authorize. Otherwise
        /// it records the approval, sets Forwarded, may advance the step and returns Success. Any
        /// exception rolls back and returns Error.
        /// </summary>
        public override ApproveValidationResult Approve(out List<string> validationMessages)
        {
            List<string> finalFiles = null;
            validationMessages = new List<string>();
            if (!Exists)
            {
                validationMessages.Add(Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return ApproveValidationResult.Error;
            }

            var user = (User)User.CurrentUser;

            // Only the StockRequisition and Forwarded statuses can be approved. Any other status
            // returns StatusNotCorrect.
            if (Status != StockRequisitionStatus.Forwarded && Status != StockRequisitionStatus.StockRequisition)
            {
                validationMessages.Add(Local.GetString("StockRequisition", "Approve_StatusNotCorrect_Message"));
                return ApproveValidationResult.StatusNotCorrect;
            }

            #region Validation
            if (!Validate(out validationMessages))
                return ApproveValidationResult.Error;
            #endregion

            // A requisition with no current step starts at the step returned by
            // GetNextApprovalRuleStep for null. If that is also null, no rule applies and approval
            // fails with Error.
            if (CurrentApprovalRuleStep == null)
            {
                CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);
                if (CurrentApprovalRuleStep == null)
                {
                    validationMessages.Add(Local.GetString("StockRequisition", "StockRequisition_NoApprovalRule_DisplayName"));
                    return ApproveValidationResult.Error;
                }
            }

            Approvals.Load();

            // A user who already approved this step is rejected with AlreadyApproved unless they
            // also hold a Forwarded approval on the same step. Example: Approved on step 5 and
            // nothing Forwarded returns AlreadyApproved. Approved plus Forwarded on step 5
            // continues. Approvals on other steps do not block the user.
            if (Approvals != null && Approvals.Count(x => x.UserId == user.Id) > 0)
            {
                if (Approvals.Where(x => x.UserId == user.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status == StockRequisitionApproval.ApprovalStatus.Approved).Any()
                    && !Approvals.Where(x => x.UserId == user.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).Any())
                {
                    validationMessages.Add(Local.GetString("StockRequisition", "Approve_AllreadyApproved_Message"));
                    return ApproveValidationResult.AlreadyApproved;
                }
            }

            // Material and Capital steps check rights specific to the step type, and Generic steps
            // use CanApprove. Because the switch has no default, any other step type continues
            // without a rights check.
            switch (CurrentApprovalRuleStep.StepType)
            {
                case ApprovalRule.ApprovalRuleType.Material:
                case ApprovalRule.ApprovalRuleType.Capital:
                    if (!CanApproveSpecific(CurrentApprovalRuleStep.StepType))
                    {
                        validationMessages.Add(Local.GetString("StockRequisition", "Approve_NoApprovalRights_Message"));
                        return ApproveValidationResult.HasNoApprovalRights;
                    }
                    break;
                case ApprovalRule.ApprovalRuleType.Generic:
                    if (!CanApprove())
                    {
                        validationMessages.Add(Local.GetString("StockRequisition", "Approve_NoApprovalRights_Message"));
                        return ApproveValidationResult.HasNoApprovalRights;
                    }
                    break;
            }

            using (var dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // The inherited isLastApprovalInStep field holds the result, so it stays
                    // readable after this method. The two flags together choose the final or the
                    // intermediate branch.
                    isLastApprovalInStep = CheckIsLastApprovalInStep();
                    bool gotoNextStepInApprovalRule = this.CheckIsLastStepInApprovalRule();

                    if (gotoNextStepInApprovalRule && isLastApprovalInStep)
                    {
                        // Only originals get a new group number, because revisions carry the
                        // parent's GroupNumber from Edit. An empty number returns Error from
                        // inside the transaction block.
                        if (EditParentId == null)
                        {
                            GroupNumber = GenerateGroupNumber(out validationMessages);
                            if (string.IsNullOrEmpty(groupNumber))
                                return ApproveValidationResult.Error;
                        }

                        if (CurrentApprovalRuleStep == null)
                            CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);

                        if (RequisitionItems.Count() == 0)
                            RequisitionItems.Load();

                        // Each item gets a UTC authorization time, and each of its distributions
                        // gets a new modifier and modified time. Distributions are loaded only
                        // when the in-memory list is empty.
                        foreach (var item in RequisitionItems)
                        {
                            item.DateAuthorized = DateTime.UtcNow;
                            item.Update();
                            if (item.Distributions.Count == 0)
                            {
                                item.Distributions.Load();
                            }
                            foreach (var distribution in item.Distributions)
                            {
                                distribution.ModifiedOn = DateTime.UtcNow;
                                distribution.ModifiedById = UserManager.CurrentUser.Id;
                                distribution.Update();
                            }
                        }

                        // The revision becomes Current and the approver is recorded. CurrentStatus
                        // keeps the status from before approval, then DetermineStatus derives the
                        // new one and Update persists it. PostApproveEnqueue later reads this
                        // derived Status to decide whether the parent's stock must be cancelled,
                        // so this order matters.
                        this.EditStatus = StockRequisitionEditStatus.Current;
                        SetAuthorizedBy(user);

                        this.CurrentStatus = Status;
                        this.DetermineStatus();
                        Update();

                        // For a revision, the loaded parent loses its pending link, becomes
                        // Historic and is marked for queue processing. If the parent's in-creation
                        // shipment loads, it is adopted as this order's ShipmentInCreation, marked
                        // Historic and Pending in the queue, and updated. Revision links are then
                        // updated and the parent's files are copied to this entity.
                        if (EditParentId != null)
                        {
                            #region Update Parent
                            StockRequisitionDepartmentOrder parentRequisition = new StockRequisitionDepartmentOrder(EditParentId.Value);
                            bool loaded = parentRequisition.Load();
                            if (loaded)
                            {
                                parentRequisition.EditPendingChangeId = null;
                                parentRequisition.Status = StockRequisitionStatus.Historic;
                                parentRequisition.StockQueueStatus = QueueStatus.Pending;
                                #region Empty parent order from stockqueue and  shipment

                                parentRequisition.Update();

                                if (parentRequisition.ShipmentInCreation.Load())
                                {
                                    {
                                        ShipmentInCreation = parentRequisition.ShipmentInCreation;
                                        ShipmentInCreation.ShipmentStatus = Shipment.Status.Historic;
                                        ShipmentInCreation.StockQueueStatus = QueueStatus.Pending;
                                        ShipmentInCreation.Update();
                                    }
                                }
                                #endregion
                                this.UpdateRevisions();
                                this.CopyFromParentToEntityDirectory(parentRequisition, out finalFiles, false);

                            }
                            #endregion
                        }

                        // Records this user's Approved row. A Forwarded row of theirs on this step
                        // is reused and switched to Approved; if there is none, a new row is
                        // inserted. The first branch takes the step from GetNextApprovalRuleStep
                        // when no current step is set.
                        StockRequisitionApproval app2Approve;
                        if (CurrentApprovalRuleStep == null)
                        {
                            var next = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);
                            app2Approve = new StockRequisitionApproval {
                                StockRequisitionId = Id,
                                ApplicationId = 2,
                                Status = StockRequisitionApproval.ApprovalStatus.Approved,
                                ApprovalRuleStepId = next.Id,
                                UserId = User.CurrentUser.Id,
                                ApprovalType = next.StepType,
                                Date = DateTime.UtcNow
                            };
                            app2Approve.Save();
                        }
                        else
                        {
                            app2Approve = Approvals.Where(x => x.UserId == User.CurrentUser.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).FirstOrDefault();
                            if (app2Approve != null)
                            {
                                if (!app2Approve.Exists)
                                    app2Approve.Load();
                                app2Approve.Status = StockRequisitionApproval.ApprovalStatus.Approved;
                                app2Approve.Update();
                            }
                            else
                            {
                                app2Approve = new StockRequisitionApproval {
                                    StockRequisitionId = Id,
                                    ApplicationId = 2,
                                    Status = StockRequisitionApproval.ApprovalStatus.Approved,
                                    ApprovalRuleStepId = CurrentApprovalRuleStep.Id,
                                    UserId = User.CurrentUser.Id,
                                    ApprovalType = CurrentApprovalRuleStep.StepType,
                                    Date = DateTime.UtcNow
                                };
                                app2Approve.Save();
                            }
                        }
                        // The rule is loaded before ApprovalProcessAuditTrail, which returns the
                        // audit text in backup. That text becomes the message of the requisition
                        // audit entry below.
                        CurrentApprovalRuleStep.ApprovalRule.Load();

                        string backup = string.Empty;
                        ApprovalProcessAuditTrail(app2Approve, gotoNextStepInApprovalRule && isLastApprovalInStep, false, false, out backup);

                        using (var t = new StockRequisitionAuditTrail(
                            Id,
                            user.Id,
                            user.FullName,
                            null,
                            EditParentId == null ? StockRequisitionAuditTrail.StockRequisitionEvent.Approved : StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesApproved,
                            backup))
                        {
                            t.Save();
                        }

                        // Other users' approvals on this step that are still Forwarded are
                        // archived. ToList takes a snapshot before the loop updates each row.
                        foreach (var item in Approvals.Where(x => x.UserId != User.CurrentUser.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).ToList())
                        {
                            item.Status = StockRequisitionApproval.ApprovalStatus.Archived;
                            item.Update();
                        }

                        // Stock queue entries are written inside the same transaction. A failure
                        // rolls back everything, including the approval rows and the status
                        // change.
                        if (!PostApproveEnqueue(ref validationMessages))
                        {
                            dbContext.Transaction.Rollback();
                            return ApproveValidationResult.Error;
                        }
                        dbContext.Transaction.Commit();
                        return ApproveValidationResult.Authorize;


                    }
                    else
                    {
                        // Intermediate approval: the approval row is recorded in the same way as
                        // in the final branch, the requisition becomes Forwarded, and the step
                        // pointer moves on only when this was the last approval in the step.
                        StockRequisitionApproval app2Approve;
                        if (CurrentApprovalRuleStep == null)
                        {
                            CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);
                            app2Approve = new StockRequisitionApproval
                            {
                                StockRequisitionId = Id,
                                ApplicationId = 2,
                                Status = StockRequisitionApproval.ApprovalStatus.Approved,
                                ApprovalRuleStepId = CurrentApprovalRuleStep.Id,
                                UserId = User.CurrentUser.Id,
                                ApprovalType = CurrentApprovalRuleStep.StepType,
                                Date = DateTime.UtcNow
                            };
                            app2Approve.Save();
                        }
                        else
                        {
                            app2Approve = Approvals.Where(x => x.UserId == User.CurrentUser.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).FirstOrDefault();
                            if (app2Approve != null)
                            {
                                if (!app2Approve.Exists)
                                    app2Approve.Load();
                                app2Approve.Status = StockRequisitionApproval.ApprovalStatus.Approved;
                                app2Approve.Update();
                            }
                            else
                            {
                                app2Approve = new StockRequisitionApproval {
                                    StockRequisitionId = Id,
                                    ApplicationId = 2,
                                    Status = StockRequisitionApproval.ApprovalStatus.Approved,
                                    ApprovalRuleStepId = CurrentApprovalRuleStep.Id,
                                    UserId = User.CurrentUser.Id,
                                    ApprovalType = CurrentApprovalRuleStep.StepType,
                                    Date = DateTime.UtcNow
                                };
                                app2Approve.Save();
                            }
                        }

                        if (RequisitionItems.Count() == 0)
                            RequisitionItems.Load();

                        if (Status != StockRequisitionStatus.Forwarded)
                            Status = StockRequisitionStatus.Forwarded;

                        // A revision can progress only if the approver can view its parent.
                        // Otherwise the whole approval is rolled back and Error is returned. A
                        // parent that fails to load skips this check.
                        if (this.EditParentId.HasValue)
                        {
                            var parentRequisition = new StockRequisition(this.EditParentId.Value);
                            bool loaded = parentRequisition.Load();

                            if (loaded)
                            {
                                if (!parentRequisition.CanView())
                                {
                                    dbContext.Transaction.Rollback();
                                    validationMessages.Add(Local.GetString("StockRequisition", "Approve_NoViewPermissionsOnParentOrder_Message"));
                                    return ApproveValidationResult.Error;
                                }
                            }
                        }
                        
                        CurrentApprovalRuleStep.ApprovalRule.Load();

                        // In this branch the combined final flag passed to
                        // ApprovalProcessAuditTrail is false, because it is the negation of the
                        // branch condition.
                        string backup = string.Empty;
                        if (app2Approve.AsProxyOf.HasValue)
                        {
                            ApprovalProcessAuditTrail(app2Approve, gotoNextStepInApprovalRule && isLastApprovalInStep, false, false, out backup);

                            using (var t = new StockRequisitionAuditTrail(
                                Id,
                                user.Id,
                                user.FullName,
                                null,
                                EditParentId == null ? StockRequisitionAuditTrail.StockRequisitionEvent.Approved : StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesApproved,
                                backup))
                            {
                                t.Save();
                            }
                        }
                        else
                        {
                            ApprovalProcessAuditTrail(app2Approve, gotoNextStepInApprovalRule && isLastApprovalInStep, false, false, out backup);

                            using (var t = new StockRequisitionAuditTrail(
                                        Id,
                                        user.Id,
                                        user.FullName,
                                        null,
                                        EditParentId == null ? StockRequisitionAuditTrail.StockRequisitionEvent.Approved : StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesApproved,
                                        backup))
                            {
                                t.Save();
                            }
                        }

                        // When this approval completes the step, other users' Forwarded approvals
                        // on the same step are archived, as in the final branch.
                        if (isLastApprovalInStep)
                        {
                            foreach (var item in Approvals.Where(x => x.UserId != User.CurrentUser.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).ToList())
                            {
                                item.Status = StockRequisitionApproval.ApprovalStatus.Archived;
                                item.Update();
                            }
                        }

                        // Example: a rule with three steps, on the last approval of step 1. Step 2
                        // becomes current, and the next Approve call checks rights against step
                        // 2's type.
                        if (isLastApprovalInStep || CurrentApprovalRuleStep == null)
                            CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);

                        // Persists the Forwarded status and the other changes before the commit.
                        Update();
                        dbContext.Transaction.Commit();

                        return ApproveValidationResult.Success;
                    }

                }
                catch (Exception exc)
                {
                    dbContext.Transaction.Rollback();
                    validationMessages.Add(Local.GetString("StockRequisition", "ApproveStockRequisition_Error_Message"));
                    StaticProxy.Logger.Log(exc);
                    return ApproveValidationResult.Error;
                }
            }
        }
        #endregion

        #region Forward

        #region Forward Validate message

        /// <summary>
        /// Forward and Reject defer entirely to the base class.
        /// </summary>
        public override ForwardValidationResult Forward(out List<string> validationMessages, string comment)
        {
            return base.Forward(out validationMessages, comment);
        }

        #endregion

        #endregion

        #region Reject

        #region Reject Validate message

        public override ApproveValidationResult Reject(out List<string> validationMessages, string comment)
        {
            return base.Reject(out validationMessages, comment);
        }

        #endregion

        #endregion

        /// <summary>
        /// Marks the requisition for queue processing. An original requisition is Unsent. A
        /// revision derives its status from its carried-over quantities. If every item has
        /// QuantitySent zero, it is Unsent. If every item has QuantityRemainingToSend zero, it is
        /// Sent when nothing was received, Closed when every QuantityRemainingToReceive is zero,
        /// and otherwise Sent. In any other case it is Partial. A revision with no items is Unsent,
        /// because All over an empty set is true.
        /// </summary>
        protected override void DetermineStatus()
        {
            StockQueueStatus = QueueStatus.Pending;
            if (EditParentId.HasValue)
            {
                if (RequisitionItems.All(i => i.QuantitySent == decimal.Zero))
                {
                    Status = StockRequisitionStatus.Unsent;
                    return;
                }
                if (RequisitionItems.All(i => i.QuantityRemainingToSend == decimal.Zero))
                {
                    if (RequisitionItems.All(i => i.QuantityReceived == decimal.Zero))
                    {
                        Status = StockRequisitionStatus.Sent;
                        return;
                    }
                    if (RequisitionItems.All(i => i.QuantityRemainingToReceive == decimal.Zero))
                    {
                        Status = StockRequisitionStatus.Closed;
                        return;
                    }
                    Status = StockRequisitionStatus.Sent;
                    return;
                }
                Status = StockRequisitionStatus.Partial;
                return;
            }
            Status = StockRequisitionStatus.Unsent;
            return;
        }

        /// <summary>
        /// Uses Stock.EnsureStock to ensure a stock for the department and one for the supply
        /// location. EnsureStock can add messages. The department stock becomes
        /// RequisitionForStockId and the supply location stock becomes RequisitionFromStockId. The
        /// method fails if either stock is null or if the list holds any message, including
        /// messages that were already there on entry.
        /// </summary>
        protected override bool SetStockInfo(ref List<string> validationMessages)
        {
            Stock stockFrom = null;
            Stock stockFor = null;

            

            stockFrom = Stock.EnsureStock(Stock.Filter.ByDepartment, DepartmentId, ref validationMessages);
            stockFor = Stock.EnsureStock(Stock.Filter.ByLocation, SupplyLocationId, ref validationMessages);

            if (stockFrom == null || stockFor == null) return false;

            this.RequisitionForStockId = stockFrom.Id;
            this.RequisitionFromStockId = stockFor.Id;

            if (validationMessages.Count != 0)
                return false;
            return true;
        }

        /// <summary>
        /// Queues the reversal of a department requisition. If an in-creation shipment exists, it
        /// is unbooked first under a new group id. Then a main DepartmentRequisitionCancel document
        /// is written, with one StockQueue row per item and one StockQueueDistribution per
        /// distribution. Quantities are converted to base units with the unit's RateOfConversion.
        /// Example: 6 units at a rate of 12 give a base quantity of 72.
        /// </summary>
        protected override bool PostCancelEnqueue(ref List<string> validationMessages)
        {
            if (RequisitionItems.Count == 0)
                RequisitionItems.Load();

            // Joins the distinct unit ids with commas so all units load in one query. Example:
            // items with units 3, 3 and 8 give "3,8".
            string uomcolid = string.Join(",", RequisitionItems.Select(a => a.UnitOfMeasureId).Distinct().ToArray());

            UnitOfMeasureCollection unitOfMeasures = new UnitOfMeasureCollection(UnitOfMeasureCollection.Filter.ByIdCollection, uomcolid);
            unitOfMeasures.Load();
            Guid? addGroupGid = Guid.NewGuid();

            bool shOnCreation = false;
            if (ShipmentInCreation.Exists || ShipmentInCreation.Load())
            {
                shOnCreation = true;

                if (!ShipmentInCreation.PostOrderCancelUnbookEnqueue(ref validationMessages, unitOfMeasures, this, addGroupGid))
                    return false;
            }

            // GroupGID links this document to the shipment unbooking only when a shipment was
            // found. Otherwise it stays null.
            StockQueueDocument sqd = new StockQueueDocument
            {
                CreatedOn = DateTime.UtcNow,
                ObjectId = this.Id,
                ObjectType = EntityType.StockRequisition,
                DocumentType = StockQueueDocument.InventoryDocumentType.DepartmentRequisition,
                GroupGID = shOnCreation ? addGroupGid : null,
                StockQueueAction = StockQueue.StockQueueAction.DepartmentRequisitionCancel,
                IsMainDocument = true
            };
            sqd.Save();

            // The location name of the from-stock is used in each distribution's audit comment.
            // This requires the stock's LocationId to have a value.
            var fromStock = new Stock(RequisitionFromStockId);
            fromStock.Load();
            DeliveryLocation sloc = new DeliveryLocation(fromStock.LocationId.Value);
            sloc.Load();


            foreach (var item in RequisitionItems)
            {
                var uom = unitOfMeasures.Where(x => x.Id == item.UnitOfMeasureId).FirstOrDefault();
                // The arguments are the action, the for and from stock ids, the item, its
                // quantity, its unit, the quantity in base units, and the base unit. A failed save
                // stops here with a message, and the remaining items are not queued.
                using (var stockQueueAdd = new StockQueue(StockQueue.StockQueueAction.DepartmentRequisitionCancel, RequisitionForStockId, RequisitionFromStockId, item.ItemId.Value, item.Quantity, uom.Id, item.Quantity * uom.RateOfConversion, uom.BaseUnitOfMeasureId)
                {
                    StockQueueDocumentId = sqd.Id,
                    ObjectLineItemId = item.Id,
                    StockRequisitionItemId = item.Id,
                    StockRequisitionId = Id
                })
                {
                    if (!stockQueueAdd.Save())
                    {
                        validationMessages.Add(Local.GetString("StockRequisition", "StockRequisition_StockQueueDelete_Message"));
                        return false;
                    }
                    // Distributions are loaded only if the item's collection is empty, so
                    // distributions set in memory by Save are used as they are.
                    if (item.Distributions.Count == 0)
                    {
                        item.Distributions.Load();
                    }
                    
                    foreach (var distribution in item.Distributions)
                    {
                        StockQueueDistribution sqdetail = new StockQueueDistribution
                        {
                            StockQueueId = stockQueueAdd.Id,
                            DepartmentId = DepartmentId,
                            UserId = User.CurrentUser.Id,
                            UserName = User.CurrentUser.FullName,
                            LocationSectionId = distribution.LocationSectionId.Value,
                            FromItemAccountId = distribution.ItemAccountId,
                            BaseUOMQuantity = distribution.Quantity * uom.RateOfConversion,
                            Quantity = distribution.Quantity,
                            BaseUnitOfMeasureId = uom.BaseUnitOfMeasureId,
                            UnitOfMeasureId = uom.Id,
                            EventId = (int)StockAuditTrail.StockRequisitionEvent.DepartmentRequisitionCancel,
                            EventDate = DateTime.UtcNow,
                            EventSystemComment = string.Format(Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_DepartmentRequisitionCancel"), distribution.Quantity, sloc.Name, RequisitionNumber)
                        };
                        if (!sqdetail.Save())
                        {
                            validationMessages.Add(Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailDelete_Message"));
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Writes cancel entries for a parent that an approved revision replaces. It is used only
        /// from PostApproveEnqueue when the revision is Unsent. The ShipmentInCreation unbooked
        /// here is this instance's, which Approve has just set to the parent's shipment when one
        /// loaded. The document is not the main one and shares groupGid with the revision's approve
        /// entries. The parent's own stock ids and department are used.
        /// </summary>
        private bool CancelParentEnqueue(ref List<string> validationMessages, StockRequisition parentOrder, Guid? groupGid)
        {
            if (parentOrder.RequisitionItems.Count == 0)
                parentOrder.RequisitionItems.Load();

            string uomcolid = string.Join(",", parentOrder.RequisitionItems.Select(a => a.UnitOfMeasureId).Distinct().ToArray());

            UnitOfMeasureCollection unitOfMeasures = new UnitOfMeasureCollection(UnitOfMeasureCollection.Filter.ByIdCollection, uomcolid);
            unitOfMeasures.Load();

            if (ShipmentInCreation.Exists || ShipmentInCreation.Load())
            {
                if (!ShipmentInCreation.PostOrderCancelUnbookEnqueue(ref validationMessages, unitOfMeasures, parentOrder, groupGid))
                    return false;
            }

            StockQueueDocument sqd = new StockQueueDocument
            {
                CreatedOn = DateTime.UtcNow,
                ObjectId = parentOrder.Id,
                ObjectType = EntityType.StockRequisition,
                DocumentType = StockQueueDocument.InventoryDocumentType.DepartmentRequisition,
                GroupGID = groupGid,
                StockQueueAction = StockQueue.StockQueueAction.DepartmentRequisitionCancel,
                IsMainDocument = false,
            };
            sqd.Save();

            foreach (var item in parentOrder.RequisitionItems)
            {
                var uom = unitOfMeasures.Where(x => x.Id == item.UnitOfMeasureId).FirstOrDefault();
                using (var stockQueueAdd = new StockQueue(StockQueue.StockQueueAction.DepartmentRequisitionCancel, parentOrder.RequisitionForStockId, parentOrder.RequisitionFromStockId, item.ItemId.Value, item.Quantity, uom.Id, item.Quantity * uom.RateOfConversion, uom.BaseUnitOfMeasureId)
                {
                    StockQueueDocumentId = sqd.Id,
                    ObjectLineItemId = item.Id
                })
                {
                    if (!stockQueueAdd.Save())
                    {
                        validationMessages.Add(Local.GetString("StockRequisition", "StockRequisition_StockQueueDelete_Message"));
                        return false;
                    }
                    if (item.Distributions.Count == 0)
                    {
                        item.Distributions.Load();
                    }

                    foreach (var distribution in item.Distributions)
                    {
                        StockQueueDistribution sqdetail = new StockQueueDistribution
                        {
                            StockQueueId = stockQueueAdd.Id,
                            DepartmentId = parentOrder.DepartmentId,
                            UserId = User.CurrentUser.Id,
                            UserName = User.CurrentUser.FullName,
                            LocationSectionId = distribution.LocationSectionId.Value,
                            FromItemAccountId = distribution.ItemAccountId,
                            BaseUOMQuantity = distribution.Quantity * uom.RateOfConversion,
                            Quantity = distribution.Quantity,
                            BaseUnitOfMeasureId = uom.BaseUnitOfMeasureId,
                            UnitOfMeasureId = uom.Id,
                            EventId = (int)StockAuditTrail.StockRequisitionEvent.RequisitionCancelled,
                            EventDate = DateTime.UtcNow,
                            EventSystemComment = ((StockAuditTrail.StockRequisitionEvent.Added).ToLocalizedString())
                        };
                        if (!sqdetail.Save())
                        {
                            validationMessages.Add(Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailDelete_Message"));
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Writes the stock movements for an approved requisition. For an Unsent revision, the
        /// parent's cancel entries are written first under a new group id, and the main document
        /// carries the same id; otherwise GroupGID is null. Originals use
        /// DepartmentRequisitionApprove and revisions use DepartmentRequisitionReApprove, for both
        /// the document and each item row. Each distribution gets a StockQueueDistribution in base
        /// units.
        /// </summary>
        protected override bool PostApproveEnqueue(ref List<string> validationMessages)
        {
            if (RequisitionItems.Count == 0)
                RequisitionItems.Load();

            Guid? addGroupGid = Guid.NewGuid();

            // Example: a revision whose items all have QuantitySent zero is Unsent, so the
            // parent's stock is cancelled and rebooked under the revision. A revision with some
            // quantity sent skips the parent cancel.
            if (Status == StockRequisitionStatus.Unsent && EditParentId != null)
            {
                if (!ParentRequisition.Exists) ParentRequisition.Load();
                if (!CancelParentEnqueue(ref validationMessages, ParentRequisition, addGroupGid))
                    return false;
            }
            
            string uomcolid = string.Join(",", RequisitionItems.Select(a => a.UnitOfMeasureId).Distinct().ToArray());

            UnitOfMeasureCollection unitOfMeasures = new UnitOfMeasureCollection(UnitOfMeasureCollection.Filter.ByIdCollection, uomcolid);
            unitOfMeasures.Load();

            StockQueueDocument sqd = new StockQueueDocument
            {
                CreatedOn = DateTime.UtcNow,
                ObjectId = this.Id,
                ObjectType = EntityType.StockRequisition,
                DocumentType = StockQueueDocument.InventoryDocumentType.DepartmentRequisition,
                GroupGID = Status == StockRequisitionStatus.Unsent && EditParentId != null ? addGroupGid : null,
                StockQueueAction = EditParentId == null ? StockQueue.StockQueueAction.DepartmentRequisitionApprove : StockQueue.StockQueueAction.DepartmentRequisitionReApprove,
                IsMainDocument = true
            };
            sqd.Save();

            foreach (var item in RequisitionItems)
            {
                var uom = unitOfMeasures.Where(x => x.Id == item.UnitOfMeasureId).FirstOrDefault();
                using (var stockQueueAdd = new StockQueue(EditParentId == null ? StockQueue.StockQueueAction.DepartmentRequisitionApprove : StockQueue.StockQueueAction.DepartmentRequisitionReApprove, RequisitionForStockId, RequisitionFromStockId, item.ItemId.Value, item.Quantity, uom.Id, item.Quantity * uom.RateOfConversion, uom.BaseUnitOfMeasureId)
                {
                    StockQueueDocumentId = sqd.Id,
                    ObjectLineItemId = item.Id,
                    StockRequisitionItemId = item.Id,
                    StockRequisitionId = Id
                })
                {
                    if (!stockQueueAdd.Save())
                    {
                        validationMessages.Add(Local.GetString("StockRequisition", "StockRequisition_StockQueueDelete_Message"));
                        return false;
                    }
                    if (item.Distributions.Count == 0)
                    {
                        item.Distributions.Load();
                    }

                    // The from-stock and its location are loaded again for each item. The location
                    // name is used in the audit comment of every distribution.
                    var s = new Stock(RequisitionFromStockId);
                    s.Load();
                    var d = s.LocationId;
                    var sloc = new DeliveryLocation(d.Value);
                    sloc.Load();
                    
                    foreach (var distribution in item.Distributions)
                    {
                        StockQueueDistribution sqdetail = new StockQueueDistribution
                        {
                            StockQueueId = stockQueueAdd.Id,
                            DepartmentId = DepartmentId,
                            UserId = User.CurrentUser.Id,
                            UserName = User.CurrentUser.FullName,
                            LocationSectionId = distribution.LocationSectionId.Value,
                            FromItemAccountId = distribution.ItemAccountId,
                            BaseUOMQuantity = distribution.Quantity * uom.RateOfConversion,
                            Quantity = distribution.Quantity,
                            BaseUnitOfMeasureId = uom.BaseUnitOfMeasureId,
                            UnitOfMeasureId = uom.Id,
                            EventId = (int)StockAuditTrail.StockRequisitionEvent.DepartmentRequisitionApprove,
                            EventDate = DateTime.UtcNow,
                            EventSystemComment = string.Format(Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_DepartmentRequisitionApprove"), distribution.Quantity, sloc.Name, RequisitionNumber)
                        };
                        if (!sqdetail.Save())
                        {
                            validationMessages.Add(Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailAdd_Message"));
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// When an in-creation shipment exists or can be loaded, it is marked Historic and set to
        /// Pending in the stock queue, then saved.
        /// </summary>
        protected override void CancelChangeStatus()
        {
            if (this.ShipmentInCreation.Exists || this.shipmentInCreation.Load())
            {
                this.ShipmentInCreation.StockQueueStatus = QueueStatus.Pending;
                this.ShipmentInCreation.ShipmentStatus = Shipment.Status.Historic;
                this.ShipmentInCreation.Update();
            }
        }
    }
}
