using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Tests.Shared;
using Xunit;
using OrderEvent = VelneNix.Enterprise.ServiceLayer.Objects.SlOrderAuditTrail.SlOrderEvent;
using Status = VelneNix.Enterprise.ServiceLayer.Objects.SlPurchaseRequestOrder.PurchaseOrderStatus;

namespace VelneNix.Tests.Orders
{
    /// <summary>
    /// E3: purchase orders through SlPurchaseRequestOrder, in the database (rows of their own;
    /// the order's calls commit their own transactions).
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class PurchaseOrderJobTests
    {
        [Fact]
        public void RequisitionIsSavedForwardedAndApprovedStepByStepUntilItIsAnOrder()
        {
            var world = new Purchasing();
            SlPurchaseRequestOrder order;
            using (Purchasing.As(world.Buyer))
            {
                order = world.Order((2m, 400m), (3m, 250m));
                Assert.True(order.Save(out var messages));
                Assert.Equal(("REQ-C" + world.Code + "001", Status.PurchaseRequisition, 1550m), (order.RequisitionNumber, order.Status, order.OrderTotal));

                // 1550 reaches both of the department's rules: Ann's step (from 0), then Bob's (from 1000).
                var first = order.GetNextApprovalRuleStep(null);
                order.CurrentApprovalRuleStep = first;
                var ann = Assert.Single(order.GetApprovers());
                Assert.Equal(world.Ann.Email, ann.Email);
                order.AddForwardForApproval(new SlPurchaseOrderApproval
                {
                    PurchaseOrderId = order.Id, ApprovalRuleStepId = first.Id, UserId = ann.Id, UserEmail = ann.Email, UserFullName = ann.FullName,
                    Status = SlPurchaseOrderApproval.ApprovalStatus.Forwarded, ApprovalType = first.StepType,
                });
                Assert.Equal(SlPurchaseRequestOrder.ForwardValidationResult.Success, order.Forward(out messages, "Please approve", first.StepType));
            }
            using (Purchasing.As(world.Ann))
            {
                var forwarded = new SlPurchaseRequestOrder(order.Id);
                Assert.True(forwarded.Load());
                Assert.Equal(Status.Forwarded, forwarded.Status);
                Assert.Equal(SlPurchaseRequestOrder.ApproveValidationResult.Success, forwarded.Approve(out var messages, Guid.NewGuid()));
                Assert.Equal((Status.Forwarded, world.Bob.Email), (forwarded.Status, Assert.Single(forwarded.CurrentApprovalRuleStep.GetApprovalRuleStepUsers(true)).UserEmail));
            }
            using (Purchasing.As(world.Bob))
            {
                var approved = new SlPurchaseRequestOrder(order.Id);
                Assert.True(approved.Load());
                Assert.Equal(SlPurchaseRequestOrder.ApproveValidationResult.Success, approved.Approve(out var messages, Guid.NewGuid()));
                var stored = new SlPurchaseRequestOrder(order.Id);
                Assert.True(stored.Load());
                Assert.Equal(("PO-C" + world.Code + "001", Status.Unsent, world.Bob.Id), (stored.OrderNumber, stored.Status, stored.AuthorizedById.Value));
                Assert.Equal(new[] { (world.Ann.Id, SlPurchaseOrderApproval.ApprovalStatus.Approved), (world.Bob.Id, SlPurchaseOrderApproval.ApprovalStatus.Approved) },
                    stored.GetApprovals(true).OrderBy(a => a.Id).Select(a => (a.UserId, a.Status)));
                // The forward writes the rule's header, then an entry for each approver it went to.
                Assert.Equal(new[] { (OrderEvent.Created, "Bea"), (OrderEvent.Forwarded, "Bea"), (OrderEvent.Forwarded, "Bea"), (OrderEvent.Approved, "Ann"), (OrderEvent.Approved, "Bob") },
                    stored.GetAuditTrails(true).Select(entry => (entry.Event, entry.UserName.Split(' ')[0])));
                // Ann was asked by mail; the buyer heard of each approval.
                Assert.Equal("PurchaseOrderRequest_Message_Subject", Mail.To(world.Ann.Email).Single().Subject);
                Assert.Equal(new[] { "PurchaseOrderApproval_Message_Subject", "PurchaseOrderAuthorisation_Message_Subject" },
                    Mail.To(world.Buyer.Email, 2).Select(mail => mail.Subject).OrderBy(subject => subject));
            }
        }
    }
}
