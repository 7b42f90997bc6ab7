/*
 * Tests that receiving and returning a purchase order delivered to a store, with the StockRoom
 * module visible, moves its goods into and out of that store's stock. Each instance builds a
 * StockWorld and a Purchasing fixture, saves an active item account named after the stock tag, and
 * swaps in a module list where StockRoom is visible; Dispose puts back the list captured when the
 * fields were initialised. Ordered gives an approved order whose two lines point at the store's
 * bolts and nuts. Receive and Return call the order's own methods, booking every line to that
 * account and passing empty maps for options not used. Orders are reloaded between steps so each
 * step reads the stored state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Tests.Orders;
using VelneNix.Tests.Shared;
using Xunit;
using Condition = VelneNix.Enterprise.ServiceLayer.Objects.SlPurchaseRequestOrder.ReceiveGoodsChangeValidationCondition;
using Event = VelneNix.Enterprise.ServiceLayer.Objects.SlStockAuditTrail.StockRequisitionEvent;
using Owner = VelneNix.Enterprise.BusinessLayer.Objects.Stock.Filter;

namespace VelneNix.Tests.Stock
{
    /// <summary>
    /// An order delivered to a store, received and returned through
    /// SlPurchaseRequestOrder with the stock room module on, makes its purchase order receive and
    /// return requisitions, and they move the goods in and out of the store's stock.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class PurchaseOrderStockTests : IDisposable
    {
        private readonly StockWorld stock = new StockWorld();
        private readonly Purchasing world = new Purchasing();
        private readonly ItemAccount account = new ItemAccount { IsActive = true };
        /// <summary>
        /// Field initialisers run before the constructor body, so this holds the module settings as
        /// they were before the constructor replaces them.
        /// </summary>
        private readonly ShModulesSettings modules = ShClientApplicationSettings.Instance.Modules;

        public PurchaseOrderStockTests()
        {
            account.Name = "Stores " + stock.Tag;
            // The account must be saved so its Id exists for the per-line account maps.
            Assert.True(account.Save());
            // The client settings' module list (ModuleVisiblity in Client.config) with the stock room on.
            ShClientApplicationSettings.Instance.Modules = new ShModulesSettings { ModuleVisibility = new List<ShModule> { new ShModule { Name = "StockRoom", Visible = true } } };
        }

        public void Dispose() => ShClientApplicationSettings.Instance.Modules = modules;

        /// <summary>
        /// An approved order of 10 bolts and 6 nuts (in the store's unit) to be delivered to the store.
        /// </summary>
        private SlPurchaseRequestOrder Ordered()
        {
            var order = world.Order((10m, 2m), (6m, 1m));
            // Delivering to the stock location makes the received goods land in that store's
            // holding.
            order.DeliveryId = stock.Location.Id;
            // Zip pairs the first line with bolts and the second with nuts and stops at the
            // shorter sequence; ItemId and ParentItemId both take the stock item, and the unit is
            // the store's.
            foreach (var (line, item) in order.GetOrderItems().Zip(new[] { stock.Bolts, stock.Nuts }, (l, i) => (l, i)))
                (line.ItemId, line.ParentItemId, line.UnitOfMeasureId) = (item.Id, item.Id, stock.Unit.Id);
            return Reloaded(world.Approved(order));
        }

        /// <summary>
        /// What the code logged, to tell why a call failed.
        /// </summary>
        private static string Why => Environment.NewLine + Host.Log.Take();

        /// <summary>
        /// Quantities are keyed by order-line id and every line is booked to the account; an empty
        /// result means success, while a refusal is read under key 0 in the tests.
        /// </summary>
        private Dictionary<int, Condition> Receive(SlPurchaseRequestOrder order, Dictionary<int, decimal> quantities) =>
            order.ReceiveItems(quantities, new Dictionary<int, IEnumerable<SlStockItemInstanceInfo>>(), quantities.ToDictionary(q => q.Key, q => account.Id),
                "Into the store", new Dictionary<int, DateTime?>(), DateTime.UtcNow, new Dictionary<int, decimal>());

        /// <summary>
        /// The user manages all stock and adds stock requisitions.
        /// </summary>
        private static void Stores(User user)
        {
            // Both rights are needed: a test below shows that Manage on StockInstance alone is
            // refused.
            foreach (var (operation, type) in new[] { (Permission.PermissionOperation.Manage, Permission.PermissionObjectType.StockInstance), (Permission.PermissionOperation.Add, Permission.PermissionObjectType.StockRequisitionInstance) })
                user.UserPermissions.Add(new UserPermission { Id = user.UserPermissions.Count + 1, Operation = operation, ObjectType = type, AccessType = Permission.PermissionAccessType.All });
        }

        private Dictionary<int, Condition> Return(SlPurchaseRequestOrder order, int line, SlQvStockItemDistribution batch, decimal quantity)
        {
            // The form picks the batch to send back and how many of it.
            batch.Quantity = quantity;
            // ReturnItems takes the order's lines as a loaded collection, queried fresh by
            // purchase order.
            var orderLines = new PurchaseRequestOrderItemCollection(PurchaseRequestOrderItemCollection.Filter.ByPurchaseOrder, order.Id);
            orderLines.Load();
            return order.ReturnItems(new Dictionary<int, decimal> { [line] = quantity }, new Dictionary<int, IEnumerable<SlQvStockItemInstanceInfo>>(),
                new Dictionary<int, IEnumerable<SlQvStockItemDistribution>> { [line] = new[] { batch } }, new Dictionary<int, int> { [line] = account.Id },
                "Bent", new Dictionary<int, DateTime?>(), orderLines, DateTime.UtcNow, new Dictionary<int, decimal>());
        }

        private static SlPurchaseRequestOrder Reloaded(SlPurchaseRequestOrder order)
        {
            var loaded = new SlPurchaseRequestOrder(order.Id);
            Assert.True(loaded.Load());
            return loaded;
        }

        [Fact]
        public void ReceivedOrderIsInTheStoresStockAndReturnedOutOfIt()
        {
            var order = Ordered();
            Stores(world.Buyer);
            using (Purchasing.As(world.Buyer))
            {
                var lines = order.GetOrderItems(true).Select(l => l.Id).ToArray();
                // All 10 bolts and 4 of the 6 nuts are received.
                var received = Receive(order, new Dictionary<int, decimal> { [lines[0]] = 10m, [lines[1]] = 4m });
                // On failure, the message lists the returned conditions and what was logged.
                Assert.True(received.Count == 0, string.Join(",", received.Values) + Why);

                var store = stock.Holding(Owner.ByLocation, stock.Location.Id);
                Assert.Equal((10m, 4m), (store[stock.Bolts.Id].Actual, store[stock.Nuts.Id].Actual));
                var bolts = stock.Batch(stock.Bolts);
                // Receiving creates a batch whose identifier starts with "RSR-".
                Assert.Equal((10m, "RSR-"), (bolts.Quantity, bolts.BatchIdentifier.Substring(0, 4)));

                // Three of the ten bolts go back from the batch made by receiving.
                var returned = Return(Reloaded(order), lines[0], bolts, 3m);
                Assert.True(returned.Count == 0, string.Join(",", returned.Values) + Why);

                // 10 received minus 3 returned leaves 7 in the store and in the batch.
                Assert.Equal(7m, stock.Holding(Owner.ByLocation, stock.Location.Id)[stock.Bolts.Id].Actual);
                Assert.Equal(7m, stock.Batch(stock.Bolts).Quantity);
                // A return lowers the line's received quantity: bolts go from 10 to 7, and nuts
                // stay at 4.
                Assert.Equal(new[] { 7m, 4m }, Reloaded(order).GetOrderItems(true).Select(l => l.QuantityReceived));
                var history = SlStockAuditTrailCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = 10, OrderBy = "Id" },
                    SlStockAuditTrailCollection.Filter.ByItemLocationAndAccount, null, null, null, null, null, stock.Bolts.Id, stock.Location.Id, null);
                // The audit trail shows a running total: +10 gives 10, then a return of 3 gives 7.
                Assert.Equal(new[] { (Event.PurchaseOrderReceiving, 10m, 10m), (Event.PurchaseOrderReturn, 3m, 7m) }, history.Select(e => (e.Event, e.Quantity, e.TotalQuantity)));
                // The receive requisition's lines carry the order's supplier.
                Assert.All(new SlStockRequisition(history.First().StockRequisitionId.Value).GetRequisitionItems(true), line => Assert.Equal(order.SupplierId, line.SupplierId));
                var log = new StockQueueDocumentTransactionLogCollection();
                log.Load();
                // Each of the two requisitions left exactly one valid queue entry.
                Assert.Equal(2, log.Count(entry => history.Any(e => e.StockRequisitionId == entry.ObjectId) && entry.IsValid));
            }
        }

        [Fact]
        public void ReceivingIsRefusedToWhoeverMayNotMoveTheStoresStock()
        {
            var order = Ordered();
            var line = order.GetOrderItems(true).First().Id;
            // The buyer may receive the department's orders, but manages no stock.
            using (Purchasing.As(world.Buyer))
                Assert.Equal(Condition.HasNoInventoryRights, Receive(order, new Dictionary<int, decimal> { [line] = 2m })[0]);
            // Managing the stock is not enough without the right to add its requisitions.
            world.Buyer.UserPermissions.Add(new UserPermission { Id = 99, Operation = Permission.PermissionOperation.Manage, ObjectType = Permission.PermissionObjectType.StockInstance, AccessType = Permission.PermissionAccessType.All });
            using (Purchasing.As(world.Buyer))
                Assert.Equal(Condition.HasNoInventoryRights, Receive(Reloaded(order), new Dictionary<int, decimal> { [line] = 2m })[0]);

            // Neither refusal received anything: the line shows 0 and the store has no bolts row.
            Assert.Equal(0m, Reloaded(order).GetOrderItems(true).First().QuantityReceived);
            Assert.False(stock.Holding(Owner.ByLocation, stock.Location.Id).ContainsKey(stock.Bolts.Id));
        }

        [Fact]
        public void ReturnOfMoreThanTheStoreStillHoldsIsRefused()
        {
            var order = Ordered();
            Stores(world.Buyer);
            var line = order.GetOrderItems(true).First().Id;
            using (Purchasing.As(world.Buyer))
                Assert.Empty(Receive(order, new Dictionary<int, decimal> { [line] = 10m }));
            // Eight of the ten are written off.
            var writeOff = stock.New(SlStockRequisition.StockRequisitionType.WriteOff, (stock.Bolts, 8));
            var batch = stock.Batch(stock.Bolts);
            // The write-off is pointed at the batch made by receiving and its section.
            StockWorld.TakenFrom(writeOff, batch.Id, batch.LocationSectionId);
            Assert.Equal(SlStockRequisition.ApproveValidationResult.Authorize, stock.Load(stock.Approver, stock.Saved(stock.Requester, writeOff).Id).Approve(out _));

            using (Purchasing.As(world.Buyer))
                Assert.Equal(Condition.UnhandledException, Return(Reloaded(order), line, stock.Batch(stock.Bolts), 5m)[0]);

            // The failed return changed nothing: 2 stay in the store and the line still shows 10
            // received.
            Assert.Equal(2m, stock.Holding(Owner.ByLocation, stock.Location.Id)[stock.Bolts.Id].Actual);
            Assert.Equal(10m, Reloaded(order).GetOrderItems(true).First().QuantityReceived);
        }
    }
}
