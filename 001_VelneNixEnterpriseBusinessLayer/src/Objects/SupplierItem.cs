/*
 * Maps a SupplierItem row: a supplier's code, description, price, unit of measure, tax and ledger
 * links for one item. Fields carry their column mapping; GLCodeName, SupplierName,
 * SupplierNameCode and TaxCode are VirtualColumn fields exposed without setters, while ItemName is
 * VirtualColumn yet settable. Create and Update wrap the inherited permission checks and
 * persistence calls in a transaction context and turn their outcome into a ValidationResult plus a
 * list of message texts. The two methods differ only in the permission check, the persistence call
 * and the message keys.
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
    /// An item as a supplier sells it: code, price, unit and tax.
    /// </summary>
    [Table("SupplierItem")]
    public class SupplierItem : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("Code")]
        private string code;
        [Column("Description")]
        private string description;
        [VirtualColumn("GLCodeName")]
        private string gLCodeName;
        /// <summary>
        /// GeneralLedgerId, IdentifiableDistributionSize, MakerId, Price and TaxId are nullable, so
        /// null means no value; ItemId, SupplierId and UnitOfMeasureId default to 0 instead.
        /// </summary>
        [Column("GeneralLedgerId")]
        private int? generalLedgerId;
        [Column("IdentifiableDistributionSize")]
        private int? identifiableDistributionSize;
        [Column("IsActive")]
        private bool isActive;
        [Column("IsDeleted")]
        private bool isDeleted;
        [Column("ItemId")]
        private int itemId;
        [VirtualColumn("ItemName")]
        private string itemName;
        [Column("MakerId")]
        private int? makerId;
        [Column("Price")]
        private decimal? price;
        [Column("SupplierId")]
        private int supplierId;
        [VirtualColumn("SupplierName")]
        private string supplierName;
        [VirtualColumn("SupplierNameCode")]
        private string supplierNameCode;
        [VirtualColumn("TaxCode")]
        private string taxCode;
        [Column("TaxId")]
        private int? taxId;
        [Column("UnitOfMeasure")]
        private string unitOfMeasure;
        [Column("UnitOfMeasureId")]
        private int unitOfMeasureId;

        #endregion

        #region Constructors

        public SupplierItem()
        {
        }

        public SupplierItem(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string GLCodeName => gLCodeName;

        public int? GeneralLedgerId
        {
            get { return generalLedgerId; }
            set { generalLedgerId = value; }
        }

        public int? IdentifiableDistributionSize
        {
            get { return identifiableDistributionSize; }
            set { identifiableDistributionSize = value; }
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

        public int ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }

        public string ItemName
        {
            get { return itemName; }
            set { itemName = value; }
        }

        public int? MakerId
        {
            get { return makerId; }
            set { makerId = value; }
        }

        public decimal? Price
        {
            get { return price; }
            set { price = value; }
        }

        public int SupplierId
        {
            get { return supplierId; }
            set { supplierId = value; }
        }

        public string SupplierName => supplierName;

        public string SupplierNameCode => supplierNameCode;

        public string TaxCode => taxCode;

        public int? TaxId
        {
            get { return taxId; }
            set { taxId = value; }
        }

        public string UnitOfMeasure
        {
            get { return unitOfMeasure; }
            set { unitOfMeasure = value; }
        }

        public int UnitOfMeasureId
        {
            get { return unitOfMeasureId; }
            set { unitOfMeasureId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns NoPermissions, Error or Success. validationMessages is always a new list, empty
        /// on Success and holding exactly one message otherwise, so callers can read it without a
        /// null check.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // The permission check runs before any transaction context is created, so a refused
            // insert opens none.
            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "SupplierItem_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // The using block disposes the context on every return path, including those inside
            // the catch.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // A false return from Save counts as a failed insert: the transaction is
                    // rolled back and the add-error message returned, without logging.
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "SupplierItem_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // Any exception thrown in the try block ends here. It is rolled back, logged
                    // and reported with the same add-error message as a false Save, so callers
                    // cannot tell the two apart from the result.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "SupplierItem_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Same flow as Create, but gated by CanUpdate and using the edit-error message key.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "SupplierItem_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Calls a parameterless Update; this method needs an out argument, so the call
                    // cannot resolve back to itself.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "SupplierItem_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // As in Create, exceptions are logged and folded into Error with the same
                    // message as a false Update.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "SupplierItem_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// No explicit values, so NoPermissions is 0 and is the default of an unassigned
        /// ValidationResult.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }
    }
}
