using System;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Tests.Orders;
using VelneNix.Tests.Shared;
using Xunit;
using Operation = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionOperation;
using ObjectType = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionObjectType;
using RuleType = VelneNix.Enterprise.ServiceLayer.Objects.SlApprovalRule.ApprovalRuleType;

namespace VelneNix.Tests.ItemsAndInvoices
{
    /// <summary>
    /// Suppliers through SlSupplier on the database: asked for, forwarded through the supplier
    /// approval rule's steps, approved or rejected, switched off and on, opened again and archived.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class SupplierTests
    {
        public SupplierTests() => Buyers.Use();

        /// <summary>
        /// The one supplier rule (suppliers are approved by a rule for all departments): Ann
        /// approves the first step, Bob and Cy both the second.
        /// </summary>
        private static readonly Lazy<(User Ann, User Bob, User Cy)> approvers = new Lazy<(User, User, User)>(() =>
        {
            User ann = Buyers.NewUser(), bob = Buyers.NewUser(), cy = Buyers.NewUser(), admin = Buyers.NewUser();
            // A system user is signed in to archive earlier rules and create this one.
            admin.IsSystem = true;
            Buyers.SignIn(admin);
            // A supplier rule of an earlier run on this database gives way to this one.
            var rules = new VelneNix.Enterprise.BusinessLayer.ObjectCollections.ApprovalRuleCollection(VelneNix.Enterprise.BusinessLayer.ObjectCollections.ApprovalRuleCollection.Filter.All);
            rules.Load();
            // Only supplier rules that are not yet deleted are archived, so a second run finds
            // none left from the first.
            foreach (var earlier in rules.Where(r => r.ApprovalRuleObjectId == ApprovalRule.ApprovalRuleObject.Supplier && !r.IsDelete))
            {
                var stored = new SlApprovalRule(earlier.Id);
                Assert.True(stored.Load());
                Assert.Equal(SlApprovalRule.ValidationResult.Success, stored.Archive(out var archiveMessages));
            }
            var rule = ApprovalRuleJobTests.Rule(null, 0m, ApprovalRuleJobTests.Step(1, RuleType.Generic, ann), ApprovalRuleJobTests.Step(2, RuleType.Generic, bob, cy));
            // The steps come from the approval rule job helpers; the rule is then pointed at
            // suppliers.
            rule.ApprovalRuleObjectId = SlApprovalRule.ApprovalRuleObject.Supplier;
            Assert.Equal(SlApprovalRule.ValidationResult.Success, rule.Create(out var messages));
            return (ann, bob, cy);
        });

        /// <summary>
        /// The Approve right is included so the requester may deactivate, activate and edit an
        /// approved supplier.
        /// </summary>
        private static readonly (Operation, ObjectType)[] SupplierRights =
            { (Operation.Add, ObjectType.Supplier), (Operation.Edit, ObjectType.Supplier), (Operation.Approve, ObjectType.Supplier) };

        private static SlSupplier Stored(int id)
        {
            var supplier = new SlSupplier(id);
            Assert.True(supplier.Load());
            return supplier;
        }

        /// <summary>
        /// The supplier is created for the requester while signed in as them. It starts out waiting
        /// for approval.
        /// </summary>
        private static SlSupplier Requested(User requester)
        {
            Buyers.SignIn(requester);
            var supplier = new SlSupplier();
            Assert.Equal(SlSupplier.ValidationResult.Success, supplier.CreateForUser(out _, requester.FullName, Buyers.Unique("SP"), Buyers.Unique("Sparks Ltd"), "https://catalogue.example.com"));
            return supplier;
        }

        /// <summary>
        /// The forward runs as whoever is signed in when it is called.
        /// </summary>
        private static SlSupplier.ForwardValidationResult ForwardTo(SlSupplier supplier, User approver)
        {
            supplier.AddForwardForApproval(new SlSupplierApproval { UserId = approver.Id, UserEmail = approver.Email, UserFullName = approver.FullName });
            return supplier.Forward(out _, "Please approve");
        }

        /// <summary>
        /// Each call reloads the supplier, so the approval acts on the stored status rather than on
        /// a stale copy.
        /// </summary>
        private static SlSupplier.ApproveValidationResult ApproveAs(User approver, int supplierId)
        {
            Buyers.SignIn(approver);
            return Stored(supplierId).Approve(out _);
        }

        [Fact]
        public void RequestedSupplierWalksTheRuleStepsAndIsSwitchedOffAndOn()
        {
            var (ann, bob, cy) = approvers.Value;
            var requester = Buyers.NewUser(SupplierRights);
            var supplier = Requested(requester);
            Supplier asked = Stored(supplier.Id);
            Assert.Equal((Supplier.StatusOfApproval.WaitingForApproval, "https://catalogue.example.com", requester.Email),
                (asked.ApprovalStatus, asked.OnlineCatalogURL, asked.RequestByEmail));

            Assert.Equal(SlSupplier.ForwardValidationResult.Success, ForwardTo(supplier, ann));
            Assert.Contains("Subject: SupplierForwardForApproval_Message_Subject", Mail.WaitFor(ann.Email));
            Assert.Equal(new[] { (ann.Email, SlSupplierApproval.ApprovalStatus.Forwarded) }, Stored(supplier.Id).GetApprovals(reload: true).Select(a => (a.UserEmail, a.Status)));

            // Bob belongs to the second step, so he cannot approve while the first step is open.
            Assert.Equal(SlSupplier.ApproveValidationResult.HasNoApprovalRights, ApproveAs(bob, supplier.Id));
            Assert.Equal(SlSupplier.ApproveValidationResult.Success, ApproveAs(ann, supplier.Id));
            Assert.Equal(SlSupplier.ApproveValidationResult.Success, ApproveAs(bob, supplier.Id));
            // A second approval by the same approver at a step is refused.
            Assert.Equal(SlSupplier.ApproveValidationResult.AlreadyApproved, ApproveAs(bob, supplier.Id));
            // The second step needs both Bob and Cy, so Bob alone leaves the supplier forwarded.
            Assert.Equal(SlSupplier.StatusOfApproval.ForwardForApproval, Stored(supplier.Id).ApprovalStatus);
            // Cy's approval completes the last step and authorizes the supplier.
            Assert.Equal(SlSupplier.ApproveValidationResult.Authorize, ApproveAs(cy, supplier.Id));

            var approved = Stored(supplier.Id);
            Assert.Equal((SlSupplier.StatusOfApproval.Approved, cy.FullName), (approved.ApprovalStatus, ((Supplier)approved).AuthorizedByName));
            // Ann appears twice: once for the forward to her and once for her approval.
            Assert.Equal(new[] { ann.Id, ann.Id, bob.Id, cy.Id }, approved.GetApprovals(reload: true).Select(a => a.UserId));

            Buyers.SignIn(requester);
            Assert.Equal(SlSupplier.ApproveValidationResult.Success, approved.Deactivate(out _, "Closed down"));
            Assert.False(Stored(supplier.Id).IsActive);
            Assert.Equal(SlSupplier.ApproveValidationResult.Success, Stored(supplier.Id).Activate(out _, "Open again"));
            Assert.True(Stored(supplier.Id).IsActive);
            Assert.Equal(SlSupplier.ApproveValidationResult.Success, Stored(supplier.Id).EditApproved(out _, "New bank details"));
            // Editing an approved supplier sends it back to waiting for approval.
            Assert.Equal(SlSupplier.StatusOfApproval.WaitingForApproval, Stored(supplier.Id).ApprovalStatus);
        }

        [Fact]
        public void SupplierIsRejectedAtItsStepAndSavedListedAndArchivedByItsEditor()
        {
            var (ann, bob, _) = approvers.Value;
            var requester = Buyers.NewUser(SupplierRights);
            var supplier = Requested(requester);
            Assert.Equal(SlSupplier.ForwardValidationResult.Success, ForwardTo(supplier, ann));
            Buyers.SignIn(bob);
            // Only the approver of the current step may reject.
            Assert.Equal(SlSupplier.ApproveValidationResult.HasNoApprovalRights, Stored(supplier.Id).Reject(out _, "Unknown to us"));
            Buyers.SignIn(ann);
            Assert.Equal(SlSupplier.ApproveValidationResult.Success, Stored(supplier.Id).Reject(out _, "Unknown to us"));
            Assert.Contains("Subject: SupplierRejected_Message_Subject", Mail.WaitFor(requester.Email));
            Supplier rejected = Stored(supplier.Id);
            Assert.Equal((Supplier.StatusOfApproval.Rejected, ann.FullName), (rejected.ApprovalStatus, rejected.RejectedByName));
            // A rejected supplier can no longer be approved.
            Assert.Equal(SlSupplier.ApproveValidationResult.StatusNotCorrect, ApproveAs(ann, supplier.Id));

            Buyers.SignIn(requester);
            var edited = Stored(supplier.Id);
            edited.Name += " (new name)";
            Assert.Equal(SlSupplier.ValidationResult.Success, edited.Update(out _));
            edited.Phone = "555-0100";
            // SimpleUpdate is run with code checks switched off.
            Assert.Equal(SlSupplier.ValidationResult.Success, edited.SimpleUpdate(out _, checkForCodes: false));
            var listed = SlSupplierCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = -1 }, SlSupplierCollection.Filter.ByUserCreated, requester.Id);
            Assert.Equal(new[] { (supplier.Name + " (new name)", "555-0100") }, listed.Select(l => (l.Name, l.Phone)));

            Assert.Equal(SlSupplier.ValidationResult.Success, edited.Archive(out _));
            // Once the requester's only supplier is archived, the listing returns null, not an
            // empty collection.
            Assert.Null(SlSupplierCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = -1 }, SlSupplierCollection.Filter.ByUserCreated, requester.Id));
        }

        [Fact]
        public void SupplierStepsOutOfOrderAndMissingFieldsAreRefused()
        {
            var (ann, _, _) = approvers.Value;
            Buyers.SignIn((Operation.View, ObjectType.Supplier));
            Assert.Equal(SlSupplier.ValidationResult.NoPermissions, new SlSupplier { Name = "Volt", Code = "V1" }.Create(out var messages));
            Assert.Equal(new[] { "Supplier_NoPermissions_Message" }, messages);

            var requester = Buyers.SignIn(SupplierRights);
            // A missing name and missing codes each get their own result.
            Assert.Equal(SlSupplier.ValidationResult.NoName, new SlSupplier { Code = "V1" }.Create(out messages));
            Assert.Equal(SlSupplier.ValidationResult.NoCodes, new SlSupplier { Name = "Volt" }.Create(out messages));
            Assert.Equal(new[] { "Supplier_NoCodes_Message" }, messages);

            var supplier = Requested(requester);
            // Not forwarded yet, not approved yet, and forwarded to no one.
            Assert.Equal(SlSupplier.ApproveValidationResult.StatusNotCorrect, ApproveAs(ann, supplier.Id));
            Buyers.SignIn(requester);
            // Deactivating or editing is refused while the supplier has never been approved.
            Assert.Equal(SlSupplier.ApproveValidationResult.StatusNotCorrect, Stored(supplier.Id).Deactivate(out messages, null));
            Assert.Equal(SlSupplier.ApproveValidationResult.StatusNotCorrect, Stored(supplier.Id).EditApproved(out messages, null));
            // Forwarding with no approver added is refused.
            Assert.Equal(SlSupplier.ForwardValidationResult.Error, Stored(supplier.Id).Forward(out messages, null));
            Assert.Equal(new[] { "Supplier_NoForwardToUser_Message" }, messages);
            // Forwarded on its own by another under the advanced approval type, the step's approver
            // must be listed: refused, and the requester is told.
            Buyers.SignIn(ann);
            // The advanced approval type applies only inside this scope. The messages and mails
            // are checked after the scope ends.
            using (ApprovalRuleJobTests.Advanced())
            {
                var automatic = Stored(supplier.Id);
                automatic.IsAutomaticForward = true;
                Assert.Equal(SlSupplier.ForwardValidationResult.RequiredListedApproversError, automatic.Forward(out messages, null));
            }
            Assert.Equal(new[] { "Forward_ApproversListedApproversError_Message" }, messages);
            // The requester is mailed about the refused automatic forward.
            Assert.NotEmpty(Mail.Where(mail => mail.Subject == "SupplierAutomaticApprovalError_Message_Subject" && mail.To.Contains(requester.Email)));
            // The refused forward leaves the supplier waiting for approval.
            Assert.Equal(SlSupplier.StatusOfApproval.WaitingForApproval, Stored(supplier.Id).ApprovalStatus);
        }
    }
}
