/*
 * Maps one approval rule row and drives its lifecycle: loading by key or by a named filter,
 * creating, updating, archiving, and keeping its ordered steps in step with the database. Create
 * and Update both run ApprovalRuleCustomValidation first, then persist the row, then
 * SaveLinkedData to insert, update or delete steps, then ArhiveAllVersions to retire the other
 * revisions that share the same parent. Update uses IsNewVersionOfRule to decide whether an edit
 * to a current rule must become a new revision. If so, it rewrites this object into a child of the
 * parent and, once confirmed, reuses Create with the add-permission check switched off. Create,
 * Update and Archive catch exceptions, log them, and report an outcome enum plus localized
 * messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Linq;
using System.Text;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// Business Layer counterpart object for the ApprovalRule table
    /// </summary>
    [Table("ApprovalRule")]
    public class ApprovalRule : ShAuditBase, ISinglePrimaryKeyEntity, IGuidIdentifiable
    {
        #region Local variables declaration
        /// <summary>
        /// Primary key. Zero is treated as no row: Load falls back to the filter, the steps getter
        /// stays null, and Update sets it to zero before Create to insert a fresh row.
        /// </summary>
        [Key]
        [Column("RuleID")]
        private int id;
        [Column("ApplicationId")]
        private ApprovalRule.Application applicationId;
        [Column("Name")]
        private String name;
        [Column("DepartmentId")]
        private Nullable<int> departmentId;
        [Column("Threshold")]
        private Decimal threshold;
        [Column("IsActive")]
        private Boolean isActive;
        [Column("IsDelete")]
        private Boolean isDelete;
        /// <summary>
        /// Points at the rule this one is a revision of. Create fills it from the latest revision
        /// when it is null, and ArhiveAllVersions uses it to find the other revisions of the same
        /// parent.
        /// </summary>
        [Column("EditParentRuleID")]
        private Nullable<int> editParentRuleId;
        [Column("EditByUserID")]
        private Nullable<int> editByUserId;
        /// <summary>
        /// Revision counter; the getter turns a stored zero into 1.
        /// </summary>
        [Column("EditRevisionNumber")]
        private int editRevisionNumber;
        [Column("Status")]
        private ApprovalRule.StatusOfRule status;

        [Column("ProcessType")]
        private ApprovalProcessType processType;

        [Column("ObjectId")]
        private ApprovalRuleObject objectId;

        /// <summary>
        /// These fields carry VirtualColumn rather than Column. NumberOfRequiredApprovers,
        /// NumberOfSteps, DepartmentCode and CompanyCode only have getters here, so this class
        /// never sets them.
        /// </summary>
        [VirtualColumn("Department_Name")]
        private String departmentName;
        [VirtualColumn("NumberOfRequiredApprovers")]
        private Int32 numberOfRequiredApprovers;
        [VirtualColumn("NumberOfSteps")]
        private Int32 numberOfSteps;
        [VirtualColumn("EditChildRuleId")]
        private Nullable<int> editChildRuleId;
        /// <summary>
        /// Read from the parent in Update, where the new revision number becomes this value plus
        /// one.
        /// </summary>
        [VirtualColumn("LastEditRevisionNumber")]
        private int lastEditRevisionNumber;
        [VirtualColumn("Department_Code")]
        private String departmentCode;
        [VirtualColumn("Company_Code")]
        private String companyCode;
        /// <summary>
        /// Each new instance starts with a fresh Guid until the setter replaces it.
        /// </summary>
        [Column("Guid")]
        private Guid guid = Guid.NewGuid();

        /// <summary>
        /// Related objects. createdByUser and approvalRuleSteps are built lazily by their getters;
        /// the others only hold what callers assign.
        /// </summary>
        private User editByUser;
        private User createdByUser;
        private Department department;
        private ApprovalRuleStep approvalRuleStep;
        private ApprovalRuleStepCollection approvalRuleSteps;

        /// <summary>
        /// Flags for the new-version confirmation round trip. Update raises newVersionDialogPopup
        /// and returns NewVersion until newVersionConfirmed is true, and isNewVersion holds
        /// Update's decision for ApprovalRuleCustomValidation to read.
        /// </summary>
        private bool newVersionDialogPopup;
        private bool newVersionConfirmed;
        private bool isNewVersion;
        /// <summary>
        /// Set only by Update around its nested Create call. While it is true, Create skips the
        /// add-permission check, CanInsert returns true, and newly created steps inherit the flag.
        /// </summary>
        private Boolean ignoreAddPermissionForCompany = false;
        /// <summary>
        /// Status given to the new revision in Update; the parent is archived only when this is
        /// Current.
        /// </summary>
        private ApprovalRule.StatusOfRule newVersionStatus;
        #endregion

        #region Enumerators
        public enum Application
        {
            VelneNix = 1,
            StockRoom = 2,
            AssetManager = 3,
            FleetManager = 4,
            Shared = 5,
            WorksOrder = 6,
            AccountsPayable = 7
        }

        public enum StatusOfRule
        {
            NotFinished = 1,
            Current = 2,
            Archived = 3,
            All = 4
        }

        /// <summary>
        /// Outcome of Create, Update, Archive and ApprovalRuleCustomValidation. Update returns
        /// NewVersion when a new revision still needs confirmation.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success,
            ZeroThresholdExist,
            NewVersion
        }

        /// <summary>
        /// Enumerator for the Approval Rule Process type - automatic or manual
        /// </summary>
        public enum ApprovalProcessType
        {
            Manual = 1,
            Automatic = 2,
        };

        public enum ApprovalRuleObject
        {
            PurchaseOrder = 1,
            Supplier = 2,
            Department = 3,
            StockRequisition = 4,
            AssetAssignment = 5,
            FleetAssignment = 6,
            WorksOrder = 7,
            Invoice = 8
        }
        #endregion

        #region Private Static variables
        /// <summary>
        /// Named queries and their parameter names handed to the base Load; each Filter case pairs
        /// one query name with its parameter names.
        /// </summary>
        private const String LIMIT_FILTER_NAME = "ByLimit";
        private const String LIMIT_FILTER_THRESHOLD = "ByThreshold";
        private const String FILTER_BY_NAME = "ByName";
        private const String FILTER_LIMIT = "Limit";
        private const String FILTER_THRESHOLD = "Threshold";
        private const String FILTER_NAME = "Name";
        private const String FILTER_NOT_ID = "NotId";
        private const String BY_GUID = "ByGuid";
        private const String FILTER_GUID = "Guid";
        #endregion

        #region Enumerators
        public enum ApprovalRuleType
        {
            NotSet = -1,
            Financial = 0,
            Material = 1,
            Capital = 2,
            Generic = 3
        }

        /// <summary>
        /// Chooses which named query Load runs when the id is zero. An unset field holds ByLimit,
        /// the enum's zero value.
        /// </summary>
        public enum Filter
        {
            ByLimit,
            ByThreshold,
            ByGuid,
            ByName
        };
        #endregion

        #region Properties

        public Int32 Id
        {
            get { return id; }
            set { id = value; }
        }

        public ApprovalRule.Application ApplicationId
        {
            get { return applicationId; }
            set { applicationId = value; }
        }

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        public Nullable<Int32> EditParentRuleId
        {
            get { return editParentRuleId; }
            set { editParentRuleId = value; }
        }

        public Nullable<Int32> DepartmentId
        {
            get { return departmentId; }
            set { departmentId = value; }
        }

        public Decimal Threshold
        {
            get { return threshold; }
            set { threshold = value; }
        }

        public Boolean IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public Boolean IsDelete
        {
            get { return isDelete; }
            set { isDelete = value; }
        }

        public Nullable<Int32> EditByUserId
        {
            get { return editByUserId; }
            set { editByUserId = value; }
        }

        /// <summary>
        /// Reading a stored zero rewrites it to 1, so a new rule saves as revision 1 unless Create
        /// finds an earlier revision and sets the last revision plus one.
        /// </summary>
        public Int32 EditRevisionNumber
        {
            get
            {
                if (editRevisionNumber == 0) editRevisionNumber = 1;
                return editRevisionNumber;
            }
            set { editRevisionNumber = value; }
        }

        public ApprovalRule.StatusOfRule Status
        {
            get { return status; }
            set { status = value; }
        }

        public String DepartmentName
        {
            get { return departmentName; }
            set { departmentName = value; }
        }

        public Int32 NumberOfRequiredApprovers
        {
            get { return numberOfRequiredApprovers; }
        }

        public Int32 NumberOfSteps
        {
            get { return numberOfSteps; }
        }

        public Int32? EditChildRuleId
        {
            get { return editChildRuleId; }
            set { editChildRuleId = value; }
        }

        public ApprovalProcessType ProcessType
        {
            get { return processType; }
            set { processType = value; }
        }

        public int LastEditRevisionNumber
        {
            get { return lastEditRevisionNumber; }
            set { lastEditRevisionNumber = value; }
        }

        public Boolean NewVersionDialogPopup
        {
            get { return newVersionDialogPopup; }
            set { newVersionDialogPopup = value; }
        }

        public Boolean NewVersionConfirmed
        {
            get { return newVersionConfirmed; }
            set { newVersionConfirmed = value; }
        }

        public Boolean IsNewVersion
        {
            get { return isNewVersion; }
            set { isNewVersion = value; }
        }

        public ApprovalRule.ApprovalRuleObject ApprovalRuleObjectId
        {
            get { return objectId; }
            set { objectId = value; }
        }

        public string DepartmentCode
        {
            get { return departmentCode; }
        }

        public string CompanyCode
        {
            get { return companyCode; }
        }

        public ApprovalRule.StatusOfRule NewVersionStatus
        {
            get { return newVersionStatus; }
            set { newVersionStatus = value; }
        }

        public String DeafultName
        {
            get { return Local.GetString("Admin", "SimpleApprovalRule_DefaultName"); }
        }
        #endregion

        public System.Guid Guid { get => guid; set => guid = value; }

        #region Local objects
        public Department Department
        {
            get { return department; }
            set { department = value; }
        }

        public ApprovalRuleStep ApprovalRuleStep
        {
            get { return approvalRuleStep; }
            set { approvalRuleStep = value; }
        }

        public User EditByUser
        {
            get { return editByUser; }
            set { editByUser = value; }
        }

        /// <summary>
        /// createdById comes from the audit base. The user object is built on first read only when
        /// that id is non-zero and is not loaded here; LoadLinkedData loads it. The setter reads
        /// value.Id, so it needs a non-null user.
        /// </summary>
        public User CreatedByUser
        {
            get
            {
                if (createdByUser == null && createdById != 0) createdByUser = new User(createdById);
                return createdByUser;
            }
            set { createdById = value.Id; createdByUser = value; }
        }

        /// <summary>
        /// Built on first read for a stored rule, filtered by this rule's id but not loaded;
        /// LoadLinkedData and IsNewVersionOfRule call Load. For an unsaved rule it stays null
        /// unless assigned, and ApprovalRuleCustomValidation rejects a null list.
        /// </summary>
        public ApprovalRuleStepCollection ApprovalRuleSteps
        {
            get
            {
                if (approvalRuleSteps == null && Id != 0) approvalRuleSteps = new ApprovalRuleStepCollection(ApprovalRuleStepCollection.Filter.ByRule, id);
                return approvalRuleSteps;
            }
            set { approvalRuleSteps = value; }
        }
        #endregion

        #region Builders
        public ApprovalRule() : base() { }

        /// <summary>
        /// Sets only the key; nothing is read until Load.
        /// </summary>
        public ApprovalRule(Int32 id)
        {
            this.id = id;
        }

        /// <summary>
        /// Routes through the filter constructor, so Load runs the ByGuid query because id stays
        /// zero.
        /// </summary>
        public ApprovalRule(Guid guid) : this(Filter.ByGuid, (object)guid) { }

        /// <summary>
        /// The argument count is checked only when Load runs.
        /// </summary>
        public ApprovalRule(Filter filter, params object[] args)
            : this()
        {
            this.filter = filter;
            this.args = args;
        }
        #endregion

        #region Private filtering options object
        private Filter filter;
        private object[] args;
        #endregion

        #region Public methods

        /// <summary>
        /// A non-zero id loads by key and ignores filter and args. Otherwise the filter picks a
        /// named query, and each case throws when the argument count is wrong. The final return
        /// false is reached only for a filter value outside the four cases.
        /// </summary>
        public override bool Load()
        {
            if (id != 0)
                return base.Load();
            else
            {
                List<KeyValuePair<string, object>> filters = new List<KeyValuePair<string, object>>();
                switch (filter)
                {
                    case Filter.ByLimit:
                        {
                            if (args.Length != 1) { throw new Exception("Wrong number of parameters!"); }

                            filters.Add(new KeyValuePair<string, object>(FILTER_LIMIT, args[0]));

                            return Load(LIMIT_FILTER_NAME, filters.ToArray());
                        }

                    case Filter.ByThreshold:
                        {
                            if (args.Length != 1) { throw new Exception("Wrong number of parameters!"); }

                            return Load(LIMIT_FILTER_THRESHOLD, new KeyValuePair<string, object>(FILTER_THRESHOLD, args[0]));
                        }

                    // ByName needs exactly two arguments: the name, and an id passed as NotId.
                    // ApprovalRuleCustomValidation passes this rule's own id there.
                    case Filter.ByName:
                        {
                            if (args.Length != 2) { throw new Exception("Wrong number of parameters!"); }

                            return Load(FILTER_BY_NAME, new KeyValuePair<string, object>(FILTER_NAME, args[0]), new KeyValuePair<string, object>(FILTER_NOT_ID, args[1]));
                        }

                    case Filter.ByGuid:
                        {
                            if (args.Length != 1) { throw new Exception("Wrong number of parameters!"); }

                            filters.Add(new KeyValuePair<string, object>(FILTER_GUID, args[0]));

                            return Load(BY_GUID, filters.ToArray());
                        }
                }
            }

            return false;
        }

        /// <summary>
        /// Loads the steps and the creator. Either is skipped when its getter returns null, which
        /// for steps means an unsaved rule and for the creator means no createdById.
        /// </summary>
        public override void LoadLinkedData()
        {
            if (ApprovalRuleSteps != null)
            {
                ApprovalRuleSteps.Load();
            }

            if (CreatedByUser != null) CreatedByUser.Load();
        }

        /// <summary>
        /// Runs in a fixed order: permission check, validation, revision lookup, Save, steps, then
        /// retiring other revisions. Validation replaces validationMessages with its own list,
        /// which is empty on success. SaveLinkedData relies on that, because it fails whenever the
        /// list holds any message.
        /// </summary>
        public ValidationResult Create(out List<String> validationMessages)
        {
            User currentUser = (User)User.CurrentUser;
            validationMessages = new List<String>();
            try
            {
                if (!this.ignoreAddPermissionForCompany)
                {
                    if (!currentUser.HasAddPermissionForCompany)
                    {
                        validationMessages.Add(Local.GetString("Admin", "ApprovalRule_NoPermissions_Message"));
                        return ValidationResult.NoPermissions;
                    }
                }

                if (ApprovalRuleCustomValidation(out validationMessages) != ValidationResult.Success) return ValidationResult.Error;

                // A rule with no parent becomes the next revision of the first rule returned by
                // the LastRevision query for this id, threshold, department, application and
                // object. For example, a returned revision 2 with id 17 gives revision 3 with
                // parent 17.
                if (EditParentRuleId == null)
                {
                    ApprovalRuleCollection approvalRules = new ApprovalRuleCollection(ApprovalRuleCollection.Filter.LastRevision, Id, Threshold, DepartmentId, ApplicationId, ApprovalRuleObjectId);

                    if (approvalRules.Load())
                    {
                        if (approvalRules.FirstOrDefault() != null)
                        {
                            EditRevisionNumber = approvalRules.First().EditRevisionNumber + 1;
                            EditParentRuleId = approvalRules.First().Id;
                        }
                    }
                }

                // The row is saved before the steps because SaveLinkedData stamps each new step
                // with this rule's id.
                if (!Save())
                {
                    validationMessages.Add(Local.GetString("Admin", "ApprovalRule_AddError_Message"));
                    return ValidationResult.Error;
                }

                if (!(SaveLinkedData(ref validationMessages)))
                {
                    validationMessages.Add(Local.GetString("Admin", "ApprovalRuleStep_EditError_Message"));
                    return ValidationResult.Error;
                }

                // Runs last, so other revisions are retired only after this rule and its steps
                // were stored.
                if (ArhiveAllVersions(out validationMessages) != ValidationResult.Success)
                {
                    validationMessages.Add(Local.GetString("Admin", "ApprovalRule_EditError_Message"));

                    return ValidationResult.Error;
                }

                return ValidationResult.Success;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                validationMessages.Add(Local.GetString("Admin", "ApprovalRule_AddError_Message"));

                return ValidationResult.Error;
            }
        }

        /// <summary>
        /// Loads the parent, or this rule itself when there is no parent, to decide whether the
        /// edit becomes a new revision.
        /// </summary>
        public ValidationResult Update(out List<String> validationMessages)
        {
            User currentUser = (User)User.CurrentUser;
            validationMessages = new List<String>();
            try
            {
                if (!Exists) validationMessages.Add(Local.GetString("Admin", "ApprovalRule_NoExists_Message"));

                if (!currentUser.HasEditPermissionForCompany)
                {
                    validationMessages.Add(Local.GetString("Admin", "ApprovalRule_NoPermissions_Message"));

                    return ValidationResult.NoPermissions;
                }


                var parentRule = new ApprovalRule(editParentRuleId ?? Id);
                parentRule.Load();
                // The parent keeps NotFinished; otherwise its in-memory status takes this rule's
                // status. That makes IsNewVersionOfRule's both-Current check depend on this rule's
                // status alone. Nothing about the parent is saved unless it is archived below.
                parentRule.Status = (parentRule.Status == StatusOfRule.NotFinished) ? parentRule.Status : Status;

                // A rule that has a parent and is not Current is always treated as a new version.
                // Otherwise IsNewVersionOfRule compares process type and steps with the parent.
                this.IsNewVersion = ((this.EditParentRuleId != null && this.status != StatusOfRule.Current) || IsNewVersionOfRule(parentRule));

                if (ApprovalRuleCustomValidation(out validationMessages) != ValidationResult.Success) return ValidationResult.Error;

                // Only a Current rule can branch into a new revision; any other status updates in
                // place.
                if (this.Status == StatusOfRule.Current)
                {
                    if (isNewVersion)
                    {
                        // Zeroing id makes the later Create insert a new row, and setting
                        // EditParentRuleId makes Create skip its own revision lookup. Example: a
                        // parent whose last revision is 3 gives revision 4. Department,
                        // application and object are overwritten from the parent, so edits to them
                        // are dropped here.
                        this.id = 0;
                        this.departmentId = parentRule.departmentId;
                        this.editRevisionNumber = parentRule.lastEditRevisionNumber + 1;
                        this.editByUserId = currentUser.Id;
                        this.EditParentRuleId = parentRule.Id;
                        this.Status = this.NewVersionStatus;
                        this.ApplicationId = parentRule.ApplicationId;
                        this.ApprovalRuleObjectId = parentRule.ApprovalRuleObjectId;

                        // Without confirmation nothing is written: the popup flag is raised and
                        // NewVersion is returned, and a later call with NewVersionConfirmed set
                        // takes this branch. The parent is archived before the new row is created
                        // only when the new revision is to be Current.
                        if (newVersionConfirmed)
                        {
                            if (this.Status == StatusOfRule.Current)
                            {
                                parentRule.Status = StatusOfRule.Archived;

                                if (parentRule.Archive(out validationMessages) != ValidationResult.Success)
                                {
                                    return ValidationResult.Error;
                                }
                            }

                            // Lifts the add-permission requirement for the nested Create and its
                            // steps. It is reset on both outcomes.
                            this.ignoreAddPermissionForCompany = true;

                            if (Create(out validationMessages) == ValidationResult.Success)
                            {
                                this.ignoreAddPermissionForCompany = false;
                                newVersionDialogPopup = false;

                                return ValidationResult.Success;
                            }
                            else
                            {
                                this.ignoreAddPermissionForCompany = false;
                                return ValidationResult.Error;
                            }
                        }
                        else
                        {
                            newVersionDialogPopup = true;
                            return ValidationResult.NewVersion;
                        }
                    }
                }

                // In-place path: update the row, then the steps, then retire other revisions, in
                // the same order as Create.
                if (!Update())
                {
                    validationMessages.Add(Local.GetString("Admin", "ApprovalRule_EditError_Message"));

                    return ValidationResult.Error;
                }

                if (!(SaveLinkedData(ref validationMessages)))
                {
                    validationMessages.Add(Local.GetString("Admin", "ApprovalRule_EditError_Message"));

                    return ValidationResult.Error;
                }

                if (ArhiveAllVersions(out validationMessages) != ValidationResult.Success)
                {
                    validationMessages.Add(Local.GetString("Admin", "ApprovalRule_EditError_Message"));

                    return ValidationResult.Error;
                }
                return ValidationResult.Success;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                validationMessages.Add(Local.GetString("Admin", "ApprovalRule_EditError_Message"));
                return ValidationResult.Error;
            }
        }

        /// <summary>
        /// Soft-deletes the row, keeping it with IsActive false, IsDelete true and status Archived,
        /// then archives each step. LoadLinkedData runs after the update so the steps collection is
        /// loaded before the loop. Each step's Archive replaces validationMessages, so on failure
        /// only that step's messages remain.
        /// </summary>
        public ValidationResult Archive(out List<String> validationMessages)
        {
            validationMessages = new List<String>();
            User currentUser = (User)User.CurrentUser;
            try
            {
                if (!Exists) validationMessages.Add(Local.GetString("Admin", "ApprovalRule_NoExists_Message"));

                if (!currentUser.HasDeletePermissionForCompany)
                {
                    validationMessages.Add(Local.GetString("Admin", "ApprovalRule_NoPermissions_Message"));

                    return ValidationResult.NoPermissions;
                }

                IsActive = false;
                IsDelete = true;
                Status = StatusOfRule.Archived;

                if (!Update())
                {
                    validationMessages.Add(Local.GetString("Admin", "ApprovalRule_EditError_Message"));
                    return ValidationResult.Error;
                }

                LoadLinkedData();
                foreach (ApprovalRuleStep rStep in ApprovalRuleSteps)
                {
                    if (rStep.Archive(out validationMessages) != ApprovalRuleStep.ValidationResult.Success)
                        return ValidationResult.Error;
                }

                return ValidationResult.Success;
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                validationMessages.Add(Local.GetString("Admin", "ApprovalRule_EditError_Message"));

                return ValidationResult.Error;
            }
        }
        #endregion

        #region Local private methods

        /// <summary>
        /// Reconciles this rule's stored steps with the in-memory ApprovalRuleSteps, matching them
        /// by step id. It returns true only when validationMessages is still empty at the end, so
        /// it must be entered with an empty list. Any message a step reports, even on success,
        /// makes it return false.
        /// </summary>
        private Boolean SaveLinkedData(ref List<String> validationMessages)
        {
            if (ApprovalRuleSteps != null)
            {
                ApprovalRuleStepCollection existingApprovalRuleSteps = new ApprovalRuleStepCollection(ApprovalRuleStepCollection.Filter.ByRule, id);

                // A stored step missing from the in-memory list is deleted only in the Advanced
                // approval type, and only for an active rule that is not Archived. Otherwise it is
                // left alone.
                if (existingApprovalRuleSteps.Load())
                {
                    foreach (ApprovalRuleStep step in existingApprovalRuleSteps)
                    {
                        step.Load();
                        if (!ApprovalRuleSteps.Any(a => a.Id == step.Id)
                            && ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.SelectedApprovalType == ApplicationSettings.ApprovalType.Advanced
                            && Status != StatusOfRule.Archived
                            && IsActive)
                            step.Delete();
                    }
                }

                foreach (ApprovalRuleStep step in this.ApprovalRuleSteps)
                {
                    // A step whose id is not among this rule's stored steps is inserted as new
                    // under this rule: its id is cleared and its rule id set. Steps carried over
                    // from a parent become copies owned by the new revision this way.
                    if (!existingApprovalRuleSteps.Any(a => a.Id == step.Id))
                    {
                        step.RuleId = id;
                        step.Id = 0;
                        step.IgnoreAddPermissionForCompany = ignoreAddPermissionForCompany;

                        List<String> stepMessages;
                        ApprovalRuleStep.ValidationResult stepResult = step.Create(out stepMessages);
                        validationMessages.AddRange(stepMessages);
                        if (stepResult != ApprovalRuleStep.ValidationResult.Success) validationMessages.Add(Local.GetString("Admin", "User_UserLimitByDepartment_Message"));
                    }
                    else
                    {
                        List<String> stepMessages;
                        if (step.Id != 0)
                        {
                            ApprovalRuleStep.ValidationResult stepResult = step.Update(out stepMessages);
                            validationMessages.AddRange(stepMessages);
                            if (stepResult != ApprovalRuleStep.ValidationResult.Success) validationMessages.Add(Local.GetString("Admin", "User_UserLimitByDepartment_Message"));
                        }
                    }
                }
            }

            return validationMessages.Count == 0;
        }

        /// <summary>
        /// Stops at the first failed check with a single message. The checks run in this order:
        /// steps present, then uniqueness, then, in the Advanced approval type only, per-step user
        /// checks and the purchase-order last-step rule.
        /// </summary>
        public ValidationResult ApprovalRuleCustomValidation(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // A null step list always fails; an empty one fails unless the rule is Archived.
            if (ApprovalRuleSteps == null || (ApprovalRuleSteps.Count == 0 && !(Status == StatusOfRule.Archived)))
            {
                validationMessages.Add(Local.GetString("Admin", "ApprovalRuleStep_AtLeastOne"));
                return ValidationResult.Error;
            }

            // Queries for rules by threshold and department for this id, application and object.
            // The result is used only outside AccountsPayable.
            var thrs = new ApprovalRuleCollection(ApprovalRuleCollection.Filter.ByThresholdAndDepartment, Id, Threshold, DepartmentId, ApplicationId, ApprovalRuleObjectId);
            var existThreshold = thrs.Load();
            ApprovalRule parentRule = null;
            if (editParentRuleId != null)
            {
                parentRule = new ApprovalRule(editParentRuleId ?? 0);
                parentRule.Load();
            }
            // True when a stored rule's status differs from its parent's, such as a revision
            // moving from NotFinished to Current. Such a change is not reported as a duplicate.
            bool isStatusChanged = parentRule != null && (parentRule.Status != Status && id != 0);

            // AccountsPayable rules are checked by name instead, and the ByName query is given
            // this rule's id as NotId.
            if (ApplicationId == Application.AccountsPayable)
            {
                ApprovalRule ruleByName = new ApprovalRule(ApprovalRule.Filter.ByName, Name, Id);
                if (ruleByName.Load())
                {
                    validationMessages.Add(Local.GetString("Admin", "RULE_NAME_EXIST_ERROR"));
                    return ValidationResult.Error;
                }
            }
            else
            {
                // The clause on id and new version is false only for an unsaved rule marked as a
                // new version, so such a revision may share the threshold of the rule it replaces.
                // Example: Id 0 with IsNewVersion true passes, while Id 0 without it fails when a
                // match exists.
                if (existThreshold
                    && Status != StatusOfRule.Archived
                    && ((Id == 0 && !IsNewVersion) || (Id != 0 && IsNewVersion) || (!IsNewVersion && Id != 0))
                    && !isStatusChanged)
                {
                    validationMessages.Add(Local.GetString("Admin", "RULE_EXIST_ERROR"));
                    return ValidationResult.Error;
                }
            }

            if (ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.SelectedApprovalType == ConfigurationManagement.ApplicationSettings.ApprovalType.Advanced)
            {
                foreach (ApprovalRuleStep step in ApprovalRuleSteps)
                {
                    // Each step needs at least one user entry unless the rule is Archived; a null
                    // user list always fails.
                    if (step.ApprovalRuleStepUsers == null || (step.ApprovalRuleStepUsers.Count == 0 && !(Status == StatusOfRule.Archived)))
                    {
                        validationMessages.Add(Local.GetString("Admin", "ApprovalRuleStepUser_AtLeastOne"));
                        return ValidationResult.Error;
                    }

                    // Automatic process: every entry must have a UserId, and the required count
                    // must equal the entry count. For example, 3 users with 2 required fails.
                    if (processType.ToString() == ApprovalProcessType.Automatic.ToString())
                    {
                        foreach (ApprovalRuleStepUser user in step.ApprovalRuleStepUsers)
                        {
                            if (!user.UserId.HasValue)
                            {
                                validationMessages.Add(String.Format(Local.GetString("Admin", "ApprovalRule_ALL_Validation_Error")));
                                return ValidationResult.Error;
                            }
                        }

                        if (step.NumberOfRequiredApprovers != step.ApprovalRuleStepUsers.Count())
                        {
                            validationMessages.Add(Local.GetString("Admin", "PROCESSTYPE_COMPARING_FIELDS_ERROR"));
                            return ValidationResult.Error;
                        }
                    }
                    else
                    {
                        // Manual process: requiring more approvers than there are entries fails
                        // only when every entry has a UserId. For example, 3 required with 2 named
                        // users fails, while 3 required with one entry lacking a UserId passes.
                        if (step.NumberOfRequiredApprovers > step.ApprovalRuleStepUsers.Count() && step.ApprovalRuleStepUsers.FirstOrDefault(a => !a.UserId.HasValue) == null)
                        {
                            validationMessages.Add(Local.GetString("Admin", "NumberOfApprovers"));
                            return ValidationResult.Error;
                        }
                    }

                    // Grouping by UserId catches duplicates: users 5, 5 and 7 give 3 entries but
                    // only 2 groups. Entries without a UserId fall into one group, so two of them
                    // also count as duplicates.
                    if (step.ApprovalRuleStepUsers.Count() != step.ApprovalRuleStepUsers.GroupBy(model => model.UserId).Count())
                    {
                        validationMessages.Add(String.Format(Local.GetString("Admin", "ApprovalRule_DuplicateUser_Error")));
                        return ValidationResult.Error;
                    }
                }

                // A purchase order rule must end with a Generic (plain approval) step. The last step is taken
                // from the collection's current order.
                if (ApprovalRuleSteps.Any() && ApprovalRuleObjectId == ApprovalRuleObject.PurchaseOrder && ApprovalRuleSteps.Last().StepType != ApprovalRuleType.Generic)
                {
                    validationMessages.Add(Local.GetString("Admin", "ApprovalRuleStep_LastStepRequired"));
                    return ValidationResult.Error;
                }
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Compares only when both rules are Current; otherwise returns false. In the Advanced
        /// approval type, a new version results from any difference in process type or step count,
        /// or, position by position, in step id, type, required approvers or user count, so
        /// reordering steps counts too. Otherwise only the total of required approvers matters:
        /// parent steps of 2 and 1 against a single step of 3 both sum to 3, so no new version.
        /// </summary>
        internal Boolean IsNewVersionOfRule(ApprovalRule previousApprovalRule)
        {
            if (ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.SelectedApprovalType == ConfigurationManagement.ApplicationSettings.ApprovalType.Advanced
                && Status == StatusOfRule.Current && previousApprovalRule.Status == StatusOfRule.Current)
            {
                if (ProcessType != previousApprovalRule.ProcessType) return true;
                // The parent's steps are loaded before comparing, and each parent step's users are
                // loaded just before their count is read.
                previousApprovalRule.ApprovalRuleSteps.Load();

                if (previousApprovalRule.ApprovalRuleSteps.Count != ApprovalRuleSteps.Count) return true;

                for (int i = 0; i < previousApprovalRule.ApprovalRuleSteps.Count; i++)
                {
                    if (previousApprovalRule.ApprovalRuleSteps[i].Id != ApprovalRuleSteps[i].Id) return true;
                    if (previousApprovalRule.ApprovalRuleSteps[i].StepType != ApprovalRuleSteps[i].StepType) return true;
                    if (previousApprovalRule.ApprovalRuleSteps[i].NumberOfRequiredApprovers != ApprovalRuleSteps[i].NumberOfRequiredApprovers) return true;

                    previousApprovalRule.ApprovalRuleSteps[i].LoadLinkedData();

                    if (previousApprovalRule.ApprovalRuleSteps[i].ApprovalRuleStepUsers.Count != ApprovalRuleSteps[i].ApprovalRuleStepUsers.Count) return true;
                }
            }

            else if (ConfigurationManagement.PcApplicationSettings.Instance.ApplicationSettings.SelectedApprovalType != ConfigurationManagement.ApplicationSettings.ApprovalType.Advanced
                && Status == StatusOfRule.Current && previousApprovalRule.Status == StatusOfRule.Current)
            {
                previousApprovalRule.LoadLinkedData();
                if (previousApprovalRule.ApprovalRuleSteps.Sum(a => a.NumberOfRequiredApprovers) != ApprovalRuleSteps.Sum(a => a.NumberOfRequiredApprovers)) return true;
            }

            return false;
        }

        /// <summary>
        /// Only a Current rule with a parent retires the others. Every rule returned for that
        /// parent, except this one, is loaded and archived. It stops at the first archive that
        /// fails, and the out list then holds that rule's messages.
        /// </summary>
        internal ValidationResult ArhiveAllVersions(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (Status == StatusOfRule.Current && (EditParentRuleId != null && EditParentRuleId != 0))
            {
                var versionsCollection = new QvApprovalRulesByParentCollection(EditParentRuleId ?? 0);
                if (versionsCollection.Load())
                {
                    foreach (var version in versionsCollection)
                    {
                        var tempRule = new ApprovalRule(version.Id);

                        // The id is compared before Load because the constructor already set it,
                        // so this rule itself is never loaded or archived.
                        if (tempRule.Id != this.Id && tempRule.Load())
                        {
                            if (tempRule.Archive(out validationMessages) != ValidationResult.Success) return ValidationResult.Error;
                        }
                    }
                }
            }

            return ValidationResult.Success;
        }

        #endregion

        #region Customized Properties(Overridden base methods)

        /// <summary>
        /// System users pass every permission check; other users need the matching company
        /// permission.
        /// </summary>
        public override bool CanUpdate()
        {
            User user = User.CurrentUser as User;

            return user.IsSystem || user.HasEditPermissionForCompany;
        }

        public override bool CanDelete()
        {
            User user = User.CurrentUser as User;

            return user.IsSystem || user.HasDeletePermissionForCompany;
        }

        public override bool CanInsert()
        {
            User user = User.CurrentUser as User;

            // Also true while ignoreAddPermissionForCompany is set, which lets Update's new
            // revision be inserted by a user with edit but not add permission.
            return user.IsSystem || user.HasAddPermissionForCompany || ignoreAddPermissionForCompany == true;
        }
        #endregion
    }
}
