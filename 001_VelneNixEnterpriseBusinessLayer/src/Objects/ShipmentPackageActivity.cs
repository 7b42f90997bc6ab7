/*
 * Maps one tracking event of a shipment package to the stockroom.ShipmentPackageActivity table and
 * wraps its writes in permission-checked transactions. The fields carry column attributes and are
 * exposed through plain get/set properties, except Id, which is read-only and is set only through
 * the id constructor. Archive, Create and Update each start a new message list. When the
 * permission check fails, they return NoPermissions before opening a transaction. Otherwise they
 * run one write inside a transaction: success commits, while failure rolls back, adds a localized
 * message and, for exceptions, logs the error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A tracking event of a shipment package.
    /// </summary>
    [Table("stockroom.ShipmentPackageActivity")]
    public class ShipmentPackageActivity : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Primary key with no setter. A row id comes only through the int constructor, and the
        /// parameterless constructor leaves it at 0.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [Column("ActivityDate")]
        private DateTime? activityDate;
        [Column("ActivityLocationAddress")]
        private string activityLocationAddress;
        [Column("ActivityStatusCode")]
        private string activityStatusCode;
        [Column("ActivityStatusDescription")]
        private string activityStatusDescription;
        [Column("ActivityStatusType")]
        private string activityStatusType;
        [Column("ShipmentPackageId")]
        private int shipmentPackageId;

        #endregion

        #region Constructors

        public ShipmentPackageActivity()
        {
        }

        /// <summary>
        /// Sets only the key; nothing is read from the database here.
        /// </summary>
        public ShipmentPackageActivity(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public DateTime? ActivityDate
        {
            get { return activityDate; }
            set { activityDate = value; }
        }

        public string ActivityLocationAddress
        {
            get { return activityLocationAddress; }
            set { activityLocationAddress = value; }
        }

        public string ActivityStatusCode
        {
            get { return activityStatusCode; }
            set { activityStatusCode = value; }
        }

        public string ActivityStatusDescription
        {
            get { return activityStatusDescription; }
            set { activityStatusDescription = value; }
        }

        public string ActivityStatusType
        {
            get { return activityStatusType; }
            set { activityStatusType = value; }
        }

        public int ShipmentPackageId
        {
            get { return shipmentPackageId; }
            set { shipmentPackageId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Archives by writing the row through Update with AuditAction set to Archive. It changes
        /// no field of this entity, so the values now in memory are what gets written. It uses the
        /// edit permission and the edit error message, not separate archive ones.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentPackageActivity_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }


            // Set before the write so the archive audit action applies to the update below.
            AuditAction = AuditableAction.Archive;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Calls the parameterless Update, a different overload from this one, so there
                    // is no recursion. A false result rolls back and reports an edit error.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentPackageActivity_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // The exception is not rethrown. The transaction is rolled back and the
                    // exception logged, and the caller only sees Error with the generic edit
                    // message.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentPackageActivity_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Inserts the row through the parameterless Save under the insert permission. The handling
        /// mirrors Archive, with the add error message in place of the edit one.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentPackageActivity_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentPackageActivity_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentPackageActivity_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Writes the current property values under the update permission. Transaction and message
        /// handling match Archive, but AuditAction is left as it is.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentPackageActivity_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentPackageActivity_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShipmentPackageActivity_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// NoPermissions is an alias with the same value as NoPermission (0), so a result compares
        /// equal under either name. Error is 1 and Success is 2.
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
