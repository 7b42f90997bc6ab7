/*
 * Holds one staged supplier row of a data import, mapped to the ImpSupplier table, and writes
 * edits to it back. Apart from the key and the IsValid and IsValidated flags, every column is a
 * string. A row therefore carries whatever text it was given, including flag-like columns such as
 * IsActive and IsArchive, and nothing here parses or checks that text. A caller corrects fields
 * through the setters and then calls Update. Update checks CanUpdate, runs the base Update inside
 * a transaction context and returns a ValidationResult with localized messages from the Admin
 * resource group.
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
    /// A staged supplier row of a data import.
    /// </summary>
    [Table("ImpSupplier")]
    public class ImpSupplier : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("Address")]
        private string address;
        [Column("Comment")]
        private string comment;
        [Column("CompanyCode")]
        private string companyCode;
        [Column("ContactEmail")]
        private string contactEmail;
        [Column("ContactName")]
        private string contactName;
        [Column("ContactPhone")]
        private string contactPhone;
        /// <summary>
        /// Taken as given; no length or format check is made in this class.
        /// </summary>
        [Column("CurrencyThreeLetterCode")]
        private string currencyThreeLetterCode;
        [Column("Email")]
        private string email;
        [Column("ErrorMessage")]
        private string errorMessage;
        [Column("GeneralLedgerCode")]
        private string generalLedgerCode;
        [Column("ImpAction")]
        private string impAction;
        [Column("ImpSupplierCodeByCompanyAction")]
        private string impSupplierCodeByCompanyAction;
        /// <summary>
        /// IsActive and IsArchive are strings rather than bools, so text that is not a valid flag
        /// can still be staged; no conversion happens in this class.
        /// </summary>
        [Column("IsActive")]
        private string isActive;
        [Column("IsArchive")]
        private string isArchive;
        /// <summary>
        /// Exposed only through IsValid, which has no setter; nothing in this class assigns it.
        /// </summary>
        [VirtualColumn("IsValid")]
        private bool isValid;
        /// <summary>
        /// Unlike IsValid, this flag has a setter and a Column attribute, so callers can change it
        /// and it is among the mapped columns.
        /// </summary>
        [Column("IsValidated")]
        private bool isValidated;
        [Column("Name")]
        private string name;
        [Column("Phone")]
        private string phone;
        [Column("RemoveSupplierCodeByCompany")]
        private string removeSupplierCodeByCompany;
        [Column("SupplierCode")]
        private string supplierCode;
        [Column("SupplierCodeByCompany")]
        private string supplierCodeByCompany;
        [Column("TermName")]
        private string termName;

        #endregion

        #region Constructors

        public ImpSupplier()
        {
        }

        /// <summary>
        /// Sets only the key and leaves every other field at its default. Id has no setter, so in
        /// this class this constructor is the only way to give a row its key.
        /// </summary>
        public ImpSupplier(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string Address
        {
            get { return address; }
            set { address = value; }
        }

        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }

        public string CompanyCode
        {
            get { return companyCode; }
            set { companyCode = value; }
        }

        public string ContactEmail
        {
            get { return contactEmail; }
            set { contactEmail = value; }
        }

        public string ContactName
        {
            get { return contactName; }
            set { contactName = value; }
        }

        public string ContactPhone
        {
            get { return contactPhone; }
            set { contactPhone = value; }
        }

        public string CurrencyThreeLetterCode
        {
            get { return currencyThreeLetterCode; }
            set { currencyThreeLetterCode = value; }
        }

        public string Email
        {
            get { return email; }
            set { email = value; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        public string GeneralLedgerCode
        {
            get { return generalLedgerCode; }
            set { generalLedgerCode = value; }
        }

        public string ImpAction
        {
            get { return impAction; }
            set { impAction = value; }
        }

        public string ImpSupplierCodeByCompanyAction
        {
            get { return impSupplierCodeByCompanyAction; }
            set { impSupplierCodeByCompanyAction = value; }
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

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Phone
        {
            get { return phone; }
            set { phone = value; }
        }

        public string RemoveSupplierCodeByCompany
        {
            get { return removeSupplierCodeByCompany; }
            set { removeSupplierCodeByCompany = value; }
        }

        public string SupplierCode
        {
            get { return supplierCode; }
            set { supplierCode = value; }
        }

        public string SupplierCodeByCompany
        {
            get { return supplierCodeByCompany; }
            set { supplierCodeByCompany = value; }
        }

        public string TermName
        {
            get { return termName; }
            set { termName = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The message list is always new and non-null: empty on Success and holding one message
        /// otherwise. CanUpdate is checked before the transaction context is opened. A false result
        /// from the base Update and an exception both lead to a rollback and the same EditError
        /// message; only the exception is logged.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpSupplier_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpSupplier_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    // Commit is reached only after the base Update returned true; the false path
                    // and the exception path both roll back instead.
                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // The rollback comes before the logging call, so the transaction is already
                    // closed if logging itself throws.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpSupplier_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// Declared per class: here NoPermissions is 0, Error 1 and Success 2. Values of the other
        /// classes' ValidationResult enums cannot be compared with these by number.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }
    }
}
