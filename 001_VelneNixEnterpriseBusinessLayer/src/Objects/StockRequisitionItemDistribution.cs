/*
 * Records where a requisition line takes stock from or puts it into: a location section, a
 * quantity, batch data and a link to a stock item distribution. It is mapped to
 * stockroom.StockRequisitionItemDistribution. Its detail rows load lazily, in the same way as the
 * line's own distributions, and the stock item link is looked up by this distribution's id.
 * Create, Update and Archive share one shape: a fresh message list, a permission check, then a
 * single Save or Update inside a transaction context. The context is committed on success and
 * rolled back on a false result or an exception, and a localized message is added on every outcome
 * other than success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// The location section and quantity a requisition line takes from or puts into.
    /// </summary>
    [Table("stockroom.StockRequisitionItemDistribution")]
    public class StockRequisitionItemDistribution : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("BatchComment")]
        private string batchComment;
        [Column("BatchExpirationDate")]
        private DateTime? batchExpirationDate;
        [Column("BatchIdentifier")]
        private string batchIdentifier;
        private StockRequisitionItemDistributionDetailCollection distributionDetails;
        [Column("ItemAccountId")]
        private int itemAccountId;
        [VirtualColumn("ItemAccountName")]
        private string itemAccountName;
        [Column("ItemCode")]
        private string itemCode;
        [Column("ItemName")]
        private string itemName;
        [Column("LocationSectionId")]
        private int? locationSectionId;
        [VirtualColumn("LocationSectionName")]
        private string locationSectionName;
        [Column("Quantity")]
        private decimal quantity;
        /// <summary>
        /// Cached link object. Its id is kept separately in stockItemDistributionId, which is the
        /// value written with this row.
        /// </summary>
        private StockItemStockRequisitionItemDistribution stockItemDistribution;
        [Column("StockItemDistributionId")]
        private int? stockItemDistributionId;
        [Column("StockRequisitionItemId")]
        private int stockRequisitionItemId;

        #endregion

        #region Constructors

        public StockRequisitionItemDistribution()
        {
        }

        public StockRequisitionItemDistribution(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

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

        public StockRequisitionItemDistributionDetailCollection DistributionDetails
        {
            get
            {
                // A saved distribution's details are read with it, when first asked for.
                if (distributionDetails == null)
                {
                    // An unsaved distribution (id 0) gets an empty collection that is not loaded.
                    distributionDetails = new StockRequisitionItemDistributionDetailCollection(StockRequisitionItemDistributionDetailCollection.Filter.ByStockRequisitionItemDistribution, id);
                    if (id != 0)
                        distributionDetails.Load();
                }
                return distributionDetails;
            }
            set { distributionDetails = value; }
        }

        public int ItemAccountId
        {
            get { return itemAccountId; }
            set { itemAccountId = value; }
        }

        public string ItemAccountName
        {
            get { return itemAccountName; }
            set { itemAccountName = value; }
        }

        public string ItemCode
        {
            get { return itemCode; }
            set { itemCode = value; }
        }

        public string ItemName
        {
            get { return itemName; }
            set { itemName = value; }
        }

        public int? LocationSectionId
        {
            get { return locationSectionId; }
            set { locationSectionId = value; }
        }

        public string LocationSectionName
        {
            get { return locationSectionName; }
            set { locationSectionName = value; }
        }

        public decimal Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        /// <summary>
        /// The link to the stock item distribution the line takes from (StockItemDistributionId),
        /// saved with the distribution; a saved one is read by this distribution's id.
        /// </summary>
        public StockItemStockRequisitionItemDistribution StockItemDistribution
        {
            get
            {
                // The lookup goes by this distribution's id, not by stockItemDistributionId, and
                // runs only once the distribution is saved. An unsaved one returns null until a
                // link is set.
                if (stockItemDistribution == null && id != 0)
                {
                    stockItemDistribution = new StockItemStockRequisitionItemDistribution(StockItemStockRequisitionItemDistribution.Filter.ByStockRequisitionDistribution, id);
                }

                return stockItemDistribution;
            }
            set
            {
                // A null value keeps the current id rather than clearing it. With id 7, setting
                // null leaves 7 while the cached object becomes null; setting a link whose
                // StockItemDistributionId is 9 stores 9.
                stockItemDistributionId = value?.StockItemDistributionId ?? stockItemDistributionId;
                stockItemDistribution = value;
            }
        }

        public int? StockItemDistributionId
        {
            get { return stockItemDistributionId; }
            set { stockItemDistributionId = value; }
        }

        public int StockRequisitionItemId
        {
            get { return stockRequisitionItemId; }
            set { stockRequisitionItemId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Archives by writing the row with the audit action set to Archive. Unlike
        /// StockRequisitionReason.Archive, it changes none of its own fields.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Checked before anything else, so a refused call leaves AuditAction unchanged and
            // opens no transaction.
            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockRequisitionItemDistribution_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }


            // Set before the write and not reset afterwards, so the object keeps Archive as its
            // audit action whether the write succeeds or fails.
            AuditAction = AuditableAction.Archive;

            // The using block disposes the context on every path, including the early returns
            // inside it.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // A false result and a thrown exception both end in rollback with the same
                    // EditError message; only the exception is logged.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockRequisitionItemDistribution_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockRequisitionItemDistribution_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Inserts the row through Save and is gated by CanInsert rather than CanUpdate. Otherwise
        /// it follows the same steps as Update.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockRequisitionItemDistribution_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockRequisitionItemDistribution_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockRequisitionItemDistribution_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Writes a saved row. Unlike Archive, it sets no AuditAction itself.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockRequisitionItemDistribution_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockRequisitionItemDistribution_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockRequisitionItemDistribution_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// NoPermission is 0, so default(ValidationResult) reads as no permission, and
        /// NoPermissions is another name for the same value. The methods here return NoPermissions,
        /// Error or Success.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission,
            StockRequisitionItemAndLocationSectionNotUnique,
            QtyLessThanZero,
            Error,
            Success,
            NoPermissions = NoPermission
        }
    }
}
