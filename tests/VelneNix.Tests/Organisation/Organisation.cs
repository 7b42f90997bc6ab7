using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Managers;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.User.Interfaces;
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
            StaticProxy.UserManager = new CurrentUserManager();
            StaticProxy.Logger = Log;
            // No user-defined fields on any entity.
            var attributes = Path.Combine(SharedSettings.ApplicationFolder, "Attribute.config");
            if (!File.Exists(attributes))
                File.WriteAllText(attributes, "<Attributes><AttributeContainers><Definitions /></AttributeContainers></Attributes>");
            StaticProxy.AttributeManager = new DefaultAttributeManager(null, null, new DefaultAttributeContainerManager());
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
        /// Makes the user the signed-in one.
        /// </summary>
        public static void As(User user)
        {
            User.CurrentUser = user;
        }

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
        /// The host's user manager: the signed-in user is the enterprise layer's current user.
        /// </summary>
        private sealed class CurrentUserManager : IUserManager
        {
            public IUser CurrentUser => User.CurrentUser;
            public bool CheckAndLoginUser(string username, string password) => throw new NotSupportedException();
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
