/*
 * Represents one batch of a stock item, with its quantity, unit of measure, identifier, dates and
 * initial pricing, and wraps its persistence in permission-checked transactions. As with
 * StockItem, an instance is built either with an id for a primary-key Load or with a Filter and
 * one argument. In the second case Load runs a named lookup keyed by unit of measure or by unit of
 * measure type. Create and Update check CanInsert or CanUpdate and run the base Save or Update in
 * a transaction. They commit or roll back, and report a ValidationResult with localized messages.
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
    /// A batch of a stock item in a unit of measure.
    /// </summary>
    [Table("stockroom.StockItemBatch")]
    public class StockItemBatch : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Constants

        /// <summary>
        /// Stored lookup names for the two Filter members. Load passes one of them with a single
        /// parameter named UnitOfMeasure or UnitOfMeasureType.
        /// </summary>
        private const string FIRST_BY_UNIT_OF_MEASURE_FILTER = "FirstByUnitOfMeasure";
        private const string FIRST_BY_UNIT_OF_MEASURE_TYPE_FILTER = "FirstByUnitOfMeasureType";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("BatchComment")]
        private string batchComment;
        /// <summary>
        /// Nullable, as is ReceivedDate, so a batch may have neither date.
        /// ExternalStockRequisitionItemId, by contrast, is a plain int and reads 0 when unset.
        /// </summary>
        [Column("BatchExpirationDate")]
        private DateTime? batchExpirationDate;
        [Column("BatchIdentifier")]
        private string batchIdentifier;
        [Column("ExternalStockRequisitionItemId")]
        private int externalStockRequisitionItemId;
        [Column("InitialDiscount")]
        private decimal initialDiscount;
        [Column("InitialTotalValue")]
        private decimal initialTotalValue;
        [Column("InitialUnitPrice")]
        private decimal initialUnitPrice;
        [Column("Quantity")]
        private decimal quantity;
        [Column("ReceivedDate")]
        private DateTime? receivedDate;
        /// <summary>
        /// Nullable link to another batch; null means no parent is recorded for this row.
        /// </summary>
        [Column("StockItemBatchParentId")]
        private int? stockItemBatchParentId;
        [Column("UnitOfMeasureId")]
        private int unitOfMeasureId;
        /// <summary>
        /// Held from the filter constructor until Load reads them. They are not read once an id is
        /// set, because Load returns before reaching them.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public StockItemBatch()
        {
        }

        public StockItemBatch(int id)
        {
            this.id = id;
        }

        public StockItemBatch(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Unlike StockItem.Id this has a setter, so a caller can point the instance at another row
        /// before calling Load.
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string BatchComment
        {
            get { return batchComment; }
            set { batchComment = value; }
        }

        public DateTime? BatchExpirationDate
        {
            get { return batchExpirationDate; }
            set { batchExpirationDate = value; }
        }

        public string BatchIdentifier
        {
            get { return batchIdentifier; }
            set { batchIdentifier = value; }
        }

        public int ExternalStockRequisitionItemId
        {
            get { return externalStockRequisitionItemId; }
            set { externalStockRequisitionItemId = value; }
        }

        public decimal InitialDiscount
        {
            get { return initialDiscount; }
            set { initialDiscount = value; }
        }

        public decimal InitialTotalValue
        {
            get { return initialTotalValue; }
            set { initialTotalValue = value; }
        }

        public decimal InitialUnitPrice
        {
            get { return initialUnitPrice; }
            set { initialUnitPrice = value; }
        }

        public decimal Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        public DateTime? ReceivedDate
        {
            get { return receivedDate; }
            set { receivedDate = value; }
        }

        public int? StockItemBatchParentId
        {
            get { return stockItemBatchParentId; }
            set { stockItemBatchParentId = value; }
        }

        public int UnitOfMeasureId
        {
            get { return unitOfMeasureId; }
            set { unitOfMeasureId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Example: new StockItemBatch(Filter.FirstByUnitOfMeasureType, 2).Load() has id 0, so it
        /// queries FIRST_BY_UNIT_OF_MEASURE_TYPE_FILTER with UnitOfMeasureType 2. Setting Id to 9
        /// first makes the same call load row 9 by key instead.
        /// </summary>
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
                case Filter.FirstByUnitOfMeasure:
                    // Each filter takes exactly one argument; passing none or two throws before
                    // any query runs.
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(FIRST_BY_UNIT_OF_MEASURE_FILTER, new KeyValuePair<string, object>("UnitOfMeasure", args[0]));
                case Filter.FirstByUnitOfMeasureType:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(FIRST_BY_UNIT_OF_MEASURE_TYPE_FILTER, new KeyValuePair<string, object>("UnitOfMeasureType", args[0]));
            }

            // Reached only for a Filter number that matches no case.
            return false;
        }

        /// <summary>
        /// Permission is checked before a transaction is opened. The messages list is new on every
        /// call and empty on Success.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemBatch_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // A false Save rolls back and becomes Error, the same outcome as a caught
                    // exception except that nothing is logged.
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemBatch_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemBatch_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemBatch_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Calls the base parameterless Update(), not this overload.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemBatch_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // Exceptions are logged, rolled back and reported as Error rather than
                    // rethrown.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemBatch_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        public enum Filter
        {
            /// <summary>
            /// Implicitly 0, the default of the filter field; FirstByUnitOfMeasureType is 1.
            /// </summary>
            FirstByUnitOfMeasure,
            FirstByUnitOfMeasureType
        }

        public enum ValidationResult
        {
            /// <summary>
            /// Implicitly 0, 1 and 2. These differ from StockItem.ValidationResult, where Error is
            /// 3 and Success is 4, so results must not be converted between the two through int.
            /// </summary>
            NoPermissions,
            Error,
            Success
        }
    }
}
