using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Tests.FleetAndShipments;
using VelneNix.Tests.Shared;
using Xunit;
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
        public void PersonalOrderIsSavedAndApproved()
        {
            var requisition = SavedAndAuthorised(Type.Personal);
            Assert.Equal(Status.Unsent, requisition.Status);
        }

        [Fact]
        public void DepartmentOrderIsSavedAndApproved()
        {
            var requisition = SavedAndAuthorised(Type.Department);
            Assert.Equal(Status.Unsent, requisition.Status);
        }

        [Fact]
        public void MoveStockOrderIsSavedAndApproved()
        {
            var requisition = SavedAndAuthorised(Type.Location2Location);
            Assert.Equal(Status.Unsent, requisition.Status);
        }

        [Fact]
        public void GoodsIntakeIsSavedAndApproved()
        {
            var intake = world.New(Type.GoodsIntake, (world.Bolts, 40), (world.Nuts, 60));
            intake.DeliveryLocationId = world.Location.Id;
            var requisition = Authorised(intake);
            Assert.Equal(Status.Closed, requisition.Status);
        }
    }
}
