/*
 * Holds one filter of a saved report, with the property it filters on and its default value as a
 * string, and writes it through the audited base entity. Archive, Create and Update each check the
 * inherited permission first. On refusal they return NoPermissions with a localized message before
 * any transaction opens. Past that check they call the inherited Save or Update inside a
 * transaction context and commit on a true result. On false or an exception they roll back, log
 * any exception, add one localized error message and return Error. Archive differs from Update
 * only in tagging the audit action first.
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
    /// A filter of a saved report.
    /// </summary>
    [Table("ReportFilter")]
    public class ReportFilter : ShAuditBase, ISinglePrimaryKeyEntity
    {
        #region Fields

        /// <summary>
        /// Primary key, read-only through Id; only the id constructor assigns it here.
        /// </summary>
        [Key, Column("Id")]
        private int id;
        /// <summary>
        /// Kept as a string whatever the type of the filtered property; this class does no
        /// conversion.
        /// </summary>
        [Column("DefaultValue")]
        private string defaultValue;
        [Column("FilterPropertyName")]
        private string filterPropertyName;
        [Column("ReportId")]
        private int reportId;

        #endregion

        #region Constructors

        public ReportFilter()
        {
        }

        /// <summary>
        /// Builds an entity for an existing row by key, with the other fields empty until loaded or
        /// set.
        /// </summary>
        public ReportFilter(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }

        public string FilterPropertyName
        {
            get { return filterPropertyName; }
            set { filterPropertyName = value; }
        }

        public int ReportId
        {
            get { return reportId; }
            set { reportId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Archiving changes no column here. The row is rewritten as it stands, and only the audit
        /// action marks the write as an archive. It needs update permission, not delete permission.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportFilter_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }


            // Set after the permission check and before the transaction, so the inherited Update
            // runs with the archive action; a refused call leaves the action untouched.
            AuditAction = AuditableAction.Archive;

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportFilter_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportFilter_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Inserts the filter row; the message list is always new, so it is non-null and stays
        /// empty on Success.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportFilter_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Inherited parameterless insert; a false result and an exception both end in
                    // rollback and the add-error message.
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportFilter_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportFilter_AddError_Message"));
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
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportFilter_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Inherited parameterless Update, not this overload, since the out parameter
                    // sets them apart.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportFilter_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportFilter_EditError_Message"));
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
