/*
 * Maps one row of the stockroom table that records a result per queue document. The row holds a
 * typed error code with message and parameters, a validity flag, the group GUID, the main-document
 * flag, and the object type and id. The document type and action are kept as plain ints rather
 * than the enums StockQueueDocument uses, so code on either side casts them. Values are set
 * through properties, and Create inserts the row with a rights check and a transaction context,
 * rolling back and returning Error on any failure.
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
    /// The inventory job's result for a queue document.
    /// </summary>
    [Table("stockroom.StockQueueDocumentTransactionLog")]
    public class StockQueueDocumentTransactionLog : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Has a getter only; the id constructor is the way to set it.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// CreatedBy is its own mapped column here, set by the caller like the other properties.
        /// </summary>
        [Column("CreatedBy")]
        private int createdBy;
        [Column("ErrorCode")]
        private InventoryJobErrorCode errorCode;
        [Column("ErrorMessage")]
        private string errorMessage;
        [Column("ErrorParameters")]
        private string errorParameters;
        /// <summary>
        /// Unlike in StockQueueDocument, GroupGID, ObjectId and ObjectType are non-nullable, so a
        /// row holds a value for each, the type default when unset.
        /// </summary>
        [Column("GroupGID")]
        private Guid groupGID;
        /// <summary>
        /// Plain int: to match StockQueueDocument.InventoryDocumentType a caller casts, for example
        /// (int)InventoryDocumentType.WriteOff is 11.
        /// </summary>
        [Column("InventoryDocumentType")]
        private int inventoryDocumentType;
        [Column("IsMainDocument")]
        private bool isMainDocument;
        [Column("IsValid")]
        private bool isValid;
        [Column("ObjectId")]
        private int objectId;
        [Column("ObjectType")]
        private EntityType objectType;
        /// <summary>
        /// Also a plain int; for example (int)StockQueue.StockQueueAction.PurchaseOrderReceive
        /// gives 10.
        /// </summary>
        [Column("StockQueueAction")]
        private int stockQueueAction;

        #endregion

        #region Constructors

        public StockQueueDocumentTransactionLog()
        {
        }

        public StockQueueDocumentTransactionLog(int id)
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

        public Guid GroupGID
        {
            get { return groupGID; }
            set { groupGID = value; }
        }

        public int InventoryDocumentType
        {
            get { return inventoryDocumentType; }
            set { inventoryDocumentType = value; }
        }

        public bool IsMainDocument
        {
            get { return isMainDocument; }
            set { isMainDocument = value; }
        }

        public bool IsValid
        {
            get { return isValid; }
            set { isValid = value; }
        }

        public int ObjectId
        {
            get { return objectId; }
            set { objectId = value; }
        }

        public EntityType ObjectType
        {
            get { return objectType; }
            set { objectType = value; }
        }

        public int StockQueueAction
        {
            get { return stockQueueAction; }
            set { stockQueueAction = value; }
        }

        #endregion

        #region Methods

        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Missing rights return NoPermissions without opening a transaction.
            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockQueueDocumentTransactionLog_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // A false Save rolls back and returns Error without logging.
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockQueueDocumentTransactionLog_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // Exceptions roll back, are logged, and return the same add-error message as a
                    // false Save.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockQueueDocumentTransactionLog_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// NoPermissions is an alias of NoPermission, so both compare equal.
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
