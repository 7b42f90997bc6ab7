/*
 * Archives, unarchives, receives and returns goods on a purchase order or requisition, doing the
 * writes of each inside one database transaction that is committed at the end and rolled back on
 * an exception or a failed check. Archive and UnArchive set or clear the deleted flag on the
 * order, on each of its revisions and on any loaded pending change, then write an audit entry. The
 * receiving and returning methods first change QuantityReceived on the order items in memory and
 * build an audit text. In the transaction they then save those items, adjust linked works order
 * items when that module is visible, recompute the order status through UpdateGoodsReceivedStatus,
 * save a numbered receiving or return record and, in three of the four methods, save a stock
 * requisition when the stockroom module is visible. Every public method here reports success as a
 * bool, with reasons given through an output message list or an error log where one exists.
 */
namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Transactions;

    using Newtonsoft.Json;

    using VelneNix.Enterprise.BusinessLayer.Interfaces;
    using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
    using VelneNix.Enterprise.BusinessLayer.QueryObjects;
    using VelneNix.Enterprise.BusinessLayer.Shared.Managers;
    using VelneNix.Shared.BusinessLayer.Audit.Metadata;
    using VelneNix.Shared.BusinessLayer.DAL;
    using VelneNix.Shared.BusinessLayer.DAL.Base;
    using VelneNix.Shared.BusinessLayer.Entities.Base;
    using VelneNix.Shared.BusinessLayer.Exceptions;
    using VelneNix.Shared.BusinessLayer.Interfaces;
    using static VelneNix.Shared.BusinessLayer.StaticProxy;
    using VelneNix.Shared.WebCommon.Extensions;

    using ShProxy = VelneNix.Shared.BusinessLayer.StaticProxy;

    #endregion

    #region PurchaseRequestOrder Class

    public partial class PurchaseRequestOrder : ShAuditBase, ISinglePrimaryKeyEntity, IApprovable, IGuidIdentifiable
    {
        #region Functions

        /// <summary>
        /// Sets IsDeleted on the order, on each stored revision and on a loaded pending change,
        /// then records who archived it. Returns false with a message if the order doesn't exist,
        /// is already archived, or if any write throws.
        /// </summary>
        public bool Archive(out List<string> validationMessages)
        {
            // The list is created before any check, so callers always get a non-null list, and it
            // stays empty on success.
            validationMessages = new List<string>();

            // The existence check comes first, so a missing order reports not-exists rather than
            // an archive-state message.
            if (!this.Exists)
            {
                validationMessages.Add(Local.GetString("PurchaseOrder", "PurchaseOrder_NotExists_Message"));
                return false;
            }

            // An already archived order is refused rather than archived again. A null order number
            // picks the requisition wording; otherwise the order wording is used.
            if (this.IsDeleted)
            {
                validationMessages.Add(OrderNumber == null
                    ? Local.GetString("PurchaseOrder", "PurchaseOrder_RequistiionAlreadyArchived_Message")
                    : Local.GetString("PurchaseOrder", "PurchaseOrder_OrderAlreadyArchived_Message"));
                return false;
            }

            // The order, its revisions, the pending change and the audit entry are all written in
            // this one transaction, so an exception from any of them rolls every one of them back.
            using (var transactionContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    this.IsDeleted = true;
                    this.Update();
                    // Revisions are loaded before the loop, so it walks the revisions stored for
                    // this order.
                    this.Revisions.Load();
                    foreach (var revision in this.Revisions)
                    {
                        revision.IsDeleted = true;
                        revision.Update();
                    }
                    // The pending change is touched only when one is referenced and its Load call
                    // returns true; a false load skips it without failing the archive.
                    if ((PendingChange != null) && PendingChange.Load())
                    {
                        PendingChange.IsDeleted = true;
                        PendingChange.Update();
                    }
                    var messageToUse = null as string;
                    // The backing field drives the same rule as above: with no order number the
                    // requisition audit text is used, otherwise the order text.
                    if (this.orderNumber == null)
                    {
                        messageToUse = "AuditTrail_RequisitionArchived_Message";
                    }
                    else
                    {
                        messageToUse = "AuditTrail_OrderArchived_Message";
                    }
                    // The entry stores the current user and the order's AuditComment under the
                    // Updated event. The localized text receives the user's full name as its first
                    // format argument, and the using block disposes the entry after Save.
                    using (var auditTrailEntry = new OrderAuditTrail(this.Id,
                               User.CurrentUser.Id, User.CurrentUser.FullName, this.AuditComment,
                               OrderAuditTrail.OrderEvent.Updated,
                               string.Format(Local.GetString("PurchaseOrder", messageToUse),
                                   User.CurrentUser.FullName)))
                    {
                        auditTrailEntry.Save();
                    }
                    // The commit comes only after the order, revisions, pending change and audit
                    // entry have all been written.
                    transactionContext.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    // Any exception undoes the whole transaction, gives the caller one generic
                    // error message and logs the exception.
                    transactionContext.Transaction.Rollback();
                    validationMessages.Add(Local.GetString("Model", "Archive_Error_Message"));
                    ShProxy.Logger.Log(ex);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Mirror of Archive: it clears IsDeleted on the order, its revisions and a loaded pending
        /// change, writes an audit entry, and uses the same output list contract.
        /// </summary>
        public bool UnArchive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!this.Exists)
            {
                validationMessages.Add(Local.GetString("PurchaseOrder", "PurchaseOrder_NotExists_Message"));
                return false;
            }

            // Only an archived order can be restored; an active one is refused, with requisition
            // or order wording chosen by whether the order number is null.
            if (!this.IsDeleted)
            {
                validationMessages.Add(OrderNumber == null
                    ? Local.GetString("PurchaseOrder", "PurchaseOrder_RequistiionAlreadyUnArchived_Message")
                    : Local.GetString("PurchaseOrder", "PurchaseOrder_OrderAlreadyUnArchived_Message"));
                return false;
            }

            using (var transactionContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    this.IsDeleted = false;
                    this.Update();
                    // As in Archive, revisions are loaded so that each stored revision is restored
                    // together with the order.
                    this.Revisions.Load();
                    foreach (var revision in this.Revisions)
                    {
                        revision.IsDeleted = false;
                        revision.Update();
                    }
                    if ((PendingChange != null) && PendingChange.Load())
                    {
                        PendingChange.IsDeleted = false;
                        PendingChange.Update();
                    }
                    var messageToUse = null as string;
                    // With no order number the requisition unarchive text is used, otherwise the
                    // order text.
                    if (this.orderNumber == null)
                    {
                        messageToUse = "AuditTrail_RequisitionUnarchived_Message";
                    }
                    else
                    {
                        messageToUse = "AuditTrail_OrderUnarchived_Message";
                    }
                    using (var auditTrailEntry = new OrderAuditTrail(this.Id,
                               User.CurrentUser.Id, User.CurrentUser.FullName, this.AuditComment,
                               OrderAuditTrail.OrderEvent.Updated,
                               string.Format(Local.GetString("PurchaseOrder", messageToUse),
                                   User.CurrentUser.FullName)))
                    {
                        auditTrailEntry.Save();
                    }
                    transactionContext.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    // An exception rolls back every restore in the transaction, adds a generic
                    // message and logs the exception.
                    transactionContext.Transaction.Rollback();
                    validationMessages.Add(Local.GetString("Model", "Unarchive_Error_Message"));
                    ShProxy.Logger.Log(ex);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Update the order to the right goods received status
        /// </summary>
        private void UpdateGoodsReceivedStatus()
        {
            // Example with 10 ordered: 0 received gives Sent if AlreadyEmailed, else Unsent; 4
            // received gives Partial; 10 received gives Closed. If more than ordered or a negative
            // amount is received, no branch matches and the status is left as it was.
            if (this.TotalQuantityReceived == 0) this.Status = AlreadyEmailed ? PurchaseOrderStatus.Sent : PurchaseOrderStatus.Unsent;
            if (this.TotalQuantityReceived > 0 && this.TotalQuantityReceived < this.TotalQuantityOrdered)
                this.Status = PurchaseOrderStatus.Partial;
            if (this.TotalQuantityReceived > 0 && this.TotalQuantityReceived == this.TotalQuantityOrdered)
                this.Status = PurchaseOrderStatus.Closed;
        }

        /// <summary>
        /// Receive the items
        /// </summary>
        /// <returns></returns>
        public bool ReceiveItems(Dictionary<int, decimal> itemsByQuantity,
            Dictionary<int, List<StockItemInstanceInfo>> itemsByInstance, Dictionary<int, int> itemAccounts,
            string comment, Dictionary<int, DateTime?> itemsExpiryDate, DateTime? receiveDate,
            Dictionary<int, decimal> worksOrderItemsByQuantity,
            out Dictionary<int, ReceiveGoodsChangeValidationCondition> errorLog)
        {
            // Receives part of an order. itemsByQuantity maps order item Id to the amount received
            // now and feeds the item totals, the receiving record and the stock requisition.
            // worksOrderItemsByQuantity maps works order item Id to its amount. Any refusal reason
            // goes into errorLog, always under key 0.
            var validationMessages = new List<string>();
            errorLog = new Dictionary<int, ReceiveGoodsChangeValidationCondition>();
            // The User cast supplies the permission checks used further down.
            var loggedUser = (User)User.CurrentUser;

            // A missing order returns false with an empty errorLog.
            if (!this.Exists) return false;

            //Create the audit string
            var auditBuilder = new StringBuilder();

            //Obtain the order items involved
            this.OrderItems.Load();

            // The audit text starts with a header line naming the user, and one line per received
            // item follows it.
            auditBuilder.AppendFormat(Local.GetString("GoodsReceived", "AuditTrail_ReceivedPartiallyItems_Message"),
                loggedUser.FullName).AppendLine();

            // Items absent from itemsByQuantity are left alone, and keys that match no order item
            // are ignored. Example: an item with 3 already received, receiving 4 now, ends at 7.
            foreach (var item in this.OrderItems)
            {
                if (!itemsByQuantity.ContainsKey(item.Id)) continue;

                //Get the item quantity
                var quantity = itemsByQuantity[item.Id];

                //Adds the item to the audit trail
                auditBuilder
                    .AppendFormat(Local.GetString("GoodsReceived", "AuditTrail_ReceivedItems_Message"),
                        quantity.ConvertToFormatedNumberAtViewPage(), item.Description).AppendLine();

                //Updates the quantity receive
                item.QuantityReceived += quantity;
            }

            using (var transactionContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    //We need to save the item for the item.QuantityReceived to take effect
                    if (!this.OrderItems.All(item => item.Update()))
                    {
                        transactionContext.Transaction.Rollback();
                        return false;
                    }

                    //If the worksOrder module is enabled update the QuantityReceived on each worksOrderItem
                    if (ModuleManager.IsWorksOrderVisible)
                    {
                        foreach (var item in OrderItems)
                        {
                            item.WOItems.Load();
                            foreach (var wItem in item.WOItems)
                            {
                                if (!worksOrderItemsByQuantity.ContainsKey(wItem.Id)) continue;
                                var quantity = worksOrderItemsByQuantity[wItem.Id];
                                // A null received amount starts from the given amount. Example:
                                // null plus 2 gives 2, and 5 plus 2 gives 7.
                                if (wItem.QuantityReceived != null)
                                    wItem.QuantityReceived = wItem.QuantityReceived + quantity;
                                else
                                    wItem.QuantityReceived = quantity;

                                wItem.Update();
                            }
                        }
                    }

                    // The status is recomputed after the item amounts change and is saved with the
                    // order.
                    this.UpdateGoodsReceivedStatus();
                    this.Update();

                    // Create the Order receiving to save the different quantity received
                    var receiving = new PurchaseOrderReceiving
                    {
                        PurchaseOrderId = this.Id,
                        ActionDate = receiveDate,
                        ActionType = PurchaseOrderReceiving.ActionTypeEnum.Receiving,
                        Comment = comment
                    };
                    // The receiving record lists the same per-item amounts used for the order
                    // items, dated receiveDate and carrying the caller's comment.
                    receiving.AddItemsFromOrder(itemsByQuantity);

                    receiving.ReceivingNumber = receiving.GenerateReceivingNumber(out validationMessages);

                    // A null or empty receiving number counts as having no numbering scheme. The
                    // receipt is rolled back and NoNumberingScheme is logged under key 0.
                    if (string.IsNullOrEmpty(receiving.ReceivingNumber))
                    {
                        transactionContext.Transaction.Rollback();
                        errorLog.Add(0, ReceiveGoodsChangeValidationCondition.NoNumberingScheme);
                        return false;
                    }

                    // we can save the receiving
                    receiving.Save();

                    // Stock movement happens only when the stockroom module is visible and the
                    // order has stockable items. deliveryLocationId and DepartmentId must have
                    // values here; a null one throws, and the general catch rolls back.
                    if (IsModuleVisible(STOCKROOM_MODULE_NAME) && ExPurchaseRequestOrder.HasOrderAnyStockableItems(this))
                    {
                        // Without manage permission on the delivery location, the whole receipt is
                        // rolled back with HasNoInventoryRights.
                        var changesPermitted = loggedUser.HasManagePermissionOnLocation(this.deliveryLocationId.Value);

                        if (changesPermitted == false)
                        {
                            transactionContext.Transaction.Rollback();
                            errorLog.Add(0, ReceiveGoodsChangeValidationCondition.HasNoInventoryRights);
                            return false;
                        }

                        // Now check if there is a Storage Associated
                        if (this.DeliveryLocation.IsStorageLocation)
                        {
                            // For a storage delivery location, the user also needs both view and
                            // receive rights for the order's department.
                            if (!loggedUser.CanOrderViewByDepartment(this.DepartmentId.Value) ||
                                !loggedUser.CanReceiveOrderByDepartment(this.DepartmentId.Value))
                            {
                                transactionContext.Transaction.Rollback();
                                errorLog.Add(0, ReceiveGoodsChangeValidationCondition.HasNoInventoryRights);
                                return false;
                            }
                        }

                        // Add new Stock Requisition
                        var requisition = new StockRequisitionPurchaseOrderReceive(this);
                        // The requisition is built from the same amounts, instance lists, accounts
                        // and expiry dates. The expiry map is also set on it directly after the
                        // items are added.
                        requisition.AddItemsFromOrder(itemsByQuantity, itemsByInstance, itemAccounts, itemsExpiryDate);
                        requisition.ItemsExpiryDate = itemsExpiryDate;

                        // A requisition that fails to save rolls back the receipt and returns
                        // false with nothing in errorLog.
                        if (!requisition.Save(out validationMessages)) { transactionContext.Transaction.Rollback();return false; }
                    }

                    var logTrail = auditBuilder.ToString();
                    // Remove drops the audit text from its last comma onward. If the text holds no
                    // comma, LastIndexOf gives -1, Remove throws, and the catch below rolls back.
                    using (var auditTrailEntry = new OrderAuditTrail(this.Id, loggedUser.Id, loggedUser.FullName,
                               comment,
                               OrderAuditTrail.OrderEvent.GoodsReceived,
                               logTrail.Remove(logTrail.LastIndexOf(','))))
                    {
                        auditTrailEntry.Save();
                    }

                    // This runs before the commit, so an exception from it is caught below and
                    // undoes the receipt.
                    ExPurchaseRequestOrder.UpdatePurchaseOrderDetails(this);

                    transactionContext.Transaction.Commit();
                }
                catch (NoPermissionsException ex)
                {
                    // A NoPermissionsException thrown anywhere in the block is reported as
                    // HasNoInventoryRights. Any other exception rolls back and logs with an empty
                    // errorLog.
                    transactionContext.Transaction.Rollback();
                    ShProxy.Logger.Log(ex);
                    errorLog.Add(0, ReceiveGoodsChangeValidationCondition.HasNoInventoryRights);
                    return false;
                }
                catch (Exception ex)
                {
                    transactionContext.Transaction.Rollback();
                    ShProxy.Logger.Log(ex);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Receives whatever is still outstanding on every item of the order. There is no per-item
        /// input and no error log; a failure simply returns false.
        /// </summary>
        public bool ReceiveAllItems(Dictionary<int, int> itemAccounts, string comment,
            Dictionary<int, DateTime?> itemsExpiryDate, DateTime? receiveDate)
        {
            var validationMessages = new List<string>();
            var loggedUser = (User)User.CurrentUser;


            if (!this.Exists) return false;
            // A missing order or a null items collection returns false before anything is written.
            if (this.OrderItems == null) return false;

            this.OrderItems.Load();

            var itemsByQuantity = new Dictionary<int, decimal>();
            //Create the audit string
            var auditBuilder = new StringBuilder();
            // No line break follows this header, so the first item line is appended directly after
            // it.
            auditBuilder.AppendFormat(Local.GetString("GoodsReceived", "AuditTrail_ReceivedAllItems_Message"),
                loggedUser.FullName);

            foreach (var item in this.OrderItems)
            {
                // An item with nothing remaining gets no audit line, but it still gets an entry in
                // itemsByQuantity. Example: 10 ordered with 4 received records 6, and
                // QuantityReceived becomes 10.
                if (item.QuantityRemaining != 0)
                    auditBuilder
                        .AppendFormat(Local.GetString("GoodsReceived", "AuditTrail_ReceivedAllReceivedItem_Message"),
                            item.QuantityRemaining.ConvertToFormatedNumberAtViewPage(),
                            item.Description).AppendLine();
                itemsByQuantity.Add(item.Id, item.Quantity - item.QuantityReceived);
                item.QuantityReceived = item.Quantity;
            }

            using (var transactionContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    //We need to save the item for the item.QuantityReceived to take effect
                    this.OrderItems.All(item => item.Update());

                    //If the worksOrder module is enabled update the QuantityReceived on each worksOrderItem
                    if (ModuleManager.IsWorksOrderVisible)
                    {
                        // Every works order item is set to its full Quantity; no per-item map is
                        // involved.
                        foreach (var item in OrderItems)
                        {
                            item.WOItems.Load();
                            foreach (var wItem in item.WOItems)
                            {
                                wItem.QuantityReceived = wItem.Quantity;
                                wItem.Update();
                            }
                        }
                    }

                    this.UpdateGoodsReceivedStatus();
                    this.Update();

                    // Create the Order receiving to save the different quantity received
                    var receiving = new PurchaseOrderReceiving
                    {
                        PurchaseOrderId = this.Id,
                        ActionDate = receiveDate,
                        ActionType = PurchaseOrderReceiving.ActionTypeEnum.Receiving,
                        Comment = comment
                    };
                    receiving.AddItemsFromOrder(itemsByQuantity);

                    receiving.ReceivingNumber = receiving.GenerateReceivingNumber(out validationMessages);

                    // A null or empty receiving number rolls back and returns false.
                    if (string.IsNullOrEmpty(receiving.ReceivingNumber))
                    {
                        transactionContext.Transaction.Rollback();
                        validationMessages.Add(Local.GetString("PurchaseOrder", "Save_StockRequisitionError_Message"));
                        return false;
                    }

                    // we can save the receiving
                    receiving.Save();

                    // Unlike ReceiveItems, no location or department permission check runs here.
                    // The requisition gets an empty instance map.
                    if (IsModuleVisible(STOCKROOM_MODULE_NAME) && ExPurchaseRequestOrder.HasOrderAnyStockableItems(this))
                    {
                        // Add new Stock Requisition
                        var requisition = new StockRequisitionPurchaseOrderReceive(this);
                        requisition.AddItemsFromOrder(itemsByQuantity, new Dictionary<int, List<StockItemInstanceInfo>>(),
                            itemAccounts, itemsExpiryDate);

                        // A failed requisition save rolls back the whole receipt.
                        if (!requisition.Save(out validationMessages))
                        {
                            transactionContext.Transaction.Rollback();
                            validationMessages.Add(Local.GetString("PurchaseOrder",
                                "Save_StockRequisitionError_Message"));
                            return false;
                        }
                    }

                    var logTrail = auditBuilder.ToString();
                    // The same last-comma trim as in ReceiveItems applies, under the GoodsReceived
                    // event.
                    using (var auditTrailEntry = new OrderAuditTrail(this.Id, loggedUser.Id, loggedUser.FullName,
                               comment,
                               OrderAuditTrail.OrderEvent.GoodsReceived,
                               logTrail.Remove(logTrail.LastIndexOf(','))))
                    {
                        auditTrailEntry.Save();
                    }

                    ExPurchaseRequestOrder.UpdatePurchaseOrderDetails(this);

                    transactionContext.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    transactionContext.Transaction.Rollback();
                    ShProxy.Logger.Log(ex);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns part of what was received. The OrderItems parameter hides the property of the
        /// same name, so the decrements and item updates apply to the caller's collection. This
        /// order's own backing collection is reloaded later.
        /// </summary>
        public bool ReturnItems(Dictionary<int, decimal> itemsByQuantity,
            Dictionary<int, List<QvStockItemInstanceInfo>> itemsByInstance,
            Dictionary<int, List<QvStockItemDistribution>> itemsByDistribution,
            Dictionary<int, int> itemsAccount, string comment, Dictionary<int, DateTime?> itemsExpiryDate,
            PurchaseRequestOrderItemCollection OrderItems, DateTime? returnDate,
            Dictionary<int, decimal> worksOrderItemsByQuantity,
            out Dictionary<int, ReceiveGoodsChangeValidationCondition> errorLog)
        {
            var validationMessages = new List<string>();
            errorLog = new Dictionary<int, ReceiveGoodsChangeValidationCondition>();
            var loggedUser = (User)User.CurrentUser;

            var auditBuilder = new StringBuilder();

            // A missing order returns false with an empty errorLog.
            if (!this.Exists) return false;

            //Create the audit string

            auditBuilder.AppendFormat(Local.GetString("GoodsReceived", "AuditTrail_ReturnedPartiallyItems_Message"),
                loggedUser.FullName);

            // Entries absent from itemsByQuantity are skipped. Example: 7 received, returning 3,
            // leaves 4; nothing here stops the total from going below zero.
            foreach (var item in OrderItems)
            {
                if (!itemsByQuantity.ContainsKey(item.Id)) continue;

                //Get the item quantity
                var quantity = itemsByQuantity[item.Id];

                //Adds the item to the audit trail
                auditBuilder
                    .AppendFormat(Local.GetString("GoodsReceived", "AuditTrail_ReturnedItems_Message"),
                        quantity.ConvertToFormatedNumberAtViewPage(), item.Description).AppendLine();

                //Updates the quantity receive
                item.QuantityReceived -= quantity;
            }

            using (var transactionContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    //We need to save the item for the item.QuantityReceived to take effect
                    OrderItems.All(item => item.Update());

                    //If the worksOrder module is enabled update the QuantityReceived on each worksOrderItem
                    if (ModuleManager.IsWorksOrderVisible)
                    {
                        // worksOrderItemsByQuantity must not be null while the works order module
                        // is visible; a null dictionary throws, and the catch rolls back.
                        foreach (var item in OrderItems)
                        {
                            item.WOItems.Load();
                            foreach (var wItem in item.WOItems)
                            {
                                if (!worksOrderItemsByQuantity.ContainsKey(wItem.Id)) continue;
                                var quantity = worksOrderItemsByQuantity[wItem.Id];
                                if (wItem.QuantityReceived != null)
                                {
                                    // The works order amount is clamped at zero: 2 received minus
                                    // 5 gives 0, and 5 minus 2 gives 3. A null amount stays null
                                    // but the item is still updated.
                                    if (wItem.QuantityReceived < quantity) wItem.QuantityReceived = 0;
                                    else wItem.QuantityReceived = wItem.QuantityReceived - quantity;
                                }

                                wItem.Update();
                            }
                        }
                    }

                    // The backing collection is replaced by a fresh load filtered by this order's
                    // Id. Later steps that read this order's items, including the return
                    // requisition, then see the amounts just saved through the caller's
                    // collection.
                    this.orderItems =
                        new PurchaseRequestOrderItemCollection(PurchaseRequestOrderItemCollection.Filter.ByPurchaseOrder,
                            this.Id);
                    this.orderItems.Load();

                    this.UpdateGoodsReceivedStatus();
                    this.Update();

                    // Create the Order receiving to save the different quantity received
                    var returns = new PurchaseOrderReceiving
                    {
                        PurchaseOrderId = this.Id,
                        ActionDate = returnDate,
                        ActionType = PurchaseOrderReceiving.ActionTypeEnum.Return,
                        Comment = comment
                    };
                    // The return record lists the returned amounts, dated returnDate, with the
                    // Return action type.
                    returns.AddItemsFromOrder(itemsByQuantity);

                    returns.ReturnNumber = returns.GenerateReturnNumber(out validationMessages);

                    // A null or empty return number counts as having no numbering scheme and is
                    // logged under key 0 after rollback.
                    if (string.IsNullOrEmpty(returns.ReturnNumber))
                    {
                        transactionContext.Transaction.Rollback();
                        errorLog.Add(0, ReceiveGoodsChangeValidationCondition.NoNumberingScheme);
                        return false;
                    }

                    // we can save the receiving
                    returns.Save();

                    if (IsModuleVisible(STOCKROOM_MODULE_NAME) && ExPurchaseRequestOrder.HasOrderAnyStockableItems(this))
                    {
                        // The same location and department permission checks as in ReceiveItems
                        // guard the stock return.
                        var changesPermitted = loggedUser.HasManagePermissionOnLocation(this.deliveryLocationId.Value);

                        if (changesPermitted == false)
                        {
                            transactionContext.Transaction.Rollback();
                            errorLog.Add(0, ReceiveGoodsChangeValidationCondition.HasNoInventoryRights);
                            return false;
                        }

                        // Now check if there is a Storage Associated
                        if (this.DeliveryLocation.IsStorageLocation)
                        {
                            if (!loggedUser.CanOrderViewByDepartment(this.DepartmentId.Value) ||
                                !loggedUser.CanReceiveOrderByDepartment(this.DepartmentId.Value))
                            {
                                transactionContext.Transaction.Rollback();
                                errorLog.Add(0, ReceiveGoodsChangeValidationCondition.HasNoInventoryRights);
                                return false;
                            }
                        }

                        // Add new Stock Requisition
                        var requisition = new StockRequisitionPurchaseOrderReturn(this);
                        // Unlike the receiving requisition, this one also takes distribution lists
                        // and the freshly loaded items.
                        requisition.AddItemsFromOrder(itemsByQuantity, itemsByInstance, itemsByDistribution, itemsAccount,
                            itemsExpiryDate, this.orderItems);
                        requisition.ItemsExpiryDate = itemsExpiryDate;

                        // If no requisition items were produced, the save is skipped and the
                        // return still succeeds.
                        if (requisition.RequisitionItems.Count > 0)
                        {
                            if (!requisition.Save(out validationMessages))
                            {
                                transactionContext.Transaction.Rollback();
                                return false;
                            }
                        }
                    }

                    var logTrail = auditBuilder.ToString();
                    // The audit entry uses the GoodsReturned event with the same last-comma trim.
                    using (var auditTrailEntry = new OrderAuditTrail(this.Id, loggedUser.Id, loggedUser.FullName,
                               comment,
                               OrderAuditTrail.OrderEvent.GoodsReturned,
                               logTrail.Remove(logTrail.LastIndexOf(','))))
                    {
                        auditTrailEntry.Save();
                    }

                    ExPurchaseRequestOrder.UpdatePurchaseOrderDetails(this);

                    transactionContext.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    transactionContext.Transaction.Rollback();
                    ShProxy.Logger.Log(ex);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns everything received on every item: each item's whole received amount is recorded
        /// and then set to zero. This method writes no stock requisition.
        /// </summary>
        public bool ReturnAllItems(Dictionary<int, int> itemsAccount, string comment,
            Dictionary<int, DateTime?> itemsExpiryDate, DateTime? returnDate)
        {
            var validationMessages = new List<string>();
            var loggedUser = (User)User.CurrentUser;

            if (!this.Exists) return false;
            // A missing order or a null items collection returns false before anything is written.
            if (this.OrderItems == null) return false;

            this.OrderItems.Load();

            var itemsByQuantity = new Dictionary<int, decimal>();
            //Create the audit string
            var auditBuilder = new StringBuilder();
            auditBuilder.AppendFormat(Local.GetString("GoodsReceived", "AuditTrail_ReturnedAllItems_Message"),
                loggedUser.FullName);

            foreach (var item in this.OrderItems)
            {
                // Every item gets an entry and an audit line, including those with nothing
                // received. Example: 6 received records 6, and QuantityReceived becomes 0.
                itemsByQuantity.Add(item.Id, item.QuantityReceived);
                auditBuilder
                    .AppendFormat(Local.GetString("GoodsReceived", "AuditTrail_ReturnedAllReturnedItems_Message"),
                        item.QuantityReceived.ConvertToFormatedNumberAtViewPage(), item.Description)
                    .AppendLine();
                item.QuantityReceived = 0;
            }

            using (var transactionContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    //We need to save the item for the item.QuantityReceived to take effect
                    this.OrderItems.All(item => item.Update());

                    //If the worksOrder module is enabled update the QuantityReceived on each worksOrderItem
                    if (ModuleManager.IsWorksOrderVisible)
                    {
                        foreach (var item in OrderItems)
                        {
                            item.WOItems.Load();
                            foreach (var wItem in item.WOItems)
                            {
                                // Works order items with a null received amount are left null and
                                // not updated; all others are reset to 0 and saved.
                                if (wItem.QuantityReceived != null)
                                {
                                    wItem.QuantityReceived = 0;
                                    wItem.Update();
                                }
                            }
                        }
                    }

                    // With every item amount now zero, the status can only come out as Sent or
                    // Unsent, chosen by AlreadyEmailed, provided the order's totals reflect these
                    // items.
                    this.UpdateGoodsReceivedStatus();
                    this.Update();

                    // Create the Order receiving to save the different quantity received
                    var returns = new PurchaseOrderReceiving
                    {
                        PurchaseOrderId = this.Id,
                        ActionDate = returnDate,
                        ActionType = PurchaseOrderReceiving.ActionTypeEnum.Return,
                        Comment = comment
                    };
                    returns.AddItemsFromOrder(itemsByQuantity);

                    returns.ReturnNumber = returns.GenerateReturnNumber(out validationMessages);

                    // A null or empty return number rolls back and returns false.
                    if (string.IsNullOrEmpty(returns.ReturnNumber))
                    {
                        transactionContext.Transaction.Rollback();
                        validationMessages.Add(Local.GetString("PurchaseOrder", "Save_StockRequisitionError_Message"));
                        return false;
                    }

                    // we can save the receiving
                    returns.Save();

                    // Only the return record and the audit entry are written here; no stock
                    // requisition follows.
                    var logTrail = auditBuilder.ToString();
                    using (var auditTrailEntry = new OrderAuditTrail(this.Id, loggedUser.Id, loggedUser.FullName,
                               comment,
                               OrderAuditTrail.OrderEvent.GoodsReturned,
                               logTrail.Remove(logTrail.LastIndexOf(','))))
                    {
                        auditTrailEntry.Save();
                    }

                    // This runs before the commit, so an exception from it rolls the whole return
                    // back.
                    ExPurchaseRequestOrder.UpdatePurchaseOrderDetails(this);

                    transactionContext.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    transactionContext.Transaction.Rollback();
                    ShProxy.Logger.Log(ex);
                    return false;
                }
            }
            return true;
        }

        #endregion
    }

    #endregion
}
