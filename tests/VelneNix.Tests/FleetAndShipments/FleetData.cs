using System;
using System.IO;
using System.Linq;
using System.Threading;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Tests.Shared;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Managers;
using VelneNix.Shared.BusinessLayer.Cache.Providers;
using VelneNix.Shared.BusinessLayer.Formatting.Managers;
using VelneNix.Shared.BusinessLayer.Logging;
using VelneNix.Shared.BusinessLayer.User.Managers;
using VelneNix.Shared.ServiceLayer.Email;
using Xunit;

namespace VelneNix.Tests.FleetAndShipments
{
    /// <summary>
    /// Rows the fleet, works-order, shipment and asset tests stand on, made through the project's
    /// own calls with unique names (the jobs open transactions of their own, so nothing is rolled
    /// back): users, and approval rules with their steps and approvers.
    /// </summary>
    internal static class FleetData
    {
        static FleetData()
        {
            SharedSettings.Use();
            // The module settings the fleet and works-order mails read, as the host ships them.
            var moduleSettings = Path.Combine(SharedSettings.ClientFolder, PcApplicationSettings.SETTINGS_FILE_NAME);
            if (!File.Exists(moduleSettings))
            {
                File.Copy(Path.Combine(VelneNix.Tests.Data.PersistentEntityTests.RepositoryRoot(), "stubs", "PcService", "Settings", "Client", PcApplicationSettings.SETTINGS_FILE_NAME), moduleSettings);
                PcApplicationSettings.Instance.LastCheck = DateTime.UtcNow.AddMinutes(-10);
            }
            StaticProxy.UserManager = StaticProxy.UserManager ?? new DefaultUserManager();
            StaticProxy.Logger = StaticProxy.Logger ?? new NLogger();
            StaticProxy.EmailManager = StaticProxy.EmailManager ?? new EnterpriseEmailManager();
            // The entities that carry user-defined fields, as the item tests set them (items and
            // suppliers; none of this folder's entities).
            var attributes = Path.Combine(SharedSettings.ApplicationFolder, "Attribute.config");
            if (!File.Exists(attributes))
                File.WriteAllText(attributes, "<Attributes><AttributeContainers><Definitions>"
                    + "<Definition Name=\"Item\" Active=\"true\"><Type>VelneNix.Enterprise.BusinessLayer.Objects.Item</Type></Definition>"
                    + "<Definition Name=\"Supplier\" Active=\"true\"><Type>VelneNix.Enterprise.BusinessLayer.Objects.Supplier</Type></Definition>"
                    + "</Definitions></AttributeContainers></Attributes>");
            // The entities' files, where the service-layer tests keep theirs.
            var paths = Path.Combine(SharedSettings.ClientFolder, "Path.config");
            if (!File.Exists(paths))
                File.WriteAllText(paths, "<Path><Folders><Folder Name=\"RootPath\" Path=\"" + Path.Combine(SharedSettings.Root, "files") + "\" /></Folders></Path>");
            StaticProxy.AttributeManager = StaticProxy.AttributeManager ?? new DefaultAttributeManager(new DefaultMemoryCacheProvider(), new DefaultFormattingManager(), new DefaultAttributeContainerManager());
        }

        /// <summary>
        /// The system user, who may set up what the tests need.
        /// </summary>
        public static User Admin => Host.Admin;

        public static string Unique(string name) => name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// A saved, active user of these tests (last name Fleet); the system user passes every
        /// permission and approval check.
        /// </summary>
        public static User NewUser(string name, bool isSystem = false, int? departmentId = null) => Host.NewUser(name, "Fleet", departmentId, isSystem: isSystem);

        /// <summary>
        /// A saved, active department of a new active company.
        /// </summary>
        public static Department NewDepartment()
        {
            ActAs(Admin);
            var company = new Company { Name = Unique("company"), Code = Unique("C"), IsActive = true };
            Assert.True(company.Save());
            var department = new Department { Name = Unique("department"), Code = Unique("D"), CompanyId = company.Id, IsActive = true };
            Assert.True(department.Save());
            return department;
        }

        /// <summary>
        /// Gives the user the right, as the user administration does (a permission row of the user).
        /// </summary>
        public static User Grant(User user, Permission.PermissionOperation operation, Permission.PermissionObjectType objectType, Permission.PermissionAccessType accessType)
        {
            using (Host.SignIn(Admin))
                Assert.True(new UserPermission { UserId = user.Id, Operation = operation, ObjectType = objectType, AccessType = accessType, IsActive = true }.Save());
            return user;
        }

        /// <summary>
        /// A requester who may raise fleet assignments of their own.
        /// </summary>
        public static User NewFleetRequester(string name) =>
            Grant(NewUser(name), Permission.PermissionOperation.Add, Permission.PermissionObjectType.FleetAssignmentInstance, Permission.PermissionAccessType.Own);

        /// <summary>
        /// A fleet manager, who may change the fleet.
        /// </summary>
        public static User NewFleetManager(string name) =>
            Grant(NewUser(name), Permission.PermissionOperation.Edit, Permission.PermissionObjectType.FM, Permission.PermissionAccessType.All);

        /// <summary>
        /// Makes the user the one the business and service layers act for (Host.SignIn).
        /// </summary>
        public static void ActAs(User user) => Host.SignIn(user);

        /// <summary>
        /// A current rule of the application and kind for the department (all departments when
        /// null), one step a user in the order given.
        /// </summary>
        public static ApprovalRule NewRule(ApprovalRule.Application application, ApprovalRule.ApprovalRuleObject kind, int? departmentId, params User[] approvers)
        {
            ActAs(Admin);
            var rule = new ApprovalRule
            {
                Name = Unique("rule"), ApplicationId = application, ApprovalRuleObjectId = kind, DepartmentId = departmentId,
                IsActive = true, Status = ApprovalRule.StatusOfRule.Current,
            };
            Assert.True(rule.Save());
            for (int i = 0; i < approvers.Length; i++)
            {
                var step = new ApprovalRuleStep { RuleId = rule.Id, StepNumber = i + 1, StepType = ApprovalRule.ApprovalRuleType.Generic, IsActive = true, IsDeleted = false, NumberOfRequiredApprovers = 1 };
                Assert.True(step.Save());
                Assert.True(new ApprovalRuleStepUser { ApprovalRuleStepId = step.Id, UserId = approvers[i].Id }.Save());
            }
            return rule;
        }
    }
}
