using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Tests.Shared;
using Xunit;
using static VelneNix.Tests.FleetAndShipments.FleetData;

namespace VelneNix.Tests.FleetAndShipments
{
    /// <summary>
    /// E9: a fleet assignment saved, forwarded through its rule's steps, approved step by step,
    /// its vehicles imported and returned (SlFleetAssignment on the database).
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class FleetAssignmentTests
    {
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
            Assert.True(assignment.Save(out var messages), string.Join("; ", messages));
            return assignment;
        }

        [Fact]
        public void AssignmentWalksItsStepsAndItsVehiclesComeBack()
        {
            var requester = NewUser("req");
            var first = NewUser("first");
            var second = NewUser("second");
            var departmentId = new Random().Next(100000, int.MaxValue);
            NewRule(ApprovalRule.Application.FleetManager, ApprovalRule.ApprovalRuleObject.FleetAssignment, departmentId, first, second);
            ActAs(requester);
            var assignment = NewAssignment(requester, departmentId);

            assignment.AddAssignmentItem(new SlFleetAssignmentItem { Name = "Van", Identifier = "VAN-1", Quantity = 1, Price = 20000m });
            assignment.AddAssignmentItem(new SlFleetAssignmentItem { Name = "Truck", Identifier = "TRK-1", Quantity = 2, Price = 50000m });
            Assert.True(assignment.ImportItems(out var messages), string.Join("; ", messages));

            Assert.Equal(SlFleetAssignment.ForwardValidationResult.Success, assignment.Forward(out messages, "please", SlApprovalRule.ApprovalRuleType.Generic));
            var loaded = new SlFleetAssignment(assignment.Id);
            Assert.True(loaded.Load());
            Assert.Equal(SlFleetAssignment.FleetAssignmentStatus.Forwarded, loaded.Status);
            Assert.Equal(requester.Email, loaded.RequestedEmail);
            Assert.Equal(new[] { ("Truck", 2m), ("Van", 1m) }, loaded.GetAssignmentItems(true).Select(i => (i.Name, i.Quantity)).OrderBy(i => i.Name));

            // The second step's approver cannot act at the first step.
            ActAs(second);
            Assert.Equal(SlFleetAssignment.ApproveValidationResult.HasNoApprovalRights, loaded.Approve(out messages));
            // With e-mail notifications off a step's approval answers Approve, the last one Success.
            ActAs(first);
            Assert.Equal(SlFleetAssignment.ApproveValidationResult.Approve, loaded.Approve(out messages));
            ActAs(second);
            Assert.Equal(SlFleetAssignment.ApproveValidationResult.Success, loaded.Approve(out messages));

            loaded = new SlFleetAssignment(assignment.Id);
            Assert.True(loaded.Load());
            Assert.Equal(SlFleetAssignment.FleetAssignmentStatus.Unsent, loaded.Status);
            Assert.Equal(second.Id, loaded.AuthorizedById);
            Assert.Equal(new[] { first.Id, second.Id }, loaded.GetApprovals(true).OrderBy(a => a.Id).Select(a => a.UserId));

            ActAs(requester);
            Assert.True(loaded.ReturnAllItems("back in the yard"));
            loaded = new SlFleetAssignment(assignment.Id);
            Assert.True(loaded.Load());
            Assert.Equal(SlFleetAssignment.FleetAssignmentStatus.Closed, loaded.Status);
            Assert.All(loaded.GetAssignmentItems(true), i => Assert.Equal(i.Quantity, i.QuantityReceived));
        }
    }
}
