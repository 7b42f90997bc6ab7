/*
 * Stores one audit row per sent e-mail: sender, recipients, subject, time, user, the entity type
 * and id it concerned, a supplier flag and a unique Guid. Load reads by primary key when Id is
 * set; otherwise it looks up by unique identifier, using Args, with Filter choosing the lookup.
 * Save(out) inserts or updates depending on Id, with no permission check or transaction.
 * Update(out) checks CanUpdate and wraps the base Update in a transaction context. Both report a
 * ValidationResult plus localized messages instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.QueryObjectCollections;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// One e-mail the system sent, with the record it was about.
    /// </summary>
    [Table("shared.EmailAuditTrail")]
    public class EmailAuditTrail : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Exposed through Args so callers can set the lookup values before Load; it is not a
        /// column.
        /// </summary>
        private object[] args;
        [Column("CurrentUserId")]
        private int currentUserId;
        /// <summary>
        /// Stores whatever the caller assigns; nothing in this class sets the time.
        /// </summary>
        [Column("DateTime")]
        private DateTime dateTime;
        [Column("EntityId")]
        private int entityId;
        [Column("EntityTypeId")]
        private int entityTypeId;
        /// <summary>
        /// Defaults to ByUniqueIdentifier, the enum's only member, so a new object with Id 0 always
        /// takes that lookup in Load.
        /// </summary>
        private FilterEnum filter;
        [Column("From")]
        private string from;
        [Column("IsSupplierEmail")]
        private bool isSupplierEmail;
        [Column("Subject")]
        private string subject;
        [Column("To")]
        private string to;
        [Column("UniqueIdentifier")]
        private Guid uniqueIdentifier;

        #endregion

        #region Constructors

        public EmailAuditTrail()
        {
        }

        public EmailAuditTrail(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public object[] Args
        {
            get { return args; }
            set { args = value; }
        }

        public int CurrentUserId
        {
            get { return currentUserId; }
            set { currentUserId = value; }
        }

        public DateTime DateTime
        {
            get { return dateTime; }
            set { dateTime = value; }
        }

        public int EntityId
        {
            get { return entityId; }
            set { entityId = value; }
        }

        public int EntityTypeId
        {
            get { return entityTypeId; }
            set { entityTypeId = value; }
        }

        /// <summary>
        /// The lookup Load runs when no id is set; Args holds its values.
        /// </summary>
        public FilterEnum Filter
        {
            get { return filter; }
            set { filter = value; }
        }

        public string From
        {
            get { return from; }
            set { from = value; }
        }

        public bool IsSupplierEmail
        {
            get { return isSupplierEmail; }
            set { isSupplierEmail = value; }
        }

        public string Subject
        {
            get { return subject; }
            set { subject = value; }
        }

        public string To
        {
            get { return to; }
            set { to = value; }
        }

        public Guid UniqueIdentifier
        {
            get { return uniqueIdentifier; }
            set { uniqueIdentifier = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Id 0 means the row is not stored yet, so Save inserts; any other Id updates the existing
        /// row. Neither path checks permission.
        /// </summary>
        public ValidationResult Save(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            try
            {
                if (Id == 0 ? Save() : Update())
                {
                    return ValidationResult.Success;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and reported like a false result, with the edit-error
                // message and Error, even when the failed call was an insert.
                StaticProxy.Logger.Log(ex);
            }

            validationMessages.Add(StaticProxy.Local.GetString("Admin", "EmailAuditTrail_EditError_Message"));
            return ValidationResult.Error;
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Unlike Save(out), this path requires CanUpdate and returns NoPermission, from this
            // class's own enum, when the check fails.
            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "EmailAuditTrail_NoPermissions_Message"));
                return ValidationResult.NoPermission;
            }

            // Every exit inside settles the transaction: it rolls back on a false Update or an
            // exception and commits only on success.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "EmailAuditTrail_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "EmailAuditTrail_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public override bool Load()
        {
            if (Id != 0)
            {
                return base.Load();
            }

            // Precondition: Args must be non-null and hold exactly one value, such as a
            // one-element array holding the Guid. That value is passed as the UniqueIdentifier
            // parameter of the ByUniqueIdentifier lookup.
            if (filter == FilterEnum.ByUniqueIdentifier)
            {
                if (args == null || args.Length != 1) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
                return Load("ByUniqueIdentifier", new KeyValuePair<string, object>("UniqueIdentifier", args[0]));
            }

            // Reached only if Filter holds a value outside the enum.
            return false;
        }

        #endregion

        /// <summary>
        /// Separate from Document.ValidationResult; here the permission case is named NoPermission.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success
        }

        public enum FilterEnum
        {
            ByUniqueIdentifier
        }
    }
}
