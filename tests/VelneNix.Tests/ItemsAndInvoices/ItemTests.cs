/*
 * Tests items and their supplier items against the database. NewSupplier and NewItem create rows
 * and assert that creation succeeded. SupplierItemsOf reads an item's supplier items back, sorted
 * by price. Each test signs in with the rights its calls need before it touches data. xUnit builds
 * a fresh instance for every test, so the constructor runs before each one. The first test follows
 * one item through creation with two suppliers, a 0.25 price rise recorded in the price audit
 * trail, and archiving. The other tests check search by supplier and item, the fallback row for an
 * item with no supplier, and refusals.
 */
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Tests.Shared;
using Xunit;
using Operation = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionOperation;
using ObjectType = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionObjectType;

namespace VelneNix.Tests.ItemsAndInvoices
{
    /// <summary>
    /// Items with their supplier items through SlItem, on the database.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class ItemTests
    {
        /// <summary>
        /// Runs before every test, since xUnit creates a new instance of the class for each test
        /// method.
        /// </summary>
        public ItemTests() => Buyers.Use();

        /// <summary>
        /// The rights the tests sign in with before calling NewSupplier and NewItem: add and edit
        /// on items, add on suppliers.
        /// </summary>
        internal static readonly (Operation, ObjectType)[] ItemRights =
            { (Operation.Add, ObjectType.Item), (Operation.Edit, ObjectType.Item), (Operation.Add, ObjectType.Supplier) };

        internal static SlSupplier NewSupplier()
        {
            // Name and code both come from Buyers.Unique, so two calls in one test give suppliers
            // that the assertions can tell apart.
            var supplier = new SlSupplier { Name = Buyers.Unique("Acme"), Code = Buyers.Unique("AC") };
            Assert.Equal(SlSupplier.ValidationResult.Success, supplier.Create(out _));
            return supplier;
        }

        internal static SlItem NewItem(params SupplierItem[] supplierItems)
        {
            var item = new SlItem { Name = Buyers.Unique("Bolt"), Code = Buyers.Unique("B"), IsActive = true };
            // Each test-side SupplierItem is cast to SlSupplierItem. With no arguments an empty
            // sequence is added, and the item then gets the single "All Suppliers" row checked in
            // the last test.
            item.AddSupplierItems(supplierItems.Select(s => (SlSupplierItem)s));
            var result = item.Create(out var messages);
            // On failure, the assertion text carries the validation messages and what
            // Host.Log.Take returns, so the cause shows in the test output.
            Assert.True(result == SlItem.ValidationResult.Success, string.Join("\n", messages) + "\n" + Host.Log.Take());
            return item;
        }

        /// <summary>
        /// Reloads from the database and sorts by Price, so comparisons do not depend on stored
        /// order: 2.50 comes before 3.
        /// </summary>
        private static List<SupplierItem> SupplierItemsOf(int itemId) =>
            new SlItem(itemId).GetSupplierItems(reload: true).Select(s => (SupplierItem)s).OrderBy(s => s.Price).ToList();

        [Fact]
        public void ItemWithTwoSuppliersIsCreatedRepricedAndArchived()
        {
            Buyers.SignIn(ItemRights);
            SlSupplier acme = NewSupplier(), bolts = NewSupplier();
            var item = NewItem(new SupplierItem { SupplierId = acme.Id, Code = "AC-1", Price = 2.50m, UnitOfMeasure = "each" },
                new SupplierItem { SupplierId = bolts.Id, Code = "BO-1", Price = 3m, UnitOfMeasure = "box" });

            var stored = SupplierItemsOf(item.Id);
            Assert.Equal(new[] { (acme.Name, "AC-1", 2.50m, item.Name), (bolts.Name, "BO-1", 3m, item.Name) },
                stored.Select(s => (s.SupplierName, s.Code, s.Price.Value, s.ItemName)));

            // The supplier's view of its items gives Price as text, and 2.50m shows as "2.5".
            Assert.Equal(new[] { (item.Name, acme.Name, "2.5") }, new SlSupplier(acme.Id).GetItems(reload: true).Select(i => (i.Name, i.SupplierName, i.Price)));

            var loaded = new SlItem(item.Id);
            Assert.True(loaded.Load());
            loaded.Name += " M8";
            // Keeps each stored row's Id and raises its price by 0.25, so 2.50 becomes 2.75 and 3
            // becomes 3.25.
            var repriced = stored.Select(s => new SupplierItem(s.Id) { SupplierId = s.SupplierId, Code = s.Code, Price = s.Price + 0.25m, UnitOfMeasure = s.UnitOfMeasure, IsActive = true });
            // clear: true replaces the item's list with the repriced rows instead of adding them
            // beside the old ones.
            loaded.AddSupplierItems(repriced.Select(s => (SlSupplierItem)s), clear: true);
            Assert.Equal(SlItem.ValidationResult.Success, loaded.Update(out var messages));

            Assert.Equal(new[] { 2.75m, 3.25m }, SupplierItemsOf(item.Id).Select(s => s.Price.Value));
            var history = SlSupplierItemPriceAuditTrailCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = -1 },
                SlSupplierItemPriceAuditTrailCollection.Filter.ByItemCodeAndSupplier, item.Id, "AC-1", acme.Id);
            // The trail for AC-1 at this supplier lists the new price before the old one: 2.75,
            // then 2.50.
            Assert.Equal(new decimal?[] { 2.75m, 2.50m }, history.Select(h => h.Price));

            // Edit on items alone is enough for Archive to succeed.
            Buyers.SignIn((Operation.Edit, ObjectType.Item));
            Assert.Equal(SlItem.ValidationResult.Success, loaded.Archive(out messages));
            var archived = new SlItem(item.Id);
            Assert.True(archived.Load());
            // Archiving keeps the renamed name and sets IsDeleted true and IsActive false.
            Assert.Equal((item.Name + " M8", true, false), (archived.Name, archived.IsDeleted, archived.IsActive));
            // Archived supplier items leave the item's list and stay in the full one.
            Assert.Null(new SlItem(item.Id).GetSupplierItems(reload: true));
            var all = SlSupplierItemCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = -1 }, SlSupplierItemCollection.Filter.ByItem, item.Id);
            // Both archived supplier rows show the same flags as the item: deleted and inactive.
            Assert.Equal(new[] { (true, false), (true, false) }, all.Select(s => (SupplierItem)s).Select(s => (s.IsDeleted, s.IsActive)));
        }

        [Fact]
        public void SupplierItemsAreSearchedBySupplierAndItem()
        {
            Buyers.SignIn(ItemRights);
            var acme = NewSupplier();
            var bolt = NewItem(new SupplierItem { SupplierId = acme.Id, Code = "AC-1", Price = 2m, UnitOfMeasure = "each" });
            // A second item from the same supplier, which the search below must leave out.
            NewItem(new SupplierItem { SupplierId = acme.Id, Code = "AC-2", Price = 3m, UnitOfMeasure = "each" });
            // Filters on both acme.Id and bolt.Id, so only AC-1 matches even though AC-2 has the
            // same supplier. The ?. makes a null result fail the Equal rather than throw.
            var found = SlSupplierItemCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = -1 }, SlSupplierItemCollection.Filter.BySearchParameters,
                null, null, null, null, null, acme.Id, bolt.Id, null, false);
            Assert.Equal(new[] { "AC-1" }, found?.Select(s => ((SupplierItem)s).Code));
        }

        [Fact]
        public void ItemWithoutSupplierGoesToAllSuppliersAndIsRefusedWithoutTheRightOrUnderATakenName()
        {
            Buyers.SignIn(ItemRights);
            var item = NewItem();
            // An item created without supplier items gets one row, under "All Suppliers", carrying
            // the item's own code.
            Assert.Equal(new[] { ("All Suppliers", item.Code) }, SupplierItemsOf(item.Id).Select(s => (s.SupplierName, s.Code)));

            // The code differs but the name is taken, so Create reports NameMakerNotUnique with
            // its message key.
            var twin = new SlItem { Name = item.Name, Code = Buyers.Unique("B"), IsActive = true };
            Assert.Equal(SlItem.ValidationResult.NameMakerNotUnique, twin.Create(out var messages));
            Assert.Equal(new[] { "Item_NameMakerNotUnique_Message" }, messages);

            // With View only on items, both creating under a free name and archiving an existing
            // item return NoPermissions.
            Buyers.SignIn((Operation.View, ObjectType.Item));
            twin.Name = Buyers.Unique("Nut");
            Assert.Equal(SlItem.ValidationResult.NoPermissions, twin.Create(out messages));
            Assert.Equal(new[] { "Item_NoPermissions_Message" }, messages);
            Assert.Equal(SlItem.ValidationResult.NoPermissions, item.Archive(out messages));
        }
    }
}
