/*
 * Represents one row of stockroom.StockItemDistribution: how much of a stock item, in plain,
 * booked and base-unit quantities, sits in a location section, optionally tied to a batch and to a
 * parent distribution. Besides mapped columns, it carries virtual columns for batch data and the
 * section name, plus a lazily built collection of its distribution details keyed by this row's id.
 * An instance is loaded either by primary key or by one of two lookups: stock item and section, or
 * item and section, chosen through the constructor. Create, Update and Archive check permissions,
 * then run the base-class Save or Update in a new transaction context. They commit on success and
 * roll back on a false result or an exception, logging the exception.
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
    /// The quantity of a stock item kept in one location section.
    /// </summary>
    [Table("stockroom.StockItemDistribution")]
    public class StockItemDistribution : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Constants

        /// <summary>
        /// Lookup names passed to the base-class Load overload; each matches a Filter member and is
        /// sent with its own parameter names.
        /// </summary>
        private const string BY_STOCK_ITEM_AND_LOCATION_SECTION_FILTER = "ByStockItemAndLocationSection";
        private const string BY_ITEM_AND_LOCATION_SECTION_FILTER = "ByItemAndLocationSection";

        #endregion

        #region Fields

        /// <summary>
        /// Zero means no key is known. Id exposes no setter, and the id constructor is the only
        /// place in this class that assigns it.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [Column("BaseUOMBookedQuantity")]
        private decimal? baseUOMBookedQuantity;
        [Column("BaseUOMId")]
        private int? baseUOMId;
        [Column("BaseUOMQuantity")]
        private decimal? baseUOMQuantity;
        /// <summary>
        /// The batch expiration date and identifier are mapped as virtual columns and exposed
        /// through getter-only properties, so callers can read them but not set them.
        /// </summary>
        [VirtualColumn("BatchExpirationDate")]
        private DateTime? batchExpirationDate;
        [VirtualColumn("BatchIdentifier")]
        private string batchIdentifier;
        [Column("BookedQuantity")]
        private decimal bookedQuantity;
        /// <summary>
        /// Has no column mapping; it is filled on the first read of DistributionDetails or through
        /// its setter.
        /// </summary>
        private StockItemDistributionDetailCollection distributionDetails;
        [Column("ItemAccountId")]
        private int itemAccountId;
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
        private int? locationSectionId;
        [VirtualColumn("LocationSectionName")]
        private string locationSectionName;
        [Column("Quantity")]
        private decimal quantity;
        [Column("StockItemBatchId")]
        private int? stockItemBatchId;
        [Column("StockItemDistributionParentId")]
        private int? stockItemDistributionParentId;
        [Column("StockItemId")]
        private int stockItemId;
        /// <summary>
        /// Set only by the filter constructor. Otherwise filter keeps its default,
        /// ByStockItemAndLocationSection, and args stays null.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public StockItemDistribution()
        {
        }

        public StockItemDistribution(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// For either filter, pass exactly two values: the stock item or item first, and the
        /// location section second.
        /// </summary>
        public StockItemDistribution(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int Id => id;

        public decimal? BaseUOMBookedQuantity
        {
            get { return baseUOMBookedQuantity; }
            set { baseUOMBookedQuantity = value; }
        }

        public int? BaseUOMId
        {
            get { return baseUOMId; }
            set { baseUOMId = value; }
        }

        public decimal? BaseUOMQuantity
        {
            get { return baseUOMQuantity; }
            set { baseUOMQuantity = value; }
        }

        public DateTime? BatchExpirationDate => batchExpirationDate;

        public string BatchIdentifier => batchIdentifier;

        public decimal BookedQuantity
        {
            get { return bookedQuantity; }
            set { bookedQuantity = value; }
        }

        public StockItemDistributionDetailCollection DistributionDetails
        {
            get
            {
                // Built only once a row id exists, so a new unsaved distribution returns null
                // unless a collection was assigned. After that, the same cached instance is
                // returned on every read.
                if (distributionDetails == null && Id != 0)
                {
                    // The collection is constructed with the ByStockItemDistribution filter and
                    // this row's Id, which ties the details to this distribution.
                    distributionDetails = new StockItemDistributionDetailCollection(StockItemDistributionDetailCollection.Filter.ByStockItemDistribution, Id);
                }

                return distributionDetails;
            }
            // Assigning replaces the cached collection; assigning null lets the next read build it
            // again when Id is nonzero.
            set { distributionDetails = value; }
        }

        public int ItemAccountId
        {
            get { return itemAccountId; }
            set { itemAccountId = value; }
        }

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

        public int? StockItemBatchId
        {
            get { return stockItemBatchId; }
            set { stockItemBatchId = value; }
        }

        public int? StockItemDistributionParentId
        {
            get { return stockItemDistributionParentId; }
            set { stockItemDistributionParentId = value; }
        }

        public int StockItemId
        {
            get { return stockItemId; }
            set { stockItemId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the result of the chosen load. With id 0, the filter constructor must have
        /// supplied args, since each case reads args.Length.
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
                case Filter.ByStockItemAndLocationSection:
                    // Example: new StockItemDistribution(Filter.ByStockItemAndLocationSection, 12,
                    // 4) passes the count check and sends 12 as StockItem and 4 as
                    // LocationSection; a single value would throw.
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_STOCK_ITEM_AND_LOCATION_SECTION_FILTER, new KeyValuePair<string, object>("StockItem", args[0]), new KeyValuePair<string, object>("LocationSection", args[1]));
                case Filter.ByItemAndLocationSection:
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    // Same two-value rule, but this lookup sends the first value under the
                    // parameter name Item instead of StockItem.
                    return Load(BY_ITEM_AND_LOCATION_SECTION_FILTER, new KeyValuePair<string, object>("Item", args[0]), new KeyValuePair<string, object>("LocationSection", args[1]));
            }

            // Reached only for a filter value that has no case, such as an integer cast outside
            // the enum.
            return false;
        }

        /// <summary>
        /// Archiving is an update recorded under the Archive audit action. It needs update
        /// permission rather than a separate one, and it reports failure with the edit-error
        /// message.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemDistribution_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }


            // Set after the permission check and before the transaction, so a denied call leaves
            // AuditAction unchanged. The value stays on the instance after the call returns.
            AuditAction = AuditableAction.Archive;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // The inherited parameterless Update runs with AuditAction already set to
                    // Archive.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemDistribution_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    // Commit happens only after a successful Update; the using block disposes the
                    // context on every path.
                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // The exception is logged and reported as Error with the same message as a
                    // false Update.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemDistribution_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Permission is checked before any transaction opens. The inherited Save then runs inside
        /// the transaction, and a false result or an exception rolls it back and returns Error with
        /// the add-error message.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemDistribution_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemDistribution_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemDistribution_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Same flow as Archive, without changing AuditAction; the inner Update() call resolves to
        /// the inherited parameterless method, not to this overload.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemDistribution_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemDistribution_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemDistribution_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// The first member, value 0, is also the filter an instance holds when no filter
        /// constructor was used.
        /// </summary>
        public enum Filter
        {
            ByStockItemAndLocationSection,
            ByItemAndLocationSection
        }

        /// <summary>
        /// NoPermissions is an alias with NoPermission's value, so both names compare equal;
        /// Create, Update and Archive return the alias.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission,
            StockItemAndLocationSectionNotUnique,
            QtyLessThanZero,
            Error,
            Success,
            NoPermissions = NoPermission
        }
    }
}
