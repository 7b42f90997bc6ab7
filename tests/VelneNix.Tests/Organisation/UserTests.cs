using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Tests.Shared;
using Xunit;
using static VelneNix.Tests.Organisation.Organisation;
using Access = VelneNix.Enterprise.ServiceLayer.Objects.SlPermission.PermissionAccessType;
using Operation = VelneNix.Enterprise.ServiceLayer.Objects.SlPermission.PermissionOperation;
using ObjectType = VelneNix.Enterprise.ServiceLayer.Objects.SlPermission.PermissionObjectType;

namespace VelneNix.Tests.Organisation
{
    /// <summary>
    /// E1: users added, changed and archived through SlUser on the database, as the system user
    /// and as users with or without the rights the calls check.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class UserTests : IClassFixture<Organisation>
    {
        private readonly Organisation org;

        public UserTests(Organisation org)
        {
            this.org = org;
            As(org.System);
        }

        [Fact]
        public void UpdateStoresGroupPermissionsAndLimitsByDepartment()
        {
            var sales = org.NewDepartment("Sales", 5000);
            var stores = org.NewDepartment("Stores", 3000);
            var buyers = new SlGroup { Name = "Buyers " + org.Tag, IsActive = true };
            Ok(buyers.Create(out var messages), messages);
            var ann = org.NewUser("ann", sales.Id);

            var user = new SlUser(ann.Id);
            Assert.True(user.Load());
            user.GroupId = buyers.Id;
            var onBehalf = new SlUserPermission { Permission = Permission(Operation.Add, ObjectType.PurchaseOrderInstance, Access.SpecificSubset) };
            onBehalf.AddUserPermissionDepartment(new SlUserPermissionDepartment { DepartmentId = stores.Id });
            user.AddUserPermission(onBehalf);
            user.AddUserPermission(new SlUserPermission { Permission = Permission(Operation.View, ObjectType.User, Access.All) });
            user.AddUserLimitByDepartment(new SlUserLimitByDepartment { DepartmentId = stores.Id, TransactionLimit = 250, PeriodicLimit = 1000, IsActive = true });
            Ok(user.Update(out messages), messages);

            var stored = new SlUser(ann.Id);
            Assert.True(stored.Load());
            Assert.Equal(("Buyers " + org.Tag, "Sales " + org.Tag), (stored.GroupName, stored.DepartmentName));
            Assert.Equal(new[] { (Operation.Add, ObjectType.PurchaseOrderInstance, Access.SpecificSubset), (Operation.View, ObjectType.User, Access.All) },
                stored.GetUserPermissions(true).Select(p => (p.Operation, p.ObjectType, p.AccessType)).OrderBy(p => p.Item1));
            Assert.Equal(new[] { "Stores " + org.Tag }, stored.GetUserPermissionDepartments(true).Select(d => d.DepartmentName));
            Assert.True(stored.CanOrderOnBehalfByDepartment(stores.Id) && !stored.CanOrderOnBehalfByDepartment(sales.Id));
            Assert.Equal(new[] { (stores.Id, 250m, 1000m) }, stored.GetUserLimitByDepartments(true).Select(l => (l.DepartmentId, l.TransactionLimit, l.PeriodicLimit)));
        }
    }
}
