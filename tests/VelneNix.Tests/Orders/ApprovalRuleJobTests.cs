/*
 * Tests SlApprovalRule against the database. One test creates a rule with two steps, reads it
 * back, turns a step removal into a confirmed new version and archives that version; the other
 * walks through the checks that refuse a rule. The static helpers build unsaved rule, step and
 * approver objects in memory, which Create then saves, and the purchase order tests reuse them.
 * Users come from People.Save, the rule administrator getting the RuleAdministration grants, and
 * Host.SignIn blocks make a user current. Advanced switches the approval type for the body of a
 * using block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Tests.Shared;
using Xunit;
using ObjectType = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionObjectType;
using Operation = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionOperation;
using RuleType = VelneNix.Enterprise.ServiceLayer.Objects.SlApprovalRule.ApprovalRuleType;

namespace VelneNix.Tests.Orders
{
    /// <summary>
    /// Approval rules with their steps and step approvers through SlApprovalRule, in the
    /// database (rows with names of their own; the rules' own transactions commit).
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class ApprovalRuleJobTests : IDisposable
    {
        private readonly IDisposable signedIn = Host.SignIn(Host.Admin);

        public void Dispose() => signedIn.Dispose();

        /// <summary>
        /// Grants for the user who manages rules. A user without them gets NoPermissions in
        /// RulesThatBreakTheirChecksAreRefused.
        /// </summary>
        internal static readonly (Operation, ObjectType)[] RuleAdministration =
        {
            (Operation.Add, ObjectType.Company), (Operation.Edit, ObjectType.Company), (Operation.Add, ObjectType.Department),
        };

        /// <summary>
        /// The advanced approval type (steps with listed approvers) for the body of a test.
        /// </summary>
        internal static IDisposable Advanced()
        {
            // The old value is captured before the change on PcApplicationSettings.Instance. The
            // setting stays Advanced until the returned Undo is disposed, which puts the captured
            // value back.
            var settings = PcApplicationSettings.Instance.ApplicationSettings;
            var before = settings.SelectedApprovalType;
            settings.SelectedApprovalType = ApplicationSettings.ApprovalType.Advanced;
            return new Undo(() => settings.SelectedApprovalType = before);
        }

        internal static SlApprovalRuleStep Step(int number, RuleType type, params User[] approvers)
        {
            // The required count equals the number of listed approvers, so a step built with none
            // requires zero. The "at least one approver" check and the step listing nobody in the
            // purchase order tests rely on this.
            var step = new SlApprovalRuleStep { StepNumber = number, StepType = type, NumberOfRequiredApprovers = approvers.Length, IsActive = true, IsDeleted = false };
            foreach (var approver in approvers)
                step.AddApprovalRuleStepUser(new SlApprovalRuleStepUser { UserId = approver.Id });
            return step;
        }

        internal static SlApprovalRule Rule(int? departmentId, decimal threshold, params SlApprovalRuleStep[] steps)
        {
            // A GUID in the name keeps each rule apart from rows committed by earlier runs.
            // departmentId may be null, and steps are added in the order given.
            var rule = new SlApprovalRule
            {
                Name = "Rule " + Guid.NewGuid().ToString("N"), ApplicationId = ApprovalRule.Application.VelneNix,
                ApprovalRuleObjectId = SlApprovalRule.ApprovalRuleObject.PurchaseOrder, DepartmentId = departmentId,
                Threshold = threshold, IsActive = true, Status = SlApprovalRule.StatusOfRule.Current, ProcessType = SlApprovalRule.ApprovalProcessType.Manual,
            };
            foreach (var step in steps)
                rule.AddApprovalRuleStep(step);
            return rule;
        }

        internal static int NewDepartment()
        {
            // The name and a code of "D" plus six hex characters both come from fresh GUIDs. The
            // assertion stops the test if the save fails.
            var department = new Department { Name = "Dept " + Guid.NewGuid().ToString("N"), Code = "D" + Guid.NewGuid().ToString("N").Substring(0, 6), IsActive = true };
            Assert.True(department.Save());
            return department.Id;
        }

        [Fact]
        public void RuleIsCreatedWithItsStepsAndApproversThenVersionedAndArchived()
        {
            // Ada can manage rules. Ann and Bob have no grants and serve only as approvers.
            var admin = People.Save("Ada", RuleAdministration);
            var ann = People.Save("Ann");
            var bob = People.Save("Bob");
            using (Host.SignIn(admin))
            using (Advanced())
            {
                int department = NewDepartment();
                // Threshold 0 with two steps: a financial step for Ann, then a generic step
                // needing both Ann and Bob.
                var rule = Rule(department, 0m, Step(1, RuleType.Financial, ann), Step(2, RuleType.Generic, ann, bob));

                Assert.Equal(SlApprovalRule.ValidationResult.Success, rule.Create(out var messages));

                var stored = new SlApprovalRule(rule.Id);
                Assert.True(stored.Load());
                // Worked through: there are two steps, the required approvers add up to 1 + 2 = 3,
                // and a newly created rule is at revision 1.
                Assert.Equal((2, 3, 1), (stored.NumberOfSteps, stored.NumberOfRequiredApprovers, stored.EditRevisionNumber));
                var steps = stored.GetApprovalRuleSteps(true).ToList();
                Assert.Equal(new[] { (1, RuleType.Financial), (2, RuleType.Generic) }, steps.Select(s => (s.StepNumber, s.StepType)));
                Assert.Equal(new[] { ann.Email, bob.Email }, steps[1].GetApprovalRuleStepUsers(true).Select(u => u.UserEmail));

                // One step less makes a new version; it waits for confirmation, then replaces the rule.
                int keptStepId = steps[1].Id;
                // Loads each step's approvers onto the step objects before the update. The
                // version's step checked below then carries Ann and Bob.
                foreach (var step in steps)
                    step.GetApprovalRuleStepUsers(true);
                stored.RemoveApprovalRuleStep(steps[0]);
                stored.NewVersionStatus = SlApprovalRule.StatusOfRule.Current;
                // The first update only reports NewVersion; the second, with NewVersionConfirmed
                // set, saves the version.
                Assert.Equal(SlApprovalRule.ValidationResult.NewVersion, stored.Update(out messages));
                stored.NewVersionConfirmed = true;
                Assert.Equal(SlApprovalRule.ValidationResult.Success, stored.Update(out messages));

                // After the confirmed update, stored holds the new version's id.
                Assert.NotEqual(rule.Id, stored.Id);
                var version = new SlApprovalRule(stored.Id);
                Assert.True(version.Load());
                // The version points back to the first rule and is at revision 2, still Current.
                Assert.Equal((rule.Id, 2, SlApprovalRule.StatusOfRule.Current), (version.EditParentRuleId.Value, version.EditRevisionNumber, version.Status));
                var versionStep = Assert.Single(version.GetApprovalRuleSteps(true));
                // The kept step is written again as a new row with a new id.
                Assert.NotEqual(keptStepId, versionStep.Id);
                Assert.Equal(new[] { ann.Id, bob.Id }, versionStep.GetApprovalRuleStepUsers(true).Select(u => u.UserId.Value));
                var first = new SlApprovalRule(rule.Id);
                Assert.True(first.Load());
                // Once the version replaces it, the first rule is archived and made inactive.
                Assert.Equal((SlApprovalRule.StatusOfRule.Archived, false), (first.Status, first.IsActive));

                Assert.Equal(SlApprovalRule.ValidationResult.Success, version.Archive(out messages));
                var archived = new SlApprovalRule(version.Id);
                Assert.True(archived.Load());
                // Archiving sets the Archived status and IsDelete on the rule, and marks every one
                // of its steps inactive and deleted.
                Assert.Equal((SlApprovalRule.StatusOfRule.Archived, true), (archived.Status, archived.IsDelete));
                Assert.All(archived.GetApprovalRuleSteps(true), step => Assert.Equal((false, true), (step.IsActive, step.IsDeleted)));
            }
        }

        [Fact]
        public void RulesThatBreakTheirChecksAreRefused()
        {
            // Ada creates the department; Cal is given no grants.
            var admin = People.Save("Ada", RuleAdministration);
            var clerk = People.Save("Cal");
            var ann = People.Save("Ann");
            int department;
            using (Host.SignIn(admin))
                department = NewDepartment();

            using (Host.SignIn(clerk))
            {
                // Cal lacks the grants, so creation stops at the permission check, and the message
                // comes back as its key.
                Assert.Equal(SlApprovalRule.ValidationResult.NoPermissions, Rule(department, 0m, Step(1, RuleType.Generic, ann)).Create(out var messages));
                Assert.Equal(new[] { "ApprovalRule_NoPermissions_Message" }, messages);
            }

            using (Host.SignIn(admin))
            using (Advanced())
            {
                (SlApprovalRule.ValidationResult, string) Create(SlApprovalRule rule) => (rule.Create(out var messages), messages.FirstOrDefault());

                // A rule with no steps at all.
                Assert.Equal((SlApprovalRule.ValidationResult.Error, "ApprovalRuleStep_AtLeastOne"), Create(Rule(department, 0m)));
                // A step with no approvers, whose required count is therefore zero.
                Assert.Equal((SlApprovalRule.ValidationResult.Error, "ApprovalRuleStepUser_AtLeastOne"), Create(Rule(department, 0m, Step(1, RuleType.Generic))));
                // An order's rule ends with the plain approval step.
                Assert.Equal((SlApprovalRule.ValidationResult.Error, "ApprovalRuleStep_LastStepRequired"),
                    Create(Rule(department, 0m, Step(1, RuleType.Generic, ann), Step(2, RuleType.Financial, ann))));
                // An automatic process whose step requires two approvers but lists only one is
                // refused.
                var automatic = Rule(department, 0m, Step(1, RuleType.Generic, ann));
                automatic.ProcessType = SlApprovalRule.ApprovalProcessType.Automatic;
                automatic.GetApprovalRuleSteps().Single().NumberOfRequiredApprovers = 2;
                Assert.Equal((SlApprovalRule.ValidationResult.Error, "PROCESSTYPE_COMPARING_FIELDS_ERROR"), Create(automatic));

                // A valid rule returns Success with no messages, so FirstOrDefault gives null. It
                // is the first current rule for this department, because every rule above was
                // refused.
                Assert.Equal((SlApprovalRule.ValidationResult.Success, null), Create(Rule(department, 50m, Step(1, RuleType.Generic, ann))));
                // A second current rule for the same department and threshold.
                Assert.Equal((SlApprovalRule.ValidationResult.Error, "RULE_EXIST_ERROR"), Create(Rule(department, 50m, Step(1, RuleType.Generic, ann))));
            }
        }
    }
}
