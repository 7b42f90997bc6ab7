/*
 * Models a stock shipment for a stock requisition and ties its saves to stock movements queued for
 * later processing. A shipment loads by id or, through the filter constructor, by one of two named
 * lookups; its distributions, packages and receipts are child collections read lazily by shipment
 * id. Create, Update and Save write the shipment row, then SaveNewLines stores the child lines
 * that have no row yet and calls Enqueue. Enqueue writes a StockQueueDocument with StockQueue and
 * StockQueueDistribution rows: a booking for new distribution lines and, when the shipment turns
 * Sent, a sending for all of them. Each of those calls runs in one transaction that rolls back on
 * any false result or exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.StorageManagers.Enums;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A shipment of stock between locations, with its packages and receipts.
    /// </summary>
    [Table("stockroom.Shipment")]
    public class Shipment : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Constants

        /// <summary>
        /// Names of stored lookups passed to the inherited named-filter Load; each pairs with one
        /// Filter value in Load's switch.
        /// </summary>
        private const string BY_SHIPMENT_TRACK_NUMBER_FILTER = "ByShipmentTrackNumber";
        private const string IN_CREATION_BY_STOCK_REQUISITION_FILTER = "InCreationByStockRequisition";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("Comments")]
        private string comments;
        /// <summary>
        /// A child collection with no Column mapping, read lazily by its property and saved by
        /// SaveNewLines, which reads this field directly.
        /// </summary>
        private ShipmentItemDistributionCollection distributions;
        [Column("EditByUserId")]
        private int? editByUserId;
        [Column("EditParentId")]
        private int? editParentId;
        [Column("EditRevisionNumber")]
        private int? editRevisionNumber;
        [Column("PickupDate")]
        private DateTime? pickupDate;
        [Column("RequestorFullName")]
        private string requestorFullName;
        [Column("ServiceDescription")]
        private string serviceDescription;
        [Column("ShipmentDate")]
        private DateTime? shipmentDate;
        [Column("ShipmentNumber")]
        private string shipmentNumber;
        private ShipmentPackageCollection shipmentPackages;
        [Column("ShipmentProvider")]
        private Shipment.ShipmentDeliveryProvider shipmentProvider;
        private ShipmentReceivingCollection shipmentReceives;
        [Column("ShipmentReceivingId")]
        private int? shipmentReceivingId;
        [Column("ShipmentStatus")]
        private Shipment.Status shipmentStatus;
        [Column("ShipmentTrackNumber")]
        private string shipmentTrackNumber;
        [Column("ShipmentTrackingData")]
        private string shipmentTrackingData;
        [Column("ShipmentTypeDescription")]
        private string shipmentTypeDescription;
        [Column("ShipperNumber")]
        private string shipperNumber;
        /// <summary>
        /// Queue state of the shipment's stock moves; Enqueue sets it to Pending in memory, and
        /// SaveNewLines then writes it with Update.
        /// </summary>
        [Column("StockQueueStatus")]
        private StockRequisition.QueueStatus stockQueueStatus;
        [Column("StockRequisitionId")]
        private int stockRequisitionId;
        /// <summary>
        /// Lookup and arguments given to the filter constructor; Load reads them only while id is
        /// 0.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public Shipment()
        {
        }

        public Shipment(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Builds a shipment found by a named lookup instead of by key; Load expects exactly one
        /// argument for either filter.
        /// </summary>
        public Shipment(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string Comments
        {
            get { return comments; }
            set { comments = value; }
        }

        public ShipmentItemDistributionCollection Distributions
        {
            // Created on first read for a stored shipment; while Id is 0 and nothing was assigned,
            // it returns null rather than an empty collection.
            get
            {
                if (distributions == null && Id != 0)
                {
                    distributions = new ShipmentItemDistributionCollection(ShipmentItemDistributionCollection.Filter.ByShipment, Id, null);
                }

                return distributions;
            }
            set { distributions = value; }
        }

        public int? EditByUserId
        {
            get { return editByUserId; }
            set { editByUserId = value; }
        }

        public int? EditParentId
        {
            get { return editParentId; }
            set { editParentId = value; }
        }

        public int? EditRevisionNumber
        {
            get { return editRevisionNumber; }
            set { editRevisionNumber = value; }
        }

        public DateTime? PickupDate
        {
            get { return pickupDate; }
            set { pickupDate = value; }
        }

        public string RequestorFullName
        {
            get { return requestorFullName; }
            set { requestorFullName = value; }
        }

        public string ServiceDescription
        {
            get { return serviceDescription; }
            set { serviceDescription = value; }
        }

        public DateTime? ShipmentDate
        {
            get { return shipmentDate; }
            set { shipmentDate = value; }
        }

        public string ShipmentNumber
        {
            get { return shipmentNumber; }
            set { shipmentNumber = value; }
        }

        public ShipmentPackageCollection ShipmentPackages
        {
            get
            {
                // Same lazy rule as Distributions: null for an unsaved shipment unless assigned.
                if (shipmentPackages == null && Id != 0)
                {
                    shipmentPackages = new ShipmentPackageCollection(ShipmentPackageCollection.Filter.ByShipment, Id);
                }

                return shipmentPackages;
            }
            set { shipmentPackages = value; }
        }

        public Shipment.ShipmentDeliveryProvider ShipmentProvider
        {
            get { return shipmentProvider; }
            set { shipmentProvider = value; }
        }

        public ShipmentReceivingCollection ShipmentReceives
        {
            get
            {
                // Same lazy rule as Distributions: null for an unsaved shipment unless assigned.
                if (shipmentReceives == null && Id != 0)
                {
                    shipmentReceives = new ShipmentReceivingCollection(ShipmentReceivingCollection.Filter.ByShipment, Id);
                }

                return shipmentReceives;
            }
            set { shipmentReceives = value; }
        }

        public int? ShipmentReceivingId
        {
            get { return shipmentReceivingId; }
            set { shipmentReceivingId = value; }
        }

        public Shipment.Status ShipmentStatus
        {
            get { return shipmentStatus; }
            set { shipmentStatus = value; }
        }

        public string ShipmentTrackNumber
        {
            get { return shipmentTrackNumber; }
            set { shipmentTrackNumber = value; }
        }

        public string ShipmentTrackingData
        {
            get { return shipmentTrackingData; }
            set { shipmentTrackingData = value; }
        }

        public string ShipmentTypeDescription
        {
            get { return shipmentTypeDescription; }
            set { shipmentTypeDescription = value; }
        }

        public string ShipperNumber
        {
            get { return shipperNumber; }
            set { shipperNumber = value; }
        }

        public StockRequisition.QueueStatus StockQueueStatus
        {
            get { return stockQueueStatus; }
            set { stockQueueStatus = value; }
        }

        public int StockRequisitionId
        {
            get { return stockRequisitionId; }
            set { stockRequisitionId = value; }
        }

        #endregion

        #region Methods

        public override bool Load()
        {
            // A known id loads by primary key; otherwise the filter given to the constructor picks
            // the lookup.
            if (id != 0)
            {
                return base.Load();
            }

            switch (filter)
            {
                case Filter.ByShipmentTrackNumber:
                    // Each filter takes exactly one argument; any other count throws instead of
                    // returning false.
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_SHIPMENT_TRACK_NUMBER_FILTER, new KeyValuePair<string, object>("ShipmentTrackNumber", args[0]));
                case Filter.InCreationByStockRequisition:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(IN_CREATION_BY_STOCK_REQUISITION_FILTER, new KeyValuePair<string, object>("StockRequisition", args[0]));
            }

            // A filter value outside the switch finds nothing.
            return false;
        }

        /// <summary>
        /// Sets the status to Historic, tags the audit action and writes the row with the inherited
        /// Update; no stock is queued and no child line is saved.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            ShipmentStatus = Status.Historic;
            AuditAction = AuditableAction.Archive;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// The four checks here apply one test: a system user always passes, and anyone else needs
        /// edit or view permission on stock requisition instances with access type All.
        /// </summary>
        public bool CanEditReceiveShipment()
        {
            var user = (User)User.CurrentUser;
            return user.IsSystem || user.HasEditPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.All);
        }

        public bool CanEditSendShipment()
        {
            var user = (User)User.CurrentUser;
            return user.IsSystem || user.HasEditPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.All);
        }

        public bool CanViewReceiveShipment()
        {
            var user = (User)User.CurrentUser;
            return user.IsSystem || user.HasViewPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.All);
        }

        public bool CanViewShipment()
        {
            var user = (User)User.CurrentUser;
            return user.IsSystem || user.HasViewPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.All);
        }

        /// <summary>
        /// Checks insert permission, then track-number uniqueness, both before the transaction
        /// opens. A shipment created already Sent is booked and sent in the same call.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            if (!IsShipmentTrackNumberUnique())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_ShipmentTrackNumberNotUnique_Message"));
                return ValidationResult.ShipmentTrackNumberNotUnique;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Save runs first, so the shipment row is written before SaveNewLines gives
                    // new lines the shipment's Id; a false from either rolls back everything,
                    // queue rows included.
                    if (!Save() || !SaveNewLines(ShipmentStatus == Status.Sent))
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Queues the release of everything this shipment booked for the order: one unbook
        /// movement per order line the shipment has lines of, under a queue document that shares
        /// the order's group id, with a part for each of those lines, in the batch it booked.
        /// </summary>
        public bool PostOrderCancelUnbookEnqueue(ref List<string> validationMessages, UnitOfMeasureCollection unitOfMeasures, StockRequisition order, Guid? groupGid)
        {
            // Not a main document; GroupGID ties it to other documents given the same group id by
            // the caller.
            var document = new StockQueueDocument
            {
                DocumentType = StockQueueDocument.InventoryDocumentType.ShipmentBookUnbook,
                StockQueueAction = StockQueue.StockQueueAction.ShipmentUnBook,
                ObjectId = Id,
                ObjectType = EntityType.Shipment,
                GroupGID = groupGid,
                IsMainDocument = false
            };

            // This method opens no transaction of its own, so rows written before a failure stay
            // unless the caller rolls back.
            if (!document.Save())
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDelete_Message"));
                return false;
            }

            // Reads this shipment's lines from the database rather than the cached Distributions,
            // so lines not yet saved are not unbooked.
            var lines = new ShipmentItemDistributionCollection(ShipmentItemDistributionCollection.Filter.ByShipment, Id, null);
            lines.Load();
            // Goes over the order's items, not the shipment's lines, so an item with several lines
            // gets one queue row and several parts.
            foreach (StockRequisitionItem item in order.RequisitionItems)
            {
                // Only what the shipment's lines of the item booked is unbooked, in their batches.
                var booked = lines.Where(line => line.StockRequisitionItemId == item.Id).ToList();
                if (booked.Count == 0)
                {
                    continue;
                }

                // Null when the item's unit is not in the passed collection; the base quantity
                // then falls back to the item quantity. With a rate of 12 and an item quantity of
                // 3, it is 36.
                UnitOfMeasure unitOfMeasure = unitOfMeasures.FirstOrDefault(unit => unit.Id == item.UnitOfMeasureId);
                // The queue row carries the item's full quantity, while each part below carries
                // what one shipment line sent.
                using (var queue = new StockQueue(StockQueue.StockQueueAction.ShipmentUnBook, order.RequisitionForStockId, order.RequisitionFromStockId, item.ItemId.Value, item.Quantity,
                    unitOfMeasure?.Id, unitOfMeasure == null ? item.Quantity : item.Quantity * unitOfMeasure.RateOfConversion, unitOfMeasure?.BaseUnitOfMeasureId, item.Id)
                {
                    StockQueueDocumentId = document.Id,
                    ObjectLineItemId = item.Id,
                    StockRequisitionItemId = item.Id,
                    StockRequisitionId = order.Id
                })
                {
                    // Any stops at the first part that fails to save; the queue row and earlier
                    // parts are already saved by then.
                    if (!queue.Save() || booked.Any(line => !new StockQueueDistribution
                        {
                            // Quantity and BaseUOMQuantity both take QuantitySent, with no unit
                            // conversion; the event marks the part Unbooked.
                            StockQueueId = queue.Id, StockItemDistributionId = line.StockItemDistributionId, LocationSectionId = line.LocationSectionId, FromItemAccountId = line.ItemAccountId,
                            Quantity = line.QuantitySent, BaseUOMQuantity = line.QuantitySent, EventId = (int)StockAuditTrail.StockRequisitionEvent.Unbooked, EventDate = DateTime.UtcNow,
                        }.Save()))
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDelete_Message"));
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// No other shipment goes under this track number.
        /// </summary>
        private bool IsShipmentTrackNumberUnique()
        {
            // A lookup that finds nothing, or finds this shipment itself, counts as unique, so an
            // update that keeps its own number passes.
            var other = new Shipment(Filter.ByShipmentTrackNumber, ShipmentTrackNumber);
            return !other.Load() || other.Id == Id;
        }

        /// <summary>
        /// Saves what was added to the shipment and has no row yet: its distributions with their
        /// details, its packages with their activities. The distributions added are booked in the
        /// batches they are picked from, and when the shipment is sent all of them are taken out.
        /// </summary>
        private bool SaveNewLines(bool send = false)
        {
            // Taken before the saves, because SaveNew picks out the same lines by !Exists; only
            // these get booked. A collection never read stays null here and gives an empty list.
            var added = distributions?.Where(distribution => !distribution.Exists).ToList() ?? new List<ShipmentItemDistribution>();
            // Distributions are saved before packages. Each new line gets this shipment's id, then
            // its own child lines get the line's id. The first failure ends the chain with false.
            if (!SaveNew(distributions, distribution => distribution.ShipmentId = Id,
                       distribution => SaveNew(distribution.ShipmentDistributionDetails, detail => detail.ShipmentItemDistributionId = distribution.Id))
                   || !SaveNew(shipmentPackages, package => package.ShipmentId = Id,
                       package => SaveNew(package.ShipmentPackageActivities, activity => activity.ShipmentPackageId = package.Id)))
            {
                return false;
            }

            // All distributions of the shipment, loaded only when send is true; a failed load
            // counts as nothing to send rather than an error.
            var sent = new ShipmentItemDistributionCollection(ShipmentItemDistributionCollection.Filter.ByShipment, Id, null);
            // Order matters: book the new lines, then send all lines, then write the shipment
            // again if its queue status is Pending. Example: on a shipment with a requisition, two
            // new lines sent 5 and 0 book one queue row of 5, then Update stores Pending.
            return Enqueue(StockQueueDocument.InventoryDocumentType.ShipmentBookUnbook, added.Select(line => Tuple.Create(line, line.QuantitySent)))
                   && (!send || !sent.Load() || Enqueue(StockQueueDocument.InventoryDocumentType.ShipmentSending, sent.Select(line => Tuple.Create(line, line.QuantitySent))))
                   && (StockQueueStatus != StockRequisition.QueueStatus.Pending || Update());
        }

        /// <summary>
        /// Whether the shipment stored as in creation is now sent.
        /// </summary>
        private bool IsBeingSent()
        {
            // Reads the stored row through a fresh instance, so callers must ask before this
            // instance's Update writes the new status; afterwards the stored status would already
            // be Sent.
            var stored = new Shipment(Id);
            return ShipmentStatus == Status.Sent && stored.Load() && stored.ShipmentStatus == Status.InCreation;
        }

        /// <summary>
        /// Queues the stock that shipment lines of a stock order move, a quantity each, under a
        /// document of this shipment (the stock queue job moves it when the transaction commits):
        /// booked in the batch of the order's supply stock it is picked from, taken out of it when
        /// sent (on its way), or put into the stock the order is for when received, batch kept, in
        /// the root section of the order's delivery location; each with the event of its step and
        /// the order's kind. The shipment's queue status becomes Pending. A shipment of no stock
        /// order moves none.
        /// </summary>
        internal bool Enqueue(StockQueueDocument.InventoryDocumentType step, IEnumerable<Tuple<ShipmentItemDistribution, decimal>> lines)
        {
            // Lines of zero quantity are dropped; with none left, or with no requisition id, the
            // method succeeds without writing a document.
            var moved = lines.Where(line => line.Item2 != 0).ToList();
            if (StockRequisitionId == 0 || moved.Count == 0)
            {
                return true;
            }

            // The order is loaded fresh by id; if it cannot be loaded, nothing is queued and false
            // is returned.
            var order = new StockRequisition(StockRequisitionId);
            if (!order.Load())
            {
                return false;
            }

            // Index into the per-kind arrays below: Personal gives 1, Department 2, anything else
            // 0. For a Department order at the ShipmentSending step, the action is ShipmentSending
            // and the event ShipmentSendingToDepartment.
            int kind = order.Type == StockRequisition.StockRequisitionType.Personal ? 1 : order.Type == StockRequisition.StockRequisitionType.Department ? 2 : 0;
            // Any step other than book and sending is handled as receiving, whose action depends
            // on the order's kind.
            var action = step == StockQueueDocument.InventoryDocumentType.ShipmentBookUnbook ? StockQueue.StockQueueAction.ShipmentBook
                : step == StockQueueDocument.InventoryDocumentType.ShipmentSending ? StockQueue.StockQueueAction.ShipmentSending
                : new[] { StockQueue.StockQueueAction.MoveShipmentReceive, StockQueue.StockQueueAction.PersonalShipmentReceive, StockQueue.StockQueueAction.DepartmentShipmentReceive }[kind];
            var stockEvent = step == StockQueueDocument.InventoryDocumentType.ShipmentBookUnbook ? StockAuditTrail.StockRequisitionEvent.Booked
                : step == StockQueueDocument.InventoryDocumentType.ShipmentSending
                    ? new[] { StockAuditTrail.StockRequisitionEvent.ShipmentSendingToAnotherWarehouse, StockAuditTrail.StockRequisitionEvent.ShipmentSendingToUser, StockAuditTrail.StockRequisitionEvent.ShipmentSendingToDepartment }[kind]
                    : new[] { StockAuditTrail.StockRequisitionEvent.ShipmentReceivingByWarehouse, StockAuditTrail.StockRequisitionEvent.ShipmentReceivingByUser, StockAuditTrail.StockRequisitionEvent.ShipmentReceivingByDepartment }[kind];
            LocationSection section = null;
            // Compares by the numeric order of StockQueueAction values. Actions from
            // MoveShipmentReceive upward get the delivery location's root section, which is
            // created and saved when the location has none.
            if (action >= StockQueue.StockQueueAction.MoveShipmentReceive)
            {
                order.DeliveryLocation.LocationSections.Load();
                section = order.DeliveryLocation.LocationSections.FirstOrDefault(x => x.IsRoot)
                          ?? new LocationSection { LocationId = order.DeliveryLocation.Id, Name = StaticProxy.Local.GetString("Admin", "Location_LocationSection_DefaultName"),
                              Description = StaticProxy.Local.GetString("Admin", "Location_LocationSection_DefaultDescription"), IsActive = true, IsRoot = true };
                if (section.Id == 0 && !section.Save())
                {
                    return false;
                }
            }

            // A main document owned by this shipment; each line below adds one queue row and one
            // distribution part under it.
            var document = new StockQueueDocument { CreatedOn = DateTime.UtcNow, DocumentType = step, StockQueueAction = action, ObjectId = Id, ObjectType = EntityType.Shipment, IsMainDocument = true };
            if (!document.Save())
            {
                return false;
            }

            // The current user is stamped on every part as UserId and UserName.
            var user = (User)User.CurrentUser;
            foreach (var line in moved)
            {
                // Each line's requisition item is loaded separately. A missing item ends the
                // method with false, and rows written for earlier lines stay unless the caller
                // rolls back.
                var item = new StockRequisitionItem(line.Item1.StockRequisitionItemId);
                if (!item.Load())
                {
                    return false;
                }

                // The quantity is the tuple's value, not re-read from the line, and the movement
                // keeps the line's batch.
                using (var queue = new StockQueue(action, order.RequisitionForStockId, order.RequisitionFromStockId, item.ItemId.Value, line.Item2, movementDate: DateTime.UtcNow,
                           stockItemBatchId: line.Item1.StockItemBatchId) { StockQueueDocumentId = document.Id, ObjectLineItemId = line.Item1.Id, StockRequisitionId = order.Id, StockRequisitionItemId = item.Id })
                {
                    if (!queue.Save())
                    {
                        return false;
                    }

                    var part = new StockQueueDistribution
                    {
                        StockQueueId = queue.Id, DepartmentId = order.DepartmentId, UserId = user.Id, UserName = user.FullName, LocationSectionId = section?.Id ?? line.Item1.LocationSectionId,
                        StockItemDistributionId = line.Item1.StockItemDistributionId, StockItemBatchId = line.Item1.StockItemBatchId, FromItemAccountId = line.Item1.ItemAccountId,
                        Quantity = line.Item2, BaseUOMQuantity = line.Item2, EventId = (int)stockEvent, EventDate = DateTime.UtcNow,
                    };
                    if (!part.Save())
                    {
                        return false;
                    }
                }
            }

            // Not saved here; SaveNewLines follows with Update when the status is Pending.
            StockQueueStatus = StockRequisition.QueueStatus.Pending;
            return true;
        }

        /// <summary>
        /// Saves the lines that have no row yet, each made the parent's first, then their own lines.
        /// </summary>
        internal static bool SaveNew<T>(IEnumerable<T> lines, Action<T> belong, Func<T, bool> saveOwnLines = null) where T : PersistentEntity
        {
            // A null collection, or one with no new lines, counts as success. Lines are saved in
            // order, and belong runs just before each save to set the parent key. All stops at the
            // first false, from either the line or its own lines.
            return lines == null || lines.Where(line => !line.Exists).ToList()
                       .All(line => { belong(line); return line.Save() && (saveOwnLines == null || saveOwnLines(line)); });
        }

        /// <summary>
        /// Inserts a new row or updates the existing one, then moves the files staged under the
        /// temporary folder into this record's folder. A failed move rolls the row back.
        /// </summary>
        public bool Save(out List<string> validationMessages, Guid guid)
        {
            validationMessages = new List<string>();

            // Id 0 means an insert, so insert permission is checked; otherwise update permission
            // is checked.
            if (Id == 0 ? !CanInsert() : !CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_NoPermissions_Message"));
                return false;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // For a new shipment the requested status decides. For a stored one, only a
                    // change from InCreation to Sent sends, and it is read before Update
                    // overwrites the stored status.
                    var send = Id == 0 ? ShipmentStatus == Status.Sent : IsBeingSent();
                    if (!(Id == 0 ? Save() : Update()) || !SaveNewLines(send))
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_EditError_Message"));
                        return false;
                    }

                    List<string> fileMessages;
                    // The file move comes after the database writes but before the commit, so a
                    // failed move also undoes the row and the queued stock.
                    if (CopyFromTempToEntityDirectory(guid, out fileMessages) != FileMoveValidationResult.Success)
                    {
                        dbContext.Transaction.Rollback();
                        // The move may leave its message list null, so its messages are copied
                        // only when the list is present.
                        if (fileMessages != null) validationMessages.AddRange(fileMessages);
                        return false;
                    }

                    dbContext.Transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_EditError_Message"));
                    return false;
                }
            }
        }

        /// <summary>
        /// Writes changes to an existing shipment and saves new child lines. Booking is queued for
        /// new distribution lines, and sending only when this write moves the shipment from
        /// InCreation to Sent.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Checked before the transaction; a track number held by another shipment stops the
            // update with ShipmentTrackNumberNotUnique.
            if (!IsShipmentTrackNumberUnique())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_ShipmentTrackNumberNotUnique_Message"));
                return ValidationResult.ShipmentTrackNumberNotUnique;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    var send = IsBeingSent();
                    if (!Update() || !SaveNewLines(send))
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Shipment_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// Lookups for the filter constructor and Load; ByShipmentTrackNumber is the zero value.
        /// </summary>
        public enum Filter
        {
            ByShipmentTrackNumber,
            InCreationByStockRequisition
        }

        public enum ShipmentDeliveryProvider
        {
            None,
            UPS,
            FedEx
        }

        /// <summary>
        /// Named values start at 1 and None takes 6, so 0 matches no named status, as in a shipment
        /// never given one.
        /// </summary>
        public enum Status
        {
            InCreation = 1,
            Sent = 2,
            PartiallyReceived = 3,
            FullyReceived = 4,
            Historic = 5,
            None
        }

        /// <summary>
        /// NoPermissions is an alias with the same value as NoPermission, so a comparison with
        /// either matches.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission,
            ShipmentTrackNumberNotUnique,
            Error,
            Success,
            NoPermissions = NoPermission
        }
    }
}
