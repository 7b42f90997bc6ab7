using System;
using System.Collections.Generic;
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
    /// The users of the orders' tests, saved through User.Save with unique e-mails, and signed in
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
            var user = new User { Email = $"{firstName.ToLowerInvariant()}.{Guid.NewGuid():N}@example.com", FirstName = firstName, LastName = "Tester", IsActive = true };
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
}
