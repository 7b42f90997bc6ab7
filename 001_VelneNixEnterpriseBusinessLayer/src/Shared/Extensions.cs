using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.Shared
{
    /// <summary>
    /// How a document moves through the steps of its approval rules.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// The step after currentStep (the first step when it is null) among the steps that apply
        /// to the document for that amount; null when currentStep is the last one.
        /// </summary>
        public static ApprovalRuleStep GetNextApprovalRuleStep(this IApprovable approvable, ApprovalRuleStep currentStep = null, decimal amount = 0m)
        {
            return NextStep(GetApplicableSteps(approvable, amount), currentStep);
        }

        /// <summary>
        /// Whether the document's current step is the last of the steps that apply to it for that
        /// amount.
        /// </summary>
        public static bool CheckIsLastStepInApprovalRule(this IApprovable approvable, decimal amount = 0m)
        {
            return approvable.CurrentApprovalRuleStep == null
                   || NextStep(GetApplicableSteps(approvable, amount), approvable.CurrentApprovalRuleStep) == null;
        }

        /// <summary>
        /// The step that follows currentStep in the ordered list; the first one when currentStep
        /// is null or not in the list.
        /// </summary>
        public static ApprovalRuleStep NextStep(IList<ApprovalRuleStep> orderedSteps, ApprovalRuleStep currentStep)
        {
            if (currentStep == null)
                return orderedSteps.FirstOrDefault();

            int index = orderedSteps.ToList().FindIndex(step => step.Id == currentStep.Id);
            return index < 0 ? orderedSteps.FirstOrDefault() : orderedSteps.ElementAtOrDefault(index + 1);
        }

        /// <summary>
        /// The steps, in order, of the current rules for the document's application and kind
        /// whose threshold the amount reaches: the department's own rules when it has any, else
        /// the rules for all departments. Rules come in threshold order, their steps in step
        /// order. Material and capital steps apply only to documents with items so tagged.
        /// </summary>
        public static IList<ApprovalRuleStep> SelectSteps(IApprovable approvable, IEnumerable<ApprovalRule> rules, decimal amount)
        {
            var candidates = rules.Where(rule => rule.Status == ApprovalRule.StatusOfRule.Current
                                                 && rule.IsActive && !rule.IsDelete
                                                 && rule.ApplicationId == approvable.ApprovalApplication
                                                 && rule.ApprovalRuleObjectId == approvable.ApprovalObject
                                                 && rule.Threshold <= amount).ToList();
            var ownRules = candidates.Where(rule => rule.DepartmentId.HasValue && rule.DepartmentId == approvable.DepartmentId).ToList();
            var applicable = ownRules.Any() ? ownRules : candidates.Where(rule => !rule.DepartmentId.HasValue).ToList();

            bool? hasMaterial = null, hasCapital = null;
            var steps = new List<ApprovalRuleStep>();
            foreach (var rule in applicable.OrderBy(rule => rule.Threshold))
            {
                foreach (var step in StepsOf(rule).OrderBy(step => step.StepNumber))
                {
                    if (step.StepType == ApprovalRule.ApprovalRuleType.Material
                        && !(hasMaterial ?? (hasMaterial = approvable.HasItemsWithControlTag(ControlTag.TagType.Material)).Value))
                        continue;
                    if (step.StepType == ApprovalRule.ApprovalRuleType.Capital
                        && !(hasCapital ?? (hasCapital = approvable.HasItemsWithControlTag(ControlTag.TagType.Capital)).Value))
                        continue;
                    steps.Add(step);
                }
            }
            return steps;
        }

        private static IEnumerable<ApprovalRuleStep> StepsOf(ApprovalRule rule)
        {
            var steps = rule.ApprovalRuleSteps;
            if (steps == null)
                return Enumerable.Empty<ApprovalRuleStep>();
            if (rule.Id != 0 && steps.Count == 0)
                steps.Load();
            return steps.Where(step => step.IsActive != false && step.IsDeleted != true);
        }

        private static IList<ApprovalRuleStep> GetApplicableSteps(IApprovable approvable, decimal amount)
        {
            // ByDepartment holds only the department's own rules; the rules for all departments
            // are needed too, so every rule is read and SelectSteps picks.
            var rules = new ApprovalRuleCollection(ApprovalRuleCollection.Filter.All);
            rules.Load();
            return SelectSteps(approvable, rules, amount);
        }
    }
}
