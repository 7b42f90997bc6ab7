/*
 * Records one price of a supplier item as a history row and reads such rows back. A row is found
 * either by primary key or, when built with a filter and arguments, by item code and supplier
 * through a named lookup in the base Load. Create stamps the row with the current UTC time and
 * saves it. It turns a missing permission, a false save result or an exception into a
 * ValidationResult, with localized messages in the out list. The linked SupplierItem is built
 * lazily from the stored id, and setting it keeps the id in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One recorded price of a supplier item.
    /// </summary>
    [Table("shared.SupplierItemPriceAuditTrail")]
    public class SupplierItemPriceAuditTrail : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Constants

        /// <summary>
        /// Name of the base lookup that Load uses for Filter.ByItemCodeAndSupplier.
        /// </summary>
        private const string BY_ITEM_CODE_AND_SUPPLIER_FILTER = "ByItemCodeAndSupplier";

        #endregion

        #region Fields

        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// code and supplierName are virtual columns whose properties have only getters, so they
        /// hold values read on load and are never set from this class.
        /// </summary>
        [VirtualColumn("Code")]
        private string code;
        [Column("Date")]
        private DateTime date;
        [Column("Price")]
        private decimal? price;
        /// <summary>
        /// Cached SupplierItem object; supplierItemId is the mapped column, and the object is built
        /// from it on first access.
        /// </summary>
        private SupplierItem supplierItem;
        [Column("SupplierItemId")]
        private int supplierItemId;
        [VirtualColumn("SupplierName")]
        private string supplierName;
        /// <summary>
        /// filter and args are set only by the filter constructor and are read by Load when no id
        /// is known.
        /// </summary>
        private Filter filter;
        private object[] args;

        #endregion

        #region Constructors

        public SupplierItemPriceAuditTrail()
        {
        }

        public SupplierItemPriceAuditTrail(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Prepares a lookup without touching the database; args must match the count Load expects
        /// for the filter, which is two for ByItemCodeAndSupplier (item code, then supplier).
        /// </summary>
        public SupplierItemPriceAuditTrail(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string Code => code;

        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        public decimal? Price
        {
            get { return price; }
            set { price = value; }
        }

        public SupplierItem SupplierItem
        {
            get
            {
                // An object is built only while nothing is cached and the id is non-zero, so an id
                // of 0 yields null; later reads return the cached object without looking at
                // supplierItemId again.
                if (supplierItem == null && supplierItemId != 0)
                {
                    supplierItem = new SupplierItem(supplierItemId);
                }

                return supplierItem;
            }
            set
            {
                // Assigning null sets the id to 0, so the getter then returns null as well.
                supplierItemId = value?.Id ?? 0;
                supplierItem = value;
            }
        }

        public int SupplierItemId
        {
            get { return supplierItemId; }
            set { supplierItemId = value; }
        }

        public string SupplierName => supplierName;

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
                case Filter.ByItemCodeAndSupplier:
                    // The two arguments go to the lookup as ItemCode and Supplier in that order;
                    // any other count throws before any query runs.
                    if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                    return Load(BY_ITEM_CODE_AND_SUPPLIER_FILTER, new KeyValuePair<string, object>("ItemCode", args[0]), new KeyValuePair<string, object>("Supplier", args[1]));
            }

            // Reached only for a filter value the switch has no case for; nothing is loaded.
            return false;
        }

        /// <summary>
        /// Writes one price history row. The row is written on behalf of the item being saved, so
        /// the item permission is only asked when checkPermissions is set.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages, bool checkPermissions = true)
        {
            validationMessages = new List<string>();

            if (checkPermissions && !((User)User.CurrentUser).HasEditPermissionForItem)
            {
                // The message uses the Item_ resource keys, matching the item edit permission that
                // is checked.
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Item_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Overwrites any Date the caller set, so each row created here carries the time of
            // saving in UTC.
            Date = DateTime.UtcNow;

            try
            {
                // No transaction is opened here; a false result from Save falls through to the
                // error message below.
                if (Save())
                {
                    return ValidationResult.Success;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, and the method ends with the same
                // Error result as a failed save.
                StaticProxy.Logger.Log(ex);
            }

            validationMessages.Add(StaticProxy.Local.GetString("Admin", "Item_EditError_Message"));
            return ValidationResult.Error;
        }

        #endregion

        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }

        public enum Filter
        {
            ByItemCodeAndSupplier
        }
    }
}
