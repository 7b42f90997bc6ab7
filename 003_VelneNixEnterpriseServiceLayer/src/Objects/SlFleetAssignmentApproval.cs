/*
 * Wraps a fleet assignment approval business object so the service layer can read and change it
 * through its own type. Every property forwards to Target, the wrapped FleetAssignmentApproval
 * that the SlObject base supplies. The enum-typed properties translate between the service and
 * business enums by numeric value. The implicit operators let either form be passed where the
 * other is expected, so a wrapper and its business object can stand in for each other in calls.
 */
using Newtonsoft.Json.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.StorageManagers;
using VelneNix.Shared.WebCommon;
using System;
using System.ComponentModel.DataAnnotations;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    #region SlFleetAssignmentApproval

    public class SlFleetAssignmentApproval : SlObject<FleetAssignmentApproval>, ISinglePrimaryKeyEntity
    {
        #region Properties

        /// <summary>
        /// Read-only here: the key comes from the wrapped business object and cannot be assigned
        /// through the wrapper.
        /// </summary>
        public int Id
        {
            get { return Target.Id; }
        }

        public int FleetAssignmentId
        {
            get { return Target.FleetAssignmentId; }
            set { Target.FleetAssignmentId = value; }
        }

        public int UserId
        {
            get { return Target.UserId; }
            set { Target.UserId = value; }
        }

        public DateTime Date
        {
            get { return Target.Date; }
            set { Target.Date = value; }
        }

        public string Notes
        {
            get { return Target.Notes; }
            set { Target.Notes = value; }
        }

        /// <summary>
        /// The casts convert by underlying number, so SlApprovalRule.ApprovalRuleType and
        /// ApprovalRule.ApprovalRuleType must keep matching values. A number with no name in the
        /// target enum still passes through without any check.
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
        /// This uses the same numeric cast as ApprovalType, so Forwarded 0 through Archived 3 below
        /// must line up with FleetAssignmentApproval.ApprovalStatus. For example, a stored 1 reads
        /// back as Approved only while both enums give Approved the value 1.
        /// </summary>
        public SlFleetAssignmentApproval.ApprovalStatus Status
        {
            get { return (ApprovalStatus)Target.Status; }
            set { Target.Status = (FleetAssignmentApproval.ApprovalStatus)value; }
        }

        public int? AsProxyOf
        {
            get { return Target.AsProxyOf; }
            set { Target.AsProxyOf = value; }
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

        public bool InheritApprovePermissions
        {
            get { return Target.InheritApprovePermissions; }
            set { Target.InheritApprovePermissions = value; }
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

        /// <summary>
        /// The new modifier hides an inherited member of the same name. Code that holds this object
        /// through a base-type reference reaches that member instead of this one. The casts go
        /// through the conversions between SlFleetAssignment and FleetAssignment.
        /// </summary>
        public new SlFleetAssignment FleetAssignment
        {
            get { return (SlFleetAssignment)Target.FleetAssignment; }
            set { Target.FleetAssignment = (FleetAssignment)value; }
        }

        /// <summary>
        /// The casts between SlUser and User go through the conversions between those types, so the
        /// wrapper and business object never share a reference type directly.
        /// </summary>
        public SlUser User
        {
            get { return (SlUser)Target.User; }
            set { Target.User = (User)value; }
        }

        #endregion

        #region Enums

        /// <summary>
        /// Kept in step with the business-layer status enum by value, because Status converts by
        /// number and not by name; renumbering one side changes what stored statuses mean.
        /// </summary>
        public enum ApprovalStatus
        {
            Forwarded = 0,
            Approved = 1,
            Rejected = 2,
            Archived = 3
        }

        #endregion

        #region Constructors

        public SlFleetAssignmentApproval()
        {
        }

        public SlFleetAssignmentApproval(int id)
            : base(id)
        {
        }

        protected internal SlFleetAssignmentApproval(FleetAssignmentApproval approval)
            : base(approval)
        {
        }

        /// <summary>
        /// Null converts to null in both directions, so optional references need no check before
        /// conversion. This direction hands back Target itself.
        /// </summary>
        public static implicit operator FleetAssignmentApproval(SlFleetAssignmentApproval slApproval)
        {
            return slApproval == null ? null : slApproval.Target;
        }

        /// <summary>
        /// Each conversion from a non-null business object builds a new wrapper through the
        /// protected internal constructor. Converting the same object twice therefore gives two
        /// different wrapper instances.
        /// </summary>
        public static implicit operator SlFleetAssignmentApproval(FleetAssignmentApproval approval)
        {
            return approval == null ? null : new SlFleetAssignmentApproval(approval);
        }

        #endregion
    }

    #endregion
}
