/*
 * Maps one ApprovalRuleStep row and keeps the step's approver list in line with storage. A step is
 * read by key or, through the ByNext filter, by five values keyed Application, ApprovalRuleObject,
 * DepartmentId, Amount and CurrentStepId. Create and Update each check a permission, open a
 * transaction context, write the step and then its approvers through SaveStepUsers, and roll both
 * back if either returns false or throws. Archive marks the step deleted and inactive and writes
 * only the step. The parent rule and the approver collection are built on first read from ruleId
 * and Id, and CanBeApprovedBy loads that collection to check a user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One step of an approval rule: who must approve, how many of them, and of which kind.
    /// </summary>
    [Table("ApprovalRuleStep")]
    public class ApprovalRuleStep : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Constants

        /// <summary>
        /// Query name that Load pairs with the five ByNext parameters.
        /// </summary>
        private const string BY_NEXT_FILTER = "ByNext";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Cache for the parent rule; ruleId is the stored key it is built from.
        /// </summary>
        private ApprovalRule approvalRule;
        /// <summary>
        /// This and the other VirtualColumn fields back read-only properties, and no code in this
        /// class assigns them.
        /// </summary>
        [VirtualColumn("ApprovalRuleName")]
        private string approvalRuleName;
        private ApprovalRuleStepUserCollection approvalRuleStepUsers;
        [VirtualColumn("DepartmentName")]
        private string departmentName;
        [Column("Description")]
        private string description;
        [VirtualColumn("EditRevisionNumber")]
        private int editRevisionNumber;
        [Column("IgnoreAddPermissionForCompany")]
        private bool ignoreAddPermissionForCompany;
        [Column("IsActive")]
        private bool? isActive;
        [Column("IsDeleted")]
        private bool? isDeleted;
        [Column("NumberOfRequiredApprovers")]
        private int numberOfRequiredApprovers;
        [VirtualColumn("ProcessType")]
        private ApprovalRule.ApprovalProcessType processType;
        [Column("RuleId")]
        private int ruleId;
        [Column("StepNumber")]
        private int stepNumber;
        [Column("StepType")]
        private ApprovalRule.ApprovalRuleType stepType;
        [VirtualColumn("Threshold")]
        private decimal threshold;
        /// <summary>
        /// Set only by the filter constructor. ByNext is the only member, so it is also the
        /// default.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public ApprovalRuleStep()
        {
        }

        public ApprovalRuleStep(int id)
        {
            this.id = id;
        }

        public ApprovalRuleStep(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Unlike most keys, Id is settable. The approver collection captures Id when first built,
        /// so a later change does not move an already built collection.
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Built on first read from ruleId when it is nonzero, then cached. Assigning RuleId
        /// directly does not replace an already cached rule, so assign through this property to
        /// keep the two together.
        /// </summary>
        public ApprovalRule ApprovalRule
        {
            get
            {
                if (approvalRule == null && ruleId != 0)
                {
                    approvalRule = new ApprovalRule(ruleId);
                }

                return approvalRule;
            }
            set
            {
                // Example: assigning a rule whose Id is 7 sets ruleId to 7. Assigning null sets it
                // to 0, so later reads return null.
                ruleId = value?.Id ?? 0;
                approvalRule = value;
            }
        }

        public string ApprovalRuleName => approvalRuleName;

        /// <summary>
        /// The system user, or one of the step's approvers, may decide at this step.
        /// </summary>
        public bool CanBeApprovedBy(User user)
        {
            // A system user passes without reading the approvers.
            if (user.IsSystem)
            {
                return true;
            }

            // The collection is null while Id is 0, so a non-system user can only be checked on a
            // stored step. The user must also not be null. Load runs on every call.
            ApprovalRuleStepUsers.Load();
            // A single approver whose UserId matches is enough; NumberOfRequiredApprovers is not
            // consulted here.
            return ApprovalRuleStepUsers.Any(stepUser => stepUser.UserId == user.Id);
        }

        public ApprovalRuleStepUserCollection ApprovalRuleStepUsers
        {
            get
            {
                // Built only when Id is nonzero; once built or assigned, the same instance is
                // returned.
                if (approvalRuleStepUsers == null && Id != 0)
                {
                    approvalRuleStepUsers = new ApprovalRuleStepUserCollection(ApprovalRuleStepUserCollection.Filter.ByApprovalRuleStep, Id);
                }

                return approvalRuleStepUsers;
            }
            set { approvalRuleStepUsers = value; }
        }

        public string DepartmentName => departmentName;

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public int EditRevisionNumber => editRevisionNumber;

        public bool IgnoreAddPermissionForCompany
        {
            get { return ignoreAddPermissionForCompany; }
            set { ignoreAddPermissionForCompany = value; }
        }

        public bool? IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public bool? IsDeleted
        {
            get { return isDeleted; }
            set { isDeleted = value; }
        }

        public int NumberOfRequiredApprovers
        {
            get { return numberOfRequiredApprovers; }
            set { numberOfRequiredApprovers = value; }
        }

        public ApprovalRule.ApprovalProcessType ProcessType => processType;

        public int RuleId
        {
            get { return ruleId; }
            set { ruleId = value; }
        }

        public int StepNumber
        {
            get { return stepNumber; }
            set { stepNumber = value; }
        }

        public ApprovalRule.ApprovalRuleType StepType
        {
            get { return stepType; }
            set { stepType = value; }
        }

        public decimal Threshold => threshold;

        #endregion

        #region Methods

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
                case Filter.ByNext:
                    // Exactly five arguments are accepted, in the order application, approval rule
                    // object, department id, amount and current step id. Any other count throws.
                    if (args.Length != 5) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_NEXT_FILTER, new KeyValuePair<string, object>("Application", args[0]), new KeyValuePair<string, object>("ApprovalRuleObject", args[1]), new KeyValuePair<string, object>("DepartmentId", args[2]), new KeyValuePair<string, object>("Amount", args[3]), new KeyValuePair<string, object>("CurrentStepId", args[4]));
            }

            // Reached only by a filter value that has no case above.
            return false;
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ApprovalRuleStep_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Only the step row is rewritten; its approvers are not touched by Archive.
            IsDeleted = true;
            IsActive = false;
            AuditAction = AuditableAction.Archive;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ApprovalRuleStep_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ApprovalRuleStep_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ApprovalRuleStep_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // The || short-circuits, so approvers are written only after Save succeeds,
                    // and a failure in either rolls back both. Each approver call replaces the
                    // message list through its out parameter. After a failure the list therefore
                    // holds that approver's messages followed by the add-error message.
                    if (!Save() || !SaveStepUsers(ref validationMessages))
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ApprovalRuleStep_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ApprovalRuleStep_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ApprovalRuleStep_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Same ordering as Create: approvers are written only after the step update
                    // succeeds, under the same transaction.
                    if (!Update() || !SaveStepUsers(ref validationMessages))
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ApprovalRuleStep_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ApprovalRuleStep_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public override void LoadLinkedData()
        {
            // The null-conditional is needed because the collection is null for a step with Id 0.
            ApprovalRuleStepUsers?.Load();
        }

        /// <summary>
        /// Stores the step's approvers as they stand in memory: stored ones no longer listed are
        /// deleted, new ones (and those carried over from another step) are inserted under this
        /// step, the others updated.
        /// </summary>
        private bool SaveStepUsers(ref List<string> validationMessages)
        {
            // A null collection means the approvers were never read or assigned, so the stored
            // ones are left as they are.
            if (approvalRuleStepUsers == null)
            {
                return true;
            }

            // A separate collection freshly read for this step, compared against the in-memory
            // list.
            var stored = new ApprovalRuleStepUserCollection(ApprovalRuleStepUserCollection.Filter.ByApprovalRuleStep, Id);
            stored.Load();
            // ToList snapshots the rows to remove before any delete runs. Example: stored Ids {3,
            // 5} and in-memory Ids {5, 0} give a delete of 3, an update of 5 and a create for the
            // new one.
            foreach (ApprovalRuleStepUser storedUser in stored.Where(storedUser => !approvalRuleStepUsers.Any(stepUser => stepUser.Id == storedUser.Id)).ToList())
            {
                // The first delete that does not succeed stops the save; the caller then rolls the
                // transaction back.
                if (storedUser.Delete(out validationMessages) != ApprovalRuleStepUser.ValidationResult.Success)
                {
                    return false;
                }
            }

            foreach (ApprovalRuleStepUser stepUser in approvalRuleStepUsers)
            {
                ApprovalRuleStepUser.ValidationResult result;
                // Matching is by Id against the stored rows, so an approver carrying an Id from
                // another step falls to the else branch.
                if (stored.Any(storedUser => storedUser.Id == stepUser.Id))
                {
                    result = stepUser.Update(out validationMessages);
                }
                else
                {
                    // The Id is cleared and the approver is tied to this step, taking this step's
                    // IgnoreAddPermissionForCompany before Create.
                    stepUser.Id = 0;
                    stepUser.ApprovalRuleStepId = Id;
                    stepUser.IgnoreAddPermissionForCompany = IgnoreAddPermissionForCompany;
                    result = stepUser.Create(out validationMessages);
                }

                // Stops at the first approver whose Update or Create does not succeed, leaving
                // later approvers unwritten.
                if (result != ApprovalRuleStepUser.ValidationResult.Success)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        public enum ValidationResult
        {
            NoPermissions,
            AlreadyExist,
            Error,
            Success
        }

        public enum Filter
        {
            ByNext
        }
    }
}
