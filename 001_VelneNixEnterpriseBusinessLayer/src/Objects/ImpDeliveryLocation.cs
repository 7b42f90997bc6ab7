/*
 * Holds one staged delivery location row for the ImpDeliveryLocation table, with address, name and
 * phone in columns whose underscored names the fields repeat verbatim. Every imported value,
 * including the IsActive, IsArchive and UseSpecialPermission settings, is held as text. Only
 * IsValidated and the read-only virtual IsValid are booleans. Saving goes through Update(out
 * messages), which first runs a CanUpdate permission check. It then calls the inherited
 * parameterless Update inside a transaction context, committing on true and rolling back on false
 * or on an exception.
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
    /// A staged delivery location row of a data import.
    /// </summary>
    [Table("ImpDeliveryLocation")]
    public class ImpDeliveryLocation : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("CompanyCode")]
        private string companyCode;
        [Column("CompanyName")]
        private string companyName;
        /// <summary>
        /// The three DeliveryLocation_ fields are free text; no format check is made on address,
        /// name or phone in this class.
        /// </summary>
        [Column("DeliveryLocation_Address")]
        private string deliveryLocation_Address;
        [Column("DeliveryLocation_Name")]
        private string deliveryLocation_Name;
        [Column("DeliveryLocation_Phone")]
        private string deliveryLocation_Phone;
        [Column("ErrorMessage")]
        private string errorMessage;
        [Column("ImpAction")]
        private string impAction;
        [Column("IsActive")]
        private string isActive;
        [Column("IsArchive")]
        private string isArchive;
        /// <summary>
        /// Virtual column, read-only through its property and never assigned by this class.
        /// </summary>
        [VirtualColumn("IsValid")]
        private bool isValid;
        [Column("IsValidated")]
        private bool isValidated;
        /// <summary>
        /// Stored as text like IsActive and IsArchive, not as a bool, so whatever string was
        /// imported is kept as given.
        /// </summary>
        [Column("UseSpecialPermission")]
        private string useSpecialPermission;

        #endregion

        #region Constructors

        public ImpDeliveryLocation()
        {
        }

        /// <summary>
        /// Sets only the key; the read-only Id property offers no other way to change it.
        /// </summary>
        public ImpDeliveryLocation(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string CompanyCode
        {
            get { return companyCode; }
            set { companyCode = value; }
        }

        public string CompanyName
        {
            get { return companyName; }
            set { companyName = value; }
        }

        public string DeliveryLocation_Address
        {
            get { return deliveryLocation_Address; }
            set { deliveryLocation_Address = value; }
        }

        public string DeliveryLocation_Name
        {
            get { return deliveryLocation_Name; }
            set { deliveryLocation_Name = value; }
        }

        public string DeliveryLocation_Phone
        {
            get { return deliveryLocation_Phone; }
            set { deliveryLocation_Phone = value; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        public string ImpAction
        {
            get { return impAction; }
            set { impAction = value; }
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

        public string UseSpecialPermission
        {
            get { return useSpecialPermission; }
            set { useSpecialPermission = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Permission is checked before any transaction exists, so a NoPermissions result leaves
        /// the database untouched. On NoPermissions or Error the out list holds exactly one message
        /// from the Admin resource group, keyed by this class name. On Success the list is empty.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpDeliveryLocation_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Context creation is outside the try; a failure there propagates to the caller
            // instead of becoming Error. The using block disposes the context whichever return is
            // taken.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Calls the inherited parameterless Update; a false result is treated like an
                    // exception, with a rollback and the edit-error message.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpDeliveryLocation_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    // Commit happens only after Update returned true without throwing.
                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // Logs and swallows the exception, so callers get Error and the generic
                    // message rather than the exception.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpDeliveryLocation_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// Nested per class, so it is a different type from the other staging classes'
        /// ValidationResult; values default to 0, 1 and 2.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }
    }
}
