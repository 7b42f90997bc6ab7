using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Logging;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.User.Managers;
using VelneNix.Tests.Shared;
using Xunit;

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
            AddSettings(SharedSettings.ClientFolder, "ModuleSettings.config", "<ApplicationSettings><ReturnBouncedEmails>false</ReturnBouncedEmails></ApplicationSettings>");
            // The records' files, where the other tests keep theirs.
            var paths = Path.Combine(SharedSettings.ClientFolder, "Path.config");
            if (!File.Exists(paths))
                File.WriteAllText(paths, "<Path><Folders><Folder Name=\"RootPath\" Path=\"" + Path.Combine(SharedSettings.Root, "files") + "\" /></Folders></Path>");
            ShClientApplicationSettings.Instance.LastCheck = DateTime.UtcNow.AddMinutes(-10);
            ShApplicationSettings.Instance.LastCheck = DateTime.UtcNow.AddMinutes(-10);
            PcApplicationSettings.Instance.LastCheck = DateTime.UtcNow.AddMinutes(-10);
            ShUser.CurrentUser = new ShUser(1);
            StaticProxy.UserManager = new DefaultUserManager();
            if (StaticProxy.Logger == null)
                StaticProxy.Logger = new NLogger();
        }

        public static void Use()
        {
        }

        /// <summary>
        /// Adds each element to the settings file (made with the root its name says when there is
        /// none), or the children it lacks to the element of that name that is there already.
        /// </summary>
        private static void AddSettings(string folder, string fileName, params string[] elements)
        {
            var path = Path.Combine(folder, fileName);
            var document = File.Exists(path) ? XDocument.Load(path) : new XDocument(new XElement(Path.GetFileNameWithoutExtension(fileName)));
            foreach (var element in elements)
            {
                var added = XElement.Parse(element);
                var present = document.Root.Element(added.Name);
                if (present == null)
                    document.Root.Add(added);
                else
                    present.Add(added.Elements().Where(child => present.Element(child.Name) == null).ToList());
            }
            document.Save(path);
        }
    }

    /// <summary>
    /// The texts: the template given for a resource key, else the key itself.
    /// </summary>
    public sealed class TemplateLocal : ILocal
    {
        private readonly Dictionary<string, string> templates;

        public TemplateLocal(Dictionary<string, string> templates)
        {
            this.templates = templates;
        }

        public string GetString(string resourceName, string key) => templates.TryGetValue(key, out var template) ? template : key;
        public string GetString(string resourceName, string key, CultureInfo culture) => GetString(resourceName, key);
    }

    /// <summary>
    /// A channel's incoming webhook on this machine: keeps each posted JSON body and answers "1".
    /// </summary>
    public sealed class Webhook : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly BlockingCollection<JObject> bodies = new BlockingCollection<JObject>();
        public readonly string Url;

        public Webhook()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = $"http://localhost:{port}/hook/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            try
            {
                while (listener.IsListening)
                {
                    var context = listener.GetContext();
                    using (var reader = new StreamReader(context.Request.InputStream))
                        bodies.Add(JObject.Parse(reader.ReadToEnd()));
                    using (var writer = new StreamWriter(context.Response.OutputStream))
                        writer.Write("1");
                }
            }
            catch (HttpListenerException) { }
            catch (ObjectDisposedException) { }
        }

        public JObject Next()
        {
            Assert.True(bodies.TryTake(out var body, TimeSpan.FromSeconds(10)));
            return body;
        }

        /// <summary>Whether anything more was posted (the sends are made before the call returns).</summary>
        public bool Any() => bodies.Count > 0;

        public void Dispose() => listener.Close();
    }
}
