/*
 * Drives fleet assignments through their approval workflow against the database: save, import
 * items, forward, approve or reject step by step, return vehicles, edit and cancel. xUnit builds a
 * new class instance for each test, so each test starts signed in as Admin and ends when Dispose
 * releases that sign-in. Each test creates its own requester, approvers, random department and
 * approval rule, then uses ActAs to switch the acting user before each step, because rights are
 * checked against the current user. The order matters: approval and rejection only work after
 * Forward, and returns only after authorisation. NewAssignment saves a new reason first, because
 * the assignment refers to it by ReasonId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Tests.Shared;
using Xunit;
using static VelneNix.Tests.FleetAndShipments.FleetData;

namespace VelneNix.Tests.FleetAndShipments
{
    /// <summary>
    /// A fleet assignment saved, forwarded through its rule's steps, approved step by step,
    /// its vehicles imported and returned (SlFleetAssignment on the database).
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class FleetAssignmentTests : IDisposable
    {
        /// <summary>
        /// Runs as each test instance is constructed; Dispose undoes it.
        /// </summary>
        private readonly IDisposable signedIn = Host.SignIn(Admin);

        public void Dispose() => signedIn.Dispose();

        private static SlFleetAssignment NewAssignment(User requester, int? departmentId)
        {
            var reason = new FleetAssignmentReason { Name = Unique("reason"), Type = FleetAssignment.FleetAssignmentType.Assignment };
            Assert.True(reason.Save());
            var assignment = new SlFleetAssignment
            {
                Type = SlFleetAssignment.FleetAssignmentType.Assignment,
                ReasonId = reason.Id,
                RequestedById = requester.Id,
                DepartmentId = departmentId,
                DeliveryDate = DateTime.UtcNow.Date.AddDays(3),
                Status = SlFleetAssignment.FleetAssignmentStatus.FleetAssignment,
            };
            // The validation messages become the failure text, so a refused save shows why.
            Assert.True(assignment.Save(out var messages), string.Join("; ", messages));
            return assignment;
        }

        [Fact]
        public void AssignmentWalksItsStepsAndItsVehiclesComeBack()
        {
            var requester = NewFleetRequester("req");
            var first = NewFleetManager("first");
            var second = NewFleetManager("second");
            // The random department id links the rule created next with the assignment, which is
            // saved under the same department.
            var departmentId = new Random().Next(100000, int.MaxValue);
            // The approvers are passed in step order: first for step one, second for step two.
            NewRule(ApprovalRule.Application.FleetManager, ApprovalRule.ApprovalRuleObject.FleetAssignment, departmentId, first, second);
            ActAs(requester);
            var assignment = NewAssignment(requester, departmentId);

            assignment.AddAssignmentItem(new SlFleetAssignmentItem { Name = "Van", Identifier = "VAN-1", Quantity = 1, Price = 20000m });
            assignment.AddAssignmentItem(new SlFleetAssignmentItem { Name = "Truck", Identifier = "TRK-1", Quantity = 2, Price = 50000m });
            // AddAssignmentItem only collects the items; ImportItems writes them to the
            // assignment.
            Assert.True(assignment.ImportItems(out var messages), string.Join("; ", messages));

            Assert.Equal(SlFleetAssignment.ForwardValidationResult.Success, assignment.Forward(out messages, "please", SlApprovalRule.ApprovalRuleType.Generic));
            // The first step's approver is asked by mail.
            Assert.Contains("To: " + first.Email, Mail.WaitFor(first.Email));
            var loaded = new SlFleetAssignment(assignment.Id);
            Assert.True(loaded.Load());
            Assert.Equal(SlFleetAssignment.FleetAssignmentStatus.Forwarded, loaded.Status);
            Assert.Equal(requester.Email, loaded.RequestedEmail);
            // Items are sorted by name because their load order is not fixed by the test; Truck
            // has quantity 2 and Van has quantity 1.
            Assert.Equal(new[] { ("Truck", 2m), ("Van", 1m) }, loaded.GetAssignmentItems(true).Select(i => (i.Name, i.Quantity)).OrderBy(i => i.Name));

            // The second step's approver cannot act at the first step.
            ActAs(second);
            // While step one is pending, the step-two approver has no right to approve.
            Assert.Equal(SlFleetAssignment.ApproveValidationResult.HasNoApprovalRights, loaded.Approve(out messages));
            // With e-mail notifications off a step's approval answers Success too, as the last one does.
            ActAs(first);
            Assert.Equal(SlFleetAssignment.ApproveValidationResult.Success, loaded.Approve(out messages));
            ActAs(second);
            Assert.Equal(SlFleetAssignment.ApproveValidationResult.Success, loaded.Approve(out messages));

            loaded = new SlFleetAssignment(assignment.Id);
            Assert.True(loaded.Load());
            // After the last step the status is Unsent and AuthorizedById is the last approver.
            Assert.Equal(SlFleetAssignment.FleetAssignmentStatus.Unsent, loaded.Status);
            Assert.Equal(second.Id, loaded.AuthorizedById);
            // One approval record is kept per step, ordered here by record id.
            Assert.Equal(new[] { first.Id, second.Id }, loaded.GetApprovals(true).OrderBy(a => a.Id).Select(a => a.UserId));
            // The authorisation goes to the requester through the pickup folder.
            Assert.Contains(requester.Email, Mail.WaitFor(requester.Email));
            // Listed as authorised, and by its status for its approver; not for one who may not see it.
            var all = new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = -1 };
            Assert.Contains(assignment.Id, SlFleetAssignmentCollection.Load(all, SlFleetAssignmentCollection.Filter.AllAuthorizedBySearchParameters).Select(a => a.Id));
            // Filter arguments by position: the viewing user's id, the requester, the authoriser,
            // two empty slots, then the status as an int.
            object[] ByStatus(User user) => new object[] { user.Id, requester.Id, second.Id, null, null, (int)FleetAssignment.FleetAssignmentStatus.Unsent };
            Assert.Equal(new[] { assignment.Id }, SlFleetAssignmentCollection.Load(all, SlFleetAssignmentCollection.Filter.ByStatus, ByStatus(second)).Select(a => a.Id));
            // For a user who may not see the assignment, Load returns null rather than an empty
            // list.
            Assert.Null(SlFleetAssignmentCollection.Load(all, SlFleetAssignmentCollection.Filter.ByStatus, ByStatus(NewUser("other"))));

            // The van comes back first: the assignment stays open until the trucks are back too.
            ActAs(requester);
            // A successful partial return gives back an empty collection; afterwards the van's 1
            // is received, the trucks' 2 are still out, and the status stays Unsent.
            Assert.Empty(loaded.ReturnItems(loaded.GetAssignmentItems(true).Where(i => i.Name == "Van"), "van back"));
            loaded = new SlFleetAssignment(assignment.Id);
            Assert.True(loaded.Load());
            Assert.Equal((SlFleetAssignment.FleetAssignmentStatus.Unsent, 1m), (loaded.Status, loaded.GetAssignmentItems(true).Sum(i => i.QuantityReceived)));
            // Returning the rest makes every item's received quantity equal its quantity, and the
            // assignment closes.
            Assert.True(loaded.ReturnAllItems("back in the yard"));
            loaded = new SlFleetAssignment(assignment.Id);
            Assert.True(loaded.Load());
            Assert.Equal(SlFleetAssignment.FleetAssignmentStatus.Closed, loaded.Status);
            Assert.All(loaded.GetAssignmentItems(true), i => Assert.Equal(i.Quantity, i.QuantityReceived));
            // Each step is in the assignment's audit trail, in order, with who took it.
            Assert.Equal(new[] { ("Created", requester.Id), ("Forwarded", requester.Id), ("Approved", first.Id), ("FleetAssignmentAuthorised", second.Id), ("GoodsReturned", requester.Id), ("Closed", requester.Id) },
                loaded.GetAuditTrails(true).OrderBy(e => e.EventOrder).Select(e => (e.Event.ToString(), e.UserId)));
        }
    

        [Fact]
        public void OnlyAForwardedAssignmentIsDecidedAndOnlyByPermittedUsers()
        {
            var requester = NewFleetRequester("req");
            var approver = NewFleetManager("appr");
            var departmentId = new Random().Next(100000, int.MaxValue);
            NewRule(ApprovalRule.Application.FleetManager, ApprovalRule.ApprovalRuleObject.FleetAssignment, departmentId, approver);
            ActAs(requester);
            var assignment = NewAssignment(requester, departmentId);

            // Someone with no fleet right cannot raise one: its creation is not recorded for them.
            var clerk = NewUser("clerk");
            ActAs(clerk);
            // Save returns false and gives back a message key rather than throwing.
            Assert.False(new SlFleetAssignment { ReasonId = assignment.ReasonId, RequestedById = clerk.Id, DeliveryDate = DateTime.UtcNow }.Save(out var refused));
            Assert.Equal(new[] { "FleetAssignment_EditError_Message" }, refused);

            // A step out of order: nothing to approve or reject before it is forwarded.
            ActAs(approver);
            // Before Forward the status check fails first, for approval and rejection alike.
            Assert.Equal(SlFleetAssignment.ApproveValidationResult.StatusNotCorrect, assignment.Approve(out var messages));
            Assert.Equal(new[] { "FleetAssignment_StatusNotCorrect_Message" }, messages);
            Assert.Equal(SlFleetAssignment.ApproveValidationResult.StatusNotCorrect, assignment.Reject(out messages, "no"));

            // Without a permission the requester can neither cancel nor edit it.
            ActAs(requester);
            // Cancel and Edit each report false with a message key for a user without the
            // permission.
            Assert.False(assignment.Cancel("not needed", out messages));
            Assert.Equal(new[] { "FleetAssignment_NoPermissions_Message" }, messages);
            Assert.False(assignment.Edit("change", out messages));

            // Forward accepts null notes.
            Assert.Equal(SlFleetAssignment.ForwardValidationResult.Success, assignment.Forward(out messages, null, SlApprovalRule.ApprovalRuleType.Generic));
            // After forwarding, the requester still has no right to decide on the assignment.
            Assert.Equal(SlFleetAssignment.ApproveValidationResult.HasNoApprovalRights, assignment.Reject(out messages, "mine"));
            ActAs(approver);
            Assert.Equal(SlFleetAssignment.ApproveValidationResult.Success, assignment.Reject(out messages, "too many vans"));

            var loaded = new SlFleetAssignment(assignment.Id);
            Assert.True(loaded.Load());
            // A rejection sets RejectedById and stores the approver's notes on a single approval
            // record.
            Assert.Equal((SlFleetAssignment.FleetAssignmentStatus.RejectedFleetAssignment, (int?)approver.Id), (loaded.Status, loaded.RejectedById));
            var rejection = Assert.Single(loaded.GetApprovals(true));
            Assert.Equal((approver.Id, "too many vans"), (rejection.UserId, rejection.Notes));

            // The system user edits it back into a new revision, and cancels it.
            ActAs(Admin);
            // Editing a rejected assignment raises EditRevisionNumber to 1 and keeps the comment;
            // the later Cancel records Admin as CancelledById.
            Assert.True(loaded.Edit("fewer vans", out messages));
            Assert.True(loaded.Cancel("not needed", out messages));
            loaded = new SlFleetAssignment(assignment.Id);
            Assert.True(loaded.Load());
            Assert.Equal((SlFleetAssignment.FleetAssignmentStatus.Cancelled, 1, "fewer vans", (int?)Admin.Id),
                (loaded.Status, loaded.EditRevisionNumber, loaded.EditComment, loaded.CancelledById));
        }
    }
}
