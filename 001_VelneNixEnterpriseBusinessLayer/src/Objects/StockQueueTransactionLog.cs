/*
 * Holds one movement-level result of an inventory job: the stock, item, distribution and document
 * the movement concerns, the requested, booked and sent quantities and totals, and any error code
 * and message. Most values are plain read-write properties, while three fields tagged
 * VirtualColumn are exposed read-only. Callers fill the properties and then call Create, which
 * checks insert permission and writes the row in a transaction, reporting through a
 * ValidationResult and a list of localized messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// The inventory job's result for a queued movement.
    /// </summary>
    [Table("stockroom.StockQueueTransactionLog")]
    public class StockQueueTransactionLog : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Key column, read through the setter-less Id property; within this class only the int
        /// constructor assigns it, and a parameterless construction leaves it 0.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [Column("BaseUOMId")]
        private int baseUOMId;
        [Column("BookedDistributionTotal")]
        private decimal bookedDistributionTotal;
        [Column("BookedQuantity")]
        private decimal bookedQuantity;
        [Column("BookedTotal")]
        private decimal bookedTotal;
        [Column("CreatedBy")]
        private int createdBy;
        [Column("DistributionTotal")]
        private decimal distributionTotal;
        /// <summary>
        /// Tagged VirtualColumn rather than Column, like editRevisionNumber and uOMName; all three
        /// have getter-only properties, so callers can read them but nothing in this class writes
        /// them.
        /// </summary>
        [VirtualColumn("DocumentName")]
        private string documentName;
        [Column("DocumentType")]
        private StockQueueDocument.InventoryDocumentType documentType;
        [VirtualColumn("EditRevisionNumber")]
        private int editRevisionNumber;
        /// <summary>
        /// The error fields are an InventoryJobErrorCode, a message and a separate ErrorParameters
        /// string, all left at their defaults (0 and null) until set.
        /// </summary>
        [Column("ErrorCode")]
        private InventoryJobErrorCode errorCode;
        [Column("ErrorMessage")]
        private string errorMessage;
        [Column("ErrorParameters")]
        private string errorParameters;
        [Column("FromAdjustment")]
        private bool fromAdjustment;
        [Column("IsValid")]
        private bool isValid;
        [Column("ObjectId")]
        private int objectId;
        /// <summary>
        /// The lower-case final letters appear in the field, the column name and the property
        /// alike, so any code that maps by name must use the spelling ObjectLineItemid.
        /// </summary>
        [Column("ObjectLineItemid")]
        private int objectLineItemid;
        [Column("ObjectType")]
        private EntityType objectType;
        [Column("Quantity")]
        private decimal quantity;
        [Column("QuantityTotal")]
        private decimal quantityTotal;
        [Column("ReferredObjectId")]
        private int referredObjectId;
        [Column("RequestedByQuantity")]
        private decimal requestedByQuantity;
        [Column("RequestedByTotal")]
        private decimal requestedByTotal;
        [Column("RequestedFromQuantity")]
        private decimal requestedFromQuantity;
        [Column("RequestedFromTotal")]
        private decimal requestedFromTotal;
        /// <summary>
        /// These are the only nullable amounts: a null SentToQuantity or SentToTotal is distinct
        /// from 0, whereas every other decimal here starts at 0 on a new instance.
        /// </summary>
        [Column("SentToQuantity")]
        private decimal? sentToQuantity;
        [Column("SentToTotal")]
        private decimal? sentToTotal;
        [Column("StockId")]
        private int stockId;
        [Column("StockItemDistributionId")]
        private int stockItemDistributionId;
        [Column("StockItemId")]
        private int stockItemId;
        [Column("StockQueueAction")]
        private StockQueue.StockQueueAction stockQueueAction;
        /// <summary>
        /// StockQueueDocumentTransactionLogId, like the other id fields except the key, is a plain
        /// int, so it reads 0 rather than null when never set.
        /// </summary>
        [Column("StockQueueDocumentTransactionLogId")]
        private int stockQueueDocumentTransactionLogId;
        [VirtualColumn("UOMName")]
        private string uOMName;

        #endregion

        #region Constructors

        public StockQueueTransactionLog()
        {
        }

        public StockQueueTransactionLog(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public int BaseUOMId
        {
            get { return baseUOMId; }
            set { baseUOMId = value; }
        }

        public decimal BookedDistributionTotal
        {
            get { return bookedDistributionTotal; }
            set { bookedDistributionTotal = value; }
        }

        public decimal BookedQuantity
        {
            get { return bookedQuantity; }
            set { bookedQuantity = value; }
        }

        public decimal BookedTotal
        {
            get { return bookedTotal; }
            set { bookedTotal = value; }
        }

        public int CreatedBy
        {
            get { return createdBy; }
            set { createdBy = value; }
        }

        public decimal DistributionTotal
        {
            get { return distributionTotal; }
            set { distributionTotal = value; }
        }

        public string DocumentName => documentName;

        public StockQueueDocument.InventoryDocumentType DocumentType
        {
            get { return documentType; }
            set { documentType = value; }
        }

        public int EditRevisionNumber => editRevisionNumber;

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

        public bool FromAdjustment
        {
            get { return fromAdjustment; }
            set { fromAdjustment = value; }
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

        public int ObjectLineItemid
        {
            get { return objectLineItemid; }
            set { objectLineItemid = value; }
        }

        public EntityType ObjectType
        {
            get { return objectType; }
            set { objectType = value; }
        }

        public decimal Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        public decimal QuantityTotal
        {
            get { return quantityTotal; }
            set { quantityTotal = value; }
        }

        public int ReferredObjectId
        {
            get { return referredObjectId; }
            set { referredObjectId = value; }
        }

        public decimal RequestedByQuantity
        {
            get { return requestedByQuantity; }
            set { requestedByQuantity = value; }
        }

        public decimal RequestedByTotal
        {
            get { return requestedByTotal; }
            set { requestedByTotal = value; }
        }

        public decimal RequestedFromQuantity
        {
            get { return requestedFromQuantity; }
            set { requestedFromQuantity = value; }
        }

        public decimal RequestedFromTotal
        {
            get { return requestedFromTotal; }
            set { requestedFromTotal = value; }
        }

        public decimal? SentToQuantity
        {
            get { return sentToQuantity; }
            set { sentToQuantity = value; }
        }

        public decimal? SentToTotal
        {
            get { return sentToTotal; }
            set { sentToTotal = value; }
        }

        public int StockId
        {
            get { return stockId; }
            set { stockId = value; }
        }

        public int StockItemDistributionId
        {
            get { return stockItemDistributionId; }
            set { stockItemDistributionId = value; }
        }

        public int StockItemId
        {
            get { return stockItemId; }
            set { stockItemId = value; }
        }

        public StockQueue.StockQueueAction StockQueueAction
        {
            get { return stockQueueAction; }
            set { stockQueueAction = value; }
        }

        public int StockQueueDocumentTransactionLogId
        {
            get { return stockQueueDocumentTransactionLogId; }
            set { stockQueueDocumentTransactionLogId = value; }
        }

        public string UOMName => uOMName;

        #endregion

        #region Methods

        /// <summary>
        /// When CanInsert fails, returns NoPermissions with the NoPermissions message and opens no
        /// transaction. Otherwise Save runs inside a transaction context. A true result commits and
        /// returns Success with an empty list, and a false result rolls back and returns Error with
        /// the AddError message. An exception thrown inside the try is logged, rolled back and
        /// reported as Error with that same message, so callers can't tell a refused save from a
        /// thrown one by the message alone.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // CanInsert is inherited rather than defined here; exceptions from it, like those from
            // CreateTransactionContext, are outside the try and reach the caller.
            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockQueueTransactionLog_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockQueueTransactionLog_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    // Commit runs only after Save has returned true; if Commit itself throws, the
                    // catch below still rolls back and returns Error.
                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    // The exception is logged but not rethrown, so the caller sees only Error and
                    // the message.
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockQueueTransactionLog_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// NoPermissions and NoPermission share the value 0, so either name may be returned or
        /// tested; Error is 1, Success is 2, and an uninitialised ValidationResult reads as
        /// NoPermission.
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
