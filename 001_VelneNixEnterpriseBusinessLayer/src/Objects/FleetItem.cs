/*
 * Models a fleet vehicle row that points to an asset item and a location section and owns five
 * child collections: equipment, licences, mileages, maintenances and fuel costs. Single-object
 * references are built lazily from their stored ids. Each child collection is loaded by fleet-item
 * id on first access, once the item has an id. Custom attributes attach through an attribute
 * container found by the runtime type name. Save writes the row, then any child lines not yet
 * stored, then moves staged files, all in one transaction that commits only if every step
 * succeeds; Update and Archive write the row alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.StorageManagers.Enums;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A vehicle of the fleet, kept as an asset, with its equipment, licences, mileage, maintenance
    /// and fuel costs.
    /// </summary>
    [Table("stockroom.FleetItem")]
    public class FleetItem : PersistentEntity, ISinglePrimaryKeyEntity, IAttributeContainer
    {
        #region Constants

        /// <summary>
        /// Filter name handed to the base Load, paired with the single "StockItemInstanceInfo"
        /// parameter.
        /// </summary>
        private const string BY_STOCK_ITEM_INSTANCE_INFO_FILTER = "ByStockItemInstanceInfo";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        private AssetItem assetItem;
        [Column("AssetItemId")]
        private int assetItemId;
        private ShAttributeCollection attributes;
        /// <summary>
        /// The five collection fields are read directly by Save, not through their properties. A
        /// collection that was never read or assigned therefore stays null and is skipped, instead
        /// of being loaded just to be saved.
        /// </summary>
        private FleetItemEquipmentCollection equipmentItems;
        private FleetItemFuelCostCollection fuelCosts;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsDeleted")]
        private bool isDeleted;
        private FleetItemLicenseCollection licenses;
        private LocationSection locationSection;
        [Column("LocationSectionId")]
        private int locationSectionId;
        private FleetItemMaintenanceCollection maintenances;
        private FleetItemMileageCollection mileages;
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public FleetItem()
        {
        }

        public FleetItem(int id)
        {
            this.id = id;
        }

        public FleetItem(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int Id => id;

        public AssetItem AssetItem
        {
            get
            {
                // Id 0 means no asset item. The built instance is cached and is not rebuilt if
                // AssetItemId is changed afterwards.
                if (assetItem == null && assetItemId != 0)
                {
                    assetItem = new AssetItem(assetItemId);
                }

                return assetItem;
            }
            set
            {
                assetItemId = value?.Id ?? 0;
                assetItem = value;
            }
        }

        public int AssetItemId
        {
            get { return assetItemId; }
            set { assetItemId = value; }
        }

        public ShAttributeCollection Attributes
        {
            get
            {
                // Null while the container definition is inactive, as for the other attribute containers.
                if (attributes == null && ContainerDefinition.IsActive)
                {
                    // Built once and then cached: after that, the container definition's active
                    // state is no longer checked, so a later deactivation does not drop the
                    // collection.
                    attributes = new ShAttributeCollection(this, default(int?));
                }

                return attributes;
            }
        }

        public void LoadAttributes(bool loadValues = false)
        {
            // When Attributes is null this call does nothing, and loadValues is ignored.
            Attributes?.Load(loadValues);
        }

        /// <summary>
        /// Looked up again on every access, with no caching, by the runtime type's full name. A
        /// subclass of FleetItem therefore gets the definition registered under its own name.
        /// </summary>
        public ShAttributeContainerDefinition ContainerDefinition => StaticProxy.AttributeManager.ContainerManager.GetContainerByType(this.GetType().FullName);

        public FleetItemEquipmentCollection EquipmentItems
        {
            get
            {
                // A new item with Id 0 gets null here, not an empty collection. Lines for a new
                // item reach Save only when the collection is supplied through the setter; the
                // same holds for the other four collections.
                if (equipmentItems == null && Id != 0)
                {
                    equipmentItems = new FleetItemEquipmentCollection(FleetItemEquipmentCollection.Filter.ByFleetItem, Id);
                }

                return equipmentItems;
            }
            // Assigning replaces any loaded collection. Assigning null makes the next read build a
            // fresh filtered collection when Id is non-zero.
            set { equipmentItems = value; }
        }

        public FleetItemFuelCostCollection FuelCosts
        {
            get
            {
                if (fuelCosts == null && Id != 0)
                {
                    fuelCosts = new FleetItemFuelCostCollection(FleetItemFuelCostCollection.Filter.ByFleetItem, Id);
                }

                return fuelCosts;
            }
            set { fuelCosts = value; }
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

        public FleetItemLicenseCollection Licenses
        {
            get
            {
                if (licenses == null && Id != 0)
                {
                    licenses = new FleetItemLicenseCollection(FleetItemLicenseCollection.Filter.ByFleetItem, Id);
                }

                return licenses;
            }
            set { licenses = value; }
        }

        public LocationSection LocationSection
        {
            get
            {
                if (locationSection == null && locationSectionId != 0)
                {
                    // Same lazy rule as AssetItem: id 0 yields null, and the cached section is
                    // kept if LocationSectionId changes later.
                    locationSection = new LocationSection(locationSectionId);
                }

                return locationSection;
            }
            set
            {
                locationSectionId = value?.Id ?? 0;
                locationSection = value;
            }
        }

        public int LocationSectionId
        {
            get { return locationSectionId; }
            set { locationSectionId = value; }
        }

        public FleetItemMaintenanceCollection Maintenances
        {
            get
            {
                if (maintenances == null && Id != 0)
                {
                    maintenances = new FleetItemMaintenanceCollection(FleetItemMaintenanceCollection.Filter.ByFleetItem, Id);
                }

                return maintenances;
            }
            set { maintenances = value; }
        }

        public FleetItemMileageCollection Mileages
        {
            get
            {
                if (mileages == null && Id != 0)
                {
                    mileages = new FleetItemMileageCollection(FleetItemMileageCollection.Filter.ByFleetItem, Id);
                }

                return mileages;
            }
            set { mileages = value; }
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
                case Filter.ByStockItemInstanceInfo:
                    // Exactly one argument is required: new
                    // FleetItem(Filter.ByStockItemInstanceInfo) with no argument leaves args empty
                    // and throws here.
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_STOCK_ITEM_INSTANCE_INFO_FILTER, new KeyValuePair<string, object>("StockItemInstanceInfo", args[0]));
            }

            // Reached only for a Filter value outside the enum's single member; nothing is loaded.
            return false;
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetItem_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // As with the approval rule, these flags stay set on the object even when the update
            // below fails and is rolled back.
            IsDeleted = true;
            IsActive = false;
            AuditAction = AuditableAction.Archive;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetItem_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetItem_EditError_Message"));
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

            // Id 0 selects the insert path, so a new item is checked with CanInsert and an
            // existing one with CanUpdate, matching the Save or Update call below.
            if (Id == 0 ? !CanInsert() : !CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetItem_NoPermissions_Message"));
                return ValidationResult.NoPermission;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // The row is written first, and each SaveNewLines lambda reads Id only when
                    // its line is saved, after the row write has run. The || chain short-circuits:
                    // after the first false, later collections are not attempted and the whole
                    // transaction is rolled back. Collections run in a fixed order: equipment,
                    // licences, mileages, maintenances, fuel costs.
                    if (!(Id == 0 ? Save() : Update())
                        || !SaveNewLines(equipmentItems, line => line.FleetItemId = Id) || !SaveNewLines(licenses, line => line.FleetItemId = Id)
                        || !SaveNewLines(mileages, line => line.FleetItemId = Id) || !SaveNewLines(maintenances, line => line.FleetItemId = Id)
                        || !SaveNewLines(fuelCosts, line => line.FleetItemId = Id))
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetItem_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    List<string> fileMessages;
                    // Staged files are moved only after every row write has succeeded, and a
                    // failed move rolls back all the rows written above. The guid is passed
                    // through unchanged to select the staging area.
                    if (CopyFromTempToEntityDirectory(guid, out fileMessages) != FileMoveValidationResult.Success)
                    {
                        dbContext.Transaction.Rollback();
                        // fileMessages may come back null, hence the guard. In that case the
                        // caller gets Error with an empty message list.
                        if (fileMessages != null) validationMessages.AddRange(fileMessages);
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // An exception from any step, including the file move, is logged and reported
                    // only as the generic edit-error message.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetItem_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Saves the lines added to the item (equipment, licences, mileages, ...) that have no row yet.
        /// </summary>
        private static bool SaveNewLines<T>(IEnumerable<T> lines, Action<T> belong) where T : PersistentEntity
        {
            // A null collection counts as success, and lines whose Exists is true are skipped, so
            // existing lines are never updated here. All stops at the first failed save. For
            // example, with three licences of which one exists, the other two are stamped with the
            // item id and saved in order; if the first fails, the second is neither stamped nor
            // saved and false is returned. An empty list returns true.
            return lines == null || lines.Where(line => !line.Exists).All(line => { belong(line); return line.Save(); });
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetItem_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Writes only the vehicle row. Child collections and staged files are left
                    // untouched, unlike in Save.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetItem_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "FleetItem_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        public enum Filter
        {
            ByStockItemInstanceInfo
        }

        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success,
            AssetItemError,
            /// <summary>
            /// An alias with the same underlying value as NoPermission, so both names compare
            /// equal. Save returns one name while Archive and Update return the other, and callers
            /// may test with either.
            /// </summary>
            NoPermissions = NoPermission
        }
    }
}
