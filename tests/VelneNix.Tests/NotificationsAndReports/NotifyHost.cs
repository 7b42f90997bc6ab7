using System;
using System.IO;
using System.Xml.Linq;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.User.Managers;
using VelneNix.Tests.Shared;

namespace VelneNix.Tests.NotificationsAndReports
{
    /// <summary>
    /// The settings these jobs read beside SharedSettings': the audit-trail switches, the formats
    /// and default sender of Client.config, and Application.config's e-mail section, whose
    /// SmtpClient writes each message into PickupFolder instead of handing it to a server.
    /// </summary>
    public static class NotifyHost
    {
        public static readonly string PickupFolder = Path.Combine(SharedSettings.Root, "pickup");

        static NotifyHost()
        {
            SharedSettings.Use();
            Directory.CreateDirectory(PickupFolder);
            AddSettings(SharedSettings.ClientFolder, "Client.config",
                "<AuditTrailSettings><IsEnabled>true</IsEnabled><SendEmailNotification>false</SendEmailNotification></AuditTrailSettings>",
                "<Formatting><TableDateFormat>yyyy-MM-dd</TableDateFormat><TableTimeFormat>HH:mm</TableTimeFormat></Formatting>",
                "<DefaultEmailAdress>noreply@example.com</DefaultEmailAdress>");
            AddSettings(SharedSettings.ApplicationFolder, "Application.config",
                "<Email><SmtpHost>localhost</SmtpHost><SmtpPort>25</SmtpPort><DeliveryMethod>SpecifiedPickupDirectory</DeliveryMethod>"
                + "<PickupDirectoryLocation>" + PickupFolder + "</PickupDirectoryLocation><Timeout>10000</Timeout></Email>");
            ShClientApplicationSettings.Instance.LastCheck = DateTime.UtcNow.AddMinutes(-10);
            ShApplicationSettings.Instance.LastCheck = DateTime.UtcNow.AddMinutes(-10);
            ShUser.CurrentUser = new ShUser(1);
            StaticProxy.UserManager = new DefaultUserManager();
        }

        public static void Use()
        {
        }

        /// <summary>
        /// Adds each element to the settings file unless one of its name is there already.
        /// </summary>
        private static void AddSettings(string folder, string fileName, params string[] elements)
        {
            var path = Path.Combine(folder, fileName);
            var document = XDocument.Load(path);
            foreach (var element in elements)
            {
                var added = XElement.Parse(element);
                if (document.Root.Element(added.Name) == null)
                    document.Root.Add(added);
            }
            document.Save(path);
        }
    }
}
