/*
 * Wraps a QvApprovalRuleExportByApplicationAndObject record for the service layer. The class keeps
 * no fields, so every property reads Target again on each access. Most members pass values
 * straight through. Name falls back to DefaultName only when the rule is a default and its own
 * Name is null or empty: with IsDefault true and an empty Name you get DefaultName, but with
 * IsDefault false and a null Name you get null. ProcessType and StepType cast the record's values
 * to the SlApprovalRule enums without checking them, so a number with no named member is kept and
 * prints as its digits. The two implicit operators convert in either direction and map null to
 * null.
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    /// <summary>
    /// Represents the 'SlQvApprovalRuleExportByApplicationAndObject' service layer query object instance.
    /// </summary>
    public class SlQvApprovalRuleExportByApplicationAndObject : SlObject<QvApprovalRuleExportByApplicationAndObject>
    {
        #region Enums

        /// <summary>
        /// Defines all available filter types.
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// This is the only filter value. As the first member it is 0, which is also what an
            /// uninitialized Filter holds.
            /// </summary>
            ByApplicationAndObject
        }

        #endregion

        #region Public Properties

        /// <inheritdoc cref="QvApprovalRuleExportByApplicationAndObject.Id" />
        public int Id => Target.Id;

        /// <inheritdoc cref="QvApprovalRuleExportByApplicationAndObject.DefaultName" />
        public string Name => !string.IsNullOrEmpty(Target.Name) || !IsDefault ? Target.Name : Target.DefaultName;

        /// <inheritdoc cref="QvApprovalRuleExportByApplicationAndObject.IsDefault" />
        public bool IsDefault => Target.IsDefault;

        /// <inheritdoc cref="QvApprovalRuleExportByApplicationAndObject.Threshold" />
        public decimal Threshold => Target.Threshold;

        /// <inheritdoc cref="QvApprovalRuleExportByApplicationAndObject.StepNumber" />
        public int StepNumber => Target.StepNumber;

        /// <inheritdoc cref="QvApprovalRuleExportByApplicationAndObject.DepartmentName" />
        public string DepartmentName => Target.DepartmentName;

        /// <inheritdoc cref="QvApprovalRuleExportByApplicationAndObject.DepartmentCode" />
        public string DepartmentCode => Target.DepartmentCode;

        /// <inheritdoc cref="QvApprovalRuleExportByApplicationAndObject.NumberOfRequiredApprovers" />
        public int NumberOfRequiredApprovers => Target.NumberOfRequiredApprovers;

        /// <inheritdoc cref="QvApprovalRuleExportByApplicationAndObject.ProcessType" />
        public SlApprovalRule.ApprovalProcessType ProcessType => (SlApprovalRule.ApprovalProcessType)Target.ProcessType;

        /// <inheritdoc cref="QvApprovalRuleExportByApplicationAndObject.StepType" />
        public SlApprovalRule.ApprovalRuleType StepType => (SlApprovalRule.ApprovalRuleType)Target.StepType;

        /// <inheritdoc cref="QvApprovalRuleExportByApplicationAndObject.CompanyCode" />
        public string CompanyCode => Target.CompanyCode;

        /// <inheritdoc cref="QvApprovalRuleExportByApplicationAndObject.Approver" />
        public string Approver => Target.Approver;

        #endregion

        #region Construction

        /// <inheritdoc />
        public SlQvApprovalRuleExportByApplicationAndObject()
        {
        }

        /// <summary>
        /// <see cref="SlObject{TQueryObject}.SlObject(TQueryObject)" />
        /// </summary>
        public SlQvApprovalRuleExportByApplicationAndObject(QvApprovalRuleExportByApplicationAndObject approvalRule) : base(approvalRule)
        {
        }

        /// <summary>
        /// Converts the <see cref="SlQvApprovalRuleExportByApplicationAndObject" /> instance to the
        /// <see cref="QvApprovalRuleExportByApplicationAndObject" /> backing instance.
        /// </summary>
        public static implicit operator QvApprovalRuleExportByApplicationAndObject(SlQvApprovalRuleExportByApplicationAndObject slApprovalRule)
        {
            // The null-conditional access turns a null wrapper into a null record instead of
            // throwing. Otherwise it returns whatever Target holds.
            return slApprovalRule?.Target;
        }

        /// <summary>
        /// Converts the <see cref="QvApprovalRuleExportByApplicationAndObject" /> instance to the
        /// <see cref="SlQvApprovalRuleExportByApplicationAndObject" /> instance.
        /// </summary>
        public static implicit operator SlQvApprovalRuleExportByApplicationAndObject(QvApprovalRuleExportByApplicationAndObject approvalRule)
        {
            // The null check means a null record never becomes a wrapper. Each non-null conversion
            // allocates a new wrapper, so converting the same record twice gives two distinct
            // wrapper objects.
            return approvalRule != null ? new SlQvApprovalRuleExportByApplicationAndObject(approvalRule) : null;
        }

        #endregion
    }
}
