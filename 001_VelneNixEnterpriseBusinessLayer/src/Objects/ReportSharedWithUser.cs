/*
 * Records that a report is shared with a user and persists that link through the audited base
 * entity. Besides the report and user keys, it carries the user's full name in a field mapped with
 * VirtualColumn instead of Column. Archive, Create and Update share one pattern. An inherited
 * permission check returns NoPermissions with a localized message before any database work. Then
 * the inherited Save or Update runs inside a transaction context that commits on true. On false or
 * an exception, it rolls back, logs the exception if any, adds one localized error message and
 * returns Error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A report shared with another user.
    /// </summary>
    [Table("ReportSharedWithUser")]
    public class ReportSharedWithUser : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Primary key, read-only through Id; only the id constructor assigns it here.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        [Column("ReportId")]
        private int reportId;
        /// <summary>
        /// Mapped with VirtualColumn, unlike the other fields, which use Column; the public setter
        /// lets callers fill the name themselves.
        /// </summary>
        [VirtualColumn("UserFullName")]
        private string userFullName;
        [Column("UserId")]
        private int userId;

        #endregion

        #region Constructors

        public ReportSharedWithUser()
        {
        }

        /// <summary>
        /// Builds an entity for an existing share row by key, with the other fields empty until
        /// loaded or set.
        /// </summary>
        public ReportSharedWithUser(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public int ReportId
        {
            get { return reportId; }
            set { reportId = value; }
        }

        public string UserFullName
        {
            get { return userFullName; }
            set { userFullName = value; }
        }

        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Archiving changes no field here. The row is rewritten with the archive audit action,
        /// under update permission rather than delete permission.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportSharedWithUser_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }


            // Set after the permission check and before the transaction, so a refused call leaves
            // the audit action as it was.
            AuditAction = AuditableAction.Archive;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportSharedWithUser_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportSharedWithUser_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Inserts the share row; the message list is always new, so it is non-null and empty on
        /// Success.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportSharedWithUser_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Inherited parameterless insert; a false result and an exception both roll
                    // back and add the add-error message.
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportSharedWithUser_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportSharedWithUser_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Writes the current values with whatever audit action the object already carries; this
        /// method sets none itself.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportSharedWithUser_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Inherited parameterless Update, not this overload, which differs by its out
                    // parameter.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportSharedWithUser_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportSharedWithUser_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// Outcome of the three operations; NoPermissions is the zero value, so
        /// default(ValidationResult) equals it.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            NameNotUnique,
            Error,
            Success
        }
    }
}
