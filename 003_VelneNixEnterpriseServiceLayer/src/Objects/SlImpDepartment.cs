/*
 * Exposes an ImpDepartment business entity to the service layer as pass-through properties, almost
 * all of them strings, including the twelve monthly limits and the active and archive flags.
 * Update forwards to the entity and casts its result into this class's ValidationResult. The
 * implicit operators convert between wrapper and entity, so either one can be passed where the
 * other is expected.
 */
namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    #region Usings

    using Shared.BusinessLayer.Interfaces;
    using Shared.BusinessLayer.Shared;
    using Shared.ServiceLayer.Base;
    using System.Collections.Generic;

    #endregion

    public class SlImpDepartment : SlObject<BusinessLayer.Objects.ImpDepartment>, ISinglePrimaryKeyEntity
    {
        #region Exposed entity properties

        public int Id => Target.Id;
        public string Name { get => Target.Name; set => Target.Name = value; }
        public string Location { get => Target.Location; set => Target.Location = value; }
        /// <summary>
        /// Builds a new CustomAddress from the current Location string on every read and has no
        /// setter, so it is derived rather than stored; assigning Location changes what the next
        /// read returns.
        /// </summary>
        public CustomAddress CustomLocation => new CustomAddress(Location);
        public string Code { get => Target.Code; set => Target.Code = value; }
        public string Limit { get => Target.Limit; set => Target.Limit = value; }
        public string CompanyCode { get => Target.CompanyCode; set => Target.CompanyCode = value; }
        public string MasterDepartmentName { get => Target.MasterDepartmentName; set => Target.MasterDepartmentName = value; }
        public string MasterDepartmentCode { get => Target.MasterDepartmentCode; set => Target.MasterDepartmentCode = value; }
        public string CurrentFinancialPeriodType { get => Target.CurrentFinancialPeriodType; set => Target.CurrentFinancialPeriodType = value; }
        /// <summary>
        /// IsActive and IsArchive are strings, passed through in the form the entity holds them,
        /// unlike IsValidated, which is a bool.
        /// </summary>
        public string IsActive { get => Target.IsActive; set => Target.IsActive = value; }
        public string IsArchive { get => Target.IsArchive; set => Target.IsArchive = value; }
        public string MonthlyLimit01 { get => Target.MonthlyLimit01; set => Target.MonthlyLimit01 = value; }
        public string MonthlyLimit02 { get => Target.MonthlyLimit02; set => Target.MonthlyLimit02 = value; }
        public string MonthlyLimit03 { get => Target.MonthlyLimit03; set => Target.MonthlyLimit03 = value; }
        public string MonthlyLimit04 { get => Target.MonthlyLimit04; set => Target.MonthlyLimit04 = value; }
        public string MonthlyLimit05 { get => Target.MonthlyLimit05; set => Target.MonthlyLimit05 = value; }
        public string MonthlyLimit06 { get => Target.MonthlyLimit06; set => Target.MonthlyLimit06 = value; }
        public string MonthlyLimit07 { get => Target.MonthlyLimit07; set => Target.MonthlyLimit07 = value; }
        public string MonthlyLimit08 { get => Target.MonthlyLimit08; set => Target.MonthlyLimit08 = value; }
        public string MonthlyLimit09 { get => Target.MonthlyLimit09; set => Target.MonthlyLimit09 = value; }
        public string MonthlyLimit10 { get => Target.MonthlyLimit10; set => Target.MonthlyLimit10 = value; }
        public string MonthlyLimit11 { get => Target.MonthlyLimit11; set => Target.MonthlyLimit11 = value; }
        public string MonthlyLimit12 { get => Target.MonthlyLimit12; set => Target.MonthlyLimit12 = value; }
        public string TotalBudgetByMaster { get => Target.TotalBudgetByMaster; set => Target.TotalBudgetByMaster = value; }
        public string ImpAction { get => Target.ImpAction; set => Target.ImpAction = value; }
        public bool IsValidated { get => Target.IsValidated; set => Target.IsValidated = value; }
        public string ErrorMessage { get => Target.ErrorMessage; set => Target.ErrorMessage = value; }

        #endregion Exposed entity properties

        #region Other properties

        /// <summary>
        /// IsValid is read-only and comes from the entity, separate from IsValidated, which callers
        /// can set.
        /// </summary>
        public bool IsValid => Target.IsValid;

        /// <summary>
        /// The explicit cast in Update carries the numeric value across, so these members must keep
        /// the values 0, 1 and 2 in step with what the entity returns. A value with no matching
        /// member here still casts without error and shows as a bare number.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,
            Error,
            Success
        }

        #endregion Other properties

        #region Constructors

        public SlImpDepartment()
            : base()
        {
        }

        public SlImpDepartment(int id)
            : base(id)
        {
        }

        /// <summary>
        /// Because this constructor is protected internal, code outside the assembly and outside
        /// derived classes reaches it only through the implicit operator below.
        /// </summary>
        protected internal SlImpDepartment(BusinessLayer.Objects.ImpDepartment impDepartment)
            : base(impDepartment)
        {
        }

        #endregion Constructors

        #region Other methods

        /// <summary>
        /// The only parameter is the out list, so the values set through the properties above are
        /// what the entity's Update works with.
        /// </summary>
        public ValidationResult Update(out List<string> validationMessages)
        {
            return (ValidationResult)Target.Update(out validationMessages);
        }

        #endregion Other methods

        #region Implicit Operators

        public static implicit operator BusinessLayer.Objects.ImpDepartment(SlImpDepartment slImpDepartment)
        {
            return slImpDepartment == null ? (BusinessLayer.Objects.ImpDepartment)null : slImpDepartment.Target;
        }

        /// <summary>
        /// Each conversion builds a new wrapper through the protected internal constructor; null
        /// stays null in both directions.
        /// </summary>
        public static implicit operator SlImpDepartment(BusinessLayer.Objects.ImpDepartment impDepartment)
        {
            return impDepartment == null ? null : new SlImpDepartment(impDepartment);
        }

        #endregion Implicit Operators
    }
}
