/*
 * Represents one item's stock level in one stock and wraps its persistence in permission-checked,
 * transactional operations. An instance is built either with an id, which Load resolves by primary
 * key, or with a Filter and arguments, which Load turns into a named lookup. Create, Update and
 * Delete each check the matching Can* permission and run the base Save, Update or Delete inside a
 * transaction. They commit on success, roll back on failure or exception, and report through a
 * ValidationResult plus a list of localized messages. Many descriptive fields have getter-only
 * properties and are never assigned by this class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// The quantity of one item held in a stock, with its reorder levels.
    /// </summary>
    [Table("stockroom.StockItem")]
    public class StockItem : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Constants

        /// <summary>
        /// Name of the stored lookup that Load passes to the base Load(string, ...) when the
        /// instance was built with Filter.ByStockAndItem.
        /// </summary>
        private const string BY_STOCK_AND_ITEM_FILTER = "ByStockAndItem";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("ActualQuantity")]
        private decimal actualQuantity;
        /// <summary>
        /// This and the other VirtualColumn fields have getter-only properties, and no code in this
        /// class assigns them.
        /// </summary>
        [VirtualColumn("IsExpirationDateRequired")]
        private bool isExpirationDateRequired;
        [VirtualColumn("IsIdentifierRequired")]
        private bool isIdentifierRequired;
        [VirtualColumn("IsServiceDateRequired")]
        private bool isServiceDateRequired;
        [VirtualColumn("ItemAccountId")]
        private int? itemAccountId;
        [VirtualColumn("ItemAccountName")]
        private string itemAccountName;
        [VirtualColumn("ItemCode")]
        private string itemCode;
        [Column("ItemId")]
        private int itemId;
        [VirtualColumn("ItemMake")]
        private string itemMake;
        [VirtualColumn("ItemName")]
        private string itemName;
        [VirtualColumn("ItemUnitOfMeasure")]
        private string itemUnitOfMeasure;
        [VirtualColumn("Location")]
        private string location;
        [VirtualColumn("LocationId")]
        private int locationId;
        /// <summary>
        /// Nullable limits: null leaves a bound unset, which is distinct from a limit of 0. The
        /// same applies to MinQuantity and PointOfReorderQty.
        /// </summary>
        [Column("MaxQuantity")]
        private decimal? maxQuantity;
        [Column("MinQuantity")]
        private decimal? minQuantity;
        [Column("NotificationFlag")]
        private string notificationFlag;
        [Column("PointOfReorderQty")]
        private decimal? pointOfReorderQty;
        [Column("RequestedByBaseUOMQuantity")]
        private decimal requestedByBaseUOMQuantity;
        [Column("RequestedFromBaseUOMQuantity")]
        private decimal requestedFromBaseUOMQuantity;
        [Column("StockId")]
        private int stockId;
        /// <summary>
        /// Kept from the filter constructor until Load reads them. With the id constructor they
        /// keep their defaults and are not read, since Load returns early for a non-zero id.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public StockItem()
        {
        }

        public StockItem(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Defers the lookup: nothing is queried until Load, which checks the number of args
        /// against what the filter expects.
        /// </summary>
        public StockItem(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read-only; in this class only the StockItem(int) constructor sets it.
        /// </summary>
        public int Id => id;

        public decimal ActualQuantity
        {
            get { return actualQuantity; }
            set { actualQuantity = value; }
        }

        public bool IsExpirationDateRequired => isExpirationDateRequired;

        public bool IsIdentifierRequired => isIdentifierRequired;

        public bool IsServiceDateRequired => isServiceDateRequired;

        public int? ItemAccountId => itemAccountId;

        public string ItemAccountName => itemAccountName;

        public string ItemCode => itemCode;

        public int ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }

        public string ItemMake => itemMake;

        public string ItemName => itemName;

        public string ItemUnitOfMeasure => itemUnitOfMeasure;

        public string Location => location;

        public int LocationId => locationId;

        public decimal? MaxQuantity
        {
            get { return maxQuantity; }
            set { maxQuantity = value; }
        }

        public decimal? MinQuantity
        {
            get { return minQuantity; }
            set { minQuantity = value; }
        }

        public string NotificationFlag
        {
            get { return notificationFlag; }
            set { notificationFlag = value; }
        }

        public decimal? PointOfReorderQty
        {
            get { return pointOfReorderQty; }
            set { pointOfReorderQty = value; }
        }

        public decimal RequestedByBaseUOMQuantity
        {
            get { return requestedByBaseUOMQuantity; }
            set { requestedByBaseUOMQuantity = value; }
        }

        public decimal RequestedFromBaseUOMQuantity
        {
            get { return requestedFromBaseUOMQuantity; }
            set { requestedFromBaseUOMQuantity = value; }
        }

        public int StockId
        {
            get { return stockId; }
            set { stockId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Example: new StockItem(Filter.ByStockAndItem, 3, 7).Load() has id 0, so it loads through
        /// BY_STOCK_AND_ITEM_FILTER with Stock 3 and Item 7. new StockItem(5).Load() ignores the
        /// filter and uses the base primary-key load.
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
                case Filter.ByStockAndItem:
                    // Argument order matters: args[0] is the stock and args[1] the item. One or
                    // three arguments throw instead of loading.
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_STOCK_AND_ITEM_FILTER, new KeyValuePair<string, object>("Stock", args[0]), new KeyValuePair<string, object>("Item", args[1]));
            }

            // Reached only for a Filter value with no case, such as a number cast to Filter that
            // names no member.
            return false;
        }

        /// <summary>
        /// Thanks to the short-circuit ||, system users pass without any permission lookup. Other
        /// users need view permission on StockInstance objects with All access. The cast throws if
        /// CurrentUser holds a type other than User.
        /// </summary>
        public bool CanView()
        {
            var user = (User)User.CurrentUser;
            return user.IsSystem || user.HasViewPermission(Permission.PermissionObjectType.StockInstance, Permission.PermissionAccessType.All);
        }

        /// <summary>
        /// The permission check comes before the transaction is opened, so NoPermissions returns
        /// without touching the database. validationMessages is a new list on every call: empty on
        /// Success, and holding one localized message otherwise.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItem_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // A false Save is handled like an exception: the transaction is rolled back
                    // and Error is reported, so nothing from the failed save is committed.
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItem_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and turned into Error rather than rethrown, so callers
                    // see failures only through the return value and the message.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItem_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Delete(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Follows the same flow as Create. The inner Delete() call is the base parameterless
            // overload, not this method; the out parameter is what tells them apart.
            if (!CanDelete())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItem_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Delete())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItem_DeleteError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItem_DeleteError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItem_NoPermissions_Message"));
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
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItem_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItem_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        public enum Filter
        {
            /// <summary>
            /// Equals 0, which is the default value of the filter field.
            /// </summary>
            ByStockAndItem = 0
        }

        public enum ValidationResult
        {
            /// <summary>
            /// NoPermissions below is an alias with the same value 0. The methods here return
            /// NoPermissions, and either name compares equal to it. These numbers differ from
            /// StockItemBatch.ValidationResult, where Success is 2.
            /// </summary>
            NoPermission = 0,
            StockAndItemNotUnique = 1,
            MinGreaterThanMax = 2,
            Error = 3,
            Success = 4,
            NoPermissions = NoPermission
        }
    }
}
