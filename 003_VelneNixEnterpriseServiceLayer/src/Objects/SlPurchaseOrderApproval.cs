/*
 * Exposes a purchase order approval business object to the service layer by wrapping it as the
 * Target of SlObject and forwarding each property read and write straight to it, so the wrapper
 * holds no approval state of its own. Enum properties are converted between the service-layer and
 * business-layer enum types on every access. Implicit operators let callers pass either form where
 * the other is expected, with null converting to null.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlPurchaseOrderApproval : SlObject<PurchaseOrderApproval>, ISinglePrimaryKeyEntity
    {
        #region Properties

        [DisplayName("Id")]
        public int Id => Target.Id;

        [DisplayName("Purchase Request/Order Id")]
        public int PurchaseOrderId { get => Target.PurchaseRequestOrderId; set => Target.PurchaseRequestOrderId = value; }

        [DisplayName("Date")]
        public DateTime Date { get => Target.Date; set => Target.Date = value; }

        [DisplayName("User Id")]
        public int UserId { get => Target.UserId; set => Target.UserId = value; }

        [DisplayName("Full Name")]
        public string UserFullName { get => Target.UserFullName; set => Target.UserFullName = value; }

        [DisplayName("Email")]
        public string UserEmail { get => Target.UserEmail; set => Target.UserEmail = value; }

        [DisplayName("Step Number")]
        public int StepNumber { get => Target.StepNumber; set => Target.StepNumber = value; }

        [DisplayName("Number Of Required Approvers")]
        public int NumberOfRequiredApprovers { get => Target.NumberOfRequiredApprovers; set => Target.NumberOfRequiredApprovers = value; }

        [DisplayName("Application Id")]
        public int ApplicationId { get => Target.ApplicationId; set => Target.ApplicationId = value; }

        [DisplayName("Department Id")]
        public int DepartmentId { get => Target.DepartmentId; set => Target.DepartmentId = value; }

        [DisplayName("Threshold")]
        public decimal Threshold { get => Target.Threshold; set => Target.Threshold = value; }

        [DisplayName("Edit Revision Number")]
        public int EditRevisionNumber { get => Target.EditRevisionNumber; set => Target.EditRevisionNumber = value; }

        [DisplayName("Notes")]
        public string Notes { get => Target.Notes; set => Target.Notes = value; }

        [DisplayName("Approval Rule Type")]
        public SlApprovalRule.ApprovalRuleType ApprovalType { get => (SlApprovalRule.ApprovalRuleType)Target.ApprovalType; set => Target.ApprovalType = (ApprovalRule.ApprovalRuleType)value; }

        [DisplayName("Approval Rule Step Id")]
        public int ApprovalRuleStepId { get => Target.ApprovalRuleStepId; set => Target.ApprovalRuleStepId = value; }

        [DisplayName("Approval Status")]
        public ApprovalStatus Status { get => EnumMap.ByName<ApprovalStatus>(Target.Status); set => Target.Status = (PurchaseOrderApproval.ApprovalStatus)value; }

        [DisplayName("As proxy of")]
        public int? AsProxyOf { get => Target.AsProxyOf; set => Target.AsProxyOf = value; }

        [DisplayName("Inherit Approve Permissions")]
        public bool InheritApprovePermissions { get => Target.InheritApprovePermissions; set => Target.InheritApprovePermissions = value; }

        [DisplayName("As proxy of Full Name")]
        public string AsProxyOfFullName { get => Target.AsProxyOfFullName; set => Target.AsProxyOfFullName = value; }


        [DisplayName("As proxy of Email Id")]
        public string AsProxyOfEmailId { get => Target.AsProxyOfEmailId; set => Target.AsProxyOfEmailId = value; }

        /// <summary>
        /// Converts by cast in both directions between the service-layer and business-layer order
        /// types.
        /// </summary>
        public SlPurchaseRequestOrder PurchaseRequestOrder { get => (SlPurchaseRequestOrder)Target.PurchaseRequestOrder; set => Target.PurchaseRequestOrder = (PurchaseRequestOrder)value; }

        public SlUser User { get => (SlUser)Target.User; set => Target.User = (User)value; }

        #endregion

        #region Constructors
        public SlPurchaseOrderApproval() { }
        public SlPurchaseOrderApproval(int id) : base(id) { }
        /// <summary>
        /// Wraps an existing business object; used by the implicit conversion below.
        /// </summary>
        protected internal SlPurchaseOrderApproval(PurchaseOrderApproval approval) : base(approval) { }
        #endregion

        #region Operators
        public static implicit operator PurchaseOrderApproval(SlPurchaseOrderApproval slApproval)
            => slApproval == null ? null : slApproval.Target;

        public static implicit operator SlPurchaseOrderApproval(PurchaseOrderApproval approval)
            => approval == null ? null : new SlPurchaseOrderApproval(approval);
        #endregion

        #region Enums
        /// <summary>
        /// The members take their default values 0 to 3 in declaration order; because the Status
        /// setter casts by value, reordering them changes what gets stored.
        /// </summary>
        public enum ApprovalStatus
        {
            Forwarded,
            Approved,
            Rejected,
            Archived
        }
        #endregion
    }
}
