/*
 * Checks how approval rules are chosen and walked for a stock requisition, using rules built in
 * memory. Rule builds a current, active StockRoom rule for one department, or for none, with a
 * threshold and numbered steps. Steps runs Extensions.SelectSteps for a Document and an amount and
 * keeps only the step types. The second test then walks Extensions.NextStep over the selected
 * steps, passing the previous step each time.
 */
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Interfaces;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using Xunit;
using RuleType = VelneNix.Enterprise.BusinessLayer.Objects.ApprovalRule.ApprovalRuleType;

namespace VelneNix.Tests.Enterprise
{
    /// <summary>
    /// Which approval steps a stock requisition passes through (Extensions.SelectSteps, behind
    /// StockRequisition's GetNextApprovalRuleStep and CheckIsLastStepInApprovalRule), on rules
    /// held in memory.
    /// </summary>
    public class ApprovalRuleTests
    {
        /// <summary>
        /// A minimal IApprovable whose application and object match the rules built below. It has a
        /// settable department and control tags that a test fills in to say which kinds of items
        /// the document holds.
        /// </summary>
        private sealed class Document : IApprovable
        {
            public HashSet<ControlTag.TagType> Tags = new HashSet<ControlTag.TagType>();
            public int? DepartmentId { get; set; }
            public ApprovalRule.Application ApprovalApplication => ApprovalRule.Application.StockRoom;
            public ApprovalRule.ApprovalRuleObject ApprovalObject => ApprovalRule.ApprovalRuleObject.StockRequisition;
            public ApprovalRuleStep CurrentApprovalRuleStep { get; set; }
            public bool IsQuickApproval { get; set; }
            public bool HasItemsWithControlTag(ControlTag.TagType controlTag) => Tags.Contains(controlTag);
        }

        /// <summary>
        /// Keeps step Ids distinct across all rules, since the last test relies on an Id that
        /// matches no selected step.
        /// </summary>
        private static int nextStepId = 1;

        private static ApprovalRule Rule(int? departmentId, decimal threshold, params RuleType[] stepTypes)
        {
            var steps = new ApprovalRuleStepCollection();
            // Steps are added last first: their StepNumber gives the order.
            for (int i = stepTypes.Length - 1; i >= 0; i--)
                steps.Add(new ApprovalRuleStep { Id = nextStepId++, StepNumber = i + 1, StepType = stepTypes[i], IsActive = true });
            return new ApprovalRule
            {
                ApplicationId = ApprovalRule.Application.StockRoom,
                ApprovalRuleObjectId = ApprovalRule.ApprovalRuleObject.StockRequisition,
                Status = ApprovalRule.StatusOfRule.Current,
                IsActive = true,
                DepartmentId = departmentId,
                Threshold = threshold,
                ApprovalRuleSteps = steps,
            };
        }

        private static IList<RuleType> Steps(Document document, decimal amount, params ApprovalRule[] rules)
        {
            // Keeps only the step types, so the asserts compare order and content rather than
            // object identity.
            return Extensions.SelectSteps(document, rules, amount).Select(step => step.StepType).ToList();
        }

        [Fact]
        public void DepartmentRulesReplaceTheGeneralOnesAndThresholdsAddSteps()
        {
            var general = Rule(null, 0m, RuleType.Financial);
            var own = Rule(7, 0m, RuleType.Generic, RuleType.Financial);
            var ownLarge = Rule(7, 1000m, RuleType.Capital);
            var otherApplication = Rule(7, 0m, RuleType.Material);
            otherApplication.ApplicationId = ApprovalRule.Application.VelneNix;
            var archived = Rule(7, 0m, RuleType.Material);
            archived.Status = ApprovalRule.StatusOfRule.Archived;
            // The rules are listed out of order, with the larger-threshold rule first, so the
            // asserts also check that the order of steps does not follow the array.
            var rules = new[] { ownLarge, general, own, otherApplication, archived };

            // Department 3 has no rules of its own, so only the general rule applies; the amount
            // of 5000 does not matter because the 1000 rule belongs to department 7.
            Assert.Equal(new[] { RuleType.Financial }, Steps(new Document { DepartmentId = 3 }, 5000m, rules));
            // Department 7's own rule replaces the general one. The other-application and archived
            // rules never apply, and 999 is below the 1000 threshold.
            Assert.Equal(new[] { RuleType.Generic, RuleType.Financial }, Steps(new Document { DepartmentId = 7 }, 999m, rules));

            // The capital step applies only to a document with capital items.
            var capital = new Document { DepartmentId = 7, Tags = { ControlTag.TagType.Capital } };
            // At exactly 1000 the threshold is met, and the capital rule's step follows the base
            // rule's steps.
            Assert.Equal(new[] { RuleType.Generic, RuleType.Financial, RuleType.Capital }, Steps(capital, 1000m, rules));
            Assert.Equal(new[] { RuleType.Generic, RuleType.Financial }, Steps(new Document { DepartmentId = 7 }, 1000m, rules));
        }

        [Fact]
        public void StepsFollowInOrderUntilTheLast()
        {
            // One general rule with two steps, at amount 0, for a document with no department.
            var steps = Extensions.SelectSteps(new Document(), new[] { Rule(null, 0m, RuleType.Generic, RuleType.Financial) }, 0m);

            // Passing null, meaning no step has been reached yet, starts at step 1.
            var first = Extensions.NextStep(steps, null);
            var second = Extensions.NextStep(steps, first);
            Assert.Equal((1, 2), (first.StepNumber, second.StepNumber));
            // Null after step 2 marks that the rule has no further step.
            Assert.Null(Extensions.NextStep(steps, second));
            // A step of another rule (one changed since the document reached it) starts over.
            Assert.Same(first, Extensions.NextStep(steps, new ApprovalRuleStep { Id = -1 }));
        }
    }
}
