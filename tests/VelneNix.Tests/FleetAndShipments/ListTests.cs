/*
 * Checks the list loaders for fleet assignments, assignment reasons and works orders against the
 * database. Each test first saves rows as a freshly made user and then loads them back through
 * collection Load calls. Those calls take a descriptor that pages, orders by id descending and
 * receives the total row count, so the rows saved last come first on page one. Search arguments
 * are positional object arrays, so their order must match what each filter expects.
 */
using System;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.QueryObjectCollections;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Tests.Shared;
using Xunit;
using static VelneNix.Tests.FleetAndShipments.FleetData;

namespace VelneNix.Tests.FleetAndShipments
{
    /// <summary>
    /// The assignments, imports and works orders their lists find, a page at
    /// a time, in the order asked, filtered by what the user typed and by what the user may see.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class ListTests : IDisposable
    {
        /// <summary>
        /// Signed in when the instance is built and undone in Dispose; xUnit builds a new instance
        /// for each test, so each test starts under Admin until it switches with ActAs.
        /// </summary>
        private readonly IDisposable signedIn = Host.SignIn(Admin);

        public void Dispose() => signedIn.Dispose();

        /// <summary>
        /// Always page one, ordered by id descending so newer rows come first. The tests pass -1
        /// rows where they check a whole list rather than one page. After a search the loader
        /// writes the total match count back into RowCount, as the assertion after the paged search
        /// shows.
        /// </summary>
        private static SlObjectCollectionDescriptor Page(int rows) =>
            new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = rows, OrderBy = "id", OrderDirection = DbObject.OrderByDirection.Descending };

        [Fact]
        public void AssignmentSearchPagesByPersonStatusAndWhatTheUserMaySee()
        {
            var requester = NewFleetRequester(Unique("lister"));
            // The reason is typed Return, which decides which type filter finds it below.
            var reason = new FleetAssignmentReason { Name = Unique("reason"), Type = FleetAssignment.FleetAssignmentType.Return };
            ActAs(requester);
            Assert.True(reason.Save());
            // The reason is offered for returns, not for assignments.
            Assert.Contains(reason.Id, SlFleetAssignmentReasonCollection.Load(Page(-1), SlFleetAssignmentReasonCollection.Filter.ByType, (int)FleetAssignment.FleetAssignmentType.Return).Select(r => r.Id));
            // The null fallback guards the Assignment-type lookup, which can return null when no
            // reason of that type matches; Select would otherwise throw.
            Assert.DoesNotContain(reason.Id, SlFleetAssignmentReasonCollection.Load(Page(-1), SlFleetAssignmentReasonCollection.Filter.ByType, (int)FleetAssignment.FleetAssignmentType.Assignment)?.Select(r => r.Id) ?? new int[0]);
            // Three assignments for the same requester and reason: index 0 is saved Cancelled and
            // the other two as FleetAssignment, so a status filter can tell them apart.
            var saved = Enumerable.Range(0, 3).Select(i =>
            {
                var assignment = new SlFleetAssignment { ReasonId = reason.Id, RequestedById = requester.Id, DeliveryDate = DateTime.UtcNow,
                    Type = SlFleetAssignment.FleetAssignmentType.Assignment,
                    Status = i == 0 ? SlFleetAssignment.FleetAssignmentStatus.Cancelled : SlFleetAssignment.FleetAssignmentStatus.FleetAssignment };
                Assert.True(assignment.Save(out _));
                return assignment.Id;
            }).ToList();

            // Builds the ten positional search arguments. The acting user id is first, the
            // requester's first name third, today's date seventh and the optional status ninth;
            // every other position stays null.
            object[] Search(int userId, int? status) => new object[] { userId, null, requester.FirstName, null, null, null, DateTime.UtcNow.Date, null, status, null };
            var descriptor = Page(2);
            // With two rows per page, the three matches give RowCount 3, but page one holds only
            // saved[2] and saved[1] because of the descending id order; saved[0] would be on page
            // two.
            var page = SlFleetAssignmentCollection.Load(descriptor, SlFleetAssignmentCollection.Filter.BySearchParameters, Search(Admin.Id, null)).ToList();
            Assert.Equal(3, descriptor.RowCount);
            Assert.Equal(new[] { saved[2], saved[1] }, page.Select(a => a.Id));
            // The page rows also carry the requester's e-mail, read alongside the assignment.
            Assert.Equal(requester.Email, page[0].RequestedEmail);

            // Found again under its number.
            var byNumber = new SlFleetAssignment(SlFleetAssignment.Filter.ByFleetAssignmentNumber, page[0].AssignmentNumber);
            Assert.True(byNumber.Load());
            Assert.Equal(saved[2], byNumber.Id);

            // Searching as the requester with the Cancelled status returns only saved[0], the one
            // created cancelled.
            var open = SlFleetAssignmentCollection.Load(Page(-1), SlFleetAssignmentCollection.Filter.BySearchParameters, Search(requester.Id, (int)FleetAssignment.FleetAssignmentStatus.Cancelled));
            Assert.Equal(new[] { saved[0] }, open.Select(a => a.Id));
            // Someone else's assignments of another department are not listed for a plain user.
            Assert.Null(SlFleetAssignmentCollection.Load(Page(-1), SlFleetAssignmentCollection.Filter.BySearchParameters, Search(NewUser("other", departmentId: NewDepartment().Id).Id, null)));
        }

        [Fact]
        public void ApproverSeesTheWorksOrdersWaitingAtTheirStep()
        {
            User requester = NewUser("req"), approver = NewUser("appr");
            var department = NewDepartment();
            // One rule for the department with a single approver, so a forwarded order waits at
            // that approver's step.
            NewRule(ApprovalRule.Application.WorksOrder, ApprovalRule.ApprovalRuleObject.WorksOrder, department.Id, approver);
            ActAs(requester);
            var numbers = new[] { Unique("WO"), Unique("WO") };
            var orders = numbers.Select(number =>
            {
                var order = new SlWorksOrder { WorksOrderNumber = number, RequestedById = requester.Id, RequestedDate = DateTime.UtcNow, DepartmentId = department.Id, Status = SlWorksOrder.WorksOrderStatus.InCreation };
                Assert.True(order.Save(out _));
                return order;
            }).ToList();
            // Only the second order is forwarded; the first stays InCreation, which is how the two
            // filters below tell them apart.
            Assert.Equal(SlWorksOrder.ForwardValidationResult.Success, orders[1].Forward(out _, null, SlApprovalRule.ApprovalRuleType.Generic));

            var waiting = SlWorksOrderCollection.Load(Page(-1), SlWorksOrderCollection.Filter.OtherWaitingForApproval, approver.Id);
            Assert.Equal(new[] { numbers[1] }, waiting.Select(o => o.WorksOrderNumber));
            // Twelve positional arguments, with the InCreation status in eighth place, so only the
            // order that was not forwarded matches.
            var search = SlWorksOrderCollection.Load(Page(-1), SlWorksOrderCollection.Filter.BySearchParameters,
                requester.Id, null, null, department.Id, department.CompanyId, null, null, (int)WorksOrder.WorksOrderStatus.InCreation, null, null, null, null);
            Assert.Equal(new[] { numbers[0] }, search.Select(o => o.WorksOrderNumber));

            // The list view shows them with their department and requester.
            var descriptor = Page(-1);
            // The query-view loader takes its twelve filter values directly rather than through a
            // Filter value. Both orders match, and they come newest first through the descriptor's
            // id ordering.
            var view = SlQvWorksOrderCollection.Load(descriptor, requester.Id, null, requester.Id, department.Id, null, null, null, null, DateTime.UtcNow.Date, null, null, null).ToList();
            Assert.Equal(new[] { numbers[1], numbers[0] }, view.Select(o => o.WoNo));
            // RequestedByFullName is expected to be the requester's first name, a space and
            // "Fleet".
            Assert.All(view, o => Assert.Equal((department.Name, requester.FirstName + " Fleet"), (o.DepartmentName, o.RequestedByFullName)));
        }
    }
}
