/*
 * Represents one row of stockroom.StockItemDetailByAccount: a stock item's base-unit quantities,
 * booked, sent and requested amounts, and min, max and reorder levels for one item account. An
 * instance is loaded either by primary key or by the item-location-and-account lookup, depending
 * on which constructor set it up, and is then written through Create or Update. Create and Update
 * each check the base-class permission first. They then run the base-class Save or Update inside a
 * new transaction context, commit on success, and roll back on a false result or an exception.
 * Each reports the outcome as a ValidationResult plus localized messages.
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
    /// A stock item's quantity split by item account.
    /// </summary>
    [Table("stockroom.StockItemDetailByAccount")]
    public class StockItemDetailByAccount : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Constants

        /// <summary>
        /// Name handed to the base-class Load overload for the item-location-and-account lookup;
        /// Load pairs it with the "ItemLocation" and "Account" parameters.
        /// </summary>
        private const string BY_ITEM_LOCATION_AND_ACCOUNT_FILTER = "ByItemLocationAndAccount";

        #endregion

        #region Fields

        /// <summary>
        /// Zero means no key is known; Load uses a nonzero id to load by primary key instead of by
        /// the filter.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [Column("BaseUOMBookedQuantity")]
        private decimal? baseUOMBookedQuantity;
        [Column("BaseUOMId")]
        private int? baseUOMId;
        [Column("BaseUOMQuantity")]
        private decimal? baseUOMQuantity;
        [Column("BaseUOMSentTo")]
        private decimal? baseUOMSentTo;
        [Column("ItemAccountId")]
        private int itemAccountId;
        [Column("MaxQty")]
        private decimal? maxQty;
        [Column("MinQty")]
        private decimal? minQty;
        [Column("PointOfReorderQty")]
        private decimal? pointOfReorderQty;
        [Column("RequestedByBaseUOMQuantity")]
        private decimal? requestedByBaseUOMQuantity;
        [Column("RequestedFromBaseUOMQuantity")]
        private decimal? requestedFromBaseUOMQuantity;
        [Column("StockItemId")]
        private int stockItemId;
        /// <summary>
        /// Set only by the filter constructor. With the other constructors, filter keeps its enum
        /// default, the first member ByItemLocationAndAccount, and args stays null.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public StockItemDetailByAccount()
        {
        }

        /// <summary>
        /// Prepares a primary-key load: call Load afterwards to fill the remaining fields.
        /// </summary>
        public StockItemDetailByAccount(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Prepares a filtered load. For ByItemLocationAndAccount, pass exactly two values, the
        /// item location first and the account second, then call Load.
        /// </summary>
        public StockItemDetailByAccount(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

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

        public decimal? BaseUOMSentTo
        {
            get { return baseUOMSentTo; }
            set { baseUOMSentTo = value; }
        }

        public int ItemAccountId
        {
            get { return itemAccountId; }
            set { itemAccountId = value; }
        }

        public decimal? MaxQty
        {
            get { return maxQty; }
            set { maxQty = value; }
        }

        public decimal? MinQty
        {
            get { return minQty; }
            set { minQty = value; }
        }

        public decimal? PointOfReorderQty
        {
            get { return pointOfReorderQty; }
            set { pointOfReorderQty = value; }
        }

        public decimal? RequestedByBaseUOMQuantity
        {
            get { return requestedByBaseUOMQuantity; }
            set { requestedByBaseUOMQuantity = value; }
        }

        public decimal? RequestedFromBaseUOMQuantity
        {
            get { return requestedFromBaseUOMQuantity; }
            set { requestedFromBaseUOMQuantity = value; }
        }

        public int StockItemId
        {
            get { return stockItemId; }
            set { stockItemId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the result of whichever load runs. When id is 0, args must have been set by the
        /// filter constructor, because the switch reads args.Length.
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
                case Filter.ByItemLocationAndAccount:
                    // Any count other than two throws. For example, new
                    // StockItemDetailByAccount(Filter.ByItemLocationAndAccount, 7) gives
                    // args.Length 1, so Load throws before any query.
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    // Argument order matters: args[0] is sent as ItemLocation and args[1] as
                    // Account.
                    return Load(BY_ITEM_LOCATION_AND_ACCOUNT_FILTER, new KeyValuePair<string, object>("ItemLocation", args[0]), new KeyValuePair<string, object>("Account", args[1]));
            }

            // Reached only for a filter value that has no case, such as an integer cast outside
            // the enum.
            return false;
        }

        /// <summary>
        /// validationMessages is always a new list, empty on Success and holding one localized
        /// message otherwise.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // The permission check runs before any transaction is opened, so a denied call returns
            // without creating a database context.
            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemDetailByAccount_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Save is the inherited save; a false result is treated as a failure and
                    // undone.
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemDetailByAccount_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    // Commit happens only after Save succeeded; the using block disposes the
                    // context on every path.
                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // An exception from Save or Commit is logged and reported as Error with the
                    // same add-error message as a false Save.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemDetailByAccount_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Same flow as Create, except that the inner call is the inherited parameterless Update
        /// and failures use the edit-error message.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemDetailByAccount_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Calls the inherited parameterless Update, not this method again; the out
                    // parameter makes the two signatures differ.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemDetailByAccount_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "StockItemDetailByAccount_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        public enum Filter
        {
            ByItemLocationAndAccount
        }

        /// <summary>
        /// NoPermissions is an alias with the same value as NoPermission, so either name compares
        /// equal; Create and Update return the alias.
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
