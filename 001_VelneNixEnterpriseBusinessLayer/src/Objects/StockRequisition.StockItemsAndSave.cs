/*
 * Persists a stock requisition and keeps stock in step with it. Save writes the requisition, its
 * items, attribute values and a creation audit entry inside one database transaction, then copies
 * files from a temporary directory once that transaction has committed. UpdateStockItems turns the
 * removed, added and kept items of an edit into stock queue entries, and
 * DuplicateStockRequisitionItemDistributions copies a parent's distributions onto an amendment,
 * meaning a requisition with EditParentId set. DetermineStatus derives the status from item
 * quantities, and ApprovalProcessAuditTrail builds the text recorded and shown after an approval
 * or forward.
 */
using Newtonsoft.Json;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.ObjectCollections;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.WebCommon.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    public partial class StockRequisition : ShAuditBase, ISinglePrimaryKeyEntity, IApprovable, IAttributeContainer
    {
        #region Private Methods

        /// <summary>
        /// Update the Stock for each Requisition Item
        /// </summary>
        /// <param name="existing">The Stock Requisition Items existing on the Requisition</param>
        /// <returns></returns>
        internal bool UpdateStockItems(IEnumerable<StockRequisitionItem> removed, IEnumerable<StockRequisitionItem> added, IEnumerable<StockRequisitionItem> existing, StockRequisition oldRequisition, int OldRequisitionForStockId, int OldRequisitionFromStockId, ref List<string> validationMessages)
        {
            // On an amendment, the old requisition is replaced by the parent when every old item
            // has a parent item with the same ItemId and Quantity. An empty old item list also
            // passes, because Any is false. After the swap, old items are looked up below by
            // ItemId rather than by line Id.
            if (EditParentId.HasValue)
            {
                // need to check to see if the items in the current requisition are the same as those in the parent (i.e. no changes) - this can only be done if we are just reprocessing a rejected amendment
                // if this is the case then we can use the items in the parent requisition rather than the items in the amendment (which are the same) - this is critical
                // as the origin requisition here is the parent. If this message is happening you are reprocessing a rejected request, but you have not changed the underlying
                // requisition details

                if (oldRequisition.RequisitionItems.Any(item => !ParentRequisition.RequisitionItems.Any(i => i.ItemId == item.ItemId && i.Quantity == item.Quantity)) == false)
                    oldRequisition = ParentRequisition; // swap the original requisition over to be the parent
            }

            // Each removed item queues a cancel of its full quantity against the old for and from
            // stocks. It uses the personal-requisition cancel action whatever the Type.
            foreach (var item in removed)
            {
                using (StockQueue stockQueue = new StockQueue(StockQueue.StockQueueAction.PersonalRequisitionCancel, OldRequisitionForStockId, OldRequisitionFromStockId, item.ItemId.Value, item.Quantity))
                {
                    // Processing stops at the first failed queue save, with one message and false.
                    // Items after it are not queued.
                    if (!stockQueue.Save())
                    {
                        validationMessages.Add(Resources.StockRequisition.StockRequisition_StockQueueUpdateRemove_Message);
                        return false;
                    }
                }
            }

            // Each added item queues its full quantity against the current for and from stocks.
            foreach (var item in added)
            {
                // ReferencePoint is only a starting value, because the chain below always
                // overwrites it. Personal and Department get their own approve actions, and every
                // other Type gets the storage-location approve action.
                var stockQueueAction = StockQueue.StockQueueAction.ReferencePoint;
                if (Type == StockRequisitionType.Personal)
                    stockQueueAction = StockQueue.StockQueueAction.PersonalRequisitionApprove;
                else if (Type == StockRequisitionType.Department)
                    stockQueueAction = StockQueue.StockQueueAction.DepartmentRequisitionApprove;
                else
                    stockQueueAction = StockQueue.StockQueueAction.StorageLocationRequisitionApprove;

                using (StockQueue stockQueue = new StockQueue(stockQueueAction, RequisitionForStockId, RequisitionFromStockId, item.ItemId.Value, item.Quantity))
                {
                    if (!stockQueue.Save())
                    {
                        validationMessages.Add(Resources.StockRequisition.StockRequisition_StockQueueUpdateAdd_Message);
                        return false;
                    }
                }
            }


            foreach (var item in existing)
            {
                StockQueue.StockQueueAction stockQueueAction = StockQueue.StockQueueAction.ReferencePoint;
                if (Type == StockRequisitionType.Personal)
                    stockQueueAction = StockQueue.StockQueueAction.PersonalRequisitionApprove;
                else if (Type == StockRequisitionType.Department)
                    stockQueueAction = StockQueue.StockQueueAction.DepartmentRequisitionApprove;
                else
                    stockQueueAction = StockQueue.StockQueueAction.StorageLocationRequisitionApprove;

                // First throws if no old item matches. The match is on ItemId when the old
                // requisition is the parent swapped in above, and otherwise on the line Id.
                var oldItem = oldRequisition.RequisitionItems.First(item1 => (EditParentId.HasValue && oldRequisition.Id == EditParentId) ? item1.ItemId == item.ItemId : item1.Id == item.Id);

                // If either the for or the from stock changed, the whole old quantity is released
                // from the old stocks and the whole new quantity is taken from the new stocks,
                // instead of queueing a difference.
                if (OldRequisitionForStockId != RequisitionForStockId || OldRequisitionFromStockId != RequisitionFromStockId)
                {
                    // The release uses the department-requisition cancel action for every Type,
                    // with the old item's quantity.
                    using (StockQueue stockQueue = new StockQueue(StockQueue.StockQueueAction.DepartmentRequisitionCancel, OldRequisitionForStockId, OldRequisitionFromStockId, item.ItemId.Value, oldItem.Quantity))
                    {
                        if (!stockQueue.Save())
                        {
                            validationMessages.Add(Resources.StockRequisition.StockRequisition_StockQueueUpdateRemove_Message);
                            return false;
                        }
                    }

                    using (StockQueue stockQueue = new StockQueue(stockQueueAction, RequisitionForStockId, RequisitionFromStockId, item.ItemId.Value, item.Quantity))
                    {
                        if (!stockQueue.Save())
                        {
                            validationMessages.Add(Resources.StockRequisition.StockRequisition_StockQueueUpdateAdd_Message);
                            return false;
                        }
                    }

                    // Skips the difference entry below, so the item is not queued a second time.
                    continue;
                }


                // With the same stocks, only the change in quantity is queued. Old 10 and new 7
                // queue -3, old 4 and new 6 queue 2, and an unchanged quantity still saves an
                // entry of 0.
                using (StockQueue stockQueue = new StockQueue(stockQueueAction, RequisitionForStockId, RequisitionFromStockId, item.ItemId.Value, item.Quantity - oldItem.Quantity))
                {
                    if (!stockQueue.Save())
                    {
                        validationMessages.Add(Resources.StockRequisition.StockRequisition_StockQueueUpdateAdd_Message);
                        return false;
                    }
                }

            }

            // Reached only when every queue entry saved.
            return true;
        }

        /// <summary>
        /// Returns the pair (requisition item account, purchase item account) for a stock queue
        /// detail, so Item1 is the requisition side and Item2 the purchase side.
        /// </summary>
        private Tuple<int?, int?> GetQueueDetailItemAccount(StockQueue.StockQueueAction action, int itemAccountId)
        {
            int? requisitionItemAccountId = null;
            int? purchaseItemAccountId = null;

            // For these three types, both sides get the same id whatever the action. For example,
            // 42 gives (42, 42).
            if (Type == StockRequisitionType.Location2Location || Type == StockRequisitionType.Personal || Type == StockRequisitionType.Department)
            {
                purchaseItemAccountId = itemAccountId;
                requisitionItemAccountId = purchaseItemAccountId;
                return new Tuple<int?, int?>(requisitionItemAccountId, purchaseItemAccountId);
            }

            // Other types, such as GoodsIntake, fill at most one side according to the action. For
            // example, PurchaseOrderReceive with 42 gives (null, 42), and WriteOffApprove with 42
            // gives (42, null).
            switch (action)
            {
                // Shipment sending, shipment unbooking and any action not listed leave both sides
                // null.
                case StockQueue.StockQueueAction.ShipmentSending:
                    break;
                case StockQueue.StockQueueAction.ReceiveIntoStorageLocationApprove:
                    purchaseItemAccountId = itemAccountId;
                    break;
                case StockQueue.StockQueueAction.PersonalRequisitionApprove:
                    requisitionItemAccountId = itemAccountId;
                    break;
                case StockQueue.StockQueueAction.DepartmentRequisitionApprove:
                    requisitionItemAccountId = itemAccountId;
                    break;
                case StockQueue.StockQueueAction.StorageLocationRequisitionApprove:
                    requisitionItemAccountId = itemAccountId;
                    break;
                case StockQueue.StockQueueAction.ReturnForUserApprove:
                case StockQueue.StockQueueAction.ReturnForDepartmentApprove:
                    purchaseItemAccountId = itemAccountId;
                    break;
                case StockQueue.StockQueueAction.ShipmentUnBook:
                    break;
                case StockQueue.StockQueueAction.PurchaseOrderReceive:
                    purchaseItemAccountId = itemAccountId;
                    break;
                case StockQueue.StockQueueAction.PurchaseOrderReturn:
                    requisitionItemAccountId = itemAccountId;
                    break;
                case StockQueue.StockQueueAction.WriteOffApprove:
                    requisitionItemAccountId = itemAccountId;
                    break;

                default:
                    break;
            }

            return new Tuple<int?, int?>(requisitionItemAccountId, purchaseItemAccountId);
        }


        /// <summary>
        /// For optimisation of performance and readability this method returns a dictionary of instance IDs and their associated Allocation Section
        /// </summary>
        /// <param name="distributions">Collection of StockRequisitionItemDistributions</param>
        /// <returns></returns>
        private Dictionary<int, StockRequisitionItemDistribution> FindItemInstancesInDistributions(IEnumerable<StockRequisitionItemDistribution> distributions)
        {
            // Keyed by StockItemInstanceInfoId, so a caller finds an instance's distribution with
            // one lookup instead of scanning every distribution.
            Dictionary<int, StockRequisitionItemDistribution> dictionary = new Dictionary<int, StockRequisitionItemDistribution>();

            foreach (var allocation in distributions)
            {
                // Distributions with null or empty details add no keys.
                if (allocation.DistributionDetails == null || allocation.DistributionDetails.Count == 0)
                    continue;

                // Dictionary.Add throws ArgumentException if the same instance id appears in two
                // details. Each instance must therefore belong to at most one distribution detail.
                foreach (var instance in allocation.DistributionDetails)
                    dictionary.Add(instance.StockItemInstanceInfoId, allocation);
            }

            return dictionary;
        }

        private bool AreDatesEqual(DateTime date1, DateTime date2)
        {
            // Compares down to the whole second and ignores fractions of a second and
            // DateTimeKind. 10:15:30.100 and 10:15:30.900 count as equal, while 10:15:30.999 and
            // 10:15:31.000 do not.
            return date1.Year == date2.Year && date1.Month == date2.Month && date1.Day == date2.Day
                && date1.Hour == date2.Hour && date1.Minute == date2.Minute && date1.Second == date2.Second;
        }

        /// <summary>
        /// Calculate the status of the Stock Requisition from its line items
        /// </summary>
        protected virtual void DetermineStatus()
        {
            // Goods intake requisitions are always Closed, whatever their quantities.
            if (Type == StockRequisitionType.GoodsIntake)
                Status = StockRequisitionStatus.Closed;
            else
            {
                // Only amendments derive status from quantities, and every other requisition is
                // Unsent.
                if (EditParentId.HasValue)
                {
                    // All is true on an empty collection, so an amendment with no items is Unsent.
                    if (RequisitionItems.All(i => i.QuantitySent == 0))
                    {
                        Status = StockRequisitionStatus.Unsent;
                    }
                    else
                    {
                        // Once nothing remains to send, receipt decides the status: nothing
                        // received gives Sent, everything received gives Closed, and anything
                        // between gives Partial.
                        if (RequisitionItems.All(i => i.QuantityRemainingToSend == 0))
                        {
                            if (RequisitionItems.All(i => i.QuantityReceived == 0))
                            {
                                Status = StockRequisitionStatus.Sent;
                            }
                            else
                            {
                                if (RequisitionItems.All(i => i.QuantityRemainingToReceive == 0))
                                {
                                    Status = StockRequisitionStatus.Closed;
                                }
                                else
                                {
                                    Status = StockRequisitionStatus.Partial;
                                }
                            }

                        }
                        else
                        {
                            // Some item still has quantity to send, so the status is Partial even
                            // if other items are complete.
                            Status = StockRequisitionStatus.Partial;
                        }
                    }
                }
                else
                {
                    Status = StockRequisitionStatus.Unsent;
                }
            }
        }

        /// <summary>
        /// This will match the distributions of the parent requisition if any sent on the current editable requisition
        /// </summary>
        /// <param name="validationMessages"></param>
        /// <returns></returns>
        internal bool DuplicateStockRequisitionItemDistributions(out List<string> validationMessages)
        {
            // Always a fresh list, and at most one message is ever added to it.
            validationMessages = new List<string>();

            // Parent items are loaded first because every query below reads them.
            ParentRequisition.RequisitionItems.Load();

            // Deleted items are parent items whose ItemId no longer appears on the amendment. The
            // query is lazy and runs in the Any check below.
            var deletedItems = ParentRequisition.RequisitionItems.Where(sri1 => !RequisitionItems.Any(sri2 => sri2.ItemId == sri1.ItemId));

            // Dropping an item that has already been sent is refused, and nothing is copied.
            if (deletedItems.Any(i => i.QuantitySent > 0))
            {
                validationMessages.Add(Resources.StockRequisition.EditStockRequisition_RemoveSentItems_Error_Message);
                return false;
            }

            // Items are paired with the parent by ItemId, so items new to the amendment get no
            // copied distributions.
            var remainingItems = RequisitionItems.Where(sri1 => ParentRequisition.RequisitionItems.Any(sri2 => sri2.ItemId == sri1.ItemId));

            foreach (var reqItem in remainingItems)
            {
                // If the parent has several lines with the same ItemId, only the first is copied
                // from.
                var origReqItem = ParentRequisition.RequisitionItems.Where(i => i.ItemId == reqItem.ItemId).FirstOrDefault();

                origReqItem.Distributions.Load();

                // Copying walks the loaded distributions, so a sent item with no distributions
                // adds nothing.
                if (origReqItem.QuantitySent > 0 || origReqItem.Distributions.Any())
                {
                    foreach (var origDist in origReqItem.Distributions)
                    {
                        // The copy points at the amendment's item and keeps the section and
                        // quantity of the original.
                        StockRequisitionItemDistribution dist = new StockRequisitionItemDistribution
                        {
                            StockRequisitionItemId = reqItem.Id,
                            LocationSectionId = origDist.LocationSectionId,
                            Quantity = origDist.Quantity
                        };                       

                        reqItem.Distributions.Add(dist);

                        // A new details collection is made, and each copied detail carries only
                        // the instance id. All copies are added in memory only, and nothing is
                        // saved here.
                        dist.DistributionDetails = new StockRequisitionItemDistributionDetailCollection();

                        origDist.DistributionDetails.Load();

                        foreach (var details in origDist.DistributionDetails)
                        {
                            StockRequisitionItemDistributionDetail dtl = new StockRequisitionItemDistributionDetail
                            {
                                StockItemInstanceInfoId = details.StockItemInstanceInfoId
                            };

                            dist.DistributionDetails.Add(dtl);
                        }
                    }
                }
            }

            // Also true when there was nothing to copy.
            return true;
        }

        #endregion

        #region IApprovable
        /// <summary>
        /// A method that writes an audit trail message to db that describes how the requisition was approved/forwarded
        /// This method also sets the message to display to the user after they approve/forward an approval
        /// </summary>
        /// <param name="approval"></param>
        /// <param name="isFinalApproval"></param>
        /// <param name="isQuickApproval"></param>
        /// <param name="isForward"></param>
        /// <param name="message"></param>
        protected void ApprovalProcessAuditTrail(StockRequisitionApproval approval, bool isFinalApproval, bool isQuickApproval, bool isForward, out string message)
        {
            int approvalOrderNumber = Approvals.Count;
            User currentUser = (User)User.CurrentUser;
            // Counts approvals on the current rule step that are no longer pending.
            int LatestApprovedStepforRule = Approvals.Where(x => x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status != StockRequisitionApproval.ApprovalStatus.Pending).Count();
            // Counts every approval on the requisition, not only those of this step. Zero means
            // this is the first approval, which decides below whether an audit entry is written.
            int currentStepTotalApprovalCount = Approvals.Count;
            // Turns the count into the ordinal shown in the message: a forward adds one, and zero
            // becomes one. Two with no forward stays 2, two with a forward gives 3, and zero gives
            // 1.
            LatestApprovedStepforRule = isForward || LatestApprovedStepforRule == 0 ? LatestApprovedStepforRule + 1 : LatestApprovedStepforRule;

            // Amendment picks "pending changes" wording over "requisition" wording in every
            // template below.
            var Amendment = EditParentId.HasValue ? true : false;

            // The rule is loaded when it does not yet exist here, because the header reads its
            // threshold, process type, step count and approver count.
            if (!CurrentApprovalRuleStep.ApprovalRule.Exists)
                CurrentApprovalRuleStep.ApprovalRule.Load();

            // The header uses the advanced or the standard template according to the application's
            // approval type. The department shows as "All" when the rule has no department name.
            string auditTrailMessage = string.Format(PcApplicationSettings.Instance.ApplicationSettings.SelectedApprovalType == ApplicationSettings.ApprovalType.Advanced ? Resources.Shared.StockAuditTrail_MessageHeader_AdvancedApproval
                      : Resources.Shared.StockAuditTrail_MessageHeader_StandardApproval, (string.IsNullOrEmpty(CurrentApprovalRuleStep.ApprovalRule.DepartmentName)) ? "All" : CurrentApprovalRuleStep.DepartmentName, CurrentApprovalRuleStep.ApprovalRule.Threshold, CurrentApprovalRuleStep.ApprovalRule.ProcessType.ToLocalizedString(), CurrentApprovalRuleStep.ApprovalRule.NumberOfSteps, CurrentApprovalRuleStep.ApprovalRule.NumberOfRequiredApprovers);

            // specific audit trail messages used in body
            string auditTrailMessageSubBody = string.Empty;
            string auditTrailMessageSubBody2 = string.Empty;

            // Ordinal resource keys are built from numbers, e.g. ordinal 3 reads
            // "OrderNumber_3_DisplayName". ResourceManager.GetString returns null for a key with
            // no entry.
            auditTrailMessageSubBody = string.Format(PcApplicationSettings.Instance.ApplicationSettings.SelectedApprovalType == ApplicationSettings.ApprovalType.Advanced ? Resources.Shared.StockAuditTrail_MessageSubBody1_AdvancedApproval
               : Resources.Shared.StockAuditTrail_MessageSubBody1_StandardApproval, Resources.Admin.ResourceManager.GetString($"OrderNumber_{LatestApprovedStepforRule}_DisplayName"), isFinalApproval ? Resources.Shared.AuditTrail_FinalApprove_Display : string.Empty, Resources.Admin.ResourceManager.GetString($"OrderNumber_{CurrentApprovalRuleStep.StepNumber}_DisplayName"));

            // The second part is chosen in steps, each later step replacing the earlier text:
            // forwarded or approved text, then proxy text when acting on someone's behalf, then
            // quick-approve text for a non-forward. A quick proxy approval therefore ends with the
            // quick-approve-proxy template.
            if (isForward)
            {
                auditTrailMessageSubBody2 = string.Format(PcApplicationSettings.Instance.ApplicationSettings.SelectedApprovalType == ApplicationSettings.ApprovalType.Advanced ? Resources.Shared.StockAuditTrail_MessageSubBody2Forwarded_AdvancedApproval
                        : Resources.Shared.StockAuditTrail_MessageSubBody2Forwarded_StandardApproval, Amendment ? Resources.Shared.AuditTrail_PendingChanges_Display : Resources.Shared.AuditTrail_Requisition_Display, IsAutomaticForward ? Resources.Admin.ResourceManager.GetString($"ApprovalRule_ApprovalProcessType_{ApprovalRule.ApprovalProcessType.Automatic.ToString()}CustomName")
                        : Resources.Admin.ResourceManager.GetString($"ApprovalRule_ApprovalProcessType_{ApprovalRule.ApprovalProcessType.Manual.ToString()}CustomName"), currentUser.FullName, approval.UserFullName);
            }
            else
            {
                auditTrailMessageSubBody2 = string.Format(Resources.Shared.StockAuditTrail_MessageSubBody2Approved_DisplayText, Amendment ? Resources.Shared.AuditTrail_PendingChanges_Display : Resources.Shared.AuditTrail_Requisition_Display, currentUser.FullName);
            }

            if (approval.AsProxyOf.HasValue)
            {
                // Under proxy, the automatic or manual process wording appears only with the
                // advanced approval type, and is empty otherwise.
                auditTrailMessageSubBody2 = string.Format(isForward ? Resources.Shared.StockAuditTrail_MessageSubBody2ForwardedProxy_DisplayText : Resources.Shared.StockAuditTrail_MessageSubBody2ApprovedProxy_DisplayText
                , Amendment ? Resources.Shared.AuditTrail_PendingChanges_Display : Resources.Shared.AuditTrail_Requisition_Display, PcApplicationSettings.Instance.ApplicationSettings.SelectedApprovalType == ApplicationSettings.ApprovalType.Advanced ? (IsAutomaticForward ? Resources.Admin.ResourceManager.GetString($"ApprovalRule_ApprovalProcessType_{ApprovalRule.ApprovalProcessType.Automatic.ToString()}CustomName")
                        : Resources.Admin.ResourceManager.GetString($"ApprovalRule_ApprovalProcessType_{ApprovalRule.ApprovalProcessType.Manual.ToString()}CustomName")) : String.Empty, currentUser.FullName, approval.UserFullName, approval.AsProxyOfFullName);

            }

            if (isQuickApproval && !isForward)
            {
                auditTrailMessageSubBody2 = string.Format(approval.AsProxyOf.HasValue ? Resources.Shared.StockAuditTrail_MessageSubBody2QuickApproveProxy_DisplayText
                 : Resources.Shared.StockAuditTrail_MessageSubBody2QuickApprove_DisplayText, Amendment ? Resources.Shared.AuditTrail_PendingChanges_Display : Resources.Shared.AuditTrail_Requisition_Display, currentUser.FullName, approval.AsProxyOfFullName);
            }

            // The returned message is the first part followed by the second part.
            auditTrailMessageSubBody += auditTrailMessageSubBody2;

            // The forwarded-for user is the first entry of ForwardForApprovals, or 0 when that
            // collection is null.
            int ForwardedforUserId = ForwardForApprovals != null ? ForwardForApprovals.First().UserId : 0;

            if (isForward)
            {
                // A forward writes the header as an audit entry only when no approvals exist yet
                // and the approval's user is the forwarded-for user.
                if (approval.UserId == ForwardedforUserId && currentStepTotalApprovalCount == 0)
                {
                    using (StockRequisitionAuditTrail auditTrail = new StockRequisitionAuditTrail(Id, currentUser.Id, currentUser.FullName, null, Amendment ? StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesApproved
                          : StockRequisitionAuditTrail.StockRequisitionEvent.Approved, auditTrailMessage))
                    {
                        auditTrail.Save();
                    }
                }

                // The audit entry holds only the header, while the caller receives the composed
                // body.
                message = auditTrailMessageSubBody;
            }
            else
            {
                // A non-forward writes the header only on the first approval, with the Edited
                // event for amendments and originals alike.
                if (currentStepTotalApprovalCount == 0)
                {
                    using (StockRequisitionAuditTrail auditTrail = new StockRequisitionAuditTrail(Id, currentUser.Id, currentUser.FullName, null, Amendment ? StockRequisitionAuditTrail.StockRequisitionEvent.Edited
                         : StockRequisitionAuditTrail.StockRequisitionEvent.Edited, auditTrailMessage))
                    {
                        auditTrail.Save();
                    }
                }

                message = auditTrailMessageSubBody;
            }
        }

        #region Save methods

        /// <summary>
        /// New requisitions are inserted inside a transaction. An existing one (Id not 0) goes to
        /// Update and leaves validationMessages empty.
        /// </summary>
        public virtual bool Save(out List<string> validationMessages, Guid tempGuid = new Guid())
        {
            validationMessages = new List<string>();

            if (Id != 0)
                return Update();

            string requisitionNumber = string.Empty;

            using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext())
            {
                bool result = false;

                try
                {
                    // A pending edit keeps its number, and anything else gets a generated number.
                    // The generator may put messages into validationMessages.
                    RequisitionNumber = EditStatus == StockRequisitionEditStatus.Pending ? RequisitionNumber : GenerateRequisitionNumber(out validationMessages);

                    // With no number, false is returned before anything is saved.
                    if (string.IsNullOrEmpty(RequisitionNumber))
                        return false;

                    Status = StockRequisitionStatus.StockRequisition;

                    User requestedBy = null;
                    // For a personal requisition the requester is the loaded RequestedBy user, and
                    // otherwise it is the current user.
                    if (Type == StockRequisitionType.Personal)
                    {
                        requestedBy = this.RequestedBy;
                        requestedBy.Load();
                    }
                    else
                    {
                        requestedBy = (User)User.CurrentUser;
                    }

                    SetRequestedBy(requestedBy);

                    // When stock info fails, a general save message is added after any messages
                    // from SetStockInfo, and the transaction is rolled back.
                    if (!SetStockInfo(ref validationMessages))
                    {
                        validationMessages.Add(Resources.StockRequisition.Save_Error_Message);
                        context.Transaction.Rollback();
                        return false;
                    }

                    // Originals are stamped with the current UTC time. Amendments copy the
                    // requester id, names and email from the parent when it loads, so they keep
                    // the original requester.
                    if (!this.EditParentId.HasValue)
                    {
                        this.RequestedDate = DateTime.UtcNow;

                        StockItemCollection items = new StockItemCollection(StockItemCollection.Filter.ByStock, this.RequisitionForStockId);

                        items.Load();
                    }
                    else
                    {
                        var requisition = new StockRequisition(this.EditParentId.Value);
                        if (requisition.Load())
                        {
                            this.RequestedById = requisition.RequestedById;
                            this.requestedFirstName = requisition.RequestedFirstName;
                            this.requestedLastName = requisition.RequestedLastName;
                            this.requestedEmail = requisition.RequestedEmail;
                        }
                    }

                    // The requisition row is saved first, because the audit entry, items and
                    // attribute values below use its Id.
                    result = base.Save();

                    if (!result)
                    {
                        context.Transaction.Rollback();
                        return false;
                    }

                    if (!EditParentId.HasValue)
                    {
                        // The Created entry is written only for originals. It records
                        // RequestedById but names the current user in its text.
                        using (StockRequisitionAuditTrail auditTrail = new StockRequisitionAuditTrail(Id, this.RequestedById, User.CurrentUser.FullName, null, StockRequisitionAuditTrail.StockRequisitionEvent.Created, string.Format(Resources.StockRequisition.AuditTrail_StockRequisitionCreated_Message, User.CurrentUser.FullName)))
                        {
                            auditTrail.Save();
                        }
                    }

                    // Each item is given the new Id and saved. Any failing item rolls back the
                    // whole requisition.
                    foreach (var reqItem in RequisitionItems)
                    {
                        reqItem.StockRequisitionId = Id;

                        // Personal and department items go to the supply location cast to a
                        // delivery location, and other types use DeliveryLocation.
                        var deliveryLocation = Type == StockRequisitionType.Personal || Type == StockRequisitionType.Department
                                ? (DeliveryLocation)SupplyLocation
                                : DeliveryLocation;

                        if (!reqItem.Save(RequisitionNumber, deliveryLocation))
                        {
                            context.Transaction.Rollback();
                            return false;
                        }
                    }

                    // Stock is taken through AddStockItems only for new originals that are not
                    // goods intake, so amendments take no stock here.
                    if (!EditParentId.HasValue)
                    {
                        if (Type != StockRequisitionType.GoodsIntake)
                        {
                            if (!AddStockItems(ref validationMessages))
                            {
                                context.Transaction.Rollback();
                                return false;
                            }
                        }
                    }

                    // Attribute values are tied to the new Id, with new values inserted and
                    // existing ones updated. Their save results are not checked.
                    foreach (ShAttribute attribute in Attributes)
                    {
                        ShSlAttribute attr = (ShSlAttribute)attribute;

                        foreach (var attrValue in attr.GetValues(false))
                        {
                            var value = (ShAttributeValue) attrValue;
                            value.ContainerId = Id;

                            if (value.Id == 0)
                                value.Save();
                            else
                                value.Update();
                        }
                    }

                    // Commits only after every step above has succeeded.
                    context.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    // Any exception rolls back the transaction, adds a general message, is logged
                    // and returns false.
                    context.Transaction.Rollback();
                    validationMessages.Add(Resources.StockRequisition.Save_Error_Message);
                    Logger.Log(ex);
                    return false;
                }

                try
                {
                    // Files are copied only after a committed save. The out argument replaces
                    // validationMessages with the copy's own list.
                    if (result)
                    {
                        this.CopyFromTempToEntityDirectory(tempGuid, out validationMessages);
                    }
                }
                catch (Exception ex)
                {
                    // A failed copy adds a message and is logged, but leaves result unchanged, so
                    // Save still returns true with the requisition committed.
                    validationMessages.Add(Resources.Invoice.Save_Error_Message);
                    Logger.Log(ex);
                }

                return result;
            }
        }
        #endregion

        #endregion
    }
}
