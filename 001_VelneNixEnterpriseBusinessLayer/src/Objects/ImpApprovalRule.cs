/*
 * Holds one staged approval rule row mapped to the ImpApprovalRule table and saves edits to it.
 * Each persisted field is tied to its column by attribute and exposed through a property. Nearly
 * all imported values, step numbers and threshold among them, are kept as raw strings, so nothing
 * is parsed or range-checked in this class. Update(out messages) first asks the inherited
 * CanUpdate for permission. It then runs the inherited parameterless Update inside a transaction
 * context, committing only when that returns true and rolling back otherwise. The outcome comes
 * back as the nested ValidationResult plus a list holding at most one localized message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A staged approval rule row of a data import.
    /// </summary>
    [Table("ImpApprovalRule")]
    public class ImpApprovalRule : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Primary key; only the int constructor assigns it, so an instance made with the
        /// parameterless constructor keeps 0 as far as this class's code goes.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [Column("Applicationid")]
        private int applicationid;
        [Column("Approver")]
        private string approver;
        [Column("CompanyCode")]
        private string companyCode;
        [Column("DepartmentCode")]
        private string departmentCode;
        [Column("DepartmentName")]
        private string departmentName;
        [Column("ErrorMessage")]
        private string errorMessage;
        [Column("ImpAction")]
        private string impAction;
        /// <summary>
        /// Mapped with VirtualColumn rather than Column, unlike IsValidated below. No code in this
        /// class assigns it, and its property has no setter.
        /// </summary>
        [VirtualColumn("IsValid")]
        private bool isValid;
        [Column("IsValidated")]
        private bool isValidated;
        [Column("NextRevisionNumber")]
        private string nextRevisionNumber;
        /// <summary>
        /// Stored as text like StepNumber and Threshold, so a value such as "two" is held
        /// unchanged; no conversion or check happens in this class.
        /// </summary>
        [Column("NumberOfRequiredApprovers")]
        private string numberOfRequiredApprovers;
        [Column("ObjectId")]
        private int objectId;
        [Column("ProcessType")]
        private string processType;
        [Column("RuleName")]
        private string ruleName;
        [Column("StepNumber")]
        private string stepNumber;
        [Column("StepType")]
        private string stepType;
        [Column("Threshold")]
        private string threshold;

        #endregion

        #region Constructors

        public ImpApprovalRule()
        {
        }

        /// <summary>
        /// Sets only the key; every other field stays at its default (null strings, 0, false) until
        /// assigned through the properties.
        /// </summary>
        public ImpApprovalRule(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read-only, so the key can only come from the int constructor.
        /// </summary>
        public int Id => id;

        public int Applicationid
        {
            get { return applicationid; }
            set { applicationid = value; }
        }

        public string Approver
        {
            get { return approver; }
            set { approver = value; }
        }

        public string CompanyCode
        {
            get { return companyCode; }
            set { companyCode = value; }
        }

        public string DepartmentCode
        {
            get { return departmentCode; }
            set { departmentCode = value; }
        }

        public string DepartmentName
        {
            get { return departmentName; }
            set { departmentName = value; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        public string ImpAction
        {
            get { return impAction; }
            set { impAction = value; }
        }

        /// <summary>
        /// Callers can read the virtual column value but cannot mark a row valid through this
        /// property.
        /// </summary>
        public bool IsValid => isValid;

        public bool IsValidated
        {
            get { return isValidated; }
            set { isValidated = value; }
        }

        public string NextRevisionNumber
        {
            get { return nextRevisionNumber; }
            set { nextRevisionNumber = value; }
        }

        public string NumberOfRequiredApprovers
        {
            get { return numberOfRequiredApprovers; }
            set { numberOfRequiredApprovers = value; }
        }

        public int ObjectId
        {
            get { return objectId; }
            set { objectId = value; }
        }

        public string ProcessType
        {
            get { return processType; }
            set { processType = value; }
        }

        public string RuleName
        {
            get { return ruleName; }
            set { ruleName = value; }
        }

        public string StepNumber
        {
            get { return stepNumber; }
            set { stepNumber = value; }
        }

        public string StepType
        {
            get { return stepType; }
            set { stepType = value; }
        }

        public string Threshold
        {
            get { return threshold; }
            set { threshold = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns NoPermissions without opening a transaction when CanUpdate is false; otherwise
        /// it returns Error or Success from the save. The out list is always a new list: empty on
        /// Success, and holding exactly one localized message from the Admin resource group on any
        /// other result.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpApprovalRule_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Creating the context sits outside the try, so an exception there is neither logged
            // nor turned into Error but reaches the caller. The using block disposes the context
            // on every return path.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Calls the inherited parameterless overload, which reports failure by
                    // returning false. That case rolls back and uses the same edit-error message
                    // as a thrown exception.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpApprovalRule_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    // Reached only when Update returned true and threw nothing.
                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // The exception is logged and not rethrown, so the caller sees only Error and
                    // the generic edit message. An exception thrown by Rollback itself would still
                    // escape.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpApprovalRule_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// Nested in this class, so it is a distinct type from the same-named enums of the other
        /// staging classes and cannot be exchanged with them without a cast. Members take the
        /// defaults 0, 1 and 2 in the order shown.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }
    }
}
