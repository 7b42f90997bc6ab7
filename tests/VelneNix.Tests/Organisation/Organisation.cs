using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Managers;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Cache.Providers;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.User.Managers;
using VelneNix.Shared.ServiceLayer.Email;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Tests.NotificationsAndReports;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Tests.Shared;
using Xunit;

namespace VelneNix.Tests.Organisation
{
    /// <summary>
    /// What the organisation's tests start from, in the database: a system user (the one a new
    /// installation signs in with) who gives the main company its seats through SlCompany, as an
    /// administrator does. The rows are kept under names of their own (Tag); the main company stops
    /// being the main one when the tests are done, so tests that count on there being none still can.
    /// </summary>
    public sealed class Organisation : IDisposable
    {
        public readonly string Tag = Guid.NewGuid().ToString("N").Substring(0, 8);
        public readonly User System;
        public readonly SlCompany MainCompany;
        private readonly bool madeMainCompany;
        private readonly int? previousMaxUsers;

        static Organisation()
        {
            SharedSettings.Use();
            // Mail to the pickup folder of the e-mail settings, and the audit trail switches.
            NotifyHost.Use();
            // The entities that carry user-defined fields, and the enterprise modules' settings (defaults).
            Write(SharedSettings.ApplicationFolder, "Attribute.config", "<Attributes><AttributeContainers><Definitions>"
                + "<Definition Name=\"Item\" Active=\"true\"><Type>VelneNix.Enterprise.BusinessLayer.Objects.Item</Type></Definition>"
                + "<Definition Name=\"Supplier\" Active=\"true\"><Type>VelneNix.Enterprise.BusinessLayer.Objects.Supplier</Type></Definition>"
                + "</Definitions></AttributeContainers></Attributes>");
            Write(SharedSettings.ClientFolder, "ModuleSettings.config", "<ModuleSettings><ApplicationSettings /></ModuleSettings>");
        }

        private static void Write(string path, string fileName, string content)
        {
            path = Path.Combine(path, fileName);
            if (!File.Exists(path))
                File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + content);
        }

        public static readonly RecordingLogger Log = new RecordingLogger();

        public Organisation()
        {
            System = new User { Email = $"system.{Tag}@example.org", FirstName = "System", IsSystem = true, IsActive = true };
            As(System);
            Assert.True(System.Save());

            int active = 0, max = 0;
            User.GetUsersCount(ref active, ref max);
            var main = new Company(Company.Filter.ByMainCompany);
            if (main.Load())
            {
                MainCompany = main;
                previousMaxUsers = main.MaxUsers;
            }
            else
            {
                MainCompany = new SlCompany { Name = "Main " + Tag, Code = "M" + Tag, IsActive = true, IsMainCompany = true };
                madeMainCompany = true;
            }
            MainCompany.MaxUsers = active + 50;
            Ok(madeMainCompany ? MainCompany.Create(out var messages) : MainCompany.Update(out messages), messages);
        }

        /// <summary>
        /// A department of the main company with a budget (its current year's account), through
        /// SlDepartment.Create.
        /// </summary>
        public SlDepartment NewDepartment(string name, decimal? limit, int? parentId = null)
        {
            var department = new SlDepartment { Name = $"{name} {Tag}", Code = $"{name.Substring(0, 3)}{Tag}", CompanyId = MainCompany.Id,
                IsActive = true, ParentId = parentId, CurrentFinancialYearAccount = new SlAccount { Limit = limit } };
            Ok(department.Create(out var messages), messages);
            return department;
        }

        /// <summary>
        /// An active user in the department, through SlUser.Create.
        /// </summary>
        public SlUser NewUser(string name, int? departmentId)
        {
            var user = new SlUser { Email = $"{name}.{Tag}@example.org", FirstName = name, LastName = "Lee", DepartmentId = departmentId, IsActive = true };
            Ok(user.Create(out var messages), messages);
            return user;
        }

        /// <summary>
        /// The catalogue's permission for an operation on an object type with the given reach.
        /// </summary>
        public static SlPermission Permission(SlPermission.PermissionOperation operation, SlPermission.PermissionObjectType objectType, SlPermission.PermissionAccessType accessType)
            => SlPermissionCollection.Load(new SlObjectCollectionDescriptor()).Single(p => p.Operation == operation && p.ObjectType == objectType && p.AccessType == accessType);

        /// <summary>
        /// Runs the call with the mail texts that show the link or code (the welcome and reset
        /// mails' "{1}", the reset link; the validation code mail's "{0}", the code) and returns
        /// the new mail to the address in the pickup folder. The mail is made and written on a
        /// thread of its own, so it is waited for.
        /// </summary>
        public static string MailFrom(Func<bool> call, string address)
        {
            var before = new HashSet<string>(Directory.GetFiles(NotifyHost.PickupFolder));
            var local = StaticProxy.Local;
            StaticProxy.Local = new TemplateLocal(new Dictionary<string, string>
            {
                ["WelcomeEmail_Message_Body"] = "{1}",
                ["PasswordReminder_Message_Body"] = "{1}",
                ["ValidationCode_Message_Body"] = "Code {0}",
            });
            try
            {
                Assert.True(call(), Log.Take());
                for (var waited = 0; waited < 100; waited++)
                {
                    var mail = Directory.GetFiles(NotifyHost.PickupFolder).Where(file => !before.Contains(file))
                        .Select(File.ReadAllText).FirstOrDefault(text => text.Contains("To: " + address));
                    if (mail != null)
                        return mail;
                    global::System.Threading.Thread.Sleep(100);
                }
                throw new Xunit.Sdk.XunitException("No mail to " + address);
            }
            finally
            {
                StaticProxy.Local = local;
            }
        }

        /// <summary>
        /// Makes the user the signed-in one.
        /// </summary>
        public static void As(User user)
        {
            User.CurrentUser = user;
            ShUser.CurrentUser = user;
            StaticProxy.UserManager = new DefaultUserManager();
            StaticProxy.Logger = Log;
            StaticProxy.EmailManager = new EnterpriseEmailManager();
            if (StaticProxy.AttributeManager?.CacheProvider == null)
                StaticProxy.AttributeManager = new DefaultAttributeManager(new DefaultMemoryCacheProvider(), null, new DefaultAttributeContainerManager());
        }

        /// <summary>
        /// The enterprise modules' settings as the host reads them.
        /// </summary>
        public static ApplicationSettings Modules
            => PcApplicationSettings.Instance.ApplicationSettings ?? (PcApplicationSettings.Instance.ApplicationSettings = new ApplicationSettings());

        /// <summary>
        /// Asserts a call's success, showing its messages and what was logged when it failed.
        /// </summary>
        public static void Ok<T>(T result, IEnumerable<string> messages) where T : struct
        {
            Assert.True(result.ToString() == "Success", $"{result}: {string.Join("; ", messages ?? new string[0])} {Log.Take()}");
        }

        public void Dispose()
        {
            As(System);
            if (madeMainCompany)
                MainCompany.IsMainCompany = false;
            else
                MainCompany.MaxUsers = previousMaxUsers;
            MainCompany.Update(out _);
            User.CurrentUser = null;
        }

        /// <summary>
        /// Keeps what the code logs, for the failure messages.
        /// </summary>
        public sealed class RecordingLogger : ILogger
        {
            private readonly List<string> entries = new List<string>();
            public string Take() { lock (entries) { var text = string.Join("\n", entries); entries.Clear(); return text; } }
            private void Add(object entry) { lock (entries) entries.Add(entry.ToString()); }
            public void LogDebug(string message) { }
            public void Log(Exception x) => Add(x);
            public void LogError(string message) => Add(message);
            public void LogError(Exception x) => Add(x);
            public void LogFatal(Exception x) => Add(x);
            public void LogFatal(string message) => Add(message);
            public void LogInfo(string message) { }
            public void LogWarning(string message) => Add(message);
        }
    }
}
