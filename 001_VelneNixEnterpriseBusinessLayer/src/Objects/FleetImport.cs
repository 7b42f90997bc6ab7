/*
 * Maps a row of stockroom.FleetImport, a file of vehicles or fuel costs, and moves it through an
 * approval workflow recorded in Status. A record is forwarded, then approved or rejected by users
 * with import rights. Approve stores a financial FleetImportApproval and closes the import once
 * GetNumberOfApproversForApprovalTypeLeft reaches zero. ImportData checks every row before
 * importing any, then imports them all in one transaction context and sets Status to Imported.
 * Edit sends a record back to the first status with a higher edit revision, and Cancel marks it
 * cancelled. Related users, approvals, audit trails and parent or pending imports are built lazily
 * from their id fields on first read and cached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Enums;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.StorageManagers.Enums;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A file of vehicles or fuel costs to import, with its approval.
    /// </summary>
    [Table("stockroom.FleetImport")]
    public class FleetImport : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Constants

        /// <summary>
        /// Query name passed to the inherited Load(string, ...) when the constructor was given
        /// Filter.ByFleetImportNumber.
        /// </summary>
        private const string BY_FLEET_IMPORT_NUMBER_FILTER = "ByFleetImportNumber";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Built from Id on the first read of Approvals and cached. It stays null while Id is 0
        /// unless a caller assigns it.
        /// </summary>
        private FleetImportApprovalCollection approvals;
        private FleetImportAuditTrailCollection auditTrails;
        private User authorizedBy;
        [Column("AuthorizedById")]
        private int? authorizedById;
        [Column("AuthorizedDate")]
        private DateTime? authorizedDate;
        /// <summary>
        /// The VirtualColumn fields back getter-only properties, so nothing in this class assigns
        /// them.
        /// </summary>
        [VirtualColumn("AuthorizedEmail")]
        private string authorizedEmail;
        [VirtualColumn("AuthorizedFirstName")]
        private string authorizedFirstName;
        [VirtualColumn("AuthorizedLastName")]
        private string authorizedLastName;
        /// <summary>
        /// Each User field caches an object built from its matching id field. The User setter
        /// updates both, but setting the id property alone leaves an earlier cached User in place.
        /// </summary>
        private User cancelledBy;
        [Column("CancelledById")]
        private int? cancelledById;
        [Column("CancelledDate")]
        private DateTime? cancelledDate;
        [VirtualColumn("CancelledEmail")]
        private string cancelledEmail;
        [VirtualColumn("CancelledFirstName")]
        private string cancelledFirstName;
        [VirtualColumn("CancelledLastName")]
        private string cancelledLastName;
        [Column("Comments")]
        private string comments;
        [Column("EditById")]
        private int? editById;
        [Column("EditComment")]
        private string editComment;
        [Column("EditParentId")]
        private int? editParentId;
        [Column("EditPendingChangeId")]
        private int? editPendingChangeId;
        /// <summary>
        /// Counts edits. Edit adds 1 before it saves, so the first edit turns 0 into 1.
        /// </summary>
        [Column("EditRevisionNumber")]
        private int editRevisionNumber;
        [Column("EditStatus")]
        private FleetImport.FleetImportEditStatus editStatus;
        [Column("FileName")]
        private string fileName;
        private User forwardTo;
        [VirtualColumn("ForwardToEmail")]
        private string forwardToEmail;
        [VirtualColumn("ForwardToFirstName")]
        private string forwardToFirstName;
        [Column("ForwardToId")]
        private int? forwardToId;
        [VirtualColumn("ForwardToLastName")]
        private string forwardToLastName;
        [VirtualColumn("GroupNumber")]
        private string groupNumber;
        [Column("ImportDate")]
        private DateTime importDate;
        [VirtualColumn("ImportNumber")]
        private string importNumber;
        [VirtualColumn("IsClosed")]
        private bool isClosed;
        [VirtualColumn("IsDeleted")]
        private bool isDeleted;
        [VirtualColumn("IsOpened")]
        private bool isOpened;
        /// <summary>
        /// No property sets parentImportId or pendingChangeId, so ParentImport and PendingChange
        /// depend only on the values the fields already hold.
        /// </summary>
        [Column("ParentImportId")]
        private int? parentImportId;
        private FleetImport parentImport;
        [Column("PendingChangeId")]
        private int? pendingChangeId;
        private FleetImport pendingChange;
        private User rejectedBy;
        [VirtualColumn("RejectedByEmail")]
        private string rejectedByEmail;
        [VirtualColumn("RejectedByFirstName")]
        private string rejectedByFirstName;
        [Column("RejectedById")]
        private int? rejectedById;
        [VirtualColumn("RejectedByLastName")]
        private string rejectedByLastName;
        [Column("RejectedDate")]
        private DateTime? rejectedDate;
        private User requestedBy;
        /// <summary>
        /// This id is not nullable, unlike the other user ids. A value of 0 stands for no
        /// requester.
        /// </summary>
        [Column("RequestedById")]
        private int requestedById;
        [VirtualColumn("RequestedDate")]
        private DateTime requestedDate;
        [VirtualColumn("RequestedEmail")]
        private string requestedEmail;
        [VirtualColumn("RequestedFirstName")]
        private string requestedFirstName;
        [VirtualColumn("RequestedLastName")]
        private string requestedLastName;
        [Column("RevisionNumber")]
        private int revisionNumber;
        /// <summary>
        /// No lazy load backs this field. It stays null until a caller assigns Revisions.
        /// </summary>
        private FleetImportCollection revisions;
        [Column("Status")]
        private FleetImport.FleetImportStatus status;
        [Column("SubType")]
        private FleetImport.FleetImportSubType subType;
        [Column("Type")]
        private FleetImport.FleetImportType type;
        /// <summary>
        /// Set only by the filter constructor and read by Load when id is 0.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public FleetImport()
        {
        }

        public FleetImport(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// For lookups that do not use the key: new FleetImport(Filter.ByFleetImportNumber, number)
        /// followed by Load searches by import number.
        /// </summary>
        public FleetImport(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int Id => id;

        /// <summary>
        /// Builds the collection once from Id and caches it.
        /// GetNumberOfApproversForApprovalTypeLeft then calls Load on the cached collection each
        /// time it counts. Returns null for an unsaved import with Id 0.
        /// </summary>
        public FleetImportApprovalCollection Approvals
        {
            get
            {
                if (approvals == null && Id != 0)
                {
                    approvals = new FleetImportApprovalCollection(FleetImportApprovalCollection.Filter.ByFleetImport, Id);
                }

                return approvals;
            }
            set { approvals = value; }
        }

        public FleetImportAuditTrailCollection AuditTrails
        {
            get
            {
                if (auditTrails == null && Id != 0)
                {
                    auditTrails = new FleetImportAuditTrailCollection(FleetImportAuditTrailCollection.Filter.ByFleetImport, Id);
                }

                return auditTrails;
            }
            set { auditTrails = value; }
        }

        /// <summary>
        /// An id that is null or 0 means no user, so the getter returns null without building one.
        /// The setter stores the user's Id, or null when given null, together with the object.
        /// </summary>
        public User AuthorizedBy
        {
            get
            {
                if (authorizedBy == null && authorizedById.HasValue && authorizedById.Value != 0)
                {
                    authorizedBy = new User(authorizedById.Value);
                }

                return authorizedBy;
            }
            set
            {
                authorizedById = value?.Id;
                authorizedBy = value;
            }
        }

        /// <summary>
        /// Setting only the id does not clear a cached AuthorizedBy, so that property can still
        /// return the earlier user.
        /// </summary>
        public int? AuthorizedById
        {
            get { return authorizedById; }
            set { authorizedById = value; }
        }

        public DateTime? AuthorizedDate
        {
            get { return authorizedDate; }
            set { authorizedDate = value; }
        }

        public string AuthorizedEmail => authorizedEmail;

        public string AuthorizedFirstName => authorizedFirstName;

        public string AuthorizedLastName => authorizedLastName;

        public User CancelledBy
        {
            get
            {
                if (cancelledBy == null && cancelledById.HasValue && cancelledById.Value != 0)
                {
                    cancelledBy = new User(cancelledById.Value);
                }

                return cancelledBy;
            }
            set
            {
                cancelledById = value?.Id;
                cancelledBy = value;
            }
        }

        public int? CancelledById
        {
            get { return cancelledById; }
            set { cancelledById = value; }
        }

        public DateTime? CancelledDate
        {
            get { return cancelledDate; }
            set { cancelledDate = value; }
        }

        public string CancelledEmail => cancelledEmail;

        public string CancelledFirstName => cancelledFirstName;

        public string CancelledLastName => cancelledLastName;

        public string Comments
        {
            get { return comments; }
            set { comments = value; }
        }

        public int? EditById
        {
            get { return editById; }
            set { editById = value; }
        }

        public string EditComment
        {
            get { return editComment; }
            set { editComment = value; }
        }

        public int? EditParentId
        {
            get { return editParentId; }
            set { editParentId = value; }
        }

        public int? EditPendingChangeId
        {
            get { return editPendingChangeId; }
            set { editPendingChangeId = value; }
        }

        public int EditRevisionNumber
        {
            get { return editRevisionNumber; }
            set { editRevisionNumber = value; }
        }

        public FleetImport.FleetImportEditStatus EditStatus
        {
            get { return editStatus; }
            set { editStatus = value; }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public User ForwardTo
        {
            get
            {
                if (forwardTo == null && forwardToId.HasValue && forwardToId.Value != 0)
                {
                    forwardTo = new User(forwardToId.Value);
                }

                return forwardTo;
            }
            set
            {
                forwardToId = value?.Id;
                forwardTo = value;
            }
        }

        public string ForwardToEmail => forwardToEmail;

        public string ForwardToFirstName => forwardToFirstName;

        public int? ForwardToId
        {
            get { return forwardToId; }
            set { forwardToId = value; }
        }

        public string ForwardToLastName => forwardToLastName;

        public string GroupNumber => groupNumber;

        public DateTime ImportDate
        {
            get { return importDate; }
            set { importDate = value; }
        }

        public string ImportNumber => importNumber;

        public bool IsClosed => isClosed;

        public bool IsDeleted => isDeleted;

        public bool IsOpened => isOpened;

        /// <summary>
        /// Getter only. The returned import is built through the id constructor, so it carries only
        /// its Id, and its other fields stay at their defaults until Load is called on it.
        /// </summary>
        public FleetImport ParentImport
        {
            get
            {
                if (parentImport == null && parentImportId.HasValue && parentImportId.Value != 0)
                {
                    parentImport = new FleetImport(parentImportId.Value);
                }

                return parentImport;
            }
        }

        /// <summary>
        /// Same lazy pattern as ParentImport, driven by pendingChangeId, and it also returns an
        /// import that has not been loaded.
        /// </summary>
        public FleetImport PendingChange
        {
            get
            {
                if (pendingChange == null && pendingChangeId.HasValue && pendingChangeId.Value != 0)
                {
                    pendingChange = new FleetImport(pendingChangeId.Value);
                }

                return pendingChange;
            }
        }

        public User RejectedBy
        {
            get
            {
                if (rejectedBy == null && rejectedById.HasValue && rejectedById.Value != 0)
                {
                    rejectedBy = new User(rejectedById.Value);
                }

                return rejectedBy;
            }
            set
            {
                rejectedById = value?.Id;
                rejectedBy = value;
            }
        }

        public string RejectedByEmail => rejectedByEmail;

        public string RejectedByFirstName => rejectedByFirstName;

        public int? RejectedById
        {
            get { return rejectedById; }
            set { rejectedById = value; }
        }

        public string RejectedByLastName => rejectedByLastName;

        public DateTime? RejectedDate
        {
            get { return rejectedDate; }
            set { rejectedDate = value; }
        }

        /// <summary>
        /// requestedById is an int, so a null user is stored as 0. Reading 0 back gives null.
        /// </summary>
        public User RequestedBy
        {
            get
            {
                if (requestedBy == null && requestedById != 0)
                {
                    requestedBy = new User(requestedById);
                }

                return requestedBy;
            }
            set
            {
                requestedById = value?.Id ?? 0;
                requestedBy = value;
            }
        }

        public int RequestedById
        {
            get { return requestedById; }
            set { requestedById = value; }
        }

        public DateTime RequestedDate => requestedDate;

        public string RequestedEmail => requestedEmail;

        public string RequestedFirstName => requestedFirstName;

        public string RequestedLastName => requestedLastName;

        public int RevisionNumber
        {
            get { return revisionNumber; }
            set { revisionNumber = value; }
        }

        public FleetImportCollection Revisions
        {
            get { return revisions; }
            set { revisions = value; }
        }

        public FleetImport.FleetImportStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        public FleetImport.FleetImportSubType SubType
        {
            get { return subType; }
            set { subType = value; }
        }

        public FleetImport.FleetImportType Type
        {
            get { return type; }
            set { type = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The key lookup takes priority: once id is non-zero, filter and args are ignored.
        /// </summary>
        public override bool Load()
        {
            // A known id loads by primary key; otherwise the filter given to the constructor picks
            // the lookup.
            if (id != 0)
            {
                return base.Load();
            }

            switch (filter)
            {
                case Filter.ByFleetImportNumber:
                    // Exactly one argument, the import number, is accepted. Any other count throws
                    // with the inherited WRONG_NUMBER_OF_PARAMETERS text.
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_FLEET_IMPORT_NUMBER_FILTER, new KeyValuePair<string, object>("FleetImportNumber", args[0]));
            }

            // Reached only for a filter value with no case. It returns false instead of throwing.
            return false;
        }

        /// <summary>
        /// Records the current user's approval; the import is approved once no financial approval
        /// is left to give.
        /// </summary>
        public ApproveValidationResult Approve(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // The status is checked before the rights, so a record that is not Forwarded gets
            // StatusNotCorrect even when the user has no rights. CanApprove also checks status, so
            // HasNoApprovalRights below can only mean missing rights.
            if (Status != FleetImportStatus.Forwarded)
            {
                validationMessages.Add(StaticProxy.Local.GetString("FleetImport", "FleetImport_StatusNotCorrect_Message"));
                return ApproveValidationResult.StatusNotCorrect;
            }

            if (!CanApprove())
            {
                validationMessages.Add(StaticProxy.Local.GetString("FleetImport", "FleetImport_HasNoApprovalRights_Message"));
                return ApproveValidationResult.HasNoApprovalRights;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Each call adds one financial approval row for the current user, dated in
                    // UTC.
                    var approval = new FleetImportApproval
                    {
                        FleetImportId = Id,
                        UserId = User.CurrentUser.Id,
                        Date = DateTime.UtcNow,
                        ApprovalType = ApprovalRule.ApprovalRuleType.Financial
                    };

                    if (!approval.Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("FleetImport", "FleetImport_ApproveError_Message"));
                        return ApproveValidationResult.Error;
                    }

                    // The count is taken after the save, inside the same transaction context.
                    // Example when the new row is counted: one approver required and none before
                    // gives 1 − 1 = 0, so this call authorizes. With two required, the first call
                    // leaves 1 and returns Approve.
                    bool authorized = GetNumberOfApproversForApprovalTypeLeft(ApprovalRule.ApprovalRuleType.Financial) == 0;
                    if (authorized)
                    {
                        // Authorisation closes the import and records the current user as
                        // authoriser. A failed Update rolls back the transaction that also holds
                        // the approval save.
                        Status = FleetImportStatus.Closed;
                        AuthorizedById = User.CurrentUser.Id;
                        AuthorizedDate = DateTime.UtcNow;
                        if (!Update())
                        {
                            dbContext.Transaction.Rollback();
                            validationMessages.Add(StaticProxy.Local.GetString("FleetImport", "FleetImport_ApproveError_Message"));
                            return ApproveValidationResult.Error;
                        }
                    }

                    dbContext.Transaction.Commit();
                    // Approve means the approval was recorded but more are needed. Authorize means
                    // this approval closed the import.
                    return authorized ? ApproveValidationResult.Authorize : ApproveValidationResult.Approve;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("FleetImport", "FleetImport_ApproveError_Message"));
                    return ApproveValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// System users skip the permission check. Other users need add permission on
        /// ImportFleetManagerVehicle with All access. The result is false for any status other than
        /// Forwarded.
        /// </summary>
        public bool CanApprove()
        {
            var user = (User)User.CurrentUser;
            return Status == FleetImportStatus.Forwarded &&
                (user.IsSystem || user.HasAddPermission(Permission.PermissionObjectType.ImportFleetManagerVehicle, Permission.PermissionAccessType.All));
        }

        /// <summary>
        /// The four Can methods differ only in the operation. Each asks about
        /// FleetAssignmentInstance records, passes whether the current user is the requester, and
        /// passes 0 as the last argument.
        /// </summary>
        public bool CanCancel()
        {
            var user = (User)User.CurrentUser;
            return user.HasPermissionForRecord(Permission.PermissionOperation.Cancel, Permission.PermissionObjectType.FleetAssignmentInstance, RequestedById == user.Id, 0);
        }

        public bool CanDuplicate()
        {
            var user = (User)User.CurrentUser;
            return user.HasPermissionForRecord(Permission.PermissionOperation.Add, Permission.PermissionObjectType.FleetAssignmentInstance, RequestedById == user.Id, 0);
        }

        public bool CanEdit()
        {
            var user = (User)User.CurrentUser;
            return user.HasPermissionForRecord(Permission.PermissionOperation.Edit, Permission.PermissionObjectType.FleetAssignmentInstance, RequestedById == user.Id, 0);
        }

        public bool CanView()
        {
            var user = (User)User.CurrentUser;
            return user.HasPermissionForRecord(Permission.PermissionOperation.View, Permission.PermissionObjectType.FleetAssignmentInstance, RequestedById == user.Id, 0);
        }

        /// <summary>
        /// Cancel checks no status and opens no transaction context: Update is called directly. If
        /// it fails, Status, CancelledById and CancelledDate stay changed in memory.
        /// </summary>
        public bool Cancel(string reasonForCancelling, out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanCancel())
            {
                validationMessages.Add(StaticProxy.Local.GetString("FleetImport", "FleetImport_NoPermissions_Message"));
                return false;
            }

            Status = FleetImportStatus.Cancelled;
            CancelledById = User.CurrentUser.Id;
            CancelledDate = DateTime.UtcNow;
            // The reason goes into the inherited AuditMessage, not into a column of this class.
            AuditMessage = reasonForCancelling;

            try
            {
                if (Update())
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            // Reached when Update returns false and when it throws. The exception is logged and
            // not rethrown.
            validationMessages.Add(StaticProxy.Local.GetString("FleetImport", "FleetImport_CancelError_Message"));
            return false;
        }

        /// <summary>
        /// Opens an approved record for change: it goes back to its first state and has to be
        /// forwarded for approval again.
        /// </summary>
        public bool Edit(string reasonForEditing, out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanEdit())
            {
                validationMessages.Add(StaticProxy.Local.GetString("FleetImport", "FleetImport_NoPermissions_Message"));
                return false;
            }

            // FleetImport is status 1, the first in the workflow. CanApprove and Approve refuse
            // the record until Forward moves it to Forwarded again.
            Status = FleetImportStatus.FleetImport;
            EditComment = reasonForEditing;
            // The increment stays in memory even when Update fails. RevisionNumber is left
            // unchanged.
            EditRevisionNumber++;

            try
            {
                if (Update())
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            validationMessages.Add(StaticProxy.Local.GetString("FleetImport", "FleetImport_EditError_Message"));
            return false;
        }

        /// <summary>
        /// Sets Forwarded from any status with no permission check and stores the comment in
        /// AuditMessage. Returns true only when Update returns true.
        /// </summary>
        public bool Forward(out List<string> validationMessages, string comment)
        {
            validationMessages = new List<string>();

            Status = FleetImportStatus.Forwarded;
            AuditMessage = comment;

            try
            {
                if (Update())
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            validationMessages.Add(StaticProxy.Local.GetString("FleetImport", "FleetImport_ForwardError_Message"));
            return false;
        }

        /// <summary>
        /// How many more approvals of the given type the import needs under the approval rule for
        /// imports; a financial approval is always asked for when forceAtLeastOneFinancial is set.
        /// </summary>
        public int GetNumberOfApproversForApprovalTypeLeft(ApprovalRule.ApprovalRuleType approvalRuleType, bool forceAtLeastOneFinancial = true)
        {
            // The approval rule is looked up by threshold 0m. When no rule loads, the required
            // count starts at 0.
            var rule = new FleetImportApprovalRule(FleetImportApprovalRule.Filter.ByThreshold, 0m);
            int required = rule.Load() ? rule.NumberOfApproversRequired : 0;
            // Example: with no rule loaded, 0 is raised to 1 for a financial count, so a single
            // financial approval is enough. With forceAtLeastOneFinancial false, 0 required leaves
            // 0.
            if (forceAtLeastOneFinancial && approvalRuleType == ApprovalRule.ApprovalRuleType.Financial && required < 1)
            {
                required = 1;
            }

            // Load runs on every count, not only when the collection is first built.
            Approvals.Load();
            int given = Approvals.Count(approval => approval.ApprovalType == approvalRuleType);
            // Clamped at 0: three approvals given against two required returns 0, not −1.
            return Math.Max(0, required - given);
        }

        /// <summary>
        /// Imports the rows of an approved import: every row is validated first and nothing is
        /// imported when any row has an error. invalidRows gets the row number, severity and
        /// message of each problem.
        /// </summary>
        public bool ImportData(out List<string> validationMessages, out List<Tuple<int, ImportErrorSeverity, string>> invalidRows, IEnumerable<IImportable> data)
        {
            validationMessages = new List<string>();
            invalidRows = new List<Tuple<int, ImportErrorSeverity, string>>();
            // The rows are materialized once, so both passes work on the same rows in the same
            // order.
            var rows = data.ToList();

            for (int row = 0; row < rows.Count; row++)
            {
                IList<Tuple<ImportErrorSeverity, string>> errors = new List<Tuple<ImportErrorSeverity, string>>();
                rows[row].Validate(ref errors, Id);
                foreach (var error in errors)
                {
                    // Row numbers start at 1: the first item is row 1.
                    invalidRows.Add(Tuple.Create(row + 1, error.Item1, error.Item2));
                }
            }

            // Entries with a severity other than Error are kept in invalidRows but do not stop the
            // import.
            if (invalidRows.Any(error => error.Item2 == ImportErrorSeverity.Error))
            {
                return false;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // The second pass runs inside one transaction context. The first row whose
                    // Import reports an Error rolls the transaction back and returns false, with
                    // that row's messages added. Messages that are not errors, from rows that
                    // succeed, are dropped.
                    for (int row = 0; row < rows.Count; row++)
                    {
                        IList<Tuple<ImportErrorSeverity, string>> errors = new List<Tuple<ImportErrorSeverity, string>>();
                        rows[row].Import(ref errors, Id);
                        if (errors.Any(error => error.Item1 == ImportErrorSeverity.Error))
                        {
                            dbContext.Transaction.Rollback();
                            invalidRows.AddRange(errors.Select(error => Tuple.Create(row + 1, error.Item1, error.Item2)));
                            return false;
                        }
                    }

                    // Imported is set only after every row has imported. It stays set in memory if
                    // the Update below fails.
                    Status = FleetImportStatus.Imported;
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("FleetImport", "FleetImport_ImportError_Message"));
                        return false;
                    }

                    dbContext.Transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("FleetImport", "FleetImport_ImportError_Message"));
                    return false;
                }
            }
        }

        /// <summary>
        /// Uses the same status and rights checks as Approve, then moves the record to
        /// RejectedFleetImport and records who rejected it and when. No approval row is written,
        /// and Update runs without a transaction context. Success is the only positive result.
        /// </summary>
        public ApproveValidationResult Reject(out List<string> validationMessages, string comments)
        {
            validationMessages = new List<string>();

            if (Status != FleetImportStatus.Forwarded)
            {
                validationMessages.Add(StaticProxy.Local.GetString("FleetImport", "FleetImport_StatusNotCorrect_Message"));
                return ApproveValidationResult.StatusNotCorrect;
            }

            if (!CanApprove())
            {
                validationMessages.Add(StaticProxy.Local.GetString("FleetImport", "FleetImport_HasNoApprovalRights_Message"));
                return ApproveValidationResult.HasNoApprovalRights;
            }

            Status = FleetImportStatus.RejectedFleetImport;
            RejectedById = User.CurrentUser.Id;
            RejectedDate = DateTime.UtcNow;
            AuditMessage = comments;

            try
            {
                if (Update())
                {
                    return ApproveValidationResult.Success;
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            validationMessages.Add(StaticProxy.Local.GetString("FleetImport", "FleetImport_RejectError_Message"));
            return ApproveValidationResult.Error;
        }

        /// <summary>
        /// Inserts a new row or updates the existing one, then moves the files staged under the
        /// temporary folder into this record's folder. A failed move rolls the row back.
        /// </summary>
        public bool Save(out List<string> validationMessages, Guid guid)
        {
            validationMessages = new List<string>();

            // An Id of 0 means a new record, so insert rights are checked. Otherwise update rights
            // are checked.
            if (Id == 0 ? !CanInsert() : !CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetImport_NoPermissions_Message"));
                return false;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!(Id == 0 ? Save() : Update()))
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetImport_EditError_Message"));
                        return false;
                    }

                    List<string> fileMessages;
                    // The files move only after the row has been written. Any result other than
                    // Success rolls back that write. The move may leave fileMessages null, so they
                    // are copied only when present.
                    if (CopyFromTempToEntityDirectory(guid, out fileMessages) != FileMoveValidationResult.Success)
                    {
                        dbContext.Transaction.Rollback();
                        if (fileMessages != null) validationMessages.AddRange(fileMessages);
                        return false;
                    }

                    dbContext.Transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetImport_EditError_Message"));
                    return false;
                }
            }
        }

        /// <summary>
        /// Same permission check and transaction pattern as Save, but it requires update rights
        /// only and moves no files.
        /// </summary>
        public bool Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetImport_NoPermissions_Message"));
                return false;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetImport_EditError_Message"));
                        return false;
                    }

                    dbContext.Transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetImport_EditError_Message"));
                    return false;
                }
            }
        }

        #endregion

        public enum EmailNotificationEvent
        {
            All,
            FleetImportApproval,
            FleetImportAuthorisation
        }

        /// <summary>
        /// FuelCost takes the value 2, after Vehicle = 1.
        /// </summary>
        public enum FleetImportType
        {
            Vehicle = 1,
            FuelCost
        }

        /// <summary>
        /// Stored and exposed, but no method in this class changes EditStatus.
        /// </summary>
        public enum FleetImportEditStatus
        {
            Current = 1,
            Pending = 2,
            Historic = 3,
            Rejected = 4
        }

        /// <summary>
        /// Values skip 4 to 6. Edit, Reject, Forward, Approve, Cancel and ImportData set 1, 2, 3,
        /// 7, 9 and 12. This class never sets ClosedIncomplete, Historic or Edited.
        /// </summary>
        public enum FleetImportStatus
        {
            FleetImport = 1,
            RejectedFleetImport = 2,
            Forwarded = 3,
            Closed = 7,
            ClosedIncomplete = 8,
            Cancelled = 9,
            Historic = 10,
            Edited = 11,
            Imported = 12
        }

        /// <summary>
        /// Values run from 1 to 6: Vehicle, then five fuel-cost subtypes in declaration order.
        /// </summary>
        public enum FleetImportSubType
        {
            Vehicle = 1,
            FuelCostNORVERIO,
            FuelCostPAC,
            FuelCostFENVIVIK,
            FuelCostDAS,
            FuelCostVoyager
        }

        /// <summary>
        /// No values are given explicitly, so AlreadyApproved is 0 and Error is 6. No method in
        /// this class returns AlreadyApproved.
        /// </summary>
        public enum ApproveValidationResult
        {
            AlreadyApproved,
            StatusNotCorrect,
            HasNoApprovalRights,
            Success,
            Approve,
            Authorize,
            Error
        }

        /// <summary>
        /// Its single member has the value 0. Load reads it when the record has no id.
        /// </summary>
        public enum Filter
        {
            ByFleetImportNumber
        }
    }
}
