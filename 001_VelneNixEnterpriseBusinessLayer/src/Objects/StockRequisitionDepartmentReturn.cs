/*
 * Models a requisition that returns items from a department's stock to the stock of its delivery
 * location. Save inserts a new requisition in one transaction, together with its items, their
 * distributions, the distribution details, the stock item distribution links and the attribute
 * values. Update compares the edited item list with a fresh copy loaded from the database, then
 * deletes, inserts or rebuilds items to match. Approve records the current user's approval for the
 * current approval rule step. When that approval completes the last step, Approve closes the
 * requisition and calls PostApproveEnqueue, which writes the stock queue rows. SetStockInfo has to
 * run before anything is written, because it fills the from and to stock ids that the queue rows
 * use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// Mapped to the same table as its base StockRequisition, so this return kind is stored as an
    /// ordinary requisition row.
    /// </summary>
    [Table("stockroom.StockRequisition")]
    [UrlPath("StockRequisition/View")]
    [FilePathAttibute("StockRequisitions", 5)]
    public class StockRequisitionDepartmentReturn : StockRequisition
    {
        private const String SCHEME_PREFIX = "P";
        /// <summary>
        /// Supplies this type's constant in place of the base class prefix.
        /// </summary>
        protected override string SchemePrefix
        {
            get { return SCHEME_PREFIX; }
        }

        /// <summary>
        /// Like the other constructors, this one only forwards to the base class and adds no state
        /// of its own.
        /// </summary>
        public StockRequisitionDepartmentReturn() : base()
        {
            
        }

        public StockRequisitionDepartmentReturn(Int32 id) : base (id)
        {
            
        }
        /// <summary>
        /// The filter and its arguments go unchanged to the base filtering constructor.
        /// </summary>
        public StockRequisitionDepartmentReturn(StockRequisition.Filter filter, params object[] args)
            : base(filter, args)
        {
            
        }
        /// <summary>
        /// Builds this return type from an existing requisition instance through the base copy
        /// constructor.
        /// </summary>
        public StockRequisitionDepartmentReturn(StockRequisition requisition) : base(requisition)
        {
            
        }

        
        /// <summary>
        /// Inserts a new requisition with its whole item tree. tempGuid is used only after the
        /// commit succeeds, when it is passed to CopyFromTempToEntityDirectory.
        /// </summary>
        public override Boolean Save(out List<String> validationMessages, Guid tempGuid = default(Guid))
        {
            validationMessages = new List<String>();
            
            // A requisition that is already stored is not inserted again. The parameterless Update
            // is called and its result returned, and validationMessages stays empty.
            if (Id != 0)
                return Update();

            String attrbuteMessage = String.Empty;
            using (var transaction = DatabaseAccessContext.CreateTransactionContext())
            {
                Boolean result = false;
                try
                {
                    // A pending edit keeps its existing RequisitionNumber. Any other edit status
                    // gets a new number from GenerateGenericRequisitionNumber, which may also fill
                    // validationMessages. An empty number ends the save before any row is written.
                    requisitionNumber = EditStatus != StockRequisitionEditStatus.Pending ? GenerateGenericRequisitionNumber(out validationMessages) : RequisitionNumber;
                    if (String.IsNullOrEmpty(requisitionNumber))
                        return false;

                    // A new return always starts in the StockRequisition status. Approve accepts
                    // this status, as well as Forwarded.
                    Status = StockRequisitionStatus.StockRequisition;

                    User user = (User)User.CurrentUser;
                    // The requester is the user currently signed in, and RequestedById then feeds
                    // the audit trail below.
                    SetRequestedBy(user);

                    

                    // SetStockInfo resolves the department stock and the delivery location stock
                    // into RequisitionFromStockId and RequisitionForStockId before the header is
                    // saved. If it fails, its own messages are followed by the generic save
                    // message and the transaction is rolled back.
                    if (!SetStockInfo(ref validationMessages))
                    {
                        validationMessages.Add(Local.GetString("StockRequisition", "Save_Error_Message"));
                        transaction.Transaction.Rollback();
                        return false;
                    }


                    // The request time is stored in UTC, like every other timestamp this class
                    // writes.
                    requestedDate = DateTime.UtcNow;
                    
                    // The header row is saved first so that Id gets a value. The audit trail, the
                    // items and the attribute values below all use that Id as their parent key.
                    this.Save();
                    // The audit entry records the creation event with the creator's full name
                    // formatted into the localized message.
                    using (StockRequisitionAuditTrail auditTrail = new StockRequisitionAuditTrail(Id, RequestedById, User.CurrentUser.FullName, null, StockRequisitionAuditTrail.StockRequisitionEvent.Created, String.Format(Local.GetString("StockRequisition", "AuditTrail_StockRequisitionCreated_Message"), User.CurrentUser.FullName)))
                    {
                        auditTrail.Save();
                        
                    }

                    // Child rows are saved from the top down: the item, then each of its
                    // distributions, then that distribution's details and its
                    // StockItemDistribution link. Each row takes the Id its parent has just been
                    // given.
                    foreach (StockRequisitionItem item in RequisitionItems)
                    {
                        item.StockRequisitionId = Id;
                        item.Save();

                        foreach (StockRequisitionItemDistribution distribution in item.Distributions)
                        {
                            distribution.StockRequisitionItemId = item.Id;
                            // Each distribution stores the whole item quantity. For example, an
                            // item of 5 with two distributions saves 5 on both.
                            distribution.Quantity = item.Quantity;
                            distribution.Save();
                            foreach (StockRequisitionItemDistributionDetail detail in distribution.DistributionDetails)
                            {
                                detail.StockRequisitionItemDistributionId = distribution.Id;
                                detail.Save();
                            }

                            // The link row points back to the distribution that was just saved, so
                            // it is written after distribution.Save.
                            distribution.StockItemDistribution.StockRequisitionItemDistributionId = distribution.Id;
                            distribution.StockItemDistribution.Save();
                        }
                    }

                    // Each attribute is cast to ShSlAttribute. An attribute of another type throws
                    // InvalidCastException, and the catch below turns that into a rollback and
                    // false.
                    foreach (ShAttribute attribute in Attributes)
                    {
                        ShSlAttribute slAttr = (ShSlAttribute)attribute;
                        foreach (ShSlAttributeValue attrbuteVal in slAttr.GetValues(false))
                        {
                            VelneNix.Shared.BusinessLayer.Attributes.Objects.ShAttributeValue value =
                                (VelneNix.Shared.BusinessLayer.Attributes.Objects.ShAttributeValue)attrbuteVal;

                            // Values are tied to the new requisition Id. A value with Id 0 is
                            // inserted, and any other value is updated.
                            value.ContainerId = Id;
                            if (value.Id == 0)
                                value.Save();
                            else
                                value.Update();
                        }
                    }

                    // The database work is committed before the file copy. A failure in the copy
                    // therefore cannot undo the saved requisition.
                    transaction.Transaction.Commit();
                    result = true;
                    
                }
                catch (Exception ex)
                {
                    transaction.Transaction.Rollback();
                    validationMessages.Add(Local.GetString("StockRequisition", "Save_Error_Message"));
                    Logger.Log(ex);
                    return false;
                }

                // The file copy runs outside the transaction. If it throws, the error is logged
                // and a message is added, but result stays true. CopyFromTempToEntityDirectory
                // also replaces validationMessages through its out parameter.
                try
                {
                    if (result)
                    {
                        this.CopyFromTempToEntityDirectory(tempGuid, out validationMessages);
                    }
                }
                catch (Exception ex)
                {
                    validationMessages.Add(Local.GetString("Invoice", "Save_Error_Message"));
                    Logger.Log(ex);
                }

                return result;
            }

        }
        /// <summary>
        /// Reconciles the edited items with the stored ones. It first checks that the requisition
        /// exists and loads a second copy by Id. In one transaction it then deletes the trees of
        /// removed items, inserts new items and rebuilds the distributions of the items that
        /// remain.
        /// </summary>
        public override Boolean Update(out List<String> validationMessages)
        {
            validationMessages = new List<String>();

            User user = (User) User.CurrentUser;


            // An Update for a requisition that is not stored fails at once with the not-exists
            // message, before any transaction is opened.
            if (!Exists)
            {
                validationMessages.Add(Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return false;
            }

            // A separate instance is loaded so that the stored state can be compared with the
            // edits held in this instance.
            var requisition = new StockRequisitionDepartmentReturn(Id);
            if (!requisition.Load())
            {
                validationMessages.Add(Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return false;
            }
            // The stored items must be loaded before the three queries below run. Those queries
            // are lazy and are only evaluated in the foreach loops inside the transaction.
            requisition.RequisitionItems.Load();

            // Removed items are stored items with no match in the edited list under
            // PrimaryEqualityComparer. New items are edited items whose UniqueId finds nothing in
            // the stored collection. Kept items are edited items that do have a stored match. For
            // example, stored {A,B} and edited {B,C} give removed A, new C and kept B, when
            // UniqueId and the comparer identify the same items.
            var removedItems = requisition.RequisitionItems.Except(RequisitionItems, new StockRequisitionItem.PrimaryEqualityComparer());
            var newItems = RequisitionItems.Where(item => requisition.RequisitionItems[item.UniqueId] == null);
            var updatedItems = RequisitionItems.Intersect(requisition.RequisitionItems, new StockRequisitionItem.PrimaryEqualityComparer());


            using (var transaction = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // As in Save, the stock ids are filled before the header is written. If this
                    // fails, the transaction is rolled back.
                    if (!SetStockInfo(ref validationMessages))
                    {
                        validationMessages.Add(Local.GetString("StockRequisition", "Save_Error_Message"));
                        transaction.Transaction.Rollback();
                        return false;
                    }
                    // The header row is updated before its children. The audit entry is written
                    // next with the Updated event.
                    this.Update();
                    using (StockRequisitionAuditTrail auditTrail = new StockRequisitionAuditTrail(this.Id, RequestedById, user.FullName, null, StockRequisitionAuditTrail.StockRequisitionEvent.Updated, String.Format(Local.GetString("StockRequisition", "AuditTrail_StockRequisitionUpdated_Message"), user.FullName)))
                    {
                        auditTrail.Save();
                    }

                    //Remove removed items
                    foreach (StockRequisitionItem item in removedItems)
                    {
                        // Distributions and their details are loaded only when their collection is
                        // empty, so collections already filled in memory are used as they are.
                        if(item.Distributions.Count == 0)
                            item.Distributions.Load();

                        // Deletion runs from the bottom up. Details come first, then the
                        // StockItemDistribution link, then the distribution, and the item last, so
                        // no row is deleted while a child still refers to it.
                        foreach (StockRequisitionItemDistribution distribution in item.Distributions)
                        {
                            if (distribution.DistributionDetails.Count == 0)
                            {
                                distribution.DistributionDetails.Load();
                            }
                            foreach (StockRequisitionItemDistributionDetail detail in distribution.DistributionDetails)
                            {
                                detail.Delete();
                            }

                            // The link row is loaded before it is deleted, since the distribution
                            // may only carry an unloaded reference.
                            distribution.StockItemDistribution.Load();
                            distribution.StockItemDistribution.Delete();

                            distribution.Delete();
                        }

                        item.Delete();
                    }
                    //Add new items
                    foreach (var item in newItems)
                    {
                        // New items are written exactly as in Save. The item gets the requisition
                        // Id, its distributions get the item Id and the full item quantity, and
                        // the details and links follow.
                        item.StockRequisitionId = Id;

                        item.Save();
                        foreach (StockRequisitionItemDistribution distribution in item.Distributions)
                        {
                            distribution.StockRequisitionItemId = item.Id;
                            distribution.Quantity = item.Quantity;
                            distribution.Save();
                            foreach (StockRequisitionItemDistributionDetail detail in distribution.DistributionDetails)
                            {
                                detail.StockRequisitionItemDistributionId = distribution.Id;
                                detail.Save();
                            }

                            distribution.StockItemDistribution.StockRequisitionItemDistributionId = distribution.Id;
                            distribution.StockItemDistribution.Save();
                        }
                    }
                    //Update changed items
                    foreach (var item in updatedItems)
                    {
                        // Kept items take the authorization date, the previous revision link and
                        // the sent and received quantities from the stored copy. An edit therefore
                        // cannot change these fields.
                        var requestItem = requisition.RequisitionItems.First(item1 => item1.Id == item.Id);
                        item.DateAuthorized = requestItem.DateAuthorized;
                        item.PreviousRevisionId = requestItem.PreviousRevisionId;
                        item.QuantitySent = requestItem.QuantitySent;
                        item.QuantityReceived = requestItem.QuantityReceived;
                        item.StockRequisitionId = Id;


                        // The stored distributions of a kept item are removed in full, including
                        // details and links. The edited distributions are then written again, so
                        // there is no diff at the level of individual distributions.
                        if(requestItem.Distributions.Count == 0)
                            requestItem.Distributions.Load();

                        foreach (StockRequisitionItemDistribution distribution in requestItem.Distributions)
                        {
                            if (distribution.DistributionDetails.Count == 0)
                            {
                                distribution.DistributionDetails.Load();
                            }
                            foreach (StockRequisitionItemDistributionDetail detail in distribution.DistributionDetails)
                            {
                                detail.Delete();
                            }

                            distribution.StockItemDistribution.Load();
                            distribution.StockItemDistribution.Delete();

                            distribution.Delete();
                        }

                        
                        // The edited distributions are written with the item Id and the whole item
                        // quantity, the same way as for new items.
                        foreach (StockRequisitionItemDistribution distribution in item.Distributions)
                        {
                            distribution.StockRequisitionItemId = item.Id;
                            distribution.Quantity = item.Quantity;
                            distribution.Save();
                            foreach (StockRequisitionItemDistributionDetail detail in distribution.DistributionDetails)
                            {
                                detail.StockRequisitionItemDistributionId = distribution.Id;
                                detail.Save();
                            }

                            distribution.StockItemDistribution.StockRequisitionItemDistributionId = distribution.Id;
                            distribution.StockItemDistribution.Save();
                        }
                        // The item row itself is updated last, carrying the fields copied from the
                        // stored copy above.
                        item.Update();
                    }

                    // Attribute values are written as in Save, insert when Id is 0 and update
                    // otherwise, but ContainerId is not assigned here.
                    foreach (ShAttribute attribute in Attributes)
                    {
                        ShSlAttribute slAttr = (ShSlAttribute)attribute;
                        foreach (ShSlAttributeValue attrbuteVal in slAttr.GetValues(false))
                        {
                            VelneNix.Shared.BusinessLayer.Attributes.Objects.ShAttributeValue value =
                                (VelneNix.Shared.BusinessLayer.Attributes.Objects.ShAttributeValue)attrbuteVal;

                            if (value.Id == 0)
                                value.Save();
                            else
                                value.Update();
                        }
                    }
                    transaction.Transaction.Commit();
                }
                catch (Exception e)
                {
                    // Any exception in the block undoes every delete, insert and update above. The
                    // generic model update message is returned, not the requisition one.
                    transaction.Transaction.Rollback();
                    validationMessages.Add(Local.GetString("Model", "Update_Error_Message"));
                    Logger.Log(e);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Records one approval by the current user for CurrentApprovalRuleStep. It returns
        /// Authorize when that approval completes the last step, which closes the requisition and
        /// queues the stock movement. It returns Success when the approval only moves the process
        /// forward. Failed checks return other results before any transaction starts.
        /// </summary>
        public override ApproveValidationResult Approve(out List<String> validationMessages)
        {
            validationMessages = new List<String>();

            if (!Exists)
            {
                validationMessages.Add(Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return ApproveValidationResult.Error;
            }

            User user = (User)User.CurrentUser;

            // Only a new requisition or a forwarded one can be approved. Every other status
            // returns StatusNotCorrect.
            if ((Status != StockRequisitionStatus.Forwarded) && (Status != StockRequisitionStatus.StockRequisition))
            {
                validationMessages.Add(Local.GetString("StockRequisition", "Approve_StatusNotCorrect_Message"));
                return ApproveValidationResult.StatusNotCorrect;
            }          

            // With no current step yet, GetNextApprovalRuleStep is called with null to get the
            // first step. If there is still none, no approval rule applies and Error is returned.
            if (CurrentApprovalRuleStep == null)
            {
                CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);
                if (CurrentApprovalRuleStep == null)
                {
                    validationMessages.Add(Local.GetString("StockRequisition", "StockRequisition_NoApprovalRule_DisplayName"));
                    return ApproveValidationResult.Error;
                }
            }

            // Approvals are reloaded, so the checks below and the reuse of Forwarded rows rely on
            // stored data.
            Approvals.Load();

            // A user has already approved this step only if they have an Approved row for it and
            // no Forwarded row for it. A Forwarded row for the same user and step still lets them
            // approve, and that row is switched to Approved further down.
            if (Approvals != null && Approvals.Count(x => x.UserId == user.Id) > 0)
            {
                if (Approvals.Where(x => x.UserId == user.Id &&
                    x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status == StockRequisitionApproval.ApprovalStatus.Approved).Any() &&
                    !Approvals.Where(x => x.UserId == user.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).Any())
                {
                    validationMessages.Add(Local.GetString("StockRequisition", "Approve_AllreadyApproved_Message"));
                    return ApproveValidationResult.AlreadyApproved;
                }
            }

            // The rights check depends on the step type. Material and Capital steps use
            // CanApproveSpecific with that type, Generic steps use CanApprove, and any other type
            // skips the check.
            switch (CurrentApprovalRuleStep.StepType)
            {
                case ApprovalRule.ApprovalRuleType.Material:
                case ApprovalRule.ApprovalRuleType.Capital:
                    {
                        if (!CanApproveSpecific(CurrentApprovalRuleStep.StepType))
                        {
                            validationMessages.Add(Local.GetString("StockRequisition", "Approve_NoApprovalRights_Message"));
                            return ApproveValidationResult.HasNoApprovalRights;
                        }
                    }
                    break;
                case ApprovalRule.ApprovalRuleType.Generic:
                    {
                        if (!CanApprove())
                        {
                            validationMessages.Add(Local.GetString("StockRequisition", "Approve_NoApprovalRights_Message"));
                            return ApproveValidationResult.HasNoApprovalRights;
                        }
                    }
                    break;
                default: break;
            }


            using (var transaction = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // isLastApprovalInStep is a field, set here from CheckIsLastApprovalInStep.
                    // Together with the last-step check, it decides between the final path and the
                    // forwarding path.
                    isLastApprovalInStep = CheckIsLastApprovalInStep();
                    bool isLastStepInApprovalRule = this.CheckIsLastStepInApprovalRule();

                    // The final approval of the last step closes the requisition and queues the
                    // stock movement, all in this transaction.
                    if (isLastStepInApprovalRule && isLastApprovalInStep)
                    {
                        // GenerateGroupNumber replaces validationMessages through its out
                        // parameter. An empty group number ends with Error.
                        GroupNumber = GenerateGroupNumber(out validationMessages);
                        if (String.IsNullOrEmpty(GroupNumber))
                        {
                            return ApproveValidationResult.Error;
                        }
                        if (CurrentApprovalRuleStep == null)
                        {
                            CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);
                        }


                        // Items are loaded only when the collection is empty. Every item then gets
                        // the same UTC authorization time.
                        if (RequisitionItems.Count() == 0)
                            RequisitionItems.Load();

                        foreach (StockRequisitionItem item in RequisitionItems)
                        {
                            item.DateAuthorized = DateTime.UtcNow;
                            item.Update();
                        }
                        // The edit status becomes Current and the current user is recorded as the
                        // authorizer.
                        EditStatus = StockRequisitionEditStatus.Current;
                        SetAuthorizedBy(user);

                        // Closed together with a Pending queue status marks the requisition for
                        // the stock queue rows that PostApproveEnqueue writes below.
                        Status = StockRequisitionStatus.Closed;
                        StockQueueStatus = QueueStatus.Pending;

                        Update();

                        StockRequisitionApproval approval;

                        // The approval row is written in one of two ways. If the user already has
                        // a Forwarded row for this step, that row is switched to Approved.
                        // Otherwise a new Approved row is created for the step.
                        if (CurrentApprovalRuleStep == null)
                        {
                            var step = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);
                            approval = new StockRequisitionApproval
                            {
                                StockRequisitionId = Id,
                                ApplicationId = 2,
                                Status = StockRequisitionApproval.ApprovalStatus.Approved,
                                ApprovalRuleStepId = step.Id,
                                UserId = User.CurrentUser.Id,
                                ApprovalType = step.StepType,
                                Date = DateTime.UtcNow

                            };
                            approval.Save();
                        }
                        else
                        {
                            approval = Approvals.Where(x => x.UserId == User.CurrentUser.Id &&
                                                                 x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id &&
                                                                 x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).FirstOrDefault();
                            if (approval != null)
                            {
                                // The Forwarded row is loaded when it is not marked as existing,
                                // so that Update writes onto the stored record.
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

                        // The step's approval rule is loaded before ApprovalProcessAuditTrail is
                        // called, which builds the audit text into result.
                        CurrentApprovalRuleStep.ApprovalRule.Load();
                        string result = String.Empty;
                        ApprovalProcessAuditTrail(approval, isLastStepInApprovalRule && isLastApprovalInStep, false, false, out result);
                        // A requisition with no EditParentId logs Approved. An approved pending
                        // edit logs PendingChangesApproved.
                        using (StockRequisitionAuditTrail auditTrail = new StockRequisitionAuditTrail(Id, user.Id, user.FullName, null, EditParentId == null ? StockRequisitionAuditTrail.StockRequisitionEvent.Approved : StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesApproved, result))
                        {
                            auditTrail.Save();
                        }

                        // Forwarded rows of other users for this step are archived because the
                        // step is finished. ToList takes a copy before the rows are changed.
                        foreach (StockRequisitionApproval appr in Approvals.Where(x => x.UserId != User.CurrentUser.Id &&
                                                                                        x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id &&
                                                                                        x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).ToList())
                        {
                            appr.Status = StockRequisitionApproval.ApprovalStatus.Archived;
                            appr.Update();
                        }

                        // The queue rows are written inside the same transaction. If any of them
                        // fails, the rollback also undoes the Closed status and the approval row.
                        if (!PostApproveEnqueue(ref validationMessages))
                        {
                            transaction.Transaction.Rollback();
                            return ApproveValidationResult.Error;
                        }

                        transaction.Transaction.Commit();

                        return ApproveValidationResult.Authorize;
                    }

                    // This is the forwarding path: the approval is recorded, but the rule still
                    // needs more approvals or more steps.
                    StockRequisitionApproval stockRequisitionApproval;
                    if (CurrentApprovalRuleStep == null)
                    {
                        CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);
                        stockRequisitionApproval = new StockRequisitionApproval
                        {
                            StockRequisitionId = Id,
                            ApplicationId = 2,
                            Status = StockRequisitionApproval.ApprovalStatus.Approved,
                            ApprovalRuleStepId = CurrentApprovalRuleStep.Id,
                            UserId = User.CurrentUser.Id,
                            ApprovalType = CurrentApprovalRuleStep.StepType,
                            Date = DateTime.UtcNow
                        };
                        stockRequisitionApproval.Save();
                    }
                    else
                    {
                        stockRequisitionApproval = Approvals.Where(x => x.UserId == User.CurrentUser.Id &&
                                                                         x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id &&
                                                                         x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).FirstOrDefault();
                        if (stockRequisitionApproval != null)
                        {
                            if (!stockRequisitionApproval.Exists)
                                stockRequisitionApproval.Load();

                            stockRequisitionApproval.Status = StockRequisitionApproval.ApprovalStatus.Approved;
                            stockRequisitionApproval.Update();
                        }
                        else
                        {
                            stockRequisitionApproval = new StockRequisitionApproval
                            {
                                StockRequisitionId = Id,
                                ApplicationId = 2,
                                Status = StockRequisitionApproval.ApprovalStatus.Approved,
                                ApprovalRuleStepId = CurrentApprovalRuleStep.Id,
                                UserId = User.CurrentUser.Id,
                                ApprovalType = CurrentApprovalRuleStep.StepType,
                                Date = DateTime.UtcNow
                            };
                            stockRequisitionApproval.Save();
                        }
                    }
                    if (RequisitionItems.Count() == 0)
                        RequisitionItems.Load();

                    // A partly approved requisition is kept in Forwarded, so a later Approve
                    // passes the status check.
                    if (Status != StockRequisitionStatus.Forwarded)
                        Status = StockRequisitionStatus.Forwarded;

                    CurrentApprovalRuleStep.ApprovalRule.Load();
                    string result2 = String.Empty;

                    // Proxy and direct approvals both write an Approved audit entry. The final
                    // flag passed here is always false, because the final case has already
                    // returned above.
                    if (!stockRequisitionApproval.AsProxyOf.HasValue)
                    {
                        ApprovalProcessAuditTrail(stockRequisitionApproval, isLastStepInApprovalRule && isLastApprovalInStep, false, false, out result2);
                        using (StockRequisitionAuditTrail auditTrail = new StockRequisitionAuditTrail(Id, user.Id, user.FullName, null,
                            StockRequisitionAuditTrail.StockRequisitionEvent.Approved,
                            result2))
                        {
                            auditTrail.Save();
                        }
                    }
                    else
                    {
                        ApprovalProcessAuditTrail(stockRequisitionApproval, isLastStepInApprovalRule && isLastApprovalInStep, false, false, out result2);
                        using (var auditTrail = new StockRequisitionAuditTrail(Id, user.Id, user.FullName,
                            null,
                            StockRequisitionAuditTrail.StockRequisitionEvent.Approved,
                            result2))
                        {
                            auditTrail.Save();
                        }
                    }

                    // Other users' Forwarded rows are archived only when this approval completes
                    // the step.
                    if (isLastApprovalInStep)
                    {
                        foreach (StockRequisitionApproval appr in Approvals.Where(x => x.UserId != User.CurrentUser.Id &&
                                                                                        x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id &&
                                                                                        x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).ToList())
                        {
                            appr.Status = StockRequisitionApproval.ApprovalStatus.Archived;
                            appr.Update();
                        }
                    }

                    // The requisition moves on to the next rule step once the current step is
                    // complete.
                    if (isLastApprovalInStep || CurrentApprovalRuleStep == null)
                    {
                        CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);
                    }

                    // The parameterless Update stores the Forwarded status and the new
                    // CurrentApprovalRuleStep before the commit.
                    Update();

                    transaction.Transaction.Commit();

                    return ApproveValidationResult.Success;
                }
                catch (Exception e)
                {
                    transaction.Transaction.Rollback();
                    validationMessages.Add(Local.GetString("StockRequisition", "ApproveStockRequisition_Error_Message"));
                    Logger.Log(e);
                    return ApproveValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Rejection needs no return-specific handling and is passed to the base class.
        /// </summary>
        public override ApproveValidationResult Reject(out List<String> validationMessages, string comment)
        {
            return base.Reject(out validationMessages, comment);
        }

        /// <summary>
        /// Turns an approved return into stock queue rows. It writes one main StockQueueDocument,
        /// one StockQueue per item, one StockQueueDistribution per item distribution and one
        /// StockQueueDistributionDetails per distribution detail. It returns false at the first row
        /// that fails to save, and the caller rolls back.
        /// </summary>
        protected override Boolean PostApproveEnqueue(ref List<String> validationMessages)
        {
            // The stock ids are resolved again, because each queue entry uses
            // RequisitionFromStockId and RequisitionForStockId.
            if (!SetStockInfo(ref validationMessages))
                return false;

            // Distinct unit ids are joined into one comma-separated filter and loaded in a single
            // query. For example, items with units 3, 3 and 7 give "3,7".
            String unitOfMeasureIds = String.Join(",", RequisitionItems.Select(a => a.UnitOfMeasureId).Distinct().ToArray());
            var unitOfMeasureCollection = new UnitOfMeasureCollection(UnitOfMeasureCollection.Filter.ByIdCollection, unitOfMeasureIds);
            unitOfMeasureCollection.Load();

            // All item distributions are flattened. Their distinct StockItemDistributionIds are
            // joined the same way and loaded once, for the lookups further down.
            var distributions = RequisitionItems.Select(item => item.Distributions).SelectMany(x => x);
            var itemDistributions = new StockItemDistributionCollection(StockItemDistributionCollection.Filter.ByIdCollection,
                                                                        String.Join(",", distributions.Select(distribution => distribution.StockItemDistributionId.ToString()).Distinct()));
            itemDistributions.Load();

            //Setting document
            var document = new StockQueueDocument
            {
                CreatedOn = DateTime.UtcNow,
                ObjectId = Id,
                ObjectType = EntityType.StockRequisition,
                DocumentType = StockQueueDocument.InventoryDocumentType.ReturnForDepartment,
                StockQueueAction = StockQueue.StockQueueAction.ReturnForDepartmentApprove,
                IsMainDocument = true
            };
            // The document is saved first so that every queue entry can reference its Id.
            document.Save();

            foreach (var item in RequisitionItems)
            {
                // If no loaded unit matches, reading unit.Id throws, and the exception reaches
                // Approve's catch.
                var unit = unitOfMeasureCollection.Where(x => x.Id == item.UnitOfMeasureId).FirstOrDefault();
                // The base quantity is the item quantity multiplied by the unit's
                // RateOfConversion. For example, 4 units with a rate of 12 give 48 in the base
                // unit.
                var queue = new StockQueue(StockQueue.StockQueueAction.ReturnForDepartmentApprove,
                    RequisitionForStockId, RequisitionFromStockId, item.ItemId.Value, item.Quantity,
                    unit.Id, item.Quantity * unit.RateOfConversion, unit.BaseUnitOfMeasureId,
                    item.Id,null,null,null,null,null,Id)
                {
                    StockQueueDocumentId = document.Id,
                    ObjectLineItemId = item.Id
                };
                // The finally block disposes the queue on every path, including the early false
                // returns.
                try
                {
                    
                    if (!queue.Save())
                    {
                        validationMessages.Add(Local.GetString("StockRequisition", "StockRequisition_StockQueueUpdateReceive_Message"));
                        return false;
                    }

                    
                    // The department of the from-stock and the delivery location of the for-stock
                    // are loaded for the event comment texts. A stock without a department or
                    // location id throws at .Value.
                    var stock = new Stock(RequisitionFromStockId);
                    stock.Load();
                    var department = new Department(stock.DepartmentId.Value);
                    department.Load();
                    
                    var requisitionFor = new Stock(RequisitionForStockId);
                    requisitionFor.Load();
                    var deliveryLocation = new DeliveryLocation(requisitionFor.LocationId.Value);
                    deliveryLocation.Load();
                    foreach (StockRequisitionItemDistribution distribution in item.Distributions)
                    {
                        distribution.StockItemDistribution.Load();
                        // The matching StockItemDistribution comes from the collection preloaded
                        // above, and its StockItemBatchId supplies the batch of the queued
                        // distribution.
                        StockItemDistribution itemDistribution = itemDistributions.FirstOrDefault(x => x.Id == distribution.StockItemDistribution.StockItemDistributionId);
                        // Each distribution is queued, with its batch, the section it goes into and the
                        // department return event; its instance details, when it has any, go with it.
                        // The queued quantity is the whole item quantity, matching how
                        // distributions were saved with the item quantity.
                        decimal qty = item.Quantity;

                        // The delivery location and its sections are reloaded for each
                        // distribution. This is how a root section created in an earlier pass is
                        // found again.
                        this.DeliveryLocation.Load();
                        this.DeliveryLocation.LocationSections.Load();

                        LocationSection section = this.DeliveryLocation.LocationSections.FirstOrDefault(x => x.IsRoot);
                        // With no root section, a default one is created with localized name and
                        // description, zero coordinates, active and root. It is saved and added to
                        // the collection.
                        if (section == null)
                        {
                            section = new LocationSection();
                            section.LocationId = this.DeliveryLocation.Id;
                            section.Name = Local.GetString("Admin", "Location_LocationSection_DefaultName");
                            section.Description = Local.GetString("Admin", "Location_LocationSection_DefaultDescription");
                            section.Coordinate1 = 0;
                            section.Coordinate2 = 0;
                            section.Coordinate3 = 0;
                            section.IsActive = true;
                            section.IsRoot = true;
                            section.Save();

                            this.DeliveryLocation.LocationSections.Add(section);
                        }

                        // The queued distribution records who made the return, which section
                        // receives it, the source item account, and the quantity in both the item
                        // unit and the base unit, under the ReturnFromDepartment event.
                        var distributionQueue = new StockQueueDistribution
                        {
                            StockQueueId = queue.Id,
                            DepartmentId = DepartmentId,
                            UserId = ((User)User.CurrentUser).Id,
                            UserName = ((User)User.CurrentUser).FullName,
                            LocationSectionId = section.Id,
                            StockItemDistributionId = itemDistribution.Id,
                            FromItemAccountId = distribution.ItemAccountId,
                            BaseUOMQuantity = qty * unit.RateOfConversion,
                            Quantity = qty,
                            BaseUnitOfMeasureId = unit.BaseUnitOfMeasureId,
                            UnitOfMeasureId = unit.Id,
                            EventId = (Int32)StockAuditTrail.StockEvent.ReturnFromDepartment,
                            EventDate = DateTime.UtcNow,
                            EventSystemComment = String.Format(Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_ReturnFromDepartment"), department.Name, qty, deliveryLocation.Name, RequisitionNumber),
                            StockItemBatchId = itemDistribution.StockItemBatchId.Value
                        };

                        
                        
                        if (!distributionQueue.Save())
                        {
                            validationMessages.Add(Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailAdd_Message"));
                            return false;
                        }

                        
                        
                        // Each instance detail of the distribution gets its own queued row linked
                        // to the saved distribution queue. A distribution without details writes
                        // none.
                        foreach (StockRequisitionItemDistributionDetail distributionDetail in distribution.DistributionDetails)
                        {
                            var detailsQueue = new StockQueueDistributionDetails
                            {
                                StockItemInstanceInfoId = distributionDetail.StockItemInstanceInfoId,
                                StockQueueDistributionId = distributionQueue.Id,
                                EventSystemComment = String.Format(Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_ReturnFromDepartmentInstance"), department.Name, deliveryLocation.Name, RequisitionNumber)
                            };

                            if (!detailsQueue.Save())
                            {
                                validationMessages.Add(Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailAdd_Message"));
                                return false;
                            }
                        }
                    }
                }
                finally
                {
                    queue.Dispose();
                }
            }

            return true;
        }

        /// <summary>
        /// Both Cancel overloads and Forward keep the base behavior unchanged.
        /// </summary>
        public override Boolean Cancel(String reasonForCancelling, out List<String> validationMessages)
        {
            return base.Cancel(reasonForCancelling, out validationMessages);
        }
        public override ApproveValidationResult Cancel(out List<String> validationMessages, String reasonForCancelling)
        {
            return base.Cancel(out validationMessages, reasonForCancelling);
        }

        public override ForwardValidationResult Forward(out List<String> validationMessages, String comment)
        {
            return base.Forward(out validationMessages, comment);
        }

        /// <summary>
        /// The items go back from the department's stock into the stock of the location they are
        /// returned to (the delivery location); EnsureStock makes either one when missing.
        /// </summary>
        protected override bool SetStockInfo(ref List<string> validationMessages)
        {
            Stock from = Stock.EnsureStock(Stock.Filter.ByDepartment, this.DepartmentId, ref validationMessages);
            Stock to = Stock.EnsureStock(Stock.Filter.ByLocation, this.DeliveryLocationId, ref validationMessages);
            // A missing stock on either side returns false. Otherwise the result requires
            // validationMessages to be empty, so messages added before this call also make it
            // fail.
            if (from == null || to == null)
                return false;

            this.RequisitionFromStockId = from.Id;
            this.RequisitionForStockId = to.Id;
            return validationMessages.Count == 0;
        }

        /// <summary>
        /// Adds up the requested quantity per ItemId, skipping lines whose quantity is not positive
        /// and lines with no ItemId. Each total is then compared with the ActualQuantity of the
        /// matching stock item. For example, two lines of item 12 with 3 and 4 make 7. With 5 in
        /// stock, a message is added with the first line's name and 5.
        /// </summary>
        protected Boolean CheckItemQuantities(StockItemCollection currentStockItems, ref List<String> validationMessages)
        {
            Dictionary<Int32, Decimal> itemQuantities = new Dictionary<int, decimal>();
            Dictionary<Int32, String> itemNames = new Dictionary<Int32, String>();
            foreach (StockRequisitionItem item in RequisitionItems)
            {
                if (item.Quantity > 0 && item.ItemId != null)
                {
                    if (!itemQuantities.ContainsKey((Int32)item.ItemId))
                    {
                        itemQuantities.Add((Int32)item.ItemId, item.Quantity);
                        itemNames.Add((Int32)item.ItemId, item.Name);
                    }
                    else
                        itemQuantities[(Int32)item.ItemId] += item.Quantity;
                }
            }
            foreach (var item in itemQuantities)
            {
                var stockItem = currentStockItems.FirstOrDefault(x => x.ItemId == item.Key);
                if (stockItem == null || stockItem.ActualQuantity < item.Value)
                {
                    // The resource key includes the value of Type twice. A missing stock item is
                    // reported with an available quantity of 0.
                    validationMessages.Add(String.Format(Local.GetString("StockRequisition", String.Format("{0}StockRequisition_{0}ItemQuantityTooLarge_Message", Type.ToString())),
                                itemNames[item.Key],
                                stockItem == null ? 0M : stockItem.ActualQuantity));
                }
            }

            // The result counts every message in the list, including any that were there before
            // this check.
            return validationMessages.Count == 0;
        }

        
    }
}
