/*
 * Holds one staged item row for the ImpItem table, combining the item's own values with those of a
 * supplier item, and saves edits to it. Unlike the other staging rows it carries two action
 * columns, ImpItemAction and ImpSupplierItemAction. The item part and the supplier part therefore
 * each have their own action text, plus a RemoveSupplierItem value. Price, Tax and the IsActive
 * and IsArchive values are kept as strings. Update(out messages) checks CanUpdate, then runs the
 * inherited parameterless Update in a transaction context. It commits on true and rolls back on
 * false or on an exception.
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
    /// A staged item row of a data import.
    /// </summary>
    [Table("ImpItem")]
    public class ImpItem : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("CategoryCode")]
        private string categoryCode;
        [Column("CompanyCode")]
        private string companyCode;
        [Column("Description")]
        private string description;
        [Column("ErrorMessage")]
        private string errorMessage;
        /// <summary>
        /// Held as text; no lookup or check against other data is made here.
        /// </summary>
        [Column("GeneralLedger")]
        private string generalLedger;
        /// <summary>
        /// Two separate action columns; setting one never changes the other.
        /// </summary>
        [Column("ImpItemAction")]
        private string impItemAction;
        [Column("ImpSupplierItemAction")]
        private string impSupplierItemAction;
        [Column("IsActive")]
        private string isActive;
        [Column("IsArchive")]
        private string isArchive;
        /// <summary>
        /// Virtual column, read-only through its property and never assigned in this class.
        /// </summary>
        [VirtualColumn("IsValid")]
        private bool isValid;
        [Column("IsValidated")]
        private bool isValidated;
        [Column("Maker")]
        private string maker;
        [Column("Name")]
        private string name;
        /// <summary>
        /// Price and Tax are text, so a value like "12.50" is stored exactly as given and is never
        /// rounded or parsed here.
        /// </summary>
        [Column("Price")]
        private string price;
        /// <summary>
        /// A text value like IsActive and IsArchive, not a bool.
        /// </summary>
        [Column("RemoveSupplierItem")]
        private string removeSupplierItem;
        /// <summary>
        /// SupplierDefaultCode, SupplierItemCode, SupplierItemDescription and SupplierName are
        /// independent strings. The class does not require them to be filled together or to match
        /// SupplierName.
        /// </summary>
        [Column("SupplierDefaultCode")]
        private string supplierDefaultCode;
        [Column("SupplierItemCode")]
        private string supplierItemCode;
        [Column("SupplierItemDescription")]
        private string supplierItemDescription;
        [Column("SupplierName")]
        private string supplierName;
        [Column("Tax")]
        private string tax;
        [Column("UnitOfMeasure")]
        private string unitOfMeasure;

        #endregion

        #region Constructors

        public ImpItem()
        {
        }

        /// <summary>
        /// Sets only the key; the remaining fields keep their defaults until assigned.
        /// </summary>
        public ImpItem(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read-only; only the int constructor supplies the key.
        /// </summary>
        public int Id => id;

        public string CategoryCode
        {
            get { return categoryCode; }
            set { categoryCode = value; }
        }

        public string CompanyCode
        {
            get { return companyCode; }
            set { companyCode = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        public string GeneralLedger
        {
            get { return generalLedger; }
            set { generalLedger = value; }
        }

        public string ImpItemAction
        {
            get { return impItemAction; }
            set { impItemAction = value; }
        }

        public string ImpSupplierItemAction
        {
            get { return impSupplierItemAction; }
            set { impSupplierItemAction = value; }
        }

        public string IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public string IsArchive
        {
            get { return isArchive; }
            set { isArchive = value; }
        }

        public bool IsValid => isValid;

        public bool IsValidated
        {
            get { return isValidated; }
            set { isValidated = value; }
        }

        public string Maker
        {
            get { return maker; }
            set { maker = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Price
        {
            get { return price; }
            set { price = value; }
        }

        public string RemoveSupplierItem
        {
            get { return removeSupplierItem; }
            set { removeSupplierItem = value; }
        }

        public string SupplierDefaultCode
        {
            get { return supplierDefaultCode; }
            set { supplierDefaultCode = value; }
        }

        public string SupplierItemCode
        {
            get { return supplierItemCode; }
            set { supplierItemCode = value; }
        }

        public string SupplierItemDescription
        {
            get { return supplierItemDescription; }
            set { supplierItemDescription = value; }
        }

        public string SupplierName
        {
            get { return supplierName; }
            set { supplierName = value; }
        }

        public string Tax
        {
            get { return tax; }
            set { tax = value; }
        }

        public string UnitOfMeasure
        {
            get { return unitOfMeasure; }
            set { unitOfMeasure = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Permission is checked before any database work, so NoPermissions leaves nothing to roll
        /// back. The out list is always new: empty on Success and holding one localized message,
        /// keyed by this class name, on NoPermissions or Error.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpItem_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Context creation sits outside the try, so a failure there propagates unlogged. The
            // using block disposes the context on every return.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Calls the inherited parameterless Update; false rolls back and reports the
                    // same edit-error message as an exception.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpItem_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    // Reached only when Update returned true and nothing threw.
                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // The exception is logged and not rethrown, so the caller sees only Error. An
                    // exception from Rollback itself would still escape.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpItem_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// Defaults give NoPermissions 0, Error 1 and Success 2. This nested type is distinct from
        /// the other staging classes' ValidationResult enums.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }
    }
}
