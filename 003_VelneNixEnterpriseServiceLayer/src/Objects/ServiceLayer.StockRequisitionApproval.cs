/*
 * Presents a business-layer stock requisition approval to the service layer by wrapping it as
 * Target and forwarding each property read and write to it. Enum-typed properties are converted on
 * every access, and the related requisition and user are cast to their service-layer wrappers.
 * Implicit operators convert in both directions, so either type can be passed where the other is
 * expected.
 */
using System;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using BlEnterprise = VelneNix.Enterprise.BusinessLayer;
using VelneNix.Enterprise.ServiceLayer.Base;
namespace VelneNix.Enterprise.ServiceLayer.Objects {
    public class SlStockRequisitionApproval : SlObject<BlEnterprise::Objects.StockRequisitionApproval>, ISinglePrimaryKeyEntity {
        public int Id { get { return Target.Id; } }
        public int StockRequisitionId { get { return Target.StockRequisitionId; } set { Target.StockRequisitionId = value; } }
        public int UserId { get { return Target.UserId; } set { Target.UserId = value; } }
        public DateTime Date { get { return Target.Date; } set { Target.Date = value; } }
        public string Notes { get { return Target.Notes; } set { Target.Notes = value; } }
        /// <summary>
        /// Both directions cast through the underlying integer, so each service-layer rule type
        /// must have the same number as its business-layer counterpart. A value with no counterpart
        /// passes through as an unnamed number.
        /// </summary>
        public SlApprovalRule.ApprovalRuleType ApprovalType { get { return (SlApprovalRule.ApprovalRuleType)Target.ApprovalType; } set { Target.ApprovalType = (BlEnterprise.Objects.ApprovalRule.ApprovalRuleType)value; } }
        public int ApprovalRuleStepId { get { return Target.ApprovalRuleStepId; } set { Target.ApprovalRuleStepId = value; } }
        /// <summary>
        /// Reading maps by member name, but writing casts by number, so both enums must agree on
        /// names and numbers. For example, Archived is 3 here, and it must also be Archived with
        /// value 3 in the business-layer enum to survive a round trip.
        /// </summary>
        public ApprovalStatus Status { get { return EnumMap.ByName<ApprovalStatus>(Target.Status); } set { Target.Status = (BlEnterprise.Objects.StockRequisitionApproval.ApprovalStatus)value; } }
        public int? AsProxyOf { get { return Target.AsProxyOf; } set { Target.AsProxyOf = value; } }
        public string AsProxyOfFullName { get { return Target.AsProxyOfFullName; } set { Target.AsProxyOfFullName = value; } }
        public string AsProxyOfEmailId { get { return Target.AsProxyOfEmailId; } set { Target.AsProxyOfEmailId = value; } }
        public bool InheritApprovePermissions { get { return Target.InheritApprovePermissions; } set { Target.InheritApprovePermissions = value; } }
        public string UserFullName { get { return Target.UserFullName; } set { Target.UserFullName = value; } }
        public string UserEmail { get { return Target.UserEmail; } set { Target.UserEmail = value; } }
        public int StepNumber { get { return Target.StepNumber; } set { Target.StepNumber = value; } }
        public int NumberOfRequiredApprovers { get { return Target.NumberOfRequiredApprovers; } set { Target.NumberOfRequiredApprovers = value; } }
        public int ApplicationId { get { return Target.ApplicationId; } set { Target.ApplicationId = value; } }
        public int DepartmentId { get { return Target.DepartmentId; } set { Target.DepartmentId = value; } }
        public decimal Threshold { get { return Target.Threshold; } set { Target.Threshold = value; } }
        public int EditRevisionNumber { get { return Target.EditRevisionNumber; } set { Target.EditRevisionNumber = value; } }
        public SlStockRequisition StockRequisition { get { return (SlStockRequisition)Target.StockRequisition; } set { Target.StockRequisition = value; } }
        public SlUser User { get { return (SlUser)Target.User; } set { Target.User = value; } }
        public SlStockRequisitionApproval() { }
        public SlStockRequisitionApproval(int id) : base(id) { }
        protected internal SlStockRequisitionApproval(BlEnterprise::Objects.StockRequisitionApproval approval) : base(approval) { }
        /// <summary>
        /// A null wrapper converts to null. Otherwise the wrapped business object itself is
        /// returned.
        /// </summary>
        public static implicit operator BlEnterprise::Objects.StockRequisitionApproval(SlStockRequisitionApproval slApproval) { return slApproval == null ? null : slApproval.Target; }
        /// <summary>
        /// Each conversion builds a new wrapper, so converting the same business object twice gives
        /// two distinct wrappers that share one Target.
        /// </summary>
        public static implicit operator SlStockRequisitionApproval(BlEnterprise::Objects.StockRequisitionApproval approval) { return approval == null ? null : new SlStockRequisitionApproval(approval); }
#pragma warning disable 1591
        /// <summary>
        /// The numbers matter as well as the names, because the Status setter casts these values
        /// straight onto the business-layer enum.
        /// </summary>
        public enum ApprovalStatus {
            Forwarded = 0,
            Approved = 1,
            Rejected = 2,
            Archived = 3
        }
#pragma warning restore 1591
    }
}
