using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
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
    /// E5: stock requisitions of each kind through SlStockRequisition on the database, made and
    /// approved by users of a department with the stock room's approval rule, and the stock each
    /// one moves.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class StockRequisitionTests
    {
        private readonly StockWorld world = new StockWorld();

        private SlStockRequisition SavedAndAuthorised(Type type) => Authorised(world.New(type, (world.Bolts, 4), (world.Nuts, 6)));

        private SlStockRequisition Authorised(SlStockRequisition form)
        {
            var saved = world.Saved(world.Requester, form);
            var result = world.Load(world.Approver, saved.Id).Approve(out var messages);
            Assert.True(result == Result.Authorize, result + ": " + world.Report(messages));
            return world.Load(world.Approver, saved.Id);
        }

        [Fact]
        public void PersonalOrderAsksTheStoreForTheRequestersStock()
        {
            var requisition = SavedAndAuthorised(Type.Personal);

            Assert.Equal((Status.Unsent, Queue.Completed), (requisition.Status, requisition.StockQueueStatus));
            var mine = world.Holding(Owner.ByUser, world.Requester.Id);
            var store = world.Holding(Owner.ByLocation, world.Location.Id);
            Assert.Equal((0m, 4m, 0m), mine[world.Bolts.Id]);
            Assert.Equal((0m, 0m, 6m), store[world.Nuts.Id]);
        }

        [Fact]
        public void DepartmentOrderAsksTheStoreForTheDepartmentsStock()
        {
            var requisition = SavedAndAuthorised(Type.Department);

            Assert.Equal(Status.Unsent, requisition.Status);
            Assert.Equal((0m, 6m, 0m), world.Holding(Owner.ByDepartment, world.Department.Id)[world.Nuts.Id]);
            Assert.Equal((0m, 0m, 4m), world.Holding(Owner.ByLocation, world.Location.Id)[world.Bolts.Id]);
        }

        [Fact]
        public void MoveStockOrderAsksTheStoreForTheYardsStock()
        {
            var requisition = SavedAndAuthorised(Type.Location2Location);

            Assert.Equal(Status.Unsent, requisition.Status);
            Assert.Equal((0m, 4m, 0m), world.Holding(Owner.ByLocation, world.Yard.Id)[world.Bolts.Id]);
            Assert.Equal((0m, 0m, 4m), world.Holding(Owner.ByLocation, world.Location.Id)[world.Bolts.Id]);
        }

        [Fact]
        public void GoodsIntakePutsTheItemsInTheStore()
        {
            world.Intake();

            var store = world.Holding(Owner.ByLocation, world.Location.Id);
            Assert.Equal((40m, 0m, 0m), store[world.Bolts.Id]);
            Assert.Equal((60m, 0m, 0m), store[world.Nuts.Id]);
        }

        [Fact]
        public void WriteOffTakesTheItemsOutOfTheirBatch()
        {
            world.Intake();
            var bolts = world.Batch(world.Bolts);
            var writeOff = world.New(Type.WriteOff, (world.Bolts, 15));
            writeOff.GetRequisitionItems().Single().AddStockRequisitionItemDistribution(new SlStockRequisitionItemDistribution
            {
                LocationSectionId = bolts.LocationSectionId,
                StockItemDistribution = new SlStockItemStockRequisitionItemDistribution { StockItemDistributionId = bolts.Id },
            });
            var requisition = Authorised(writeOff);

            Assert.Equal((Status.Closed, Queue.Completed), (requisition.Status, requisition.StockQueueStatus));
            Assert.Equal((25m, 0m, 0m), world.Holding(Owner.ByLocation, world.Location.Id)[world.Bolts.Id]);
            Assert.Equal(25m, world.Batch(world.Bolts).Quantity);
        }
    }
}
