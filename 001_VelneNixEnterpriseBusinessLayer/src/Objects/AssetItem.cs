/*
 * Persists a tracked asset row and links it to its instance information, supplier item, location,
 * ownership and usage. Each link is held both as an id column and as an object built from that id
 * on first read, and setting a related object writes its id. Save inserts any new instance
 * information, ownership or usage before the asset row, so the row receives their ids. Save,
 * Archive and Update each check permissions first and report the outcome as a ValidationResult
 * plus localized messages. Save and Archive run inside a transaction that is rolled back on any
 * failure. Attribute values depend on a container definition looked up by the runtime type name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.StorageManagers.Enums;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A tracked asset: one stock item instance with its owner, user and location.
    /// </summary>
    [Table("stockroom.AssetItem")]
    [FilePathAttibute("AssetItems", 5)]
    public class AssetItem : PersistentEntity, ISinglePrimaryKeyEntity, IAttributeContainer
    {
        #region Constants

        /// <summary>
        /// Named query handed to the base Load when Filter.ByStockItemInstanceInfo is chosen.
        /// </summary>
        private const string BY_STOCK_ITEM_INSTANCE_INFO_FILTER = "ByStockItemInstanceInfo";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Each related object below pairs with an id field mapped to a column. The object is built
        /// lazily from the id, and the object setter keeps the id in step.
        /// </summary>
        private StockItemInstanceInfo assetItemInstanceInfo;
        [Column("AssetItemInstanceInfoId")]
        private int assetItemInstanceInfoId;
        private ShAttributeCollection attributes;
        [Column("DepartmentName")]
        private string departmentName;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsDeleted")]
        private bool isDeleted;
        private DeliveryLocation location;
        [Column("LocationId")]
        private int locationId;
        private AssetOwnership ownership;
        [Column("OwnershipId")]
        private int ownershipId;
        private SupplierItem supplierItem;
        [Column("SupplierItemId")]
        private int supplierItemId;
        private AssetUsage usage;
        [Column("UsageId")]
        private int? usageId;
        /// <summary>
        /// Filter and args are set only by the filter constructor and are read by Load when id is
        /// 0.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public AssetItem()
        {
        }

        public AssetItem(int id)
        {
            this.id = id;
        }

        public AssetItem(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int Id => id;

        public StockItemInstanceInfo AssetItemInstanceInfo
        {
            get
            {
                // Builds an unloaded instance from the id on first read and caches it. With id 0
                // nothing is built and the getter returns null.
                if (assetItemInstanceInfo == null && assetItemInstanceInfoId != 0)
                {
                    assetItemInstanceInfo = new StockItemInstanceInfo(assetItemInstanceInfoId);
                }

                return assetItemInstanceInfo;
            }
            set
            {
                // A null value clears the id to 0. Setting AssetItemInstanceInfoId alone leaves
                // any cached object in place, so change both through this setter.
                assetItemInstanceInfoId = value?.Id ?? 0;
                assetItemInstanceInfo = value;
            }
        }

        public int AssetItemInstanceInfoId
        {
            get { return assetItemInstanceInfoId; }
            set { assetItemInstanceInfoId = value; }
        }

        public ShAttributeCollection Attributes
        {
            get
            {
                // Null while the container definition is inactive, as for the other attribute containers.
                if (attributes == null && ContainerDefinition.IsActive)
                {
                    attributes = new ShAttributeCollection(this, default(int?));
                }

                return attributes;
            }
        }

        public void LoadAttributes(bool loadValues = false)
        {
            // Does nothing when Attributes is null, which is the case while the container
            // definition is inactive.
            Attributes?.Load(loadValues);
        }

        /// <summary>
        /// Looked up on every access by the runtime type's full name, so a subclass resolves to its
        /// own container.
        /// </summary>
        public ShAttributeContainerDefinition ContainerDefinition => StaticProxy.AttributeManager.ContainerManager.GetContainerByType(this.GetType().FullName);

        public string DepartmentName
        {
            get { return departmentName; }
            set { departmentName = value; }
        }

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public bool IsDeleted
        {
            get { return isDeleted; }
            set { isDeleted = value; }
        }

        public DeliveryLocation Location
        {
            get
            {
                if (location == null && locationId != 0)
                {
                    location = new DeliveryLocation(locationId);
                }

                return location;
            }
            set
            {
                locationId = value?.Id ?? 0;
                location = value;
            }
        }

        public int LocationId
        {
            get { return locationId; }
            set { locationId = value; }
        }

        public AssetOwnership Ownership
        {
            get
            {
                if (ownership == null && ownershipId != 0)
                {
                    ownership = new AssetOwnership(ownershipId);
                }

                return ownership;
            }
            set
            {
                ownershipId = value?.Id ?? 0;
                ownership = value;
            }
        }

        public int OwnershipId
        {
            get { return ownershipId; }
            set { ownershipId = value; }
        }

        public SupplierItem SupplierItem
        {
            get
            {
                if (supplierItem == null && supplierItemId != 0)
                {
                    supplierItem = new SupplierItem(supplierItemId);
                }

                return supplierItem;
            }
            set
            {
                supplierItemId = value?.Id ?? 0;
                supplierItem = value;
            }
        }

        public int SupplierItemId
        {
            get { return supplierItemId; }
            set { supplierItemId = value; }
        }

        public AssetUsage Usage
        {
            get
            {
                // Unlike the other links on this class, usage is optional: both a null id and 0
                // mean no usage.
                if (usage == null && usageId.HasValue && usageId.Value != 0)
                {
                    usage = new AssetUsage(usageId.Value);
                }

                return usage;
            }
            set
            {
                // A null value stores a null id rather than 0, matching the nullable UsageId
                // column.
                usageId = value?.Id;
                usage = value;
            }
        }

        public int? UsageId
        {
            get { return usageId; }
            set { usageId = value; }
        }

        #endregion

        #region Methods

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
                // This filter expects exactly one argument, the lookup value, which is sent as the
                // StockItemInstanceInfo parameter. Any other count throws.
                case Filter.ByStockItemInstanceInfo:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_STOCK_ITEM_INSTANCE_INFO_FILTER, new KeyValuePair<string, object>("StockItemInstanceInfo", args[0]));
            }

            // A filter value without a case here reports that no row was found.
            return false;
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "AssetItem_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Archiving keeps the row. It is marked deleted and inactive, and the audit action is
            // tagged as an archive before Update writes it.
            IsDeleted = true;
            IsActive = false;
            AuditAction = AuditableAction.Archive;

            // The transaction commits only after Update returns true. A false result or an
            // exception rolls back and returns Error with the edit-error message, and the
            // exception is logged first.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "AssetItem_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "AssetItem_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Inserts a new row or updates the existing one, then moves the files staged under the
        /// temporary folder into this record's folder. A failed move rolls the row back.
        /// </summary>
        public ValidationResult Save(out List<string> validationMessages, Guid guid)
        {
            validationMessages = new List<string>();

            // A record with Id 0 needs insert rights; any other record needs update rights.
            if (Id == 0 ? !CanInsert() : !CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "AssetItem_NoPermissions_Message"));
                return ValidationResult.NoPermission;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // What the asset was given and has no row yet (its instance information,
                    // ownership and usage) is saved first, so the asset's row holds their ids.
                    var owned = SaveNew(assetItemInstanceInfo, info => info.Id, id => assetItemInstanceInfoId = id, ValidationResult.StockItemInstanceInfoError)
                                ?? SaveNew(ownership, owner => owner.Id, id => ownershipId = id, ValidationResult.OwnershipError)
                                ?? SaveNew(usage, use => use.Id, id => usageId = id, ValidationResult.UsageError);
                    // owned holds the first refusal: the ?? chain stops at the first SaveNew that
                    // returns a value, so a failed instance information save skips ownership and
                    // usage. SaveNew receives the private fields, not the properties, so no object
                    // is built from an id here. The refusal's name forms the message key; for
                    // example, OwnershipError gives AssetItem_OwnershipError_Message.
                    if (owned.HasValue)
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "AssetItem_" + owned + "_Message"));
                        return owned.Value;
                    }

                    // Id 0 means the asset row is new and is inserted; otherwise the existing row
                    // is updated.
                    if (!(Id == 0 ? Save() : Update()))
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "AssetItem_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    List<string> fileMessages;
                    // The guid names the temporary folder that holds the staged files. Any result
                    // other than Success rolls back the row and passes the move messages on, when
                    // there are any.
                    if (CopyFromTempToEntityDirectory(guid, out fileMessages) != FileMoveValidationResult.Success)
                    {
                        dbContext.Transaction.Rollback();
                        if (fileMessages != null) validationMessages.AddRange(fileMessages);
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "AssetItem_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Updates the row; the caller's description of what changed becomes the audit message.
        /// </summary>
        /// <summary>
        /// Saves a part of the asset that has no row yet and hands its id to the asset; the
        /// refusal when it cannot be saved, else null.
        /// </summary>
        private static ValidationResult? SaveNew<T>(T part, Func<T, int> idOf, Action<int> keep, ValidationResult refusal) where T : PersistentEntity
        {
            // Nothing is done for a missing part or for one that already has an id, so existing
            // rows are never re-saved here.
            if (part == null || idOf(part) != 0)
            {
                return null;
            }

            if (!part.Save())
            {
                return refusal;
            }

            // The id is read again after Save, so the asset receives the id that the insert
            // produced.
            keep(idOf(part));
            return null;
        }

        /// <summary>
        /// Runs without a transaction of its own and leaves the archive flags alone. A false Update
        /// and an exception both reach the same Error return below; only the exception is logged.
        /// </summary>
        public ValidationResult Update(string changes, out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "AssetItem_NoPermissions_Message"));
                return ValidationResult.NoPermission;
            }

            // Set before Update so that the write carries the caller's description as its audit
            // message.
            AuditMessage = changes;

            try
            {
                if (Update())
                {
                    return ValidationResult.Success;
                }
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            validationMessages.Add(StaticProxy.Local.GetString("Admin", "AssetItem_EditError_Message"));
            return ValidationResult.Error;
        }

        #endregion

        public enum Filter
        {
            ByStockItemInstanceInfo
        }

        /// <summary>
        /// NoPermissions is an alias of NoPermission, so either name compares equal. The three part
        /// errors name the part that SaveNew failed to save and also form its message key.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success,
            OwnershipError,
            UsageError,
            StockItemInstanceInfoError,
            NoPermissions = NoPermission
        }
    }
}
