/*
 * Maps one column of a saved report to a row tied to its report by ReportId, and writes it through
 * Create, Update and Archive. Each of the three is guarded by a permission check and runs in a
 * transaction context. Report.ReportColumns loads these rows for a report through
 * ReportColumnCollection.Filter.ByReport with that report's Id. Each operation returns this
 * class's own ValidationResult and leaves at most one localized message, from the Admin group
 * under ReportColumn_ keys.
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
    /// A column of a saved report.
    /// </summary>
    [Table("ReportColumn")]
    public class ReportColumn : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("ColumnCustomHeader")]
        private string columnCustomHeader;
        [Column("ColumnNumber")]
        private int columnNumber;
        [Column("ColumnValue")]
        private string columnValue;
        [Column("DynamicMonth")]
        private int? dynamicMonth;
        [Column("IsCustomAddress")]
        private bool isCustomAddress;
        [Column("IsStatic")]
        private bool isStatic;
        [Column("PropertyName")]
        private string propertyName;
        /// <summary>
        /// A plain int, with no check here that a report with this id exists; a new ReportColumn()
        /// leaves it 0.
        /// </summary>
        [Column("ReportId")]
        private int reportId;

        #endregion

        #region Constructors

        public ReportColumn()
        {
        }

        public ReportColumn(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read-only, unlike Report.Id. Within this class, only the (int id) constructor assigns
        /// the key, and new ReportColumn() leaves it 0.
        /// </summary>
        public int Id => id;

        public string ColumnCustomHeader
        {
            get { return columnCustomHeader; }
            set { columnCustomHeader = value; }
        }

        public int ColumnNumber
        {
            get { return columnNumber; }
            set { columnNumber = value; }
        }

        public string ColumnValue
        {
            get { return columnValue; }
            set { columnValue = value; }
        }

        public int? DynamicMonth
        {
            get { return dynamicMonth; }
            set { dynamicMonth = value; }
        }

        public bool IsCustomAddress
        {
            get { return isCustomAddress; }
            set { isCustomAddress = value; }
        }

        public bool IsStatic
        {
            get { return isStatic; }
            set { isStatic = value; }
        }

        public string PropertyName
        {
            get { return propertyName; }
            set { propertyName = value; }
        }

        public int ReportId
        {
            get { return reportId; }
            set { reportId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Unlike Report.Archive, no field changes here. Only AuditAction is set to Archive, and
        /// then Update() writes the row as it stands.
        /// </summary>
        public ValidationResult Archive(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Permission is checked first, so a NoPermissions result returns before AuditAction is
            // touched.
            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportColumn_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }


            AuditAction = AuditableAction.Archive;

            // Commit and Rollback are both called inside the using block. An exception from
            // Update() or Commit is logged and returned as Error with
            // ReportColumn_EditError_Message.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportColumn_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportColumn_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Inserts through Save() after the permission check alone; unlike Report.Create, there is
        /// no uniqueness check.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanInsert())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportColumn_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // A false Save() rolls the transaction back and returns Error with
                    // ReportColumn_AddError_Message, the same outcome as an exception.
                    if (!Save())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportColumn_AddError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportColumn_AddError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        /// <summary>
        /// Writes with the parameterless Update(), a different overload, so the call is not
        /// recursive. It sets no fields and no AuditAction of its own.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportColumn_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportColumn_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ReportColumn_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// A separate type from Report.ValidationResult, though its four names have the same
        /// numbers, 0 to 3. Converting between the two needs a cast, and Report's NewVersion (4)
        /// has no counterpart here.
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
