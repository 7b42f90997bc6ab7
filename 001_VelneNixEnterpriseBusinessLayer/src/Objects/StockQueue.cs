/*
 * Maps one row of the stockroom queue table: a movement of an item quantity from one stock to
 * another, tagged with the action that caused it. The long constructor fills defaults so every row
 * carries a base quantity, a base unit and a movement date. The requisition constructor derives
 * all of these from a requisition, one of its items and that item's unit of measure, and
 * additionally records the requisition and item ids. Rows can also be built with the parameterless
 * constructor and filled through properties. Create then inserts the row with a rights check and a
 * transaction context that is committed or rolled back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A queued stock movement, processed later by the inventory job.
    /// </summary>
    [Table("stockroom.StockQueue")]
    public class StockQueue : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Has no setter; instances built without an id keep 0.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [Column("Action")]
        private StockQueue.StockQueueAction action;
        [Column("BatchIdentifier")]
        private string batchIdentifier;
        [Column("FromStockId")]
        private int fromStockId;
        [Column("ItemId")]
        private int itemId;
        [Column("ObjectLineItemId")]
        private int? objectLineItemId;
        [Column("Quantity")]
        private decimal quantity;
        [Column("StockQueueDocumentId")]
        private int? stockQueueDocumentId;
        [Column("StockRequisitionId")]
        private int stockRequisitionId;
        [Column("StockRequisitionItemId")]
        private int? stockRequisitionItemId;
        [Column("ToStockId")]
        private int toStockId;
        /// <summary>
        /// UnitId and every column after it have no public property, so they are set only through
        /// the long constructor.
        /// </summary>
        [Column("UnitId")]
        private int? unitId;
        [Column("BaseQuantity")]
        private decimal? baseQuantity;
        [Column("BaseUnitId")]
        private int? baseUnitId;
        [Column("CustomerDocumentPositionId")]
        private int? customerDocumentPositionId;
        [Column("BatchExpirationDate")]
        private DateTime? batchExpirationDate;
        [Column("Costing")]
        private decimal? costing;
        [Column("Discount")]
        private decimal? discount;
        [Column("Total")]
        private decimal? total;
        [Column("MovementDate")]
        private DateTime? movementDate;
        [Column("CustomerDocumentId")]
        private int? customerDocumentId;
        [Column("StockItemBatchId")]
        private int? stockItemBatchId;
        [Column("VatRate")]
        private decimal? vatRate;

        #endregion

        #region Constructors

        public StockQueue()
        {
        }

        /// <summary>
        /// Fixes the id for an existing row; Id itself has no setter.
        /// </summary>
        public StockQueue(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// A movement of an item's quantity between two stocks: into the stock a requisition is
        /// for, out of the one it takes from (the callers hand the requisition's For and From
        /// stocks in that order). The base quantity and unit are the quantity converted to the
        /// item's base unit; the remaining values describe the line of the document that caused
        /// the movement.
        /// </summary>
        public StockQueue(StockQueueAction action, int stockToId, int stockFromId, int itemId, decimal quantity,
            int? unitId = null, decimal? baseQuantity = null, int? baseUnitId = null, int? customerDocumentPositionId = null,
            DateTime? batchExpirationDate = null, decimal? costing = null, decimal? discount = null, decimal? total = null,
            DateTime? movementDate = null, int? customerDocumentId = null, int? stockItemBatchId = null, decimal? vatRate = null)
        {
            this.action = action;
            // The two stock ids arrive in to-then-from order, the reverse of the field order here;
            // swapping the arguments reverses the movement.
            fromStockId = stockFromId;
            toStockId = stockToId;
            this.itemId = itemId;
            this.quantity = quantity;
            this.unitId = unitId;
            // Example: quantity 4 with no baseQuantity stores 4 as the base quantity; unitId 7
            // with no baseUnitId stores 7 as the base unit.
            this.baseQuantity = baseQuantity ?? quantity;
            this.baseUnitId = baseUnitId ?? unitId;
            this.customerDocumentPositionId = customerDocumentPositionId;
            this.batchExpirationDate = batchExpirationDate;
            this.costing = costing;
            this.discount = discount;
            this.total = total;
            // Without a date the movement is stamped with the UTC time of construction, not of
            // saving.
            this.movementDate = movementDate ?? DateTime.UtcNow;
            this.customerDocumentId = customerDocumentId;
            this.stockItemBatchId = stockItemBatchId;
            this.vatRate = vatRate;
        }

        /// <summary>
        /// A movement for one line of a stockroom receipt, from the receipt's source stock into
        /// its destination stock.
        /// </summary>
        public StockQueue(StockQueueAction action, StockRequisition requisition, StockRequisitionItem item, UnitOfMeasure unitOfMeasure)
            : this(action, requisition.RequisitionForStockId, requisition.RequisitionFromStockId, item.ItemId.Value, item.Quantity,
                  unitOfMeasure.Id, item.Quantity * unitOfMeasure.RateOfConversion, unitOfMeasure.BaseUnitOfMeasureId, item.Id, customerDocumentId: requisition.Id)
        {
            // Example: item.Quantity 5 in a unit with RateOfConversion 12 gives a base quantity of
            // 60 in that unit's base unit. item.Id also becomes the position id and requisition.Id
            // the customer document id. item.ItemId must have a value, since reading .Value on an
            // empty nullable throws.
            stockRequisitionId = requisition.Id;
            stockRequisitionItemId = item.Id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public StockQueue.StockQueueAction Action
        {
            get { return action; }
            set { action = value; }
        }

        public string BatchIdentifier
        {
            get { return batchIdentifier; }
            set { batchIdentifier = value; }
        }

        public int FromStockId
        {
            get { return fromStockId; }
            set { fromStockId = value; }
        }

        public int ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }

        public int? ObjectLineItemId
        {
            get { return objectLineItemId; }
            set { objectLineItemId = value; }
        }

        public decimal Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        public int? StockQueueDocumentId
        {
            get { return stockQueueDocumentId; }
            set { stockQueueDocumentId = value; }
        }

        public int StockRequisitionId
        {
            get { return stockRequisitionId; }
            set { stockRequisitionId = value; }
        }

        public int? StockRequisitionItemId
        {
            get { return stockRequisitionItemId; }
            set { stockRequisitionItemId = value; }
        }

        public int ToStockId
        {
            get { return toStockId; }
            set { toStockId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Inserts the row: a permission check first, then Save between opening a transaction
        /// context and committing it; each failure path rolls back and returns Error.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // No insert rights return NoPermissions before any transaction is opened.
            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockQueue_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // A false Save is rolled back explicitly before the using block disposes the
                    // context.
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockQueue_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    // Commit happens only after Save returned true.
                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and reported with the same add-error message as a
                    // failed save, so callers see one message for both.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockQueue_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// The last four members have no explicit number and so take 23 to 26 in order; inserting a
        /// member before them would shift those values.
        /// </summary>
        public enum StockQueueAction
        {
            ReferencePoint = 0,
            PersonalRequisitionApprove = 1,
            PersonalRequisitionCancel = 2,
            PersonalRequisitionPendingApprove = 3,
            DepartmentRequisitionApprove = 4,
            DepartmentRequisitionCancel = 5,
            DepartmentRequisitionPendingApprove = 6,
            StorageLocationRequisitionApprove = 7,
            StorageLocationRequisitionCancel = 8,
            StorageLocationRequisitionPendingApprove = 9,
            PurchaseOrderReceive = 10,
            PurchaseOrderReturn = 11,
            ReceiveIntoStorageLocationApprove = 12,
            WriteOffApprove = 13,
            ReturnForUserApprove = 14,
            ReturnForDepartmentApprove = 15,
            ShipmentBook = 16,
            ShipmentUnBook = 17,
            ShipmentSending = 18,
            MoveShipmentReceive = 19,
            PersonalShipmentReceive = 20,
            DepartmentShipmentReceive = 21,
            ShipmentSendingWithAutoReceive = 22,
            DepartmentRequisitionReApprove,
            PersonalRequisitionApproveAdd,
            PersonalRequisitionApproveEdit,
            StorageLocationRequisitionApproveEdit
        }

        /// <summary>
        /// Explicit numbers keep 0, 1 and 2 fixed; NoPermissions is an alias of NoPermission.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission = 0,
            Error = 1,
            Success = 2,
            NoPermissions = NoPermission
        }
    }
}
