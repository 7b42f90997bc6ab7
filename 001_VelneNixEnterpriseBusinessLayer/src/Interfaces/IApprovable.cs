/*
 * Contract for objects routed through approval rules. It exposes their department, rule
 * application and object, current rule step, quick-approval flag, and a test for items with a
 * given control tag.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer;

namespace VelneNix.Enterprise.BusinessLayer.Interfaces
{
    public interface IApprovable
    {
        int? DepartmentId { get; set; }
        ApprovalRule.Application ApprovalApplication { get; }
        ApprovalRule.ApprovalRuleObject ApprovalObject { get; }
        ApprovalRuleStep CurrentApprovalRuleStep { get; set; }
        bool IsQuickApproval { get;set; }
        bool HasItemsWithControlTag(BusinessLayer.Shared.ControlTag.TagType controlTag);
    }
}
