/*
 * Takes one shipment through its life on the database: built in memory with item distributions and
 * a package with one activity, then created, listed, sent, received in two receivings and
 * archived. After each change the test reloads by id, so assertions see what was stored rather
 * than the in-memory object. Updates and receivings go through the loaded copy, whose
 * distributions carry the database ids that receiving lines refer to.
 */
using System;
using System.Linq;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.QueryObjectCollections;
using VelneNix.Enterprise.ServiceLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Tests.Shared;
using Xunit;
using static VelneNix.Tests.FleetAndShipments.FleetData;

namespace VelneNix.Tests.FleetAndShipments
{
    /// <summary>
    /// A shipment created with its distributions and packages, sent, received in two
    /// receivings and archived (SlShipment, SlShipmentReceiving on the database).
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class ShipmentTests : IDisposable
    {
        /// <summary>
        /// Signed in as Admin for the life of each test instance and undone in Dispose.
        /// </summary>
        private readonly IDisposable signedIn = Host.SignIn(Admin);

        public void Dispose() => signedIn.Dispose();

        /// <summary>
        /// A shipped line whose code is the name upper-cased and whose transfer number is unique on
        /// every call, so lines of separate runs never clash.
        /// </summary>
        private static SlShipmentItemDistribution Line(string item, decimal sent) =>
            new SlShipmentItemDistribution { ItemName = item, ItemCode = item.ToUpperInvariant(), QuantitySent = sent, IsShipped = true, TransferNumber = Unique("T"), TransferDate = DateTime.UtcNow };

        /// <summary>
        /// Reads a fresh copy by id and fails the test at once if the row cannot be loaded.
        /// </summary>
        private static SlShipment Reload(SlShipment shipment)
        {
            var loaded = new SlShipment(shipment.Id);
            Assert.True(loaded.Load());
            return loaded;
        }

        [Fact]
        public void ShipmentIsCreatedSentReceivedInPartsAndArchived()
        {
            ActAs(Admin);
            var track = Unique("1Z");
            var shipment = new SlShipment { ShipmentTrackNumber = track, ShipmentNumber = Unique("SH"), ShipmentProvider = SlShipment.ShipmentDeliveryProvider.UPS,
                ShipmentStatus = SlShipment.Status.InCreation, ShipmentDate = DateTime.UtcNow.Date };
            // A line taken off again before the shipment is created is not shipped.
            var dropped = Line("mirror", 1m);
            // The line is added and removed again before Create, so only tyres and wipers should
            // be stored.
            shipment.AddShipmentItemDistribution(dropped);
            shipment.RemoveShipmentItemDistribution(dropped);
            shipment.AddShipmentItemDistribution(Line("tyres", 4m));
            shipment.AddShipmentItemDistribution(Line("wipers", 2m));
            var package = new SlShipmentPackage { PackageWeight = "12.5", PackageWeightUOM = "kg" };
            package.AddShipmentPackageActivity(new SlShipmentPackageActivity { ActivityStatusCode = "P", ActivityStatusDescription = "Picked up", ActivityDate = DateTime.UtcNow });
            shipment.AddShipmentPackage(package);
            // Create stores the shipment with its two remaining lines and the package with its
            // activity; any validation text lands in messages.
            Assert.Equal(SlShipment.ValidationResult.Success, shipment.Create(out var messages));

            var loaded = Reload(shipment);
            // Sorting by name puts tyres first and wipers second. The receivings below rely on
            // that index order, with lines[0] for the tyres and lines[1] for the wipers.
            var lines = loaded.GetShipmentItemDistributions(true).OrderBy(d => d.ItemName).ToList();
            Assert.Equal(new[] { ("tyres", 4m), ("wipers", 2m) }, lines.Select(d => (d.ItemName, d.QuantitySent)));
            var packageRead = Assert.Single(loaded.GetShipmentPackages(true));
            Assert.Equal(("12.5", "Picked up"), (packageRead.PackageWeight, Assert.Single(packageRead.GetShipmentPackageActivities(true)).ActivityStatusDescription));

            // The shipments view shows it with its package's latest activity, for its carrier only.
            var activityId = packageRead.GetShipmentPackageActivities(true).Single().Id;
            // The view is filtered by carrier and a from-to range of today. The shipment's row
            // pairs it with its package id and that package's single activity id.
            var view = SlQvStockRoomShipmentCollection.Load(new SlObjectCollectionDescriptor(), SlShipment.ShipmentDeliveryProvider.UPS, DateTime.UtcNow.Date, DateTime.UtcNow.Date);
            Assert.Equal(new[] { (packageRead.Id, (int?)activityId) }, view.Where(v => v.ShipmentId == shipment.Id).Select(v => (v.ShipmentPackageId.Value, v.ShipmentPackageActivityId)));
            // The query for the other carrier passes no dates and may return null, hence the
            // fallback to an empty sequence.
            Assert.DoesNotContain(SlQvStockRoomShipmentCollection.Load(new SlObjectCollectionDescriptor(), SlShipment.ShipmentDeliveryProvider.FedEx, null, null) ?? Enumerable.Empty<SlQvStockRoomShipment>(), v => v.ShipmentId == shipment.Id);

            // Another shipment cannot go under the same track number.
            Assert.Equal(SlShipment.ValidationResult.ShipmentTrackNumberNotUnique, new SlShipment { ShipmentTrackNumber = track, ShipmentStatus = SlShipment.Status.InCreation }.Create(out messages));

            // The loaded copy is moved to Sent through Update before anything is received against
            // it.
            loaded.ShipmentStatus = SlShipment.Status.Sent;
            Assert.Equal(SlShipment.ValidationResult.Success, loaded.Update(out messages));

            // The tyres come first, the wipers later.
            Receive(loaded, (lines[0], 4m));
            // After the tyres alone, one of the two lines is fully received, so the stored status
            // is PartiallyReceived.
            Assert.Equal(SlShipment.Status.PartiallyReceived, Reload(shipment).ShipmentStatus);
            var second = Receive(loaded, (lines[1], 2m));
            loaded = Reload(shipment);
            // The wipers complete the last line, so the status becomes FullyReceived and the
            // shipment points at this latest receiving.
            Assert.Equal((SlShipment.Status.FullyReceived, (int?)second.Id), (loaded.ShipmentStatus, loaded.ShipmentReceivingId));
            Assert.All(loaded.GetShipmentItemDistributions(true), d => Assert.Equal(d.QuantitySent, d.QuantityReceived));
            var receiving = new SlShipmentReceiving(second.Id);
            Assert.True(receiving.Load());
            // The second receiving is numbered 2 and holds just the wipers line with quantity 2.
            Assert.Equal((2, 2m), (receiving.ReceivingNumber, Assert.Single(receiving.GetShipmentReceivingDistributions(true)).Quantity));

            // Archiving a fully received shipment stores the status Historic.
            Assert.Equal(SlShipment.ValidationResult.Success, loaded.Archive(out messages));
            Assert.Equal(SlShipment.Status.Historic, Reload(shipment).ShipmentStatus);
        }

        /// <summary>
        /// Builds one receiving against the shipment with a distribution for each (line, quantity)
        /// pair and saves it. If the save fails, the joined validation messages become the failure
        /// text. Each line must come from a loaded shipment so its Id is set.
        /// </summary>
        private static SlShipmentReceiving Receive(SlShipment shipment, params (SlShipmentItemDistribution line, decimal quantity)[] received)
        {
            var receiving = new SlShipmentReceiving(shipment) { ReceivingDate = DateTime.UtcNow };
            foreach (var (line, quantity) in received)
                receiving.AddShipmentReceivingDistribution(new SlShipmentReceivingDistribution { ShipmentItemDistributionId = line.Id, Quantity = quantity });
            Assert.True(receiving.Save(out var messages), string.Join("; ", messages));
            return receiving;
        }
    }
}
