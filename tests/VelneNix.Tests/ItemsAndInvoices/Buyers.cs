using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Managers;
using VelneNix.Shared.BusinessLayer.Cache.Providers;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.User.Managers;
using VelneNix.Tests.Shared;
using Xunit;
using Operation = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionOperation;
using ObjectType = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionObjectType;

namespace VelneNix.Tests.ItemsAndInvoices
{
    /// <summary>
    /// The host setup these tests run behind (the settings folders of SharedSettings, StaticProxy's
    /// services) and the users they act as: a user saved in the database with the rights given.
    /// </summary>
    internal static class Buyers
    {
        static Buyers()
        {
            // Mail goes to the pickup folder of NotifyHost's e-mail settings.
            VelneNix.Tests.NotificationsAndReports.NotifyHost.Use();
            // The enterprise module's settings, as a host ships them (its defaults).
            var moduleSettings = Path.Combine(SharedSettings.ClientFolder, "ModuleSettings.config");
            if (!File.Exists(moduleSettings)) File.WriteAllText(moduleSettings, "<ModuleSettings><ApplicationSettings /></ModuleSettings>");
        }

        /// <summary>
        /// Puts back what these tests run behind, which other test classes of the process set
        /// their own way: StaticProxy's services and the containers of user-defined fields.
        /// </summary>
        public static void Use()
        {
            ShUser.CurrentUser = new ShUser(1);
            StaticProxy.UserManager = new DefaultUserManager();
            StaticProxy.Logger = Log;
            StaticProxy.EmailManager = StaticProxy.EmailManager ?? new VelneNix.Shared.ServiceLayer.Email.EnterpriseEmailManager();
            StaticProxy.AttributeManager = new DefaultAttributeManager(new DefaultMemoryCacheProvider(), null, new DefaultAttributeContainerManager());
            // Items and invoices carry user-defined fields (Item.Create stores an item's, an
            // invoice's mail prints them).
            var containers = ShConfigurationManager.Instance.Attributes.Containers;
            containers.Definitions = containers.Definitions ?? new List<ShAttributeContainerDefinition>();
            foreach (var type in new[] { typeof(Item), typeof(Invoice) })
                if (!containers.Definitions.Any(c => c.IsActive && c.FullTypeName == type.FullName))
                    containers.Definitions.Add(new ShAttributeContainerDefinition { Name = type.Name, FullTypeName = type.FullName, IsActive = true });
            // Files go under a root folder.
            if (ShPathSettings.Instance.Folders == null || !ShPathSettings.Instance.Folders.Any(f => f.Name == "RootPath"))
            {
                File.WriteAllText(Path.Combine(SharedSettings.ClientFolder, "Path.config"), "<Path><Folders><Folder Name=\"RootPath\" Path=\"" + Path.Combine(SharedSettings.Root, "files") + "\" /></Folders></Path>");
                ShPathSettings.Instance.LastCheck = DateTime.UtcNow.AddMinutes(-10);
            }
        }

        /// <summary>The errors the code logged, newest last.</summary>
        public static readonly Logger Log = new Logger();

        public sealed class Logger : VelneNix.Shared.BusinessLayer.Interfaces.ILogger
        {
            public readonly System.Collections.Generic.List<string> Errors = new System.Collections.Generic.List<string>();
            public void Log(Exception x) => Errors.Add(x.GetType().Name + ": " + x.Message + " " + string.Join(" < ", (x.StackTrace ?? "").Split('\n').Where(l => l.Contains("VelneNix.Enterprise")).Select(l => l.Trim().Split(' ')[1]).Take(4)));
            public void LogError(Exception x) => Log(x);
            public void LogFatal(Exception x) => Log(x);
            public void LogError(string message) => Errors.Add(message);
            public void LogFatal(string message) => Errors.Add(message);
            public void LogDebug(string message) { }
            public void LogInfo(string message) { }
            public void LogWarning(string message) { }
        }

        /// <summary>
        /// A unique text, so rows of one run don't meet those of another.
        /// </summary>
        public static string Unique(string prefix) => prefix + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Makes the user the one the layers act for, as a host's sign-in does.
        /// </summary>
        public static void SignIn(User user)
        {
            User.currentUser = user;
            ShUser.CurrentUser = user;
        }

        /// <summary>
        /// Saves a user with a permission row for each right (all departments).
        /// </summary>
        public static User NewUser(params (Operation, ObjectType)[] rights)
        {
            var user = new User { Email = Unique("buyer") + "@example.com", FirstName = "Bea", LastName = "Buyer", IsActive = true };
            Assert.True(user.Save());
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
            for (int i = 0; i < 100; i++)
            {
                foreach (var text in Directory.GetFiles(VelneNix.Tests.NotificationsAndReports.NotifyHost.PickupFolder, "*.eml").Select(File.ReadAllText).Where(t => t.Contains("Subject: " + subject)))
                {
                    var sent = new EmailAuditTrail { Filter = EmailAuditTrail.FilterEnum.ByUniqueIdentifier };
                    sent.Args = new object[] { Guid.Parse(System.Text.RegularExpressions.Regex.Match(text, "POUniqueIdentifier: (\\S+)").Groups[1].Value) };
                    if (sent.Load() && sent.To.Contains(address))
                        return true;
                }
                System.Threading.Thread.Sleep(100);
            }
            return false;
        }
    }
}
