using System;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Tests.Shared;
using Access = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionAccessType;
using ObjectType = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionObjectType;
using Operation = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionOperation;

namespace VelneNix.Tests.Orders
{
    /// <summary>
    /// The users of the orders' tests, saved through User.Save with unique e-mails and accounts of
    /// their own, holding the permissions a sign-in loads.
    /// </summary>
    internal static class People
    {
        static People()
        {
            SharedSettings.Use();
        }

        public static User Save(string firstName, params (Operation, ObjectType)[] grants)
        {
            // Each user spends from an account of their own, as SlUser.Create gives them.
            var account = new Account { Name = firstName + " " + Guid.NewGuid().ToString("N") };
            if (!account.Save())
                throw new InvalidOperationException("Account not saved");
            var user = Host.NewUser(firstName, "Tester", accountId: account.Id);
            var permissions = new UserPermissionCollection();
            int id = 1;
            foreach (var (operation, objectType) in grants)
                permissions.Add(new UserPermission { Id = id++, Operation = operation, ObjectType = objectType, AccessType = Access.All });
            user.UserPermissions = permissions;
            return user;
        }
    }
}
