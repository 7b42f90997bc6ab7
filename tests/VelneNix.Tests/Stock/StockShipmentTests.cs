/*
 * Tests shipments of approved stock requisitions: how they are listed for senders, receivers and
 * viewers, and how they move stock. Shipped saves and approves a requisition of the given type for
 * 4 bolts, then, acting as the storeman, creates an InCreation shipment that takes those 4 bolts
 * from the store's batch. Receivable, Sendable and Seen page through the three query collections
 * for a user, filtered by the world's department or location, and turn a null result into an empty
 * sequence. The tests move shipments to Sent by loading and updating them, record arrivals with
 * SlShipmentReceiving, and check the lists, holdings, bookings and audit trail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Tests.FleetAndShipments;
using VelneNix.Tests.Shared;
using Xunit;
using Owner = VelneNix.Enterprise.BusinessLayer.Objects.Stock.Filter;
using Receiving = VelneNix.Enterprise.ServiceLayer.QueryObjectCollections.SlQvStockRoomShipmentReceivingCollection.Filter;
using ShipmentStatus = VelneNix.Enterprise.ServiceLayer.Objects.SlShipment.Status;
using Type = VelneNix.Enterprise.ServiceLayer.Objects.SlStockRequisition.StockRequisitionType;

namespace VelneNix.Tests.Stock
{
    /// <summary>
    /// The shipments of approved stock orders, listed through the query objects
    /// built on stock requisitions for whoever sends them, receives them and may see the order.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class StockShipmentTests
    {
        private readonly StockWorld world = new StockWorld();
        // The storeman, a system user, manages the stock of every location.
        private readonly User storeman = FleetData.NewUser("Sid", isSystem: true);

        /// <summary>
        /// A new first-page descriptor of 10 rows on each use.
        /// </summary>
        private static SlObjectCollectionDescriptor Page => new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = 10 };

        /// <summary>
        /// An order of the kind for 4 bolts, approved, and its shipment from the store's batch, made
        /// by the storeman.
        /// </summary>
        private (SlStockRequisition order, SlShipment shipment) Shipped(Type type)
        {
            // The requester saves the requisition and the approver approves it; the shipment is
            // built only after approval.
            var order = world.Saved(world.Requester, world.New(type, (world.Bolts, 4)));
            Assert.Equal(SlStockRequisition.ApproveValidationResult.Authorize, world.Load(world.Approver, order.Id).Approve(out _));
            var batch = world.Batch(world.Bolts);
            // The shipment is created while the storeman is the acting user.
            FleetData.ActAs(storeman);
            var shipment = new SlShipment { StockRequisitionId = order.Id, ShipmentNumber = FleetData.Unique("SH"), ShipmentTrackNumber = FleetData.Unique("1Z"),
                ShipmentProvider = SlShipment.ShipmentDeliveryProvider.UPS, ShipmentStatus = ShipmentStatus.InCreation, ShipmentDate = DateTime.UtcNow.Date };
            shipment.AddShipmentItemDistribution(new SlShipmentItemDistribution
            {
                StockRequisitionItemId = world.Load(world.Requester, order.Id).GetRequisitionItems(true).Single().Id, StockItemDistributionId = batch.Id,
                StockItemBatchId = batch.StockItemBatchId, LocationSectionId = batch.LocationSectionId, ItemAccountId = batch.ItemAccountId, ItemName = world.Bolts.Name,
                QuantitySent = 4m, IsShipped = true, TransferNumber = FleetData.Unique("T"), TransferDate = DateTime.UtcNow,
            });
            Assert.Equal(SlShipment.ValidationResult.Success, shipment.Create(out var messages));
            return (order, shipment);
        }

        /// <summary>
        /// The positional nulls leave the other search fields open; only the user and the
        /// department name filter.
        /// </summary>
        private IEnumerable<(int, int)> Receivable(Receiving kind, User user) =>
            (SlQvStockRoomShipmentReceivingCollection.Load(Page, kind, user.Id, null, null, null, world.Department.Name, null, null, null, null, null, null, null, null, null, null, null, null)
                ?? Enumerable.Empty<SlQvStockRoomShipmentReceiving>()).Select(r => (r.StockRequisitionId, r.ShipmentId));

        /// <summary>
        /// Filters by the user and the store location's name.
        /// </summary>
        private IEnumerable<(int, string)> Sendable(User user) =>
            (SlQvStockRoomShipmentSendingCollection.Load(Page, user.Id, null, world.Location.Name, null, null, null, null, null, null, null, null, null, null, null, null)
                ?? Enumerable.Empty<SlQvStockRoomShipmentSending>()).Select(s => (s.StockRequisitionId, s.ShipmentNumber));

        /// <summary>
        /// A productName of null and a shipmentStatus of 0 are passed as given, so one helper
        /// serves both the unfiltered and filtered views.
        /// </summary>
        private IEnumerable<SlQvShipment> Seen(User user, string productName = null, int shipmentStatus = 0) =>
            SlQvShipmentCollection.Load(Page, user.Id, null, null, productName, world.Department.Name, null, null, null, null, null, null, shipmentStatus, null, null, null, null, null, null, null, false)
                ?? Enumerable.Empty<SlQvShipment>();

        [Fact]
        public void ShipmentsOfStockOrdersAreListedForTheirSenderReceiverAndRequester()
        {
            // Intake fills the store's batch (40 bolts, per the next test), so three shipments of
            // 4 can all be picked.
            world.Intake();
            var (move, toYard) = Shipped(Type.Location2Location);
            var (personal, toRob) = Shipped(Type.Personal);
            var (department, toDepartment) = Shipped(Type.Department);
            var outsider = FleetData.NewUser("Olga");

            // In creation, the shipments wait at the store for whoever manages it, not for the requester.
            Assert.Equal(new[] { move.Id, personal.Id, department.Id }, Sendable(storeman).Select(s => s.Item1).OrderBy(id => id));
            Assert.Contains((move.Id, toYard.ShipmentNumber), Sendable(storeman));
            Assert.Empty(Sendable(world.Requester));
            // Nothing is receivable before it is sent.
            Assert.Empty(Receivable(Receiving.StockRelocationBySearchParameters, storeman));

            foreach (var shipment in new[] { toYard, toRob, toDepartment })
            {
                var loaded = new SlShipment(shipment.Id);
                Assert.True(loaded.Load());
                // Each shipment is reloaded before the status change, so the update works on
                // stored state.
                loaded.ShipmentStatus = ShipmentStatus.Sent;
                Assert.Equal(SlShipment.ValidationResult.Success, loaded.Update(out _));
            }

            // Sent, each is received where its order goes: the yard, the requester, the department.
            Assert.Equal(new[] { (move.Id, toYard.Id) }, Receivable(Receiving.StockRelocationBySearchParameters, storeman));
            Assert.Empty(Receivable(Receiving.StockRelocationBySearchParameters, world.Requester));
            Assert.Equal(new[] { (personal.Id, toRob.Id) }, Receivable(Receiving.PersonalBySearchParameters, world.Requester));
            Assert.Empty(Receivable(Receiving.PersonalBySearchParameters, world.Approver));
            Assert.Equal(new[] { (department.Id, toDepartment.Id) }, Receivable(Receiving.DepartmentBySearchParameters, world.Approver));
            Assert.Empty(Receivable(Receiving.DepartmentBySearchParameters, outsider));

            // The requester sees them all, with what was sent; the approver too (by product and
            // status); an outsider none.
            var rows = Seen(world.Requester).OrderBy(r => r.StockRequisitionId).ToArray();
            // Each row shows 4 sent and 0 received; the type comes back as a number and is cast to
            // compare.
            Assert.Equal(new[] { (move.Id, Type.Location2Location, 4m, 0m, ShipmentStatus.Sent), (personal.Id, Type.Personal, 4m, 0m, ShipmentStatus.Sent), (department.Id, Type.Department, 4m, 0m, ShipmentStatus.Sent) },
                rows.Select(r => (r.StockRequisitionId, (Type)(int)r.Type, r.ItemQuantity, r.ItemQuantityReceived, r.ShipmentStatus)));
            // The approver finds all three when filtered by the product "Bolt" and by Sent.
            Assert.Equal(3, Seen(world.Approver, "Bolt", (int)ShipmentStatus.Sent).Count());
            Assert.Empty(Seen(world.Requester, "Nut"));
            Assert.Empty(Seen(outsider));

            // Received at the yard, the move-stock order's shipment shows what came and its receiving.
            var yard = new SlShipment(toYard.Id);
            Assert.True(yard.Load());
            // All 4 bolts are received at the yard.
            var receiving = new SlShipmentReceiving(yard) { ReceivingDate = DateTime.UtcNow };
            receiving.AddShipmentReceivingDistribution(new SlShipmentReceivingDistribution { ShipmentItemDistributionId = yard.GetShipmentItemDistributions(true).Single().Id, Quantity = 4m });
            Assert.True(receiving.Save(out var messages), string.Join("; ", messages));
            // Filtering by the requisition number and by FullyReceived finds exactly one row.
            var received = SlQvStockRoomShipmentReceivingCollection.Load(Page, Receiving.StockRelocationBySearchParameters, storeman.Id, move.RequisitionNumber, null, null, null, null, null, null, null, null,
                null, ((int)ShipmentStatus.FullyReceived).ToString(), null, null, null, null, null).Single();
            // The row links to the receiving just saved and shows 4 sent and 4 received.
            Assert.Equal((toYard.Id, (int?)receiving.Id, 4m, 4m), (received.ShipmentId, received.ShipmentReceivingId, received.ItemQuantity, received.ItemQuantityReceived));
        }
        private static SlShipment Reloaded(SlShipment shipment)
        {
            var loaded = new SlShipment(shipment.Id);
            Assert.True(loaded.Load());
            return loaded;
        }

        [Fact]
        public void ShipmentOfAMoveStockOrderTakesItsItemsOutOfTheStoreIntoTheYard()
        {
            world.Intake();
            var (order, shipment) = Shipped(Type.Location2Location);

            // In creation, the four bolts are booked in the batch they are picked from.
            Assert.Equal((40m, 4m), (world.Batch(world.Bolts).Quantity, world.Batch(world.Bolts).BookedQuantity));
            Assert.Equal(StockRequisition.QueueStatus.Completed, Reloaded(shipment).StockQueueStatus);

            var sent = Reloaded(shipment);
            sent.ShipmentStatus = ShipmentStatus.Sent;
            Assert.Equal(SlShipment.ValidationResult.Success, sent.Update(out _));
            // Sent, they leave the store; the yard still asks for them.
            Assert.Equal((36m, 0m, 0m), world.Holding(Owner.ByLocation, world.Location.Id)[world.Bolts.Id]);
            Assert.Equal((0m, 4m, 0m), world.Holding(Owner.ByLocation, world.Yard.Id)[world.Bolts.Id]);

            var receiving = new SlShipmentReceiving(Reloaded(shipment)) { ReceivingDate = DateTime.UtcNow };
            receiving.AddShipmentReceivingDistribution(new SlShipmentReceivingDistribution { ShipmentItemDistributionId = Reloaded(shipment).GetShipmentItemDistributions(true).Single().Id, Quantity = 3m });
            Assert.True(receiving.Save(out var messages), string.Join("; ", messages));

            // Three came into the yard, in the batch they left.
            Assert.Equal((3m, 1m, 0m), world.Holding(Owner.ByLocation, world.Yard.Id)[world.Bolts.Id]);
            var history = SlStockAuditTrailCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = 10, OrderBy = "Id" },
                SlStockAuditTrailCollection.Filter.ByItemLocationAndAccount, null, null, null, null, null, world.Bolts.Id, world.Yard.Id, null);
            // The yard's audit trail holds only the warehouse receiving of 3.
            Assert.Equal(new[] { (SlStockAuditTrail.StockRequisitionEvent.ShipmentReceivingByWarehouse, 3m) }, history.Select(e => (e.Event, e.Quantity)));
            // A partial receipt marks the shipment PartiallyReceived.
            Assert.Equal(SlShipment.Status.PartiallyReceived, Reloaded(shipment).ShipmentStatus);
        }
        [Fact]
        public void CancelledOrderUnbooksItsShipmentInCreationButOneSentIsKept()
        {
            world.Intake();
            var (order, _) = Shipped(Type.Location2Location);

            // Cancelling while the shipment is still in creation succeeds.
            Assert.True(world.Load(world.Requester, order.Id).Cancel("Not needed", out var messages), world.Report(messages));

            // The booking is released: the batch shows 40 with none booked, and the store is back
            // to 40.
            Assert.Equal((40m, 0m), (world.Batch(world.Bolts).Quantity, world.Batch(world.Bolts).BookedQuantity));
            Assert.Equal((40m, 0m, 0m), world.Holding(Owner.ByLocation, world.Location.Id)[world.Bolts.Id]);

            var (sentOrder, shipment) = Shipped(Type.Location2Location);
            var sent = Reloaded(shipment);
            sent.ShipmentStatus = ShipmentStatus.Sent;
            Assert.Equal(SlShipment.ValidationResult.Success, sent.Update(out _));
            // Once a shipment is sent, cancelling is refused with the shipment-status message key.
            Assert.False(world.Load(world.Requester, sentOrder.Id).Cancel("Too late", out messages));
            Assert.Contains("CancelStockRequisition_ShipmentStatus_Message", messages);
            // The sent 4 stay out of the store: 40 − 4 = 36.
            Assert.Equal(36m, world.Holding(Owner.ByLocation, world.Location.Id)[world.Bolts.Id].Actual);
        }
    }
}
