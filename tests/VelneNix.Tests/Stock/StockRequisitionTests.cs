using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.User.Managers;
using VelneNix.Tests.FleetAndShipments;
using VelneNix.Tests.Shared;
using Xunit;
using Xunit.Abstractions;

namespace VelneNix.Tests.Stock
{
    [Collection(SharedSettingsCollection.Name)]
    public class StockRequisitionTests
    {
        private readonly ITestOutputHelper output;

        static StockRequisitionTests()
        {
            FleetData.ActAs(FleetData.Admin);
        }

        public StockRequisitionTests(ITestOutputHelper output) { this.output = output; }

        private sealed class CapturingLog : VelneNix.Shared.BusinessLayer.Interfaces.ILogger
        {
            public readonly List<string> Lines = new List<string>();
            public void LogDebug(string m) => Lines.Add(m);
            public void Log(Exception x) => Lines.Add(x.ToString());
            public void LogError(string m) => Lines.Add(m);
            public void LogError(Exception x) => Lines.Add(x.ToString());
            public void LogFatal(Exception x) => Lines.Add(x.ToString());
            public void LogFatal(string m) => Lines.Add(m);
            public void LogInfo(string m) => Lines.Add(m);
            public void LogWarning(string m) => Lines.Add(m);
        }

        [Fact]
        public void PersonalOrderIsSavedAndApproved()
        {
            var log = new CapturingLog();
            StaticProxy.Logger = log;
            try
            {
                var world = new StockWorld();
                FleetData.ActAs(world.Requester);
                var requisition = new SlStockRequisition(SlStockRequisition.StockRequisitionType.Personal)
                {
                    RequestedById = world.Requester.Id,
                    SupplyLocationId = world.Location.Id,
                    DepartmentId = world.Department.Id,
                    DeliveryDate = DateTime.UtcNow.AddDays(3),
                    ReasonId = world.Reason.Id,
                    Type = SlStockRequisition.StockRequisitionType.Personal,
                };
                requisition.AddRequisitionItem(world.Line(world.Bolts, 4));
                requisition.AddRequisitionItem(world.Line(world.Nuts, 6));
                var saved = requisition.Save(out var messages);
                Assert.True(saved, string.Join("|", messages ?? new List<string>()) + string.Join("\n", log.Lines));
                FleetData.ActAs(world.Approver);
                var loaded = new SlStockRequisition(requisition.Id);
                Assert.True(loaded.Load());
                var result = loaded.Approve(out messages);
                Assert.True(result == SlStockRequisition.ApproveValidationResult.Authorize, result + string.Join("|", messages ?? new List<string>()) + string.Join("\n", log.Lines));
            }
            finally
            {
                if (log.Lines.Count > 0) output.WriteLine(log.Lines.Count + " logged");
            }
        }
    }
}
