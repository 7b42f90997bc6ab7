using System;
using System.IO;
using System.Linq;
using System.Text;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.QueryObjectCollections;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.StorageManagers.Base;
using VelneNix.Tests.Shared;
using Xunit;
using static VelneNix.Tests.FleetAndShipments.FleetData;

namespace VelneNix.Tests.FleetAndShipments
{
    /// <summary>
    /// An asset saved with its serial number, owner and user, updated, given a document and
    /// archived (SlAssetItem on the database and the entity's file folder).
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class AssetItemTests : IDisposable
    {
        private readonly IDisposable signedIn = Host.SignIn(Admin);

        public void Dispose() => signedIn.Dispose();

        [Fact]
        public void AssetIsSavedWithItsOwnerAndUserGetsADocumentAndIsArchived()
        {
            ActAs(Admin);
            var department = NewDepartment();
            var team = new Department { Name = Unique("team"), Code = Unique("T"), CompanyId = department.CompanyId, ParentId = department.Id, IsActive = true };
            Assert.True(team.Save());
            var (owner, user) = (NewUser("owner"), NewUser("driver", departmentId: team.Id));
            var serial = Unique("SN");
            var asset = new SlAssetItem
            {
                IsActive = true, DepartmentName = department.Name,
                AssetItemInstanceInfo = new SlStockItemInstanceInfo { Identifier = serial, Information = "laptop", OperatorUserId = owner.Id },
                Ownership = new SlAssetOwnership { DepartmentId = department.Id, IsActive = true },
                Usage = new SlAssetUsage { UserId = user.Id, IsActive = true },
            };
            Assert.Equal(SlAssetItem.ValidationResult.Success, asset.Save(out var messages));

            var loaded = new SlAssetItem(asset.Id);
            Assert.True(loaded.Load());
            Assert.True(loaded.Ownership.Load() & loaded.Usage.Load() & loaded.AssetItemInstanceInfo.Load());
            Assert.Equal((department.Id, SlAssetOwnership.OwnershipType.Department), (loaded.Ownership.DepartmentId.Value, loaded.Ownership.Type));
            Assert.Equal((user.Id, serial), (loaded.Usage.UserId.Value, loaded.AssetItemInstanceInfo.Identifier));

            // The assets view finds it by its serial number, with its owner, user (and the parent of the
            // user's department) and operator.
            var view = Assert.Single(SlQvAssetsCollection.Load(new SlObjectCollectionDescriptor(), Admin.Id, null, null, null, null, serial, null, null, null, null, null, null, null, false));
            Assert.Equal((serial, department.Name, "driver Fleet"), (view.Identifier, view.OwnerDepartmentName, view.UsageUserFullName));
            Assert.Equal((department.Name, "owner Fleet"), (view.UserUsageParentDepartmentName, view.AssetOperator));

            // It is among the assets of the user who uses it.
            var mine = Assert.Single(SlQvAssetsMyCollection.Load(new SlObjectCollectionDescriptor(), user.Id, null, null, null, null, false));
            Assert.Equal((serial, "driver Fleet"), (mine.Identifier, mine.UserFullName));

            // The equipment search finds it by its serial number among the equipment its operator holds.
            var equipment = Assert.Single(SlQvStockItemInstanceInfoCollection.Load(new SlObjectCollectionDescriptor(), serial, false, owner.Id));
            Assert.Equal(serial, equipment.Identifier);

            // A new owner given to a saved asset is saved with it.
            loaded.Ownership = new SlAssetOwnership { UserId = owner.Id, IsActive = true };
            Assert.Equal(SlAssetItem.ValidationResult.Success, loaded.Save(out messages));
            loaded.DepartmentName = "Depot";
            Assert.Equal(SlAssetItem.ValidationResult.Success, loaded.Update("moved to the depot", out messages));
            var again = new SlAssetItem(asset.Id);
            Assert.True(again.Load() && again.Ownership.Load());
            Assert.Equal(("Depot", (int?)owner.Id, SlAssetOwnership.OwnershipType.User), (again.DepartmentName, again.Ownership.UserId, again.Ownership.Type));

            // A document of an allowed type is kept in the asset's folder; another type is refused.
            Assert.True(again.UploadDocument(new FileMetadata { FileName = "invoice.pdf", Bytes = Encoding.ASCII.GetBytes("%PDF-1.4") }, out messages));
            Assert.False(again.UploadDocument(new FileMetadata { FileName = "tool.exe", Bytes = new byte[] { 77, 90 } }, out messages));
            Assert.NotEmpty(messages);
            Assert.True(again.DownloadDocument("invoice.pdf", out var path, out messages));
            Assert.Equal("%PDF-1.4", File.ReadAllText(path));
            Assert.True(again.DeleteDocument("invoice.pdf", out messages));
            Assert.False(File.Exists(path));

            Assert.Equal(SlAssetItem.ValidationResult.Success, again.Archive(out messages));
            var archived = new SlAssetItem(asset.Id);
            Assert.True(archived.Load());
            Assert.True(archived.IsDeleted);
        }
    }
}
