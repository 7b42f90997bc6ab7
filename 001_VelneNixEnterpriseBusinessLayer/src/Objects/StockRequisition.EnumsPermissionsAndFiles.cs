/*
 * Holds the nested enums for stock requisition statuses, types, reasons, edit states and
 * validation outcomes, plus the current user's permission checks and the file event handlers. The
 * permission checks read User.CurrentUser and use the same layered test each time. A user passes
 * with All access. Failing that, they pass with Own access when they are the requester or their
 * location matches. Failing that, they pass with an explicit grant for the requisition's location
 * or department. Each file handler writes a StockRequisitionAuditTrail entry, then creates or
 * updates the matching Document record, and it logs exceptions instead of rethrowing them.
 */
using System;
using System.Linq;
using System.Web;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using Newtonsoft.Json.Linq;

using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Exceptions;
using VelneNix.Shared.BusinessLayer.Extensions;
using VelneNix.Shared.BusinessLayer.ObjectCollections;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.StorageManagers.EventArguments;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    #region Attributes Class

	public partial class StockRequisition : ShAuditBase, IApprovable
	{
        /// <summary>
        /// Result codes for forwarding a requisition; RequiredListedApproversError is kept apart
        /// from the generic Error so callers can report it on its own.
        /// </summary>
        public enum ForwardValidationResult
        {
            Success,
            Error,
            RequiredListedApproversError
        }

        /// <summary>
        /// Outcome codes for an approval attempt. The members have implicit values from 0
        /// (AlreadyApproved) to 7 (Error), so inserting a member in the middle renumbers every
        /// member after it.
        /// </summary>
        public enum ApproveValidationResult
        {
            AlreadyApproved,
            StatusNotCorrect,
            HasNoApprovalRights,
            Success,
            Approve,
            Authorize,
            PartiallyAuthorize,
            Error
        }

		/// <summary>
		/// Workflow status stored as an int. Every value is written out explicitly, and the list
		/// goes from Historic = 10 to Pending = 13, so code that maps stored integers must use
		/// these exact numbers, not positions.
		/// </summary>
		public enum StockRequisitionStatus : int
		{
			None = 0,
			[Description("Stock Requisition that has not been authorized.")]
			StockRequisition = 1,
			[Description("Stock Requisition that has been rejected by an authorising user.")]
			RejectedStockRequisition = 2,
            [Description("Forwarded Stock Requisition.")]
            Forwarded = 3,
            [Description("Authorised SR which has not been sent.")]
			Unsent = 4,
			[Description("Authorised SR, which has been sent to the supplier but for which no goods have yet been received")]
			Sent = 5,
			[Description("Some but not all goods have been received against the requistion")]
			Partial = 6,
            [Description("All requested goods have been received.")]
			Closed = 7,
			[Description("All requested goods have not been received but the user wants to mark the requistion as closed nonetheless")]
			ClosedIncomplete = 8,
			[Description("Requistions which have been cancelled.")]
			Cancelled = 9,
			[Description("Requistions that have been replaced by an edited requistion.")]
			Historic = 10,
            [Description("Pending for validation")]
            Pending = 13,
            [Description("Rejected as invalid")]
            Invalid = 14
		}

        /// <summary>
        /// Coarser groupings used when filtering by status; these are separate numbers from
        /// StockRequisitionStatus and are not interchangeable with it.
        /// </summary>
        public enum StockRequisitionStatusGroup
        {
            Open = 1,
            WaitingForApproval = 2,
            Approved = 3,
            EditedNotApproved = 4,
            Closed = 5,
            Cancelled = 6,
            Rejected = 7,
            Partial = 8,
            ApprovedNotClosed = 9,
            Sent = 10,
            Unsent = 11
        }

		/// <summary>
		/// Kind of requisition. CanReceiveShipment has a branch only for Personal,
		/// Location2Location and Department, and CanView and CanApproveSpecific give
		/// Location2External special treatment.
		/// </summary>
		public enum StockRequisitionType : int
		{
			None = 0,
			[Description("Requisition for user")]
			Personal = 1,
			[Description("Internal requisition from one department/location to another")]
			Location2Location = 2,
			[Description("External requisition for department from an external source")]
			Location2External = 3,
			[Description("Requisition object for writing off items from the stock")]
			WriteOff = 4,
			[Description("Requisition object for intake of items into the stock")]
			GoodsIntake = 5,
			[Description("Requisition object for return of items into the stock")]
			PersonalReturn = 6,
            [Description("Requisition object for purchase order receiving")]
            PurchaseOrderReceiving = 7,
            [Description("Requisition object for purchase order return")]
            PurchaseOrderReturn = 8,
            [Description("Requisition for department")]
            Department = 9,
            [Description("Requisition object for return of items into the stock")]
            DepartmentReturn = 10
		}

		/// <summary>
		/// Reasons a goods-received change can fail validation, ranging from an empty submission to
		/// an unhandled exception.
		/// </summary>
		public enum ReceiveGoodsChangeValidationCondition
		{
			AtLeastOneValueRequired,
			ItemQuantityMissing,
			ItemQuantityInvalid,
			ItemQuantityNegative,
			QuantityTooLarge,
			UnhandledException
        }

        public enum Filter
        {
            ByStockRequisitionNumber,
            ByPurchaseOrder,
        }

        /// <summary>
        /// Background stock processing state. Implicit values are None 0, Pending 1, Completed 2
        /// and Error 3, and CanApproveSpecific refuses approval while the state is Pending or
        /// Error.
        /// </summary>
        public enum QueueStatus
        {
            None = 0,
            Pending,
            Completed,
            Error
        }

		/// <summary>
		/// Reason codes with explicit values from 1 to 13; none of them is 0, so a
		/// default-initialised field of this type holds no named member.
		/// </summary>
		public enum StockRequisitionReasonType
		{
			[Description("This is reason for personal requisitions")]
			RequisitionPersonal = 1,
			[Description("This is reason for external requisitions")]
			Purchase = 2,
			[Description("This is reason for write off of malfunctioning items")]
			WriteOffMalfunction = 3,
			[Description("This is reason for write off of expired items")]
			WriteOffExpiration = 4,
			[Description("This is reason for goods intake in case of donation")]
			IntakeDonation = 5,
			[Description("This is reason for goods intake in case of data import")]
			IntakeImport = 6,
			[Description("This is reason for return of malfunctioning items")]
			ReturnMalfunction = 7,
			[Description("This is reason for return of expired items")]
			ReturnExpiration = 8,
			[Description("This is reason for return of items in case of discharge")]
			ReturnDischarge = 9,
			[Description("This is reason for write off in case of theft")]
			WriteOffTheft = 10,
			[Description("This is reason for write off in case of loss")]
			WriteOffLoss = 11,
			[Description("This is reason for goods intake in case of purchase")]
			IntakePurchase = 12,
			[Description("This is reason for storage location transfer requisitions")]
			RequisitionLocation2Location = 13
		}

		/// <summary>
		/// Revision state of an edited requisition, separate from StockRequisitionStatus, which has
		/// its own Historic value of 10.
		/// </summary>
		public enum StockRequisitionEditStatus
		{
			[Description("SR is the most recently edited. It will appear in searches.")]
			Current = 1,
			[Description("SR has changed, but not yet accepted. It will NOT appear in searches, only visible vis the revision history.")]
			Pending = 2,
			[Description("SR has been replaced by a later edit. It will NOT appear in searches, only visible vis the revision history.")]
			Historic = 3,
			[Description("Pending SR has been rejected.")]
			Rejected = 4
		}

        /// <summary>
        /// Notification events with explicit values; All is 0, and the other two values are not
        /// consecutive.
        /// </summary>
        public enum EmailNotificationEvent
        {
            All = 0,
            StockRequisitionAuthorisation = 18,
            StockRequisitionApproval = 20
        }

        #endregion Attributes Class

        #region Permisson

        /// <summary>
        /// Determines whether this instance can send shipment.
        /// </summary>
        public bool CanSendShipment()
        {
            // The rest of this method reads IsSystem and the permissions straight from this cast
            // result.
            User user = User.CurrentUser as User;

            // System users skip both the stock-management check and the requisition-view check.
            if(user.IsSystem)
            {
                return true;
            }

            // need to check if default permission was overrided by a permission to location
            if (user.HasManagePermission(Permission.PermissionObjectType.StockInstance, Permission.PermissionAccessType.All) == false)
            {
                // Own manage access only counts when the requisition ships from the user's own
                // location; otherwise an explicit grant for SupplyLocationId is needed. For
                // example, a user with Own access at location 5 and a supply location of 7 passes
                // only with a grant for location 7.
                if (this.SupplyLocationId != user.LocationId || user.HasManagePermission(Permission.PermissionObjectType.StockInstance, Permission.PermissionAccessType.Own) == false)
                {
                    // When SupplyLocationId is null, 0 is passed as the location id.
                    if (user.GetUserPermissionLocationByPermissionAndLocation(Permission.PermissionOperation.Manage, Permission.PermissionObjectType.StockInstance, this.SupplyLocationId ?? 0) == null)
                    {
                        return false;
                    }
                }
            }

            // Being allowed to ship is not enough: the user must also be able to view the
            // requisition, by All access, by Own access as the requester, or by a grant for its
            // department.
            if (user.HasViewPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.All) == false)
            {
                if (this.RequestedById != user.Id || user.HasViewPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.Own) == false)
                {
                    // A null DepartmentId is looked up as department 0.
                    if (user.GetUserPermissionDepartmentByPermissionAndDepartment(Permission.PermissionOperation.View, Permission.PermissionObjectType.StockRequisitionInstance, this.DepartmentId ?? 0) == null)
                    {
                        return false;
                    }
                }
            }
            
            return true;
        }

        /// <summary>
        /// Determines whether this instance can receive shipment.
        /// </summary>
        public bool CanReceiveShipment()
        {
            User user = User.CurrentUser as User;
            
            // Only the Personal, Location2Location and Department types are handled; every other
            // type, including Location2External and WriteOff, falls through to the final return
            // false, even for system users.
            switch (this.Type)
            {
                case StockRequisitionType.Personal:
                    if (user.IsSystem)
                    {
                        return true;
                    }
                    else
                    {
                        // A non-system user may receive a personal requisition only if they
                        // requested it; this reads RequestedBy.Id, the related user object, not
                        // the RequestedById value that the view check below compares.
                        if (user.Id != this.RequestedBy.Id)
                        {
                            return false;
                        }
                        
                        // Same view test as in HasAccessPermissions: All access, or Own access as
                        // the requester, or a department grant.
                        if (user.HasViewPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.All) == false)
                        {
                            if (this.RequestedById != user.Id || user.HasViewPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.Own) == false)
                            {
                                if (user.GetUserPermissionDepartmentByPermissionAndDepartment(Permission.PermissionOperation.View, Permission.PermissionObjectType.StockRequisitionInstance, this.DepartmentId ?? 0) == null)
                                {
                                    return false;
                                }
                            }
                        }

                        return true;
                    }

                case StockRequisitionType.Location2Location:
                    if (user.IsSystem)
                    {
                        return true;
                    }
                    else
                    {
                        // For transfers, the receiving side is checked, so management rights are
                        // tested against DeliveryLocationId rather than the supply location used
                        // when sending.
                        if (user.HasManagePermission(Permission.PermissionObjectType.StockInstance, Permission.PermissionAccessType.All) == false)
                        {
                            if (this.DeliveryLocationId != user.LocationId || user.HasManagePermission(Permission.PermissionObjectType.StockInstance, Permission.PermissionAccessType.Own) == false)
                            {
                                if (user.GetUserPermissionLocationByPermissionAndLocation(Permission.PermissionOperation.Manage, Permission.PermissionObjectType.StockInstance, this.DeliveryLocationId ?? 0) == null)
                                {
                                    return false;
                                }
                            }
                        }
                        
                        // After the stock check passes, the user must still be able to view the
                        // requisition.
                        if (user.HasViewPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.All) == false)
                        {
                            if (this.RequestedById != user.Id || user.HasViewPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.Own) == false)
                            {
                                if (user.GetUserPermissionDepartmentByPermissionAndDepartment(Permission.PermissionOperation.View, Permission.PermissionObjectType.StockRequisitionInstance, this.DepartmentId ?? 0) == null)
                                {
                                    return false;
                                }
                            }
                        }

                        return true;
                    }

                case StockRequisitionType.Department:
                    if (user.IsSystem)
                    {
                        return true;
                    }
                    else
                    {
                        // Department requisitions have no Own-access path: the user needs All view
                        // access or a view grant for DepartmentId.
                        if (user.HasViewPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.All) == false)
                        {
                            if (user.GetUserPermissionDepartmentByPermissionAndDepartment(Permission.PermissionOperation.View, Permission.PermissionObjectType.StockRequisitionInstance, this.DepartmentId ?? 0) == null)
                            {
                                return false;
                            }
                        }

                        // Receiving also requires add rights, either All add access or an add
                        // grant for the requisition's department; the result of the grant lookup
                        // is returned directly.
                        if (user.HasAddPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.All) == true)
                        {
                            return true;
                        }
                        else
                        {
                            return user.GetUserPermissionDepartmentByPermissionAndDepartment(Permission.PermissionOperation.Add, Permission.PermissionObjectType.StockRequisitionInstance, this.DepartmentId ?? 0) != null;
                        }
                    }
            }

            // Reached only for types without a case above.
            return false;
        }

        /// <summary>
        /// Can approve specific
        /// </summary>
        public bool CanApproveSpecific(ApprovalRule.ApprovalRuleType approvalRuleType)
        {
            // This queue check runs first, so it blocks approval of every type, including
            // Location2External, while stock processing is pending or has failed.
            if (this.StockQueueStatus == QueueStatus.Pending || this.StockQueueStatus == QueueStatus.Error)
            {
                return false;
            }

            // External requisitions pass whatever the rule type is, as long as the queue check
            // above passed.
            if (this.Type == StockRequisitionType.Location2External)
            {
                return true;
            }

            switch (approvalRuleType)
            {
                case ApprovalRule.ApprovalRuleType.Generic:
                    // Generic rules fall back to the general CanApprove check, and so does the
                    // default branch below.
                    return this.CanApprove();

                case ApprovalRule.ApprovalRuleType.Capital:
                    #region

                    {
                        // Loads the users allowed to approve capital-tagged items for this
                        // requisition at its current approval step. CurrentApprovalRuleStep must
                        // therefore be set when a Capital rule is checked.
                        UserCollection uc = new UserCollection(
                            UserCollection.Filter.StockRequisitionSpecificApprovers,
                            this.Id,
                            Permission.PermissionObjectType.StockItemWithCapitalTag,
                            this.CurrentApprovalRuleStep.Id);

                        uc.Load();

                        // A system user always passes. Any other user passes if their id appears
                        // at least once in the loaded approver list.
                        return User.CurrentUser.IsSystem || uc.Count(x => x.Id == User.CurrentUser.Id) > 0;
                    }
                    #endregion

                case ApprovalRule.ApprovalRuleType.Material:
                    #region

                    {
                        // Same lookup as the Capital case, but filtered on the material-tag
                        // permission object type.
                        UserCollection uc = new UserCollection(
                            UserCollection.Filter.StockRequisitionSpecificApprovers,
                            this.Id,
                            Permission.PermissionObjectType.StockItemWithMaterialTag,
                            this.CurrentApprovalRuleStep.Id);

                        uc.Load();

                        return User.CurrentUser.IsSystem || uc.Count(x => x.Id == User.CurrentUser.Id) > 0;
                    }
                    #endregion

                default:
                    return this.CanApprove();
            }

        }

        /// <summary>
        /// Determines whether this instance can enter goods received.
        /// </summary>
        public bool CanEnterGoodsReceived()
        {
            // Returns true unconditionally, whatever the user, type or status.
            return true;
        }
        
        /// <summary>
        /// Determines whether this instance can view.
        /// </summary>
        public bool CanView()
        {
            // External requisitions are visible to every user, with no permission lookup.
            if (this.Type == StockRequisitionType.Location2External)
            {
                return true;
            }
            
            User user = User.CurrentUser as User;

            // Passes the backing fields rather than the properties, and applies the same layered
            // rule used elsewhere in this class.
            bool result = HasAccessPermissions(user, this.requestedById, this.departmentId);

            // As a fallback, users without normal access may still see a requisition that is
            // forwarded, or that they authorised or rejected, if they have an approval record for
            // it.
            if (!result && (this.Status == StockRequisitionStatus.Forwarded || this.AuthorizedById == user.Id || this.RejectedById == user.Id))
            {
                // Looks up an approval record for this requisition and user with the
                // ByOrderUserInheritProxy filter; whether Load finds one becomes the result.
                StockRequisitionApproval approval = new StockRequisitionApproval(StockRequisitionApproval.Filter.ByOrderUserInheritProxy,
                    this.Id, user.Id);

                result = approval.Load();
            }

            return result;
        }
        
        /// <summary>
        /// Static so that callers can test access from raw ids without a loaded requisition. System
        /// users always pass. Other users need All view access, or Own view access as the
        /// requester, or a view grant for the department, and a null DepartmentId is looked up as
        /// 0.
        /// </summary>
        public static bool HasAccessPermissions(User user, int RequestedById, int? DepartmentId)
        {
            if (!user.IsSystem)
            {
                if (!user.HasViewPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.All))
                {
                    if (RequestedById != user.Id || !user.HasViewPermission(Permission.PermissionObjectType.StockRequisitionInstance, Permission.PermissionAccessType.Own))
                    {
                        if (user.GetUserPermissionDepartmentByPermissionAndDepartment(Permission.PermissionOperation.View, Permission.PermissionObjectType.StockRequisitionInstance, DepartmentId.HasValue ? DepartmentId.Value : 0) == null)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Handles an upload by calling the base handler first, then recording an audit entry and
        /// keeping the Document table in step with the stored file.
        /// </summary>
        public override void PersistentEntity_FileUploaded(object sender, FileEventArgs args)
        {
            base.PersistentEntity_FileUploaded(sender, args);

            // Any exception below is logged and swallowed, so the upload itself still stands even
            // if the audit entry or the document record fails. The audit entry is saved before the
            // document step, so it can exist without a matching document.
            try
            {
                StockRequisitionAuditTrail.StockRequisitionEvent auditTrailEvent = StockRequisitionAuditTrail.StockRequisitionEvent.DocumentUploaded;
                // Both message formats take the file name as argument 0 and the current user's
                // full name as argument 1.
                string auditTrailMessage = string.Format(Local.GetString("Shared", "AuditTrail_DocumentUploaded_Message"), args.FileName, UserManager.CurrentUser.FullName); ;

                // A re-upload over an existing file switches the event and message to
                // DocumentUpdated.
                if (args.IsUpdated)
                {
                    auditTrailEvent = StockRequisitionAuditTrail.StockRequisitionEvent.DocumentUpdated;
                    auditTrailMessage = string.Format(Local.GetString("Shared", "AuditTrail_DocumentUpdated_Message"), args.FileName, UserManager.CurrentUser.FullName);
                }

                using (StockRequisitionAuditTrail sra = new StockRequisitionAuditTrail(this.Id, UserManager.CurrentUser.Id, UserManager.CurrentUser.FullName, null, auditTrailEvent, auditTrailMessage))
                {
                    sra.Save();
                }

                // A new file gets a fresh Document record with a new Guid. An update instead looks
                // up the existing record by object, name and attached flag.
                if (args.IsUpdated == false)
                {
                    Document document = new Document()
                    {
                        ObjectType = EntityType.StockRequisition,
                        ObjectId = this.Id,
                        Size = args.FileSize,
                        Name = args.FileName,
                        IsAttached = args.IsAttached,
                        Guid = Guid.NewGuid()
                    };
                    document.Save();
                }
                else
                {
                    Document document = new Document(Document.Filter.ByObjectAndName, this.id, args.FileName, args.IsAttached, EntityType.StockRequisition);
                    // If no record matches, nothing is written; only size and the attached flag
                    // are refreshed on a match.
                    if (document.Load() == true)
                    {
                        document.Size = args.FileSize;
                        document.IsAttached = args.IsAttached;
                        document.Update();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Handles a deletion by recording an audit entry and archiving the Document record; the
        /// record is marked IsArchived, not removed.
        /// </summary>
        public override void PersistentEntity_FileDeleted(object sender, FileEventArgs args)
        {
            try
            {
                User user = (User)User.CurrentUser;

                using (StockRequisitionAuditTrail sra = new StockRequisitionAuditTrail(this.Id, user.Id, user.FullName, null,
                    StockRequisitionAuditTrail.StockRequisitionEvent.DocumentDeleted,
                        string.Format(Local.GetString("Shared", "AuditTrail_DocumentDeleted_Message"), args.FileName, user.FullName)))
                {
                    sra.Save();
                }

                // The lookup uses the attached flag carried by the event, so a record stored under
                // the other flag value is not found and stays untouched.
                Document document = new Document(Document.Filter.ByObjectAndName, this.id, args.FileName, args.IsAttached, EntityType.StockRequisition);
                if (document.Load() == true)
                {
                    document.IsAttached = args.IsAttached;
                    document.IsArchived = true;
                    document.Update();
                }

            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Moving a file toggles whether it is sent with email. The audit event is NotSendWithEmail
        /// when the file is now detached and SendWithEmail when it is now attached.
        /// </summary>
        public override void PersistentEntity_FileMoved(object sender, FileEventArgs args)
        {
            try
            {
                User user = (User)User.CurrentUser;

                if (args.IsAttached == false)
                {
                    using (StockRequisitionAuditTrail sra = new StockRequisitionAuditTrail(this.Id, user.Id, user.FullName, null,
                    StockRequisitionAuditTrail.StockRequisitionEvent.NotSendWithEmail,
                        string.Format(Local.GetString("Shared", "AuditTrail_NotSendWithEmail_Message"), args.FileName, user.FullName)))
                    {
                        sra.Save();
                    }
                }
                else
                {
                    using (StockRequisitionAuditTrail sra = new StockRequisitionAuditTrail(this.Id, user.Id, user.FullName, null,
                        StockRequisitionAuditTrail.StockRequisitionEvent.SendWithEmail,
                            string.Format(Local.GetString("Shared", "AuditTrail_SendWithEmail_Message"), args.FileName, user.FullName)))
                    {
                        sra.Save();
                    }
                }

                // The record still holds the old flag, so it is looked up with the inverse of
                // args.IsAttached and then set to the new value. For example, when a file is moved
                // into attachments, args.IsAttached is true, the lookup searches for false, and
                // the record is updated to true.
                Document document = new Document(Document.Filter.ByObjectAndName, this.id, args.FileName, !args.IsAttached, EntityType.StockRequisition);
                if (document.Load() == true)
                {
                    document.IsAttached = args.IsAttached;
                    document.Update();
                }

            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Downloads call the base handler first, then audit the download unless the user is a
        /// support user.
        /// </summary>
        public override void PersistentEntity_FileDownloaded(object sender, FileEventArgs args)
        {
            base.PersistentEntity_FileDownloaded(sender, args);

            try
            {
                User user = (User)User.CurrentUser;

                // Downloads by support users leave no audit entry.
                if (!user.IsSupportUser)
                {
                    using (StockRequisitionAuditTrail sra = new StockRequisitionAuditTrail(this.Id, user.Id, user.FullName, null,
                       StockRequisitionAuditTrail.StockRequisitionEvent.DocumentDownloaded,
                           string.Format(Local.GetString("Shared", "AuditTrail_DocumentDownloaded_Message"), args.FileName, user.FullName)))
                    {
                        sra.Save();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors while saving the download audit are logged and do not reach the caller.
                Logger.Log(ex);
            }
        }

        #endregion
    }
}
