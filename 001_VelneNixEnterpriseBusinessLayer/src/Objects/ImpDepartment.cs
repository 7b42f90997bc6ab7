/*
 * Holds one staged department row for the ImpDepartment table, carrying codes, names, a master
 * department reference and budget figures, and saves edits to it. The budget values are an overall
 * Limit, twelve numbered MonthlyLimit columns and TotalBudgetByMaster. All of them are strings, so
 * amounts are stored as typed text without parsing or range checks in this class. Update(out
 * messages) checks CanUpdate, then wraps the inherited parameterless Update in a transaction
 * context. It commits on true and rolls back on false or on an exception. The nested
 * ValidationResult and a message list with at most one localized text report the outcome.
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
    /// A staged department row of a data import.
    /// </summary>
    [Table("ImpDepartment")]
    public class ImpDepartment : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("Code")]
        private string code;
        [Column("CompanyCode")]
        private string companyCode;
        /// <summary>
        /// Held as text; this class does not restrict it to any set of values.
        /// </summary>
        [Column("CurrentFinancialPeriodType")]
        private string currentFinancialPeriodType;
        [Column("ErrorMessage")]
        private string errorMessage;
        [Column("ImpAction")]
        private string impAction;
        [Column("IsActive")]
        private string isActive;
        [Column("IsArchive")]
        private string isArchive;
        /// <summary>
        /// Virtual column rather than Column; nothing in this class assigns it, and its property is
        /// read-only.
        /// </summary>
        [VirtualColumn("IsValid")]
        private bool isValid;
        [Column("IsValidated")]
        private bool isValidated;
        /// <summary>
        /// Limit, the twelve MonthlyLimit fields and TotalBudgetByMaster are independent strings.
        /// Nothing here checks that the monthly values are numeric or relate to Limit, so "1,000"
        /// and "1000" are stored as different text.
        /// </summary>
        [Column("Limit")]
        private string limit;
        [Column("Location")]
        private string location;
        /// <summary>
        /// The master department is referenced by code and by name in two separate columns, and
        /// nothing here keeps the two consistent.
        /// </summary>
        [Column("MasterDepartmentCode")]
        private string masterDepartmentCode;
        [Column("MasterDepartmentName")]
        private string masterDepartmentName;
        /// <summary>
        /// Twelve numbered columns, each with its own field, Column attribute and property rather
        /// than an array. Adding or removing one means changing all three together.
        /// </summary>
        [Column("MonthlyLimit01")]
        private string monthlyLimit01;
        [Column("MonthlyLimit02")]
        private string monthlyLimit02;
        [Column("MonthlyLimit03")]
        private string monthlyLimit03;
        [Column("MonthlyLimit04")]
        private string monthlyLimit04;
        [Column("MonthlyLimit05")]
        private string monthlyLimit05;
        [Column("MonthlyLimit06")]
        private string monthlyLimit06;
        [Column("MonthlyLimit07")]
        private string monthlyLimit07;
        [Column("MonthlyLimit08")]
        private string monthlyLimit08;
        [Column("MonthlyLimit09")]
        private string monthlyLimit09;
        [Column("MonthlyLimit10")]
        private string monthlyLimit10;
        [Column("MonthlyLimit11")]
        private string monthlyLimit11;
        [Column("MonthlyLimit12")]
        private string monthlyLimit12;
        [Column("Name")]
        private string name;
        [Column("TotalBudgetByMaster")]
        private string totalBudgetByMaster;

        #endregion

        #region Constructors

        public ImpDepartment()
        {
        }

        /// <summary>
        /// Sets only the key; every other field stays null, false or 0 until assigned.
        /// </summary>
        public ImpDepartment(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read-only; the key changes only through the int constructor.
        /// </summary>
        public int Id => id;

        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        public string CompanyCode
        {
            get { return companyCode; }
            set { companyCode = value; }
        }

        public string CurrentFinancialPeriodType
        {
            get { return currentFinancialPeriodType; }
            set { currentFinancialPeriodType = value; }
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

        public string Limit
        {
            get { return limit; }
            set { limit = value; }
        }

        public string Location
        {
            get { return location; }
            set { location = value; }
        }

        public string MasterDepartmentCode
        {
            get { return masterDepartmentCode; }
            set { masterDepartmentCode = value; }
        }

        public string MasterDepartmentName
        {
            get { return masterDepartmentName; }
            set { masterDepartmentName = value; }
        }

        /// <summary>
        /// The MonthlyLimit properties pass values straight through; setting one never updates
        /// Limit, TotalBudgetByMaster or any other month.
        /// </summary>
        public string MonthlyLimit01
        {
            get { return monthlyLimit01; }
            set { monthlyLimit01 = value; }
        }

        public string MonthlyLimit02
        {
            get { return monthlyLimit02; }
            set { monthlyLimit02 = value; }
        }

        public string MonthlyLimit03
        {
            get { return monthlyLimit03; }
            set { monthlyLimit03 = value; }
        }

        public string MonthlyLimit04
        {
            get { return monthlyLimit04; }
            set { monthlyLimit04 = value; }
        }

        public string MonthlyLimit05
        {
            get { return monthlyLimit05; }
            set { monthlyLimit05 = value; }
        }

        public string MonthlyLimit06
        {
            get { return monthlyLimit06; }
            set { monthlyLimit06 = value; }
        }

        public string MonthlyLimit07
        {
            get { return monthlyLimit07; }
            set { monthlyLimit07 = value; }
        }

        public string MonthlyLimit08
        {
            get { return monthlyLimit08; }
            set { monthlyLimit08 = value; }
        }

        public string MonthlyLimit09
        {
            get { return monthlyLimit09; }
            set { monthlyLimit09 = value; }
        }

        public string MonthlyLimit10
        {
            get { return monthlyLimit10; }
            set { monthlyLimit10 = value; }
        }

        public string MonthlyLimit11
        {
            get { return monthlyLimit11; }
            set { monthlyLimit11 = value; }
        }

        public string MonthlyLimit12
        {
            get { return monthlyLimit12; }
            set { monthlyLimit12 = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string TotalBudgetByMaster
        {
            get { return totalBudgetByMaster; }
            set { totalBudgetByMaster = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns NoPermissions before opening a transaction when CanUpdate is false; otherwise it
        /// returns Error or Success depending on the save. The out list is always newly created. It
        /// stays empty on Success and holds one localized Admin message, keyed by this class name,
        /// on either other result.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            if (!CanUpdate())
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpDepartment_NoPermissions_Message"));
                return ValidationResult.NoPermissions;
            }

            // Opening the context is outside the try, so an exception here propagates to the
            // caller unlogged. The using block disposes the context on every return.
            using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Calls the inherited parameterless Update; a false result rolls back and
                    // returns the same edit-error message as an exception does.
                    if (!Update())
                    {
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpDepartment_EditError_Message"));
                        return ValidationResult.Error;
                    }

                    // Reached only when Update returned true and threw nothing.
                    dbContext.Transaction.Commit();
                    return ValidationResult.Success;
                }
                catch (Exception ex)
                {
                    // The exception is logged and not rethrown, so the caller sees only Error. An
                    // exception from Rollback itself would still escape this method.
                    dbContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "ImpDepartment_EditError_Message"));
                    return ValidationResult.Error;
                }
            }
        }

        #endregion

        /// <summary>
        /// Defaults give NoPermissions 0, Error 1 and Success 2. Being nested, this enum is not the
        /// same type as the ValidationResult of other staging classes.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }
    }
}
