// The host setup of the enterprise layers: what the web application's start does before any of its
// calls (the web application is not part of this code). The PC web service stand-in runs it at start;
// every other run of the enterprise layers (the README's examples, tests) starts with it too.
// Usage: VelneNix.PcService.HostSetup.Start();   (reference PcService.exe; once a process, later calls do nothing)
using System.IO;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Managers;
using VelneNix.Shared.BusinessLayer.Audit.Managers;
using VelneNix.Shared.BusinessLayer.Cache.Providers;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Helpers;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.BusinessLayer.EntityManagers;
using VelneNix.Shared.BusinessLayer.Formatting.Managers;
using VelneNix.Shared.BusinessLayer.Localization;
using VelneNix.Shared.BusinessLayer.Logging;
using VelneNix.Shared.BusinessLayer.User.Managers;
using VelneNix.Shared.ServiceLayer.Email;

namespace VelneNix.PcService
{
    /// <summary>
    /// Points the shared layer at the settings folders beside this assembly (Settings/Client, with the
    /// connection of Database/ConnectionStrings.config, Settings/Application, and the resource files of
    /// Settings/Resources) and sets StaticProxy's
    /// services to the project's own classes. Mail goes to the pickup folder of the e-mail settings,
    /// files to the folders of Path.config; both are made here.
    /// </summary>
    public static class HostSetup
    {
        private static readonly object sync = new object();
        private static bool started;

        /// <summary>
        /// The folder that holds Client and Application, the two settings folders, and Resources: beside the
        /// assembly where it was loaded from (CodeBase, also when a test runner runs a shadow copy).
        /// </summary>
        public static string SettingsFolder
        {
            get { return Path.Combine(Path.GetDirectoryName(new System.Uri(typeof(HostSetup).Assembly.CodeBase).LocalPath), "Settings"); }
        }

        public static void Start()
        {
            lock (sync)
            {
                if (started)
                {
                    return;
                }

                SettingsHelper.ConfigFolderLocation = Path.Combine(SettingsFolder, "Client");
                SettingsHelper.ApplicationConfigFolderLocation = Path.Combine(SettingsFolder, "Application");

                StaticProxy.Logger = new NLogger();
                // The texts: the resource files of Settings/Resources.
                DefaultLocal.Instance.RootPath = SettingsFolder;
                StaticProxy.Local = DefaultLocal.Instance;
                StaticProxy.CacheProvider = new DefaultMemoryCacheProvider();
                StaticProxy.EmailManager = new EnterpriseEmailManager();
                StaticProxy.UserManager = new DefaultUserManager();
                StaticProxy.FileManager = new ExtendedStandardFileManager();
                // The web application's request context; outside a request it holds nothing, and the
                // data layer keeps its context per thread.
                StaticProxy.ContextManager = new WebContext();
                StaticProxy.SettingsAuditTrailManager = new SettingsAuditTrailManager();
                StaticProxy.AuditTrailManager = new AuditTrailManager();
                StaticProxy.AttributeManager = new DefaultAttributeManager(StaticProxy.CacheProvider, new DefaultFormattingManager(), new DefaultAttributeContainerManager());

                Directory.CreateDirectory(ShConfigurationManager.Instance.Email.PickupDirectoryLocation);
                foreach (var folder in ShPathSettings.Instance.Folders)
                {
                    Directory.CreateDirectory(folder.Path);
                }
                started = true;
            }
        }
    }
}
