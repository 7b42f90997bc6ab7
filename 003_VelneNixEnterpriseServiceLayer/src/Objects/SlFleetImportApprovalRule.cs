/*
 * Presents a FleetImportApprovalRule business object to the service layer. Its threshold and
 * approver-count properties read and write the wrapped Target and declare DataAnnotations ranges.
 * Create, Update and Archive delegate to Target and cast its numeric result into this class's
 * ValidationResult. A filter constructor builds a fresh business object from a Filter value and
 * arguments, and implicit operators convert between wrapper and business object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlFleetImportApprovalRule : SlAuditBase<FleetImportApprovalRule>, ISinglePrimaryKeyEntity
    {
        #region Public properties

        public Int32 Id => Target.Id;

        /// <summary>
        /// The range applies only when DataAnnotations validation is run over this object, and the
        /// same holds for the two counts below. The setter itself stores any value, so -1 is
        /// accepted here and rejected only by such a validator.
        /// </summary>
        [Range(0, Int32.MaxValue)]
        public Decimal Threshold
        {
            get => Target.Threshold;
            set => Target.Threshold = value;
        }

        [Range(0, Int32.MaxValue)]
        public Int32 NumberOfApproversRequired
        {
            get => Target.NumberOfApproversRequired;
            set => Target.NumberOfApproversRequired = value;
        }

        [Range(0, Int32.MaxValue)]
        public Int32 NumberOfSupplierApproversRequired
        {
            get => Target.NumberOfSupplierApproversRequired;
            set => Target.NumberOfSupplierApproversRequired = value;
        }

        public Boolean IsActive
        {
            get => Target.IsActive;
            set => Target.IsActive = value;
        }

        public Boolean IsDeleted
        {
            get => Target.IsDeleted;
            set => Target.IsDeleted = value;
        }

        #endregion

        #region Enums

        /// <summary>
        /// This enum is cast by number to FleetImportApprovalRule.Filter in the filter constructor,
        /// so ByLimit (0) and ByThreshold (1) must match that enum's values.
        /// </summary>
        public enum Filter
        {
            ByLimit,
            ByThreshold
        }

        /// <summary>
        /// Target's results are cast by number: 0 is NoPermissions, 1 Error, 2 Success and 3
        /// ZeroThresholdExist, so these members must keep their positions.
        /// </summary>
        public enum ValidationResult
        {
            NoPermissions,

            Error,

            Success,

            ZeroThresholdExist
        }

        #endregion

        #region Contructors

        public SlFleetImportApprovalRule()
        {
        }

        public SlFleetImportApprovalRule(Int32 id) : base(id)
        {
        }

        protected internal SlFleetImportApprovalRule(FleetImportApprovalRule approvalRule) : base(approvalRule)
        {
        }

        /// <summary>
        /// Unlike the other filter constructors here, this one replaces targetEntity with a new
        /// business object built from the filter and arguments, after the parameterless base
        /// constructor has run.
        /// </summary>
        public SlFleetImportApprovalRule(Filter filter, params Object[] args)
        {
            targetEntity = new FleetImportApprovalRule((FleetImportApprovalRule.Filter)filter, args);
        }

        #endregion

        #region Public methods

        public SlFleetImportApprovalRule.ValidationResult Create(out List<String> validationMessages)
        {
            return (ValidationResult)Target.Create(out validationMessages);
        }

        public SlFleetImportApprovalRule.ValidationResult Update(out List<String> validationMessages)
        {
            return (ValidationResult)Target.Update(out validationMessages);
        }

        /// <summary>
        /// Like Create and Update, this returns the cast result of the matching Target call and
        /// passes its messages through unchanged.
        /// </summary>
        public SlFleetImportApprovalRule.ValidationResult Archive(out List<String> validationMessages)
        {
            return (ValidationResult)Target.Archive(out validationMessages);
        }

        #endregion

        #region Operators overloads

        public static implicit operator FleetImportApprovalRule(SlFleetImportApprovalRule slApprovalRule)
        {
            return slApprovalRule == null ? null : slApprovalRule.Target;
        }

        public static implicit operator SlFleetImportApprovalRule(FleetImportApprovalRule approvalRule)
        {
            return approvalRule == null ? null : new SlFleetImportApprovalRule(approvalRule);
        }

        #endregion
    }
}
