/*
 * Exposes one supplier approval step record to the service layer. It records who acted, on which
 * approval rule step, with what status, threshold and notes, and whether the approval was given as
 * a proxy. Every property reads or writes the wrapped SupplierApproval in Target. Status and
 * StepType are cast between service-layer and business-layer enums by number. Unlike the
 * audit-based wrappers, this class derives from SlObject directly.
 */
using System;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlSupplierApproval
      : SlObject<SupplierApproval>, ISinglePrimaryKeyEntity
    {
        #region [ Public Auxiliar Enumerators ]

        /// <summary>
        /// The values are fixed explicitly because Status casts by number. For example, a
        /// business-layer status whose value is 1 reads back as Approved, whatever its name there.
        /// </summary>
        public enum ApprovalStatus
        {
            Forwarded = 0,
            Approved = 1,
            Rejected = 2,
            Archived = 3
        }

        #endregion

        #region [ Properties ]

        /// <summary>
        /// There is no setter, so the key can only come from the wrapped object.
        /// </summary>
        public int Id
        {
            get { return Target.Id; }
        }
        public int SupplierId
        {
            get { return Target.SupplierId; }
            set { Target.SupplierId = value; }
        }
        public DateTime Date
        {
            get { return Target.Date; }
            set { Target.Date = value; }
        }
        public int UserId
        {
            get { return Target.UserId; }
            set { Target.UserId = value; }
        }
        public string UserFullName
        {
            get { return Target.UserFullName; }
            set { Target.UserFullName = value; }
        }
        public string UserEmail
        {
            get { return Target.UserEmail; }
            set { Target.UserEmail = value; }
        }
        /// <summary>
        /// StepNumber and NumberOfRequiredApprovers are stored exactly as given. Nothing here
        /// checks their sign or how they relate to each other.
        /// </summary>
        public int StepNumber
        {
            get { return Target.StepNumber; }
            set { Target.StepNumber = value; }
        }
        public int NumberOfRequiredApprovers
        {
            get { return Target.NumberOfRequiredApprovers; }
            set { Target.NumberOfRequiredApprovers = value; }
        }
        public int ApplicationId
        {
            get { return Target.ApplicationId; }
            set { Target.ApplicationId = value; }
        }
        public int DepartmentId
        {
            get { return Target.DepartmentId; }
            set { Target.DepartmentId = value; }
        }
        public decimal Threshold
        {
            get { return Target.Threshold; }
            set { Target.Threshold = value; }
        }
        public int EditRevisionNumber
        {
            get { return Target.EditRevisionNumber; }
            set { Target.EditRevisionNumber = value; }
        }
        public string Notes
        {
            get { return Target.Notes; }
            set { Target.Notes = value; }
        }
        public int ApprovalRuleStepId
        {
            get { return Target.ApprovalRuleStepId; }
            set { Target.ApprovalRuleStepId = value; }
        }
        public ApprovalStatus Status
        {
            get { return (ApprovalStatus)Target.Status; }
            set { Target.Status = (SupplierApproval.ApprovalStatus)value; }
        }
        /// <summary>
        /// Read-only and cast by number to SlItemControlTag.TagType, so the step type cannot be
        /// changed through this wrapper.
        /// </summary>
        public SlItemControlTag.TagType StepType
        {
            get { return (SlItemControlTag.TagType)Target.StepType; }
        }
        /// <summary>
        /// Nullable, unlike UserId. ProxyUserFullName is a separate string and is not derived from
        /// this value here.
        /// </summary>
        public int? AsProxyOf
        {
            get { return Target.AsProxyOf; }
            set { Target.AsProxyOf = value; }
        }
        public string ProxyUserFullName
        {
            get { return Target.ProxyUserFullName; }
            set { Target.ProxyUserFullName = value; }
        }
        #endregion

        #region [ Navigation Properties ]

        /// <summary>
        /// The navigation setters write only the navigation member of Target. The plain SupplierId
        /// and UserId keys are separate members and are not changed by these setters.
        /// </summary>
        public SlSupplier Supplier
        {
            get { return Target.Supplier; }
            set { Target.Supplier = value; }
        }
        public SlUser User
        {
            get { return Target.User; }
            set { Target.User = value; }
        }

        #endregion

        #region [ Constructors ]

        public SlSupplierApproval()
        { }

        public SlSupplierApproval(int id)
            : base(id)
        { }

        /// <summary>
        /// This constructor is protected internal, so code outside this assembly, except
        /// subclasses, gets a wrapper over an existing SupplierApproval through the implicit
        /// conversion below.
        /// </summary>
        protected internal SlSupplierApproval(SupplierApproval approval)
            : base(approval)
        { }

        #endregion

        #region [ Implicit Converters ]

        public static implicit operator SupplierApproval(SlSupplierApproval slApproval) =>
            slApproval == null ? null : slApproval.Target;

        public static implicit operator SlSupplierApproval(SupplierApproval approval) =>
            approval == null ? null : new SlSupplierApproval(approval);

        #endregion
    }
}
