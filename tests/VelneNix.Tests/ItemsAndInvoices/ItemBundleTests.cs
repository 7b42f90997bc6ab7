/*
 * Tests purchase bundles of supplier items against the database. A bundle is created, read back
 * with its supplier and lines, cut down to one line, and archived; a bundle is also refused for a
 * duplicate name or a missing right. Items come from ItemTests, each with a single supplier item,
 * and Line turns an item into the bundle line that points at it. Along the way the test checks
 * that an item held by a bundle can't be archived until the bundle drops it.
 */
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Tests.Shared;
using Xunit;
using Operation = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionOperation;
using ObjectType = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionObjectType;

namespace VelneNix.Tests.ItemsAndInvoices
{
    /// <summary>
    /// Bundles of supplier items through SlItemBundle, and the items they hold, on the database.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class ItemBundleTests
    {
        public ItemBundleTests() => Buyers.Use();

        /// <summary>
        /// Reloads the item's supplier items and requires exactly one, so Single throws when there
        /// are none or several. The line pairs the item's id with that supplier item's id.
        /// </summary>
        private static SlItemBundleItemSupplierItem Line(SlItem item) =>
            new SlItemBundleItemSupplierItem { ItemId = item.Id, SupplierItemId = new SlItem(item.Id).GetSupplierItems(reload: true).Single().Id };

        [Fact]
        public void BundleIsCreatedCutDownAndArchivedAndHoldsItsItemsMeanwhile()
        {
            // The item rights from ItemTests let items be made and archived, and the add and edit
            // rights on bundles let the bundle be created and updated.
            Buyers.SignIn(ItemTests.ItemRights.Concat(new[] { (Operation.Add, ObjectType.ItemBundle), (Operation.Edit, ObjectType.ItemBundle) }).ToArray());
            var supplier = ItemTests.NewSupplier();
            SlItem drill = ItemTests.NewItem(new SupplierItem { SupplierId = supplier.Id, Code = "D-1", Price = 90m }),
                bits = ItemTests.NewItem(new SupplierItem { SupplierId = supplier.Id, Code = "D-2", Price = 12m });
            var bundle = new SlItemBundle { Name = Buyers.Unique("Drill kit"), SupplierId = supplier.Id, IsActive = true, Type = SlItemBundle.ItemBundleType.PurchaseItemBundle };
            bundle.AddItemBundleItemSupplierItem(new[] { Line(drill), Line(bits) });
            Assert.Equal(SlItemBundle.ValidationResult.Success, bundle.Create(out var messages));

            var loaded = new SlItemBundle(bundle.Id);
            Assert.True(loaded.Load());
            Assert.Equal((supplier.Name, supplier.Code), (loaded.SupplierName, loaded.SupplierCode));
            var lines = loaded.GetItemBundleItemSupplierItem(reload: true).ToList();
            // The comparison is order-sensitive: lines are expected in the order they were added.
            Assert.Equal(new[] { drill.Name, bits.Name }, lines.Select(l => l.ItemName));

            // An item a bundle holds stays active.
            Assert.Equal(SlItem.ValidationResult.Error, bits.Archive(out messages));
            Assert.Equal(new[] { "Item_ValidationArchived_ErrorMessage" }, messages);

            loaded.Name += " (drill only)";
            // With clear: true the bundle's lines are replaced by the given ones, leaving only the
            // drill's line, as the reload below confirms.
            loaded.AddItemBundleItemSupplierItem(lines.Where(l => l.ItemId == drill.Id), clear: true);
            Assert.Equal(SlItemBundle.ValidationResult.Success, loaded.Update(out messages));
            var cut = new SlItemBundle(bundle.Id);
            Assert.True(cut.Load());
            Assert.Equal(bundle.Name + " (drill only)", cut.Name);
            Assert.Equal(new[] { drill.Name }, cut.GetItemBundleItemSupplierItem(reload: true).Select(l => l.ItemName));
            // With its line gone from the bundle, the archive that failed above now succeeds.
            Assert.Equal(SlItem.ValidationResult.Success, bits.Archive(out messages));

            Assert.Equal(SlItemBundle.ValidationResult.Success, cut.Archive(out messages));
            // The drill's line is still in the archived bundle, yet archiving it succeeds, so an
            // archived bundle no longer keeps its items active.
            Assert.Equal(SlItem.ValidationResult.Success, drill.Archive(out messages));
            // Archive leaves the row loadable, marked deleted and inactive, rather than removing
            // it.
            Assert.True(new SlItemBundle(bundle.Id) is var archived && archived.Load() && archived.IsDelete && !archived.IsActive);
        }

        [Fact]
        public void BundleIsRefusedUnderATakenNameOrWithoutTheRight()
        {
            Buyers.SignIn((Operation.Add, ObjectType.ItemBundle));
            var bundle = new SlItemBundle { Name = Buyers.Unique("Kit"), IsActive = true };
            Assert.Equal(SlItemBundle.ValidationResult.Success, bundle.Create(out _));
            var twin = new SlItemBundle { Name = bundle.Name, IsActive = true };
            Assert.Equal(SlItemBundle.ValidationResult.NameNotUnique, twin.Create(out var messages));
            Assert.Equal(new[] { "ItemBundle_NameNotUnique_Message" }, messages);
            // Only the Add right was granted, so archiving is refused; this enum's value is
            // NoPermissions.
            Assert.Equal(SlItemBundle.ValidationResult.NoPermissions, bundle.Archive(out messages));
        }
    }
}
