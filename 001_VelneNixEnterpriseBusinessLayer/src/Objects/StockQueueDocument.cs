/*
 * Maps one row of the stockroom table describing a document under which queued stock movements are
 * grouped. The row holds the document type, an optional group GUID, whether it is the main
 * document, the entity type and id it refers to, and the StockQueue action involved. Except for
 * the read-only Id, values are set through properties. Create inserts the row: it checks insert
 * rights and saves inside a transaction context, rolling back on any failure.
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
    /// The document (requisition, receipt, shipment) a group of queued stock movements belongs to.
    /// </summary>
    [Table("stockroom.StockQueueDocument")]
    public class StockQueueDocument : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Stored as the InventoryDocumentType enum below, whose members take 0 to 11 in
        /// declaration order.
        /// </summary>
        [Column("DocumentType")]
        private StockQueueDocument.InventoryDocumentType documentType;
        /// <summary>
        /// GroupGID, ObjectId, ObjectType and StockQueueAction are nullable and stay null unless
        /// set.
        /// </summary>
        [Column("GroupGID")]
        private Guid? groupGID;
        [Column("IsMainDocument")]
        private bool isMainDocument;
        [Column("ObjectId")]
        private int? objectId;
        [Column("ObjectType")]
        private EntityType? objectType;
        /// <summary>
        /// Reuses the action enum from StockQueue, so values written here follow its numbering.
        /// </summary>
        [Column("StockQueueAction")]
        private StockQueue.StockQueueAction? stockQueueAction;

        #endregion

        #region Constructors

        public StockQueueDocument()
        {
        }

        public StockQueueDocument(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public StockQueueDocument.InventoryDocumentType DocumentType
        {
            get { return documentType; }
            set { documentType = value; }
        }

        public Guid? GroupGID
        {
            get { return groupGID; }
            set { groupGID = value; }
        }

        public bool IsMainDocument
        {
            get { return isMainDocument; }
            set { isMainDocument = value; }
        }

        public int? ObjectId
        {
            get { return objectId; }
            set { objectId = value; }
        }

        public EntityType? ObjectType
        {
            get { return objectType; }
            set { objectType = value; }
        }

        public StockQueue.StockQueueAction? StockQueueAction
        {
            get { return stockQueueAction; }
            set { stockQueueAction = value; }
        }

        #endregion

        #region Methods

        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Missing rights return NoPermissions before any transaction is opened.
            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockQueueDocument_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // A false Save rolls back and returns Error with the add-error message.
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockQueueDocument_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // Exceptions roll back and are logged, then give the same add-error message.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockQueueDocument_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// No member has an explicit number: DepartmentRequisition is 0 and WriteOff is 11, and
        /// reordering or inserting members changes the numbers of those after.
        /// </summary>
        public enum InventoryDocumentType
        {
            DepartmentRequisition,
            MoveStockRequisition,
            PersonalRequisition,
            PurchaseOrderReceive,
            PurchaseOrderReturn,
            ReceiveIntoWarehouse,
            ReturnForDepartment,
            ReturnForUser,
            ShipmentBookUnbook,
            ShipmentReceiving,
            ShipmentSending,
            WriteOff
        }

        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success,
            NoPermissions = NoPermission
        }
    }
}
