/*
 * Stores one approval rule for fleet imports: a threshold amount, the number of approvers and of
 * supplier approvers it requires, and active and deleted flags. An instance loads either by
 * primary key, when built with an id, or by a named filter with one argument, when built with a
 * Filter and its arguments. Create, Update and Archive each check the caller's permission first.
 * They then write the row inside a transaction context and roll back on a false result or an
 * exception. Each reports the outcome as a ValidationResult, with localized messages in the out
 * list; Archive is a soft delete that flips the flags and writes them through the update path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// How many approvers a fleet import needs above a threshold.
    /// </summary>
    [Table("stockroom.FleetImportApprovalRule")]
    public class FleetImportApprovalRule : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Constants

        /// <summary>
        /// Filter names passed to the base Load with one named parameter: Load pairs ByLimit with
        /// "Limit" and ByThreshold with "Threshold".
        /// </summary>
        private const string BY_LIMIT_FILTER = "ByLimit";
        private const string BY_THRESHOLD_FILTER = "ByThreshold";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsDeleted")]
        private bool isDeleted;
        [Column("NumberOfApproversRequired")]
        private int numberOfApproversRequired;
        [Column("NumberOfSupplierApproversRequired")]
        private int numberOfSupplierApproversRequired;
        [Column("Threshold")]
        private decimal threshold;
        /// <summary>
        /// Set only by the filter constructor and read only by Load when id is 0.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public FleetImportApprovalRule()
        {
        }

        public FleetImportApprovalRule(int id)
        {
            this.id = id;
        }

        public FleetImportApprovalRule(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int Id => id;

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public bool IsDeleted
        {
            get { return isDeleted; }
            set { isDeleted = value; }
        }

        public int NumberOfApproversRequired
        {
            get { return numberOfApproversRequired; }
            set { numberOfApproversRequired = value; }
        }

        public int NumberOfSupplierApproversRequired
        {
            get { return numberOfSupplierApproversRequired; }
            set { numberOfSupplierApproversRequired = value; }
        }

        public decimal Threshold
        {
            get { return threshold; }
            set { threshold = value; }
        }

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
                case Filter.ByLimit:
                    // Each filter takes exactly one argument. new
                    // FleetImportApprovalRule(Filter.ByLimit) leaves args empty, so Length is 0
                    // and this throws, and passing two arguments throws too; extra arguments are
                    // never ignored.
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_LIMIT_FILTER, new KeyValuePair<string, object>("Limit", args[0]));
                case Filter.ByThreshold:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_THRESHOLD_FILTER, new KeyValuePair<string, object>("Threshold", args[0]));
            }

            // Reached only for a Filter value outside the two cases, such as an integer cast to
            // Filter; no lookup is tried and the result is false.
            return false;
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            // The list is created before any check, so every return leaves the caller a non-null
            // list, which stays empty on success.
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetImportApprovalRule_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // The flags change on this object before the write. If Update fails and the
            // transaction is rolled back, the in-memory object still shows IsDeleted true and
            // IsActive false.
            IsDeleted = true;
            IsActive = false;
            // Tags the following Update with the Archive audit action rather than leaving the
            // action as it was.
            AuditAction = AuditableAction.Archive;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // A false result from Update is handled like a failure. The transaction is
                    // rolled back explicitly and the edit-error message is returned, with nothing
                    // logged.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetImportApprovalRule_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed here. Callers see only
                    // ValidationResult.Error and the generic edit-error message, never the
                    // exception itself.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetImportApprovalRule_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Create asks for insert permission, where Update and Archive ask for update
            // permission.
            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetImportApprovalRule_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Create writes through Save, where Update and Archive write through Update; a
                    // false result rolls back and returns the add-error message instead of the
                    // edit-error one.
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetImportApprovalRule_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetImportApprovalRule_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetImportApprovalRule_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Same transaction handling as Archive, but neither the flags nor the audit
                    // action are touched, so the properties are written as the caller left them.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetImportApprovalRule_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetImportApprovalRule_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// Picks the named lookup that Load uses when no id is set. ByLimit has value 0, so it is
        /// also the filter held by an instance built with either of the other constructors.
        /// </summary>
        public enum Filter
        {
            ByLimit,
            ByThreshold
        }

        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success,
            ZeroThresholdExist
        }
    }
}
