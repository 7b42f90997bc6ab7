using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.User.Managers;
using VelneNix.Tests.Shared;
using Access = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionAccessType;
using ObjectType = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionObjectType;
using Operation = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionOperation;

namespace VelneNix.Tests.Orders
{
    /// <summary>
    /// The users of the orders' tests, saved through User.Save with unique e-mails and accounts of
    /// their own, and signed in
    /// the way a host signs a user in (User.CurrentUser, ShUser.CurrentUser), holding the
    /// permissions a sign-in loads. Errors the code logs are kept in Logged.
    /// </summary>
    internal static class People
    {
        public static readonly List<Exception> Logged = new List<Exception>();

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
            var user = new User { Email = $"{firstName.ToLowerInvariant()}.{Guid.NewGuid():N}@example.com", FirstName = firstName, LastName = "Tester", IsActive = true, AccountId = account.Id };
            if (!user.Save())
                throw new InvalidOperationException("User not saved");
            var permissions = new UserPermissionCollection();
            int id = 1;
            foreach (var (operation, objectType) in grants)
                permissions.Add(new UserPermission { Id = id++, Operation = operation, ObjectType = objectType, AccessType = Access.All });
            user.UserPermissions = permissions;
            return user;
        }

        /// <summary>
        /// The module settings a host reads from ModuleSettings.config; its defaults when the
        /// client folder holds none.
        /// </summary>
        public static ApplicationSettings ModuleSettings()
        {
            return PcApplicationSettings.Instance.ApplicationSettings ?? (PcApplicationSettings.Instance.ApplicationSettings = new ApplicationSettings());
        }

        /// <summary>
        /// Signs the user in until the result is disposed.
        /// </summary>
        public static IDisposable SignIn(User user)
        {
            var before = (User.currentUser, ShUser.currentUser, StaticProxy.UserManager, StaticProxy.Logger);
            User.currentUser = user;
            ShUser.CurrentUser = user;
            StaticProxy.UserManager = new DefaultUserManager();
            StaticProxy.Logger = new KeptLog();
            return new Undo(() => (User.currentUser, ShUser.currentUser, StaticProxy.UserManager, StaticProxy.Logger) = before);
        }


        private sealed class KeptLog : ILogger
        {
            public void Log(Exception x) { lock (Logged) Logged.Add(x); }
            public void LogError(Exception x) => Log(x);
            public void LogFatal(Exception x) => Log(x);
            public void LogDebug(string message) { }
            public void LogError(string message) { }
            public void LogFatal(string message) { }
            public void LogInfo(string message) { }
            public void LogWarning(string message) { }
        }
    }

    /// <summary>
    /// Runs an action when disposed: puts back what a test changed.
    /// </summary>
    internal sealed class Undo : IDisposable
    {
        private readonly Action action;
        public Undo(Action action) { this.action = action; }
        public void Dispose() => action();
    }

    /// <summary>
    /// The messages SmtpClient wrote into the e-mail settings' pickup folder (NotifyHost's).
    /// </summary>
    internal static class Mail
    {
        public sealed class Message
        {
            public string To, Subject, Body;
        }

        /// <summary>
        /// The messages to the address, waiting until count have come (an order's mails go out
        /// on threads of their own).
        /// </summary>
        public static IList<Message> To(string address, int count = 1)
        {
            var deadline = DateTime.UtcNow.AddSeconds(10);
            while (true)
            {
                var found = Directory.GetFiles(NotificationsAndReports.NotifyHost.PickupFolder, "*.eml").Select(Read)
                    .Where(message => message != null && message.To.Contains(address)).ToList();
                if (found.Count >= count || DateTime.UtcNow > deadline)
                    return found;
                Thread.Sleep(100);
            }
        }

        private static Message Read(string path)
        {
            try
            {
                var text = File.ReadAllText(path).Replace("\r\n", "\n");
                var split = text.IndexOf("\n\n", StringComparison.Ordinal);
                var headers = Regex.Replace(text.Substring(0, split), "\n[ \t]+", " ").Split('\n');
                string Header(string name) => headers.FirstOrDefault(line => line.StartsWith(name + ": "))?.Substring(name.Length + 2) ?? "";
                return new Message { To = Header("To"), Subject = Header("Subject"), Body = text.Substring(split + 2) };
            }
            catch (Exception e) when (e is IOException || e is ArgumentOutOfRangeException)
            {
                return null; // still being written
            }
        }
    }
}
