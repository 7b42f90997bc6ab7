/*
 * Records one per-instance result of an inventory job: its properties hold the error code,
 * message, parameters and validity, and Create writes the row inside a database transaction after
 * a permission check. Callers set the properties first, then call Create and read both the
 * returned ValidationResult and the localized messages it fills.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// The inventory job's result for an instance of a queued movement.
    /// </summary>
    [Table("stockroom.StockQueueInstanceTransactionLog")]
    public class StockQueueInstanceTransactionLog : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Key column, read through the setter-less Id property; within this class only the int
        /// constructor assigns it, and the parameterless constructor leaves it 0.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [Column("CreatedBy")]
        private int createdBy;
        [Column("ErrorCode")]
        private InventoryJobErrorCode errorCode;
        [Column("ErrorMessage")]
        private string errorMessage;
        [Column("ErrorParameters")]
        private string errorParameters;
        [Column("IsValid")]
        private bool isValid;
        [Column("StockItemInstanceInfoId")]
        private int stockItemInstanceInfoId;
        [Column("StockQueueTransactionLogId")]
        private int stockQueueTransactionLogId;

        #endregion

        #region Constructors

        public StockQueueInstanceTransactionLog()
        {
        }

        public StockQueueInstanceTransactionLog(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public int CreatedBy
        {
            get { return createdBy; }
            set { createdBy = value; }
        }

        public InventoryJobErrorCode ErrorCode
        {
            get { return errorCode; }
            set { errorCode = value; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        public string ErrorParameters
        {
            get { return errorParameters; }
            set { errorParameters = value; }
        }

        public bool IsValid
        {
            get { return isValid; }
            set { isValid = value; }
        }

        public int StockItemInstanceInfoId
        {
            get { return stockItemInstanceInfoId; }
            set { stockItemInstanceInfoId = value; }
        }

        public int StockQueueTransactionLogId
        {
            get { return stockQueueTransactionLogId; }
            set { stockQueueTransactionLogId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns NoPermissions with one message when CanInsert fails, before any transaction is
        /// opened; otherwise calls Save inside a transaction context and commits only when Save
        /// returns true. A false Save or any exception thrown inside the try rolls back and returns
        /// Error with the same AddError message, and an exception is also passed to the logger. The
        /// out list is always a new list, and it stays empty on Success.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockQueueInstanceTransactionLog_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // The using block disposes the context on every return path, after the commit or
            // rollback has already run.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockQueueInstanceTransactionLog_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockQueueInstanceTransactionLog_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// NoPermissions is an alias equal to NoPermission (both 0), so the two compare equal and
        /// can't both appear as case labels in one switch; Error is 1, Success is 2, and
        /// default(ValidationResult) is NoPermission.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success,
            NoPermissions = NoPermission
        }
    }
}
