/*
 * Records a stock requisition that receives goods into the delivery location's own warehouse
 * stock, and carries it from creation through approval to queued stock movements. Save and Update
 * write the header, items, distributions, instance details and attribute values inside one
 * database transaction, putting any distribution without a section into the location's root
 * section. Approve checks status, step and rights, then either records an intermediate approval
 * and moves to the next rule step, or closes the requisition and calls PostApproveEnqueue in the
 * same transaction. SetStockInfo points both the supply and the requesting stock at the delivery
 * location, and Save and Update call it before writing the header.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.StorageManagers;
using VelneNix.Shared.WebCommon.Extensions;
using static VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// Maps onto the same table as StockRequisition and overrides SchemePrefix, Save, Update,
    /// Approve, PostApproveEnqueue and SetStockInfo; Cancel, Forward and Reject pass straight
    /// through to the base.
    /// </summary>
    [Table("stockroom.StockRequisition")]
    [UrlPath("StockRequisition/View")]
    [FilePathAttibute("StockRequisitions")]
    public class StockRequisitionReceive : StockRequisition
    {
        #region Constants

        /// <summary>
        /// Returned through the SchemePrefix override below; the base class decides how the prefix
        /// is used.
        /// </summary>
        private const string SCHEME_PREFIX = "G";

        #endregion Constants

        #region Properties

        protected override string SchemePrefix => SCHEME_PREFIX;

        #endregion Properties

        #region Constructors

        public StockRequisitionReceive() { }

        public StockRequisitionReceive(int id) : base(id) { }

        public StockRequisitionReceive(Filter filter, params object[] args) : base(filter, args) { }

        /// <summary>
        /// Lets an existing StockRequisition instance be handled through this type's Save, Update
        /// and Approve overrides.
        /// </summary>
        public StockRequisitionReceive(StockRequisition requisition) : base(requisition) { }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns true only when the header was saved and the transaction committed; a failure
        /// while moving files from the temp folder afterwards adds a message but does not change
        /// the result.
        /// </summary>
        public override bool Save(out List<string> validationMessages, Guid tempGuid = default(Guid))
        {
            validationMessages = new List<string>();
            // A requisition that already has an Id goes to the parameterless Update, not the
            // Update(out) override below, so no item diffing happens on this path and
            // validationMessages stays empty.
            if (Id != 0)
                return Update();
            else
            {
                using (DatabaseAccessContext databaseAccessContext = DatabaseAccessContext.CreateTransactionContext())
                {
                    bool saveSucceed = false;

                    try
                    {
                        // A Pending edit status keeps the number already set; any other status
                        // draws a new one, and the out argument replaces the list created above,
                        // so any messages from number generation are what the caller sees.
                        requisitionNumber = (EditStatus != StockRequisitionEditStatus.Pending) ? GenerateGenericRequisitionNumber(out validationMessages) : RequisitionNumber;

                        // An empty number stops the save before anything has been written in the
                        // transaction.
                        if (string.IsNullOrEmpty(requisitionNumber))
                            return false;

                        // StockRequisition is one of the two statuses that Approve accepts, so a
                        // newly saved requisition can enter the approval workflow straight away.
                        Status = StockRequisitionStatus.StockRequisition;
                        var user = (User)User.CurrentUser;
                        SetRequestedBy(user);

                        // Runs before base.Save so that the supply location and both stock ids are
                        // set on the header row when it is written; a false result rolls back and
                        // returns with the messages SetStockInfo left.
                        if (!SetStockInfo(ref validationMessages))
                        {
                            databaseAccessContext.Transaction.Rollback();
                            return false;
                        }

                        requestedDate = DateTime.UtcNow;

                        // Id is read after this call by the audit trail, the items and the
                        // attribute values, so the header must be saved before any child row.
                        saveSucceed = base.Save();
                        if (!saveSucceed)
                        {
                            validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
                            databaseAccessContext.Transaction.Rollback();
                            return false;
                        }

                        // The creation event names the current user both as actor and in the
                        // localized message text.
                        using (var auditTrail = new StockRequisitionAuditTrail(Id, RequestedById, User.CurrentUser.FullName, null, StockRequisitionAuditTrail.StockRequisitionEvent.Created,
                                string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_StockRequisitionCreated_Message"), User.CurrentUser.FullName)))
                        {
                            auditTrail.Save();
                        }

                        // The delivery location must have a root section, because every
                        // distribution below without a section of its own is put in it. If none
                        // exists, one is created at coordinates 0,0,0 and added to the cached
                        // collection so that later lookups find it.
                        if (DeliveryLocation.LocationSections.Count == 0)
                            DeliveryLocation.LocationSections.Load();

                        // The first section flagged IsRoot is taken; if several carry the flag,
                        // list order decides which one is used.
                        LocationSection locationSection = DeliveryLocation.LocationSections.FirstOrDefault(x => x.IsRoot);
                        if (locationSection == null)
                        {
                            locationSection = new LocationSection();
                            locationSection.LocationId = DeliveryLocation.Id;
                            locationSection.Name = StaticProxy.Local.GetString("Admin", "Location_LocationSection_DefaultName");
                            locationSection.Description = StaticProxy.Local.GetString("Admin", "Location_LocationSection_DefaultDescription");
                            locationSection.Coordinate1 = 0;
                            locationSection.Coordinate2 = 0;
                            locationSection.Coordinate3 = 0;
                            locationSection.IsActive = true;
                            locationSection.IsRoot = true;
                            locationSection.Save();
                            DeliveryLocation.LocationSections.Add(locationSection);
                        }

                        // Each item is saved first, because its Id is needed by its distributions.
                        // For example, an item of quantity 10 with no distributions gets one new
                        // distribution of 10 under the item's account in the root section.
                        foreach (StockRequisitionItem item in RequisitionItems)
                        {
                            item.StockRequisitionId = Id;
                            item.Save();

                            if (item.Distributions == null || item.Distributions.Count == 0)
                            {
                                StockRequisitionItemDistribution d = new StockRequisitionItemDistribution
                                {
                                    StockRequisitionItemId = item.Id,
                                    Quantity = item.Quantity,
                                    ItemAccountId = item.ItemAccountId,
                                    LocationSectionId = locationSection.Id
                                };
                                item.Distributions = new StockRequisitionItemDistributionCollection();
                                item.Distributions.Add(d);
                            }

                            // A sole distribution takes the item's quantity; with several, each
                            // keeps its own quantity. Every distribution takes the item's account,
                            // and one with no section of its own goes into the root section.
                            foreach (StockRequisitionItemDistribution dist in item.Distributions)
                            {
                                dist.StockRequisitionItemId = item.Id;
                                if (item.Distributions.Count == 1)
                                    dist.Quantity = item.Quantity;
                                dist.ItemAccountId = item.ItemAccountId;
                                dist.LocationSectionId = dist.LocationSectionId ?? locationSection.Id;
                                // Distributions with Id 0 are inserted; ones already carrying an
                                // Id are updated.
                                if (dist.Id == 0)
                                    dist.Save();
                                else
                                    dist.Update();

                                // The instance info is saved before the detail, because the detail
                                // stores the Id that the save assigns to the instance info.
                                foreach (StockRequisitionItemDistributionDetail detail in dist.DistributionDetails)
                                {
                                    detail.StockRequisitionItemDistributionId = dist.Id;
                                    detail.StockItemInstanceInfo.Save();
                                    detail.StockItemInstanceInfoId = detail.StockItemInstanceInfo.Id;
                                    detail.Save();

                                }
                            }
                        }

                        // Each attribute is cast to ShSlAttribute; any other type throws
                        // InvalidCastException, which the catch below turns into a rollback and a
                        // false result. Each value gets the requisition Id as its container and is
                        // inserted or updated depending on whether it has an Id.
                        foreach (ShAttribute attribute in Attributes)
                        {
                            ShSlAttribute c = (ShSlAttribute)attribute;
                            foreach (ShSlAttributeValue v in c.GetValues(false))
                            {
                                ShAttributeValue val = v;
                                val.ContainerId = Id;
                                if (val.Id == 0)
                                    val.Save();
                                else
                                    val.Update();
                            }
                        }

                        // Only this commit makes the header, items, distributions, details, audit
                        // row and attribute values durable together.
                        databaseAccessContext.Transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Any exception in the steps above rolls back everything written in this
                        // transaction, logs the exception and reports a generic save error.
                        databaseAccessContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
                        StaticProxy.Logger.Log(ex);
                        return false;
                    }

                    try
                    {
                        // File copying runs after the commit and outside the transaction, so files
                        // are only moved for a requisition that was stored; the out argument
                        // replaces the message list.
                        if (saveSucceed)
                        {
                            this.CopyFromTempToEntityDirectory(tempGuid, out validationMessages);
                        }
                    }
                    catch (Exception ex)
                    {

                        validationMessages.Add(StaticProxy.Local.GetString("Invoice", "Save_Error_Message"));
                        StaticProxy.Logger.Log(ex);
                    }
                    return saveSucceed;
                }
            }
        }

        /// <summary>
        /// Returns Authorize when this approval closes the requisition, Success when it only
        /// records an approval or advances the step, and StatusNotCorrect, AlreadyApproved,
        /// HasNoApprovalRights or Error otherwise, with a localized message for each failure.
        /// </summary>
        public override ApproveValidationResult Approve(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Only a requisition that exists can be approved.
            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return ApproveValidationResult.Error;
            }


            var user = (User)User.CurrentUser;

            // Only requisitions in StockRequisition or Forwarded status can be approved; Closed or
            // any other status is refused before any rule step is looked at.
            if (Status != StockRequisitionStatus.Forwarded && !(Status == StockRequisitionStatus.StockRequisition))
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_StatusNotCorrect_Message"));
                return ApproveValidationResult.StatusNotCorrect;
            }
            else if (CurrentApprovalRuleStep == null)
            {
                // With no current step the first step of the rule is taken; if the rule has none,
                // approval cannot proceed.
                CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);
                if (CurrentApprovalRuleStep == null)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NoApprovalRule_DisplayName"));
                    return ApproveValidationResult.Error;
                }
            }

            //Check if user aproved in this step
            Approvals.Load();
            // A user counts as having already approved this step only when they have an Approved
            // row for it and no Forwarded row for it. For example, a user who approved step A and
            // was later sent a Forwarded row for step A may approve again.
            if (Approvals != null && Approvals.Count(x => x.UserId == user.Id) > 0)
            {
                if (Approvals.Where(x => x.UserId == user.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status == StockRequisitionApproval.ApprovalStatus.Approved).Any()
                    && !Approvals.Where(x => x.UserId == user.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).Any())
                {
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_AllreadyApproved_Message"));
                    return ApproveValidationResult.AlreadyApproved;
                }
            }

            // Material and Capital steps check rights for that step type; Generic steps use the
            // general check; any other step type passes without a rights check.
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

            // All writes below share one transaction, so the status change, approval rows, audit
            // rows and, on final approval, the stock queue entries commit or roll back together.
            using (DatabaseAccessContext databaseAccessContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Stored in a field; both flags together choose between closing the
                    // requisition and recording an intermediate approval.
                    isLastApprovalInStep = CheckIsLastApprovalInStep();
                    bool isLastStepInApprovalRule = this.CheckIsLastStepInApprovalRule();

                    // This branch runs only for the last approval of the last step. For example,
                    // with two steps and two approvers per step, only the second approver on the
                    // second step reaches it.
                    if (isLastStepInApprovalRule && isLastApprovalInStep)
                    {
                        // The group number is generated only when the requisition is closed; the
                        // out argument replaces the message list.
                        GroupNumber = GenerateGroupNumber(out validationMessages);

                        if (string.IsNullOrEmpty(groupNumber))
                            return ApproveValidationResult.Error;

                        if (CurrentApprovalRuleStep == null)
                            CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);

                        // Items are loaded here if empty, because PostApproveEnqueue below walks
                        // the same collection.
                        if (RequisitionItems.Count() == 0)
                            RequisitionItems.Load();

                        // Each item is stamped with the authorization time, and its distributions
                        // and their details are loaded so PostApproveEnqueue sees the instance
                        // details when it picks how to queue each distribution.
                        foreach (StockRequisitionItem item in RequisitionItems)
                        {
                            item.DateAuthorized = DateTime.UtcNow;
                            item.Update();

                            if (item.Distributions.Count == 0)
                            {
                                item.Distributions.Load();
                            }

                            foreach (StockRequisitionItemDistribution dist in item.Distributions)
                            {
                                if (dist.DistributionDetails.Count == 0)
                                    dist.DistributionDetails.Load();

                                dist.ModifiedOn = DateTime.UtcNow;
                                dist.ModifiedById = StaticProxy.UserManager.CurrentUser.Id;
                                dist.Update();
                            }
                        }

                        // The requisition is closed with a current edit status and marked pending
                        // for stock queue processing; Update persists this before the approval
                        // rows are written.
                        EditStatus = StockRequisitionEditStatus.Current;
                        SetAuthorizedBy(user);
                        Status = StockRequisitionStatus.Closed;
                        StockQueueStatus = QueueStatus.Pending;

                        Update();

                        // The user's approval is recorded by turning their Forwarded row for this
                        // step into Approved, or, if they have none, by adding a new Approved row.
                        StockRequisitionApproval approval;
                        if (CurrentApprovalRuleStep == null)
                        {
                            ApprovalRuleStep nextStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);

                            approval = new StockRequisitionApproval()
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
                            approval = Approvals.Where(x => x.UserId == User.CurrentUser.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).FirstOrDefault();

                            if (approval != null)
                            {
                                if (!approval.Exists)
                                    approval.Load();

                                approval.Status = StockRequisitionApproval.ApprovalStatus.Approved;
                                approval.Update();
                            }
                            else
                            {
                                approval = new StockRequisitionApproval()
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

                        // The approval rule of the current step is loaded before the audit comment
                        // is built from this approval.
                        CurrentApprovalRuleStep.ApprovalRule.Load();
                        string approvalProcessAuditTrailComment = string.Empty;
                        ApprovalProcessAuditTrail(approval, isLastStepInApprovalRule && isLastApprovalInStep, false, false, out approvalProcessAuditTrailComment);

                        using (var auditTrail = new StockRequisitionAuditTrail(Id, user.Id, user.FullName, null, StockRequisitionAuditTrail.StockRequisitionEvent.Approved, approvalProcessAuditTrailComment))
                        {
                            auditTrail.Save();
                        }

                        // Once the step is done, Forwarded rows for this step that belong to other
                        // users are archived so they no longer count as open.
                        List<StockRequisitionApproval> approvalsToUpdate = Approvals.Where(x => x.UserId != User.CurrentUser.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).ToList();

                        foreach (var app in approvalsToUpdate)
                        {
                            app.Status = StockRequisitionApproval.ApprovalStatus.Archived;
                            app.Update();
                        }

                        // Queue entries are written inside the same transaction, so a failed queue
                        // save undoes the whole approval, including the Closed status.
                        if (!PostApproveEnqueue(ref validationMessages))
                        {
                            databaseAccessContext.Transaction.Rollback();
                            return ApproveValidationResult.Error;
                        }

                        databaseAccessContext.Transaction.Commit();

                        // Authorize tells the caller that this approval closed the requisition, as
                        // opposed to Success for an intermediate approval.
                        return ApproveValidationResult.Authorize;
                    }
                    else
                    {
                        // Intermediate approval: the approval row is recorded the same way as
                        // above, but the requisition is not closed and no stock is queued.
                        StockRequisitionApproval approval;
                        if (CurrentApprovalRuleStep == null)
                        {
                            CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);

                            approval = new StockRequisitionApproval()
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
                            approval = Approvals.Where(x => x.UserId == User.CurrentUser.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).FirstOrDefault();

                            if (approval != null)
                            {
                                if (!approval.Exists)
                                    approval.Load();

                                approval.Status = StockRequisitionApproval.ApprovalStatus.Approved;
                                approval.Update();
                            }
                            else
                            {
                                approval = new StockRequisitionApproval()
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

                        if (RequisitionItems.Count() == 0)
                            RequisitionItems.Load();

                        // Forwarded keeps the requisition in one of the two statuses that Approve
                        // accepts, so later approvers can act on it.
                        if (Status != StockRequisitionStatus.Forwarded)
                            Status = StockRequisitionStatus.Forwarded;

                        CurrentApprovalRuleStep.ApprovalRule.Load();

                        string approvalProcessAuditTrailComment = string.Empty;
                        // Both paths build the audit comment from this approval and save an
                        // Approved audit event for the current user.
                        if (!approval.AsProxyOf.HasValue)
                        {
                            ApprovalProcessAuditTrail(approval, isLastStepInApprovalRule && isLastApprovalInStep, false, false, out approvalProcessAuditTrailComment);

                            using (var auditTrail = new StockRequisitionAuditTrail(Id, user.Id, user.FullName, null, StockRequisitionAuditTrail.StockRequisitionEvent.Approved, approvalProcessAuditTrailComment))
                            {
                                auditTrail.Save();
                            }
                        }
                        else
                        {
                            ApprovalProcessAuditTrail(approval, isLastStepInApprovalRule && isLastApprovalInStep, false, false, out approvalProcessAuditTrailComment);

                            using (var auditTrail = new StockRequisitionAuditTrail(Id, user.Id, user.FullName, null, StockRequisitionAuditTrail.StockRequisitionEvent.Approved, approvalProcessAuditTrailComment))
                            {
                                auditTrail.Save();
                            }
                        }

                        // Other users' open Forwarded rows for this step are archived only when
                        // this approval was the last one the step needs.
                        if (isLastApprovalInStep)
                        {
                            List<StockRequisitionApproval> approvalsToUpdate = Approvals.Where(x => x.UserId != User.CurrentUser.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id && x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).ToList();

                            foreach (var app in approvalsToUpdate)
                            {
                                app.Status = StockRequisitionApproval.ApprovalStatus.Archived;
                                app.Update();
                            }
                        }

                        // The step advances only when it is complete; otherwise the requisition
                        // stays on the same step for the remaining approvers.
                        if (isLastApprovalInStep || CurrentApprovalRuleStep == null)
                            CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);

                        // Persists the Forwarded status and the step reached above before
                        // committing.
                        Update();
                        databaseAccessContext.Transaction.Commit();

                        return ApproveValidationResult.Success;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception rolls back every write of this approval, logs it and returns
                    // Error with a generic approval message.
                    databaseAccessContext.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "ApproveStockRequisition_Error_Message"));
                    StaticProxy.Logger.Log(ex);
                    return ApproveValidationResult.Error;
                }
            }


        }

        /// <summary>
        /// Cancel, Forward and Reject behave exactly as in StockRequisition for this type.
        /// </summary>
        public override ApproveValidationResult Cancel(out List<string> validationMessages, string reasonForCancelling)
        {
            return base.Cancel(out validationMessages, reasonForCancelling);
        }

        public override bool Cancel(string reasonForCancelling, out List<string> validationMessages)
        {
            return base.Cancel(reasonForCancelling, out validationMessages);
        }

        public override ForwardValidationResult Forward(out List<string> validationMessages, string comment)
        {
            return base.Forward(out validationMessages, comment);
        }

        public override ApproveValidationResult Reject(out List<string> validationMessages, string comment)
        {
            return base.Reject(out validationMessages, comment);
        }

        /// <summary>
        /// Reconciles the submitted items with the stored ones: items missing from the submission
        /// are deleted with their children, new items are inserted, and matching items get all
        /// their stored distributions replaced by the submitted ones. Returns false if the
        /// requisition does not exist, SetStockInfo fails or any step throws.
        /// </summary>
        public override bool Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            var user = (User)User.CurrentUser;

            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return false;
            }

            // A fresh copy from the database is the baseline for the diff, so the comparison uses
            // stored rows rather than the in-memory state of this object.
            StockRequisition requisition = new StockRequisition(Id);
            if (!requisition.Load())
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return false;
            }
            requisition.RequisitionItems.Load();

            // These queries run lazily with LINQ deferred execution, so they are evaluated when
            // enumerated inside the transaction below. Items count as matching through
            // PrimaryEqualityComparer; a submitted item is new when the stored collection's
            // indexer returns null for its UniqueId.
            IEnumerable<StockRequisitionItem> itemsToDelete = requisition.RequisitionItems.Except(RequisitionItems, new StockRequisitionItem.PrimaryEqualityComparer());
            IEnumerable<StockRequisitionItem> itemsToInsert = RequisitionItems.Where(item => requisition.RequisitionItems[item.UniqueId] == null);
            IEnumerable<StockRequisitionItem> itemsToUpdate = RequisitionItems.Intersect(requisition.RequisitionItems, new StockRequisitionItem.PrimaryEqualityComparer());
            using (DatabaseAccessContext databaseAccessContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Re-derives the supply location and stock ids before the header is updated,
                    // so the stored row follows any change of delivery location.
                    if (!SetStockInfo(ref validationMessages))
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
                        databaseAccessContext.Transaction.Rollback();
                        return false;
                    }

                    // The header is updated before its children are changed.
                    Update();

                    using (var auditTrail = new StockRequisitionAuditTrail(Id, RequestedById, user.FullName, null, StockRequisitionAuditTrail.StockRequisitionEvent.Updated,
                            string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_StockRequisitionUpdated_Message"), user.FullName)))
                    {
                        auditTrail.Save();
                    }

                    // Removed items are deleted children first: each detail, then the instance
                    // info it points to, then the distribution, then the item itself.
                    foreach (StockRequisitionItem item in itemsToDelete)
                    {
                        if (item.Distributions.Count == 0)
                            item.Distributions.Load();
                        foreach (StockRequisitionItemDistribution dist in item.Distributions)
                        {
                            if (dist.DistributionDetails.Count == 0)
                            {
                                dist.DistributionDetails.Load();
                            }

                            foreach (StockRequisitionItemDistributionDetail detail in dist.DistributionDetails)
                            {
                                detail.Delete();
                                StockItemInstanceInfo info = new StockItemInstanceInfo(detail.StockItemInstanceInfoId);
                                info.Delete();
                            }
                            dist.Delete();
                        }
                        item.Delete();
                    }

                    // Same root-section lookup and creation as in Save, so inserted and updated
                    // items without a section of their own land in the delivery location's root
                    // section.
                    if (DeliveryLocation.LocationSections.Count == 0)
                        DeliveryLocation.LocationSections.Load();

                    LocationSection locationSection = DeliveryLocation.LocationSections.FirstOrDefault(x => x.IsRoot);
                    if (locationSection == null)
                    {
                        locationSection = new LocationSection();
                        locationSection.LocationId = DeliveryLocation.Id;
                        locationSection.Name = StaticProxy.Local.GetString("Admin", "Location_LocationSection_DefaultName");
                        locationSection.Description = StaticProxy.Local.GetString("Admin", "Location_LocationSection_DefaultDescription");
                        locationSection.Coordinate1 = 0;
                        locationSection.Coordinate2 = 0;
                        locationSection.Coordinate3 = 0;
                        locationSection.IsActive = true;
                        locationSection.IsRoot = true;
                        locationSection.Save();
                        DeliveryLocation.LocationSections.Add(locationSection);
                    }

                    // New items follow the same path as in Save, except that their distributions
                    // are always inserted.
                    foreach (StockRequisitionItem item in itemsToInsert)
                    {
                        item.StockRequisitionId = Id;
                        item.Save();

                        if (item.Distributions == null || item.Distributions.Count == 0)
                        {
                            StockRequisitionItemDistribution d = new StockRequisitionItemDistribution
                            {
                                StockRequisitionItemId = item.Id,
                                Quantity = item.Quantity,
                                ItemAccountId = item.ItemAccountId,
                                LocationSectionId = locationSection.Id
                            };
                            item.Distributions = new StockRequisitionItemDistributionCollection();
                            item.Distributions.Add(d);
                        }

                        foreach (StockRequisitionItemDistribution dist in item.Distributions)
                        {
                            dist.StockRequisitionItemId = item.Id;
                            if (item.Distributions.Count == 1)
                                dist.Quantity = item.Quantity;
                            dist.ItemAccountId = item.ItemAccountId;
                            dist.LocationSectionId = dist.LocationSectionId ?? locationSection.Id;
                            dist.Save();

                            foreach (StockRequisitionItemDistributionDetail detail in dist.DistributionDetails)
                            {
                                detail.StockRequisitionItemDistributionId = dist.Id;
                                detail.StockItemInstanceInfo.Save();
                                detail.StockItemInstanceInfoId = detail.StockItemInstanceInfo.Id;
                                detail.Save();
                            }
                        }
                    }

                    // For matching items, DateAuthorized, PreviousRevisionId, QuantitySent and
                    // QuantityReceived are taken from the stored row, not from the submitted item.
                    foreach (var item in itemsToUpdate)
                    {
                        var original = requisition.RequisitionItems.First(item1 => item1.Id == item.Id);

                        item.DateAuthorized = original.DateAuthorized;
                        item.PreviousRevisionId = original.PreviousRevisionId;
                        item.QuantitySent = original.QuantitySent;
                        item.QuantityReceived = original.QuantityReceived;
                        item.StockRequisitionId = Id;

                        // Every stored distribution of the item is deleted along with its details
                        // and instance infos. For example, an item stored with distributions of 4
                        // and 6 and submitted with none ends with one new distribution of its full
                        // quantity in the root section.
                        if (original.Distributions.Count == 0)
                            original.Distributions.Load();

                        foreach (var originalDist in original.Distributions)
                        {
                            if (originalDist.DistributionDetails.Count == 0)
                            {
                                originalDist.DistributionDetails.Load();
                            }

                            foreach (StockRequisitionItemDistributionDetail detail in originalDist.DistributionDetails)
                            {
                                detail.Delete();
                                StockItemInstanceInfo info = new StockItemInstanceInfo(detail.StockItemInstanceInfoId);
                                info.Delete();
                            }
                            originalDist.Delete();
                        }

                        if (item.Distributions == null || item.Distributions.Count == 0)
                        {
                            StockRequisitionItemDistribution d = new StockRequisitionItemDistribution
                            {
                                StockRequisitionItemId = item.Id,
                                Quantity = item.Quantity,
                                ItemAccountId = item.ItemAccountId,
                                LocationSectionId = locationSection.Id
                            };
                            item.Distributions = new StockRequisitionItemDistributionCollection();
                            item.Distributions.Add(d);
                        }

                        foreach (StockRequisitionItemDistribution dist in item.Distributions)
                        {
                            dist.StockRequisitionItemId = item.Id;
                            if (item.Distributions.Count == 1)
                                dist.Quantity = item.Quantity;
                            dist.ItemAccountId = item.ItemAccountId;
                            dist.LocationSectionId = dist.LocationSectionId ?? locationSection.Id;
                            dist.Save();

                            foreach (StockRequisitionItemDistributionDetail detail in dist.DistributionDetails)
                            {
                                detail.StockRequisitionItemDistributionId = dist.Id;
                                detail.StockItemInstanceInfo.Save();
                                detail.StockItemInstanceInfoId = detail.StockItemInstanceInfo.Id;
                                detail.Save();
                            }
                        }

                        // The item row itself is updated after its distributions have been
                        // rewritten.
                        item.Update();
                    }

                    // Attribute values are inserted or updated depending on whether they already
                    // have an Id.
                    foreach (ShAttribute attribute in Attributes)
                    {
                        ShSlAttribute c = (ShSlAttribute)attribute;
                        foreach (ShSlAttributeValue v in c.GetValues(false))
                        {
                            ShAttributeValue val = v;
                            if (val.Id == 0)
                                val.Save();
                            else
                                val.Update();
                        }
                    }

                    // Deletions, inserts and updates of items, distributions, details and
                    // attribute values commit together.
                    databaseAccessContext.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    // Any exception undoes the whole update, logs it and returns false with a
                    // generic update message.
                    databaseAccessContext.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("Model", "Update_Error_Message"));
                    StaticProxy.Logger.Log(ex);
                    return false;
                }
            }
            // Reached only after a successful commit.
            return true;
        }

        /// <summary>
        /// Writes one main queue document for the receipt, one StockQueue per item and one
        /// StockQueueDistribution per distribution, plus one detail row per instance where the
        /// distribution has instance details. Returns false with a message at the first failed
        /// save; Approve then rolls back its transaction.
        /// </summary>
        protected override bool PostApproveEnqueue(ref List<string> validationMessages)
        {
            var trailText = StockAuditTrail.StockRequisitionEvent.ReceiveIntoWarehouse.ToLocalizedString();

            // Distinct unit ids are joined with commas so all units load in one collection. For
            // example, items with unit ids 3, 3 and 7 give the filter value "3,7".
            string unitOfMeasureIds = string.Join(",", RequisitionItems.Select(a => a.UnitOfMeasureId).Distinct().ToArray());
            UnitOfMeasureCollection unitOfMeasureCollection = new UnitOfMeasureCollection(
                    UnitOfMeasureCollection.Filter.ByIdCollection,
                    unitOfMeasureIds);
            unitOfMeasureCollection.Load();

            // Queue Document
            StockQueueDocument queueDocument = new StockQueueDocument
            {
                CreatedOn = DateTime.UtcNow,
                ObjectId = Id,
                ObjectType = VelneNix.Enterprise.BusinessLayer.Base.EntityType.StockRequisition,
                DocumentType = StockQueueDocument.InventoryDocumentType.ReceiveIntoWarehouse,
                IsMainDocument = true,
                StockQueueAction = StockQueue.StockQueueAction.ReceiveIntoStorageLocationApprove,
            };
            // The document is saved first because each queue entry below stores its Id.
            queueDocument.Save();

            foreach (StockRequisitionItem item in RequisitionItems)
            {
                // Each item's unit of measure is looked up by id in the collection loaded above.
                UnitOfMeasure unitOfMeasure = unitOfMeasureCollection.Where(x => x.Id == item.UnitOfMeasureId).FirstOrDefault();
                using (StockQueue queue = new StockQueue(StockQueue.StockQueueAction.ReceiveIntoStorageLocationApprove, this, item, unitOfMeasure)
                {
                    StockQueueDocumentId = queueDocument.Id,
                    ObjectLineItemId = item.Id
                })
                {
                    // The queue entry is saved before its distributions, because each distribution
                    // stores queue.Id.
                    if (!queue.Save())
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueUpdateReceive_Message"));
                        return false;
                    }

                    // Every distribution is queued with its own quantity. For example, quantity 5
                    // in a unit whose RateOfConversion is 12 gives BaseUOMQuantity 60.
                    foreach (StockRequisitionItemDistribution dist in item.Distributions)
                    {
                        // Distributions that carry instance details are queued with their own
                        // quantity and one detail row per instance. Distributions without details
                        // use their own quantity.
                        if (dist.DistributionDetails.Count > 0)
                        {
                            decimal quantity = dist.Quantity;
                            StockQueueDistribution sd = new StockQueueDistribution
                            {
                                StockQueueId = queue.Id,
                                DepartmentId = DepartmentId,
                                UserId = ((User)User.CurrentUser).Id,
                                UserName = ((User)User.CurrentUser).FullName,
                                StockItemDistributionId = dist.StockItemDistributionId,
                                LocationSectionId = dist.LocationSectionId.Value,
                                FromItemAccountId = dist.ItemAccountId,
                                BaseUOMQuantity = quantity * unitOfMeasure.RateOfConversion,
                                Quantity = quantity,
                                BaseUnitOfMeasureId = unitOfMeasure.BaseUnitOfMeasureId,
                                UnitOfMeasureId = unitOfMeasure.Id,
                                EventId = 41,
                                EventDate = DateTime.UtcNow,
                                EventSystemComment = string.Format(StaticProxy.Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_ReceiveIntoWarehouse"), quantity, DeliveryLocationName, RequisitionNumber, Reason.Name),
                            };

                            if (!sd.Save())
                            {
                                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailAdd_Message"));
                                return false;
                            }

                            // One queue detail row per instance, linked to the queue distribution
                            // saved just above, so sd must be saved before this loop.
                            foreach (StockRequisitionItemDistributionDetail detail in dist.DistributionDetails)
                            {
                                StockQueueDistributionDetails queueDistributionDetails = new StockQueueDistributionDetails();
                                queueDistributionDetails.StockItemInstanceInfoId = detail.StockItemInstanceInfoId;
                                queueDistributionDetails.StockQueueDistributionId = sd.Id;
                                queueDistributionDetails.EventSystemComment = string.Format(StaticProxy.Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_ReceiveIntoWarehouseInstance"), DeliveryLocationName, RequisitionNumber, Reason.Name);
                                if (!queueDistributionDetails.Save())
                                {
                                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailAdd_Message"));
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            // Distributions without instance details are queued as a single row
                            // with no per-instance rows.
                            decimal quantity = dist.Quantity;
                            StockQueueDistribution sd = new StockQueueDistribution
                            {
                                StockQueueId = queue.Id,
                                DepartmentId = DepartmentId,
                                UserId = ((User)User.CurrentUser).Id,
                                UserName = ((User)User.CurrentUser).FullName,
                                StockItemDistributionId = dist.StockItemDistributionId,
                                LocationSectionId = dist.LocationSectionId.Value,
                                FromItemAccountId = dist.ItemAccountId,
                                BaseUOMQuantity = quantity * unitOfMeasure.RateOfConversion,
                                Quantity = quantity,
                                BaseUnitOfMeasureId = unitOfMeasure.BaseUnitOfMeasureId,
                                UnitOfMeasureId = unitOfMeasure.Id,
                                EventId = 41,
                                EventDate = DateTime.UtcNow,
                                EventSystemComment = string.Format(StaticProxy.Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_ReceiveIntoWarehouse"), quantity, DeliveryLocationName, RequisitionNumber, Reason.Name),
                            };

                            if (!sd.Save())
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
        /// A receipt takes stock from and puts stock into the same location, so the supply location
        /// is set to the delivery location and both stock ids come from one EnsureStock call for
        /// that location.
        /// </summary>
        protected override bool SetStockInfo(ref List<string> validationMessages)
        {
            #region Set Sequences

            SupplyLocationId = DeliveryLocationId;

            #endregion Set Sequences

            Stock requisitionForStock = null;
            Stock requisitionFromStock = null;
            SupplyLocationId = DeliveryLocationId;
            requisitionForStock = requisitionFromStock = Stock.EnsureStock(Stock.Filter.ByLocation, SupplyLocationId, ref validationMessages);

            // A null stock makes the caller roll back with the messages EnsureStock added.
            if (requisitionForStock == null || requisitionFromStock == null)
                return false;

            RequisitionForStockId = requisitionForStock.Id;
            RequisitionFromStockId = requisitionFromStock.Id;

            // True only when the message list is empty, so any message already in the list when
            // this is called, such as one from number generation in Save, also makes it return
            // false.
            return validationMessages.Count == 0;
        }

        #endregion Methods
    }
}
