/*
 * Drives stock requisitions of each type through their life on the database and checks the stock
 * each one moves. A form from world.New is saved as the requester and loaded again under whichever
 * user acts next, and that user approves, rejects, forwards, cancels, closes, reopens or edits it.
 * The result is read back through world.Holding, batches, searches and audit trails.
 * SavedAndAuthorised and Authorised hold the save-then-approve path that most facts start from. In
 * every Holding tuple the first member is the actual quantity, as .Actual reads it elsewhere. The
 * second member grows on the side that asks for stock and the third on the side asked to give it.
 */
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Tests.FleetAndShipments;
using VelneNix.Tests.Shared;
using Xunit;
using Owner = VelneNix.Enterprise.BusinessLayer.Objects.Stock.Filter;
using Queue = VelneNix.Enterprise.BusinessLayer.Objects.StockRequisition.QueueStatus;
using Result = VelneNix.Enterprise.ServiceLayer.Objects.SlStockRequisition.ApproveValidationResult;
using Status = VelneNix.Enterprise.ServiceLayer.Objects.SlStockRequisition.StockRequisitionStatus;
using Type = VelneNix.Enterprise.ServiceLayer.Objects.SlStockRequisition.StockRequisitionType;

namespace VelneNix.Tests.Stock
{
    /// <summary>
    /// Stock requisitions of each kind through SlStockRequisition on the database, made and
    /// approved by users of a department with the stock room's approval rule, and the stock each
    /// one moves.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class StockRequisitionTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each fact, so every test gets its own
        /// world, with its own users, department, store location, yard and two items.
        /// </summary>
        private readonly StockWorld world = new StockWorld();

        /// <summary>
        /// Four bolts and six nuts are the quantities that the holding asserts of the order tests
        /// check.
        /// </summary>
        private SlStockRequisition SavedAndAuthorised(Type type) => Authorised(world.New(type, (world.Bolts, 4), (world.Nuts, 6)));

        /// <summary>
        /// Any result other than Authorize fails the test, with the messages joined into the
        /// failure text. The requisition returned is a fresh load, so its status and queue status
        /// are those stored after approval.
        /// </summary>
        private SlStockRequisition Authorised(SlStockRequisition form)
        {
            var saved = world.Saved(world.Requester, form);
            // The approver works on their own load of the saved id, not on the requester's
            // instance.
            var result = world.Load(world.Approver, saved.Id).Approve(out var messages);
            Assert.True(result == Result.Authorize, result + ": " + world.Report(messages));
            return world.Load(world.Approver, saved.Id);
        }

        [Fact]
        public void PersonalOrderAsksTheStoreForTheRequestersStock()
        {
            var requisition = SavedAndAuthorised(Type.Personal);

            // An authorised order stays Unsent while its stock queue entry is already Completed.
            // No intake ran in this test, so the store's actual quantities are zero and the queue
            // still completes.
            Assert.Equal((Status.Unsent, Queue.Completed), (requisition.Status, requisition.StockQueueStatus));
            var mine = world.Holding(Owner.ByUser, world.Requester.Id);
            var store = world.Holding(Owner.ByLocation, world.Location.Id);
            // The tuple (0, 4, 0) means nothing is in hand and four bolts sit in the requester's
            // asking column. The store shows the six nuts in its third, giving column.
            Assert.Equal((0m, 4m, 0m), mine[world.Bolts.Id]);
            Assert.Equal((0m, 0m, 6m), store[world.Nuts.Id]);
        }

        [Fact]
        public void DepartmentOrderAsksTheStoreForTheDepartmentsStock()
        {
            var requisition = SavedAndAuthorised(Type.Department);

            Assert.Equal(Status.Unsent, requisition.Status);
            // For a department order, the department rather than the requester is the asking side,
            // for the six nuts.
            Assert.Equal((0m, 6m, 0m), world.Holding(Owner.ByDepartment, world.Department.Id)[world.Nuts.Id]);
            Assert.Equal((0m, 0m, 4m), world.Holding(Owner.ByLocation, world.Location.Id)[world.Bolts.Id]);
        }

        [Fact]
        public void MoveStockOrderAsksTheStoreForTheYardsStock()
        {
            var requisition = SavedAndAuthorised(Type.Location2Location);

            Assert.Equal(Status.Unsent, requisition.Status);
            // Location2Location makes the yard the asking location and world.Location the giving
            // one, for the same four bolts.
            Assert.Equal((0m, 4m, 0m), world.Holding(Owner.ByLocation, world.Yard.Id)[world.Bolts.Id]);
            Assert.Equal((0m, 0m, 4m), world.Holding(Owner.ByLocation, world.Location.Id)[world.Bolts.Id]);
        }

        [Fact]
        public void GoodsIntakePutsTheItemsInTheStore()
        {
            // After the intake, the store's actual column holds forty bolts and sixty nuts. The
            // other two columns stay zero.
            world.Intake();

            var store = world.Holding(Owner.ByLocation, world.Location.Id);
            Assert.Equal((40m, 0m, 0m), store[world.Bolts.Id]);
            Assert.Equal((60m, 0m, 0m), store[world.Nuts.Id]);
            // The store's summary is listed for a user who may view the stock of their own location, not for the requester.
            var keeper = FleetData.Grant(FleetData.NewUser("Kim", departmentId: world.Department.Id),
                Permission.PermissionOperation.View, Permission.PermissionObjectType.StockInstance, Permission.PermissionAccessType.Own);
            // Reads the first page of ten rows of the quantity search, by user, world.Tag and the
            // location's name, as (item id, actual quantity). A null collection becomes an empty
            // sequence, so the requester's case can be asserted empty instead of throwing.
            System.Collections.Generic.IEnumerable<(int, decimal)> Summary(User user) => SlQvStockItemSummaryCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = 10 },
                SlQvStockItemSummaryCollection.Filter.ByQuantitySearchParameters, user.Id, world.Tag, null, world.Location.Name, null, null, null, null, null)?.Select(s => (s.ItemId, s.ActualQuantity)) ?? Enumerable.Empty<(int, decimal)>();
            // Ordering by quantity puts 40 before 60, so bolts come first whatever order the query
            // returns.
            Assert.Equal(new[] { (world.Bolts.Id, 40m), (world.Nuts.Id, 60m) }, Summary(keeper).OrderBy(s => s.Item2));
            // This is the same search as the keeper's, so the only difference is the user who runs
            // it.
            Assert.Empty(Summary(world.Requester));
        }

        [Fact]
        public void WriteOffTakesTheItemsOutOfTheirBatch()
        {
            world.Intake();
            // A write-off must name the batch and section it takes from. TakenFrom ties both to
            // the form's only line.
            var bolts = world.Batch(world.Bolts);
            var writeOff = world.New(Type.WriteOff, (world.Bolts, 15));
            StockWorld.TakenFrom(writeOff, bolts.Id, bolts.LocationSectionId);
            var requisition = Authorised(writeOff);

            // Unlike orders, a write-off is Closed at approval, and its queue entry lowers actual
            // stock. 40 − 15 leaves 25, both in the holding and in the batch.
            Assert.Equal((Status.Closed, Queue.Completed), (requisition.Status, requisition.StockQueueStatus));
            Assert.Equal((25m, 0m, 0m), world.Holding(Owner.ByLocation, world.Location.Id)[world.Bolts.Id]);
            Assert.Equal(25m, world.Batch(world.Bolts).Quantity);
            // Ordering by Id puts the intake's event before the write-off's. Both events record
            // positive quantities, 40 in and 15 out.
            var history = SlStockAuditTrailCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = 10, OrderBy = "Id" },
                SlStockAuditTrailCollection.Filter.ByItemLocationAndAccount, null, null, null, null, null, world.Bolts.Id, world.Location.Id, null);
            Assert.Equal(new[] { (SlStockAuditTrail.StockRequisitionEvent.ReceiveIntoWarehouse, 40m), (SlStockAuditTrail.StockRequisitionEvent.WriteOff, 15m) },
                history.Select(e => (e.Event, e.Quantity)));
        }

        [Fact]
        public void WriteOffTakenFromTwoBatchesTakesEachItsShare()
        {
            world.Intake();
            // Two intakes leave two bolt batches of forty each, eighty in all.
            world.Intake();
            // These are read as the requester and ordered by Id, so batches[0] is the first
            // intake's batch.
            var batches = SlQvStockItemDistributionCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = 10, OrderBy = "Id" },
                SlQvStockItemDistributionCollection.Filter.ByItemLocationAndAccount, world.Requester.Id, world.Bolts.Id, world.Location.Id, null, null).ToList();
            Assert.Equal(2, batches.Count);
            var writeOff = world.New(Type.WriteOff, (world.Bolts, 15));
            // Ten bolts come from the first batch and five from the second, together the line's
            // fifteen. Each share is one distribution that names its batch by id and its section.
            foreach (var (batch, quantity) in new[] { (batches[0], 10m), (batches[1], 5m) })
                writeOff.GetRequisitionItems().Single().AddStockRequisitionItemDistribution(new SlStockRequisitionItemDistribution
                {
                    Quantity = quantity, LocationSectionId = batch.LocationSectionId,
                    StockItemDistribution = new SlStockItemStockRequisitionItemDistribution { StockItemDistributionId = batch.Id },
                });
            var requisition = Authorised(writeOff);

            Assert.Equal((Status.Closed, Queue.Completed), (requisition.Status, requisition.StockQueueStatus));
            // The two shares together take 15 from 80, leaving 65.
            Assert.Equal(65m, world.Holding(Owner.ByLocation, world.Location.Id)[world.Bolts.Id].Actual);
        }

        [Fact]
        public void RequisitionForwardedToTheStepsApproverIsApprovedByThem()
        {
            var saved = world.Saved(world.Requester, world.New(Type.Personal, (world.Bolts, 2)));
            var requisition = world.Load(world.Requester, saved.Id);
            // Passing null asks for the rule's first step. Making that step current comes before
            // GetApprovers is read, and the approver list then holds exactly the world's approver.
            var step = requisition.GetNextApprovalRuleStep(null);
            requisition.CurrentApprovalRuleStepId = step.Id;
            var approver = Assert.Single(requisition.GetApprovers());
            Assert.Equal(world.Approver.Id, approver.Id);
            // The forward record carries the approver's identity, the step and its number,
            // Forwarded status and the generic rule type. Forward below sends the requisition with
            // its note.
            requisition.AddForwardForApproval(new SlStockRequisitionApproval
            {
                StockRequisitionId = saved.Id, UserId = approver.Id, UserEmail = approver.Email, UserFullName = approver.FullName, ApprovalRuleStepId = step.Id, StepNumber = step.StepNumber,
                Status = SlStockRequisitionApproval.ApprovalStatus.Forwarded, ApprovalType = SlApprovalRule.ApprovalRuleType.Generic, Date = System.DateTime.UtcNow,
            });

            Assert.Equal(SlStockRequisition.ForwardValidationResult.Success, requisition.Forward(out var messages, "Needed this week", SlApprovalRule.ApprovalRuleType.Generic));

            Assert.Equal(Status.Forwarded, world.Load(world.Approver, saved.Id).Status);
            // The mail subject arrives as a resource key. The approver receives the request, and
            // the requester later receives the authorisation.
            Assert.Contains("Subject: StockRequisitionRequest_Message_Subject", Mail.WaitFor(world.Approver.Email));
            var result = world.Load(world.Approver, saved.Id).Approve(out messages);
            Assert.True(result == Result.Authorize, result + ": " + world.Report(messages));
            var approvals = world.Load(world.Approver, saved.Id).GetApprovals(true);
            // After approval, the approver holds exactly one approval record, and it is in
            // Approved status.
            Assert.Equal(new[] { (world.Approver.Id, SlStockRequisitionApproval.ApprovalStatus.Approved) }, approvals.Select(a => (a.UserId, a.Status)));
            Assert.Contains("Subject: StockRequisitionAuthorisation_Message_Subject", Mail.WaitFor(world.Requester.Email));
        }

        [Fact]
        public void RejectedRequisitionTellsTheRequesterWhy()
        {
            var saved = world.Saved(world.Requester, world.New(Type.Department, (world.Nuts, 3)));

            // Reject answers Success rather than Authorize. The reason given travels with it.
            var rejected = world.Load(world.Approver, saved.Id).Reject(out var messages, "Use the old stock");
            Assert.True(rejected == Result.Success, rejected + ": " + world.Report(messages));

            var requisition = world.Load(world.Approver, saved.Id);
            // The rejection records who rejected, and the requester is mailed.
            Assert.Equal((Status.RejectedStockRequisition, world.Approver.Id), (requisition.Status, requisition.RejectedById));
            Assert.Contains("Subject: StockRequisitionRejection_Message_Subject", Mail.WaitFor(world.Requester.Email));
            // A rejected requisition is approved no more.
            Assert.Equal(Result.StatusNotCorrect, world.Load(world.Approver, saved.Id).Approve(out messages));
        }

        [Fact]
        public void AuthorisedOrderIsClosedIncompleteAndReopened()
        {
            var id = SavedAndAuthorised(Type.Personal).Id;
            var requisition = world.Load(world.Approver, id);
            // Close runs on a copy with its linked data loaded. The reopen below uses its own
            // fresh load, so it sees the ClosedIncomplete status.
            requisition.LoadLinkedData();

            Assert.True(requisition.Close("Not needed any more"));
            Assert.Equal(Status.ClosedIncomplete, world.Load(world.Approver, id).Status);
            requisition = world.Load(world.Approver, id);
            requisition.LoadLinkedData();
            Assert.True(requisition.Reopen("Needed after all"));
            Assert.Equal(Status.Unsent, world.Load(world.Approver, id).Status);
            // Once the requisition is back to Unsent, a further Reopen is refused.
            Assert.False(world.Load(world.Approver, id).Reopen("Twice"));
        }

        [Fact]
        public void CancelledOrderGivesBackWhatItAskedFor()
        {
            var id = SavedAndAuthorised(Type.Personal).Id;

            // This Cancel overload, reason first, answers a bool and is the one used on an
            // authorised order.
            Assert.True(world.Load(world.Requester, id).Cancel("Found some", out var messages), world.Report(messages));

            var requisition = world.Load(world.Requester, id);
            Assert.Equal((Status.Cancelled, Queue.Completed), (requisition.Status, requisition.StockQueueStatus));
            // Both the requester's asking column and the store's giving column drop back to zero,
            // undoing what approval recorded.
            Assert.Equal((0m, 0m, 0m), world.Holding(Owner.ByUser, world.Requester.Id)[world.Bolts.Id]);
            Assert.Equal((0m, 0m, 0m), world.Holding(Owner.ByLocation, world.Location.Id)[world.Nuts.Id]);
            // An already cancelled requisition cannot be cancelled again.
            Assert.False(world.Load(world.Requester, id).Cancel("Again", out messages));

            // One not yet approved is cancelled without moving stock.
            var pending = world.Saved(world.Requester, world.New(Type.Personal, (world.Bolts, 1)));
            // The other overload, messages first, answers a Result. Here it cancels a requisition
            // that was only saved.
            var result = world.Load(world.Requester, pending.Id).Cancel(out messages, "Ordered twice");
            Assert.True(result == Result.Success, result + ": " + world.Report(messages));
            Assert.Equal(Status.Cancelled, world.Load(world.Requester, pending.Id).Status);
        }

        [Fact]
        public void PersonalReturnPutsTheUsersItemsBackInTheStore()
        {
            // world.Holds gives the requester five bolts and returns the distribution they sit in.
            // The return takes its two bolts from there.
            var held = world.Holds(Owner.ByUser, world.Requester.Id, world.Bolts, 5);
            var giveBack = world.New(Type.PersonalReturn, (world.Bolts, 2));
            giveBack.DeliveryLocationId = world.Location.Id;
            StockWorld.TakenFrom(giveBack, held.Id, held.LocationSectionId);

            var requisition = Authorised(giveBack);

            Assert.Equal(Queue.Completed, requisition.StockQueueStatus);
            // A return moves actual stock at approval. Five minus two leaves three with the user,
            // and the store gains two.
            Assert.Equal(3m, world.Holding(Owner.ByUser, world.Requester.Id)[world.Bolts.Id].Actual);
            Assert.Equal(2m, world.Holding(Owner.ByLocation, world.Location.Id)[world.Bolts.Id].Actual);
        }

        [Fact]
        public void DepartmentReturnPutsTheDepartmentsItemsBackInTheStore()
        {
            var held = world.Holds(Owner.ByDepartment, world.Department.Id, world.Nuts, 10);
            var giveBack = world.New(Type.DepartmentReturn, (world.Nuts, 10));
            giveBack.DeliveryLocationId = world.Location.Id;
            StockWorld.TakenFrom(giveBack, held.Id, held.LocationSectionId);

            var requisition = Authorised(giveBack);

            // All ten nuts go back, so the department is left with none.
            Assert.Equal(0m, world.Holding(Owner.ByDepartment, world.Department.Id)[world.Nuts.Id].Actual);
            Assert.Equal(10m, world.Holding(Owner.ByLocation, world.Location.Id)[world.Nuts.Id].Actual);
            // Into a section of the store, batch kept, under the department return's event.
            Assert.Equal(held.StockItemBatchId, world.Batch(world.Nuts).StockItemBatchId);
            var history = SlStockAuditTrailCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = 10 },
                SlStockAuditTrailCollection.Filter.ByItemLocationAndAccount, null, null, null, null, null, world.Nuts.Id, world.Location.Id, null);
            // Only one event exists for the nuts at this location, so the unordered load is
            // compared as it comes. StockRequisitionId is set on this event and ties it to the
            // return.
            Assert.Equal(new[] { (requisition.Id, SlStockAuditTrail.StockRequisitionEvent.ReturnFromDepartment, 10m) }, history.Select(e => (e.StockRequisitionId.Value, e.Event, e.Quantity)));
        }

        [Fact]
        public void RequisitionIsRefusedToWhoeverMayNotAddOrApproveIt()
        {
            var outsider = FleetData.NewUser("Olga", departmentId: world.Department.Id);
            // ActAs makes the outsider the acting user, so the form below is built and saved under
            // them. The outsider has been granted no permission here.
            FleetData.ActAs(outsider);
            var refused = world.New(Type.Personal, (world.Bolts, 1));
            Assert.False(refused.Save(out var messages));
            Assert.Contains("Save_Error_Message", messages);

            var saved = world.Saved(world.Requester, world.New(Type.Personal, (world.Bolts, 1)));
            // Neither the outsider nor the requester may approve.
            Assert.Equal(Result.HasNoApprovalRights, world.Load(outsider, saved.Id).Approve(out messages));
            Assert.Equal(Result.HasNoApprovalRights, world.Load(world.Requester, saved.Id).Approve(out messages));
            // The approver succeeds once. After that, the status is no longer one that Approve
            // accepts, and the message is a resource key.
            Assert.Equal(Result.Authorize, world.Load(world.Approver, saved.Id).Approve(out messages));
            Assert.Equal(Result.StatusNotCorrect, world.Load(world.Approver, saved.Id).Approve(out messages));
            Assert.Contains("Approve_StatusNotCorrect_Message", messages);
        }

        [Fact]
        public void WriteOffOfMoreThanTheBatchHoldsMovesNothing()
        {
            world.Intake();
            // The write-off asks for 41 bolts, one more than the batch's forty.
            var writeOff = world.New(Type.WriteOff, (world.Bolts, 41));
            var bolts = world.Batch(world.Bolts);
            StockWorld.TakenFrom(writeOff, bolts.Id, bolts.LocationSectionId);

            // Approval itself still succeeds, so Authorised passes. The shortfall shows only in
            // the queue.
            var requisition = Authorised(writeOff);

            // The queue entry ends in Error, and actual stock stays at forty.
            Assert.Equal(Queue.Error, requisition.StockQueueStatus);
            Assert.Equal(40m, world.Holding(Owner.ByLocation, world.Location.Id)[world.Bolts.Id].Actual);
            var log = new StockQueueDocumentTransactionLogCollection();
            log.Load();
            // The whole log is loaded. The entry is matched by the requisition's id as ObjectId,
            // marked not valid, with the quantity key as its error.
            Assert.Contains(log, entry => entry.ObjectId == requisition.Id && !entry.IsValid && entry.ErrorMessage == "StockQueue_QuantityNotInStock");
        }

        [Fact]
        public void EditedOrderIsApprovedInPlaceOfTheOneItRevises()
        {
            var original = SavedAndAuthorised(Type.Personal).Id;

            // Edit makes a pending revision and stores its id on the original as
            // EditPendingChangeId.
            Assert.True(world.Load(world.Requester, original).Edit("Two more nuts", out var messages), world.Report(messages));
            var revisionId = world.Load(world.Requester, original).EditPendingChangeId.Value;
            var revision = world.Load(world.Requester, revisionId);
            Assert.Equal((SlStockRequisition.StockRequisitionEditStatus.Pending, original), (revision.EditStatus, revision.EditParentId));
            // The revision's nut line changes from six to eight.
            revision.GetRequisitionItems(true).Single(i => i.ItemId == world.Nuts.Id).Quantity = 8;
            Assert.True(revision.Update(out messages), world.Report(messages));
            // Only one change is pending at a time.
            Assert.False(world.Load(world.Requester, original).Edit("Again", out messages));

            var approved = world.Load(world.Approver, revisionId).Approve(out messages);
            Assert.True(approved == Result.Authorize, approved + ": " + world.Report(messages));

            // Approving the revision makes the original Historic, and the revision takes over its
            // Unsent, Completed state.
            Assert.Equal(Status.Historic, world.Load(world.Approver, original).Status);
            Assert.Equal((Status.Unsent, Queue.Completed), (world.Load(world.Approver, revisionId).Status, world.Load(world.Approver, revisionId).StockQueueStatus));
            // The revision's eight nuts replace the original's six rather than adding to them. The
            // four bolts are unchanged.
            Assert.Equal((0m, 8m, 0m), world.Holding(Owner.ByUser, world.Requester.Id)[world.Nuts.Id]);
            Assert.Equal((0m, 4m, 0m), world.Holding(Owner.ByUser, world.Requester.Id)[world.Bolts.Id]);
            // The revisions are listed original first, then the revision.
            Assert.Equal(new[] { original, revisionId }, world.Load(world.Approver, revisionId).GetRevisions(true).Select(r => r.Id));
        }

        [Fact]
        public void RequisitionsAreFoundBySearchAndTheirEventsReadInOrder()
        {
            // One personal bolt requisition is authorised, and one department nut requisition is
            // only saved.
            var bolts = SavedAndAuthorised(Type.Personal);
            var nuts = world.Saved(world.Requester, world.New(Type.Department, (world.Nuts, 1)));
            var outsider = FleetData.NewUser("Olga", departmentId: world.Department.Id);
            SlStockRequisition[] Search(User user, string product, Status? status)
            {
                // Each search runs as the given user, on one page of ten ordered by requester.
                // Status is passed as its int value, or null for any status.
                var descriptor = new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = 10, OrderBy = SlStockRequisitionCollection.ORDER_BY_REQUESTED_BY };
                return SlStockRequisitionCollection.Load(descriptor, SlStockRequisitionCollection.Filter.BySearchParameters, user.Id, null, "Rob", product,
                    world.Department.Name, null, world.Location.Id, null, null, (int?)status, null, null, null, null, null)?.ToArray() ?? new SlStockRequisition[0];
            }

            // The results are sorted by id here, because the search orders by requester and both
            // requisitions share one.
            Assert.Equal(new[] { bolts.Id, nuts.Id }, Search(world.Requester, null, null).Select(r => r.Id).OrderBy(id => id));
            // Only the saved, unapproved department requisition has the StockRequisition status
            // and a product matching the text.
            Assert.Equal(new[] { nuts.Id }, Search(world.Requester, "Nut", Status.StockRequisition).Select(r => r.Id));
            // The approver's search lists only the personal requisition.
            Assert.Equal(new[] { bolts.Id }, Search(world.Approver, null, null).Select(r => r.Id));
            Assert.Empty(Search(outsider, null, null));

            var events = world.Load(world.Requester, bolts.Id).GetAuditTrails(true).Select(e => (e.EventOrder, e.Event)).ToArray();
            // Creation and approval together leave three events, numbered 1 to 3 with Created
            // first.
            Assert.Equal(new[] { 1, 2, 3 }, events.Select(e => e.EventOrder));
            Assert.Equal(SlStockRequisitionAuditTrail.StockRequisitionEvent.Created, events[0].Event);
        }

        [Fact]
        public void TwoStepRuleIsApprovedStepByStep()
        {
            var manager = FleetData.NewUser("Max", departmentId: world.Department.Id);
            // The manager takes the approver's permissions, so only their place in the rule
            // separates the two.
            manager.UserPermissions = world.Approver.UserPermissions;
            var workshop = new VelneNix.Enterprise.BusinessLayer.Objects.Department { Name = "Workshop " + world.Tag, Code = "W" + world.Tag, LocationId = world.Location.Id, IsActive = true };
            Assert.True(workshop.Save());
            // The new rule for the workshop department has two steps: the approver first, then the
            // manager.
            FleetData.NewRule(VelneNix.Enterprise.BusinessLayer.Objects.ApprovalRule.Application.StockRoom,
                VelneNix.Enterprise.BusinessLayer.Objects.ApprovalRule.ApprovalRuleObject.StockRequisition, workshop.Id, world.Approver, manager);
            var form = world.New(Type.Personal, (world.Bolts, 2));
            // Setting the form's department to the workshop brings the two-step rule into play
            // instead of the world's one-step rule.
            form.DepartmentId = workshop.Id;
            var saved = world.Saved(world.Requester, form);

            // The second step's approver cannot approve at the first.
            Assert.Equal(Result.HasNoApprovalRights, world.Load(manager, saved.Id).Approve(out var messages));
            // Approving the first step answers Success, not Authorize, and moves the requisition
            // to step 2 as Forwarded.
            Assert.Equal(Result.Success, world.Load(world.Approver, saved.Id).Approve(out messages));
            var halfway = world.Load(world.Approver, saved.Id);
            Assert.Equal((Status.Forwarded, 2), (halfway.Status, halfway.CurrentApprovalRuleStep.StepNumber));
            // Once their step is done, the first approver cannot approve again.
            Assert.Equal(Result.HasNoApprovalRights, world.Load(world.Approver, saved.Id).Approve(out messages));
            Assert.Equal(Result.Authorize, world.Load(manager, saved.Id).Approve(out messages));
            Assert.Equal(Status.Unsent, world.Load(manager, saved.Id).Status);
        }

        [Fact]
        public void ExternalRequisitionIsSavedAndApproved()
        {
            var requisition = SavedAndAuthorised(Type.Location2External);
            // A plain requisition moves no stock.
            Assert.Equal((Type.Location2External, Status.Unsent, Queue.None), (requisition.Type, requisition.Status, requisition.StockQueueStatus));
        }

        [Fact]
        public void RequisitionEmailedToAnAddressIsRecordedInItsTrail()
        {
            var saved = world.Saved(world.Requester, world.New(Type.Personal, (world.Nuts, 1)));
            var address = "stores." + world.Tag + "@example.com";

            Assert.True(world.Load(world.Requester, saved.Id).Email(new System.Collections.Generic.List<string> { address }, out var messages), world.Report(messages));

            // The addresses are the message's blind copies, which a pickup file does not show: it is the requester's.
            Assert.Contains("StockRequisitionNotification_Message_Subject", Mail.Where(message => message.Text.Contains("<" + world.Requester.Email + ">")).Select(message => message.Subject));
            // The mailing adds an Emailed event as the trail's last entry.
            Assert.Equal(SlStockRequisitionAuditTrail.StockRequisitionEvent.Emailed, world.Load(world.Requester, saved.Id).GetAuditTrails(true).Last().Event);
        }

        [Fact]
        public void IdentifiedItemsTakenInAreKeptInTheirBatchAndSection()
        {
            // The two bolts come in through one distribution with no quantity or section set,
            // holding two identified items.
            var intake = world.New(Type.GoodsIntake, (world.Bolts, 2));
            intake.DeliveryLocationId = world.Location.Id;
            var distribution = new SlStockRequisitionItemDistribution();
            foreach (var serial in new[] { "SN-1", "SN-2" })
                distribution.AddStockRequisitionItemDistributionDetail(new SlStockRequisitionItemDistributionDetail { StockItemInstanceInfo = new SlStockItemInstanceInfo { Identifier = serial + world.Tag } });
            intake.GetRequisitionItems().Single().AddStockRequisitionItemDistribution(distribution);

            var requisition = Authorised(intake);

            var batch = world.Batch(world.Bolts);
            // The single batch holds both identified bolts.
            Assert.Equal(2m, batch.Quantity);
            var details = world.Load(world.Approver, requisition.Id).GetRequisitionItems(true).Single().GetStockRequisitionItemDistributions(true).Single()
                .GetStockRequisitionItemDistributionDetails(true).ToArray();
            Assert.Equal(new[] { "SN-1" + world.Tag, "SN-2" + world.Tag }, details.Select(d => d.Identifier).OrderBy(i => i));
            foreach (var detail in details)
            {
                var instance = new SlStockItemInstanceInfo(detail.StockItemInstanceInfoId);
                Assert.True(instance.Load());
                Assert.Equal(batch.LocationSectionId, instance.LocationSectionId);
                // Each item instance is tied to the batch's section, to the batch and to the store
                // location.
                Assert.Equal(((int?)batch.StockItemBatchId, (int?)world.Location.Id), (instance.StockItemBatchId, instance.LocationId));
            }
            // The batch's own distribution details point to the same instances as the
            // requisition's details.
            Assert.Equal(details.Select(d => d.StockItemInstanceInfoId).OrderBy(i => i),
                new SlStockItemDistribution(batch.Id).GetStockItemDistributionDetails(true).Select(d => d.StockItemInstanceInfoId).OrderBy(i => i));
            var trail = SlStockRequisitionAuditTrailCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = 50 },
                SlStockRequisitionAuditTrailCollection.Filter.ByStockRequisitionAndDistribution, requisition.Id).Where(e => e.EventOrder == 1);
            // Only events with EventOrder 1 are kept. A missing instance id reads as 0, so that
            // pair would not match any saved detail.
            Assert.Equal(details.Select(d => (d.StockItemInstanceInfoId, d.Identifier)).OrderBy(d => d), trail.Select(e => (e.ItemInstanceInfoId ?? 0, e.Identifier)));
        }

        [Fact]
        public void GoodsTakenInSplitOverTwoSectionsPutsEachItsShareInItsSection()
        {
            // A second section of the store is created to receive part of the intake.
            var shelf = new LocationSection { LocationId = world.Location.Id, Name = "Shelf " + world.Tag, Coordinate1 = 1, IsActive = true };
            Assert.True(shelf.Save());
            var intake = world.New(Type.GoodsIntake, (world.Bolts, 5));
            intake.DeliveryLocationId = world.Location.Id;
            // Two identified bolts in the root section, three more on the shelf.
            var identified = new SlStockRequisitionItemDistribution { Quantity = 2 };
            foreach (var serial in new[] { "SN-3", "SN-4" })
                identified.AddStockRequisitionItemDistributionDetail(new SlStockRequisitionItemDistributionDetail { StockItemInstanceInfo = new SlStockItemInstanceInfo { Identifier = serial + world.Tag } });
            intake.GetRequisitionItems().Single().AddStockRequisitionItemDistribution(identified);
            // The three plain bolts go to the shelf section.
            intake.GetRequisitionItems().Single().AddStockRequisitionItemDistribution(new SlStockRequisitionItemDistribution { Quantity = 3, LocationSectionId = shelf.Id });

            var requisition = Authorised(intake);

            // The line keeps both distributions, 2 and 3, together the line's 5.
            Assert.Equal(new[] { 2m, 3m }, world.Load(world.Approver, requisition.Id).GetRequisitionItems(true).Single().GetStockRequisitionItemDistributions(true).Select(d => d.Quantity).OrderBy(q => q));
            Assert.Equal(5m, world.Holding(Owner.ByLocation, world.Location.Id)[world.Bolts.Id].Actual);
            var batches = SlQvStockItemDistributionCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = 10 },
                SlQvStockItemDistributionCollection.Filter.ByItemLocationAndAccount, world.Requester.Id, world.Bolts.Id, world.Location.Id, null, null);
            // The shelf holds its three bolts.
            Assert.Equal(new[] { 3m }, batches.Where(b => b.LocationSectionId == shelf.Id).Select(b => b.Quantity));
            // The other section holds only the two identified ones.
            Assert.Equal(new[] { 2m }, batches.Where(b => b.LocationSectionId != shelf.Id).Select(b => b.Quantity));
        }
    }
}
