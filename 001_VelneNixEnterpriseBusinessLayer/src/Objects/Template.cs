/*
 * Maps a stored template row and wraps its create, update and archive operations. Permission
 * checks go through the inherited CanInsert and CanUpdate rather than user-specific flags. Each
 * write runs in a transaction that is committed when the save or update reports success and rolled
 * back on a false result or an exception. Results come back as a ValidationResult with localized
 * Template_ messages in the out list.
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
    /// A stored template (e-mail, document) with its text.
    /// </summary>
    [Table("shared.Template")]
    public class Template : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("ContainerType")]
        private string containerType;
        [Column("IsActive")]
        private bool isActive;
        /// <summary>
        /// isDeleted and isActive are the flags Archive changes; there is no separate archived
        /// column.
        /// </summary>
        [Column("IsDeleted")]
        private bool isDeleted;
        [Column("Name")]
        private string name;
        [Column("Path")]
        private string path;

        #endregion

        #region Constructors

        public Template()
        {
        }

        /// <summary>
        /// Sets only the key; there is no filter constructor, so no filtered lookup is offered.
        /// </summary>
        public Template(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string ContainerType
        {
            get { return containerType; }
            set { containerType = value; }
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

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        #endregion

        #region Methods

        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Archiving is gated by CanUpdate because it is written as an update.
            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Template_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Changed on the object before the transaction, and left changed in memory if the
            // update fails.
            IsDeleted = true;
            IsActive = false;
            // Tags the update as an archive for auditing.
            AuditAction = AuditableAction.Archive;

            // Committed only when Update returns true; rolled back when it returns false or
            // throws.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Template_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    // Logged and not rethrown; the caller receives Error with the edit error
                    // message.
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Template_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Creation is checked with CanInsert, while Archive and Update use CanUpdate.
            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Template_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // No uniqueness check precedes the save, so duplicate names are not rejected
                    // here.
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Template_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Template_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Template_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Same transaction pattern as Archive, but without changing any flags first.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Template_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Template_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// NoPermissions is declared with the same value as NoPermission, so both names compare
        /// equal and either can be returned or tested.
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
