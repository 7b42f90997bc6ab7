/*
 * Records a requisition that moves stock items from a requester's own stock back into the stock of
 * a delivery location. It persists the requisition with its item, distribution, detail and
 * attribute rows inside database transactions, and walks it through approval rule steps. Save
 * inserts a new record. Update compares the edited item list with a freshly loaded stored copy and
 * deletes, inserts or rewrites rows to match. Approve records the current user's approval and
 * advances the step; on the last approval of the last step it closes the requisition and calls
 * PostApproveEnqueue, which writes stock queue rows for every item. SetStockInfo must run before
 * saving or enqueueing, because it fills the from and for stock ids those steps store and read.
 */
namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    using VelneNix.Enterprise.BusinessLayer.Base;
    using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
    using VelneNix.Enterprise.BusinessLayer.Shared;
    using VelneNix.Shared.BusinessLayer;
    using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
    using VelneNix.Shared.BusinessLayer.Attributes.Objects;
    using VelneNix.Shared.BusinessLayer.DAL;
    using VelneNix.Shared.BusinessLayer.Entities.Metadata;
    using VelneNix.Shared.ServiceLayer.Attributes.Objects;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Linq;

    /// <summary>
    /// Maps this subtype onto the same stockroom.StockRequisition table named by the Table
    /// attribute.
    /// </summary>
    [Table("stockroom.StockRequisition")]
    [UrlPath("StockRequisition/View")]
    [FilePathAttibute("StockRequisitions", 5)]
    public class StockRequisitionPersonalReturn : StockRequisition
    {
        /// <summary>
        /// Handed to the base class through the SchemePrefix override below, so the base reads this
        /// subtype's prefix without knowing the concrete type.
        /// </summary>
        private const string SCHEME_PREFIX = "P";

        protected override string SchemePrefix
        {
            get
            {
                return SCHEME_PREFIX;
            }
        }

        /// <summary>
        /// Each constructor forwards its arguments to the base unchanged; this subtype adds no
        /// construction state of its own.
        /// </summary>
        public StockRequisitionPersonalReturn()
            : base()
        { }

        public StockRequisitionPersonalReturn(int id)
            : base(id)
        { }

        public StockRequisitionPersonalReturn(StockRequisition.Filter filter, params object[] args)
            : base(filter, args)
        { }

        public StockRequisitionPersonalReturn(StockRequisition requisition)
            : base(requisition)
        { }

        /// <summary>
        /// Inserts a new requisition and its whole child tree in one transaction, returning false
        /// when numbering, stock resolution or any save throws or fails. After the commit it copies
        /// the files kept under tempGuid into the entity directory. A failure in that copy is
        /// logged and reported in validationMessages but leaves the result true, so callers can
        /// receive true together with messages.
        /// </summary>
        public override bool Save(out List<string> validationMessages, Guid tempGuid = default(Guid))
        {
            // Assigned first so that every return path, including the early hand-off to Update,
            // gives back a non-null list.
            validationMessages = new List<string>();

            // Routes to the parameterless Update, not the Update(out List<string>) override below,
            // so none of that method's item comparison runs for an already stored record.
            if (this.Id != 0)
                return this.Update();

            // Every insert below shares this transaction. A rollback in the catch therefore
            // removes the header, the items, the distributions and the attribute values together.
            using (var databaseContext = DatabaseAccessContext.CreateTransactionContext())
            {
                var success = false;

                try
                {
                    // A Pending edit keeps its existing RequisitionNumber; any other edit status
                    // gets a freshly generated one. The out argument replaces validationMessages
                    // with the generator's list, and an empty number stops the save before
                    // anything is written.
                    this.requisitionNumber = EditStatus != StockRequisitionEditStatus.Pending ? GenerateGenericRequisitionNumber(out validationMessages) : RequisitionNumber;
                    if (string.IsNullOrEmpty(this.requisitionNumber))
                        return false;

                    // Sets the status to StockRequisition, one of the two statuses that Approve
                    // later accepts.
                    this.Status = StockRequisitionStatus.StockRequisition;

                    // Loads the requester first so that SetRequestedBy works from the stored user
                    // rather than a bare id.
                    this.RequestedBy.Load();
                    this.SetRequestedBy(this.RequestedBy);
                    // Resolves the from and for stock ids before the header row is saved, so they
                    // are set when it is written. SetStockInfo returns false whenever the list
                    // already holds a message, including any warning left by the number generator
                    // above.
                    if (!this.SetStockInfo(ref validationMessages))
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
                        databaseContext.Transaction.Rollback();

                        return false;
                    }

                    // The request date is taken in UTC immediately before the insert.
                    this.requestedDate = DateTime.UtcNow;
                    // The header must be inserted before the audit trail and the loops below,
                    // because all of them are stamped with this.Id.
                    this.Save();

                    // Writes a Created audit entry naming the current user; the using block
                    // disposes the entry once it is saved.
                    using (var auditTrail = new StockRequisitionAuditTrail(this.Id, this.RequestedById, User.CurrentUser.FullName, null, StockRequisitionAuditTrail.StockRequisitionEvent.Created, string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_StockRequisitionCreated_Message"), User.CurrentUser.FullName)))
                    {
                        auditTrail.Save();
                    }

                    // Parents are saved before their children so that each child can take the new
                    // parent Id: item, then distribution, then its details, then the linked
                    // StockItemDistribution row.
                    foreach (var requisitionItem in this.RequisitionItems)
                    {
                        requisitionItem.StockRequisitionId = this.Id;
                        requisitionItem.Save();

                        foreach (var distribution in requisitionItem.Distributions)
                        {
                            distribution.StockRequisitionItemId = requisitionItem.Id;
                            // Every distribution receives the full item quantity. For example, an
                            // item of 5 with two distributions stores 5 on each.
                            distribution.Quantity = requisitionItem.Quantity;
                            distribution.Save();

                            foreach (var distributionDetail in distribution.DistributionDetails)
                            {
                                distributionDetail.StockRequisitionItemDistributionId = distribution.Id;
                                distributionDetail.Save();
                            }

                            // The link row can only point at the distribution after the
                            // distribution's own Save has given it an Id.
                            distribution.StockItemDistribution.StockRequisitionItemDistributionId = distribution.Id;
                            distribution.StockItemDistribution.Save();
                        }
                    }

                    // Attributes are cast to ShSlAttribute and values to ShAttributeValue. Any
                    // other runtime type throws, which the catch turns into a rollback. Each value
                    // is pointed at this requisition, then inserted when its Id is 0 and updated
                    // otherwise.
                    foreach (ShAttribute attribute in this.Attributes)
                    {
                        var slAttribute = (ShSlAttribute)attribute;

                        foreach (ShSlAttributeValue value in slAttribute.GetValues(false))
                        {
                            var attributeValue = (ShAttributeValue)value;
                            attributeValue.ContainerId = this.Id;
                            if (attributeValue.Id == 0)
                                attributeValue.Save();
                            else
                                attributeValue.Update();
                        }
                    }

                    // Commits only after every row above has been written.
                    databaseContext.Transaction.Commit();

                    success = true;
                }
                catch (Exception exception)
                {
                    // Any exception undoes the entire insert, adds a localized save error and logs
                    // the exception before returning false.
                    databaseContext.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
                    StaticProxy.Logger.Log(exception);

                    return false;
                }

                // Runs after the commit and outside the transaction, so a failed file copy cannot
                // undo rows that are already saved. The out argument replaces validationMessages
                // with the copier's list.
                try
                {
                    if (success)
                    {
                        this.CopyFromTempToEntityDirectory(tempGuid, out validationMessages);
                    }
                }
                catch (Exception exception)
                {
                    // Records the failure without changing success, so the method still returns
                    // true in this case.
                    validationMessages.Add(StaticProxy.Local.GetString("Invoice", "Save_Error_Message"));
                    StaticProxy.Logger.Log(exception);
                }

                return success;
            }
        }

        /// <summary>
        /// Compares this edited instance with a separately loaded stored copy to split the items
        /// into removed, new and kept groups, then applies all three inside one transaction.
        /// Returns false when the record does not exist, cannot be loaded, fails stock resolution
        /// or throws.
        /// </summary>
        public override bool Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();
            // Reads the current user once, for the audit entry written below.
            User user = (User)User.CurrentUser;

            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return false;
            }

            // A separate instance holds the stored state, so this object's unsaved edits stay
            // apart from what the database holds.
            StockRequisitionPersonalReturn persistentRequisition = new StockRequisitionPersonalReturn(this.Id);

            if (!persistentRequisition.Load())
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return false;
            }

            // Loads the stored items so that the three queries below compare against database
            // rows. The queries are deferred LINQ, so they only run when the loops inside the
            // transaction enumerate them.
            persistentRequisition.RequisitionItems.Load();

            //Remove from DB that Items that are removed from the Object
            var removeItems = persistentRequisition.RequisitionItems.Except(RequisitionItems, new StockRequisitionItem.PrimaryEqualityComparer());

            //New Items that user has added during update
            var newItems = RequisitionItems.Where(item => persistentRequisition.RequisitionItems[item.UniqueId] == null);

            //Old Items that are updated
            var oldItems = RequisitionItems.Intersect(persistentRequisition.RequisitionItems, new StockRequisitionItem.PrimaryEqualityComparer());

            using (var databaseContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Resolves the stocks again, because the requester or delivery location may
                    // have changed. A failure rolls back before any row is touched.
                    if (!this.SetStockInfo(ref validationMessages))
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
                        databaseContext.Transaction.Rollback();

                        return false;
                    }

                    // Writes the header row first, through the parameterless Update.
                    this.Update();

                    // Writes an Updated audit entry attributed to the user read at the start of
                    // the method.
                    using (var auditTrail = new StockRequisitionAuditTrail(this.Id, this.RequestedById, user.FullName, null, StockRequisitionAuditTrail.StockRequisitionEvent.Updated, string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_StockRequisitionUpdated_Message"), user.FullName)))
                    {
                        auditTrail.Save();
                    }

                    //Delete from DB Items that has been removed from object while user was editing the object
                    foreach (StockRequisitionItem removeItem in removeItems)
                    {
                        // Children are loaded only when the in-memory collection is empty, so
                        // collections that are already populated are not read again.
                        if (removeItem.Distributions.Count == 0)
                            removeItem.Distributions.Load();

                        // Deletes in the reverse of the insert order: details, then the linked
                        // StockItemDistribution, then the distribution, and finally the item. Each
                        // row therefore goes before the row it points to.
                        foreach (StockRequisitionItemDistribution distribution in removeItem.Distributions)
                        {
                            if (distribution.DistributionDetails.Count == 0)
                            {
                                distribution.DistributionDetails.Load();
                            }

                            foreach (var distributionDetail in distribution.DistributionDetails)
                            {
                                distributionDetail.Delete();
                            }

                            // Loads the link row before deleting it, so the delete acts on the
                            // stored row.
                            distribution.StockItemDistribution.Load();
                            distribution.StockItemDistribution.Delete();

                            distribution.Delete();
                        }

                        removeItem.Delete();
                    }

                    //Save in DB newly added Items
                    foreach (StockRequisitionItem newItem in newItems)
                    {
                        // Uses the same parent-before-child insert chain as Save, stamping each
                        // level with the Id just produced above it.
                        newItem.StockRequisitionId = Id;
                        newItem.Save();

                        foreach (var distribution in newItem.Distributions)
                        {
                            distribution.StockRequisitionItemId = newItem.Id;
                            distribution.Quantity = newItem.Quantity;
                            distribution.Save();

                            foreach (var distributionDetail in distribution.DistributionDetails)
                            {
                                distributionDetail.StockRequisitionItemDistributionId = distribution.Id;
                                distributionDetail.Save();
                            }

                            distribution.StockItemDistribution.StockRequisitionItemDistributionId = distribution.Id;
                            distribution.StockItemDistribution.Save();
                        }
                    }

                    //Update in DB modified Items
                    foreach (StockRequisitionItem oldItem in oldItems)
                    {
                        // First throws if no stored item has this Id; the catch then rolls back
                        // the whole update.
                        StockRequisitionItem persistentItem = persistentRequisition.RequisitionItems.First(item1 => item1.Id == oldItem.Id);

                        // Copies these fields from the stored item, so the update keeps their
                        // stored values rather than whatever the edited copy holds.
                        oldItem.DateAuthorized = persistentItem.DateAuthorized;
                        oldItem.PreviousRevisionId = persistentItem.PreviousRevisionId;
                        oldItem.QuantitySent = persistentItem.QuantitySent;
                        oldItem.QuantityReceived = persistentItem.QuantityReceived;
                        oldItem.StockRequisitionId = Id;

                        // The kept item's stored distributions are all deleted and its edited ones
                        // saved again, instead of being matched one by one. Distribution rows are
                        // therefore rebuilt on every update.
                        if (persistentItem.Distributions.Count == 0)
                            persistentItem.Distributions.Load();

                        foreach (StockRequisitionItemDistribution distribution in persistentItem.Distributions)
                        {
                            if (distribution.DistributionDetails.Count == 0)
                            {
                                distribution.DistributionDetails.Load();
                            }

                            foreach (var distributionDetail in distribution.DistributionDetails)
                            {
                                distributionDetail.Delete();
                            }

                            distribution.StockItemDistribution.Load();
                            distribution.StockItemDistribution.Delete();

                            distribution.Delete();
                        }

                        // Writes each edited distribution with the item's Id and the full item
                        // quantity, then its details and link row, in the same order as Save.
                        foreach (var distribution in oldItem.Distributions)
                        {
                            distribution.StockRequisitionItemId = oldItem.Id;
                            distribution.Quantity = oldItem.Quantity;

                            distribution.Save();

                            foreach (var distributionDetail in distribution.DistributionDetails)
                            {
                                distributionDetail.StockRequisitionItemDistributionId = distribution.Id;
                                distributionDetail.Save();
                            }

                            distribution.StockItemDistribution.StockRequisitionItemDistributionId = distribution.Id;
                            distribution.StockItemDistribution.Save();
                        }

                        // Updates the item row itself only after its distributions have been
                        // rebuilt.
                        oldItem.Update();
                    }

                    // Uses the same insert-or-update split as Save but does not reassign
                    // ContainerId, so each value keeps the container id it already holds.
                    foreach (ShAttribute attribute in this.Attributes)
                    {
                        var slAttribute = (ShSlAttribute)attribute;

                        foreach (ShSlAttributeValue value in slAttribute.GetValues(false))
                        {
                            var attributeValue = (ShAttributeValue)value;
                            if (attributeValue.Id == 0)
                                attributeValue.Save();
                            else
                                attributeValue.Update();
                        }
                    }

                    databaseContext.Transaction.Commit();
                }
                catch (Exception exception)
                {
                    // Any exception undoes the header update, all deletions and all inserts
                    // together.
                    databaseContext.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("Model", "Update_Error_Message"));
                    StaticProxy.Logger.Log(exception);

                    return false;
                }
            }

            // Reached only after the commit succeeds.
            return true;
        }

        /// <summary>
        /// Validates existence, status, the current rule step, repeat approval and the user's
        /// approval rights, then records the approval in one transaction. The last approval of the
        /// last step closes the requisition, enqueues stock movements and returns Authorize; any
        /// earlier approval returns Success. Validation failures return their specific result
        /// before the transaction starts.
        /// </summary>
        public override StockRequisition.ApproveValidationResult Approve(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));

                return StockRequisition.ApproveValidationResult.Error;
            }

            User user = (User)User.CurrentUser;

            // Only Forwarded and StockRequisition statuses can be approved; any other status
            // returns StatusNotCorrect without touching the database.
            if (this.Status != StockRequisitionStatus.Forwarded && this.Status != StockRequisitionStatus.StockRequisition)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_StatusNotCorrect_Message"));

                return StockRequisition.ApproveValidationResult.StatusNotCorrect;
            }

            // With no current step, the step after null is requested. If that is also null there
            // is no rule step to approve against, and Error is returned.
            if (this.CurrentApprovalRuleStep == null)
            {
                var approvalRuleStep = this.CurrentApprovalRuleStep;
                this.CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(approvalRuleStep);

                if (this.CurrentApprovalRuleStep == null)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NoApprovalRule_DisplayName"));
                    return StockRequisition.ApproveValidationResult.Error;
                }
            }

            // Loads the approvals so that the user's earlier decisions can be checked.
            this.Approvals.Load();

            // Blocks a repeat only when the user has an Approved row for the current step and no
            // Forwarded row for that step. For example, Approved at the current step with nothing
            // Forwarded returns AlreadyApproved, while an Approved row at an earlier step lets the
            // call continue.
            if (Approvals != null && this.Approvals.Count(x => x.UserId == user.Id) > 0)
            {
                if (this.Approvals.Where(x => x.UserId == user.Id &&
                                              x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id &&
                                              x.Status == StockRequisitionApproval.ApprovalStatus.Approved).Any()
                        && !this.Approvals.Where(x => x.UserId == user.Id &&
                                                      x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id &&
                                                      x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).Any())
                {
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_AllreadyApproved_Message"));
                    return StockRequisition.ApproveValidationResult.AlreadyApproved;
                }
            }

            // Material and Capital steps check rights through CanApproveSpecific with the step
            // type, and Generic steps through CanApprove. Any other step type skips the rights
            // check, because the switch has no default.
            switch (CurrentApprovalRuleStep.StepType)
            {
                case ApprovalRule.ApprovalRuleType.Material:
                case ApprovalRule.ApprovalRuleType.Capital:
                    {
                        if (!this.CanApproveSpecific(CurrentApprovalRuleStep.StepType))
                        {
                            validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_NoApprovalRights_Message"));
                            return StockRequisition.ApproveValidationResult.HasNoApprovalRights;
                        }
                        break;
                    }
                case ApprovalRule.ApprovalRuleType.Generic:
                    {
                        if (!this.CanApprove())
                        {
                            validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_NoApprovalRights_Message"));
                            return StockRequisition.ApproveValidationResult.HasNoApprovalRights;
                        }
                        break;
                    }
            }

            using (var databaseContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Both flags choose the branch: only the last approval of the last step takes
                    // the closing path, and anything else takes the intermediate path.
                    this.isLastApprovalInStep = CheckIsLastApprovalInStep();

                    bool isLastStepInApprovalRule = this.CheckIsLastStepInApprovalRule();

                    if (isLastStepInApprovalRule && this.isLastApprovalInStep)
                    {
                        // A group number is generated only on final approval, and the out argument
                        // replaces validationMessages. An empty number returns Error before this
                        // branch writes anything.
                        GroupNumber = GenerateGroupNumber(out validationMessages);

                        if (string.IsNullOrEmpty(GroupNumber))
                            return StockRequisition.ApproveValidationResult.Error;


                        if (this.CurrentApprovalRuleStep == null)
                        {
                            var approvalRuleStep = this.CurrentApprovalRuleStep;
                            this.CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(approvalRuleStep);
                        }

                        // Loads the items if none are in memory, so that each one receives its
                        // authorization date.
                        if (this.RequisitionItems.Count() == 0)
                            this.RequisitionItems.Load();

                        foreach (StockRequisitionItem item in this.RequisitionItems)
                        {
                            item.DateAuthorized = DateTime.UtcNow;
                            item.Update();
                        }

                        // Marks the final state: edit status Current, the authorizer set to the
                        // current user, status Closed and the stock queue status Pending. The
                        // Update call then persists these on the header.
                        this.EditStatus = StockRequisitionEditStatus.Current;
                        this.SetAuthorizedBy(user);
                        this.Status = StockRequisitionStatus.Closed;
                        this.StockQueueStatus = StockRequisition.QueueStatus.Pending;
                        this.Update();

                        StockRequisitionApproval approval;

                        // With no current step, a new Approved row is built for the next step.
                        // Otherwise the user's Forwarded row for this step is switched to
                        // Approved, or a new Approved row is created when no such row exists.
                        if (this.CurrentApprovalRuleStep == null)
                        {
                            var approvalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);

                            approval = new StockRequisitionApproval
                            {
                                StockRequisitionId = this.Id,
                                ApplicationId = (int)ApprovalRule.Application.StockRoom,
                                Status = StockRequisitionApproval.ApprovalStatus.Approved,
                                ApprovalRuleStepId = approvalRuleStep.Id,
                                UserId = User.CurrentUser.Id,
                                ApprovalType = approvalRuleStep.StepType,
                                Date = DateTime.UtcNow
                            };
                            approval.Save();
                        }
                        else
                        {
                            approval = this.Approvals.Where(x => x.UserId == User.CurrentUser.Id &&
                                                                 x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id &&
                                                                 x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).FirstOrDefault();

                            if (approval != null)
                            {
                                // Loads the row when Exists reports false, before its status is
                                // changed and updated.
                                if (!approval.Exists)
                                    approval.Load();

                                approval.Status = StockRequisitionApproval.ApprovalStatus.Approved;
                                approval.Update();
                            }
                            else
                            {
                                approval = new StockRequisitionApproval
                                {
                                    StockRequisitionId = this.Id,
                                    ApplicationId = (int)ApprovalRule.Application.StockRoom,
                                    Status = StockRequisitionApproval.ApprovalStatus.Approved,
                                    ApprovalRuleStepId = this.CurrentApprovalRuleStep.Id,
                                    UserId = User.CurrentUser.Id,
                                    ApprovalType = this.CurrentApprovalRuleStep.StepType,
                                    Date = DateTime.UtcNow
                                };
                                approval.Save();
                            }
                        }

                        // Loads the rule before ApprovalProcessAuditTrail runs, because that call
                        // produces the comment stored in the audit entry.
                        this.CurrentApprovalRuleStep.ApprovalRule.Load();
                        string comment;
                        this.ApprovalProcessAuditTrail(approval, isLastStepInApprovalRule && this.isLastApprovalInStep, false, false, out comment);

                        // The event is Approved when EditParentId is null and
                        // PendingChangesApproved otherwise, so approvals of pending edits are told
                        // apart in the audit trail.
                        using (var auditTrail = new StockRequisitionAuditTrail(this.Id, user.Id, user.FullName, null, this.EditParentId == null ? StockRequisitionAuditTrail.StockRequisitionEvent.Approved : StockRequisitionAuditTrail.StockRequisitionEvent.PendingChangesApproved, comment))
                        {
                            auditTrail.Save();
                        }

                        // Other users' Forwarded rows for this step are archived now that the step
                        // is complete. ToList takes a snapshot, so the loop does not iterate the
                        // collection while its rows are being updated.
                        foreach (StockRequisitionApproval appr in this.Approvals.Where(x => x.UserId != User.CurrentUser.Id && x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).ToList())
                        {
                            appr.Status = StockRequisitionApproval.ApprovalStatus.Archived;
                            appr.Update();
                        }

                        // Enqueues the stock movements inside the same transaction. A failure
                        // rolls back the closing status, the approval rows and the audit entry.
                        if (!PostApproveEnqueue(ref validationMessages))
                        {
                            databaseContext.Transaction.Rollback();
                            return StockRequisition.ApproveValidationResult.Error;
                        }

                        databaseContext.Transaction.Commit();
                        return StockRequisition.ApproveValidationResult.Authorize;
                    }
                    else //if not last approval with step/rule
                    {
                        // Intermediate approval: records this user's approval and, when the step
                        // is complete, advances to the next step, leaving the requisition open.
                        StockRequisitionApproval approval;

                        if (this.CurrentApprovalRuleStep == null)
                        {
                            var approvalRuleStep = this.CurrentApprovalRuleStep;
                            this.CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(approvalRuleStep);

                            approval = new StockRequisitionApproval
                            {
                                StockRequisitionId = this.Id,
                                ApplicationId = (int)ApprovalRule.Application.StockRoom,
                                Status = StockRequisitionApproval.ApprovalStatus.Approved,
                                ApprovalRuleStepId = this.CurrentApprovalRuleStep.Id,
                                UserId = User.CurrentUser.Id,
                                ApprovalType = this.CurrentApprovalRuleStep.StepType,
                                Date = DateTime.UtcNow
                            };

                            approval.Save();
                        }
                        else
                        {
                            approval = this.Approvals.Where(x => x.UserId == User.CurrentUser.Id &&
                                                                 x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id &&
                                                                 x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).FirstOrDefault();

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
                                    StockRequisitionId = this.Id,
                                    ApplicationId = (int)ApprovalRule.Application.StockRoom,
                                    Status = StockRequisitionApproval.ApprovalStatus.Approved,
                                    ApprovalRuleStepId = this.CurrentApprovalRuleStep.Id,
                                    UserId = User.CurrentUser.Id,
                                    ApprovalType = this.CurrentApprovalRuleStep.StepType,
                                    Date = DateTime.UtcNow
                                };

                                approval.Save();
                            }
                        }

                        // Loads the items if none are in memory before the header is updated
                        // below.
                        if (RequisitionItems.Count() == 0)
                            RequisitionItems.Load();

                        // Any requisition approved short of the final step is stored as Forwarded.
                        if (!(this.Status == StockRequisitionStatus.Forwarded))
                            this.Status = StockRequisitionStatus.Forwarded;

                        this.CurrentApprovalRuleStep.ApprovalRule.Load();
                        string comment = string.Empty;
                        // Proxy and direct approvals both produce the same audit comment and write
                        // an Approved event.
                        if (!approval.AsProxyOf.HasValue)
                        {
                            this.ApprovalProcessAuditTrail(approval, isLastStepInApprovalRule && this.isLastApprovalInStep, false, false, out comment);

                            using (var auditTrail = new StockRequisitionAuditTrail(this.Id, user.Id, user.FullName, null, StockRequisitionAuditTrail.StockRequisitionEvent.Approved, comment))
                            {
                                auditTrail.Save();
                            }
                        }
                        else
                        {
                            this.ApprovalProcessAuditTrail(approval, isLastStepInApprovalRule && this.isLastApprovalInStep, false, false, out comment);

                            using (var auditTrail = new StockRequisitionAuditTrail(this.Id, user.Id, user.FullName, null, StockRequisitionAuditTrail.StockRequisitionEvent.Approved, comment))
                            {
                                auditTrail.Save();
                            }
                        }

                        // Once the step is complete, other users' Forwarded rows for the same step
                        // are archived, so they no longer count as pending for that step.
                        if (this.isLastApprovalInStep)
                        {
                            foreach (StockRequisitionApproval addproval in this.Approvals.Where(x => x.UserId != User.CurrentUser.Id && x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).ToList())
                            {
                                addproval.Status = StockRequisitionApproval.ApprovalStatus.Archived;
                                addproval.Update();
                            }
                        }

                        // While isLastApprovalInStep is false, the step stays put so that further
                        // approvers of the same step act on it. When it becomes true,
                        // CurrentApprovalRuleStep moves to the step after it.
                        if (this.isLastApprovalInStep || this.CurrentApprovalRuleStep == null)
                        {
                            var approvalRuleStep = this.CurrentApprovalRuleStep;
                            this.CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(approvalRuleStep);
                        }

                        // Persists the Forwarded status and the possibly advanced step before the
                        // commit.
                        this.Update();

                        databaseContext.Transaction.Commit();

                        return StockRequisition.ApproveValidationResult.Success;
                    }
                }
                catch (Exception exception)
                {
                    // Any exception undoes every approval, audit and header change made in this
                    // call.
                    databaseContext.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "ApproveStockRequisition_Error_Message"));
                    StaticProxy.Logger.Log(exception);

                    return StockRequisition.ApproveValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Reject, both Cancel overloads and Forward add nothing here and hand straight to the base
        /// implementations.
        /// </summary>
        public override StockRequisition.ApproveValidationResult Reject(out List<string> validationMessages, string comment)
        {
            return base.Reject(out validationMessages, comment);
        }

        /// <summary>
        /// Builds the stock queue for the closing approval. It writes one ReturnForUser document,
        /// then one StockQueue row per item, one StockQueueDistribution per item distribution and
        /// one detail row per distribution detail. The first failed Save adds a message and returns
        /// false, and Approve then rolls back the transaction.
        /// </summary>
        protected override bool PostApproveEnqueue(ref List<string> validationMessages)
        {
            // Resolves the stocks again so that the queue rows use the current from and for stock
            // ids.
            if (!this.SetStockInfo(ref validationMessages))
                return false;

            // Distinct ids are joined into one filter string, so units are fetched in one load.
            // For example, items with unit ids 4, 4 and 7 give "4,7".
            var unitOfMeasureIds = string.Join(",", RequisitionItems.Select(a => a.UnitOfMeasureId).Distinct().ToArray());
            var unitsOfMeasure = new UnitOfMeasureCollection(UnitOfMeasureCollection.Filter.ByIdCollection, unitOfMeasureIds);
            unitsOfMeasure.Load();
            // Flattens the distributions of every item into one sequence, for the bulk lookup
            // below.
            var distributions = RequisitionItems.Select(item => item.Distributions).SelectMany(x => x);

            // Bulk-loads the referenced stock item distributions by a comma-joined id list, the
            // same way as the units above.
            var stockItemDistributions = new StockItemDistributionCollection(StockItemDistributionCollection.Filter.ByIdCollection, string.Join(",", distributions.Select(distribution => distribution.StockItemDistributionId.ToString()).Distinct()));
            stockItemDistributions.Load();

            // The document is saved first so that its Id can be stamped on each StockQueue row
            // created in the loop.
            var stockQueueDocument = new StockQueueDocument
            {
                CreatedOn = DateTime.UtcNow,
                ObjectId = Id,
                ObjectType = EntityType.StockRequisition,
                DocumentType = StockQueueDocument.InventoryDocumentType.ReturnForUser,
                IsMainDocument = true,
                StockQueueAction = StockQueue.StockQueueAction.ReturnForUserApprove
            };
            stockQueueDocument.Save();

            foreach (var item in RequisitionItems)
            {
                // Finds the item's unit in the bulk-loaded set. The base quantity passed below is
                // the item quantity times RateOfConversion, so 3 units at a rate of 12 give 36 in
                // the base unit.
                var unitOfMeasure = unitsOfMeasure.Where(x => x.Id == item.UnitOfMeasureId).FirstOrDefault();
                var stockQueue = new StockQueue(StockQueue.StockQueueAction.ReturnForUserApprove, RequisitionForStockId, RequisitionFromStockId, item.ItemId.Value, item.Quantity, unitOfMeasure.Id, item.Quantity * unitOfMeasure.RateOfConversion, unitOfMeasure.BaseUnitOfMeasureId, item.Id, null, null, null, null, null, Id)
                {
                    StockQueueDocumentId = stockQueueDocument.Id,
                    ObjectLineItemId = item.Id
                };

                // The finally block disposes the queue row whether the item's writes succeed,
                // return false early or throw.
                try
                {
                    if (!stockQueue.Save())
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueUpdateReceive_Message"));
                        return false;
                    }

                    // Loads the from stock with its owning user, and the to stock with its
                    // location. Their names appear in the event comments written below.
                    var stockFrom = new Stock(this.RequisitionFromStockId);
                    stockFrom.Load();

                    var userFrom = new User(stockFrom.UserId.Value);
                    userFrom.Load();

                    var stockTo = new Stock(RequisitionForStockId);
                    stockTo.Load();

                    var location = new DeliveryLocation(stockTo.LocationId.Value);
                    location.Load();

                    foreach (StockRequisitionItemDistribution distribution in item.Distributions)
                    {
                        // Loads the link row to read its StockItemDistributionId, which is matched
                        // against the bulk-loaded collection.
                        distribution.StockItemDistribution.Load();

                        StockItemDistribution stockItemDistribution = stockItemDistributions.FirstOrDefault(x => x.Id == distribution.StockItemDistribution.StockItemDistributionId);
                        // Each distribution is queued with the full item quantity, matching the
                        // quantity that Save stores on every distribution.
                        decimal quantity = item.Quantity;

                        // Looks for the delivery location's root section. When none exists, a
                        // default active root section at coordinates 0, 0, 0 is saved and added to
                        // the collection, and its Id is used for the queue row.
                        this.DeliveryLocation.Load();
                        this.DeliveryLocation.LocationSections.Load();
                        LocationSection locationSection = this.DeliveryLocation.LocationSections.FirstOrDefault(x => x.IsRoot);

                        if (locationSection == null)
                        {
                            locationSection = new LocationSection();
                            locationSection.LocationId = this.DeliveryLocation.Id;
                            locationSection.Name = StaticProxy.Local.GetString("Admin", "Location_LocationSection_DefaultName");
                            locationSection.Description = StaticProxy.Local.GetString("Admin", "Location_LocationSection_DefaultDescription");
                            locationSection.Coordinate1 = 0;
                            locationSection.Coordinate2 = 0;
                            locationSection.Coordinate3 = 0;
                            locationSection.IsActive = true;
                            locationSection.IsRoot = true;
                            locationSection.Save();

                            this.DeliveryLocation.LocationSections.Add(locationSection);
                        }

                        // Records the current user, the department, the root section, the source
                        // account and the batch. BaseUOMQuantity uses the same quantity-times-rate
                        // rule as the queue row above.
                        var stockQueueDistribution = new StockQueueDistribution
                        {
                            StockQueueId = stockQueue.Id,
                            DepartmentId = DepartmentId,
                            UserId = ((User)User.CurrentUser).Id,
                            UserName = ((User)User.CurrentUser).FullName,
                            LocationSectionId = locationSection.Id,
                            StockItemDistributionId = stockItemDistribution.Id,
                            FromItemAccountId = distribution.ItemAccountId,
                            BaseUOMQuantity = quantity * unitOfMeasure.RateOfConversion,
                            Quantity = quantity,
                            BaseUnitOfMeasureId = unitOfMeasure.BaseUnitOfMeasureId,
                            UnitOfMeasureId = unitOfMeasure.Id,
                            EventId = (int)StockAuditTrail.StockAuditTrailEvent.StockRequisitionReturnFromUser,
                            EventDate = DateTime.UtcNow,
                            EventSystemComment = string.Format(StaticProxy.Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_ReturnFromUser"), userFrom.FullName, quantity, location.Name, this.RequisitionNumber),
                            StockItemBatchId = stockItemDistribution.StockItemBatchId.Value
                        };

                        // Stops at the first distribution that fails to save; rows already saved
                        // for earlier items stay until the caller rolls back.
                        if (!stockQueueDistribution.Save())
                        {
                            validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailAdd_Message"));
                            return false;
                        }

                        // Each distribution detail becomes one queue detail row carrying its
                        // StockItemInstanceInfoId and a localized event comment.
                        foreach (StockRequisitionItemDistributionDetail distributionDetail in distribution.DistributionDetails)
                        {
                            var stockQueueDistributionDetails = new StockQueueDistributionDetails
                            {
                                StockItemInstanceInfoId = distributionDetail.StockItemInstanceInfoId,
                                StockQueueDistributionId = stockQueueDistribution.Id,
                                EventSystemComment = string.Format(StaticProxy.Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_ReturnFromUserInstance"), userFrom.FullName, location.Name, this.RequisitionNumber)
                            };

                            if (!stockQueueDistributionDetails.Save())
                            {
                                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailAdd_Message"));
                                return false;
                            }
                        }
                    }
                }
                finally
                {
                    if (stockQueue != null)
                        stockQueue.Dispose();
                }
            }

            // Reached only when every document, queue, distribution and detail row saved.
            return true;
        }

        public override bool Cancel(string reasonForCancelling, out List<string> validationMessages)
        {
            return base.Cancel(reasonForCancelling, out validationMessages);
        }

        public override StockRequisition.ApproveValidationResult Cancel(out List<string> validationMessages, string reasonForCancelling)
        {
            return base.Cancel(out validationMessages, reasonForCancelling);
        }

        public override StockRequisition.ForwardValidationResult Forward(out List<string> validationMessages, string comment)
        {
            return base.Forward(out validationMessages, comment);
        }

        /// <summary>
        /// The items go back from the requester's own stock into the stock of the location they are
        /// returned to (the delivery location); EnsureStock makes either one when missing.
        /// </summary>
        protected override bool SetStockInfo(ref List<string> validationMessages)
        {
            // Any messages from EnsureStock accumulate in the shared list.
            Stock from = Stock.EnsureStock(Stock.Filter.ByUser, this.RequestedById, ref validationMessages);
            Stock to = Stock.EnsureStock(Stock.Filter.ByLocation, this.DeliveryLocationId, ref validationMessages);
            if (from == null || to == null)
                return false;

            // The ids are assigned only when both stocks exist. The result is still false if the
            // list holds any message, including ones added before this call.
            this.RequisitionFromStockId = from.Id;
            this.RequisitionForStockId = to.Id;
            return validationMessages.Count == 0;
        }

        /// <summary>
        /// Sums the requested quantity per ItemId, skipping lines with a quantity of zero or less
        /// or a null ItemId, and keeps the name from the first line of each item. Each total is
        /// then compared with the ActualQuantity of the matching stock item. For example, two lines
        /// of 3 and 4 for one item total 7; with 5 in stock, a message reporting 5 is added, and a
        /// missing stock item reports 0.
        /// </summary>
        protected bool CheckItemQuantities(StockItemCollection currentStockItems, ref List<string> validationMessages)
        {
            Dictionary<int, decimal> requestedItems = new Dictionary<int, decimal>();
            Dictionary<int, string> itemsName = new Dictionary<int, string>();

            foreach (StockRequisitionItem item in this.RequisitionItems)
            {
                if (item.Quantity > 0 && item.ItemId != null)
                {
                    if (!requestedItems.ContainsKey(item.ItemId.Value))
                    {
                        requestedItems.Add(item.ItemId.Value, item.Quantity);
                        itemsName.Add(item.ItemId.Value, item.Name);
                    }
                    else
                    {
                        // Adds later lines for the same item to the running total; the cast reads
                        // the same value as ItemId.Value.
                        requestedItems[(int)item.ItemId] += item.Quantity;
                    }
                }
            }

            foreach (var item in requestedItems)
            {
                StockItem stockItem = currentStockItems.FirstOrDefault(x => x.ItemId == item.Key);

                if (stockItem == null || stockItem.ActualQuantity < item.Value)
                {
                    // The resource key inserts Type's text into both placeholders of the key
                    // pattern, so each requisition type reads its own message.
                    validationMessages.Add(string.Format(StaticProxy.Local.GetString("StockRequisition", string.Format("{0}StockRequisition_{0}ItemQuantityTooLarge_Message", Type.ToString())), itemsName[item.Key], stockItem == null ? decimal.Zero : stockItem.ActualQuantity));
                }
            }

            // Returns true only when the list is empty, so a message already present on entry also
            // makes the result false.
            bool success = validationMessages.Count == 0;

            return success;
        }
    }
}
