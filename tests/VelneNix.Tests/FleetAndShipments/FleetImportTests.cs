/*
 * Saves vehicles with a licence and a mileage, archives one and checks that the vehicles view then
 * lists it only among the archived. A fuel-cost import is approved, and its rows are booked onto
 * the vehicles whose licences they name. The import must be forwarded before it can be approved,
 * and it is closed by the second approval the rule asks for. Both tests run signed in through the
 * instance field. The import test creates its own approval rule and soft-deletes it again in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer.Enums;
using VelneNix.Tests.Shared;
using Xunit;
using static VelneNix.Tests.FleetAndShipments.FleetData;

namespace VelneNix.Tests.FleetAndShipments
{
    /// <summary>
    /// Vehicles (SlFleetItem) saved with their licences and mileages, archived; a fuel-card
    /// import (SlFleetImport) forwarded, approved under the import rule and its rows imported
    /// onto the vehicles they name.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class FleetImportTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so every test runs
        /// signed in as Admin and the sign-in ends in Dispose.
        /// </summary>
        private readonly IDisposable signedIn = Host.SignIn(Admin);

        public void Dispose() => signedIn.Dispose();

        /// <summary>
        /// Adds one licence registered today and a mileage of 1200 covering the past month before
        /// the first save. The save must succeed, so callers get a stored Id.
        /// </summary>
        private static SlFleetItem NewVehicle(string licenseNumber)
        {
            var vehicle = new SlFleetItem { IsActive = true };
            vehicle.AddLicense(new SlFleetItemLicense { Number = licenseNumber, RegistrationDate = DateTime.UtcNow.Date });
            vehicle.AddMileage(new SlFleetItemMileage { Mileage = 1200m, FromDate = DateTime.UtcNow.Date.AddMonths(-1), UntilDate = DateTime.UtcNow.Date });
            Assert.Equal(SlFleetItem.ValidationResult.Success, vehicle.Save(out var messages));
            return vehicle;
        }

        /// <summary>
        /// Price is derived as cost / quantity, so 60 for 40 gives 1.5, and a zero quantity would
        /// throw DivideByZeroException. Each row gets its own TransactionId. licenseNumber is an
        /// object so a licence that matches no vehicle can be passed too.
        /// </summary>
        private static SlFleetItemFuelCost Fuel(object licenseNumber, decimal quantity, decimal cost) =>
            new SlFleetItemFuelCost { LicenseNumber = licenseNumber, TransactionId = Unique("tx"), Quantity = quantity, Cost = cost, Price = cost / quantity,
                TransactionDate = DateTime.UtcNow.Date, TransactionTime = DateTime.UtcNow, InputType = SlFleetItemFuelCost.FuelCostInputType.Import };

        [Fact]
        public void VehicleKeepsTheLinesAddedBeforeItsFirstSaveAndIsArchived()
        {
            ActAs(Admin);
            var number = Unique("LIC");
            var vehicle = NewVehicle(number);

            // A fresh object loaded by Id shows that the licence and mileage added before the
            // first save were stored with the vehicle.
            var loaded = new SlFleetItem(vehicle.Id);
            Assert.True(loaded.Load());
            Assert.Equal(new[] { number }, loaded.GetLicenses(true).Select(l => l.Number));
            Assert.Equal(new[] { 1200m }, loaded.GetMileages(true).Select(m => m.Mileage));

            Assert.Equal(SlFleetItem.ValidationResult.Success, loaded.Archive(out var messages));
            loaded = new SlFleetItem(vehicle.Id);
            Assert.True(loaded.Load());
            // Archiving clears IsActive and sets IsDeleted rather than removing the row.
            Assert.Equal((false, true), (loaded.IsActive, loaded.IsDeleted));

            // The vehicles view finds it by its licence only among the archived ones.
            IEnumerable<SlQvFleets> Find(bool includeArchived) => SlQvFleetsCollection.Load(new SlObjectCollectionDescriptor(), Admin.Id, null, null, null, null, null, null, null, null, number, includeArchived, null);
            // With no matching row the view's load yields null, not an empty sequence.
            Assert.Null(Find(false));
            Assert.Equal(new[] { (vehicle.Id, number) }, Find(true).Select(v => (v.FleetItemId, v.LicenseNumber)));
        }

        [Fact]
        public void FuelCardImportIsApprovedAndItsRowsLandOnTheVehicles()
        {
            ActAs(Admin);
            string van = Unique("VAN"), truck = Unique("TRK");
            var vehicles = new[] { NewVehicle(van), NewVehicle(truck) };
            // Needs two approvers. It is saved before the import so that the import's approvals
            // fall under it.
            var rule = new FleetImportApprovalRule { IsActive = true, NumberOfApproversRequired = 2, Threshold = 0m };
            Assert.True(rule.Save());
            try
            {
                var import = new SlFleetImport { Type = SlFleetImport.FleetImportType.FuelCost, SubType = SlFleetImport.FleetImportSubType.FuelCostDAS,
                    FileName = "fuel.csv", ImportDate = DateTime.UtcNow, RequestedById = Admin.Id, Status = SlFleetImport.FleetImportStatus.FleetImport };
                Assert.True(import.Save(out var messages), string.Join("; ", messages));

                // Approved only once it is forwarded, and authorised at the rule's second approval.
                Assert.Equal(SlFleetImport.ApproveValidationResult.StatusNotCorrect, import.Approve(out messages));
                Assert.True(import.Forward(out messages, "fuel for May", SlApprovalRule.ApprovalRuleType.Financial));
                Assert.Equal(SlFleetImport.ApproveValidationResult.Success, import.Approve(out messages));
                // Admin approves twice. The rule needs two approvals, so only this second one
                // closes the import.
                Assert.Equal(SlFleetImport.ApproveValidationResult.Success, import.Approve(out messages));
                Assert.Equal(SlFleetImport.FleetImportStatus.Closed, import.Status);

                // One row naming no vehicle stops the whole import.
                Assert.False(import.ImportData(out messages, out var invalidRows, new[] { Fuel(van, 40m, 60m), Fuel("NOPE", 10m, 15m) }));
                var invalid = Assert.Single(invalidRows);
                // The invalid row is reported by its 1-based position, 2 for the second of two
                // rows, as an Error.
                Assert.Equal((2, ImportErrorSeverity.Error), (invalid.Item1, invalid.Item2));
                Assert.Empty(new SlFleetItem(vehicles[0].Id).GetFuelCosts(true));

                // Three valid rows: 60 for the van, and 150 and 30 for the truck.
                Assert.True(import.ImportData(out messages, out invalidRows, new[] { Fuel(van, 40m, 60m), Fuel(truck, 100m, 150m), Fuel(truck, 20m, 30m) }));
                var loaded = new SlFleetImport(import.Id);
                Assert.True(loaded.Load());
                Assert.Equal(SlFleetImport.FleetImportStatus.Imported, loaded.Status);
                // Both approvals given earlier are stored with the import.
                Assert.Equal(2, loaded.GetApprovals(true).Count());
                var byNumber = new SlFleetImport(SlFleetImport.Filter.ByFleetImportNumber, loaded.ImportNumber);
                Assert.True(byNumber.Load());
                Assert.Equal(import.Id, byNumber.Id);
                loaded.AddRevisions(new[] { byNumber });
                Assert.Equal(new[] { import.Id }, loaded.GetRevisions().Select(r => r.Id));
                Assert.Equal(new[] { 60m }, new SlFleetItem(vehicles[0].Id).GetFuelCosts(true).Select(f => f.Cost));
                Assert.Equal(new[] { 30m, 150m }, new SlFleetItem(vehicles[1].Id).GetFuelCosts(true).Select(f => f.Cost).OrderBy(c => c));
                // Each fuel cost records the import's Id, as text, in its ImportNumber.
                Assert.All(new SlFleetItem(vehicles[1].Id).GetFuelCosts(true), f => Assert.Equal(import.Id.ToString(), f.ImportNumber));
                // The fuel-cost view lists the truck's purchases under its licence.
                var costs = SlQvFleetFuelCostsCollection.Load(new SlObjectCollectionDescriptor(), Admin.Id, null, null, null, null, null, null, truck, null, null, null, null, null, 0, false);
                Assert.Equal(new[] { (truck, 30m), (truck, 150m) }, costs.Select(c => (c.LicenseNumber, c.Cost)).OrderBy(c => c.Cost));

                // Someone without the import permission cannot decide on it.
                ActAs(NewUser("clerk"));
                // The clerk can still forward the import, but rejecting it needs the import
                // permission the clerk lacks.
                Assert.True(import.Forward(out messages, null, SlApprovalRule.ApprovalRuleType.Financial));
                Assert.Equal(SlFleetImport.ApproveValidationResult.HasNoApprovalRights, import.Reject(out messages, "no"));
                ActAs(Admin);
                Assert.Equal(SlFleetImport.ApproveValidationResult.Success, import.Reject(out messages, "imported twice"));
                var rejected = new SlFleetImport(import.Id);
                Assert.True(rejected.Load());
                // Admin's rejection sets both the status and RejectedById, even though the import
                // was already imported.
                Assert.Equal((SlFleetImport.FleetImportStatus.RejectedFleetImport, (int?)Admin.Id), (rejected.Status, rejected.RejectedById));
            }
            finally
            {
                // The try block may end acting as the clerk, so the rule is soft-deleted as Admin.
                // This keeps an active two-approver rule out of the other tests that share these
                // settings.
                ActAs(Admin);
                rule.IsDeleted = true;
                rule.Update();
            }
        }
    }
}
