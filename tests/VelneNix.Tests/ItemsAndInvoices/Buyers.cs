using System;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Tests.Shared;
using Xunit;
using Operation = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionOperation;
using ObjectType = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionObjectType;

namespace VelneNix.Tests.ItemsAndInvoices
{
    /// <summary>
    /// The users these tests act as (a user saved in the database with the rights given), behind
    /// the host setup.
    /// </summary>
    internal static class Buyers
    {
        /// <summary>
        /// Behind the host setup, with what the code logs kept in Host.Log for the failure messages.
        /// </summary>
        public static void Use()
        {
            SharedSettings.Use();
            ShUser.CurrentUser = new ShUser(1);
            StaticProxy.Logger = Host.Log;
        }

        /// <summary>
        /// A unique text, so rows of one run don't meet those of another.
        /// </summary>
        public static string Unique(string prefix) => prefix + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Makes the user the one the layers act for, as a host's sign-in does.
        /// </summary>
        public static void SignIn(User user) => Host.SignIn(user);

        /// <summary>
        /// Saves a user with a permission row for each right (all departments).
        /// </summary>
        public static User NewUser(params (Operation, ObjectType)[] rights)
        {
            var user = Host.NewUser("Bea", "Buyer");
            var permissions = new UserPermissionCollection();
            foreach (var (operation, objectType) in rights)
            {
                var permission = new UserPermission { UserId = user.Id, Operation = operation, ObjectType = objectType, AccessType = Permission.PermissionAccessType.All, IsActive = true };
                Assert.True(permission.Save());
                permissions.Add(permission);
            }
            user.UserPermissions = permissions;
            return user;
        }

        /// <summary>
        /// Saves a user with the rights given and signs it in.
        /// </summary>
        public static User SignIn(params (Operation, ObjectType)[] rights)
        {
            var user = NewUser(rights);
            SignIn(user);
            return user;
        }

        /// <summary>
        /// Whether a mail of the subject reached the address (as To, Cc or Bcc): the pickup folder
        /// holds the message, the e-mail audit trail its recipients. Waits a while, as mail is sent
        /// on a thread of its own.
        /// </summary>
        public static bool Mailed(string address, string subject)
        {
            return Mail.Where(message =>
            {
                if (message.Subject != subject)
                    return false;
                var sent = new EmailAuditTrail { Filter = EmailAuditTrail.FilterEnum.ByUniqueIdentifier };
                sent.Args = new object[] { Guid.Parse(System.Text.RegularExpressions.Regex.Match(message.Text, "POUniqueIdentifier: (\\S+)").Groups[1].Value) };
                return sent.Load() && sent.To.Contains(address);
            }).Any();
        }
    }
}
