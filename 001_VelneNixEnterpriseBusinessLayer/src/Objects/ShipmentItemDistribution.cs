/*
 * Represents one batch and quantity of a stocked item placed on a shipment and writes that row to
 * the stockroom table under a permission check and a database transaction. Column-mapped fields
 * hold the stored row, and the VirtualColumn fields carry batch and location values that are only
 * read out here. The detail rows for this distribution are loaded lazily through a collection
 * filtered by this Id. Archive, Create and Update follow the same sequence: check the permission,
 * open a transaction, run the base write, then commit or roll back and return a ValidationResult
 * with localized messages.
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
    /// The batch and quantity of an item put on a shipment.
    /// </summary>
    [Table("stockroom.ShipmentItemDistribution")]
    public class ShipmentItemDistribution : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Key of the row. In this class only the int constructor sets it, so an entity built any
        /// other way keeps 0, and 0 stops ShipmentDistributionDetails from loading.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// The VirtualColumn fields are exposed through getters only, except locationSectionName,
        /// which also has a setter, so code outside the class can only fill them through the
        /// constructors.
        /// </summary>
        [VirtualColumn("AvailableQuantity")]
        private decimal availableQuantity;
        [VirtualColumn("BatchExpirationDate")]
        private DateTime? batchExpirationDate;
        [VirtualColumn("BatchIdentifier")]
        private string batchIdentifier;
        [Column("IsShipped")]
        private bool isShipped;
        [Column("ItemAccountId")]
        private int itemAccountId;
        [VirtualColumn("ItemAccountName")]
        private string itemAccountName;
        [Column("ItemCode")]
        private string itemCode;
        [Column("ItemHasExpirationDate")]
        private bool itemHasExpirationDate;
        [Column("ItemHasIdentifier")]
        private bool itemHasIdentifier;
        [Column("ItemHasServiceDate")]
        private bool itemHasServiceDate;
        [Column("ItemName")]
        private string itemName;
        [Column("LocationSectionId")]
        private int locationSectionId;
        [VirtualColumn("LocationSectionName")]
        private string locationSectionName;
        [Column("QuantityReceived")]
        private decimal quantityReceived;
        [Column("QuantitySent")]
        private decimal quantitySent;
        [VirtualColumn("ReceivedDate")]
        private DateTime receivedDate;
        /// <summary>
        /// This field has no column attribute; it caches the detail collection in memory once the
        /// getter has built it or a caller has assigned it.
        /// </summary>
        private ShipmentItemDistributionDetailCollection shipmentDistributionDetails;
        [Column("ShipmentId")]
        private int shipmentId;
        /// <summary>
        /// Nullable because a distribution may not point to a stock batch.
        /// </summary>
        [Column("StockItemBatchId")]
        private int? stockItemBatchId;
        [Column("StockItemDistributionId")]
        private int stockItemDistributionId;
        [Column("StockRequisitionItemId")]
        private int stockRequisitionItemId;
        [Column("TransferDate")]
        private DateTime transferDate;
        [Column("TransferNumber")]
        private string transferNumber;

        #endregion

        #region Constructors

        public ShipmentItemDistribution()
        {
        }

        /// <summary>
        /// Sets only the key. The other fields keep their defaults until they are set separately.
        /// </summary>
        public ShipmentItemDistribution(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// The wrapper passes its filter through here. No caller names a filter, so Filter has no
        /// members and an entity built this way holds no lookup.
        /// </summary>
        public ShipmentItemDistribution(Filter filter, params object[] args)
        {
        }

        /// <summary>
        /// A batch offered for shipping: when it was received, when it expires, and how much of it
        /// is available.
        /// </summary>
        public ShipmentItemDistribution(DateTime receivedDate, DateTime? batchExpirationDate, string batchIdentifier, decimal availableQuantity)
        {
            // Sets only the four batch values. Id stays 0, so on such an instance
            // ShipmentDistributionDetails returns null unless it is assigned.
            this.receivedDate = receivedDate;
            this.batchExpirationDate = batchExpirationDate;
            this.batchIdentifier = batchIdentifier;
            this.availableQuantity = availableQuantity;
        }

        #endregion

        #region Properties

        public int Id => id;

        public decimal AvailableQuantity => availableQuantity;

        public DateTime? BatchExpirationDate => batchExpirationDate;

        public string BatchIdentifier => batchIdentifier;

        public bool IsShipped
        {
            get { return isShipped; }
            set { isShipped = value; }
        }

        public int ItemAccountId
        {
            get { return itemAccountId; }
            set { itemAccountId = value; }
        }

        public string ItemAccountName => itemAccountName;

        public string ItemCode
        {
            get { return itemCode; }
            set { itemCode = value; }
        }

        public bool ItemHasExpirationDate
        {
            get { return itemHasExpirationDate; }
            set { itemHasExpirationDate = value; }
        }

        public bool ItemHasIdentifier
        {
            get { return itemHasIdentifier; }
            set { itemHasIdentifier = value; }
        }

        public bool ItemHasServiceDate
        {
            get { return itemHasServiceDate; }
            set { itemHasServiceDate = value; }
        }

        public string ItemName
        {
            get { return itemName; }
            set { itemName = value; }
        }

        public int LocationSectionId
        {
            get { return locationSectionId; }
            set { locationSectionId = value; }
        }

        public string LocationSectionName
        {
            get { return locationSectionName; }
            set { locationSectionName = value; }
        }

        public decimal QuantityReceived
        {
            get { return quantityReceived; }
            set { quantityReceived = value; }
        }

        public decimal QuantitySent
        {
            get { return quantitySent; }
            set { quantitySent = value; }
        }

        public DateTime ReceivedDate => receivedDate;

        public ShipmentItemDistributionDetailCollection ShipmentDistributionDetails
        {
            get
            {
                // Loads once and then reuses the cached collection. For example, an instance built
                // with id 42 creates the collection on the first read, filtered by
                // ShipmentItemDistribution and 42, and later reads return that same object. With
                // Id 0 nothing is loaded and null is returned.
                if (shipmentDistributionDetails == null && Id != 0)
                {
                    shipmentDistributionDetails = new ShipmentItemDistributionDetailCollection(ShipmentItemDistributionDetailCollection.Filter.ByShipmentItemDistribution, Id, null);
                }

                return shipmentDistributionDetails;
            }
            // Assigning null clears the cache, so if Id is nonzero the next read loads the
            // collection again.
            set { shipmentDistributionDetails = value; }
        }

        public int ShipmentId
        {
            get { return shipmentId; }
            set { shipmentId = value; }
        }

        public int? StockItemBatchId
        {
            get { return stockItemBatchId; }
            set { stockItemBatchId = value; }
        }

        public int StockItemDistributionId
        {
            get { return stockItemDistributionId; }
            set { stockItemDistributionId = value; }
        }

        public int StockRequisitionItemId
        {
            get { return stockRequisitionItemId; }
            set { stockRequisitionItemId = value; }
        }

        public DateTime TransferDate
        {
            get { return transferDate; }
            set { transferDate = value; }
        }

        public string TransferNumber
        {
            get { return transferNumber; }
            set { transferNumber = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Marks the row as archived by running the same permission check and transactional write
        /// as Update, with the audit action set to Archive. Messages are added to
        /// validationMessages, which is always a new list, only when the result is not Success.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // The permission check comes before the transaction is opened, so a denied call
            // touches no database state and returns NoPermissions with one message.
            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentItemDistribution_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }


            // Set before the write so that the write carries the Archive action. It is not reset
            // afterwards, so it stays set on this instance after the method returns.
            AuditAction = AuditableAction.Archive;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // With no arguments this binds to the base's parameterless Update, not to the
                    // out-parameter method declared in this class, so it does not recurse. A false
                    // result rolls the transaction back and returns Error.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentItemDistribution_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentItemDistribution_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Inserts the row. It needs the insert permission instead of the update permission and
        /// calls Save instead of Update; apart from that it follows the same commit-or-rollback
        /// sequence as Archive, with the add-error message.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentItemDistribution_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentItemDistribution_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentItemDistribution_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Writes the current field values inside a transaction. The result and the messages follow
        /// the same rules as Archive, but AuditAction is not changed here.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentItemDistribution_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentItemDistribution_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentItemDistribution_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        public enum Filter
        {
        }

        /// <summary>
        /// NoPermissions is an alias with the same value as NoPermission (0); Error is 1 and
        /// Success is 2, so a test against either permission name matches both.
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
