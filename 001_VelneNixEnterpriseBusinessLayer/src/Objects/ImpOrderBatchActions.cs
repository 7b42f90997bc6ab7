/*
 * Holds one staged order-action row of a batch import, mapped to the ImpOrderBatchActions table,
 * and writes edits to it back. A caller sets ErrorMessage, IsValidated, Number or
 * PurchaseRequestOrderId and then calls Update. Update checks CanUpdate, runs the base Update
 * inside a transaction context and reports a ValidationResult, with localized messages from the
 * Admin resource group. IsValid has no setter and nothing in this class assigns it, so callers can
 * only read it.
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
    /// A staged order action row of a batch import.
    /// </summary>
    [Table("ImpOrderBatchActions")]
    public class ImpOrderBatchActions : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("ErrorMessage")]
        private string errorMessage;
        [VirtualColumn("IsValid")]
        private bool isValid;
        [Column("IsValidated")]
        private bool isValidated;
        [Column("Number")]
        private string number;
        [Column("PurchaseRequestOrderId")]
        private int? purchaseRequestOrderId;

        #endregion

        #region Constructors

        public ImpOrderBatchActions()
        {
        }

        public ImpOrderBatchActions(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        public bool IsValid => isValid;

        public bool IsValidated
        {
            get { return isValidated; }
            set { isValidated = value; }
        }

        public string Number
        {
            get { return number; }
            set { number = value; }
        }

        public int? PurchaseRequestOrderId
        {
            get { return purchaseRequestOrderId; }
            set { purchaseRequestOrderId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The message list is always a new, non-null list: empty on Success and holding exactly
        /// one message otherwise. A false return from the base Update and a thrown exception both
        /// roll the transaction back and give the same EditError message. Only the exception is
        /// logged.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Permission is checked before the transaction context is opened, so a refused caller
            // gets NoPermissions without any database work.
            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpOrderBatchActions_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpOrderBatchActions_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpOrderBatchActions_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// Declaration order gives NoPermissions 0, Error 1 and Success 2. IntegrationHistory
        /// declares its own ValidationResult in a different order, so the numbers of the two enums
        /// do not match.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }
    }
}
