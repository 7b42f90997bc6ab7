/*
 * Represents a named bundle of supplier item lines, mapped to the ItemBundle table, with lookups
 * by id, by a Single lookup that takes no arguments, and by name. Create and Update check the
 * current user's permission and the name's uniqueness. They then write the bundle row and its
 * lines inside one transaction, committing only if both succeed. Archive clears IsActive and sets
 * IsDelete through an update using the same pattern. Lines are read lazily from the bundle's Id,
 * and SaveLines reconciles the stored lines with the ones held in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A named set of supplier items ordered together.
    /// </summary>
    [Table("ItemBundle")]
    public class ItemBundle : IntegrationBase, ISinglePrimaryKeyEntity
    {
        #region Constants

        /// <summary>
        /// Names of the base Load filters; Load maps Filter.Single and Filter.ByName onto them.
        /// </summary>
        private const string SINGLE_FILTER = "Single";
        private const string BY_NAME_FILTER = "ByName";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsDelete")]
        private bool isDelete;
        /// <summary>
        /// Not mapped: the lines are reached through the ItemBundleItemSupplierItems property and
        /// written by SaveLines.
        /// </summary>
        private ItemBundleItemSupplierItemCollection itemBundleItemSupplierItems;
        [Column("Name")]
        private string name;
        [VirtualColumn("SupplierCode")]
        private string supplierCode;
        [Column("SupplierId")]
        private int? supplierId;
        [VirtualColumn("SupplierName")]
        private string supplierName;
        [Column("Type")]
        private ItemBundle.ItemBundleType type;
        /// <summary>
        /// Set only by the filter constructor; Load reads them when the id is 0.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public ItemBundle()
        {
        }

        public ItemBundle(int id)
        {
            this.id = id;
        }

        public ItemBundle(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int Id => id;

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public bool IsDelete
        {
            get { return isDelete; }
            set { isDelete = value; }
        }

        /// <summary>
        /// The bundle's lines: those stored (to be loaded) once it is saved, or those given. Create
        /// and Update store the lines given and drop the stored ones no longer among them.
        /// </summary>
        public ItemBundleItemSupplierItemCollection ItemBundleItemSupplierItems
        {
            get
            {
                // An unsaved bundle (id 0) gets no collection here, so the field stays null unless
                // one is assigned, and SaveLines then leaves the lines alone.
                if (itemBundleItemSupplierItems == null && id != 0)
                {
                    itemBundleItemSupplierItems = new ItemBundleItemSupplierItemCollection(ItemBundleItemSupplierItemCollection.Filter.ByItemBundle, id);
                }

                return itemBundleItemSupplierItems;
            }
            set { itemBundleItemSupplierItems = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string SupplierCode
        {
            get { return supplierCode; }
            set { supplierCode = value; }
        }

        public int? SupplierId
        {
            get { return supplierId; }
            set { supplierId = value; }
        }

        public string SupplierName
        {
            get { return supplierName; }
            set { supplierName = value; }
        }

        public ItemBundle.ItemBundleType Type
        {
            get { return type; }
            set { type = value; }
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

            // Single takes no arguments and ByName exactly one, the name. Any other count throws
            // before the query.
            switch (filter)
            {
                case Filter.Single:
                    if (args.Length != 0) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(SINGLE_FILTER);
                case Filter.ByName:
                    if (args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_NAME_FILTER, new KeyValuePair<string, object>("Name", args[0]));
            }

            // A Filter value with no matching case returns false without a lookup.
            return false;
        }

        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Without delete permission, the method returns before touching IsActive or IsDelete.
            if (!((User)User.CurrentUser).HasDeletePermissionForItemBundle)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemBundle_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // These flags stay set on the object even if the update below fails.
            IsActive = false;
            IsDelete = true;
            AuditAction = AuditableAction.Archive;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemBundle_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemBundle_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasAddPermissionForItemBundle)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemBundle_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            if (!IsNameUnique())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemBundle_NameNotUnique_Message"));
                return ValidationResult.NameNotUnique;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Because || short-circuits, SaveLines runs only when Save succeeded. A false
                    // from either rolls back the whole transaction and yields Error.
                    if (!Save() || !SaveLines())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemBundle_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // An exception from the row or from any line rolls everything back and is
                    // logged. The caller sees only the Error result and message.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemBundle_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!((User)User.CurrentUser).HasEditPermissionForItemBundle)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemBundle_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Runs before the transaction opens, so a name clash writes nothing.
            if (!IsNameUnique())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemBundle_NameNotUnique_Message"));
                return ValidationResult.NameNotUnique;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Same order as Create, but the bundle row is written with Update before the
                    // lines are reconciled.
                    if (!Update() || !SaveLines())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemBundle_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ItemBundle_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// No other bundle that is not archived carries this name.
        /// </summary>
        private bool IsNameUnique()
        {
            // For a new bundle Id is 0, so any bundle found by this name blocks it. On an edit,
            // finding the bundle itself passes.
            var sameName = new ItemBundle(Filter.ByName, Name);
            return !sameName.Load() || sameName.Id == Id;
        }

        /// <summary>
        /// Stores the lines given (each stamped with this bundle) and deletes the stored lines no
        /// longer among them; with no lines given, the stored ones stay.
        /// </summary>
        private bool SaveLines()
        {
            // Reads the field, not the property, so this check never triggers the lazy collection.
            if (itemBundleItemSupplierItems == null)
            {
                return true;
            }

            // The stored lines are loaded afresh by this bundle's Id, separately from the
            // in-memory collection.
            var stored = new ItemBundleItemSupplierItemCollection(ItemBundleItemSupplierItemCollection.Filter.ByItemBundle, Id);
            stored.Load();
            foreach (ItemBundleItemSupplierItem line in stored)
            {
                if (!itemBundleItemSupplierItems.Any(kept => kept.Id == line.Id) && !line.Delete())
                {
                    return false;
                }
            }

            foreach (ItemBundleItemSupplierItem line in itemBundleItemSupplierItems)
            {
                // Stamps every line with this bundle's Id, so newly created lines attach here.
                line.ItemBundleId = Id;
                if (!(line.Id == 0 ? line.Save() : line.Update()))
                {
                    return false;
                }
            }

            // Reached only when every removal and every write succeeded.
            return true;
        }

        #endregion

        public enum ItemBundleType
        {
            /// <summary>
            /// Explicit values keep each member's number fixed if members are reordered or added.
            /// </summary>
            PurchaseItemBundle = 0,
            InventoryItemBundle = 1
        }

        public enum Filter
        {
            Single,
            ByName
        }

        public enum ValidationResult
        {
            /// <summary>
            /// NoPermissions is the first member, so it holds the enum's default value, 0.
            /// </summary>
            NoPermissions,
            NameNotUnique,
            CantBeArchived,
            Error,
            Success
        }
    }
}
