/*
 * Wraps an ImpApprovalRule business object for service-layer callers, with each property reading
 * or writing the wrapped Target. Update delegates to Target and casts its result, and implicit
 * operators convert between wrapper and business object. Most values, including numeric-looking
 * ones such as Threshold, StepNumber and NumberOfRequiredApprovers, are held as strings, so
 * nothing here parses or range-checks them.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using System;
using System.Collections.Generic;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlImpApprovalRule : SlObject<ImpApprovalRule>, ISinglePrimaryKeyEntity
    {
        #region Public properties

        public Int32 Id => Target.Id;

        public String RuleName
        {
            get => Target.RuleName;
            set => Target.RuleName = value;
        }

        public String DepartmentName
        {
            get => Target.DepartmentName;
            set => Target.DepartmentName = value;
        }

        public String DepartmentCode
        {
            get => Target.DepartmentCode;
            set => Target.DepartmentCode = value;
        }

        public String CompanyCode
        {
            get => Target.CompanyCode;
            set => Target.CompanyCode = value;
        }

        /// <summary>
        /// This is a string, not a number: a value such as "1000" is passed to Target exactly as
        /// given, and this wrapper does no parsing.
        /// </summary>
        public String Threshold
        {
            get => Target.Threshold;
            set => Target.Threshold = value;
        }

        public String ProcessType
        {
            get => Target.ProcessType;
            set => Target.ProcessType = value;
        }

        public String StepNumber
        {
            get => Target.StepNumber;
            set => Target.StepNumber = value;
        }

        public String StepType
        {
            get => Target.StepType;
            set => Target.StepType = value;
        }

        public String NumberOfRequiredApprovers
        {
            get => Target.NumberOfRequiredApprovers;
            set => Target.NumberOfRequiredApprovers = value;
        }

        public String Approver
        {
            get => Target.Approver;
            set => Target.Approver = value;
        }

        public String NextRevisionNumber
        {
            get => Target.NextRevisionNumber;
            set => Target.NextRevisionNumber = value;
        }

        /// <summary>
        /// Backed by Target.Applicationid, which is spelt with a lower-case i, so the wrapper's
        /// name differs from the field it maps to.
        /// </summary>
        public Int32 ApplicationId
        {
            get => Target.Applicationid;
            set => Target.Applicationid = value;
        }

        public Int32 ObjectId
        {
            get => Target.ObjectId;
            set => Target.ObjectId = value;
        }

        public String ImpAction
        {
            get => Target.ImpAction;
            set => Target.ImpAction = value;
        }

        /// <summary>
        /// IsValid below has no setter, so its value is whatever Target reports, while this flag
        /// can be set freely from outside.
        /// </summary>
        public Boolean IsValidated
        {
            get => Target.IsValidated;
            set => Target.IsValidated = value;
        }

        public String ErrorMessage
        {
            get => Target.ErrorMessage;
            set => Target.ErrorMessage = value;
        }

        public Boolean IsValid => Target.IsValid;

        #endregion

        #region Contructors

        public SlImpApprovalRule()
        {
        }

        /// <summary>
        /// The id is handed to the base constructor unchanged.
        /// </summary>
        public SlImpApprovalRule(Int32 id) : base(id)
        {
        }

        protected internal SlImpApprovalRule(ImpApprovalRule impApprovalRule) : base(impApprovalRule)
        {
        }

        #endregion

        #region Public methods

        public SlImpApprovalRule.ValidationResult Update(out List<String> validationMessages)
        {
            // Target's result is cast by number, so 0, 1 and 2 become NoPermissions, Error and
            // Success. The messages come straight from Target.Update.
            return (ValidationResult)Target.Update(out validationMessages);
        }

        #endregion

        #region Enums

        public enum ValidationResult
        {
            NoPermissions,

            Error,

            Success
        }

        #endregion

        #region Operators overloads

        public static implicit operator ImpApprovalRule(SlImpApprovalRule slImpApprovalRule)
        {
            // Null stays null; otherwise the wrapped business object itself is returned.
            return slImpApprovalRule == null ? null : slImpApprovalRule.Target;
        }

        public static implicit operator SlImpApprovalRule(ImpApprovalRule impApprovalRule)
        {
            // A non-null business object gets a new wrapper from the protected internal
            // constructor.
            return impApprovalRule == null ? null : new SlImpApprovalRule(impApprovalRule);
        }

        #endregion
    }
}
