/*
 * Models a stock requisition that books goods returned against a purchase order, drawing both
 * sides of the movement from the stock of the delivery location. The PurchaseRequestOrder
 * constructor copies header data from the order, and AddItemsFromOrder builds items, distributions
 * and instance details in memory. Save then writes the header, those child records and attribute
 * values, and calls PostSaveEnqueue, which opens a stock queue document with one queue entry per
 * item and one queue distribution per item distribution. Update, Approve, Reject, both Cancel
 * overloads, Forward and Edit drive the approval and revision workflow inside transaction contexts
 * and record audit trail events. The final approval calls PostApproveEnqueue, and SetStockInfo
 * must run before CheckItemQuantities because the check reads the stock id it sets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.WebCommon.Extensions;
using ApprovalType = VelneNix.Enterprise.BusinessLayer.ConfigurationManagement.ApplicationSettings.ApprovalType;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{

    /// <summary>
    /// Contains business logic and properties for a PurchaseOrderReturn Stock Requisition
    /// </summary>
    [Table("stockroom.StockRequisition")]
    [UrlPath("StockRequisition/View")]
    [FilePathAttibute("StockRequisitions", 5)]
    public class StockRequisitionPurchaseOrderReturn : StockRequisition
    {
        #region private constants
        
        /// <summary>
        /// Handed to the base class through the SchemePrefix override below. Nothing else in this
        /// class reads it.
        /// </summary>
        private const string SCHEME_PREFIX = "R";

        /// <summary>
        /// Event id stamped on every StockQueueDistribution that PostApproveEnqueue and
        /// PostSaveEnqueue create for this requisition. It is the one value that tells those queue
        /// rows apart from other stock events of the same shape.
        /// </summary>
        private const int PURCHASE_ORDER_RETURN_EVENT_ID = 48;

        #endregion

        #region private fields

        /// <summary>
        /// Backing field for ItemsExpiryDate, keyed by int and null until a caller assigns the
        /// property. AddItemsFromOrder takes an expiry dictionary of the same name as a parameter,
        /// which shadows this field inside that method, so the method never reads the field.
        /// </summary>
        private Dictionary<int, DateTime?> itemsExpiryDate = null;

        #endregion

        #region overrides

        /// <summary>
        /// Supplies the scheme prefix constant to the base StockRequisition. The base class decides
        /// how the prefix is used.
        /// </summary>
        protected override string SchemePrefix
        {
            get { return SCHEME_PREFIX; }
        }
        #endregion

        #region public properties

        /// <summary>
        /// The List of Expiry Dates for the items
        /// </summary>
        public Dictionary<int,DateTime?> ItemsExpiryDate
        {
            get { return itemsExpiryDate; }
            set { itemsExpiryDate = value; }
        }
        #endregion

        #region public constructors

        /// <summary>
        /// Empty Constructor
        /// </summary>
        public StockRequisitionPurchaseOrderReturn() : base()
        {
            //empty
        }

        /// <summary>
        /// Constructor by ID
        /// </summary>
        /// <remarks>do not use this contructor to create a new StockRequisitionPurchaseOrderReturn</remarks>
        /// <param name="id"></param>
        public StockRequisitionPurchaseOrderReturn(int id) : base(id)
        {
            //empty
        }

        /// <summary>
        /// Constructor by filter
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="args"></param>
        public StockRequisitionPurchaseOrderReturn(Filter filter, params object[] args)
            : base(filter, args)
        {
            //empty
        }

        /// <summary>
        /// Constructor to be used for the creation through the PurchaseOrder
        /// </summary>
        /// <param name="order"></param>
        public StockRequisitionPurchaseOrderReturn(PurchaseRequestOrder order)
        {
            // Department and company ids and the company code come straight from the order, so the
            // return is booked under the same owning unit as the purchase.
            this.DepartmentId = order.DepartmentId;
            this.CompanyId = order.CompanyId;
            this.CompanyCode = order.CompanyCode;

            // The order's DeliveryId becomes the delivery location. SetStockInfo later copies this
            // id into SupplyLocationId, so the delivery location alone decides which stock the
            // return moves through.
            this.DeliveryLocationId = order.DeliveryId;
            this.DeliveryName = order.DeliveryName;
            this.DeliveryDate = order.DeliveryDate;

            // The requester is copied from the order, but Save replaces it with the current user
            // through SetRequestedBy when this object is saved as a new requisition.
            this.RequestedById = order.RequestedById;
            this.RequestedFirstName = order.RequestedFirstName;
            this.RequestedLastName = order.RequestedLastName;
            this.RequestedEmail = order.RequestedEmail;
            this.RequestedDate = order.RequestedDate;

            // Keeps the link from this return back to the purchase order it came from.
            this.PurchaseOrderId = order.Id;

            // The type is fixed to PurchaseOrderReturn and the status starts as Closed; Save
            // forces Closed again for new records. CheckItemQuantities builds its message key from
            // this Type. ReasonId is set to a fixed value with no lookup here.
            this.Type = StockRequisitionType.PurchaseOrderReturn;
            this.Status = StockRequisitionStatus.Closed;
            this.ReasonId = 2;
        }
        
        #endregion

        #region internal methods

        /// <summary>
        /// Add transfer items to the stock requisition from the PurchaseRequestOrder
        /// </summary>
        internal void AddItemsFromOrder(Dictionary<int, decimal> itemsByQuantity, Dictionary<int, List<QvStockItemInstanceInfo>> itemsByInstance, Dictionary<int, List<QvStockItemDistribution>> itemsByDistribution, Dictionary<int, int> itemAccounts, Dictionary<int, DateTime?> itemsExpiryDate, PurchaseRequestOrderItemCollection OrderItems)
        {
            // Replaces RequisitionItems with a fresh collection, so any items added earlier are
            // dropped. All objects are built in memory with parent ids that may still be 0; Save
            // writes them and resets each parent id before every child record is stored. Only
            // order items that appear in itemsByQuantity, are stockable and have a ParentItemId
            // whose Item loads and is stockable yield a requisition item.
            RequisitionItems = new StockRequisitionItemCollection();
            // Reused for every order item and overwritten on each pass, so no quantity carries
            // over from one item to the next.
            decimal totalQuantity = 0;
            DateTime today = DateTime.Now;
            List<Tuple<StockRequisitionItem, decimal, StockRequisitionItemDistribution, List<StockRequisitionItemDistributionDetail>>> requisitionDistributionTuplesList = new List<Tuple<StockRequisitionItem, decimal, StockRequisitionItemDistribution, List<StockRequisitionItemDistributionDetail>>>();
            foreach (var orderItem in OrderItems)
            {
                // An order item is skipped when the caller gave no quantity for it or when it is
                // not stockable, so itemsByQuantity decides which lines are returned.
                if (!itemsByQuantity.ContainsKey(orderItem.Id) || !orderItem.IsStockable)
                    continue;

                // When distributions are supplied for the item, its quantity is their sum and the
                // itemsByQuantity value is ignored: distributions of 3 and 2 give 5 even if
                // itemsByQuantity says 4. Otherwise the value comes from itemsByQuantity, which
                // the check above guarantees holds the key.
                if (itemsByDistribution != null && itemsByDistribution.Where(x => x.Key == orderItem.Id).Any())
                    totalQuantity = itemsByDistribution[orderItem.Id].Sum(x=>x.Quantity);
                else
                    totalQuantity = itemsByQuantity.FirstOrDefault(a => a.Key == orderItem.Id).Value;
                // FirstOrDefault on a dictionary yields a default pair when the key is missing, so
                // an order item with no account entry gets account id 0. That 0 flows into every
                // distribution and into the ItemAccount loaded below.
                var accountId = itemAccounts.FirstOrDefault(a => a.Key == orderItem.Id).Value;
                DateTime? expDate;
                // With no expiry dictionary, or an empty one, the expiry is null. Otherwise it is
                // looked up by order item id; a missing key again yields the default pair, whose
                // value is null.
                if (itemsExpiryDate == null || itemsExpiryDate.Count <= 0)
                {
                    DateTime? dateTimeNulled = null;
                    expDate = dateTimeNulled;
                }
                else
                    expDate = itemsExpiryDate.FirstOrDefault(a => a.Key == orderItem.Id).Value; 

                // Only order items that carry a ParentItemId become requisition lines, and the
                // line's ItemId is that parent item, not the order item itself.
                if (orderItem.ParentItemId.HasValue)
                {
                    // The parent Item is loaded to confirm it exists and is stockable and to take
                    // its MakerId; an item that fails to load, or is not stockable, is skipped
                    // without any message.
                    Item item = new Item(orderItem.ParentItemId.Value);
                    if (!item.Load())
                        continue;

                    if (!item.IsStockable)
                        continue;

                    // The line takes its name, unit of measure, price and discount from the order
                    // item and points back to it through PurchaseRequestOrderItemId.
                    // StockRequisitionId is this.Id, which is 0 for an unsaved requisition; Save
                    // resets it.
                    StockRequisitionItem stockRequisitionItem = new StockRequisitionItem
                    {
                        StockRequisition = this,
                        StockRequisitionId = this.Id,
                        ItemId = orderItem.ParentItemId,
                        Quantity = totalQuantity,
                        Name = orderItem.Description,
                        UnitOfMeasure= orderItem.UnitOfMeasure,
                        UnitOfMeasureId = orderItem.UnitOfMeasureId,
                        PurchaseRequestOrderItemId = orderItem.Id,
                        Price = orderItem.Price,
                        Discount = orderItem.Discount,
                        ItemMakerId = item.MakerId
                    };

                    // Added to the collection before its distributions are built; the same object
                    // then receives Distributions by reference, so the collection sees them.
                    RequisitionItems.Add(stockRequisitionItem);

                    // Set the Delivery Location LocationSections
                    DeliveryLocation.LocationSections.Load();

                    // The delivery location's sections were loaded just above; the search for the
                    // root section is repeated for every requisition item.
                    LocationSection rootLocationSection = DeliveryLocation.LocationSections
                                                                .FirstOrDefault(x => x.IsRoot == true);

                    // With no root section, a default one is built from localized name and
                    // description resources, with zero coordinates and marked active and root. It
                    // is not saved here; Save stores it only if it still has Id 0 and does not
                    // exist.
                    if (rootLocationSection == null)
                    {
                        rootLocationSection = new LocationSection
                        {
                            LocationId = DeliveryLocation.Id,
                            Name = StaticProxy.Local.GetString("Admin", "Location_LocationSection_DefaultName"),
                            Description = StaticProxy.Local.GetString("Admin", "Location_LocationSection_DefaultDescription"),
                            Coordinate1 = 0,
                            Coordinate2 = 0,
                            Coordinate3 = 0,
                            IsActive = true,
                            IsRoot = true
                        };
                    }

                    // The root section is added to the location's collection whether it was found
                    // there or just created. Save later finds it through the same IsRoot search.
                    this.DeliveryLocation.LocationSections.Add(rootLocationSection);

                    // Each supplied StockItemDistribution becomes one requisition distribution
                    // carrying its quantity and batch expiration date, plus the account id
                    // resolved above. StockItemDistributionId keeps the link that PostSaveEnqueue
                    // uses to look up the batch.
                    if (itemsByDistribution != null && itemsByDistribution.Where(x => x.Key == orderItem.Id).Any())
                    {
                        stockRequisitionItem.Distributions = new StockRequisitionItemDistributionCollection();
                        for (int i = 0; i < itemsByDistribution[orderItem.Id].Count; i++)
                        {
                            var currDistribution = itemsByDistribution[orderItem.Id][i];
                            var distribution = new StockRequisitionItemDistribution
                            {
                                StockRequisitionItemId = stockRequisitionItem.Id,
                                ItemAccountId = accountId,
                                Quantity = currDistribution.Quantity,
                                BatchExpirationDate = currDistribution.BatchExpirationDate,
                                StockItemDistributionId = currDistribution.Id
                            };

                            stockRequisitionItem.Distributions.Add(distribution);

                        }
                    }

                    // The item account is loaded to learn whether it requires an identifier or a
                    // service date; only then are per-instance records attached.
                    var ia = new ItemAccount(accountId);
                    ia.Load();

                    if (ia.IsIdentifierRequired || ia.IsServiceDateRequired)
                    {
                        // When the instance dictionary has any entries it must also hold one for
                        // this order item, because the indexer below is read without a key check.
                        if (itemsByInstance != null && itemsByInstance.Any())
                        {
                            for (int i = 0; i < itemsByInstance[orderItem.Id].Count; i++)
                            {
                                var instanceInfo = itemsByInstance[orderItem.Id][i];

                                StockRequisitionItemDistribution distribution;

                                // An instance whose StockItemDistributionId matches a distribution
                                // already on the line is attached to it. Otherwise a new
                                // distribution is made whose quantity counts the instances that
                                // share that id: three instances with the same id give quantity 3.
                                // Its batch expiry is the expDate from above.
                                if (stockRequisitionItem.Distributions != null &&
                                    stockRequisitionItem.Distributions.Where(x => x.StockItemDistributionId == instanceInfo.StockItemDistributionId).FirstOrDefault() != null)
                                {
                                    distribution = stockRequisitionItem.Distributions.Where(x => x.StockItemDistributionId == instanceInfo.StockItemDistributionId).FirstOrDefault();
                                }
                                else 
                                {
                                    // New distributions built here take the line's account id and
                                    // the expiry resolved from the expiry dictionary, not a batch
                                    // date from a source distribution.
                                    distribution = (new StockRequisitionItemDistribution
                                    {
                                        StockRequisitionItemId = stockRequisitionItem.Id,
                                        Quantity = itemsByInstance[orderItem.Id].Where(x => x.StockItemDistributionId == instanceInfo.StockItemDistributionId).Count(),
                                        ItemAccountId = accountId,
                                        BatchExpirationDate = expDate
                                    });
                                    // Distributions is still null when no source distributions
                                    // were supplied for this item, so the collection is created on
                                    // first use.
                                    if (stockRequisitionItem.Distributions == null)
                                            stockRequisitionItem.Distributions = new StockRequisitionItemDistributionCollection();
                                    stockRequisitionItem.Distributions.Add(distribution);
                                    // The details collection is created and the
                                    // StockItemDistributionId set after the distribution is added,
                                    // so the next instance with the same id finds this
                                    // distribution through the check above instead of creating
                                    // another.
                                    distribution.DistributionDetails = new StockRequisitionItemDistributionDetailCollection();
                                    distribution.StockItemDistributionId = instanceInfo.StockItemDistributionId;
                                }

                                

                                // One detail per instance; distribution.Id is 0 while unsaved, and
                                // Save resets the link once the distribution has an id.
                                StockRequisitionItemDistributionDetail distributionDetail = new StockRequisitionItemDistributionDetail
                                {
                                    StockRequisitionItemDistributionId = distribution.Id
                                };
                                // Links the detail to the instance record; Save later reads that
                                // id again through the detail's StockItemInstanceInfo reference.
                                if (instanceInfo != null)
                                    distributionDetail.StockItemInstanceInfoId = instanceInfo.Id;

                                // Appends the detail to the distribution chosen above, so
                                // instances sharing a source distribution end up under one
                                // distribution.
                                distribution.DistributionDetails.Add(distributionDetail);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region private methods
        /// <summary>
        /// Finds the root section of the given requisition's delivery location, creating and saving
        /// a default one when none exists, and returns an unsaved distribution at that section for
        /// the given item and quantity.
        /// </summary>
        private StockRequisitionItemDistribution CreateDefaultDistributionItem(StockRequisition stockRequisition, StockRequisitionItem stockRequisitionItem, decimal quantity, DateTime transferDate)
        {
            // Holds the section id as text between the lookup below and the Int32.Parse in the
            // returned object.
            String warehouseId = null;

            var rootLocationSections = stockRequisition.DeliveryLocation.LocationSections;
            rootLocationSections.Load();
            var rootLocationSection = rootLocationSections.FirstOrDefault(x => x.IsRoot);
            if (rootLocationSection == null)
            {
                rootLocationSection = new LocationSection
                {
                    LocationId = stockRequisition.DeliveryLocation.Id,
                    Name = StaticProxy.Local.GetString("Admin", "Location_LocationSection_DefaultName"),
                    Description = StaticProxy.Local.GetString("Admin", "Location_LocationSection_DefaultDescription"),
                    Coordinate1 = 0,
                    Coordinate2 = 0,
                    Coordinate3 = 0,
                    IsActive = true,
                    IsRoot = true
                };
                // Unlike AddItemsFromOrder, the new root section is saved at once, so it has a
                // real Id before that Id is copied into the distribution.
                rootLocationSection.Save();
            }

            // The id goes through a string and is parsed back, so LocationSectionId ends up equal
            // to rootLocationSection.Id.
            warehouseId = rootLocationSection.Id.ToString();
            return new StockRequisitionItemDistribution
            {
                StockRequisitionItemId = stockRequisitionItem.Id,
                LocationSectionId = Int32.Parse(warehouseId),
                Quantity = quantity
            };
        }

        #endregion privatemethods

        #region public methods
        /// <summary>
        /// A requisition with a non-zero Id goes straight to the parameterless Update and returns
        /// its result with an empty message list. A new one runs numbering, requester, stock
        /// lookup, quantity check, header save, audit entry, child records, attribute values and
        /// queueing in that order. Unlike the other workflow methods, it opens no
        /// DatabaseAccessContext of its own.
        /// </summary>
        public override bool Save(out List<string> validationMessages, Guid tempGuid = new Guid())
        {
            validationMessages = new List<string>();
            bool success;

            if (Id != 0)
                success = Update();
            else
            {
                // Any exception in the new-record steps is logged, reported with the generic save
                // error and turns into false.
                try
                {

                    //Generate the requisition number only if EditStatus is not Pending
                    RequisitionNumber = EditStatus != StockRequisitionEditStatus.Pending
                                    ? GenerateGenericRequisitionNumber(out validationMessages)
                                    : RequisitionNumber; // Get requisition number

                    // A number is generated only when EditStatus is not Pending; a pending copy
                    // keeps the number it was given. An empty number ends the save with whatever
                    // messages the generator returned.
                    if (string.IsNullOrEmpty(RequisitionNumber))
                        return false;

                    // New returns are always stored Closed with a pending stock queue status,
                    // whatever the constructor or caller set.
                    Status = StockRequisitionStatus.Closed;
                    StockQueueStatus = QueueStatus.Pending;

                    // The current user becomes the requester, replacing any requester copied from
                    // the order.
                    User requestedBy = null;
                    requestedBy = (User)User.CurrentUser;
                    SetRequestedBy(requestedBy);

                    // to set the receiving warehouse
                    if (!SetStockInfo(ref validationMessages))
                    {
                        // Added after whatever SetStockInfo itself reported, so the generic save
                        // error comes last in the list.
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition","Save_Error_Message"));
                        return false;
                    }

                    // Only first versions are stamped with a fresh UTC request date and checked
                    // against stock. The check reads RequisitionForStockId, so it must follow
                    // SetStockInfo.
                    if (!EditParentId.HasValue)
                    {
                        RequestedDate = DateTime.UtcNow;

                        // Loads every stock item of the stock SetStockInfo selected, for
                        // comparison with the summed requisition quantities.
                        StockItemCollection currentStockItems = new StockItemCollection(StockItemCollection.Filter.ByStock, RequisitionForStockId);
                        currentStockItems.Load();
                        if(!CheckItemQuantities(currentStockItems, ref validationMessages))
                        {
                            // The summary line goes in at index 0 so it precedes the per-item
                            // messages that CheckItemQuantities added.
                            validationMessages.Insert(0, StaticProxy.Local.GetString("StockRequisition", "WriteOffStockRequisition_WriteOffItemsQuantityError_Message") + Environment.NewLine);
                            return false;
                        }
                    }
                    else
                    {
                        // For an edited copy, the requester of the requisition being edited
                        // replaces the current user set above. If that record does not load, the
                        // current user stays as requester.
                        StockRequisitionWriteOff originalRequisition= new StockRequisitionWriteOff(EditParentId.Value);
                        if (originalRequisition.Load())
                        {
                            RequestedById = originalRequisition.RequestedById;
                            RequestedFirstName = originalRequisition.RequestedFirstName;
                            RequestedLastName = originalRequisition.RequestedLastName;
                            RequestedEmail = originalRequisition.RequestedEmail;
                        }
                    }

                    // Writes the header; the Id it assigns is then used by the audit entry, the
                    // items and the attribute values. A failed header save returns false with no
                    // added message.
                    success = base.Save();
                    if (!success)
                        return false;

                    // Only first versions get a Created audit entry.
                    if (!EditParentId.HasValue)
                    {
                        using (StockRequisitionAuditTrail createdEvent = new StockRequisitionAuditTrail(
                            requisitionId: Id,
                            userId: RequestedById,
                            userName: User.CurrentUser.FullName,
                            comment: null,
                            stockRequisitionEvent: StockRequisitionAuditTrail.StockRequisitionEvent.Created,
                            systemComment: string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_StockRequisitionCreated_Message"), User.CurrentUser.FullName)))
                        {
                            createdEvent.Save();
                        }
                    }

                    // Picks up the root section that AddItemsFromOrder added to the delivery
                    // location's collection. The distribution loop reads its Id, so a root section
                    // must be present whenever any item has distributions.
                    LocationSection rootLocationSection = DeliveryLocation.LocationSections
                                                            .FirstOrDefault(x => x.IsRoot == true);

                    // Saved only when it is new (Id 0 and not yet existing), so an existing root
                    // section is left untouched.
                    if (rootLocationSection != null)
                        if (!rootLocationSection.Exists && rootLocationSection.Id == 0)
                            rootLocationSection.Save();

                    // Items are written one by one after their parent id is set. A failed item
                    // save returns false without a message, and anything already written stays
                    // written.
                    foreach (var item in RequisitionItems)
                    {
                        item.StockRequisitionId = Id;

                        if (!item.Save())
                        {
                            
                            return false;
                        }

                        // Every distribution is placed at the root section, replacing whatever
                        // LocationSectionId it had, and is linked to the item's new Id. The queue
                        // methods read this LocationSectionId.
                        foreach (var distribution in item.Distributions)
                        {
                            distribution.StockRequisitionItemId = item.Id;
                            distribution.LocationSectionId = rootLocationSection.Id;
                            
                            distribution.Save();

                            // Each detail is relinked to its distribution's new Id before it is
                            // saved.
                            foreach (StockRequisitionItemDistributionDetail distributionDetail in distribution.DistributionDetails)
                            {                                
                                distributionDetail.StockRequisitionItemDistributionId = distribution.Id;                                
                                // The instance id is read again through the StockItemInstanceInfo
                                // reference, so that reference must resolve for every detail.
                                distributionDetail.StockItemInstanceInfoId = distributionDetail.StockItemInstanceInfo.Id;

                                distributionDetail.Save();
                            }                           
                        }
                    }

                    // Each attribute value is tied to this requisition through ContainerId; values
                    // with Id 0 are inserted and the rest updated.
                    foreach (ShAttribute attribute in Attributes)
                    {
                        ShSlAttribute slAttribute = (ShSlAttribute)attribute;
                        foreach (ShSlAttributeValue attributeValue in slAttribute.GetValues(false))
                        {
                            ShAttributeValue av = (ShAttributeValue)attributeValue;
                            av.ContainerId = Id;
                            if (av.Id == 0)
                                av.Save();
                            else
                                av.Update();
                        }
                    }

                    // Queueing runs last so that item and distribution ids are already set when
                    // the queue records copy them.
                    if (!PostSaveEnqueue(ref validationMessages))
                    {                        
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
                    StaticProxy.Logger.Log(ex);
                    return false;
                }

                // Runs only when the save succeeded. Because validationMessages is an out argument
                // of the copy call, the list it returns replaces the one built so far. A copy
                // failure is logged and reported but does not change the returned success.
                try
                {
                    if (success)
                    {
                        this.CopyFromTempToEntityDirectory(tempGuid, out validationMessages);
                    }
                }
                catch (Exception ex2)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("Invoice", "Save_Error_Message"));
                    StaticProxy.Logger.Log(ex2);
                }
            }

            // For existing records this is Update's result; for new ones it is true once every
            // step above has passed.
            return success;
        }

        /// <summary>
        /// Saves changes to an existing requisition: checks it exists and that its total still
        /// matches, loads the stored version, then inside one transaction rechecks stock, writes
        /// the header and an Updated audit entry, and deletes, creates or updates items. Any
        /// failure rolls the transaction back and returns false.
        /// </summary>
        public override bool Update(out List<string> validationMessages)
        {
            var success = false;
            validationMessages = new List<string>();

            User currentUser = (User)User.CurrentUser;

            if (!this.Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return false;
            }
            
            // The item totals are summed, formatted with the configured decimal format and parsed
            // back, so the comparison uses display precision: with a two-decimal format a sum of
            // 12.3456 compares as 12.35. Any difference from the stored RequisitionTotal rejects
            // the update.
            decimal requisitionTotal = decimal.Parse(RequisitionItems.Select(item => item.Total).Sum().ToString(ShConfigurationManager.Instance.Formatting.DecimalFormat));
            if (!requisitionTotal.Equals(RequisitionTotal))
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Update_Error_Message"));
                return false;
            }

            // The stored version is loaded as a separate object, and its items are what the
            // in-memory items are compared against.
            StockRequisitionWriteOff oldRequisition = new StockRequisitionWriteOff(Id);
            if (!oldRequisition.Load())
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return false;
            }
            oldRequisition.RequisitionItems.Load();
            
            // Items to delete are stored items missing from the current list, items to create are
            // current items whose UniqueId is not found among the stored ones, and items to update
            // appear in both. These LINQ queries are deferred, so they are evaluated only when the
            // loops below run.
            var itemsToDelete = oldRequisition.RequisitionItems.Except(RequisitionItems, new StockRequisitionItem.PrimaryEqualityComparer());
            var itemsToCreate = RequisitionItems.Where(item => oldRequisition.RequisitionItems[item.UniqueId] == null);
            var itemsToUpdate = RequisitionItems.Intersect(oldRequisition.RequisitionItems, new StockRequisitionItem.PrimaryEqualityComparer());

            using (DatabaseAccessContext ct = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // The stock lookup and the quantity check are repeated inside the transaction,
                    // and either failure rolls back before anything is written.
                    if(!SetStockInfo(ref validationMessages))
                    {                        
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
                        ct.Transaction.Rollback();
                        return false;
                    }

                    StockItemCollection currentStockItems = new StockItemCollection(StockItemCollection.Filter.ByStock, RequisitionForStockId);
                    currentStockItems.Load();
                    if (!CheckItemQuantities(currentStockItems, ref validationMessages))
                    {
                        validationMessages.Insert(0, StaticProxy.Local.GetString("StockRequisition", "WriteOffStockRequisition_WriteOffItemsQuantityError_Message") + Environment.NewLine);
                        ct.Transaction.Rollback();
                        return false;
                    }

                    //update
                    this.Update();

                    // The Updated audit entry is written under the current user's name but
                    // attributed to the requester's id.
                    using (StockRequisitionAuditTrail updatedEvent = new StockRequisitionAuditTrail(
                        requisitionId: Id,
                        userId: RequestedById,
                        userName: currentUser.FullName,
                        comment: null,
                        stockRequisitionEvent: StockRequisitionAuditTrail.StockRequisitionEvent.Updated,
                        systemComment: string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_StockRequisitionUpdated_Message"), currentUser.FullName)))
                    {
                        updatedEvent.Save();
                    }

                    //delete
                    foreach (var item in itemsToDelete)
                    {
                        // Stored items the caller removed are deleted; the first failed delete
                        // rolls back everything.
                        if (!item.Delete())
                        {
                            ct.Transaction.Rollback();
                            return false;
                        }
                    }

                    //create
                    foreach (var item in itemsToCreate)
                    {
                        // New items are saved through the overload that also takes the requisition
                        // number and delivery location.
                        item.StockRequisitionId = Id;
                        if (!item.Save(RequisitionNumber, this.DeliveryLocation))
                        {
                            ct.Transaction.Rollback();
                            return false;
                        }
                    }

                    // Items of the requisition being edited, loaded only when this requisition is
                    // an edited copy.
                    StockRequisitionItemCollection parentItems = null;

                    if (EditParentId.HasValue)
                    {
                        parentItems = new StockRequisitionItemCollection(StockRequisitionItemCollection.Filter.ByStockRequisition, EditParentId.Value);
                        parentItems.Load();
                    }


                    //update
                    foreach (var item in itemsToUpdate)
                    {
                        // Authorization date, previous revision link and sent and received
                        // quantities always come from the stored item, so these fields cannot be
                        // changed through an update.
                        var originalitem = oldRequisition.RequisitionItems.First(item1 => item1.Id == item.Id);

                        item.DateAuthorized = originalitem.DateAuthorized;
                        item.PreviousRevisionId = originalitem.PreviousRevisionId;

                        item.QuantitySent = originalitem.QuantitySent;
                        item.QuantityReceived = originalitem.QuantityReceived;

                        if (item.PreviousRevisionId.HasValue)
                        {
                            var previousRevisionItem = parentItems.First(item1 => item1.Id == item.PreviousRevisionId);
                        }

                        // The parent id is reset before the update so the item stays attached to
                        // this requisition.
                        item.StockRequisitionId = Id;

                        if (!item.Update())
                        {
                            ct.Transaction.Rollback();
                            return false;
                        }
                    }

                    // Attribute values with Id 0 are inserted and existing ones updated, inside
                    // the same transaction.
                    foreach (ShAttribute attribute in Attributes)
                    {
                        ShSlAttribute slAttribute = (ShSlAttribute)attribute;
                        foreach (ShSlAttributeValue attributeValue in slAttribute.GetValues(false))
                        {
                            ShAttributeValue av = (ShAttributeValue)attributeValue;
                            if (av.Id == 0)
                                av.Save();
                            else
                                av.Update();
                        }
                    }

                    // Commits only after every delete, create, update and attribute value has been
                    // written.
                    ct.Transaction.Commit();
                }

                catch (Exception ex)
                {
                    // Any exception undoes the whole transaction, is logged and is reported with
                    // the generic model update error.
                    ct.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("Model", "Update_Error_Message"));
                    StaticProxy.Logger.Log(ex);
                    return false;
                }
            }

            success = true;
            return success;
        }

        /// <summary>
        /// Records the current user's approval at the current rule step. If that completes both the
        /// step and the rule, the requisition is authorized, closed and queued into stock;
        /// otherwise it is marked Forwarded and the step may advance. Validation runs before the
        /// transaction opens, and all writes happen inside it.
        /// </summary>
        public override ApproveValidationResult Approve(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // A requisition that no longer exists cannot be approved.
            if (!this.Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return ApproveValidationResult.Error;
            }

            User user = (User)User.CurrentUser;

            // Approval is accepted only while the requisition is Forwarded or in StockRequisition
            // status.
            if (Status != StockRequisitionStatus.Forwarded && Status != StockRequisitionStatus.StockRequisition)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_StatusNotCorrect_Message"));
                return ApproveValidationResult.StatusNotCorrect;
            }
            
            // Stock is checked before any approval is recorded, using the stock id already stored
            // on the requisition.
            StockItemCollection currentStockItems = new StockItemCollection(StockItemCollection.Filter.ByStock, RequisitionForStockId);
            currentStockItems.Load();
            if (!CheckItemQuantities(currentStockItems, ref validationMessages))
            {
                validationMessages.Insert(0, StaticProxy.Local.GetString("StockRequisition", "WriteOffStockRequisition_WriteOffItemsQuantityError_Message") + Environment.NewLine);
                return ApproveValidationResult.Error;
            }

            // With no current step, the first step of the applicable rule is fetched; if there is
            // none, approval is refused with the no-approval-rule message.
            if (CurrentApprovalRuleStep == null)
            {
                CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);

                if (CurrentApprovalRuleStep == null)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NoApprovalRule_DisplayName"));
                    return ApproveValidationResult.Error;
                }
            }

            // Approvals are loaded so the checks and updates below work on the stored records.
            Approvals.Load();

            // The user counts as already approved only with an Approved record at this step and no
            // Forwarded record at the same step; a pending forward to the same user lets them
            // approve again.
            if (Approvals != null && Approvals.Count(x => x.UserId == user.Id) > 0)
            {
                if (Approvals.Where(x => x.UserId == user.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status == StockRequisitionApproval.ApprovalStatus.Approved).Any() &&
                        !Approvals.Where(x => x.UserId == user.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).Any())
                {
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_AllreadyApproved_Message"));
                    return ApproveValidationResult.AlreadyApproved;
                }
            }

            // Material and Capital steps need type-specific rights, Generic steps need general
            // approval rights, and any other step type passes without a rights check.
            switch (CurrentApprovalRuleStep.StepType)
            {
                case ApprovalRule.ApprovalRuleType.Material:
                case ApprovalRule.ApprovalRuleType.Capital:
                    if (!CanApproveSpecific(CurrentApprovalRuleStep.StepType))
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_NoApprovalRights_Message"));
                        return ApproveValidationResult.HasNoApprovalRights;
                    }
                    break;
                case ApprovalRule.ApprovalRuleType.Generic:
                    if (!CanApprove())
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_NoApprovalRights_Message"));
                        return ApproveValidationResult.HasNoApprovalRights;
                    }
                    break;
            }

            using (DatabaseAccessContext ct = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Both flags are computed inside the transaction; the final branch runs only
                    // when this approval completes the current step and that step is the last in
                    // the rule.
                    isLastApprovalInStep = CheckIsLastApprovalInStep();
                    bool isLastStep = this.CheckIsLastStepInApprovalRule();

                    if (isLastStep && isLastApprovalInStep)
                    {
                        if (!EditParentId.HasValue)
                        {
                            // A group number is generated only for first versions; an empty result
                            // stops the approval with an error.
                            GroupNumber = GenerateGroupNumber(out validationMessages);

                            if (string.IsNullOrEmpty(GroupNumber))
                                return ApproveValidationResult.Error;
                        }

                        if (CurrentApprovalRuleStep == null)
                            CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);

                        // Items are loaded only when the collection is empty, so items already in
                        // memory are the ones stamped and queued.
                        if (RequisitionItems.Count() == 0)
                            RequisitionItems.Load();

                        // Every item gets the same UTC authorization date, and each is updated on
                        // its own.
                        foreach (StockRequisitionItem requisitionItem in RequisitionItems)
                        {
                            requisitionItem.DateAuthorized = DateTime.UtcNow;
                            requisitionItem.Update();
                        }      

                        //PENDING CHANGE APPROVED
                        EditStatus = StockRequisitionEditStatus.Current;
                       
                        // The authorizer is recorded and the requisition closed with a pending
                        // stock queue status, so the stock movement below can run.
                        SetAuthorizedBy(user);
                        Status = StockRequisitionStatus.Closed;
                        StockQueueStatus = QueueStatus.Pending;
                        this.Update();

                        // When this is an edited copy, the original becomes Historic, loses its
                        // pending-change link, has its revisions updated and has its documents
                        // copied into this requisition's directory.
                        if (EditParentId.HasValue)
                        {
                            //SET ORIGINAL AS HISTORIC                            
                            StockRequisitionWriteOff original = new StockRequisitionWriteOff(EditParentId.Value);
                            if (original.Load())
                            {
                                original.EditPendingChangeId = null;
                                original.Status = StockRequisitionStatus.Historic;
                                original.StockQueueStatus = QueueStatus.Pending;
                                original.Update();

                                //SET REVISIONS
                                ExStockRequisition.UpdateRevisions(this);

                                //COPY ORIGINAL DOCUMENT DIR
                                List<string> directoryMessages = null;
                                this.CopyFromParentToEntityDirectory(original, out directoryMessages, false);
                            }
                        }

                        // The approval record is the current user's Forwarded record at this step,
                        // switched to Approved, or a new Approved record when there is none.
                        StockRequisitionApproval approval;
                        if (CurrentApprovalRuleStep == null)
                        {
                            ApprovalRuleStep nextStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);
                            approval = new StockRequisitionApproval
                            {
                                StockRequisitionId = Id,
                                ApplicationId = 2,
                                Status = StockRequisitionApproval.ApprovalStatus.Approved,
                                ApprovalRuleStepId = nextStep.Id,
                                UserId = User.CurrentUser.Id,
                                ApprovalType = nextStep.StepType,
                                Date = DateTime.UtcNow
                            };
                            approval.Save();
                        }
                        else
                        {
                            approval = Approvals
                                .Where(x => x.UserId == User.CurrentUser.Id
                                    && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id
                                    && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded)
                                .FirstOrDefault();

                            if (approval != null)
                            {
                                if (!approval.Exists)
                                    approval.Load();

                                approval.Status = StockRequisitionApproval.ApprovalStatus.Approved;
                                approval.Update();
                            }
                            else
                            {
                                approval = new StockRequisitionApproval
                                {
                                    StockRequisitionId = Id,
                                    ApplicationId = 2,
                                    Status = StockRequisitionApproval.ApprovalStatus.Approved,
                                    ApprovalRuleStepId = CurrentApprovalRuleStep.Id,
                                    UserId = User.CurrentUser.Id,
                                    ApprovalType = CurrentApprovalRuleStep.StepType,
                                    Date = DateTime.UtcNow
                                };
                                approval.Save();
                            }
                        }

                        // The rule is loaded so ApprovalProcessAuditTrail can build the system
                        // comment from it.
                        CurrentApprovalRuleStep.ApprovalRule.Load();
                        string processSystemComment = string.Empty;

                        // Produces the audit text through the out parameter, flagged as the final
                        // approval.
                        ApprovalProcessAuditTrail(
                             approval: approval,
                             isFinalApproval: isLastStep && isLastApprovalInStep,
                             isForward: false,
                             isQuickApproval: false,
                             message: out processSystemComment);

                        // Edited copies log PendingChangesApproved and first versions log
                        // Approved.
                        using (StockRequisitionAuditTrail approvedEvent = new StockRequisitionAuditTrail(
                            requisitionId: Id,
                            userId: user.Id,
                            userName: user.FullName,
                            comment: null,
                            stockRequisitionEvent: EditParentId.HasValue ? StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesApproved : StockRequisitionAuditTrail.StockRequisitionEvent.Approved,
                            systemComment: processSystemComment))
                        {
                            approvedEvent.Save();
                        }

                        // Forwarded records of other users at this step are archived because the
                        // step is complete; ToList takes a snapshot before the records are
                        // updated.
                        foreach (var approval1 in Approvals
                                .Where(x => x.UserId != User.CurrentUser.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).ToList())
                        {
                            approval1.Status = StockRequisitionApproval.ApprovalStatus.Archived;
                            approval1.Update();
                        }

                        // A failure while queueing the stock movement rolls back the whole
                        // approval, including the status change.
                        if (!PostApproveEnqueue(ref validationMessages))
                        {
                            ct.Transaction.Rollback();
                            return ApproveValidationResult.Error;
                        }

                        ct.Transaction.Commit();
                        // Authorize, unlike Success, tells the caller that the requisition is
                        // fully approved.
                        return ApproveValidationResult.Authorize;
                    }
                    else
                    {
                        // Intermediate approval: the record is chosen or created as in the final
                        // branch, the requisition is marked Forwarded, and the step advances only
                        // when this approval completes it.
                        StockRequisitionApproval approval;
                        if (CurrentApprovalRuleStep == null)
                        {
                            CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);
                            approval = new StockRequisitionApproval
                            {
                                StockRequisitionId = Id,
                                ApplicationId = 2,
                                Status = StockRequisitionApproval.ApprovalStatus.Approved,
                                ApprovalRuleStepId = CurrentApprovalRuleStep.Id,
                                UserId = User.CurrentUser.Id,
                                ApprovalType = CurrentApprovalRuleStep.StepType,
                                Date = DateTime.UtcNow
                            };
                            approval.Save();
                        }
                        else
                        {
                            approval = Approvals
                                .Where(x => x.UserId == User.CurrentUser.Id
                                    && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id
                                    && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded)
                                .FirstOrDefault();

                            if (approval != null)
                            {
                                if (!approval.Exists)
                                    approval.Load();

                                approval.Status = StockRequisitionApproval.ApprovalStatus.Approved;
                                approval.Update();
                            }
                            else
                            {
                                approval = new StockRequisitionApproval
                                {
                                    StockRequisitionId = Id,
                                    ApplicationId = 2,
                                    Status = StockRequisitionApproval.ApprovalStatus.Approved,
                                    ApprovalRuleStepId = CurrentApprovalRuleStep.Id,
                                    UserId = User.CurrentUser.Id,
                                    ApprovalType = CurrentApprovalRuleStep.StepType,
                                    Date = DateTime.UtcNow
                                };
                                approval.Save();
                            }
                        }

                        // Items are loaded only when none are in memory.
                        if (RequisitionItems.Count() == 0)
                            RequisitionItems.Load();

                        // Any status that passed the check at the start becomes Forwarded.
                        if (Status != StockRequisitionStatus.Forwarded)
                            Status = StockRequisitionStatus.Forwarded;

                        // For an edited copy, the original is loaded and must be viewable by the
                        // current user; if not, the approval is rolled back with an error.
                        if (EditParentId.HasValue)
                        {
                            StockRequisitionWriteOff original = new StockRequisitionWriteOff(EditParentId.Value);
                            //WE NEED TO LOAD THE PREVIOUS DATA TO MAINTAIN PERMISSION IDENTIFIABLES
                            if (original.Load())
                            {
                                if (original.CanView() == false)
                                {
                                    ct.Transaction.Rollback();

                                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_NoViewPermissionsOnParentOrder_Message"));
                                    return ApproveValidationResult.Error;
                                }
                            }
                        }

                        CurrentApprovalRuleStep.ApprovalRule.Load();
                        string processSystemComment = string.Empty;

                        // Both branches pass the same arguments to ApprovalProcessAuditTrail and
                        // write the same event type.
                        if (approval.AsProxyOf == null)
                        {
                            ApprovalProcessAuditTrail(
                                 approval: approval,
                                 isFinalApproval: isLastStep && isLastApprovalInStep,
                                 isForward: false,
                                 isQuickApproval: false,
                                 message: out processSystemComment);

                            using (StockRequisitionAuditTrail approvedEvent = new StockRequisitionAuditTrail(
                                requisitionId: Id,
                                userId: user.Id,
                                userName: user.FullName,
                                comment: null,
                                stockRequisitionEvent: EditParentId.HasValue ? StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesApproved : StockRequisitionAuditTrail.StockRequisitionEvent.Approved,
                                systemComment: processSystemComment))
                            {
                                approvedEvent.Save();
                            }
                        }
                        else
                        {
                            ApprovalProcessAuditTrail(
                                 approval: approval,
                                 isFinalApproval: isLastStep && isLastApprovalInStep,
                                 isForward: false,
                                 isQuickApproval: false,
                                 message: out processSystemComment);

                            using (StockRequisitionAuditTrail approvedEvent = new StockRequisitionAuditTrail(
                                requisitionId: Id,
                                userId: user.Id,
                                userName: user.FullName,
                                comment: null,
                                stockRequisitionEvent: EditParentId.HasValue ? StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesApproved : StockRequisitionAuditTrail.StockRequisitionEvent.Approved,
                                systemComment: processSystemComment))
                            {
                                approvedEvent.Save();
                            }
                        }


                        // Other users' Forwarded records at this step are archived only once the
                        // step is complete.
                        if (isLastApprovalInStep)
                        {
                            foreach (var approval1 in Approvals
                                .Where(x => x.UserId != User.CurrentUser.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).ToList())
                            {
                                approval1.Status = StockRequisitionApproval.ApprovalStatus.Archived;
                                approval1.Update();
                            }
                        }

                        // The step moves on once this approval completes it.
                        if (isLastApprovalInStep || CurrentApprovalRuleStep == null)
                            CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);

                        // Persists the Forwarded status and the current step before committing.
                        Update();
                        ct.Transaction.Commit();
                        return ApproveValidationResult.Success;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception rolls back the approval, is logged and returns Error.
                    ct.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "ApproveStockRequisition_Error_Message"));
                    StaticProxy.Logger.Log(ex);
                    return ApproveValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Records a rejection by the current user, marks the requisition rejected, releases the
        /// original's pending-change link for an edited copy, and logs the event against the
        /// original or this requisition, all in one transaction.
        /// </summary>
        public override ApproveValidationResult Reject(out List<string> validationMessages, string comment)
        {
            validationMessages = new List<string>();

            if (!this.Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return ApproveValidationResult.Error;
            }

            User user = (User)User.CurrentUser;

            // Only Forwarded requisitions and those in StockRequisition status can be rejected.
            if (Status != StockRequisitionStatus.Forwarded && Status != StockRequisitionStatus.StockRequisition)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "RejectStockRequisition_StatusNotCorrect_Message"));
                return ApproveValidationResult.StatusNotCorrect;
            }

            // With no current step, the first step is fetched; with no rule at all the rejection
            // fails.
            if (CurrentApprovalRuleStep == null)
            {
                CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);

                if (CurrentApprovalRuleStep == null)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NoApprovalRule_DisplayName"));
                    return ApproveValidationResult.Error;
                }
            }

            Approvals.Load();

            // Unlike Approve, this looks at the user's first approval record at any step: a user
            // who approved step 1 gets AlreadyApproved when trying to reject at step 2.
            if (Approvals != null && Approvals.Count(x => x.UserId == user.Id) > 0)
            {
                StockRequisitionApproval approvalOfCurrentUser = Approvals.Where(x => x.UserId == user.Id).FirstOrDefault();
                if (approvalOfCurrentUser.Status == StockRequisitionApproval.ApprovalStatus.Approved)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "RejectStockRequisition_AllreadyApproved_Message"));
                    return ApproveValidationResult.AlreadyApproved;
                }
            }

            // The original (EditParentId when set) or this requisition must load, or the rejection
            // returns Error; its items and this requisition's items are loaded before the
            // transaction opens.
            StockRequisitionWriteOff oldRequisition = new StockRequisitionWriteOff(EditParentId ?? Id);
            if (!oldRequisition.Load())
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return ApproveValidationResult.Error;
            }
            oldRequisition.RequisitionItems.Load();
            RequisitionItems.Load();

            using (DatabaseAccessContext ct = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // The status change and the rejecting user are written first in the
                    // transaction.
                    Status = StockRequisitionStatus.RejectedStockRequisition;
                    SetRejectedBy(user);
                    this.Update();

                    // Clearing the original's EditPendingChangeId lets Edit run on it again, since
                    // Edit refuses while that id is set.
                    if (EditParentId.HasValue)
                    {
                        //Load HEAD Sec Req
                        StockRequisition stockRequisition = new StockRequisitionWriteOff(EditParentId.Value);
                        if (stockRequisition.Load())
                        {
                            stockRequisition.EditPendingChangeId = null;
                            stockRequisition.Update();
                        }
                    }
                    
                    //Get the item in the list to Reject
                    StockRequisitionApproval approval = null;

                    // The rejection reuses any record of this user at the current step, whatever
                    // its status, or creates a new Rejected one.
                    if (CurrentApprovalRuleStep == null)
                    {
                        var nextStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);
                        approval = new StockRequisitionApproval
                        {
                            StockRequisitionId = Id,
                            ApplicationId = 2,
                            Status = StockRequisitionApproval.ApprovalStatus.Rejected,
                            ApprovalRuleStepId = nextStep.Id,
                            UserId = User.CurrentUser.Id,
                            ApprovalType = nextStep.StepType
                        };
                        approval.Save();
                    }
                    else
                    {
                        approval = Approvals
                            .Where(x => x.UserId == User.CurrentUser.Id
                                && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id)
                            .FirstOrDefault();

                        if (approval != null)
                        {
                            if (!approval.Exists)
                                approval.Load();

                            approval.Status = StockRequisitionApproval.ApprovalStatus.Rejected;
                            approval.Update();
                        }
                        else
                        {
                            approval = new StockRequisitionApproval
                            {
                                StockRequisitionId = Id,
                                ApplicationId = 2,
                                Status = StockRequisitionApproval.ApprovalStatus.Rejected,
                                ApprovalRuleStepId = CurrentApprovalRuleStep.Id,
                                UserId = User.CurrentUser.Id,
                                ApprovalType = CurrentApprovalRuleStep.StepType
                            };

                            approval.Save();
                        }
                    }

                    // For an edited copy the audit entry goes on the original with
                    // PendingChangesRejected; otherwise on this requisition with Rejected.
                    int targetId = EditParentId.HasValue ? EditParentId.Value : Id;
                    StockRequisitionAuditTrail.StockRequisitionEvent auditTrailType = EditParentId.HasValue ? StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesRejected : StockRequisitionAuditTrail.StockRequisitionEvent.Rejected;
                    string processSystemComment = string.Empty;

                    // Proxy rejections use the AsProxyOf resources, which also take the proxied
                    // user's full name.
                    if (approval.AsProxyOf == null)
                    {
                        processSystemComment = EditParentId.HasValue
                         ? string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_PendingChangeRejected_Message"), user.FullName)
                         : string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_Rejected_Message"), user.FullName);
                    }
                    else
                    {
                        processSystemComment = EditParentId.HasValue
                            ? string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_PendingChangeRejectedAsProxyOf_Message"), user.FullName, approval.AsProxyOfFullName)
                            : string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_RejectedAsProxyOf_Message"), user.FullName, approval.AsProxyOfFullName);
                    }

                    using (StockRequisitionAuditTrail approvedEvent = new StockRequisitionAuditTrail(
                        requisitionId: targetId,
                        userId: user.Id,
                        userName: user.FullName,
                        comment: comment,
                        stockRequisitionEvent: auditTrailType,
                        systemComment: processSystemComment))
                    {
                        approvedEvent.Save();
                    }

                    // Forwarded records of other users at this step are archived, since the
                    // rejection ends the process.
                    foreach (var approval1 in Approvals.Where(x => x.UserId != User.CurrentUser.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).ToList())
                    {
                        approval1.Status = StockRequisitionApproval.ApprovalStatus.Archived;
                        approval1.Update();
                    }

                    ct.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    ct.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Reject_Error_Message"));
                    StaticProxy.Logger.Log(ex);
                    return ApproveValidationResult.Error;
                }
            }
            // Success is returned only after the commit.
            return ApproveValidationResult.Success;
        }
        
        /// <summary>
        /// Turns each item into a StockQueue entry for the return, with the same stock as source
        /// and target, and each of its distributions into a queue distribution. Unlike
        /// PostSaveEnqueue, no queue document or batch is attached.
        /// </summary>
        protected override bool PostApproveEnqueue(ref List<string> validationMessages)
        {
            // The distinct unit-of-measure ids are joined into one filter string: items with units
            // 4, 4 and 9 give "4,9", loaded in one query.
            var unitOfMeasureIds = string.Join(",", RequisitionItems.Select(a => a.UnitOfMeasureId).Distinct().ToArray());

            var uomCollection = new UnitOfMeasureCollection(UnitOfMeasureCollection.Filter.ByIdCollection, unitOfMeasureIds);
            uomCollection.Load();

            foreach (var item in RequisitionItems)
            {
                // Every item's UnitOfMeasureId must be in the loaded collection, since the unit
                // found here is read without a null check.
                var uom = uomCollection.Where(x => x.Id == item.UnitOfMeasureId).FirstOrDefault();

                // Base quantity is quantity times the unit's conversion rate: 5 boxes at a rate of
                // 12 give 60 in the base unit. The requisition Id is the last argument.
                StockQueue sq = new StockQueue(StockQueue.StockQueueAction.PurchaseOrderReturn,
                    RequisitionForStockId, RequisitionForStockId,
                    item.ItemId.Value, item.Quantity,
                    uom.Id, (item.Quantity * uom.RateOfConversion), uom.BaseUnitOfMeasureId, null, null, null, null, null, null, Id);

                // The finally block disposes the queue entry even when an early return leaves the
                // method.
                try
                {
                    if (!sq.Save())
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueUpdateReceive_Message"));
                        return false;
                    }

                    // Each distribution's LocationSectionId must be set, as Save does with the
                    // root section id, because it is read through Value.
                    foreach (StockRequisitionItemDistribution distribution in item.Distributions)
                    {
                        // Distributions with instance details get one extra queue detail per
                        // instance after the queue distribution itself is saved.
                        if (distribution.DistributionDetails.Count > 0)
                        {
                            // Both branches use the distribution's own quantity.
                            decimal totalQty = distribution.Quantity;

                            // The requisition reloads itself when the delivery location name is
                            // missing, because the event comment needs it.
                            if (DeliveryLocationName == null)
                                this.Load();

                            // The queue distribution copies department, current user, source
                            // account, quantity in both units and the fixed event id, and points
                            // at the StockQueue saved above.
                            StockQueueDistribution distributionSq = new StockQueueDistribution()
                            {
                                StockQueueId = sq.Id,
                                LocationSectionId = distribution.LocationSectionId.Value,
                                DepartmentId = DepartmentId,
                                UserId = ((User)User.CurrentUser).Id,
                                UserName = ((User)User.CurrentUser).FullName,
                                FromItemAccountId = distribution.ItemAccountId,
                                BaseUOMQuantity = totalQty * uom.RateOfConversion,
                                Quantity = totalQty,
                                BaseUnitOfMeasureId = uom.BaseUnitOfMeasureId,
                                UnitOfMeasureId = uom.Id,
                                EventId = PURCHASE_ORDER_RETURN_EVENT_ID,
                                EventDate = DateTime.UtcNow,
                                EventSystemComment = string.Format(StaticProxy.Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_PurchaseOrderReturn"), totalQty, DeliveryLocationName, RequisitionNumber)
                            };


                            // The first failed queue distribution stops the method with a
                            // detail-add message; queue rows already saved are not removed here.
                            if (!distributionSq.Save())
                            {
                                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailAdd_Message"));
                                return false;
                            }

                            // Each instance detail becomes a queue detail under the queue
                            // distribution just saved.
                            foreach (StockRequisitionItemDistributionDetail detail in distribution.DistributionDetails)
                            {
                                StockQueueDistributionDetails distributionSqd = new StockQueueDistributionDetails();
                                distributionSqd.StockItemInstanceInfoId = detail.StockItemInstanceInfoId;
                                distributionSqd.StockQueueDistributionId = distributionSq.Id;
                                distributionSqd.EventSystemComment = string.Format(StaticProxy.Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_PurchaseOrderReturnInstance"), DeliveryLocationName, RequisitionNumber);

                                if (!distributionSqd.Save())
                                {
                                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailAdd_Message"));
                                    return false;
                                }
                            }

                        }
                        else
                        {
                            // Without details, only the queue distribution is written.
                            decimal totalQty = distribution.Quantity;

                            if (DeliveryLocationName == null)
                                this.Load();

                            StockQueueDistribution distributionSq = new StockQueueDistribution()
                            {
                                StockQueueId = sq.Id,
                                LocationSectionId = distribution.LocationSectionId.Value,
                                DepartmentId = DepartmentId,
                                UserId = ((User)User.CurrentUser).Id,
                                UserName = ((User)User.CurrentUser).FullName,
                                FromItemAccountId = distribution.ItemAccountId,
                                BaseUOMQuantity = totalQty * uom.RateOfConversion,
                                Quantity = totalQty,
                                BaseUnitOfMeasureId = uom.BaseUnitOfMeasureId,
                                UnitOfMeasureId = uom.Id,
                                EventId = PURCHASE_ORDER_RETURN_EVENT_ID,
                                EventDate = DateTime.UtcNow,
                                EventSystemComment = string.Format(StaticProxy.Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_PurchaseOrderReturn"), totalQty, DeliveryLocationName, RequisitionNumber)
                            };


                            if (!distributionSq.Save())
                            {
                                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailAdd_Message"));
                                return false;
                            }
                        }
                    }
                }

                finally
                {
                    sq?.Dispose();
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the queue records for a newly saved return: one main StockQueueDocument, then per
        /// item a StockQueue linked to that document and line, and per distribution a queue
        /// distribution carrying the source StockItemDistribution and its batch.
        /// </summary>
        protected override bool PostSaveEnqueue(ref List<string> validationMessages)
        {
            var docType = StockQueueDocument.InventoryDocumentType.PurchaseOrderReturn;
            var unitOfMeasureIds = string.Join(",", RequisitionItems.Select(a => a.UnitOfMeasureId).Distinct().ToArray());

            var uomCollection = new UnitOfMeasureCollection(UnitOfMeasureCollection.Filter.ByIdCollection, unitOfMeasureIds);
            uomCollection.Load();

            // Every distribution's StockItemDistributionId is turned into text, with duplicates
            // dropped, and all matching stock distributions are loaded in one query; a null id
            // becomes an empty entry.
            var itemIdsList = RequisitionItems.SelectMany(item => item.Distributions).Select(distribution => distribution.StockItemDistributionId.ToString()).Distinct();
            var stockItemDistributionCollection = new StockItemDistributionCollection(StockItemDistributionCollection.Filter.ByIdCollection, string.Join(",", itemIdsList));
            stockItemDistributionCollection.Load();

            StockQueueDocument sqd = new StockQueueDocument()
            {
                DocumentType = docType,
                ObjectId = Id,
                ObjectType = EntityType.StockRequisition,
                CreatedOn = DateTime.UtcNow,
                IsMainDocument = true,
                StockQueueAction = StockQueue.StockQueueAction.PurchaseOrderReturn,
            };

            // The document is saved first so its Id can be stamped on every queue entry.
            sqd.Save();

            foreach (var item in RequisitionItems)
            {
                var uom = uomCollection.Where(x => x.Id == item.UnitOfMeasureId).FirstOrDefault();

                // Each queue entry also records the document id and the requisition line id
                // through ObjectLineItemId.
                StockQueue sq = new StockQueue(StockQueue.StockQueueAction.PurchaseOrderReturn,
                    RequisitionForStockId, RequisitionForStockId,
                    item.ItemId.Value, item.Quantity,
                    uom.Id, (item.Quantity * uom.RateOfConversion), uom.BaseUnitOfMeasureId, null, null, null, null, null, null, Id)
                {
                    StockQueueDocumentId = sqd.Id,
                    ObjectLineItemId = item.Id
                };

                try
                {

                    if (!sq.Save())
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueUpdateReceive_Message"));
                        return false;
                    }

                    foreach (StockRequisitionItemDistribution distribution in item.Distributions)
                    {
                        // The source stock distribution must be found and have a batch, since its
                        // Id and StockItemBatchId are read without checks.
                        StockItemDistribution stockItemDistribution = stockItemDistributionCollection.Where(x => x.Id == distribution.StockItemDistributionId).FirstOrDefault();

                        if (distribution.DistributionDetails.Count > 0)
                        {
                            // The with-details and without-details branches build the same queue
                            // distribution; only the first then adds instance rows.
                            decimal totalQty = distribution.Quantity;

                            if (DeliveryLocationName == null)
                                this.Load();

                            // Besides the fields PostApproveEnqueue sets, this records the source
                            // stock distribution and its batch.
                            StockQueueDistribution distributionSq = new StockQueueDistribution()
                            {
                                StockQueueId = sq.Id,
                                LocationSectionId = distribution.LocationSectionId.Value,
                                DepartmentId = DepartmentId,
                                UserId = ((User)User.CurrentUser).Id,
                                UserName = ((User)User.CurrentUser).FullName,
                                StockItemDistributionId = stockItemDistribution.Id,
                                FromItemAccountId = distribution.ItemAccountId,
                                BaseUOMQuantity = totalQty * uom.RateOfConversion,
                                Quantity = totalQty,
                                BaseUnitOfMeasureId = uom.BaseUnitOfMeasureId,
                                UnitOfMeasureId = uom.Id,
                                EventId = PURCHASE_ORDER_RETURN_EVENT_ID,
                                EventDate = DateTime.UtcNow,
                                EventSystemComment = string.Format(StaticProxy.Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_PurchaseOrderReturn"), totalQty, DeliveryLocationName, RequisitionNumber),
                                StockItemBatchId = stockItemDistribution.StockItemBatchId.Value
                            };


                            // A failed save ends queueing with the detail-add message.
                            if (!distributionSq.Save())
                            {
                                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailAdd_Message"));
                                return false;
                            }

                            // Each instance detail becomes one queue detail under the saved queue
                            // distribution.
                            foreach (StockRequisitionItemDistributionDetail detail in distribution.DistributionDetails)
                            {
                                StockQueueDistributionDetails distributionSqd = new StockQueueDistributionDetails()
                                {
                                    StockItemInstanceInfoId = detail.StockItemInstanceInfoId,
                                    StockQueueDistributionId = distributionSq.Id,
                                    EventSystemComment = string.Format(StaticProxy.Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_PurchaseOrderReturnInstance"), DeliveryLocationName, RequisitionNumber)
                                };

                                if (!distributionSqd.Save())
                                {
                                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailAdd_Message"));
                                    return false;
                                }
                            }

                        }
                        else
                        {
                            // Quantity again comes from the distribution itself.
                            decimal totalQty = distribution.Quantity;

                            if (DeliveryLocationName == null)
                                this.Load();

                            StockQueueDistribution distributionSq = new StockQueueDistribution()
                            {
                                StockQueueId = sq.Id,
                                LocationSectionId = distribution.LocationSectionId.Value,
                                DepartmentId = DepartmentId,
                                UserId = ((User)User.CurrentUser).Id,
                                UserName = ((User)User.CurrentUser).FullName,
                                StockItemDistributionId = stockItemDistribution.Id,
                                FromItemAccountId = distribution.ItemAccountId,
                                BaseUOMQuantity = totalQty * uom.RateOfConversion,
                                Quantity = totalQty,
                                BaseUnitOfMeasureId = uom.BaseUnitOfMeasureId,
                                UnitOfMeasureId = uom.Id,
                                EventId = PURCHASE_ORDER_RETURN_EVENT_ID,
                                EventDate = DateTime.UtcNow,
                                EventSystemComment = string.Format(StaticProxy.Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_PurchaseOrderReturn"), totalQty, DeliveryLocationName, RequisitionNumber),
                                StockItemBatchId = stockItemDistribution.StockItemBatchId.Value
                            };


                            // Queue rows already saved stay in place when this one fails.
                            if (!distributionSq.Save())
                            {
                                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailAdd_Message"));
                                return false;
                            }
                        }
                    }
                }

                finally
                {
                    sq?.Dispose();
                }
            }

            return true;
        }

        /// <summary>
        /// Cancels the current StockRequisitionPurchaseOrderReturn
        /// </summary>
        /// <returns>True if it was canceled otherwise False.</returns>
        public override bool Cancel(string reasonForCancelling, out List<string> validationMessages)
        {
            // Cancels a requisition in Unsent, Partial or Sent status when the user may cancel,
            // writing the update and a Cancelled audit entry in one transaction.
            User currentUser = (User)User.CurrentUser;
            validationMessages = new List<string>();
            
            if (!this.Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return false;
            }

            if (!CanCancel())
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "CancelStockRequisition_InsufficientPermissions_Message"));
                return false;
            }

            // Any other status refuses cancellation with a message.
            if (Status != StockRequisitionStatus.Unsent
                && Status != StockRequisitionStatus.Partial
                && Status != StockRequisitionStatus.Sent)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "CancelStockRequisition_StockRequisitionCanNotBeCancelled_Message"));
                return false;
            }
                

            // Status and canceller are set on the object before the transaction opens and are
            // written by the Update inside it.
            Status = StockRequisition.StockRequisitionStatus.Cancelled;
            SetCancelledBy(currentUser);

            using (DatabaseAccessContext ct = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    this.Update();

                    // The cancellation reason is stored as the audit comment.
                    using (StockRequisitionAuditTrail deletedEvent = new StockRequisitionAuditTrail(
                        requisitionId: Id,
                        userId: currentUser.Id,
                        userName: currentUser.FullName,
                        comment: reasonForCancelling,
                        stockRequisitionEvent: StockRequisitionAuditTrail.StockRequisitionEvent.Cancelled,
                        systemComment: string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_CancelStockRequisition_Message"), currentUser.FullName)))
                    {
                        deletedEvent.Save();
                    }

                    ct.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    // An exception undoes both writes, is logged and returns false.
                    ct.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "CancelStockRequisition_InsufficientPermissions_Message"));
                    StaticProxy.Logger.Log(ex);
                    return false;
                }
            }
                    
            return true;
        }

        /// <summary>
        /// Cancels a requisition that is still in approval, with the same status and
        /// already-approved checks as Reject and a CanCancel rights check. For an edited copy it
        /// releases the original's pending-change link and logs the event against the original.
        /// </summary>
        public override ApproveValidationResult Cancel(out List<string> validationMessages, string comment)
        {
            User user;
            validationMessages = new List<string>();

            if (!this.Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return ApproveValidationResult.Error;
            }

            user = (User)User.CurrentUser;

            // Only Forwarded requisitions and those in StockRequisition status qualify for this
            // overload.
            if (Status != StockRequisitionStatus.Forwarded && Status != StockRequisitionStatus.StockRequisition)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "CancelStockRequisition_StatusNotCorrect_Message"));
                return ApproveValidationResult.StatusNotCorrect;
            }

            if (!this.CanCancel())
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "CancelStockRequisition_NoApprovalRights_Message"));
                return ApproveValidationResult.HasNoApprovalRights;
            }

            Approvals.Load();

            // As in Reject, the user's first approval record of any step decides the
            // already-approved case.
            if (Approvals != null && Approvals.Count(x => x.UserId == user.Id) > 0)
            {
                StockRequisitionApproval approvalOfCurrentUser = Approvals.Where(x => x.UserId == user.Id).FirstOrDefault();
                if (approvalOfCurrentUser.Status == StockRequisitionApproval.ApprovalStatus.Approved)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "RejectStockRequisition_AllreadyApproved_Message"));
                    return ApproveValidationResult.AlreadyApproved;
                }
            }

            // A Pending requisition must carry EditParentId, because its Value is read directly to
            // choose the record that is loaded.
            StockRequisitionWriteOff oldRequisition = new StockRequisitionWriteOff(EditStatus == StockRequisitionEditStatus.Pending ? EditParentId.Value : Id);
            if (!oldRequisition.Load())
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return ApproveValidationResult.Error;
            }
            oldRequisition.RequisitionItems.Load();
            RequisitionItems.Load();

            using (DatabaseAccessContext ct = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Status and canceller are written first in the transaction.
                    Status = StockRequisitionStatus.Cancelled;
                    SetCancelledBy(user);
                    this.Update();

                    // Clearing the original's pending-change id lets it be edited again.
                    if (EditParentId.HasValue)
                    {
                        //Load HEAD Sec Req
                        StockRequisition stockRequisition = new StockRequisitionWriteOff(EditParentId.Value);
                        if (stockRequisition.Load())
                        {
                            stockRequisition.EditPendingChangeId = null;
                            stockRequisition.Update();
                        }
                    }

                    // Edited copies log PendingChangesCancelled on the original; others log
                    // Cancelled on themselves.
                    int targetId = EditParentId.HasValue ? EditParentId.Value : Id;
                    StockRequisitionAuditTrail.StockRequisitionEvent auditTrailType = EditParentId.HasValue ? StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesCancelled : StockRequisitionAuditTrail.StockRequisitionEvent.Cancelled;
                    string processSystemComment = EditParentId.HasValue
                        ? string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_PendingChangeCancelled_Message"), user.FullName)
                        : string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_Cancelled_Message"), user.FullName);

                    using (StockRequisitionAuditTrail cancelEvent = new StockRequisitionAuditTrail(
                        requisitionId: targetId,
                        userId: user.Id,
                        userName: user.FullName,
                        comment: comment,
                        stockRequisitionEvent: auditTrailType,
                        systemComment: processSystemComment))
                    {
                        cancelEvent.Save();
                    }
                    ct.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    // Any exception rolls back the cancellation, is logged and returns Error.
                    ct.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Cancel_Error_Message"));
                    StaticProxy.Logger.Log(ex);
                    return ApproveValidationResult.Error;
                }
            }
            return ApproveValidationResult.Success;
        }

        /// <summary>
        /// Forwards the requisition to the approvers in ForwardForApprovals. Under automatic
        /// forwarding with advanced approval, a list that does not match the number of approvals
        /// still missing only produces an audit entry and RequiredListedApproversError. Otherwise
        /// the last listed user must be active, the status becomes Forwarded, and each listed
        /// approval is inserted or updated with its own audit entry.
        /// </summary>
        public override ForwardValidationResult Forward(out List<string> validationMessages, string comment)
        {
            validationMessages = new List<string>();

            if (!this.Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return ForwardValidationResult.Error;
            }

            User user = (User)User.CurrentUser;
            // Loads stored approvals so the counts below see the database state.
            if (Approvals != null) Approvals.Load();

            // Approvals still needed are the step's required count minus Approved records at this
            // step: 3 required and 1 approved leave 2, so a list of 1 fails. A null list fails as
            // well.
            if (IsAutomaticForward
                && PcApplicationSettings.Instance.ApplicationSettings.SelectedApprovalType == ApprovalType.Advanced
                && (ForwardForApprovals == null
                || !((CurrentApprovalRuleStep.NumberOfRequiredApprovers
                        - this.Approvals.Where(model => model.Status == StockRequisitionApproval.ApprovalStatus.Approved && model.ApprovalRuleStepId == CurrentApprovalRuleStep.Id).Count()) == ForwardForApprovals.Count))
               )
            {

                // The message is added before the audit entry, so it is returned even when that
                // entry is written.
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Forward_ApproversListedApproversError_Message"));
                using (DatabaseAccessContext ct = DatabaseAccessContext.CreateTransactionContext())
                {
                    try
                    {
                        // The ordinal is the number of records at this step with a status other
                        // than None, or 1 when there are none or no list: two records select the
                        // OrderNumber_2 display name.
                        var stepNumber = 1;
                        if (ForwardForApprovals != null)
                        {
                            var howmany = Approvals.Where(x => x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status != StockRequisitionApproval.ApprovalStatus.None).Count();
                            if (howmany != 0)
                                stepNumber = howmany;
                        }

                        var systemComment = string.Empty;

                        var auditTrailType = EditParentId.HasValue ? StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesForwarded : StockRequisitionAuditTrail.StockRequisitionEvent.Forwarded;

                        // The rule header is written only when the requisition has no approvals
                        // yet, so it appears once at the start of the history.
                        if (Approvals.Count == 0)
                        {
                            CurrentApprovalRuleStep.ApprovalRule.Load();
                            systemComment = string.Format(StaticProxy.Local.GetString("Shared", CurrentApprovalRuleStep.ApprovalRule.ProcessType == ApprovalRule.ApprovalProcessType.Automatic ? "StockAuditTrail_MessageHeader_AdvancedApproval" : "StockAuditTrail_MessageHeader_StandardApproval"),
                                     string.IsNullOrEmpty(CurrentApprovalRuleStep.ApprovalRule.DepartmentName) ? "All" : CurrentApprovalRuleStep.DepartmentName,
                                     CurrentApprovalRuleStep.ApprovalRule.Threshold,
                                     CurrentApprovalRuleStep.ApprovalRule.ProcessType.ToLocalizedString(),
                                     CurrentApprovalRuleStep.ApprovalRule.NumberOfSteps,
                                     CurrentApprovalRuleStep.ApprovalRule.NumberOfRequiredApprovers);
                        }
                        // The current step number and the approval ordinal both select localized
                        // ordinal names, and the last argument says whether a requisition or
                        // pending changes was forwarded.
                        systemComment += string.Format(StaticProxy.Local.GetString("StockRequisition", "Forward_AuditTrailListedApproversError_EventMessage"),
                                StaticProxy.Local.GetString("Admin", string.Format("OrderNumber_{0}_DisplayName", CurrentApprovalRuleStep.StepNumber)),
                                StaticProxy.Local.GetString("Admin", string.Format("OrderNumber_{0}_DisplayName", stepNumber)), // APPROVED
                                EditParentId.HasValue ? StaticProxy.Local.GetString("Shared", "AuditTrail_PendingChanges_Display") : StaticProxy.Local.GetString("Shared", "AuditTrail_Requisition_Display")
                                );

                        // The forwarding user is recorded both as the user and as forwardedById,
                        // with no approver name.
                        using (StockRequisitionAuditTrail forwardEvent = new StockRequisitionAuditTrail(
                            requisitionId: Id,
                            userId: user.Id,
                            forwardedById: user.Id,
                            userName: user.FullName,
                            approverName: string.Empty,
                            comment: comment,
                            stockRequisitionEvent: auditTrailType,
                            systemComment: systemComment))
                        {
                            forwardEvent.Save();
                        }

                        ct.Transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        ct.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("PurchaseOrder", "Forward_Error_Message"));
                        StaticProxy.Logger.Log(ex);
                        return ForwardValidationResult.Error;
                    }
                }
                // The requisition itself is not changed on this path.
                return ForwardValidationResult.RequiredListedApproversError;
            }
            else
            {
                // A non-empty list is required, and its last entry names the user the requisition
                // is forwarded to.
                if (ForwardForApprovals != null && ForwardForApprovals.Count > 0)
                {
                    var forwardTo = new User(ForwardForApprovals.Last().UserId);
                    if (!forwardTo.Load())
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Forward_NoForwardToUserException_Message"));
                        return ForwardValidationResult.Error;
                    }

                    // Inactive or deleted users cannot receive the forward.
                    if (!forwardTo.IsActive || forwardTo.IsDeleted)
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Forward_NoForwardToUserException_Message"));
                        return ForwardValidationResult.Error;
                    }

                    this.SetForwardTo(forwardTo);
                }
                else
                {
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Forward_NoForwardToUserException_Message"));
                    return ForwardValidationResult.Error;
                }

                using (DatabaseAccessContext ct = DatabaseAccessContext.CreateTransactionContext())
                {
                    try
                    {
                        // Status and forward target are written before the approvals, in the same
                        // transaction.
                        this.Status = StockRequisition.StockRequisitionStatus.Forwarded;
                        this.Update();

                        // Each approval is looked up by requisition, step, user and proxy; a match
                        // gets the new status, type and date, and otherwise the passed object is
                        // inserted.
                        foreach (StockRequisitionApproval approval in ForwardForApprovals)
                        {
                            //If it exists in the database the easiest way to update it. we could specific fields, however we would have to do a new load anyway to check if it already exists.
                            StockRequisitionApproval newApproval = new StockRequisitionApproval(StockRequisitionApproval.Filter.ByRequisitionStepUser, approval.StockRequisitionId, approval.ApprovalRuleStepId, approval.UserId, approval.AsProxyOf);
                            if (newApproval.Load())
                            {
                                newApproval.Status = approval.Status;
                                newApproval.ApprovalType = approval.ApprovalType;
                                newApproval.Date = approval.Date;
                                newApproval.Update();
                            }
                            else
                                approval.Save();

                            var auditTrailType = EditParentId.HasValue ? StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesForwarded : StockRequisitionAuditTrail.StockRequisitionEvent.Forwarded;
                            var systemComment = string.Empty;

                            // Builds the system comment for this approval through the out
                            // parameter.
                            ApprovalProcessAuditTrail(approval, false, IsQuickApproval, true, out systemComment);

                            // One Forwarded or PendingChangesForwarded entry per listed approver,
                            // naming that approver.
                            using (StockRequisitionAuditTrail forwardEvent = new StockRequisitionAuditTrail(
                                requisitionId: Id,
                                userId: user.Id,
                                forwardedById: approval.UserId,
                                userName: user.FullName,
                                approverName: approval.UserFullName,
                                comment: comment,
                                stockRequisitionEvent: auditTrailType, 
                                systemComment: systemComment))
                            {
                                forwardEvent.Save();
                            }
                        }
                        // Commits only after every listed approval and its audit entry are
                        // written.
                        ct.Transaction.Commit();
                        return ForwardValidationResult.Success;
                    }
                    catch (Exception ex)
                    {
                        // Any exception undoes the status change and all approvals, is logged and
                        // returns Error.
                        ct.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Forward_Error_Message"));
                        StaticProxy.Logger.Log(ex);
                        return ForwardValidationResult.Error;
                    }
                }
            }
        }

        /// <summary>
        /// Edits the current StockRequisitionPurchaseOrderReturn.
        /// </summary>
        /// <returns>True if it was edited, otherwise False.</returns>
        public override bool Edit(string reasonForEditing,out List<string> validationMessages)
        {
            // Starts a revision: after existence, pending-change and permission checks, it copies
            // this requisition into a new pending StockRequisitionWriteOff with copied items and
            // saves it, then links this requisition to the copy and logs an Edited entry in a
            // transaction.
            User user = (User)User.CurrentUser;            
            validationMessages = new List<string>();

            if (!this.Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return false;
            }

            // A requisition that already points at a pending copy cannot be edited again until
            // Approve, Reject or Cancel on the copy clears the link.
            if (this.EditPendingChangeId.HasValue && this.EditPendingChangeId > 0)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "EditStockRequisition_StockRequisitionHasPendingChanges_Message"));
                return false;
            }

            if (!this.CanEdit())
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "EditStockRequisition_InsufficientPermissions_Message"));
                return false;
            }

            // Copy Parent Object to new Inactive StockRequisition
            var childSecRequisition = new StockRequisitionWriteOff();

            // The copy keeps the original requester, number and group number, and starts in
            // StockRequisition status.
            childSecRequisition.RequestedById = this.RequestedById;
            childSecRequisition.RequestedFirstName = this.RequestedFirstName;
            childSecRequisition.RequestedLastName = this.RequestedLastName;
            childSecRequisition.RequestedEmail = this.RequestedEmail;
            childSecRequisition.RequestedDate = this.RequestedDate;

            childSecRequisition.RequisitionNumber = this.RequisitionNumber;
            childSecRequisition.GroupNumber = this.GroupNumber;

            childSecRequisition.DepartmentId = this.DepartmentId;
            childSecRequisition.CompanyCode = this.CompanyCode;
            childSecRequisition.DeliveryLocationId = this.DeliveryLocationId;
            childSecRequisition.CurrencyConvRate = this.CurrencyConvRate;
            childSecRequisition.RequisitionTotal = this.RequisitionTotal;
            childSecRequisition.Status = StockRequisitionStatus.StockRequisition;
            childSecRequisition.IsDeleted = this.IsDeleted;

            //Info for control
            childSecRequisition.EditComment = reasonForEditing;
            // The copy points back through EditParentId, and its revision number is one higher:
            // revision 2 gives a copy at 3.
            childSecRequisition.EditParentId = this.Id;
            childSecRequisition.EditById = user.Id;
            childSecRequisition.EditStatus = StockRequisitionEditStatus.Pending;
            childSecRequisition.EditRevisionNumber = this.EditRevisionNumber + 1;

            childSecRequisition.DeliveryName = this.DeliveryName;
            childSecRequisition.DeliveryAddress = this.DeliveryAddress;
            childSecRequisition.DeliveryDate = this.DeliveryDate;

            childSecRequisition.Type = this.Type;

            childSecRequisition.SupplyLocationId = this.SupplyLocationId;

            childSecRequisition.CompanyId = this.CompanyId;

            childSecRequisition.Comments = this.Comments;

            // For each attribute on the copy, the attribute with the same UniqueId here supplies
            // only its first value.
            foreach (ShSlAttribute attribute in childSecRequisition.Attributes)
            {
                var currentAttribute = (ShSlAttribute)Attributes.FirstOrDefault(m => m.UniqueId == attribute.UniqueId);

                var currentAttributeValues = currentAttribute?.GetValues(true);

                if (currentAttribute != null && currentAttributeValues != null && currentAttributeValues.Count() > 0)
                    attribute.AddValue(new ShSlAttributeValue(this, (ShAttributeDefinition)attribute.Definition, currentAttributeValues.FirstOrDefault().Value, currentAttributeValues.FirstOrDefault().DisplayName, currentAttributeValues.FirstOrDefault().ExportValue));
            }

            //Copy and update Items from Source StockRequisiton
            childSecRequisition.RequisitionItems = new StockRequisitionItemCollection();
            // Items are loaded, and only those FilterItemsByPermissions returns are copied.
            RequisitionItems.Load();

            foreach (StockRequisitionItem item in FilterItemsByPermissions())
            {
                // Each new item is added to the copy's collection before its using block disposes
                // it.
                using (StockRequisitionItem stockRequisitionItem = new StockRequisitionItem())
                {
                    stockRequisitionItem.StockRequisitionId = childSecRequisition.Id;

                    stockRequisitionItem.ItemId = item.ItemId;
                    stockRequisitionItem.Name = item.Name;
                    stockRequisitionItem.Price = item.Price;
                    stockRequisitionItem.Discount = item.Discount;

                    stockRequisitionItem.Quantity = item.Quantity;
                    stockRequisitionItem.QuantitySent = item.QuantitySent;
                    stockRequisitionItem.QuantityReceived = item.QuantityReceived;

                    // PreviousRevisionId links the copied item to its source; Update keeps this
                    // link from the stored item.
                    stockRequisitionItem.PreviousRevisionId = item.Id;
                    stockRequisitionItem.DateAuthorized = item.DateAuthorized;

                    stockRequisitionItem.UnitOfMeasure = item.UnitOfMeasure;
                    stockRequisitionItem.UnitOfMeasureId = item.UnitOfMeasureId;

                    stockRequisitionItem.ItemAccountId = item.ItemAccountId;
                    stockRequisitionItem.Comment = item.Comment;

                    childSecRequisition.RequisitionItems.Add(stockRequisitionItem);
                }
            }

            //Create and Save new Stock Requisition ChildSecReq
            if (!childSecRequisition.Save(out validationMessages))
                return false;

            //Change this SecReq pendingUpdateId to the ID of the created ChildSecReq
            using (DatabaseAccessContext ct = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // The link to the copy and the Edited audit entry are written together; a
                    // failure rolls both back after the copy itself has already been saved.
                    this.EditPendingChangeId = childSecRequisition.Id;
                    this.Update();

                    using (StockRequisitionAuditTrail pendingChangeEvent = new StockRequisitionAuditTrail(
                        requisitionId: Id,
                        userId: RequestedById,
                        userName: user.FullName,
                        comment: reasonForEditing,
                        stockRequisitionEvent: StockRequisitionAuditTrail.StockRequisitionEvent.Edited,
                        systemComment: string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_StockRequisitionEdited_Message"), user.FullName)))
                    {
                        pendingChangeEvent.Save();
                    }
                    ct.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    ct.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));                    
                    StaticProxy.Logger.Log(ex);
                    return false;
                }
            }


            return true;
        }//EndEdit

        #endregion

        #region protected methods

        /// <summary>
        /// Resolves one Stock for the delivery location and uses it as both source and target of
        /// the requisition, after overwriting SupplyLocationId with DeliveryLocationId.
        /// </summary>
        protected override bool SetStockInfo(ref List<string> validationMessages)
        {
            Stock toStock = null;
            Stock fromStock = null;
            SupplyLocationId = DeliveryLocationId;

            // EnsureStock may add messages; a null stock returns false.
            toStock =  fromStock = Stock.EnsureStock(Stock.Filter.ByLocation, SupplyLocationId, ref validationMessages);
            if (toStock == null || fromStock == null)
                return false;

            RequisitionForStockId = toStock.Id;
            RequisitionFromStockId = fromStock.Id;

            // The list is shared with the caller, so any message already in it, not only those
            // from EnsureStock, makes this return false.
            return validationMessages.Count == 0;
        }

        /// <summary>
        /// Sums positive quantities per ItemId and reports every item whose stock has less actual
        /// quantity, or no stock item at all (shown as 0). The result is true only when the shared
        /// list holds no messages at all.
        /// </summary>
        protected bool CheckItemQuantities(StockItemCollection currentStockItems, ref List<string> validationMessages)
        {
            Dictionary<int, decimal> requisitionItemQuantities = new Dictionary<int, decimal>();
            Dictionary<int, string> requisitionItemNames = new Dictionary<int, string>();

            foreach (var item in RequisitionItems)
            {
                // Lines with zero or negative quantity or no ItemId are ignored; the first line's
                // name is kept for an item, and later lines only add to its total.
                if (item.Quantity > 0 && item.ItemId.HasValue)
                {
                    if (!requisitionItemQuantities.ContainsKey(item.ItemId.Value))
                    {
                        requisitionItemQuantities.Add(item.ItemId.Value, item.Quantity);
                        requisitionItemNames.Add(item.ItemId.Value, item.Name);
                        continue;
                    }
                    // Two lines of one item with 3 and 4 give 7; stock of 6 for that item then
                    // produces a message with its name and 6.
                    requisitionItemQuantities[item.ItemId.Value] += item.Quantity;
                }
            }

            foreach (var item in requisitionItemQuantities)
            {
                StockItem stockItem = currentStockItems.FirstOrDefault(x => x.ItemId == item.Key);

                // The resource key is built from Type: for PurchaseOrderReturn it reads
                // PurchaseOrderReturnStockRequisition_PurchaseOrderReturnItemQuantityTooLarge_Message.
                if (stockItem == null || stockItem.ActualQuantity < item.Value)
                    validationMessages.Add(string.Format(StaticProxy.Local.GetString("StockRequisition", string.Format("{0}StockRequisition_{0}ItemQuantityTooLarge_Message", Type.ToString())),
                        requisitionItemNames[item.Key], stockItem == null ? 0 : stockItem.ActualQuantity));
            }

            // Messages that were already in the list also make this false.
            var enoughQuantities = validationMessages.Count == 0;

            return enoughQuantities;
        }
       
        #endregion
        
    }//EndClass
}//EndNamespace
