/*
 * Maps one department budget audit record (period dates, a total limit, twelve monthly limits and
 * a period type) to the table in its attribute, with the column attributes on the private backing
 * fields rather than on the properties. The properties pass values straight to those fields, and
 * Id has no setter. Create checks the current user's department flags, then runs the inherited
 * Save inside a transaction. It commits on success, rolls back on a false result or an exception,
 * and reports a ValidationResult plus localized messages. The Can* overrides supply the base
 * class's permission checks for load, update, delete and insert.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    [Table("shared.DepartmentBudgetAuditTrail")]
    public class DepartmentBudgetAuditTrail : ShAuditBase, ISinglePrimaryKeyEntity
    {
        [Key, Column("Id")]
        private int id;

        [Column("DepartmentId")]
        private int departmentId;

        /// <summary>
        /// Both period dates are nullable, and nothing in this class checks that the start comes
        /// before the end.
        /// </summary>
        [Column("FinancialPeriodStartDate")]
        private DateTime? financialPeriodStartDate;

        [Column("FinancialPeriodEndDate")]
        private DateTime? financialPeriodEndDate;

        [Column("TotalLimit")]
        private decimal? totalLimit;

        /// <summary>
        /// The twelve monthly slots are independent nullable amounts; this class neither ties them
        /// to calendar months nor checks that they add up to TotalLimit.
        /// </summary>
        [Column("MonthlyLimit01")]
        private decimal? monthlyLimit01;

        [Column("MonthlyLimit02")]
        private decimal? monthlyLimit02;

        [Column("MonthlyLimit03")]
        private decimal? monthlyLimit03;

        [Column("MonthlyLimit04")]
        private decimal? monthlyLimit04;

        [Column("MonthlyLimit05")]
        private decimal? monthlyLimit05;

        [Column("MonthlyLimit06")]
        private decimal? monthlyLimit06;

        [Column("MonthlyLimit07")]
        private decimal? monthlyLimit07;

        [Column("MonthlyLimit08")]
        private decimal? monthlyLimit08;

        [Column("MonthlyLimit09")]
        private decimal? monthlyLimit09;

        [Column("MonthlyLimit10")]
        private decimal? monthlyLimit10;

        [Column("MonthlyLimit11")]
        private decimal? monthlyLimit11;

        [Column("MonthlyLimit12")]
        private decimal? monthlyLimit12;

        /// <summary>
        /// Not nullable, so a new instance holds the enum's zero value until it is set.
        /// </summary>
        [Column("FinancialPeriodType")]
        private Account.FinancialPeriodTypeEnum financialPeriodType;


        /// <summary>
        /// Callers cannot assign the key through this property; it is filled through the mapped
        /// private field.
        /// </summary>
        public int Id
        {
            get { return id; }
        }


        public int DepartmentId
        {
            get { return departmentId; }
            set { departmentId = value; }
        }

        public DateTime? FinancialPeriodStartDate
        {
            get { return financialPeriodStartDate; }
            set { financialPeriodStartDate = value; }
        }

        public DateTime? FinancialPeriodEndDate
        {
            get { return financialPeriodEndDate; }
            set { financialPeriodEndDate = value; }
        }

        public decimal? TotalLimit
        {
            get { return totalLimit; }
            set { totalLimit = value; }
        }


        public decimal? MonthlyLimit01
        {
            get { return monthlyLimit01; }
            set { monthlyLimit01 = value; }
        }


        public decimal? MonthlyLimit02
        {
            get { return monthlyLimit02; }
            set { monthlyLimit02 = value; }
        }


        public decimal? MonthlyLimit03
        {
            get { return monthlyLimit03; }
            set { monthlyLimit03 = value; }
        }


        public decimal? MonthlyLimit04
        {
            get { return monthlyLimit04; }
            set { monthlyLimit04 = value; }
        }


        public decimal? MonthlyLimit05
        {
            get { return monthlyLimit05; }
            set { monthlyLimit05 = value; }
        }


        public decimal? MonthlyLimit06
        {
            get { return monthlyLimit06; }
            set { monthlyLimit06 = value; }
        }


        public decimal? MonthlyLimit07
        {
            get { return monthlyLimit07; }
            set { monthlyLimit07 = value; }
        }


        public decimal? MonthlyLimit08
        {
            get { return monthlyLimit08; }
            set { monthlyLimit08 = value; }
        }


        public decimal? MonthlyLimit09
        {
            get { return monthlyLimit09; }
            set { monthlyLimit09 = value; }
        }


        public decimal? MonthlyLimit10
        {
            get { return monthlyLimit10; }
            set { monthlyLimit10 = value; }
        }


        public decimal? MonthlyLimit11
        {
            get { return monthlyLimit11; }
            set { monthlyLimit11 = value; }
        }


        public decimal? MonthlyLimit12
        {
            get { return monthlyLimit12; }
            set { monthlyLimit12 = value; }
        }


        public Account.FinancialPeriodTypeEnum FinancialPeriodType
        {
            get { return financialPeriodType; }
            set { financialPeriodType = value; }
        }


        /// <summary>
        /// The returned result and the messages go together: every path adds exactly one message
        /// except Success, which leaves the list empty.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            // The cast runs before the try. An InvalidCastException escapes to the caller, while a
            // null user passes the cast and then fails inside the try, which returns Error.
            User user = (User)User.CurrentUser;

            try
            {
                // Either the add flag or the edit flag is enough here. IsSystem is not consulted,
                // unlike CanInsert, so a system user without both flags gets NoPermissions.
                if (!user.HasAddPermissionForDepartment && !user.HasEditPermissionForDepartment)
                {
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_NoPermissions_Message"));
                    return ValidationResult.NoPermissions;
                }

                // The context is disposed when the using block ends, after the commit or rollback
                // has already run.
                using (DatabaseAccessContext dbContext = DatabaseAccessContext.CreateTransactionContext())
                {
                    try
                    {
                        // A false result from the inherited Save is rolled back before returning,
                        // so nothing from this attempt is committed.
                        if (!Save())
                        {
                            validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_AddError_Message"));
                            dbContext.Transaction.Rollback();
                            return ValidationResult.Error;
                        }

                        dbContext.Transaction.Commit();
                        return ValidationResult.Success;
                    }
                    catch (Exception ex)
                    {
                        // If Rollback itself throws, the outer catch logs that exception instead
                        // and still returns Error with the same message.
                        dbContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_AddError_Message"));
                        StaticProxy.Logger.Log(ex);
                        return ValidationResult.Error;
                    }
                }
            }
            catch (Exception ex)
            {
                // This catch handles failures in the permission check or in creating the
                // transaction context. It uses the same message as a failed save, so only the log
                // tells these cases apart.
                StaticProxy.Logger.Log(ex);
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Department_AddError_Message"));
                return ValidationResult.Error;
            }
        }

        /// <summary>
        /// Loading is allowed for every caller, regardless of the current user.
        /// </summary>
        public override bool CanLoad()
        {
            return true;
        }

        public override bool CanUpdate()
        {
            User user = User.CurrentUser as User;

            // System users pass even without the department edit flag.
            return user.IsSystem || user.HasEditPermissionForDepartment;
        }

        public override bool CanDelete()
        {
            User user = User.CurrentUser as User;

            // Deletion uses its own flag, separate from the add and edit flags.
            return user.IsSystem || user.HasDeletePermissionForDepartment;
        }

        public override bool CanInsert()
        {
            User user = User.CurrentUser as User;

            // The edit flag also permits insert, which matches the add-or-edit check in Create.
            return (user.IsSystem || user.HasAddPermissionForDepartment) || user.HasEditPermissionForDepartment;
        }


        /// <summary>
        /// The members have no explicit values, so NoPermissions is 0, Error is 1 and Success is 2;
        /// reordering them changes those numbers.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }
    }
}
