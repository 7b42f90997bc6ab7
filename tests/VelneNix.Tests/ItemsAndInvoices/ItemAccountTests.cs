/*
 * Tests the item account tree against the database: accounts are created (optionally under a
 * parent), listed with indentation by depth, renamed, made operator-available and archived, and
 * refused for a duplicate name or a missing edit right. Each test signs in with only the rights it
 * names. Accounts are made under unique names through NewAccount and read back through Listed,
 * which keeps only the ids of interest so that rows from other runs don't change the result.
 */
using System.Linq;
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
    /// The item account tree through SlItemAccount, on the database.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class ItemAccountTests
    {
        /// <summary>
        /// xUnit builds a new instance for every fact, so this runs before each test in the class.
        /// </summary>
        public ItemAccountTests() => Buyers.Use();

        /// <summary>
        /// Creating and asserting success in one step stops the test at a failed Create, instead of
        /// letting an unsaved account reach later calls.
        /// </summary>
        private static SlItemAccount NewAccount(string name, int? parentId = null)
        {
            var account = new SlItemAccount { Name = name, ParentId = parentId, IsActive = true };
            Assert.Equal(SlItemAccount.ValidationResult.Success, account.Create(out _));
            return account;
        }

        /// <summary>
        /// Page 1 with RowsPerPage -1 lists the valid accounts unpaged, and the id filter keeps
        /// this test's rows. Each row becomes (indented name, level, parent name), so a whole tree
        /// compares as one ordered array.
        /// </summary>
        private static (string, int, string)[] Listed(params int[] ids) =>
            SlItemAccountCollection.Load(new SlObjectCollectionDescriptor { PageNumber = 1, RowsPerPage = -1 }, SlItemAccountCollection.Filter.AllValid)
                .Where(a => ids.Contains(a.Id)).Select(a => (a.NameWithLevelIndentation, a.Level, a.ParentItemAccountName)).ToArray();

        [Fact]
        public void AccountTreeIsCreatedRenamedAndArchived()
        {
            Buyers.SignIn((Operation.Add, ObjectType.ItemAccount), (Operation.Edit, ObjectType.ItemAccount));
            var tools = NewAccount(Buyers.Unique("Tools"));
            var drills = NewAccount(Buyers.Unique("Drills"), tools.Id);
            // A root is listed at level 0 with its bare name and no parent. A child is at level 1
            // with one "--- " prefix and its parent's name.
            Assert.Equal(new[] { (tools.Name, 0, (string)null), ("--- " + drills.Name, 1, tools.Name) }, Listed(tools.Id, drills.Id));
            Assert.Equal(new[] { "--- " + drills.Name }, SlItemAccountCollection.Load(new SlObjectCollectionDescriptor(),
                SlItemAccountCollection.Filter.ByIdCollection, drills.Id.ToString()).Select(a => a.NameWithLevelIndentation));

            var loaded = new SlItemAccount(drills.Id);
            Assert.True(loaded.Load());
            Assert.Equal("--- " + drills.Name, loaded.NameWithLevelIndentation);
            // The rename goes through a freshly loaded copy, so the listing below proves that
            // Update stored it and kept the parent.
            loaded.Name += " and drivers";
            loaded.IsOperatorAvailable = true;
            Assert.Equal(SlItemAccount.ValidationResult.Success, loaded.Update(out _));
            Assert.Equal(new[] { (tools.Name, 0, (string)null), ("--- " + drills.Name + " and drivers", 1, tools.Name) }, Listed(tools.Id, drills.Id));
            // Holds whatever else is in the database, because the update above made this account
            // operator-available.
            Assert.True(SlItemAccount.AtLeastOneOperatorExists);

            Assert.Equal(SlItemAccount.ValidationResult.Success, loaded.Archive(out _));
            // The archived child drops out of the AllValid listing while its parent stays.
            Assert.Equal(new[] { (tools.Name, 0, (string)null) }, Listed(tools.Id, drills.Id));
        }

        [Fact]
        public void AccountIsRefusedWithoutTheRightOrUnderATakenName()
        {
            Buyers.SignIn((Operation.Add, ObjectType.ItemAccount));
            var taken = NewAccount(Buyers.Unique("Fasteners"));
            var again = new SlItemAccount { Name = taken.Name };
            Assert.Equal(SlItemAccount.ValidationResult.NameNotUnique, again.Create(out var messages));
            Assert.Equal(new[] { "ItemAccount_NameNotUnique_Message" }, messages);

            // Only the Add right was granted, so updating an existing account is refused for
            // permission with its own message key.
            Assert.Equal(SlItemAccount.ValidationResult.NoPermission, taken.Update(out messages));
            Assert.Equal(new[] { "ItemAccount_NoPermissions_Message" }, messages);
        }
    }
}
