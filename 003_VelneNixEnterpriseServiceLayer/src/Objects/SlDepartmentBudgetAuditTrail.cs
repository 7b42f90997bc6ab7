/*
 * Service-layer view of one department budget audit entry: the department, an optional financial
 * period, a total limit, twelve monthly limits and the period type. Each property reads or writes
 * through Target. Create passes validation to the business object, calls NotifyOnCreate only when
 * the result is Success, and converts the result to this class's enum by number. Implicit
 * operators convert between wrapper and business object.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlDepartmentBudgetAuditTrail : SlAuditBase<DepartmentBudgetAuditTrail>, ISinglePrimaryKeyEntity
    {
        #region Enumerators
		
        public enum ValidationResult
        { 
            NoPermissions, 
            Error, 
            Success
        }

        #endregion

        #region Properties

        public Int32 Id => Target.Id;

        public Int32 DepartmentId
        {
            get => Target.DepartmentId;
            set => Target.DepartmentId = value;
        }

        public DateTime? FinancialPeriodStartDate
        {
            get => Target.FinancialPeriodStartDate;
            set => Target.FinancialPeriodStartDate = value;
        }

        public DateTime? FinancialPeriodEndDate
        {
            get => Target.FinancialPeriodEndDate;
            set => Target.FinancialPeriodEndDate = value;
        }

        public Decimal? TotalLimit
        {
            get => Target.TotalLimit;
            set => Target.TotalLimit = value;
        }

        /// <summary>
        /// The twelve monthly limits are nullable, so a missing limit stays null and is not the
        /// same as a limit of 0.
        /// </summary>
        public Decimal? MonthlyLimit01
        {
            get => Target.MonthlyLimit01;
            set => Target.MonthlyLimit01 = value;
        }

        public Decimal? MonthlyLimit02
        {
            get => Target.MonthlyLimit02;
            set => Target.MonthlyLimit02 = value;
        }

        public Decimal? MonthlyLimit03
        {
            get => Target.MonthlyLimit03;
            set => Target.MonthlyLimit03 = value;
        }

        public Decimal? MonthlyLimit04
        {
            get => Target.MonthlyLimit04;
            set => Target.MonthlyLimit04 = value;
        }

        public Decimal? MonthlyLimit05
        {
            get => Target.MonthlyLimit05;
            set => Target.MonthlyLimit05 = value;
        }

        public Decimal? MonthlyLimit06
        {
            get => Target.MonthlyLimit06;
            set => Target.MonthlyLimit06 = value;
        }

        public Decimal? MonthlyLimit07
        {
            get => Target.MonthlyLimit07;
            set => Target.MonthlyLimit07 = value;
        }

        public Decimal? MonthlyLimit08
        {
            get => Target.MonthlyLimit08;
            set => Target.MonthlyLimit08 = value;
        }

        public Decimal? MonthlyLimit09
        {
            get => Target.MonthlyLimit09;
            set => Target.MonthlyLimit09 = value;
        }

        public Decimal? MonthlyLimit10
        {
            get => Target.MonthlyLimit10;
            set => Target.MonthlyLimit10 = value;
        }

        public Decimal? MonthlyLimit11
        {
            get => Target.MonthlyLimit11;
            set => Target.MonthlyLimit11 = value;
        }

        public Decimal? MonthlyLimit12
        {
            get => Target.MonthlyLimit12;
            set => Target.MonthlyLimit12 = value;
        }

        /// <summary>
        /// The period type enum belongs to the business Account class and is shared here as is.
        /// </summary>
        public Account.FinancialPeriodTypeEnum FinancialPeriodType
        {
            get => Target.FinancialPeriodType;
            set => Target.FinancialPeriodType = value;
        }

        #endregion

        #region Life Cycle

        public SlDepartmentBudgetAuditTrail()
        {
        }

        public SlDepartmentBudgetAuditTrail(Int32 id)
            : base(id)
        {
        }

        protected internal SlDepartmentBudgetAuditTrail(DepartmentBudgetAuditTrail blObject)
            : base(blObject)
        {
        }

        #endregion

        #region Methods
		
        /// <summary>
        /// Both casts go by numeric value: Success is 2 here, so the comparison checks for the
        /// business member valued 2, and that value is cast back to Success on return. Only that
        /// case calls NotifyOnCreate, and it runs before the result is returned; NoPermissions or
        /// Error return with no notification. The messages come from the business Create unchanged.
        /// </summary>
        public ValidationResult Create(out List<String> validationMessages)
        {
            var result = Target.Create(out validationMessages);

            if (result == (DepartmentBudgetAuditTrail.ValidationResult)ValidationResult.Success) NotifyOnCreate();

            return (ValidationResult)result;
        }
        
        #endregion

        #region Operators

        public static implicit operator DepartmentBudgetAuditTrail(SlDepartmentBudgetAuditTrail slObject)
        {
            return slObject == null ? null : slObject.Target;
        }

        /// <summary>
        /// A null business object gives null; otherwise a new wrapper is built each call.
        /// </summary>
        public static implicit operator SlDepartmentBudgetAuditTrail(DepartmentBudgetAuditTrail blObject)
        {
            return blObject == null ? null : new SlDepartmentBudgetAuditTrail(blObject);
        }

        #endregion
    }
}
