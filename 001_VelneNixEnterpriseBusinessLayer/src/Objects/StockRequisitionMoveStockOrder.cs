using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.WebCommon.Extensions;
using VelneNix.Shared.BusinessLayer.Extensions;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// Maps to the stockroom.StockRequisition table, the same rows a plain StockRequisition reads.
    /// That is why the constructor taking a StockRequisition can re-type an existing requisition by
    /// reusing its id.
    /// </summary>
    [Table("stockroom.StockRequisition")]
    [UrlPath("StockRequisition/View")]
    [FilePathAttibute("StockRequisitions", 5)]
    public class StockRequisitionMoveStockOrder : StockRequisition, IShipable
    {
        /// <summary>
        /// Constant returned by the SchemePrefix override below.
        /// </summary>
        private const string SCHEME_PREFIX = "P";
        /// <summary>
        /// Cache behind ShipmentInCreation. It stays null until the property is first read on a
        /// saved order, or until a value is assigned through the setter.
        /// </summary>
        private Shipment shipmentInCreation;

        protected override string SchemePrefix
        {
            get { return SCHEME_PREFIX; }
        }

        /// <summary>
        /// On a saved order (Id not 0), the first read creates a Shipment filtered as "in creation"
        /// for this requisition's id and caches it. It does not load it, so callers check Exists or
        /// call Load before using its data. On an unsaved order with nothing assigned, the getter
        /// returns null.
        /// </summary>
        public Shipment ShipmentInCreation
        {
            get
            {
                if (shipmentInCreation == null && this.Id != 0)
                    shipmentInCreation = new Shipment(Shipment.Filter.InCreationByStockRequisition, Id);

                return shipmentInCreation;
            }

            // Assigning replaces the cached shipment. Approve uses this to take over the parent's
            // loaded shipment when a revision is authorized.
            set { shipmentInCreation = value; }
        }

        /// <summary>
        /// Starts a new, unsaved order. Its Id stays 0, so Save takes the insert path.
        /// </summary>
        public StockRequisitionMoveStockOrder()
		{
		}

        /// <summary>
        /// Refers to an existing row by id. Approve constructs the parent this way and then calls
        /// Load to read its data.
        /// </summary>
        public StockRequisitionMoveStockOrder(int id) : base(id)
        {
		}

        /// <summary>
        /// Passes the filter and its arguments to the base class unchanged.
        /// </summary>
        public StockRequisitionMoveStockOrder(Filter filter, params object[] args)
            : base(filter, args)
        {
        }

        /// <summary>
        /// Re-types an already loaded StockRequisition as a move order under the same id. It copies
        /// the header fields listed here and assigns the source's RequisitionItems. Fields not
        /// assigned here, such as the requested-by names, Comments and the two stock ids, are not
        /// taken from the source by this constructor.
        /// </summary>
        public StockRequisitionMoveStockOrder(StockRequisition requisition) : base(requisition.Id)
        {
            RequisitionNumber = requisition.RequisitionNumber;
            GroupNumber = requisition.GroupNumber;
            Status = requisition.Status;
            Type = requisition.Type;
            DepartmentId = requisition.DepartmentId;
            RequisitionedForId = requisition.RequisitionedForId;
            DeliveryLocationId = requisition.DeliveryLocationId;
            DeliveryName = requisition.DeliveryName;
            DeliveryAddress = requisition.DeliveryAddress;
            DeliveryDate = requisition.DeliveryDate;
            SupplyLocationId = requisition.SupplyLocationId;
            RequestedById = requisition.RequestedById;
            IsQuickApproval = requisition.IsQuickApproval;
            AuthorizedById = requisition.AuthorizedById;
            ForwardToId = requisition.ForwardToId;
            RejectedById = requisition.RejectedById;
            CancelledById = requisition.CancelledById;
            EditById = requisition.EditById;
            EditPendingChangeId = requisition.EditPendingChangeId;
            EditParentId = requisition.EditParentId;
            EditRevisionNumber = requisition.EditRevisionNumber;
            EditComment = requisition.EditComment;
            EditStatus = requisition.EditStatus;
            RequisitionTotal = requisition.RequisitionTotal;
            DuplicateOfId = requisition.DuplicateOfId;
            DuplicateOfNumber = requisition.DuplicateOfNumber;
            CompanyId = requisition.CompanyId;
            CompanyCode = requisition.CompanyCode;
            IsDeleted = requisition.IsDeleted;
            CurrentApprovalRuleStepId = requisition.CurrentApprovalRuleStepId;
            IncludeReasonForCancelling = requisition.IncludeReasonForCancelling;

            RequisitionItems = requisition.RequisitionItems;
        }

        /// <summary>
        /// Inserts a new order in one transaction. The steps are: requisition number, initial
        /// status, requester, stock ids, header row, creation audit entry, supply root section,
        /// items with one distribution each, and attribute values. After the commit, files uploaded
        /// under tempGuid are moved into the order's directory.
        /// </summary>
        public override bool Save(out List<string> validationMessages, Guid tempGuid = new Guid())
		{
			validationMessages = new List<string>();

		    // An order that already has an Id skips all creation steps and returns the result of
		    // the parameterless Update. In that case validationMessages stays empty.
		    if (Id != 0) return Update();

		    // The using declaration disposes the context when the method returns. The failure
		    // branches after the first writes roll back explicitly before returning false.
		    using var context = DatabaseAccessContext.CreateTransactionContext();
		    // Becomes true only when the base insert succeeds. It is both the method's result and
		    // the gate for the file copy after the transaction.
		    var savingResult = false;

		    try
		    {
		        // A pending edit revision keeps the requisition number it was given by Edit. Any
		        // other order gets a newly generated number, and any messages from that generation
		        // replace validationMessages. An empty number stops the save before anything is
		        // written.
		        requisitionNumber = EditStatus != StockRequisitionEditStatus.Pending ? GenerateGenericRequisitionNumber(out validationMessages) : RequisitionNumber;
		        if (string.IsNullOrEmpty(requisitionNumber))
		        {
		            return false;
		        }

		        // Every new order starts in the StockRequisition status with no stock queue state.
		        // Approve later moves it to Forwarded or, when authorized, to the status
		        // DetermineStatus derives.
		        Status = StockRequisitionStatus.StockRequisition;
		        StockQueueStatus = (StockRequisition.QueueStatus) QueueStatus.None;
		        
		        var loggedUser = User.CurrentUser as User;
                // Records the logged-in user as requester. For an edit revision, the parent's
                // requester id, names and email overwrite this below if the parent loads.
                SetRequestedBy(loggedUser);

                // Resolves the delivery and supply stocks before the header row is written, so
                // both stock ids go into the insert. If this fails, a generic save message is
                // added after whatever SetStockInfo reported.
                if (!SetStockInfo(ref validationMessages))
                {
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
                    context.Transaction.Rollback();
                    return false; 
                }

		        // A first version stamps the request time in UTC. An edit revision instead
		        // inherits the requester details from its parent. If the parent does not load, the
		        // values from SetRequestedBy remain.
		        if (!EditParentId.HasValue)
		        {
		            requestedDate = DateTime.UtcNow;

		            var stockItems = new StockItemCollection(StockItemCollection.Filter.ByStock, RequisitionForStockId);
		            stockItems.Load();
		        }
		        else
		        {
		            var parent = new StockRequisition(EditParentId.Value);
		            if (parent.Load())
		            {
                        RequestedById = parent.RequestedById;
		                requestedFirstName = parent.RequestedFirstName;
		                requestedLastName = parent.RequestedLastName;
		                requestedEmail = parent.RequestedEmail;
		            }
		        }

		        // The header insert has to come before the child rows, because items, the audit
		        // entry and attribute values below all take this order's Id.
		        savingResult = base.Save();
		        if (!savingResult)
		        {
		            validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
		            context.Transaction.Rollback();
		            return false;
		        }

                // Only first versions get a Created audit entry here. For a revision, Edit writes
                // an Edited entry on the parent.
                if (!EditParentId.HasValue)
                {
                    using (var at = new StockRequisitionAuditTrail(Id, RequestedById,
		            User.CurrentUser.FullName, null,
		            StockRequisitionAuditTrail.StockRequisitionEvent.Created,
		            string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_StockRequisitionCreated_Message"), 
		                User.CurrentUser.FullName)))
                    {
                        at.Save();
                    }
                }

                // Loads the supply location's sections only when none are cached, then picks the
                // root section. Every line saved below books its single distribution to that
                // section.
                if (SupplyLocation.LocationSections.Count == 0) SupplyLocation.LocationSections.Load();
                var rootSectionSupply = SupplyLocation.LocationSections.FirstOrDefault(x => x.IsRoot);

                // A supply location with no root section gets one here, named and described from
                // localized defaults, with all three coordinates at zero and marked active. It is
                // saved and added to the cached list so later lookups on this object find it.
                // Update contains the same block.
                if (rootSectionSupply == null)
                {
                    rootSectionSupply = new LocationSection();
                    rootSectionSupply.LocationId = SupplyLocation.Id;
                    rootSectionSupply.Name = StaticProxy.Local.GetString("Admin", "Location_LocationSection_DefaultName");
                    rootSectionSupply.Description = StaticProxy.Local.GetString("Admin",
                        "Location_LocationSection_DefaultDescription");
                    rootSectionSupply.Coordinate1 = 0;
                    rootSectionSupply.Coordinate2 = 0;
                    rootSectionSupply.Coordinate3 = 0;
                    rootSectionSupply.IsActive = true;
                    rootSectionSupply.IsRoot = true;
                    rootSectionSupply.Save();
                    SupplyLocation.LocationSections.Add(rootSectionSupply);
                }

                // Each item is linked to the new header and saved, then given exactly one
                // distribution that carries its full quantity and account in the root section. The
                // item's distribution collection is replaced so it holds only that row. Example:
                // an item of 12 units gets a single distribution of 12.
                foreach (var item in RequisitionItems)
                {
                    item.StockRequisitionId = Id;
                    item.Save();

                    var distribution = new StockRequisitionItemDistribution
                    {
                        StockRequisitionItemId = item.Id,
                        Quantity = item.Quantity,
                        ItemAccountId = item.ItemAccountId,
                        LocationSectionId = rootSectionSupply.Id
                    };
                    distribution.Save();
                    item.Distributions = new StockRequisitionItemDistributionCollection();
                    item.Distributions.Add(distribution);
                }

                // Attribute values are pointed at the new order through ContainerId, then inserted
                // when their Id is 0 and updated otherwise. A null Attributes collection is
                // skipped.
                if (Attributes != null)
                {
                    foreach (var attr in Attributes)
                    {
                        var attribute = (ShSlAttribute) attr;
                        foreach (var value in attribute.GetValues(false))
                        {
                            var attributeValue = (ShAttributeValue) value;
                            attributeValue.ContainerId = Id;
                            if (attributeValue.Id == 0)
                                attributeValue.Save();
                            else
                                attributeValue.Update();
                        }
                    }
                }

		        // Commits header, audit entry, section, items, distributions and attribute values
		        // together.
		        context.Transaction.Commit();
		    }
		    catch(Exception ex)
		    {
                // Any exception rolls back everything above, adds the generic save message, logs
                // the exception and returns false, so no file copy is attempted.
                context.Transaction.Rollback();
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
                StaticProxy.Logger.Log(ex);
                return false;
            }
                
    		// The file copy runs after the commit, outside the transaction. Its out parameter
    		// replaces validationMessages. An exception from it is logged and adds a message, but
    		// the method still returns the true result of the insert.
    		try
    		{
	    		if(savingResult)
	    		{
			    	this.CopyFromTempToEntityDirectory(tempGuid, out validationMessages);
				}
			}
			catch(Exception ex)
			{
				validationMessages.Add(StaticProxy.Local.GetString("Invoice", "Save_Error_Message"));
				StaticProxy.Logger.Log(ex);
			}
			
			return savingResult;
		}

        /// <summary>
        /// Records one approval by the current user. The result is Success when the order is
        /// forwarded to the next approver, or Authorize when this is the last approval of the last
        /// rule step. The checks before the transaction return without writing anything: missing
        /// row, wrong status, no approval rule, an earlier approval in this step with no pending
        /// forward, or missing rights for the step type.
        /// </summary>
        public override ApproveValidationResult Approve(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return ApproveValidationResult.Error;
            }

            var user = User.CurrentUser as User;

            //Check if requisition status and step status are correct
            if (Status != StockRequisitionStatus.Forwarded && Status != StockRequisitionStatus.StockRequisition)
            {
                validationMessages.Add(
                    StaticProxy.Local.GetString("StockRequisition", "Approve_StatusNotCorrect_Message"));
                return ApproveValidationResult.StatusNotCorrect;
            }

            //If requisition has no current approval step defined, set it to the fist one to avoid exceptions. 
            if (CurrentApprovalRuleStep == null)
            {
                // No step found even when looking up from none means no approval rule applies to
                // the order, which is reported as Error.
                CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);
                if (CurrentApprovalRuleStep == null)
                {
                    validationMessages.Add(
                        StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NoApprovalRule_DisplayName"));
                    return ApproveValidationResult.Error;
                }
            }

            //Check if user has already approved
            Approvals.Load();
            // A user who already has an Approved row for the current step is stopped, unless they
            // also hold a Forwarded row for that same step. Example: Approved and Forwarded rows
            // for step 5 let the approval through, while an Approved row alone for step 5 returns
            // AlreadyApproved.
            if (Approvals != null && Approvals.Count(x => x.UserId == user.Id) > 0)
            {
                if (
                    Approvals.Where(
                            x =>
                                x.UserId == user.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id &&
                                x.Status == StockRequisitionApproval.ApprovalStatus.Approved)
                        .Any() &&
                    !Approvals.Where(
                            x =>
                                x.UserId == user.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id &&
                                x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded)
                        .Any())
                {
                    validationMessages.Add(
                        StaticProxy.Local.GetString("StockRequisition", "Approve_AllreadyApproved_Message"));
                    return ApproveValidationResult.AlreadyApproved;
                }
            }

            //Check if user has rights to approve/forward/authorize
            switch (CurrentApprovalRuleStep.StepType)
            {
                // Material and Capital steps check rights specific to the step type, and Generic
                // steps use the general check. Step types not listed in the switch go on without a
                // rights check.
                case ApprovalRule.ApprovalRuleType.Material:
                case ApprovalRule.ApprovalRuleType.Capital:
                    if ((!CanApproveSpecific(CurrentApprovalRuleStep.StepType)))
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition",
                            "Approve_NoApprovalRights_Message"));
                        return ApproveValidationResult.HasNoApprovalRights;
                    }
                    break;
                case ApprovalRule.ApprovalRuleType.Generic:
                    if (!CanApprove())
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition",
                            "Approve_NoApprovalRights_Message"));
                        return ApproveValidationResult.HasNoApprovalRights;
                    }
                    break;
            }

            // Every write from here to the end of Approve shares this transaction. The catch at
            // the end rolls it back on any exception.
            using var context = DatabaseAccessContext.CreateTransactionContext();

            try
            {
                // Stored in the object's own member, not a local, and computed before the branch.
                // Both paths reuse it: the last-step test, archiving other users' forwards, and
                // advancing the step.
                isLastApprovalInStep = CheckIsLastApprovalInStep();
                var isLastStep = this.CheckIsLastStepInApprovalRule();
                //Check if this is the last step in approval rule and if this is last approval in step, authorize stock requisition
                if (isLastStep && isLastApprovalInStep)
                {
                    // Only a first version gets a new group number at authorization. A revision
                    // keeps the number Edit copied from its parent. An empty generated number
                    // returns Error before anything in this branch has been committed.
                    if (!EditParentId.HasValue)
                    {
                        //Set group number
                        GroupNumber = GenerateGroupNumber(out validationMessages);

                        if (string.IsNullOrEmpty(groupNumber))
                        {
                            return ApproveValidationResult.Error;
                        }
                    }

                    //Set current step to next one, set authorized by and fields, update changes
                    if (CurrentApprovalRuleStep == null)
                    {
                        CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);
                    }

                    //Set the date for every item as it will move stock on the source stock after the order is authorized
                    if (RequisitionItems.Count() == 0) RequisitionItems.Load();
                    // Each item gets the authorization time in UTC, and each of its distributions
                    // gets a modified time and the current user. Items and distributions are
                    // loaded only when their collections are empty.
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
                            distribution.ModifiedById = StaticProxy.UserManager.CurrentUser.Id;
                            distribution.Update();
                        }
                    }

                    // Marks the order as the current edit version and as authorized by the
                    // approver. The previous status is saved in CurrentStatus before
                    // DetermineStatus sets the new status and a pending queue state, and Update
                    // then writes the header.
                    EditStatus = StockRequisition.StockRequisitionEditStatus.Current;
                    SetAuthorizedBy(user);
                    CurrentStatus = Status;
                    DetermineStatus();

                    Update();

                    //If this stock requisition is edited version of parent stock requisition, mark parent as historic
                    if (EditParentId.HasValue)
                    {
                        // An authorized revision retires its parent. The parent loses its
                        // pending-change link and becomes Historic with a pending queue state. The
                        // parent's shipment in creation, if one loads, is taken over by this order
                        // and also marked Historic and pending. Revisions and files are then
                        // carried over from the parent.
                        var parent = new StockRequisitionMoveStockOrder(EditParentId.Value);
                        if (parent.Load())
                        {
                            parent.EditPendingChangeId = null;
                            parent.Status = StockRequisitionStatus.Historic;
                            parent.StockQueueStatus = QueueStatus.Pending;
                            parent.Update();

                            if (parent.ShipmentInCreation.Load())
                            {
                                ShipmentInCreation = parent.ShipmentInCreation;
                                ShipmentInCreation.ShipmentStatus = Shipment.Status.Historic;
                                ShipmentInCreation.StockQueueStatus = QueueStatus.Pending;
                                ShipmentInCreation.Update();
                            }   

                            ExStockRequisition.UpdateRevisions(this);

                            this.CopyFromParentToEntityDirectory(parent, out validationMessages, false);
                        }
                    }

                    //Add approval
                    StockRequisitionApproval approval;
                    
                    if (CurrentApprovalRuleStep == null)
                    {
                        var step = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);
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
                        // If the current user has a Forwarded row for this step, that row becomes
                        // Approved (it is loaded first if needed). Without one, a new Approved row
                        // is inserted for the step.
                        approval =
                            Approvals.Where(
                                    x =>
                                        x.UserId == User.CurrentUser.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id &&
                                        x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded)
                                .FirstOrDefault();
                        if (approval != null)
                        {
                            if(!approval.Exists) approval.Load();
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
                                ApprovalRuleStepId = CurrentApprovalRuleStep.Id,
                                UserId = User.CurrentUser.Id,
                                ApprovalType = CurrentApprovalRuleStep.StepType,
                                Date = DateTime.UtcNow
                            };
                            approval.Save();
                        }
                    }

                    //Update remaining approvals in the last step to Archived
                    this.CurrentApprovalRuleStep.ApprovalRule.Load();
                    // ApprovalProcessAuditTrail supplies the comment for the audit entry. The
                    // event is StockRequisitionAuthorised for a revision and Approved for a first
                    // version.
                    string comment = string.Empty;

                    ApprovalProcessAuditTrail(approval, (isLastStep && isLastApprovalInStep), false, false, out comment);

                    using (var at = new StockRequisitionAuditTrail(Id, user.Id, user.FullName, null,
                        EditParentId.HasValue
                            ? StockRequisitionAuditTrail.StockRequisitionEvent.StockRequisitionAuthorised
                            : StockRequisitionAuditTrail.StockRequisitionEvent.Approved, comment))
                    {
                        at.Save();
                    }

                    // Closes the final step for everyone else by archiving other users' Forwarded
                    // rows in it. ToList takes a snapshot before those rows are updated.
                    foreach (var forwarded in Approvals.Where(
                    x =>
                        x.UserId != User.CurrentUser.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id &&
                        x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).ToList())
                    {
                        forwarded.Status = StockRequisitionApproval.ApprovalStatus.Archived;
                        forwarded.Update();
                    }

                    // Stock queue records are written inside the same transaction, so a failure
                    // there rolls back the authorization as well and returns Error.
                    if (!PostApproveEnqueue(ref validationMessages))
                    {
                        context.Transaction.Rollback();
                        return ApproveValidationResult.Error;
                    }

                    context.Transaction.Commit();
                    return ApproveValidationResult.Authorize;
                }
                //Record the approval of the current user in the current step
                StockRequisitionApproval stepApproval;
                // Non-final approval. The same rule records the user's approval for the current
                // step: a Forwarded row becomes Approved, or else a new Approved row is inserted.
                if (CurrentApprovalRuleStep == null)
                {
                    CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);
                    stepApproval = new StockRequisitionApproval
                    {
                        StockRequisitionId = this.Id,
                        ApplicationId = 2,
                        Status = StockRequisitionApproval.ApprovalStatus.Approved,
                        ApprovalRuleStepId = CurrentApprovalRuleStep.Id,
                        UserId = User.CurrentUser.Id,
                        ApprovalType = CurrentApprovalRuleStep.StepType,
                        Date = DateTime.UtcNow
                    };

                    stepApproval.Save();
                }
                else
                {
                    stepApproval =
                        Approvals.Where(
                                x =>
                                    x.UserId == User.CurrentUser.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id &&
                                    x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded)
                            .FirstOrDefault();
                    if (stepApproval != null)
                    {
                        if (!stepApproval.Exists) stepApproval.Load();
                        stepApproval.Status = StockRequisitionApproval.ApprovalStatus.Approved;
                        stepApproval.Update();
                    }
                    else
                    {
                        stepApproval = new StockRequisitionApproval
                        {
                            StockRequisitionId = this.Id,
                            ApplicationId = 2,
                            Status = StockRequisitionApproval.ApprovalStatus.Approved,
                            ApprovalRuleStepId = CurrentApprovalRuleStep.Id,
                            UserId = User.CurrentUser.Id,
                            ApprovalType = CurrentApprovalRuleStep.StepType,
                            Date = DateTime.UtcNow
                        };
                        stepApproval.Save();
                    }
                }

                //Stock requisition is forwarded
                if (RequisitionItems.Count() == 0) RequisitionItems.Load();
                // Any non-final approval leaves the order in Forwarded status.
                if (Status != StockRequisitionStatus.Forwarded) 
                    Status = StockRequisitionStatus.Forwarded;

                // For a revision, the current user must be able to view the parent. If not,
                // everything written in this call is rolled back and Error is returned.
                if (EditParentId.HasValue)
                {
                    var parentStockRequisition = new StockRequisition(EditParentId.Value);

                    if (parentStockRequisition.Load())
                    {
                        if (!parentStockRequisition.CanView())
                        {
                            context.Transaction.Rollback();
                            validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Approve_NoViewPermissionsOnParentOrder_Message"));
                            return ApproveValidationResult.Error;
                        }
                    }
                }

                //Update remaining approvals in the last step to Archived
                this.CurrentApprovalRuleStep.ApprovalRule.Load();
                string auditTrailComment = string.Empty;

                // Writes the approval audit entry. As above, the event depends on whether this is
                // a revision.
                if(stepApproval.AsProxyOf == null)
                {
                    ApprovalProcessAuditTrail(stepApproval, (isLastStep && isLastApprovalInStep), false, false, out auditTrailComment);

                    using (var at = new StockRequisitionAuditTrail(Id, user.Id, user.FullName, null,
                        EditParentId.HasValue
                            ? StockRequisitionAuditTrail.StockRequisitionEvent.StockRequisitionAuthorised
                            : StockRequisitionAuditTrail.StockRequisitionEvent.Approved, auditTrailComment))
                    {
                        at.Save();
                    }   
                }
                else
                {
                    ApprovalProcessAuditTrail(stepApproval, (isLastStep && isLastApprovalInStep), false, false, out auditTrailComment);

                    using (var at = new StockRequisitionAuditTrail(Id, user.Id, user.FullName, null,
                        EditParentId.HasValue
                            ? StockRequisitionAuditTrail.StockRequisitionEvent.StockRequisitionAuthorised
                            : StockRequisitionAuditTrail.StockRequisitionEvent.Approved, auditTrailComment))
                    {
                        at.Save();
                    }              
                }

                // Only when this approval completes the step are other users' Forwarded rows in it
                // archived.
                if (isLastApprovalInStep) {
                    foreach (var forwarded in Approvals.Where(
                        x =>
                            x.UserId != User.CurrentUser.Id && x.ApprovalRuleStepId == CurrentApprovalRuleStep.Id &&
                            x.Status == StockRequisitionApproval.ApprovalStatus.Forwarded).ToList())
                    {
                        forwarded.Status = StockRequisitionApproval.ApprovalStatus.Archived;
                        forwarded.Update();
                    }
                }

                // The order moves to the next rule step only when the current step is complete.
                // Update then persists the step and the Forwarded status. Example: an approver who
                // is not the last one needed in the step leaves the step unchanged.
                if (isLastApprovalInStep || CurrentApprovalRuleStep == null) 
                    CurrentApprovalRuleStep = this.GetNextApprovalRuleStep(CurrentApprovalRuleStep);

                Update();
                context.Transaction.Commit();
                return ApproveValidationResult.Success;
            }
            catch (Exception e)
            {
                // Rolls back every approval, audit and step write from this call, logs the
                // exception and reports Error.
                context.Transaction.Rollback();
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "ApproveStockRequisition_Error_Message"));
                StaticProxy.Logger.Log(e);
                return ApproveValidationResult.Error;
            }
        }

        /// <summary>
        /// Adds nothing to the base cancel that returns an approval result.
        /// </summary>
        public override ApproveValidationResult Cancel(out List<string> validationMessages, string reasonForCancelling)
        {
            return base.Cancel(out validationMessages, reasonForCancelling);
        }

        /// <summary>
        /// Refuses cancellation when CheckShipmentStatusForCancelAndEdit fails, returning a
        /// shipment-status message. Otherwise the base class performs the cancel and fills the
        /// messages.
        /// </summary>
        public override bool Cancel(string reasonForCancelling, out List<string> validationMessages)
        {
            if (!CheckShipmentStatusForCancelAndEdit())
            {
                validationMessages = new List<string>();
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "CancelStockRequisition_ShipmentStatus_Message"));
                return false;
            }
            return base.Cancel(reasonForCancelling, out validationMessages);
        }

        /// <summary>
        /// Creates a pending revision as a separate, saved StockRequisitionDepartmentOrder linked
        /// back through EditParentId. It then points this order's EditPendingChangeId at that
        /// revision and writes an Edited audit entry. Missing, cancelled, already-pending,
        /// shipment-blocked and non-editable orders are refused before anything is created.
        /// </summary>
        public override bool Edit(string reasonForEditing, out List<string> validationMessages)
        {
            var user = User.CurrentUser as User;
            validationMessages = new List<string>();

            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return false;
            }

            if (Status == StockRequisitionStatus.Cancelled)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "EditStockRequisition_StockRequisitionCancelled_Message"));
                return false;
            }

            // Only one pending revision can exist at a time. Any positive EditPendingChangeId
            // blocks a new edit.
            if (EditPendingChangeId != null && EditPendingChangeId > 0)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "EditStockRequisition_StockRequisitionHasPendingChanges_Message"));
                return false;
            }

            if (!CheckShipmentStatusForCancelAndEdit())
            {
                validationMessages = new List<string>();
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "EditStockRequisition_ShipmentStatus_Message"));
                return false;
            }

            if (!CanEdit())
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "EditStockRequisition_InsufficientPermissions_Message"));
                return false;
            }

            // Copies the header fields onto the revision. The revision starts in StockRequisition
            // status with EditStatus Pending, this user as editor and the revision number one
            // higher. Example: editing revision 2 produces revision 3.
            var requisition = new StockRequisitionDepartmentOrder();

            requisition.RequestedById = RequestedById;
            requisition.RequestedFirstName = RequestedFirstName;
            requisition.RequestedLastName = RequestedLastName;
            requisition.RequestedEmail = RequestedEmail;
            requisition.RequestedDate = RequestedDate;
            requisition.RequisitionNumber = RequisitionNumber;
            requisition.GroupNumber = GroupNumber;
            requisition.DepartmentId = DepartmentId;
            requisition.CompanyCode = CompanyCode;
            requisition.DeliveryLocationId = DeliveryLocationId;
            requisition.CurrencyConvRate = CurrencyConvRate;
            requisition.RequisitionTotal = RequisitionTotal;
            requisition.Status = StockRequisitionStatus.StockRequisition;
            requisition.IsDeleted = IsDeleted;
            requisition.EditComment = reasonForEditing;
            requisition.EditParentId = Id;
            requisition.EditById = user.Id;
            requisition.EditStatus = StockRequisitionEditStatus.Pending;
            requisition.EditRevisionNumber = EditRevisionNumber + 1;
            requisition.DeliveryName = DeliveryName;
            requisition.DeliveryAddress = DeliveryAddress;
            requisition.DeliveryDate = DeliveryDate;
            requisition.Type = Type;
            requisition.SupplyLocationId = SupplyLocationId;
            requisition.CompanyId = CompanyId;
            requisition.Comments = Comments;

            // For each attribute of the new revision, the first value of the attribute with the
            // same UniqueId on this order is copied across. Attributes with no matching attribute
            // or no values stay empty.
            foreach (ShSlAttribute attribute in requisition.Attributes)
            {
                var value = (ShSlAttribute)Attributes.Where(m => m.UniqueId == attribute.UniqueId).FirstOrDefault();
                var attributeValues = value?.GetValues(true);
                if (value != null && attributeValues != null && attributeValues.Count() > 0)
                    attribute.AddValue(new ShSlAttributeValue(this, attribute.Definition, attributeValues.First().Value, attributeValues.First().DisplayName, attributeValues.First().ExportValue));
            }

            // Only items returned by FilterItemsByPermissions are copied. Each keeps its price,
            // quantities sent and received, authorization date and account, and points back to its
            // source item through PreviousRevisionId.
            requisition.RequisitionItems = new StockRequisitionItemCollection();

            RequisitionItems.Load();

            //Only add items that user has permissions to see
            foreach (var item in FilterItemsByPermissions())
            {
                using (var newItem = new StockRequisitionItem())
                {
                    newItem.StockRequisitionId = requisition.Id;
                    newItem.ItemId = item.ItemId;
                    newItem.Name = item.Name;
                    newItem.Price = item.Price;
                    newItem.Discount = item.Discount;
                    newItem.Quantity = item.Quantity;
                    newItem.QuantitySent = item.QuantitySent;
                    newItem.QuantityReceived = item.QuantityReceived;
                    newItem.PreviousRevisionId = item.Id;
                    newItem.DateAuthorized = item.DateAuthorized;
                    newItem.UnitOfMeasure = item.UnitOfMeasure;
                    newItem.UnitOfMeasureId = item.UnitOfMeasureId;
                    newItem.ItemAccountId = item.ItemAccountId;
                    newItem.Comment = item.Comment;

                    requisition.RequisitionItems.Add(newItem);
                }
            }

            // The revision is saved on its own, before the transaction below. If that save fails,
            // its messages are returned and this order is not changed.
            if (!requisition.Save(out validationMessages))
                return false;

            var loggedUser = User.CurrentUser as User;

            // Links the pending revision to this order and logs the Edited audit entry in one
            // transaction. An exception rolls back both.
            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    EditPendingChangeId = requisition.Id;

                    Update();

                    using (var at = new StockRequisitionAuditTrail(Id, RequestedById,
                        loggedUser.FullName, reasonForEditing,
                        StockRequisitionAuditTrail.StockRequisitionEvent.Edited,
                        string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_StockRequisitionEdited_Message"), 
                            loggedUser.FullName)))
                    {
                        at.Save();
                    }

                    context.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    context.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
                    StaticProxy.Logger.Log(ex);
                    return false;
                }
            }

            return true;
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
        /// Updates Stock move order records
        /// </summary>
        public override bool Update(out List<string> validationMessages)
        {
            // A user is read here for the Updated audit entry below.
            validationMessages = new List<string>();
            var user = User.CurrentUser as User;


            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return false;
            }

            if (Status == StockRequisitionStatus.Cancelled)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "UpdateStockRequisition_StockRequisitionCancelled_Message"));
                return false;
            }

            // Only orders still in approval, in StockRequisition or Forwarded status, can be
            // updated.
            if (Status != StockRequisitionStatus.StockRequisition && Status != StockRequisitionStatus.Forwarded)
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "UpdateStockRequisition_StockRequisitionStatus_Message"));
                return false;
            }


            // Reloads the stored version to compare its items with the in-memory ones. Stored
            // items absent in memory are deleted. In-memory items whose UniqueId is not in the
            // stored collection are inserted. Items matched by PrimaryEqualityComparer are
            // updated. The three queries are lazy, so they run inside the loops below, within the
            // transaction.
            var requisition = new StockRequisition(Id);
            if (!requisition.Load())
            {
                validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_NotExists_Message"));
                return false;
            }

            requisition.RequisitionItems.Load();

            var itemsToRemove = requisition.RequisitionItems.Except(RequisitionItems, new StockRequisitionItem.PrimaryEqualityComparer());
            var newItems = RequisitionItems.Where(item => requisition.RequisitionItems[item.UniqueId] == null);
            var existingItems = RequisitionItems.Intersect(requisition.RequisitionItems, new StockRequisitionItem.PrimaryEqualityComparer()); 
			
			using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Stock ids are resolved again before the header is written, since the
                    // delivery or supply location may have changed.
                    if (!SetStockInfo(ref validationMessages))
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "Save_Error_Message"));
                        context.Transaction.Rollback();
                        return false;
                    }

                    Update();


                    using (var at = new StockRequisitionAuditTrail(Id, RequestedById, user.FullName, null,
                    StockRequisitionAuditTrail.StockRequisitionEvent.Updated,
                    string.Format(StaticProxy.Local.GetString("StockRequisition", "AuditTrail_StockRequisitionUpdated_Message"), 
                        user.FullName)))
                    {
                        at.Save();
                    }


                    // A removed item has its distributions deleted first, then the item row.
                    foreach (var item in itemsToRemove)
                    {
                        var existingDistributions =
                            new StockRequisitionItemDistributionCollection(
                                StockRequisitionItemDistributionCollection.Filter.ByStockRequisitionItem, item.Id);

                        if (existingDistributions.Load())
                        {
                            foreach (var distribution in existingDistributions)
                            {
                                distribution.Delete();
                            }
                        }

                        item.Delete();
                    }

                    if (SupplyLocation.LocationSections.Count == 0) SupplyLocation.LocationSections.Load();
                    var rootSectionSupply = SupplyLocation.LocationSections.FirstOrDefault(x => x.IsRoot);

                    if (rootSectionSupply == null)
                    {
                        rootSectionSupply = new LocationSection();
                        rootSectionSupply.LocationId = SupplyLocation.Id;
                        rootSectionSupply.Name = StaticProxy.Local.GetString("Admin", "Location_LocationSection_DefaultName");
                        rootSectionSupply.Description = StaticProxy.Local.GetString("Admin",
                            "Location_LocationSection_DefaultDescription");
                        rootSectionSupply.Coordinate1 = 0;
                        rootSectionSupply.Coordinate2 = 0;
                        rootSectionSupply.Coordinate3 = 0;
                        rootSectionSupply.IsActive = true;
                        rootSectionSupply.IsRoot = true;
                        rootSectionSupply.Save();
                        SupplyLocation.LocationSections.Add(rootSectionSupply);
                    }

                    // New rows to be inserted
                    foreach (var item in newItems)
                    {
                        item.StockRequisitionId = Id;
                        item.Save();

                        var distribution = new StockRequisitionItemDistribution
                        {
                            StockRequisitionItemId = item.Id,
                            Quantity = item.Quantity,
                            ItemAccountId = item.ItemAccountId,
                            LocationSectionId = rootSectionSupply.Id
                        };

                        distribution.Save();
                        item.Distributions = new StockRequisitionItemDistributionCollection();
                        item.Distributions.Add(distribution);
                    }

                    // Rows existing in database
                    foreach (var item in existingItems)
                    {
                        // Matched items take their authorization date, revision link and sent and
                        // received quantities from the stored row, so an update cannot change
                        // those. Every distribution then gets the item's current quantity and
                        // account. Example: raising an item from 5 to 8 sets each of its
                        // distributions to 8.
                        var parentItem =
                            requisition.RequisitionItems.First(item1 => item1.Id == item.Id);

                        item.DateAuthorized = parentItem.DateAuthorized;
                        item.PreviousRevisionId = parentItem.PreviousRevisionId;
                        item.QuantitySent = parentItem.QuantitySent;
                        item.QuantityReceived = parentItem.QuantityReceived;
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
                            distribution.ModifiedById = StaticProxy.UserManager.CurrentUser.Id;
                            distribution.Update();
                        }
                    }

                    // Attribute values are inserted when their Id is 0 and updated otherwise.
                    foreach (var attr in Attributes)
                    {
                        var attribute = (ShSlAttribute) attr;

                        foreach (var value in attribute.GetValues(false))
                        {
                            var attributeValue = (ShAttributeValue) value;
                            if (attributeValue.Id == 0)
                                attributeValue.Save();
                            else
                                attributeValue.Update();
                        }
                    }


                    context.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    context.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("Model", "Update_Error_Message"));
                    StaticProxy.Logger.Log(ex);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Writes the stock queue records that reverse a move order on cancel. It loads the units
        /// of measure the items use and unbooks a shipment in creation if one exists. It then
        /// writes one main queue document, one queue row per item and one queue distribution per
        /// item distribution. Any failed save returns false with a message.
        /// </summary>
        protected override bool PostCancelEnqueue(ref List<string> validationMessages)
        {
            if (RequisitionItems.Count() == 0) RequisitionItems.Load();
            // Unit ids are joined into a comma-separated list so one collection load covers them
            // all. Example: items in units 3, 3 and 7 give "3,7".
            var usedUOMIds = string.Join(",", RequisitionItems.Select(a => a.UnitOfMeasureId).Distinct().ToArray());
            var itemUOMs = new UnitOfMeasureCollection(UnitOfMeasureCollection.Filter.ByIdCollection, usedUOMIds);
            itemUOMs.Load();
            // One group id ties the shipment unbook records to this document. The document carries
            // it only when a shipment in creation was found; otherwise GroupGID is null.
            var queueGid = new Guid?(Guid.NewGuid());
            var processedItemsExists = false;
            if (ShipmentInCreation.Exists || ShipmentInCreation.Load())
            {
                processedItemsExists = true;
                if (!ShipmentInCreation.PostOrderCancelUnbookEnqueue(ref validationMessages, itemUOMs, this, queueGid)) return false;
            }

            var sQDocument = new StockQueueDocument
            {
                CreatedOn = DateTime.UtcNow,
                ObjectId = Id,
                ObjectType = EntityType.StockRequisition,
                DocumentType = StockQueueDocument.InventoryDocumentType.MoveStockRequisition,
                GroupGID = processedItemsExists ? queueGid : null,
                StockQueueAction = StockQueue.StockQueueAction.StorageLocationRequisitionCancel,
                IsMainDocument = true
            };

            sQDocument.Save();
            // The source stock's location name goes into each queue distribution's system comment.
            var requisitionFromStock = new Stock(RequisitionFromStockId);
            requisitionFromStock.Load();
            var requisitonFromDeliverylocation = new DeliveryLocation(requisitionFromStock.LocationId.Value);
            requisitonFromDeliverylocation.Load();

            foreach (var item in RequisitionItems)
            {
                var itemUom = itemUOMs.Where(x => x.Id == item.UnitOfMeasureId).FirstOrDefault();
                // Each queue row carries the quantity in the item's unit and in base units, which
                // is the quantity times RateOfConversion. Example: 4 boxes at a rate of 12 give 48
                // base units.
                var sQueue = new StockQueue(StockQueue.StockQueueAction.StorageLocationRequisitionCancel, RequisitionForStockId, RequisitionFromStockId,
                    item.ItemId.Value, item.Quantity, itemUom.Id, item.Quantity * itemUom.RateOfConversion, itemUom.BaseUnitOfMeasureId)
                {
                    StockQueueDocumentId = sQDocument.Id,
                    ObjectLineItemId = item.Id,
                    StockRequisitionItemId = item.Id,
                    StockRequisitionId = Id
                };

                // The queue row is disposed after its distributions have been saved, each of which
                // takes its Id.
                using (sQueue)
                {
                    if (!sQueue.Save())
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDelete_Message"));
                        return false;
                    }

                    if (item.Distributions.Count == 0)
                    {
                        item.Distributions.Load();
                    }

                    foreach (var distribution in item.Distributions)
                    {
                        // Each item distribution becomes a queue distribution for its location
                        // section and account, converted to base units the same way. Its localized
                        // comment is formatted with the quantity, the source location name and the
                        // requisition number.
                        var sQDistribution = new StockQueueDistribution
                        {
                            StockQueueId = sQueue.Id,
                            DepartmentId = DepartmentId,
                            UserId = ((User)User.CurrentUser).Id,
                            UserName = ((User)User.CurrentUser).FullName,
                            LocationSectionId = distribution.LocationSectionId.Value,
                            FromItemAccountId = distribution.ItemAccountId,
                            BaseUOMQuantity = distribution.Quantity * itemUom.RateOfConversion,
                            Quantity = distribution.Quantity,
                            BaseUnitOfMeasureId = itemUom.BaseUnitOfMeasureId,
                            UnitOfMeasureId = itemUom.Id,
                            EventId = (Int32)StockAuditTrail.StockRequisitionEvent.StorageLocationRequisitionCancel,
                            EventDate = DateTime.UtcNow,
                            EventSystemComment = string.Format(StaticProxy.Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_StorageLocationRequisitionCancel"), distribution.Quantity,
                                requisitonFromDeliverylocation.Name, RequisitionNumber)
                        };

                        if (!sQDistribution.Save())
                        {
                            validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailDelete_Message"));
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Writes cancel records for an edited order's parent, under the group id passed in by the
        /// caller and as a non-main document, so they sit alongside the revision's approval
        /// records. PostApproveEnqueue calls it for an authorized revision that has nothing sent
        /// yet. Unbooking goes through this order's ShipmentInCreation, with the parent passed in
        /// as the order.
        /// </summary>
        private bool CancelParentEnqueue(ref List<string> validationMessages, StockRequisition parentOrder, Guid? groupGid)
        {
            if (parentOrder.RequisitionItems.Count() == 0) parentOrder.RequisitionItems.Load();
            var usedUOMIds = string.Join(",", parentOrder.RequisitionItems.Select(a => a.UnitOfMeasureId).Distinct().ToArray());
            var itemUOMs = new UnitOfMeasureCollection(UnitOfMeasureCollection.Filter.ByIdCollection, usedUOMIds);
            itemUOMs.Load();
            if (ShipmentInCreation.Exists || ShipmentInCreation.Load())
            {
                if (!ShipmentInCreation.PostOrderCancelUnbookEnqueue(ref validationMessages, itemUOMs, parentOrder, groupGid)) return false;
            }

            var sQDocument = new StockQueueDocument
            {
                CreatedOn = DateTime.UtcNow,
                ObjectId = parentOrder.Id,
                ObjectType = EntityType.StockRequisition,
                DocumentType = StockQueueDocument.InventoryDocumentType.MoveStockRequisition,
                GroupGID = groupGid,
                StockQueueAction = StockQueue.StockQueueAction.StorageLocationRequisitionCancel,
                IsMainDocument = false
            };

            sQDocument.Save();

            foreach (var item in parentOrder.RequisitionItems)
            {
                var itemUom = itemUOMs.Where(x => x.Id == item.UnitOfMeasureId).FirstOrDefault();
                // Uses the parent's own destination and source stocks and its item quantities, so
                // the reversal mirrors what the parent booked.
                var sQueue = new StockQueue(StockQueue.StockQueueAction.StorageLocationRequisitionCancel, parentOrder.RequisitionForStockId, parentOrder.RequisitionFromStockId, item.ItemId.Value,
                    item.Quantity, itemUom.Id, item.Quantity * itemUom.RateOfConversion, itemUom.BaseUnitOfMeasureId)
                {
                    StockQueueDocumentId = sQDocument.Id,
                    ObjectLineItemId = item.Id,
                };

                // The finally block disposes the queue row on every exit from this iteration,
                // including the early returns.
                try
                {
                    if (!sQueue.Save())
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDelete_Message"));
                        return false;
                    }

                    if (item.Distributions.Count == 0)
                    {
                        item.Distributions.Load();
                    }

                    foreach (var distribution in item.Distributions)
                    {
                        var sQDistribution = new StockQueueDistribution
                        {
                            StockQueueId = sQueue.Id,
                            DepartmentId = parentOrder.DepartmentId,
                            UserId = ((User)User.CurrentUser).Id,
                            UserName = ((User)User.CurrentUser).FullName,
                            LocationSectionId = distribution.LocationSectionId.Value,
                            FromItemAccountId = distribution.ItemAccountId,
                            BaseUOMQuantity = distribution.Quantity * itemUom.RateOfConversion,
                            Quantity = distribution.Quantity,
                            BaseUnitOfMeasureId = itemUom.BaseUnitOfMeasureId,
                            UnitOfMeasureId = itemUom.Id,
                            EventId = (Int32)StockAuditTrail.StockRequisitionEvent.Added,
                            EventDate = DateTime.UtcNow,
                            EventSystemComment = StockAuditTrail.StockRequisitionEvent.Added.ToLocalizedString()
                        };

                        if (!sQDistribution.Save())
                        {
                            validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailDelete_Message"));
                            return false;
                        }
                    }
                }
                finally
                {
                    sQueue?.Dispose();
                }
            }
            return true;
        }
        /// <summary>
        /// Writes the stock queue records for an authorized order: one main document, one queue row
        /// per item and one queue distribution per item distribution. The action is ApproveEdit for
        /// a revision and Approve for a first version. Any failed save returns false with a
        /// message.
        /// </summary>
        protected override bool PostApproveEnqueue(ref List<string> validationMessages)
        {
            if (RequisitionItems.Count() == 0) RequisitionItems.Load();

            var qGid = new Guid?(Guid.NewGuid());
            // A revision that DetermineStatus left as Unsent first cancels its parent's queue
            // records under a new group id. The main document below then carries that same id. In
            // every other case the document's GroupGID is null.
            if (this.Status == StockRequisitionStatus.Unsent && this.EditParentId != null)
            {
                if (!this.ParentRequisition.Exists) this.ParentRequisition.Load();
                if (!CancelParentEnqueue(ref validationMessages, this.ParentRequisition, qGid)) return false;
            }

            var usedUOMIds = string.Join(",", RequisitionItems.Select(a => a.UnitOfMeasureId).Distinct().ToArray());
            var itemUOMs = new UnitOfMeasureCollection(UnitOfMeasureCollection.Filter.ByIdCollection, usedUOMIds);
            itemUOMs.Load();

            var sQDocument = new StockQueueDocument
            {
                CreatedOn = DateTime.UtcNow,
                ObjectId = Id,
                ObjectType = EntityType.StockRequisition,
                DocumentType = StockQueueDocument.InventoryDocumentType.MoveStockRequisition,
                GroupGID = Status == StockRequisitionStatus.Unsent && EditParentId != null ? qGid : null,
                StockQueueAction = EditParentId != null ? StockQueue.StockQueueAction.StorageLocationRequisitionApproveEdit : StockQueue.StockQueueAction.StorageLocationRequisitionApprove,
                IsMainDocument = true
            };

            sQDocument.Save();

            foreach (var item in RequisitionItems)
            {
                var itemUom = itemUOMs.Where(x => x.Id == item.UnitOfMeasureId).FirstOrDefault();
                var sQueue = new StockQueue(EditParentId != null ? StockQueue.StockQueueAction.StorageLocationRequisitionApproveEdit : StockQueue.StockQueueAction.StorageLocationRequisitionApprove,
                    RequisitionForStockId, RequisitionFromStockId, item.ItemId.Value, item.Quantity, itemUom.Id, item.Quantity * itemUom.RateOfConversion, itemUom.BaseUnitOfMeasureId)
                {
                    StockQueueDocumentId = sQDocument.Id,
                    ObjectLineItemId = item.Id,
                    StockRequisitionItemId = item.Id,
                    StockRequisitionId = Id
                };

                using (sQueue)
                {
                    if (!sQueue.Save())
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDelete_Message"));
                        return false;
                    }

                    if (item.Distributions.Count == 0)
                    {
                        item.Distributions.Load();
                    }

                    // The source stock and its location are loaded again for each item, only to
                    // build the comment text.
                    var requisitionFromStock = new Stock(RequisitionFromStockId);
                    requisitionFromStock.Load();
                    var requisitonFromDeliverylocation = new DeliveryLocation(requisitionFromStock.LocationId.Value);
                    requisitonFromDeliverylocation.Load();

                    foreach (var distribution in item.Distributions)
                    {
                        var sQDistribution = new StockQueueDistribution
                        {
                            StockQueueId = sQueue.Id,
                            DepartmentId = DepartmentId,
                            UserId = ((User)User.CurrentUser).Id,
                            UserName = ((User)User.CurrentUser).FullName,
                            LocationSectionId = distribution.LocationSectionId.Value,
                            FromItemAccountId = distribution.ItemAccountId,
                            BaseUOMQuantity = distribution.Quantity * itemUom.RateOfConversion,
                            Quantity = distribution.Quantity,
                            BaseUnitOfMeasureId = itemUom.BaseUnitOfMeasureId,
                            UnitOfMeasureId = itemUom.Id,
                            EventId = (Int32)StockAuditTrail.StockRequisitionEvent.StorageLocationRequisitionApprove,
                            EventDate = DateTime.UtcNow,
                            EventSystemComment = string.Format(StaticProxy.Local.GetString("Model", "StockAuditTrail_StockRequisitionEvent_StorageLocationRequisitionApprove"), distribution.Quantity,
                                requisitonFromDeliverylocation.Name, RequisitionNumber)
                        };

                        if (!sQDistribution.Save())
                        {
                            validationMessages.Add(StaticProxy.Local.GetString("StockRequisition", "StockRequisition_StockQueueDetailAdd_Message"));
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Sets the queue state to pending and derives Status from item quantities. A first version
        /// is always Unsent. For a revision: nothing sent gives Unsent, anything left to send gives
        /// Partial, and everything sent gives Sent, or Closed when every item is also fully
        /// received. With no items, All is true, so a revision is Unsent. Example: sent 5 of 5 and
        /// 3 of 3, received 5 and 1, gives Sent; received 5 and 3 gives Closed.
        /// </summary>
        protected override void DetermineStatus()
        {
            StockQueueStatus = QueueStatus.Pending;

            if (EditParentId != null)
            {
                if (RequisitionItems.All(i => i.QuantitySent == 0))
                {
                    Status = StockRequisitionStatus.Unsent;
                    return;
                }

                if (RequisitionItems.All(i => i.QuantityRemainingToSend == 0))
                {
                    if (RequisitionItems.All(i => i.QuantityReceived == 0))
                    {
                        Status = StockRequisitionStatus.Sent;
                    }
                    else if (RequisitionItems.All(i => i.QuantityRemainingToReceive == 0))
                    {
                        Status = StockRequisitionStatus.Closed;
                    }
                    else
                    {
                        Status = StockRequisitionStatus.Sent;
                    }
                }
                else
                {
                    Status = StockRequisitionStatus.Partial;
                }
            }
            else
            {
                Status = StockRequisitionStatus.Unsent;
            }
        }

        /// <summary>
        /// On cancel, a shipment in creation that already exists or loads is marked Historic with a
        /// pending queue state.
        /// </summary>
        protected override void CancelChangeStatus()
        {
            if (ShipmentInCreation.Exists || shipmentInCreation.Load())
            {
                ShipmentInCreation.StockQueueStatus = QueueStatus.Pending;
                ShipmentInCreation.ShipmentStatus = Shipment.Status.Historic;
                ShipmentInCreation.Update();
            }
        }

        /// <summary>
        /// Makes sure a stock exists for the delivery location and for the supply location. The
        /// delivery stock's id goes into RequisitionForStockId and the supply stock's id into
        /// RequisitionFromStockId. Both lookups run even if the first one fails. The method returns
        /// false when either stock is null or when the list holds any message, including messages
        /// that were already in it on entry.
        /// </summary>
        protected override bool SetStockInfo(ref List<string> validationMessages)
        {
            Stock requisitionForStock = null;
            Stock requisitionFromStock = null;

            requisitionForStock =  Stock.EnsureStock(Stock.Filter.ByLocation, DeliveryLocationId, ref validationMessages);
            requisitionFromStock = Stock.EnsureStock(Stock.Filter.ByLocation, SupplyLocationId, ref validationMessages);

            if (requisitionForStock == null || requisitionFromStock == null) return false;

            RequisitionForStockId = requisitionForStock.Id;
            RequisitionFromStockId = requisitionFromStock.Id;

            return validationMessages.Count == 0;
        }
    }
}
