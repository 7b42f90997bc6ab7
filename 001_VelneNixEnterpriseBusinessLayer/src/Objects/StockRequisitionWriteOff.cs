/*
 * Saves, edits and approves a write-off requisition, a stock requisition whose lines take stock
 * out of the stock at its supply location. Save and Update write the header, items, their
 * distributions, distribution details, the linked stock item distributions and attribute values
 * inside one transaction context, always saving a parent before its children so each child can
 * take the parent's new Id. Approve walks the approval rule steps. When the last approval of the
 * last step arrives, it closes the requisition and calls PostApproveEnqueue, which resolves the
 * stock through SetStockInfo and queues one stock movement per item and one queue distribution per
 * batch. Cancel, Reject and Forward pass straight to the base class.
 */
namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Linq;
    using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
    using VelneNix.Shared.BusinessLayer;
    using VelneNix.Shared.BusinessLayer.DAL;
    using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
    using VelneNix.Shared.BusinessLayer.Attributes.Objects;
    using Enterprise.BusinessLayer.Base;
    using VelneNix.Enterprise.BusinessLayer.Shared;
    using VelneNix.Shared.BusinessLayer.Entities.Metadata;
    using VelneNix.Shared.ServiceLayer.Attributes.Objects;
    using VelneNix.Shared.WebCommon.Extensions;

    /// <summary>
    /// Represents a StockRequisitions.
    /// </summary>
    [Table("stockroom.StockRequisition")]
    [UrlPath("StockRequisition/View")]
    [FilePathAttibute("StockRequisitions", 5)]
    public class StockRequisitionWriteOff : StockRequisition
    {
        /// <summary>
        /// Returned unchanged by the SchemePrefix override below.
        /// </summary>
        private const string SCHEME_PREFIX = "P";

        /// <summary>
        /// Gets the Scheme prefix
        /// </summary>
        protected override string SchemePrefix
        {
            get
            {
                return SCHEME_PREFIX;
            }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="StockRequisition"/> class.
        /// </summary>
        public StockRequisitionWriteOff()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="StockRequisition"/> class.
        /// </summary>
        /// <param name="id">Primary id to the record</param>
        public StockRequisitionWriteOff(int id)
            : base(id)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StockRequisition"/> class.
        /// </summary>
        /// <param name="filter">
        /// The filter.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        public StockRequisitionWriteOff(Filter filter, params object[] args)
            : base(filter, args)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="StockRequisition"/> class.
        /// </summary>
        /// <param name="requisition">
        /// The requisition.
        /// </param>
        public StockRequisitionWriteOff(StockRequisition requisition)
            : base(requisition)
        {
        }

        /// <summary>
        /// Override virtual method, saves a stock requisition.
        /// </summary>
        /// <param name="validationMessages">
        /// Contains all the validation messages.
        /// </param>
        /// <param name="tempGuid">
        /// The Guid of the temporary directory where the files are uploaded
        /// </param>
        /// <returns>
        /// <c>True</c> if the entity is saved. <c>False</c> otherwise.
        /// </returns>
        public override bool Save(out List<string> validationMessages, Guid tempGuid = default(Guid))
        {
            // The list is created first so callers get a non-null list on every return path,
            // including the early Update branch, which adds no messages here.
            validationMessages = new List<string>();
            // A non-zero Id means the record is already stored, so it is rewritten through the
            // parameterless Update instead of inserted; none of the item or distribution writes
            // below run on that path.
            if (this.Id != 0)
            {
                return this.Update();
            }

            // Set only after a successful commit; it gates the file copy after the transaction
            // block and is the method's result.
            bool saved = false;
            // The writes below run inside this transaction context, and each failure branch after
            // this.Save() rolls it back rather than deleting rows one by one.
            using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Only a requisition whose EditStatus is not Pending gets a newly generated
                    // number; a Pending one keeps the RequisitionNumber it already holds. The
                    // generator's out list replaces validationMessages, so its messages are what
                    // the caller sees if no number comes back.
                    requisitionNumber = EditStatus != StockRequisitionEditStatus.Pending
                                        ? this.GenerateGenericRequisitionNumber(out validationMessages)
                                        : RequisitionNumber;

                    // An empty number stops the save before anything is written, returning the
                    // generator's messages.
                    if (string.IsNullOrEmpty(requisitionNumber))
                    {
                        return false;
                    }

                    // Status, requester and request time are set before the header is saved so
                    // they are stored with it; the date is taken in UTC.
                    Status = StockRequisitionStatus.StockRequisition;
                    User requestedBy = (User)User.CurrentUser;
                    SetRequestedBy(requestedBy);
                    requestedDate = DateTime.UtcNow;

                    // Resolves the stock ids for the header before it is written; on failure the
                    // messages SetStockInfo added are returned to the caller.
                    if (this.SetStockInfo(ref validationMessages) == false)
                    {
                        context.Transaction.Rollback();
                        return false;
                    }

                    // The header is inserted first because the items below need its new Id as
                    // their StockRequisitionId.
                    this.Save();

                    // A Created audit entry records the current user's name, formatted into a
                    // localized message; the trail object is disposed after saving.
                    using (StockRequisitionAuditTrail auditTrail = new StockRequisitionAuditTrail(
                                                                        this.Id,
                                                                        this.RequestedById,
                                                                        User.CurrentUser.FullName,
                                                                        null,
                                                                        StockRequisitionAuditTrail.StockRequisitionEvent.Created,
                                                                        string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_StockRequisitionCreated_Message"), User.CurrentUser.FullName)))
                    {
                        auditTrail.Save();
                    }

                    // Rejects a write-off that names the same item instance twice anywhere in the
                    // requisition. Example: two details under different items, both with
                    // StockItemInstanceInfoId 7, form a group of 2, so the transaction is rolled
                    // back. Distributions whose detail collection is null are skipped by this
                    // check.
                    if (this.RequisitionItems
                            .SelectMany(x => x.Distributions)
                            .Where(x => x.DistributionDetails != null)
                            .SelectMany(x => x.DistributionDetails)
                            .GroupBy(x => x.StockItemInstanceInfoId)
                            .Any(g => g.Count() > 1))
                    {
                        context.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "NewWriteOffStockRequisition_SameItemInstance"));
                        return false;
                    }

                    // Likewise rejects two distributions that point at the same
                    // StockItemDistributionId, whether under one item or two, so each stock batch
                    // is written off by at most one distribution.
                    if (this.RequisitionItems
                            .SelectMany(x => x.Distributions)
                            .GroupBy(x => x.StockItemDistributionId)
                            .Any(g => g.Count() > 1))
                    {
                        context.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "NewWriteOffStockRequisition_SameItemBatch"));
                        return false;
                    }

                    // Inserts parent before child: the item, then its distributions, then each
                    // distribution's details and its linked stock item distribution, each taking
                    // the Id just assigned to its parent.
                    foreach (var item in this.RequisitionItems)
                    {
                        item.StockRequisitionId = this.Id;
                        item.Save();

                        foreach (var dist in item.Distributions)
                        {
                            dist.StockRequisitionItemId = item.Id;
                            // A sole distribution takes the parent item's full quantity; with
                            // several, each keeps its own quantity. Every distribution takes the
                            // item's account.
                            if (item.Distributions.Count == 1)
                            {
                                dist.Quantity = item.Quantity;
                            }
                            dist.ItemAccountId = item.ItemAccountId;
                            dist.Save();

                            foreach (var dist2 in dist.DistributionDetails)
                            {
                                // Each detail is tied to the distribution's newly saved Id.
                                dist2.StockRequisitionItemDistributionId = dist.Id;
                                dist2.Save();
                            }

                            // The linked stock item distribution gets a back-reference to this
                            // distribution and is then saved.
                            dist.StockItemDistribution.StockRequisitionItemDistributionId = dist.Id;
                            dist.StockItemDistribution.Save();
                        }
                    }

                    // Every attribute value is pointed at this requisition's Id; values with Id 0
                    // are inserted and the rest updated. The casts expect each attribute to be an
                    // ShSlAttribute and each value an ShAttributeValue; any other type throws and
                    // is handled below as a save error.
                    foreach (ShAttribute attr in Attributes)
                    {
                        ShSlAttribute slAttr = (ShSlAttribute)attr;
                        foreach (ShSlAttributeValue shslattributevalue in slAttr.GetValues(false))
                        {
                            var slAttributeValue = (ShAttributeValue)shslattributevalue;
                            slAttributeValue.ContainerId = this.Id;

                            if (slAttributeValue.Id == 0)
                            {
                                slAttributeValue.Save();
                            }
                            else
                            {
                                slAttributeValue.Update();
                            }
                        }
                    }

                    // Committed only after every check and write above succeeded; saved then
                    // becomes true.
                    context.Transaction.Commit();
                    saved = true;
                }
                catch (Exception ex)
                {
                    // Any exception from the writes above rolls back the transaction, is logged,
                    // and returns a generic save error message.
                    context.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
                    StaticProxy.Logger.Log(ex);
                    return false;
                }

                // The file copy runs after the commit in its own try, so a failure here leaves the
                // record saved: the method still returns true, with an error message added.
                try
                {
                    if (saved)
                    {
                        // Moves uploads from the temporary folder named by tempGuid into this
                        // entity's folder. Its out list replaces validationMessages.
                        this.CopyFromTempToEntityDirectory(tempGuid, out validationMessages);
                    }
                }
                catch (Exception ex)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("Invoice", "Save_Error_Message"));
                    StaticProxy.Logger.Log(ex);
                }
            }

            return saved;
        }

        /// <summary>
        /// Updates a Stock Requisition.
        /// </summary>
        /// <param name="validationMessages">Out paramter <see cref="List{T}" /> where validataion messages are added.</param>
        /// <returns><c>true</c> on success; otherwise <c>false</c>.</returns>
        public override bool Update(out List<string> validationMessages)
        {
            // A fresh list for every call; each failure below adds one message.
            validationMessages = new List<string>();

            // The current user is read once and used for the audit entry's name.
            User user = (User)User.CurrentUser;

            // Exists is checked on this instance, then the stored row is loaded separately so the
            // edited copy can be compared with what the database holds.
            if (!this.Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return false;
            }

            StockRequisitionWriteOff requisition = new StockRequisitionWriteOff(Id);
            if (!requisition.Load())
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return false;
            }

            // Items of the stored copy are loaded explicitly, since the three sets below are
            // computed from them.
            requisition.RequisitionItems.Load();

            // The three sets split items by comparison with the stored copy: stored items missing
            // from the edit are deleted, edited items whose UniqueId the stored collection does
            // not resolve are inserted, and items present in both are rewritten. Example: stored
            // {A, B} and edited {B, C}, with B matching under both tests, give delete A, add C,
            // update B. These LINQ queries are lazy and run inside the loops below.
            var deleteRequisitionItems = requisition.RequisitionItems.Except(RequisitionItems, new StockRequisitionItem.PrimaryEqualityComparer());
            var addNewitems = RequisitionItems.Where(item => requisition.RequisitionItems[item.UniqueId] == null);
            var updatedReqisitionItems = RequisitionItems.Intersect(requisition.RequisitionItems, new StockRequisitionItem.PrimaryEqualityComparer());

            using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // The header is rewritten first, inside the same transaction, and then an
                    // Updated audit entry is added.
                    this.Update();

                    using (StockRequisitionAuditTrail auditTrail = new StockRequisitionAuditTrail(
                                                                        this.Id,
                                                                        this.RequestedById,
                                                                        user.FullName,
                                                                        null,
                                                                        StockRequisitionAuditTrail.StockRequisitionEvent.Updated,
                                                                        string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_StockRequisitionUpdated_Message"), user.FullName)))
                    {
                        auditTrail.Save();
                    }

                    // Deletion runs child first: details, the linked stock item distribution, the
                    // distribution, then the item itself. Collections are loaded only when empty
                    // in memory, so children already held on the object are used as they are.
                    foreach (var item in deleteRequisitionItems)
                    {
                        if (item.Distributions.Count == 0)
                        {
                            item.Distributions.Load();
                        }

                        foreach (StockRequisitionItemDistribution itemDist in item.Distributions)
                        {
                            if (itemDist.DistributionDetails.Count == 0)
                            {
                                itemDist.DistributionDetails.Load();
                            }

                            foreach (var dist in itemDist.DistributionDetails)
                            {
                                dist.Delete();
                            }

                            // The linked record is loaded from the database before it is deleted.
                            itemDist.StockItemDistribution.Load();
                            itemDist.StockItemDistribution.Delete();

                            itemDist.Delete();
                        }

                        item.Delete();
                    }

                    // Same parent-first insert order as in Save, including taking the item's
                    // quantity for a sole distribution and the item's account for every one.
                    foreach (var item in addNewitems)
                    {
                        item.StockRequisitionId = this.Id;
                        item.Save();

                        foreach (var dist in item.Distributions)
                        {
                            dist.StockRequisitionItemId = item.Id;
                            if (item.Distributions.Count == 1)
                            {
                                dist.Quantity = item.Quantity;
                            }
                            dist.ItemAccountId = item.ItemAccountId;
                            dist.Save();

                            foreach (var dist2 in dist.DistributionDetails)
                            {
                                dist2.StockRequisitionItemDistributionId = dist.Id;
                                dist2.Save();
                            }

                            dist.StockItemDistribution.StockRequisitionItemDistributionId = dist.Id;
                            dist.StockItemDistribution.Save();
                        }
                    }

                    // Items present in both copies are rebuilt at the distribution level: their
                    // stored distributions, details and linked stock item distributions are
                    // deleted and the edited ones inserted anew, after which the item row is
                    // updated.
                    foreach (var item in updatedReqisitionItems)
                    {
                        // First throws when no stored item has this Id, which the catch below
                        // turns into an update error.
                        StockRequisitionItem reqisitionItem =
                            requisition.RequisitionItems.First(item1 => item1.Id == item.Id);
                        // These four fields are copied from the stored row, so item.Update below
                        // writes back the stored authorization date, revision link and sent and
                        // received quantities rather than the edited ones.
                        item.DateAuthorized = reqisitionItem.DateAuthorized;
                        item.PreviousRevisionId = reqisitionItem.PreviousRevisionId;
                        item.QuantitySent = reqisitionItem.QuantitySent;
                        item.QuantityReceived = reqisitionItem.QuantityReceived;
                        item.StockRequisitionId = this.Id;

                        if (reqisitionItem.Distributions.Count == 0)
                        {
                            reqisitionItem.Distributions.Load();
                        }

                        foreach (StockRequisitionItemDistribution itemDist in reqisitionItem.Distributions)
                        {
                            if (itemDist.DistributionDetails.Count == 0)
                            {
                                itemDist.DistributionDetails.Load();
                            }

                            foreach (var itemDistDetail in itemDist.DistributionDetails)
                            {
                                itemDistDetail.Delete();
                            }

                            itemDist.StockItemDistribution.Load();
                            itemDist.StockItemDistribution.Delete();

                            itemDist.Delete();
                        }

                        // Inserts the edited distributions with the same sole-distribution
                        // quantity and account rules as Save.
                        foreach (var dist in item.Distributions)
                        {
                            dist.StockRequisitionItemId = item.Id;
                            if (item.Distributions.Count == 1)
                            {
                                dist.Quantity = item.Quantity;
                            }
                            dist.ItemAccountId = item.ItemAccountId;
                            dist.Save();

                            foreach (var dist2 in dist.DistributionDetails)
                            {
                                dist2.StockRequisitionItemDistributionId = dist.Id;
                                dist2.Save();
                            }

                            dist.StockItemDistribution.StockRequisitionItemDistributionId = dist.Id;
                            dist.StockItemDistribution.Save();
                        }

                        // The item row is updated last, after its distributions were rebuilt.
                        item.Update();
                    }

                    // Create and set Shoppingcart/RequisitionCart specific attributevalues                    
                    foreach (ShAttribute attr in Attributes)
                    {
                        // Values with Id 0 are inserted and the others updated; ContainerId is
                        // left as each value already holds it.
                        ShSlAttribute slAttr = (ShSlAttribute)attr;
                        foreach (ShSlAttributeValue shslattributevalue in slAttr.GetValues(false))
                        {
                            var slAttributeValue = (ShAttributeValue)shslattributevalue;

                            if (slAttributeValue.Id == 0)
                            {
                                slAttributeValue.Save();
                            }
                            else
                            {
                                slAttributeValue.Update();
                            }
                        }
                    }

                    // The commit makes the header, audit entry, item deletions, inserts and
                    // rewrites take effect together.
                    context.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    // Any failure undoes all of the above and returns false with a generic update
                    // message; the exception is logged.
                    context.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("Model", "Update_Error_Message"));
                    StaticProxy.Logger.Log(ex);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Override virtual method, cancels the stock requisition.
        /// </summary>
        /// <param name="reasonForCancelling">
        /// Reason for cancelling the requisition.
        /// </param>
        /// <param name="validationMessages">
        /// Contains all the validation messages.
        /// </param>
        /// <returns>
        /// <c>True</c> if operation success. /<c>False</c> otherwise.
        /// </returns>
        public override bool Cancel(string reasonForCancelling, out List<string> validationMessages)
        {
            // Defers to the base class unchanged.
            return base.Cancel(reasonForCancelling, out validationMessages);
        }

        /// <summary>
        /// Override virtual method, cancels the stock requisition.
        /// </summary>
        /// <param name="validationMessages">
        /// Contains all the validation messages.
        /// </param>
        /// <param name="reasonForCancelling">
        /// Reason for cancelling the requisition.
        /// </param>
        /// <returns>
        /// <c>True</c> if operation success. <c>False</c> otherwise.
        /// </returns>
        public override ApproveValidationResult Cancel(out List<string> validationMessages, string reasonForCancelling)
        {
            // Defers to the base class unchanged.
            return base.Cancel(out validationMessages, reasonForCancelling);
        }

        /// <summary>
        /// Override virtual method, approves the stock requisition.
        /// </summary>
        /// <param name="validationMessages">
        /// Contains all the validation messages.
        /// </param>
        /// <returns>
        /// <c>ApproveValidationResult</c> depending from the validation of the edit.
        /// </returns>
        public override ApproveValidationResult Approve(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Each guard below returns before any database write, with one message and a result
            // code naming the reason.
            if (!this.Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return ApproveValidationResult.Error;
            }

            User user = (User)User.CurrentUser;
            // Only a new requisition (status StockRequisition) or one already in approval
            // (Forwarded) can be approved; any other status returns StatusNotCorrect.
            if (this.Status != StockRequisitionStatus.Forwarded
                && this.Status != StockRequisitionStatus.StockRequisition)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_StatusNotCorrect_Message"));
                return ApproveValidationResult.StatusNotCorrect;
            }

            // With no current step, the first step is fetched by passing null to
            // GetNextApprovalRuleStep; if the rule yields none, approval stops with an error.
            if (this.CurrentApprovalRuleStep == null)
            {
                this.CurrentApprovalRuleStep =
                    this.GetNextApprovalRuleStep(this.CurrentApprovalRuleStep, 0);
                if (this.CurrentApprovalRuleStep == null)
                {
                    validationMessages.Add(
                        StaticProxy.Local.GetString(
                            "StockRequisition", "StockRequisition_NoApprovalRule_DisplayName"));
                    return ApproveValidationResult.Error;
                }
            }

            // Approvals are reloaded so the checks below see the stored rows.
            this.Approvals.Load();
            if (this.Approvals != null && this.Approvals.Count(x => x.UserId == user.Id) > 0)
            {
                // A user who already has an Approved row at the current step is refused, unless
                // that user also has a Forwarded row at this step, in which case they may approve
                // again.
                if (this.Approvals.Where(x => x.UserId == user.Id && x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id)
                    .Any(x => x.Status == StockRequisitionApproval.ApprovalStatus.Approved))
                {
                    if (!this.Approvals.Where(x => x.UserId == user.Id
                                                   && x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id)
                        .Any(x => x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded))
                    {
                        validationMessages.Add(
                            StaticProxy.Local.GetString(
                                "StockRequisition", "Approve_AllreadyApproved_Message"));
                        return ApproveValidationResult.AlreadyApproved;
                    }
                }
            }

            // Material and Capital steps check rights for that step type; Generic steps use the
            // general check. Other step types pass with no rights check.
            switch (this.CurrentApprovalRuleStep.StepType)
            {
                case ApprovalRule.ApprovalRuleType.Material:
                case ApprovalRule.ApprovalRuleType.Capital:
                    if (!this.CanApproveSpecific(this.CurrentApprovalRuleStep.StepType))
                    {
                        validationMessages.Add(
                            StaticProxy.Local.GetString(
                                "StockRequisition", "Approve_NoApprovalRights_Message"));
                        return ApproveValidationResult.HasNoApprovalRights;
                    }

                    break;
                case ApprovalRule.ApprovalRuleType.Generic:
                    if (!this.CanApprove())
                    {
                        validationMessages.Add(
                            StaticProxy.Local.GetString(
                                "StockRequisition", "Approve_NoApprovalRights_Message"));
                        return ApproveValidationResult.HasNoApprovalRights;
                    }

                    break;
            }

            using (DatabaseAccessContext context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Both flags are computed before this user's approval row is written below.
                    // The requisition closes only when this is the last approval of the last step;
                    // otherwise the later branch records the approval and moves the requisition
                    // along.
                    this.isLastApprovalInStep = this.CheckIsLastApprovalInStep();
                    bool isLastStep = this.CheckIsLastStepInApprovalRule(0);
                    if (isLastStep && this.isLastApprovalInStep)
                    {
                        // A group number is needed to close; if generation fails, its messages,
                        // which replace validationMessages, are returned before any write in this
                        // branch.
                        this.GroupNumber = this.GenerateGroupNumber(out validationMessages);

                        if (string.IsNullOrEmpty(this.GroupNumber))
                        {
                            return ApproveValidationResult.Error;
                        }

                        if (this.CurrentApprovalRuleStep == null)
                        {
                            this.CurrentApprovalRuleStep =
                                this.GetNextApprovalRuleStep(this.CurrentApprovalRuleStep, 0);
                        }

                        // Items are loaded if none are in memory, and then each gets the same UTC
                        // authorization time.
                        if (this.RequisitionItems.Count() == 0)
                        {
                            this.RequisitionItems.Load();
                        }

                        foreach (var item in this.RequisitionItems)
                        {
                            item.DateAuthorized = DateTime.UtcNow;
                            item.Update();
                        }

                        // Closing sets EditStatus Current, the authorizer, status Closed and queue
                        // status Pending, then writes the header.
                        this.EditStatus = StockRequisitionEditStatus.Current;
                        this.SetAuthorizedBy(user);
                        this.Status = StockRequisitionStatus.Closed;
                        this.StockQueueStatus = QueueStatus.Pending;

                        this.Update();

                        ////the final approval
                        StockRequisitionApproval approval;

                        // The final approval row: a Forwarded row of this user at the current step
                        // is turned into Approved; otherwise a new Approved row is inserted for
                        // the step.
                        if (this.CurrentApprovalRuleStep == null)
                        {
                            ApprovalRuleStep step =
                                this.GetNextApprovalRuleStep(this.CurrentApprovalRuleStep, 0);
                            approval = new StockRequisitionApproval
                            {
                                StockRequisitionId = this.Id,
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
                            approval =
                                this.Approvals.Where(
                                    x =>
                                    x.UserId == User.CurrentUser.Id
                                    && x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id
                                    && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).FirstOrDefault();

                            if (approval != null)
                            {
                                // A row not yet marked Exists is loaded before its status changes.
                                if (!approval.Exists)
                                {
                                    approval.Load();
                                }

                                approval.Status = StockRequisitionApproval.ApprovalStatus.Approved;
                                approval.Update();
                            }
                            else
                            {
                                approval = new StockRequisitionApproval
                                {
                                    StockRequisitionId = this.Id,
                                    ApplicationId = 2,
                                    Status = StockRequisitionApproval.ApprovalStatus.Approved,
                                    ApprovalRuleStepId = this.CurrentApprovalRuleStep.Id,
                                    UserId = User.CurrentUser.Id,
                                    ApprovalType = this.CurrentApprovalRuleStep.StepType,
                                    Date = DateTime.UtcNow
                                };
                                approval.Save();
                            }
                        }

                        // The approval rule is loaded before the audit text is built from the
                        // approval.
                        this.CurrentApprovalRuleStep.ApprovalRule.Load();

                        string auditTrailcomment = string.Empty;
                        // Builds the audit comment for this approval; the closing flag passed here
                        // is always true in this branch.
                        ApprovalProcessAuditTrail(
                            approval, isLastStep && this.isLastApprovalInStep, false, false, out auditTrailcomment);

                        // The entry is logged as a Closed event with the comment built above.
                        using (
                            StockRequisitionAuditTrail auditTrail = new StockRequisitionAuditTrail(
                                this.Id,
                                user.Id,
                                user.FullName,
                                null,
                                this.EditParentId == null
                                    ? StockRequisitionAuditTrail.StockRequisitionEvent.Closed
                                    : StockRequisitionAuditTrail.StockRequisitionEvent.Closed,
                                auditTrailcomment))
                        {
                            auditTrail.Save();
                        }

                        // Forwarded rows of other users at this step are set to Archived now that
                        // the step is complete.
                        var approvalsQuery = this.Approvals.Where(
                            x =>
                            x.UserId != User.CurrentUser.Id
                            && x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id
                            && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded)
                                             .ToList();

                        foreach (var a in approvalsQuery)
                        {
                            a.Status = StockRequisitionApproval.ApprovalStatus.Archived;
                            a.Update();
                        }

                        // The stock queue is written inside the same transaction; if it fails, the
                        // close, approval rows and audit entries above are all rolled back and
                        // Error is returned.
                        if (!PostApproveEnqueue(ref validationMessages))
                        {
                            context.Transaction.Rollback();
                            return ApproveValidationResult.Error;
                        }

                        context.Transaction.Commit();
                        return ApproveValidationResult.Authorize;
                    }

                    // Non-final path: this user's approval is recorded by the same rules as above,
                    // reusing a Forwarded row at the current step or inserting a new Approved row.
                    StockRequisitionApproval approvalT;

                    // If no step is set, the first step is fetched and the approval is recorded
                    // against it.
                    if (this.CurrentApprovalRuleStep == null)
                    {
                        this.CurrentApprovalRuleStep =
                            this.GetNextApprovalRuleStep(this.CurrentApprovalRuleStep, 0);
                        approvalT = new StockRequisitionApproval
                        {
                            StockRequisitionId = this.Id,
                            ApplicationId = 2,
                            Status = StockRequisitionApproval.ApprovalStatus.Approved,
                            ApprovalRuleStepId = this.CurrentApprovalRuleStep.Id,
                            UserId = User.CurrentUser.Id,
                            ApprovalType = this.CurrentApprovalRuleStep.StepType,
                            Date = DateTime.UtcNow
                        };
                        approvalT.Save();
                    }
                    else
                    {
                        approvalT =
                            this.Approvals.Where(x => x.UserId == User.CurrentUser.Id
                                                      && x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id
                                                      && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded)
                                .FirstOrDefault();
                        if (approvalT != null)
                        {
                            if (!approvalT.Exists)
                            {
                                approvalT.Load();
                            }

                            approvalT.Status = StockRequisitionApproval.ApprovalStatus.Approved;
                            approvalT.Update();
                        }
                        else
                        {
                            approvalT = new StockRequisitionApproval
                            {
                                StockRequisitionId = this.Id,
                                ApplicationId = 2,
                                Status = StockRequisitionApproval.ApprovalStatus.Approved,
                                ApprovalRuleStepId = this.CurrentApprovalRuleStep.Id,
                                UserId = User.CurrentUser.Id,
                                ApprovalType = this.CurrentApprovalRuleStep.StepType,
                                Date = DateTime.UtcNow
                            };
                            approvalT.Save();
                        }
                    }

                    if (this.RequisitionItems.Count() == 0)
                    {
                        this.RequisitionItems.Load();
                    }

                    // Once an approval is recorded without closing, the requisition is in
                    // Forwarded status.
                    if (this.Status != StockRequisitionStatus.Forwarded)
                    {
                        this.Status = StockRequisitionStatus.Forwarded;
                    }

                    this.CurrentApprovalRuleStep.ApprovalRule.Load();
                    string auditTrailText = string.Empty;
                    // Whether or not the approval was made as a proxy, an Approved audit entry is
                    // written with the text built from it.
                    if (approvalT.AsProxyOf == null)
                    {
                        ApprovalProcessAuditTrail(
                            approvalT,
                            isLastStep && this.isLastApprovalInStep,
                            false,
                            false,
                            out auditTrailText);
                        using (
                            StockRequisitionAuditTrail auditTrail = new StockRequisitionAuditTrail(
                                Id,
                                user.Id,
                                user.FullName,
                                null,
                                StockRequisitionAuditTrail.StockRequisitionEvent.Approved,
                                auditTrailText))
                        {
                            auditTrail.Save();
                        }
                    }
                    else
                    {
                        ApprovalProcessAuditTrail(
                            approvalT,
                            isLastStep && this.isLastApprovalInStep,
                            false,
                            false,
                            out auditTrailText);
                        using (
                            StockRequisitionAuditTrail auditTrail = new StockRequisitionAuditTrail(
                                Id,
                                user.Id,
                                user.FullName,
                                null,
                                StockRequisitionAuditTrail.StockRequisitionEvent.Approved,
                                auditTrailText))
                        {
                            auditTrail.Save();
                        }
                    }

                    // When this approval completes the step, other users' Forwarded rows at the
                    // step are archived before the step advances.
                    if (this.isLastApprovalInStep)
                    {
                        foreach (var app in this.Approvals.Where(
                                                               x =>
                                                               x.UserId != User.CurrentUser.Id
                                                               && x.ApprovalRuleStepId == this.CurrentApprovalRuleStep.Id
                                                               && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded)
                                                           .ToList())
                        {
                            app.Status = StockRequisitionApproval.ApprovalStatus.Archived;
                            app.Update();
                        }
                    }

                    // The current step moves on only when this step is complete or none is set;
                    // otherwise the requisition stays on the same step for further approvers.
                    if (this.isLastApprovalInStep || this.CurrentApprovalRuleStep == null)
                    {
                        this.CurrentApprovalRuleStep =
                            this.GetNextApprovalRuleStep(this.CurrentApprovalRuleStep, 0);
                    }

                    // The header write stores the Forwarded status and any new step, then
                    // everything is committed and Success is returned.
                    this.Update();

                    context.Transaction.Commit();
                    return ApproveValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // Any exception, including one thrown from PostApproveEnqueue, rolls back the
                    // transaction, is logged and returns Error.
                    context.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "ApproveStockRequisition_Error_Message"));
                    StaticProxy.Logger.Log(ex);
                    return ApproveValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Override virtual method, rejects the stock requisition.
        /// </summary>
        /// <param name="validationMessages">
        /// Contains all the validation messages.
        /// </param>
        /// <param name="comment">
        /// Comment about rejecting the requisition.
        /// </param>
        /// <returns>
        /// <c>ApproveValidationResult</c> depending from the validation of the edit.
        /// </returns>
        public override ApproveValidationResult Reject(out List<string> validationMessages, string comment)
        {
            // Defers to the base class unchanged.
            return base.Reject(out validationMessages, comment);
        }

        /// <summary>
        /// Override virtual method, forwards the stock requisition.
        /// </summary>
        /// <param name="validationMessages">
        /// Contains all the validation messages.
        /// </param>
        /// <param name="comment">
        /// Comment about forwarding the requisition.
        /// </param>
        /// <returns>
        /// <c>ForwardValidationResult</c> depending from the validation of the edit.
        /// </returns>
        public override ForwardValidationResult Forward(out List<string> validationMessages, string comment)
        {
            // Defers to the base class unchanged.
            return base.Forward(out validationMessages, comment);
        }

        /// <summary>
        /// Checks that the summed requested quantity of each item fits the stock on hand. Lines
        /// with zero or negative quantity or no ItemId are skipped; a repeated ItemId adds to its
        /// total and keeps the first line's name.
        /// </summary>
        protected bool CheckItemQuantities(StockItemCollection currentStockItems, ref List<string> validationMessages)
        {
            //Collect each requested itemId and quantity.
            Dictionary<int, decimal> itemQuantities = new Dictionary<int, decimal>();
            Dictionary<int, string> itemNames = new Dictionary<int, string>();

            foreach (StockRequisitionItem item in RequisitionItems)
            {
                if (item.Quantity > 0 && item.ItemId.HasValue)
                {
                    if (itemQuantities.ContainsKey(item.ItemId.Value) == false)
                    {
                        itemQuantities.Add(item.ItemId.Value, item.Quantity);
                        itemNames.Add(item.ItemId.Value, item.Name);
                    }
                    else
                    {
                        // Example: two lines for item 5 with quantities 3 and 4 give a total of 7.
                        itemQuantities[item.ItemId.Value] = itemQuantities[item.ItemId.Value] + item.Quantity;
                    }
                }
            }

            //Test if the total summary of the quantities of each item is greater than any of the items available on stock.
            foreach (KeyValuePair<int, decimal> item in itemQuantities)
            {
                // A missing stock item counts as 0 available. Continuing the example, a stock item
                // holding 5 makes 5 < 7 true, so a message naming the item and 5 is added.
                StockItem si =
                    currentStockItems.FirstOrDefault(x => x.ItemId == item.Key);
               
                if (si == null || si.ActualQuantity < item.Value)
                {
                    // The resource key is built from this requisition's Type, which fills both {0}
                    // placeholders.
                    validationMessages.Add(
                        string.Format(
                            StaticProxy.Local.GetString(
                                "StockRequisition", string.Format("{0}StockRequisition_{0}ItemQuantityTooLarge_Message", this.Type.ToString())),
                            itemNames[item.Key],
                            si == null ? 0 : si.ActualQuantity));
                }
            }

            // True only when the list is empty, so messages already in the list before the call
            // also make the check fail.
            return validationMessages.Count == 0;
        }

        protected override bool SetStockInfo(ref List<string> validationMessages)
        {
            Stock requistionStock = null;
            Stock requistionFromStock = null;

            // Target and source are the single stock found by supply location, so both ids below
            // hold the same stock. EnsureStock reports problems through the shared message list.
            requistionStock = requistionFromStock = 
                Stock.EnsureStock(Stock.Filter.ByLocation, SupplyLocationId, ref validationMessages);

            if (requistionStock == null || requistionFromStock == null)
                return false;

            RequisitionForStockId = requistionStock.Id;
            RequisitionFromStockId = requistionFromStock.Id;

            // Returns false if any message is present, including ones added before this call.
            return validationMessages.Count == 0;
        }

        protected override bool PostApproveEnqueue(ref List<string> validationMessages)
        {
            // Stock ids are resolved again here so the queue entries below use the current stock
            // for SupplyLocationId.
            if (!SetStockInfo(ref validationMessages))
            {
                return false;
            }

            var commodityStockAuditTrailEvents = StockAuditTrail.StockRequisitionEvent.WriteOff.ToLocalizedString();

            // Distinct unit ids are joined into a comma list and loaded in one query; each item
            // reads its unit's conversion rate from this set below.
            var unitOfMeasureIds = string.Join(",", this.RequisitionItems.Select(a => a.UnitOfMeasureId).Distinct().ToArray());
            var unitOfMeasures = new UnitOfMeasureCollection(
                UnitOfMeasureCollection.Filter.ByIdCollection,
                unitOfMeasureIds);
            unitOfMeasures.Load();

            // Distributions and details are loaded when none are in memory, so the loops below see
            // the stored rows.
            foreach (var item in this.RequisitionItems)
            {
                if (item.Distributions.Count == 0)
                {
                    item.Distributions.Load();
                }

                foreach (StockRequisitionItemDistribution distribution in item.Distributions)
                {
                    if (distribution.DistributionDetails.Count == 0)
                    {
                        distribution.DistributionDetails.Load();
                    }
                }
            }

            // All distributions of all items, flattened; their StockItemDistributionIds,
            // de-duplicated and comma-joined, select the target stock item distributions, which
            // are loaded in one query.
            var requisitionItemDistributions = this.RequisitionItems.Select(item => item.Distributions).SelectMany(x => x);

            var targetDistributions = new StockItemDistributionCollection(
                StockItemDistributionCollection.Filter.ByIdCollection
                , string.Join(",", requisitionItemDistributions.Select(distribution => distribution.StockItemDistributionId.ToString()).Distinct()));
            targetDistributions.Load();
            // Enqueue
            StockQueueDocument stockQDocument = new StockQueueDocument
            {
                DocumentType = StockQueueDocument.InventoryDocumentType.WriteOff,
                ObjectId = this.Id,
                ObjectType = EntityType.StockRequisition,
                CreatedOn = DateTime.UtcNow,
                IsMainDocument = true,
                StockQueueAction = StockQueue.StockQueueAction.WriteOffApprove
            };
            // One main queue document per approval; every item's queue entry links to its Id, so
            // it is saved first.
            stockQDocument.Save();                
            foreach (var item in this.RequisitionItems)
            {
                // A unit missing from the loaded set leaves null here, and its first use below
                // throws.
                UnitOfMeasure unitOfMeasure =
                    unitOfMeasures.FirstOrDefault(x => x.Id == item.UnitOfMeasureId);

                // One queue entry per item with the WriteOffApprove action; source and target are
                // both RequisitionForStockId. Base quantity converts to the base unit: quantity 3
                // with RateOfConversion 12 gives 36. item.ItemId.Value throws if the item has no
                // ItemId.
                StockQueue quantityToShip = new StockQueue(
                    StockQueue.StockQueueAction.WriteOffApprove,
                    stockFromId: RequisitionForStockId,
                    stockToId: RequisitionForStockId,
                    itemId: item.ItemId.Value,
                    quantity: item.Quantity,
                    unitId: unitOfMeasure.Id,
                    baseQuantity: item.Quantity * unitOfMeasure.RateOfConversion,
                    baseUnitId: unitOfMeasure.BaseUnitOfMeasureId,
                    customerDocumentPositionId: item.Id,
                    movementDate: null,
                    stockItemBatchId: null,
                    costing: null,
                    vatRate: null,
                    customerDocumentId: Id)
                {
                    StockQueueDocumentId = stockQDocument.Id,
                    ObjectLineItemId = item.Id
                };
                // The finally block disposes the queue entry whether the item finishes, returns
                // early on a failed save or throws.
                try
                {
                    // A failed save stops the enqueue with a message, and Approve then rolls back.
                    if (!quantityToShip.Save())
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueUpdateReceive_Message"));
                        return false;
                    }

                    // The stock and its location are loaded for each item only to put the location
                    // name into the event comments; LocationId.Value throws if the stock has no
                    // location.
                    Stock stock = new Stock(RequisitionForStockId);
                    stock.Load();
                    DeliveryLocation location = new DeliveryLocation(stock.LocationId.Value);
                    location.Load();
                    foreach (StockRequisitionItemDistribution distribution in item.Distributions)
                    {
                        // Finds the distribution's batch in the preloaded set; its
                        // LocationSectionId and StockItemBatchId are read with .Value below, so a
                        // missing match or a null id throws.
                        StockItemDistribution sd = targetDistributions.FirstOrDefault(x => x.Id == distribution.StockItemDistributionId);

                        // A batch with instance details is queued with the distribution's own
                        // quantity, and then each instance is attached to that single queue
                        // distribution.
                        if (distribution.DistributionDetails.Count > 0)
                        {
                            decimal qty = distribution.Quantity;
                            // The queue distribution repeats the unit conversion for this
                            // quantity, so 2 of a unit with rate 12 gives 24 base units. The
                            // account comes from the distribution, which Save and Update copied
                            // from its item.
                            StockQueueDistribution sqd = new StockQueueDistribution
                            {
                                StockQueueId = quantityToShip.Id,
                                DepartmentId = DepartmentId,
                                UserId = ((User)User.CurrentUser).Id,
                                UserName = ((User)User.CurrentUser).FullName,
                                LocationSectionId = sd.LocationSectionId.Value,
                                StockItemDistributionId = sd.Id,
                                FromItemAccountId = distribution.ItemAccountId,
                                BaseUOMQuantity = qty * unitOfMeasure.RateOfConversion,
                                Quantity = qty,
                                BaseUnitOfMeasureId = unitOfMeasure.BaseUnitOfMeasureId,
                                UnitOfMeasureId = unitOfMeasure.Id,
                                EventId = 42,
                                EventDate = DateTime.UtcNow,
                                EventSystemComment = string.Format(StaticProxy.Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_WriteOff"), qty, location.Name, this.RequisitionNumber),
                                StockItemBatchId = sd.StockItemBatchId.Value
                            };
                            // A failed save stops the enqueue and, through Approve, rolls the
                            // whole approval back.
                            if (!sqd.Save())
                            {
                                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailAdd_Message"));
                                return false;
                            }

                            foreach (StockRequisitionItemDistributionDetail distributionDetail in distribution.DistributionDetails)
                            {
                                // One queue detail per written-off instance, each pointing at the
                                // queue distribution just saved.
                                StockQueueDistributionDetails sqdInstance = new StockQueueDistributionDetails();
                                sqdInstance.StockItemInstanceInfoId =
                                    distributionDetail.StockItemInstanceInfoId;
                                sqdInstance.StockQueueDistributionId = sqd.Id;
                                sqdInstance.EventSystemComment = string.Format(
                                    StaticProxy.Local.GetString(
                                        "Model",
                                        "StockAuditTrail_StockRequisitionEvent_WriteOffInstance"),
                                    location.Name,
                                    RequisitionNumber);

                                // A failed detail save ends the enqueue the same way.
                                if (!sqdInstance.Save())
                                {
                                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailAdd_Message"));
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            // A batch without instance details uses the distribution's own
                            // quantity. Save and Update set that quantity equal to the item
                            // quantity for a sole distribution.
                            decimal qty = distribution.Quantity;
                            StockQueueDistribution sqd = new StockQueueDistribution
                            {
                                StockQueueId = quantityToShip.Id,
                                DepartmentId = DepartmentId,
                                UserId = ((User)User.CurrentUser).Id,
                                UserName = ((User)User.CurrentUser).FullName,
                                LocationSectionId = sd.LocationSectionId.Value,
                                StockItemDistributionId = sd.Id,
                                FromItemAccountId = distribution.ItemAccountId,
                                BaseUOMQuantity = qty * unitOfMeasure.RateOfConversion,
                                Quantity = qty,
                                BaseUnitOfMeasureId = unitOfMeasure.BaseUnitOfMeasureId,
                                UnitOfMeasureId = unitOfMeasure.Id,
                                EventId = 42,
                                EventDate = DateTime.UtcNow,
                                EventSystemComment = string.Format(StaticProxy.Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_WriteOff"), qty, location.Name, this.RequisitionNumber),
                                StockItemBatchId = sd.StockItemBatchId.Value
                            };
                            // Same failure handling as the branch with instance details.
                            if (!sqd.Save())
                            {
                                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailAdd_Message"));
                                return false;
                            }
                        }
                    }
                }
                finally
                {
                    // Disposes the per-item queue entry once its distributions are written.
                    quantityToShip.Dispose();
                }
            }

            // Reached only when every item, distribution and instance row was saved.
            return true;
        }
    }
}
