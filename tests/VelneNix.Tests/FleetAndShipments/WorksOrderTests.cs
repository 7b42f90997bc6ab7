/*
 * Exercises works orders against the database under approval rules made for each test. The
 * requester saves an order and forwards it into the rule's steps. Users switched in with ActAs
 * then approve or reject it, and each assertion reads a reloaded copy. Approval lists are checked
 * through a helper that loads one collection filter for one user. The last test links a works
 * order line to an approved purchase order and reads the supplier details back from the works
 * order line. It changes the shared module settings for that and restores them afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Tests.Orders;
using VelneNix.Tests.Shared;
using Xunit;
using static VelneNix.Tests.FleetAndShipments.FleetData;

namespace VelneNix.Tests.FleetAndShipments
{
    /// <summary>
    /// A works order saved with its lines, forwarded through the works-order rule's steps,
    /// approved step by step or rejected, and its printing recorded in its audit trail
    /// (SlWorksOrder on the database).
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class WorksOrderTests : IDisposable
    {
        /// <summary>
        /// Signed in as Admin when each test instance is built and undone in Dispose.
        /// </summary>
        private readonly IDisposable signedIn = Host.SignIn(Admin);

        public void Dispose() => signedIn.Dispose();

        /// <summary>
        /// Saves an InCreation order for the department with two lines, 4 brake pads and 1 oil
        /// change, whose comments identify them later. It also sets a delivery date a week ahead
        /// and a fresh audit-trail guid. A failed save fails the test with its messages.
        /// </summary>
        private static SlWorksOrder NewOrder(User requester, int departmentId)
        {
            var order = new SlWorksOrder
            {
                WorksOrderNumber = Unique("WO"), RequestedById = requester.Id, RequestedDate = DateTime.UtcNow, DepartmentId = departmentId,
                RequestedDeliveryDate = DateTime.UtcNow.Date.AddDays(7), Status = SlWorksOrder.WorksOrderStatus.InCreation, EmailGuidForOrderAuditTrail = Guid.NewGuid(),
            };
            order.AddOrderItem(new SlWorksOrderItem { Quantity = 4m, Comment = "brake pads" });
            order.AddOrderItem(new SlWorksOrderItem { Quantity = 1m, Comment = "oil change" });
            Assert.True(order.Save(out var messages), string.Join("; ", messages));
            return order;
        }

        /// <summary>
        /// Reads a fresh copy by id so assertions see the stored state; it fails the test if the
        /// load fails.
        /// </summary>
        private static SlWorksOrder Reload(SlWorksOrder order)
        {
            var loaded = new SlWorksOrder(order.Id);
            Assert.True(loaded.Load());
            return loaded;
        }

        /// <summary>
        /// The works orders of one of the approval lists for the user.
        /// </summary>
        private static int[] Listed(SlWorksOrderCollection.Filter list, User user) =>
            SlWorksOrderCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = -1 }, list, user.Id)?.Select(o => o.Id).ToArray() ?? new int[0];

        [Fact]
        public void OrderWalksItsStepsAndItsPrintingIsRecorded()
        {
            User requester = NewUser("req"), first = NewUser("first"), second = NewUser("second");
            var departmentId = NewDepartment().Id;
            // Two approvers are passed in order, giving the order two steps: first, then second.
            NewRule(ApprovalRule.Application.WorksOrder, ApprovalRule.ApprovalRuleObject.WorksOrder, departmentId, first, second);
            ActAs(requester);
            var order = NewOrder(requester, departmentId);
            // Sorting by comment makes the comparison independent of the order in which the lines
            // are read back.
            Assert.Equal(new[] { ("brake pads", 4m), ("oil change", 1m) }, Reload(order).GetOrderItems(true).Select(i => (i.Comment, i.Quantity)).OrderBy(i => i.Comment));

            // Forward is given a text argument here and null in the other tests; on success the
            // order moves to InApprovalProcess.
            Assert.Equal(SlWorksOrder.ForwardValidationResult.Success, order.Forward(out var messages, "wheels", SlApprovalRule.ApprovalRuleType.Generic));
            Assert.Equal(SlWorksOrder.WorksOrderStatus.InApprovalProcess, Reload(order).Status);
            // The first step's approver is asked by mail.
            Assert.Contains("To: " + first.Email, Mail.WaitFor(first.Email));

            ActAs(first);
            // This one loaded copy is approved by the first approver and then again, without
            // reloading, by the second.
            var loaded = Reload(order);
            Assert.Equal(SlWorksOrder.ApproveValidationResult.Success, loaded.Approve(out messages, Guid.NewGuid(), "", ""));
            // Still InApprovalProcess after one of its two steps.
            Assert.Equal(SlWorksOrder.WorksOrderStatus.InApprovalProcess, Reload(order).Status);
            // Waiting at the second step: on the requester's own waiting list, and on the waiting list of
            // the second approver, who is asked now, not of the first.
            Assert.Contains(order.Id, Listed(SlWorksOrderCollection.Filter.MyWaitingForApproval, requester));
            Assert.Contains(order.Id, Listed(SlWorksOrderCollection.Filter.OtherWaitingForApproval, second));
            Assert.DoesNotContain(order.Id, Listed(SlWorksOrderCollection.Filter.OtherWaitingForApproval, first));
            ActAs(second);
            Assert.Equal(SlWorksOrder.ApproveValidationResult.Success, loaded.Approve(out messages, Guid.NewGuid(), "", ""));

            loaded = Reload(order);
            // After the last step the order is Approved, and AuthorizedById names the final
            // approver, not the first.
            Assert.Equal((SlWorksOrder.WorksOrderStatus.Approved, (int?)second.Id), (loaded.Status, loaded.AuthorizedById));
            // One approval row per step, which in id order is first then second.
            Assert.Equal(new[] { first.Id, second.Id }, loaded.GetApprovals(true).OrderBy(a => a.Id).Select(a => a.UserId));
            // The requester is mailed once the order is fully approved.
            Assert.Contains("To: " + requester.Email, Mail.WaitFor(requester.Email));
            Assert.Contains(order.Id, Listed(SlWorksOrderCollection.Filter.OtherApproved, second));

            ActAs(requester);
            // Printing adds one audit-trail row carrying the Printed event and the acting user's
            // id.
            Assert.True(loaded.InsertAuditTrailPrint());
            var printed = Assert.Single(loaded.GetAuditTrails(true));
            Assert.Equal((SlWorksOrderAuditTrail.OrderEvent.Printed, requester.Id), (printed.EventId, printed.UserId));
        }

        [Fact]
        public void OnlyAForwardedOrderIsDecidedAndOnlyByItsApprover()
        {
            User requester = NewUser("req"), approver = NewUser("appr");
            var departmentId = NewDepartment().Id;
            NewRule(ApprovalRule.Application.WorksOrder, ApprovalRule.ApprovalRuleObject.WorksOrder, departmentId, approver);
            ActAs(requester);
            var order = NewOrder(requester, departmentId);

            ActAs(approver);
            // An order still InCreation cannot be approved; the result is StatusNotCorrect with
            // exactly one message key.
            Assert.Equal(SlWorksOrder.ApproveValidationResult.StatusNotCorrect, order.Approve(out var messages, Guid.NewGuid(), "", ""));
            Assert.Equal(new[] { "WorksOrder_StatusNotCorrect_Message" }, messages);

            // Without the permissions the requester can neither change nor cancel it.
            ActAs(requester);
            // Update reports the NoPermissions message key, while for Cancel only the false result
            // is checked.
            Assert.False(order.Update(out messages));
            Assert.Equal(new[] { "WorksOrder_NoPermissions_Message" }, messages);
            Assert.False(order.Cancel("not needed", out messages));

            Assert.Equal(SlWorksOrder.ForwardValidationResult.Success, order.Forward(out messages, null, SlApprovalRule.ApprovalRuleType.Generic));
            // After forwarding, the requester still cannot reject the order, which yields
            // HasNoApprovalRights.
            Assert.Equal(SlWorksOrder.ApproveValidationResult.HasNoApprovalRights, Reload(order).Reject(out messages, "mine"));
            ActAs(approver);
            // The approver's reject succeeds on a fresh copy, and the reject text is stored as the
            // notes of the single approval row.
            Assert.Equal(SlWorksOrder.ApproveValidationResult.Success, Reload(order).Reject(out messages, "use the spare set"));

            var loaded = Reload(order);
            Assert.Equal((SlWorksOrder.WorksOrderStatus.Rejected, (int?)approver.Id), (loaded.Status, loaded.RejectedById));
            Assert.Equal("use the spare set", Assert.Single(loaded.GetApprovals(true)).Notes);
            // On the requester's own rejected list, and on the rejected list of the approver who rejected it.
            Assert.Contains(order.Id, Listed(SlWorksOrderCollection.Filter.MyRejected, requester));
            Assert.Contains(order.Id, Listed(SlWorksOrderCollection.Filter.OtherRejected, approver));
            // OtherRejected is kept per rejecting approver, so the requester's own list of that
            // kind does not include the order.
            Assert.DoesNotContain(order.Id, Listed(SlWorksOrderCollection.Filter.OtherRejected, requester));
        }

        [Fact]
        public void LineOrderedFromASupplierShowsTheOrderItIsOn()
        {
            User requester = NewUser("req");
            ActAs(requester);
            var works = NewOrder(requester, NewDepartment().Id);
            // The brake-pads line is picked by comment, because its Id is needed to link it to the
            // purchase order line.
            var line = Reload(works).GetOrderItems(true).Single(i => i.Comment == "brake pads");

            // A purchase order line covering the works order line, saved with the requesting module on.
            var modules = ShClientApplicationSettings.Instance.Modules;
            // Replaces the process-wide Modules settings with one visible Requesting module. The
            // finally block puts the saved value back so tests sharing these settings are not
            // affected.
            ShClientApplicationSettings.Instance.Modules = new ShModulesSettings { ModuleVisibility = new List<ShModule> { new ShModule { Name = "Requesting", Visible = true } } };
            try
            {
                var purchasing = new Purchasing();
                // A purchase order with one line built from the pair 4 and 12.5; the 12.5
                // reappears as the price on the linked works order line.
                var order = purchasing.Order((4m, 12.5m));
                // Links the purchase order's single line to the brake-pads works order line before
                // the order is approved.
                order.GetOrderItems().Single().AddWorksOrderItem(new SlPurchaseRequestOrderItemWorksOrderItem { WorksOrderItemId = line.Id, IsActive = true });
                order = purchasing.Approved(order);
                Assert.True(order.Load());

                // Switches back to the requester before the works order is read again.
                ActAs(requester);
                var items = Reload(works).GetOrderItems(true).ToDictionary(i => i.Comment);
                // The linked line shows the purchase order's number, the supplier's name and the
                // price 12.5.
                Assert.Equal((order.OrderNumber, purchasing.Supplier.Name, (decimal?)12.5m), (items["brake pads"].PurchaseOrderNumber, items["brake pads"].SupplierName, items["brake pads"].Price));
                // The unlinked oil-change line has all three values null.
                Assert.Equal(((string)null, (string)null, (decimal?)null), (items["oil change"].PurchaseOrderNumber, items["oil change"].SupplierName, items["oil change"].Price));
            }
            finally
            {
                ShClientApplicationSettings.Instance.Modules = modules;
            }
        }
    }
}
