/*
 * Wraps one works order approval record for the service layer: who acted, possibly as proxy of
 * another user, at which approval step, under which rule and with what status. All data lives in
 * the wrapped Target, and getters and setters pass straight through. The two enum-typed properties
 * translate between service-layer and business-layer enums by numeric value. Navigation properties
 * return the works order and user as Sl wrappers, and the implicit operators let callers move
 * between wrapper and business object.
 */
using System;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlWorksOrderApproval : SlObject<WorksOrderApproval>, ISinglePrimaryKeyEntity
    {
        public int Id { get { return Target.Id; } }
        public int WorksOrderId
        {
            get { return Target.WorksOrderId; }
            set { Target.WorksOrderId = value; }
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
        /// <summary>
        /// Casts by underlying number, not by name, so SlApprovalRule.ApprovalRuleType and
        /// ApprovalRule.ApprovalRuleType must keep identical values; a number with no matching
        /// member still casts without error.
        /// </summary>
        public SlApprovalRule.ApprovalRuleType ApprovalType
        {
            get { return (SlApprovalRule.ApprovalRuleType)Target.ApprovalType; }
            set { Target.ApprovalType = (ApprovalRule.ApprovalRuleType)value; }
        }
        public int ApprovalRuleStepId
        {
            get { return Target.ApprovalRuleStepId; }
            set { Target.ApprovalRuleStepId = value; }
        }
        /// <summary>
        /// Declared new, so it hides the base Status member; code holding this object through its
        /// base type sees the base member, not this mapping.
        /// </summary>
        public new ApprovalStatus Status
        {
            // Maps value by value: business status 1 becomes Approved, and setting Rejected stores
            // 2 in WorksOrderApproval.ApprovalStatus.
            get { return (ApprovalStatus)Target.Status; }
            set { Target.Status = (WorksOrderApproval.ApprovalStatus)value; }
        }
        /// <summary>
        /// Nullable, unlike UserId; the proxy name and email properties below are set separately,
        /// and this wrapper does not keep them in step with this id.
        /// </summary>
        public int? AsProxyOf
        {
            get { return Target.AsProxyOf; }
            set { Target.AsProxyOf = value; }
        }
        public bool InheritApprovePermissions
        {
            get { return Target.InheritApprovePermissions; }
            set { Target.InheritApprovePermissions = value; }
        }
        public string AsProxyOfFullName
        {
            get { return Target.AsProxyOfFullName; }
            set { Target.AsProxyOfFullName = value; }
        }
        public string AsProxyOfEmailId
        {
            get { return Target.AsProxyOfEmailId; }
            set { Target.AsProxyOfEmailId = value; }
        }

        /// <summary>
        /// The numbers are fixed explicitly because Status converts by value, so they must line up
        /// with WorksOrderApproval.ApprovalStatus.
        /// </summary>
        public enum ApprovalStatus
        {
            Forwarded = 0,
            Approved = 1,
            Rejected = 2,
            Archived = 3
        }

        /// <summary>
        /// The getter casts the business works order to SlWorksOrder. The setter writes the
        /// converted wrapper onto Target and does not touch WorksOrderId here.
        /// </summary>
        public SlWorksOrder CurrentWorksOrder
        {
            get { return (SlWorksOrder)Target.CurrentWorksOrder; }
            set { Target.CurrentWorksOrder = value; }
        }
        public SlUser User
        {
            get { return (SlUser)Target.User; }
            set { Target.User = value; }
        }

        public SlWorksOrderApproval() { }
        public SlWorksOrderApproval(int id) : base(id) { }
        protected internal SlWorksOrderApproval(WorksOrderApproval approval) : base(approval) { }

        public static implicit operator WorksOrderApproval(SlWorksOrderApproval slApproval)
        {
            return slApproval == null ? null as WorksOrderApproval : slApproval.Target;
        }
        public static implicit operator SlWorksOrderApproval(WorksOrderApproval approval)
        {
            // A new wrapper is made on every conversion; null stays null.
            return approval == null ? null as SlWorksOrderApproval : new SlWorksOrderApproval(approval);
        }
    }
}
