/*
 * Builds and persists a purchase order receiving requisition, then queues its stock movements. The
 * order-based constructor copies department, company, delivery and requester data from a purchase
 * order and marks the requisition closed. AddItemsFromOrder then turns chosen order lines into
 * requisition items, each with one distribution and optional instance details. Save checks stock
 * via SetStockInfo, numbers and stores the header, writes an audit trail and saves children
 * parent-first, then PostSaveEnqueue writes a queue document, one queue entry per item and its
 * distribution records. Expiry dates reach the queue only through the ItemsExpiryDate property,
 * not through the argument given to AddItemsFromOrder.
 */
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.WebCommon.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using static VelneNix.Enterprise.BusinessLayer.Objects.StockQueue;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// This class represents a purchase order receiving requisition. that encapsulates all 
    /// the information and the logic to mantain a Purchase order receiving Requisition.
    /// 
    /// A purchase receiving requisition is a requisition that originates entire from the
    /// necesity of recording the entrance of purchesed items to a location.  
    /// </summary>
    [Table("stockroom.StockRequisition")]
    [UrlPath("StockRequisition/View")]
    [FilePathAttibute("StockRequisitions", 5)]
    public class StockRequisitionPurchaseOrderReceive : StockRequisition
    {
        // Stock Requisition Schema Key
        private const string SCHEME_PREFIX = "R";

        /// <summary>
        /// Gets value of SchemaPrefix
        /// </summary>
        protected override string SchemePrefix
        {
            get { return SCHEME_PREFIX; }
        }

        /// <summary>
        /// Expiry dates keyed by purchase order line id (the item's PurchaseRequestOrderItemId),
        /// read by PostSaveEnqueue; when null or empty, queue entries get no expiry date.
        /// </summary>
        private Dictionary<int, DateTime?> itemsExpiryDate;

        public Dictionary<int, DateTime?> ItemsExpiryDate
        {
            get { return itemsExpiryDate; }
            set  { itemsExpiryDate = value; }
        }

        /// <summary>
        /// Creates a new <see cref="StockRequisitionPurchaseOrderReceive"/> 
        /// </summary>
        public StockRequisitionPurchaseOrderReceive()
            : base()
        { }

        /// <summary>
        /// Creates and loads <see cref="StockRequisitionPurchaseOrderReceive"/> from the database 
        /// by its identification number.
        /// </summary>
        /// <param name="id">The identification number of the requisition.</param>
        public StockRequisitionPurchaseOrderReceive(int id)
            : base(id)
        { }

        /// <summary>
        /// Creates and loads <see cref="StockRequisitionPurchaseOrderReceive"/> from the database 
        /// using indexed filtering. <see cref="Filter.ById">See options here</see>.
        /// </summary>
        /// <param name="filter">The filter to use to load the object.</param>
        /// <param name="args">The arguments to be used for filtering.</param>
        public StockRequisitionPurchaseOrderReceive(Filter filter, params object[] args)
            : base(filter, args)
        { }

        /// <summary>
        /// Copies header data from the order and links to it through PurchaseOrderId, but adds no
        /// lines; AddItemsFromOrder must be called afterwards because it filters the order lines by
        /// PurchaseOrderId.
        /// </summary>
        public StockRequisitionPurchaseOrderReceive(PurchaseRequestOrder order)
           :this()
        {
            this.DepartmentId = order.DepartmentId;
            this.CompanyId = order.CompanyId;
            this.CompanyCode = order.CompanyCode;

            // The order's DeliveryId becomes the delivery location, which SetStockInfo later also
            // uses as the supply location.
            this.DeliveryLocationId = order.DeliveryId;
            this.DeliveryName = order.DeliveryName;
            this.DeliveryDate = order.DeliveryDate;

            this.RequestedById = order.RequestedById;
            this.RequestedFirstName = order.RequestedFirstName;
            this.RequestedLastName = order.RequestedLastName;
            this.RequestedEmail = order.RequestedEmail;
            this.RequestedDate = order.RequestedDate;

            this.PurchaseOrderId = order.Id;
            this.Type = StockRequisitionType.PurchaseOrderReceiving;
            // The requisition is created already closed, with type purchase order receiving.
            this.Status = StockRequisitionStatus.Closed;

            this.ReasonId = 2;
        }

        /// <summary>
        /// All four dictionaries are keyed by purchase order line id. The keys of itemsByQuantity
        /// choose which lines are loaded. Each chosen line must also be a key of itemAccounts, and
        /// of itemsExpiryDate when that is non-empty, because both are read through the indexer
        /// without a check.
        /// </summary>
        internal void AddItemsFromOrder(Dictionary<int, decimal> itemsByQuantity, Dictionary<int, List<StockItemInstanceInfo>> itemsByInstance,
            Dictionary<int, int> itemAccounts, Dictionary<int, DateTime?> itemsExpiryDate)
        {
            // Only stockable lines of this order whose ids are in the joined key list are loaded;
            // keys 7 and 9 give the filter argument "7,9".
            var orderedItems = new PurchaseRequestOrderItemCollection(PurchaseRequestOrderItemCollection.Filter.Stockable, this.PurchaseOrderId,
                string.Join(",", itemsByQuantity.Keys.Select(k => k.ToString())));
            orderedItems.Load();

            // Account ids are joined without duplicates, so accounts {7:3, 9:3} give "3"; the
            // collection is loaded once and matched per line further down.
            var itemAccountsCollection = new ItemAccountCollection(ItemAccountCollection.Filter.ByIdCollection, 
                string.Join(",", itemAccounts.Select(x => x.Value.ToString()).Distinct()));
            itemAccountsCollection.Load();

            // A new collection replaces any earlier lines, so a repeated call does not add to
            // them; if no order line matches, the requisition is left with an empty collection.
            this.RequisitionItems = new StockRequisitionItemCollection();

            if (orderedItems.Count > 0)
            {
                foreach (PurchaseRequestOrderItem item in orderedItems)
                {
                    if (!itemsByQuantity.ContainsKey(item.Id)) continue;

                    var qty = itemsByQuantity[item.Id];
                    var itemAccountId = itemAccounts[item.Id];
                    // The expiry lookup runs only when the dictionary is non-null and non-empty; a
                    // line then gets null only if its stored value is null.
                    var expirationDate = itemsExpiryDate != null && itemsExpiryDate.Count > 0
                        ? itemsExpiryDate[item.Id]
                        : null;

                    
                    // ItemId comes from the order line's ParentItemId, while
                    // PurchaseRequestOrderItemId keeps the line id that PostSaveEnqueue uses to
                    // find the expiry date. Quantity and QuantityReceived both get the full
                    // received amount. StockRequisitionId is set again in Save once this
                    // requisition has an Id.
                    StockRequisitionItem reqItem = new StockRequisitionItem()
                    {
                        StockRequisition = this,
                        StockRequisitionId = this.Id,
                        ItemId = item.ParentItemId,
                        QuantityReceived = qty,
                        Quantity = qty,
                        Name = item.Description,
                        UnitOfMeasure = item.UnitOfMeasure,
                        UnitOfMeasureId = item.UnitOfMeasureId,
                        PurchaseRequestOrderItemId = item.Id,
                        Price = item.Price,
                        Discount = item.Discount,
                        ItemMakerId = item.ItemMakerId
                    };
                    this.RequisitionItems.Add(reqItem);

                    // The single distribution carries the whole received quantity; Save replaces
                    // StockRequisitionItemId with the saved item's Id and sets its location
                    // section.
                    var distribution = new StockRequisitionItemDistribution()
                    {
                        StockRequisitionItemId = reqItem.Id,                        
                        Quantity = qty
                    };
                    distribution.ItemAccountId = itemAccountId;
                    distribution.BatchExpirationDate = expirationDate;

                    reqItem.Distributions = new StockRequisitionItemDistributionCollection();
                    reqItem.Distributions.Add(distribution);

                    // The delivery location's root section is looked up. If there is none, an
                    // unsaved one is built with the localized default name and description, zero
                    // coordinates, active and root, and Save stores it before using its Id for
                    // every distribution.
                    this.DeliveryLocation.LocationSections.Load();
                    var rootLocationSection = this.DeliveryLocation.LocationSections.FirstOrDefault(x => x.IsRoot);
                    if (rootLocationSection is null)
                    {
                        rootLocationSection = new LocationSection();
                        rootLocationSection.LocationId = this.DeliveryLocation.Id;
                        rootLocationSection.Name = StaticProxy.Local.GetString(
                            "Admin", "Location_LocationSection_DefaultName");
                        rootLocationSection.Description = StaticProxy.Local.GetString(
                            "Admin", "Location_LocationSection_DefaultDescription");
                        rootLocationSection.Coordinate1 = 0;
                        rootLocationSection.Coordinate2 = 0;
                        rootLocationSection.Coordinate3 = 0;
                        rootLocationSection.IsActive = true;
                        rootLocationSection.IsRoot = true;
                    }
                    this.DeliveryLocation.LocationSections.Add(rootLocationSection);

                    var itemAccount = itemAccountsCollection.Where(x => x.Id == itemAccountId).FirstOrDefault();
                    // Instance details are built only when the line's account requires an
                    // identifier or a service date. When itemsByInstance is non-empty, this line's
                    // id must be one of its keys. There is one detail per listed instance, and a
                    // null entry gives a detail with no StockItemInstanceInfoId.
                    if (itemAccount.IsIdentifierRequired || itemAccount.IsServiceDateRequired)
                    {
                        distribution.DistributionDetails = new StockRequisitionItemDistributionDetailCollection();
                        if (itemsByInstance != null && itemsByInstance.Any())
                        {
                            for (int i = 0; i < itemsByInstance[item.Id].Count; i++)
                            {
                                var instance = itemsByInstance[item.Id][i];
                                var distributionDetail = new StockRequisitionItemDistributionDetail()
                                {
                                    StockRequisitionItemDistributionId = distribution.Id,
                                    StockItemInstanceInfo = instance,
                                };
                                if (instance != null)
                                    distributionDetail.StockItemInstanceInfoId = instance.Id;
                                distribution.DistributionDetails.Add(distributionDetail);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If SetStockInfo fails, a generic message is added and false is returned before anything
        /// is written. Otherwise the header is numbered, marked pending in the stock queue, saved
        /// and audited, and its children are saved. When PostSaveEnqueue fails, false is returned
        /// after this method has already saved the requisition and its lines.
        /// </summary>
        public override bool Save(out List<string> validationMessages, Guid tempGuid = default)
        {
            validationMessages = new List<string>();

            if (!this.SetStockInfo(ref validationMessages))
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
                return false;
            }
            // The number is assigned before the header is saved so that it is stored with it;
            // PostSaveEnqueue also uses it as the batch identifier and in event comments.
            this.RequisitionNumber = this.GenerateGenericRequisitionNumber(out validationMessages);
            this.StockQueueStatus = QueueStatus.Pending;
            this.Save();

            // The audit trail is written after the header is saved because it needs this.Id; it
            // records a Created event under the current user's name.
            using (var auditTrail = new StockRequisitionAuditTrail(this.Id, this.RequestedById, User.CurrentUser.FullName, null,
                StockRequisitionAuditTrail.StockRequisitionEvent.Created, string.Format(StaticProxy.Local.GetString(
                "StockRequisition", "AuditTrail_StockRequisitionCreated_Message"),
                    User.CurrentUser.FullName)))
            {
                auditTrail.Save();
            }

            var rootLocationSection = this.DeliveryLocation.LocationSections.FirstOrDefault(x => x.IsRoot);

            // The root section is saved only when it is new, with no existing record and an Id of
            // 0, so a root section loaded from the database is not saved again.
            if (rootLocationSection != null)
                if(!rootLocationSection.Exists && rootLocationSection.Id == 0)
                    rootLocationSection.Save();

            // Children are saved parent-first so that each one receives its parent's new Id: item,
            // then distribution, then detail. An instance record is saved before its detail so the
            // detail can reference its Id.
            foreach (StockRequisitionItem item in this.RequisitionItems)
            {
                item.StockRequisitionId = this.Id;
                item.Save();
                foreach (StockRequisitionItemDistribution dist in item.Distributions)
                {
                    dist.StockRequisitionItemId = item.Id;
                    dist.LocationSectionId = rootLocationSection.Id;
                    dist.Save();
                    foreach (StockRequisitionItemDistributionDetail detail in dist.DistributionDetails)
                    {
                        detail.StockRequisitionItemDistributionId = dist.Id;
                        if (detail.StockItemInstanceInfo != null)
                        {
                            detail.StockItemInstanceInfo.Save();
                            detail.StockItemInstanceInfoId = detail.StockItemInstanceInfo.Id;
                        }
                        detail.Save();
                    }
                }
            }

            if (!this.PostSaveEnqueue(ref validationMessages))
                return false;

            return true;
        }

        /// <summary>
        /// Writes one main queue document for the requisition, then one StockQueue per item in the
        /// item's unit of measure, with the base-unit quantity Quantity * RateOfConversion. For
        /// example, 3 boxes at a rate of 12 give 36 base units. The requisition's stock id is
        /// passed as both stock arguments. Returns false at the first failed save.
        /// </summary>
        protected override bool PostSaveEnqueue(ref List<string> validationMessages)
        {
            StockAuditTrail.StockRequisitionEvent evt = StockAuditTrail.StockRequisitionEvent.PurchaseOrderReceiving;
            string eventComment = evt.ToLocalizedString();
            // The distinct unit of measure ids of all items are loaded in one query and then
            // matched per item.
            string itemsUOMCollection = string.Join(",", this.RequisitionItems.Select(a => a.UnitOfMeasureId).Distinct().ToArray());
            var itemsUOM = new UnitOfMeasureCollection(UnitOfMeasureCollection.Filter.ByIdCollection, itemsUOMCollection);
            itemsUOM.Load();
                        
            var storageQueueDocument = new StockQueueDocument
            {
                CreatedOn = DateTime.UtcNow,
                ObjectId = this.Id,
                ObjectType = EntityType.StockRequisition,
                DocumentType = StockQueueDocument.InventoryDocumentType.PurchaseOrderReceive,
                IsMainDocument = true,
                StockQueueAction = StockQueueAction.PurchaseOrderReceive as Nullable<StockQueueAction>,
            };
            storageQueueDocument.Save();

            foreach (var item in this.RequisitionItems)
            {
                var uom = itemsUOM.Where(x => x.Id == item.UnitOfMeasureId).FirstOrDefault();
                // The expiry date comes from the ItemsExpiryDate field by order line id; when the
                // field is non-empty, each item linked to an order line must have a key in it.
                DateTime? expirationDate = this.itemsExpiryDate != null && this.itemsExpiryDate.Count > 0
                    && item.PurchaseRequestOrderItemId.HasValue
                        ? this.itemsExpiryDate[item.PurchaseRequestOrderItemId.Value] : null;

                // The queue entry records the item's price, discount and total, and points back to
                // the line through ObjectLineItemId and to the document through
                // StockQueueDocumentId.
                var stockQueue = new StockQueue(StockQueueAction.PurchaseOrderReceive, this.RequisitionForStockId,
                    this.RequisitionForStockId, item.ItemId.Value, item.Quantity, uom.Id, item.Quantity * uom.RateOfConversion,
                    uom.BaseUnitOfMeasureId, item.Id, expirationDate, item.Price, item.Discount, item.Total, DateTime.UtcNow, this.Id)
                {
                    StockQueueDocumentId = storageQueueDocument.Id,
                    ObjectLineItemId = item.Id
                };

                // The using block disposes the queue entry only after all its distributions and
                // details are written.
                using (stockQueue)
                {
                    // The requisition number groups the queue entries of this receipt as one
                    // batch.
                    stockQueue.BatchIdentifier = this.RequisitionNumber;                    

                    if (!stockQueue.Save())
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueUpdateReceive_Message"));
                        return false;
                    }

                    foreach (var dist in item.Distributions)
                    {

                        // the distribution item has instances related
                        if (dist.DistributionDetails.Count > 0)
                        {
                            // With instance details, the distribution quantity is the item's full
                            // quantity. AddItemsFromOrder gives each item one distribution holding
                            // that same quantity.
                            decimal qty = item.Quantity;

                            // The requisition is reloaded when the delivery location name is
                            // missing, because the event comment needs it.
                            if (this.DeliveryLocationName == null)
                            {
                                this.Load();
                            }

                            // LocationSectionId must have a value here. Save sets it from the root
                            // section before this method runs.
                            var stockQueueDist = new StockQueueDistribution()
                            {
                                StockQueueId = stockQueue.Id,
                                DepartmentId = DepartmentId,
                                UserId = User.CurrentUser.Id,
                                UserName = User.CurrentUser.FullName,
                                LocationSectionId = dist.LocationSectionId.Value,
                                FromItemAccountId = (int?)dist.ItemAccountId,
                                BaseUOMQuantity = qty * uom.RateOfConversion,
                                Quantity = qty,
                                BaseUnitOfMeasureId = uom.BaseUnitOfMeasureId,
                                UnitOfMeasureId = uom.Id,
                                EventId = (int?)evt,
                                EventDate = DateTime.UtcNow,
                                EventSystemComment = string.Format(
                                    StaticProxy.Local.GetString(
                                        "Model",
                                        "StockAuditTrail_StockRequisitionEvent_PurchaseOrderReceiving"),
                                        qty, this.DeliveryLocationName, this.RequisitionNumber
                                    ),
                            };

                            if (!stockQueueDist.Save())
                            {
                                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailAdd_Message"));
                                return false;
                            }

                            // Each instance detail adds one queue detail that points to the
                            // instance record and to the queue distribution saved just before it.
                            foreach (var detail in dist.DistributionDetails)
                            {
                                var stockQueueDetail = new StockQueueDistributionDetails()
                                {
                                    StockItemInstanceInfoId = detail.StockItemInstanceInfoId,
                                    StockQueueDistributionId = stockQueueDist.Id,
                                    EventSystemComment = string.Format(
                                    StaticProxy.Local.GetString(
                                        "Model",
                                        "StockAuditTrail_StockRequisitionEvent_PurchaseOrderReceivingInstance"),
                                       this.DeliveryLocationName, this.RequisitionNumber
                                    )
                                };

                                if (!stockQueueDetail.Save())
                                {
                                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailAdd_Message"));
                                    return false;
                                }
                            }
                        }
                        // the distribution item has no instances related
                        else
                        {
                            // Without instance details, the quantity comes from the distribution
                            // itself; no queue details are written.
                            decimal qty = dist.Quantity;

                            if (this.DeliveryLocationName == null)
                            {
                                this.Load();
                            }

                            var stockQueueDist = new StockQueueDistribution()
                            {
                                StockQueueId = stockQueue.Id,
                                DepartmentId = DepartmentId,
                                UserId = User.CurrentUser.Id,
                                UserName = User.CurrentUser.FullName,
                                LocationSectionId = dist.LocationSectionId.Value,
                                FromItemAccountId = (int?)dist.ItemAccountId,
                                BaseUOMQuantity = qty * uom.RateOfConversion,
                                Quantity = qty,
                                BaseUnitOfMeasureId = uom.BaseUnitOfMeasureId,
                                UnitOfMeasureId = uom.Id,
                                EventId = (int?)evt,
                                EventDate = DateTime.UtcNow,
                                EventSystemComment = string.Format(
                                    StaticProxy.Local.GetString(
                                        "Model",
                                        "StockAuditTrail_StockRequisitionEvent_PurchaseOrderReceiving"),
                                        qty, this.DeliveryLocationName, this.RequisitionNumber
                                    ),
                            };

                            if (!stockQueueDist.Save())
                            {
                                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailAdd_Message"));
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The supply location is set to the delivery location. The "for" stock is looked up by
        /// that location and the "from" stock by the department. Returns false if either is null,
        /// or if the message list is non-empty afterwards, including messages that were in it
        /// before the call.
        /// </summary>
        protected override bool SetStockInfo(ref List<string> validationMessages)
        {
            this.SupplyLocationId = this.DeliveryLocationId;

            var requisitionForStock = Stock.EnsureStock(Stock.Filter.ByLocation, this.SupplyLocationId, ref validationMessages);
            var requisitionFromStock = Stock.EnsureStock(Stock.Filter.ByDepartment, this.DepartmentId, ref validationMessages);

            if (requisitionForStock == null ||
                requisitionFromStock == null)
                return false;

            this.RequisitionForStockId = requisitionForStock.Id;
            this.RequisitionFromStockId = requisitionFromStock.Id;

            return validationMessages.Count == 0;
        }
    }
}
