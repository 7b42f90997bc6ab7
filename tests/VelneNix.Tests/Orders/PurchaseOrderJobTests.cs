/*
 * Drives SlPurchaseRequestOrder through its life on the database. A requisition is forwarded and
 * approved step by step into an order; an order is emailed, received, returned, closed and
 * reopened; an edit becomes a revision. The refusals cover missing rights, steps out of turn, a
 * breached budget and approvers' limits. Each test builds its own Purchasing world with a buyer,
 * approvers Ann and Bob, an admin, a supplier and a code, and changes the acting user with
 * Purchasing.As blocks. Reloaded reads an order afresh and Mail.To reads the mails sent to an
 * address.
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
using OrderEvent = VelneNix.Enterprise.ServiceLayer.Objects.SlOrderAuditTrail.SlOrderEvent;
using ReceiveGoodsChangeValidationCondition = VelneNix.Enterprise.ServiceLayer.Objects.SlPurchaseRequestOrder.ReceiveGoodsChangeValidationCondition;
using Status = VelneNix.Enterprise.ServiceLayer.Objects.SlPurchaseRequestOrder.PurchaseOrderStatus;

namespace VelneNix.Tests.Orders
{
    /// <summary>
    /// Purchase orders through SlPurchaseRequestOrder, in the database (rows of their own;
    /// the order's calls commit their own transactions).
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class PurchaseOrderJobTests : IDisposable
    {
        /// <summary>
        /// Signs in the admin for the whole test. The Purchasing.As and Host.SignIn blocks act as
        /// other users inside it.
        /// </summary>
        private readonly IDisposable signedIn = Host.SignIn(Host.Admin);

        public void Dispose() => signedIn.Dispose();

        [Fact]
        public void RequisitionIsSavedForwardedAndApprovedStepByStepUntilItIsAnOrder()
        {
            var world = new Purchasing();
            SlPurchaseRequestOrder order;
            using (Purchasing.As(world.Buyer))
            {
                // Two lines: 2 × 400 + 3 × 250 = 800 + 750 = 1550, the total checked below.
                order = world.Order((2m, 400m), (3m, 250m));
                Assert.True(order.Save(out var messages));
                // Saving numbers the requisition as REQ-, the world's code, then C, the code again
                // and a counter starting at 001.
                Assert.Equal(($"REQ-{world.Code}-C{world.Code}001", Status.PurchaseRequisition, 1550m), (order.RequisitionNumber, order.Status, order.OrderTotal));

                // Over budget, the buyer asks Ada to raise it.
                Assert.True(order.SendRequest(out messages, "Please raise it", world.Admin.Id, order.Id, 550m));
                // The raise request sends exactly one mail, to Ada.
                Assert.Single(Mail.To(world.Admin.Email));

                // 1550 reaches both of the department's rules: Ann's step (from 0), then Bob's (from 1000).
                var first = order.GetNextApprovalRuleStep(null);
                // Setting the current step first lets GetApprovers return that step's listed
                // approvers, here only Ann.
                order.CurrentApprovalRuleStep = first;
                var ann = Assert.Single(order.GetApprovers());
                Assert.Equal(world.Ann.Email, ann.Email);
                // An approval entry for Ann in Forwarded state at this step is added before
                // Forward. Without such an entry Forward returns an error, as the refusals test
                // shows.
                order.AddForwardForApproval(new SlPurchaseOrderApproval
                {
                    PurchaseOrderId = order.Id, ApprovalRuleStepId = first.Id, UserId = ann.Id, UserEmail = ann.Email, UserFullName = ann.FullName,
                    Status = SlPurchaseOrderApproval.ApprovalStatus.Forwarded, ApprovalType = first.StepType,
                });
                // Passes the step's type; the order now waits for Ann.
                Assert.Equal(SlPurchaseRequestOrder.ForwardValidationResult.Success, order.Forward(out messages, "Please approve", first.StepType));
            }
            using (Purchasing.As(world.Ann))
            {
                var forwarded = new SlPurchaseRequestOrder(order.Id);
                Assert.True(forwarded.Load());
                Assert.Equal(Status.Forwarded, forwarded.Status);
                // Ann's approval finishes her rule's step only, so the order stays Forwarded and
                // moves on to Bob's step.
                Assert.Equal(SlPurchaseRequestOrder.ApproveValidationResult.Success, forwarded.Approve(out var messages, Guid.NewGuid()));
                Assert.Equal((Status.Forwarded, world.Bob.Email), (forwarded.Status, Assert.Single(forwarded.CurrentApprovalRuleStep.GetApprovalRuleStepUsers(true)).UserEmail));
            }
            using (Purchasing.As(world.Bob))
            {
                var approved = new SlPurchaseRequestOrder(order.Id);
                Assert.True(approved.Load());
                // Bob's approval completes the last step.
                Assert.Equal(SlPurchaseRequestOrder.ApproveValidationResult.Success, approved.Approve(out var messages, Guid.NewGuid()));
                var stored = new SlPurchaseRequestOrder(order.Id);
                Assert.True(stored.Load());
                // The approved order gets a PO- number in the same pattern as its REQ- number. It
                // becomes Unsent and is authorised by Bob, who approved last.
                Assert.Equal(($"PO-{world.Code}-C{world.Code}001", Status.Unsent, world.Bob.Id), (stored.OrderNumber, stored.Status, stored.AuthorizedById.Value));
                // Both approvals, taken in the order they were written, are Approved.
                Assert.Equal(new[] { (world.Ann.Id, SlPurchaseOrderApproval.ApprovalStatus.Approved), (world.Bob.Id, SlPurchaseOrderApproval.ApprovalStatus.Approved) },
                    stored.GetApprovals(true).OrderBy(a => a.Id).Select(a => (a.UserId, a.Status)));
                // The forward writes the rule's header, then an entry for each approver it went to.
                Assert.Equal(new[] { (OrderEvent.Created, "Bea"), (OrderEvent.IncreaseDepartmentBudget, "Bea"), (OrderEvent.Forwarded, "Bea"), (OrderEvent.Forwarded, "Bea"), (OrderEvent.Approved, "Ann"), (OrderEvent.Approved, "Bob") },
                    stored.GetAuditTrails(true).Select(entry => (entry.Event, entry.UserName.Split(' ')[0])));
                // The order audit trail search finds those events for the approver, by the order's number.
                Assert.Equal(new[] { "Approved", "Approved", "Created", "Forwarded", "Forwarded", "IncreaseDepartmentBudget" },
                    VelneNix.Enterprise.ServiceLayer.QueryObjectCollections.SlQvOrderAuditTrailCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = -1 },
                        world.Bob.Id, stored.OrderNumber, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, default, null, 0, 0, null)
                    .Select(entry => entry.EventName).OrderBy(name => name, StringComparer.Ordinal));
                // Ann was asked by mail; the buyer heard of each approval.
                Assert.Equal("PurchaseOrderRequest_Message_Subject", Mail.To(world.Ann.Email).Single().Subject);
                // The buyer gets two subjects, compared after sorting: one for Ann's approval and
                // one for the final authorisation.
                Assert.Equal(new[] { "PurchaseOrderApproval_Message_Subject", "PurchaseOrderAuthorisation_Message_Subject" },
                    Mail.To(world.Buyer.Email, 2).Select(mail => mail.Subject).OrderBy(subject => subject));
            }
        }

        [Fact]
        public void OrderIsEmailedToTheSupplierReceivedReturnedClosedAndReopened()
        {
            // Approved returns an already approved order worth 2 × 100 + 3 × 50 = 350.
            var world = new Purchasing();
            var order = world.Approved((2m, 100m), (3m, 50m));
            using (Purchasing.As(world.Buyer))
            {
                // Re-read as the buyer before emailing.
                order = new SlPurchaseRequestOrder(order.Id);
                Assert.True(order.Load());
                // Mailing the supplier marks the order Sent, and the subject carries the PO number
                // and the company's name.
                Assert.True(order.Email(new List<string> { world.Supplier.Email }, Guid.NewGuid(), out var messages));
                Assert.Equal($"Purchase order PO-{world.Code}-C{world.Code}001 from Company {world.Code}", Mail.To(world.Supplier.Email).Single().Subject);
                Assert.Equal(Status.Sent, Reloaded(order).Status);

                // One of the first line's two came; more than the three still due of the second can't.
                var lines = order.GetOrderItems(true).Select(item => item.Id).ToList();
                // Receives one quantity on one line, with every other argument empty. The result
                // maps each refused line to its condition; an empty map means the receipt was
                // taken.
                Dictionary<int, ReceiveGoodsChangeValidationCondition> Receive(int line, decimal quantity) => order.ReceiveItems(new Dictionary<int, decimal> { [line] = quantity },
                    new Dictionary<int, IEnumerable<SlStockItemInstanceInfo>>(), new Dictionary<int, int>(), "Part came", new Dictionary<int, DateTime?>(), DateTime.UtcNow,
                    new Dictionary<int, decimal>());
                Assert.Equal(ReceiveGoodsChangeValidationCondition.QuantityTooLarge, Receive(lines[1], 4m)[lines[1]]);
                Assert.Empty(Receive(lines[0], 1m));
                Assert.Equal(Status.Partial, Reloaded(order).Status);
                Assert.Equal(new[] { 1m, 0m }, Reloaded(order).GetOrderItems(true).Select(item => item.QuantityReceived));

                Assert.True(order.ReceiveAllItems(new Dictionary<int, int>(), "All came", new Dictionary<int, DateTime?>(), DateTime.UtcNow));
                var received = Reloaded(order);
                Assert.Equal(Status.Closed, received.Status);
                Assert.Equal(new[] { 2m, 3m }, received.GetOrderItems(true).Select(item => item.QuantityReceived));

                // Returning everything received sends the order back to Sent with nothing
                // received.
                Assert.True(order.ReturnAllItems(new Dictionary<int, int>(), "Wrong colour", new Dictionary<int, DateTime?>(), DateTime.UtcNow));
                var returned = Reloaded(order);
                Assert.Equal(Status.Sent, returned.Status);
                Assert.Equal(new[] { 0m, 0m }, returned.GetOrderItems(true).Select(item => item.QuantityReceived));
                // Receipts and returns are numbered separately: GR-…001 and GR-…002 for the two
                // receipts, and RT-…001 for the return. Each carries the world's code, a hyphen
                // and the company's code.
                var company = world.Code + "-" + world.Company.Code;
                Assert.Equal(new[] { ($"GR-{company}001", (string)null, "Part came"), ($"GR-{company}002", null, "All came"), (null, $"RT-{company}001", "Wrong colour") },
                    SlPurchaseOrderReceivingCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = -1 }, SlPurchaseOrderReceivingCollection.Filter.ByPurchaseOrder, order.Id)
                        .Select(r => (r.ReceivingNumber, r.ReturnNumber, r.Comment)));
                // The unfiltered load holds the same three rows for this order.
                Assert.Equal(3, SlPurchaseOrderReceivingCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = -1 })
                    .Count(r => r.PurchaseOrderId == order.Id));

                // Closing with nothing received gives ClosedIncomplete; reopening brings the order
                // back to Sent.
                Assert.True(returned.Close("Not needed"));
                Assert.Equal(Status.ClosedIncomplete, Reloaded(order).Status);
                var closed = Reloaded(order);
                Assert.True(closed.Reopen("Needed after all"));
                Assert.Equal(Status.Sent, Reloaded(order).Status);
                // SkipWhile drops the creation and approval entries written before the email,
                // leaving this test's events in order.
                Assert.Equal(new[] { OrderEvent.Emailed, OrderEvent.GoodsReceived, OrderEvent.GoodsReceived, OrderEvent.GoodsReturned, OrderEvent.ClosedIncomplete, OrderEvent.Reopened },
                    Reloaded(order).GetAuditTrails(true).Select(entry => entry.Event).SkipWhile(e => e != OrderEvent.Emailed).ToArray());
                // Each entry's line is made from the texts the host ships.
                Assert.Equal(new[] { "Goods received by Bea Tester:\n1.00 x Line 1", "All outstanding goods received by Bea Tester: 1.00 x Line 1, \n3.00 x Line 2",
                    "All received goods returned by Bea Tester: 2.00 x Line 1, \n3.00 x Line 2" },
                    Reloaded(order).GetAuditTrails(true).Where(entry => entry.Event == OrderEvent.GoodsReceived || entry.Event == OrderEvent.GoodsReturned)
                        .Select(entry => entry.SystemComment.Replace("\r\n", "\n")));
            }
        }

        [Fact]
        public void EditMakesARevisionThatCompleteChangesPutsInTheOrdersPlace()
        {
            // An approved order with one line: 2 × 100 = 200.
            var world = new Purchasing();
            var order = world.Approved((2m, 100m));
            using (Purchasing.As(world.Buyer))
            {
                // Edit creates a revision and records its id on the order.
                Assert.True(Reloaded(order).Edit("Two more", out var messages));
                var parent = Reloaded(order);
                // One revision at a time.
                Assert.False(parent.Edit("And another", out messages));
                // While the first revision is pending, a second edit is refused with this message.
                Assert.Equal(new[] { "EditOrder_OrderHasPendingChanges_Message" }, messages);

                // The parent's EditPendingChangeId leads to the revision.
                var revision = new SlPurchaseRequestOrder(parent.EditPendingChangeId.Value);
                Assert.True(revision.Load());
                // The revision keeps the order number and is revision 1. It starts again as a
                // requisition and points back to the order.
                Assert.Equal((order.OrderNumber, 1, Status.PurchaseRequisition, order.Id), (revision.OrderNumber, revision.EditRevisionNumber, revision.Status, revision.EditParentId.Value));
                // A quantity of 4 at 100 gives the 400 total checked after completion.
                revision.GetOrderItems(true).Single().Quantity = 4m;
                Assert.True(revision.Update(out messages));

                // Completing the changes approves the revision and puts it in the order's place.
                Assert.Equal(SlPurchaseRequestOrder.ApproveValidationResult.Success, revision.CompleteChanges(out messages, Guid.NewGuid()));
                var current = Reloaded(revision);
                // The revision is now the Unsent order, authorised by Ann.
                Assert.Equal((Status.Unsent, 400m, world.Ann.Id), (current.Status, current.OrderTotal, current.AuthorizedById.Value));
                // The original is kept as Historic, and both orders appear among the revisions.
                Assert.Equal(Status.Historic, Reloaded(order).Status);
                Assert.Equal(new[] { (order.Id, Status.Historic), (revision.Id, Status.Unsent) }, current.GetRevisions(true).Select(r => (r.Id, r.Status)));
                // The edit's comment is written to the original order's audit trail.
                Assert.Contains(Reloaded(order).GetAuditTrails(true), entry => entry.Event == OrderEvent.Edited && entry.UserComment == "Two more");
            }
        }

        [Fact]
        public void StepsTakenWithoutTheRightOrOutOfTurnAreRefused()
        {
            // One line of 1 × 100.
            var world = new Purchasing();
            var order = world.Order((1m, 100m));
            var clerk = People.Save("Cal");
            List<string> messages;
            using (Purchasing.As(clerk))
            {
                // Cal has no grants, so his save is refused with the generic save message.
                Assert.False(world.Order((1m, 100m)).Save(out messages));
                Assert.Equal(new[] { "Save_Error_Message" }, messages);
            }
            using (Purchasing.As(world.Buyer))
            {
                // Without a numbering scheme for its company a requisition gets no number.
                var elsewhere = world.Order((1m, 100m));
                // Moves the requisition to a company id that has no numbering scheme, so the save
                // fails.
                elsewhere.CompanyId = world.Currency.Id + 100000;
                Assert.False(elsewhere.Save(out messages));
                Assert.Equal(new[] { "NumberScheme_NotFound_Message" }, messages);

                Assert.True(order.Save(out messages));
                // Forwarding with no approval entry added is refused.
                Assert.Equal(SlPurchaseRequestOrder.ForwardValidationResult.Error, order.Forward(out messages, null, SlApprovalRule.ApprovalRuleType.Generic));
                Assert.Equal(new[] { "Forward_NoForwardToUserException_Message" }, messages);
                // Forwarded on its own, a step must list as many approvers as it requires.
                order.IsAutomaticForward = true;
                // With IsAutomaticForward set, the first step comes from the rules. Forward then
                // checks that step's listed approvers against its required count.
                order.CurrentApprovalRuleStep = order.GetNextApprovalRuleStep(null);
                Assert.Equal(SlPurchaseRequestOrder.ForwardValidationResult.RequiredListedApproversError, order.Forward(out messages, null, SlApprovalRule.ApprovalRuleType.Generic));
                Assert.Equal(new[] { "Forward_ApproversListedApproversError_Message" }, messages);
                // Closing the requisition at this point is refused.
                Assert.False(order.Close(null));
            }
            using (Purchasing.As(world.Bob))
            {
                // Bob approves the second rule's step only.
                Assert.Equal(SlPurchaseRequestOrder.ApproveValidationResult.HasNoApprovalRights, Reloaded(order).Approve(out messages, Guid.NewGuid()));
                // Bob has no rights on the step the order is at.
                Assert.Equal(new[] { "Approve_NoApprovalRights_Message" }, messages);
            }
            using (Purchasing.As(world.Ann))
            {
                // Ann's approval succeeds. A second approval finds the order no longer in a state
                // she can approve.
                Assert.Equal(SlPurchaseRequestOrder.ApproveValidationResult.Success, Reloaded(order).Approve(out messages, Guid.NewGuid()));
                Assert.Equal(SlPurchaseRequestOrder.ApproveValidationResult.StatusNotCorrect, Reloaded(order).Approve(out messages, Guid.NewGuid()));
                Assert.Equal(new[] { "Approve_StatusNotCorrect_Message" }, messages);
            }
            using (Purchasing.As(clerk))
            {
                // Cal may not edit the order either.
                Assert.False(Reloaded(order).Edit("Change", out messages));
                Assert.Equal(new[] { "EditOrder_InsufficientPermissions_Message" }, messages);
            }
        }

        [Fact]
        public void FinancialStepRefusesAnOrderOverTheDepartmentsBudget()
        {
            var world = new Purchasing();
            int budgeted;
            using (Purchasing.As(world.Admin))
            {
                // Creates a department, an account capped at 500 per transaction linked to it, and
                // a rule whose first step is a financial one for Ann.
                budgeted = ApprovalRuleJobTests.NewDepartment();
                var account = new Account { Name = "Budget " + world.Code, TransactionLimit = 500m, IsActive = true };
                Assert.True(account.Save());
                Assert.True(new DepartmentAccount { AccountId = account.Id, DepartmentId = budgeted }.Save());
                Assert.Equal(SlApprovalRule.ValidationResult.Success, ApprovalRuleJobTests.Rule(budgeted, 0m,
                    ApprovalRuleJobTests.Step(1, SlApprovalRule.ApprovalRuleType.Financial, world.Ann), ApprovalRuleJobTests.Step(2, SlApprovalRule.ApprovalRuleType.Generic, world.Bob)).Create(out _));
            }
            // Builds a one-line order at the given price in the budgeted department, saves it as
            // the buyer and forwards it to Ann at the rule's first step.
            SlPurchaseRequestOrder Forwarded(decimal price)
            {
                var order = world.Order((1m, price));
                order.DepartmentId = budgeted;
                using (Purchasing.As(world.Buyer))
                {
                    Assert.True(order.Save(out _));
                    var step = order.GetNextApprovalRuleStep(null);
                    order.CurrentApprovalRuleStep = step;
                    order.AddForwardForApproval(new SlPurchaseOrderApproval { PurchaseOrderId = order.Id, ApprovalRuleStepId = step.Id, UserId = world.Ann.Id, UserEmail = world.Ann.Email, Status = SlPurchaseOrderApproval.ApprovalStatus.Forwarded });
                    Assert.Equal(SlPurchaseRequestOrder.ForwardValidationResult.Success, order.Forward(out _, null, step.StepType));
                }
                return order;
            }
            // 600 is over the account's 500; 400 is within it.
            var over = Forwarded(600m);
            var within = Forwarded(400m);
            // The buyer's own account (set on the order when she saved it) is not Ann's to breach.
            var buyerAccount = new Account(world.Buyer.AccountId);
            Assert.True(buyerAccount.Load());
            // The buyer's account limit of 100 is below both orders, yet it is not listed among
            // the breached accounts below.
            buyerAccount.Limit = 100m;
            Assert.True(buyerAccount.Update());
            using (Purchasing.As(world.Ann))
            {
                // Only the department's budget account counts as breached for the 600 order.
                Assert.Equal(new[] { "Budget " + world.Code }, Reloaded(over).GetBreachedAccounts().Select(account => account.Name));
                // Ann's financial approval of the 600 order is refused.
                Assert.Equal(SlPurchaseRequestOrder.ApproveValidationResult.AccountsBreached, Reloaded(over).Approve(out var messages, Guid.NewGuid()));
                Assert.Equal(new[] { "Approve_AccountsBreached_Message" }, messages);
                // The 400 order passes the financial step and stays Forwarded at the generic step.
                Assert.Equal(SlPurchaseRequestOrder.ApproveValidationResult.Success, Reloaded(within).Approve(out messages, Guid.NewGuid()));
                Assert.Equal((Status.Forwarded, SlApprovalRule.ApprovalRuleType.Generic), (Reloaded(within).Status, Reloaded(within).CurrentApprovalRuleStep.StepType));
            }
        }

        [Fact]
        public void ApproversOfAStepListingNobodyAreThoseWhoseLimitsLeaveRoomThisMonth()
        {
            var world = new Purchasing();
            // Leaves 200 of approved spend in the world's department before the limits are set.
            world.Approved((2m, 100m));
            SlApprovalRule rule;
            using (Host.SignIn(world.Admin))
            {
                // A rule with a threshold of 5000 whose only step lists no approvers.
                rule = ApprovalRuleJobTests.Rule(world.Department.Id, 5000m, ApprovalRuleJobTests.Step(1, SlApprovalRule.ApprovalRuleType.Generic));
                Assert.Equal(SlApprovalRule.ValidationResult.Success, rule.Create(out _));
                // Ann and Bob each get a department limit of 1000 per transaction and 500 per
                // period.
                foreach (var approver in new[] { world.Ann, world.Bob })
                    Assert.True(new UserLimitByDepartment { UserId = approver.Id, DepartmentId = world.Department.Id, TransactionLimit = 1000m, PeriodicLimit = 500m, IsActive = true }.Save());
            }
            using (Purchasing.As(world.Buyer))
            {
                // A 350 order. For Bob, 350 stays within his 500.
                var order = world.Order((1m, 350m));
                Assert.True(order.Save(out _));
                var stored = new SlApprovalRule(rule.Id);
                Assert.True(stored.Load());
                // Setting the step that lists nobody makes GetApprovers choose from users whose
                // department limits still have room.
                order.CurrentApprovalRuleStep = stored.GetApprovalRuleSteps(true).Single();
                // Ann authorised 200 of the department's orders this month: 350 more is over her 500.
                Assert.Equal(new[] { world.Bob.Email }, order.GetApprovers().Select(user => user.Email));
            }
        }

        /// <summary>
        /// Reads the order afresh by id and fails the test if it cannot be loaded. Callers use it
        /// to check the saved state rather than the object they changed.
        /// </summary>
        private static SlPurchaseRequestOrder Reloaded(SlPurchaseRequestOrder order)
        {
            var stored = new SlPurchaseRequestOrder(order.Id);
            Assert.True(stored.Load());
            return stored;
        }
    }
}
