using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer;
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
        }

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
            var before = new HashSet<string>(Mail.To(address, 0).Select(message => message.File));
            var local = StaticProxy.Local;
            StaticProxy.Local = new TemplateLocal(new Dictionary<string, string>
            {
                ["WelcomeEmail_Message_Body"] = "{1}",
                ["PasswordReminder_Message_Body"] = "{1}",
                ["ValidationCode_Message_Body"] = "Code {0}",
            });
            try
            {
                Assert.True(call(), Host.Log.Take());
                var mail = Mail.To(address, before.Count + 1).FirstOrDefault(message => !before.Contains(message.File));
                return mail?.Text ?? throw new Xunit.Sdk.XunitException("No mail to " + address);
            }
            finally
            {
                StaticProxy.Local = local;
            }
        }

        /// <summary>
        /// Makes the user the signed-in one.
        /// </summary>
        public static void As(User user) => Host.SignIn(user);

        /// <summary>
        /// Asserts a call's success, showing its messages and what was logged when it failed.
        /// </summary>
        public static void Ok<T>(T result, IEnumerable<string> messages) where T : struct
        {
            Assert.True(result.ToString() == "Success", $"{result}: {string.Join("; ", messages ?? new string[0])} {Host.Log.Take()}");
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
    }
}
