/*
 * Holds one staged general ledger row for the ImpGeneralLedger table and saves edits to it.
 * Besides their Column mapping, the six imported fields carry ImportColumn attributes, each with a
 * number and a display-name resource key. The key, ErrorMessage and IsValidated carry none.
 * Update(out messages) checks CanUpdate, runs the inherited parameterless Update in a transaction
 * context, and commits only when that returns true.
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
    /// A staged general ledger row of a data import.
    /// </summary>
    [Table("ImpGeneralLedger")]
    public class ImpGeneralLedger : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// The first ImportColumn argument runs 1 to 6 but not in declaration order: Code 1,
        /// Description 2, CompanyCode 3, IsActive 4, IsArchive 5, ImpAction 6. The third argument,
        /// false, appears only on ImpAction, IsActive and IsArchive.
        /// </summary>
        [Column("Code"), ImportColumn(1, "SlImpGeneralLedger_Code_DisplayName")]
        private string code;
        [Column("CompanyCode"), ImportColumn(3, "SlImpGeneralLedger_CompanyCode_DisplayName")]
        private string companyCode;
        [Column("Description"), ImportColumn(2, "SlImpGeneralLedger_Description_DisplayName")]
        private string description;
        [Column("ErrorMessage")]
        private string errorMessage;
        [Column("ImpAction"), ImportColumn(6, "SlImpGeneralLedger_ImpAction_DisplayName", false)]
        private string impAction;
        [Column("IsActive"), ImportColumn(4, "SlImpGeneralLedger_IsActive_DisplayName", false)]
        private string isActive;
        [Column("IsArchive"), ImportColumn(5, "SlImpGeneralLedger_IsArchive_DisplayName", false)]
        private string isArchive;
        /// <summary>
        /// Virtual column without an ImportColumn attribute; this class never assigns it, and its
        /// property has no setter.
        /// </summary>
        [VirtualColumn("IsValid")]
        private bool isValid;
        [Column("IsValidated")]
        private bool isValidated;

        #endregion

        #region Constructors

        public ImpGeneralLedger()
        {
        }

        /// <summary>
        /// Sets only the key; the other fields stay null or false until set through the properties.
        /// </summary>
        public ImpGeneralLedger(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        public string CompanyCode
        {
            get { return companyCode; }
            set { companyCode = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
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

        public string IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public string IsArchive
        {
            get { return isArchive; }
            set { isArchive = value; }
        }

        public bool IsValid => isValid;

        public bool IsValidated
        {
            get { return isValidated; }
            set { isValidated = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// NoPermissions opens no transaction. Error follows a rollback after Update returned false
        /// or threw. Success follows a commit. The out list is empty on Success and holds exactly
        /// one message from the Admin resource group, keyed by this class name, otherwise.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpGeneralLedger_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Creating the context is not inside the try, so an exception there reaches the caller
            // instead of producing Error. The using block disposes the context on every path.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpGeneralLedger_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    // Commit runs only when the inherited Update returned true without throwing.
                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // Logs and swallows the exception; callers get the same edit-error message as
                    // for a false return.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpGeneralLedger_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// Nested per class with default values 0, 1 and 2; it cannot be used in place of another
        /// staging class's ValidationResult without a cast.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }
    }
}
