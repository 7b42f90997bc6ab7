using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using VelneNix.PcService;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Base;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Helpers;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using Xunit;

namespace VelneNix.Tests.Shared
{
    /// <summary>
    /// The settings folders and StaticProxy services are process-wide, so every test that reads
    /// them runs in this one collection, behind the host setup SharedSettings starts once.
    /// </summary>
    [CollectionDefinition(Name)]
    public class SharedSettingsCollection : ICollectionFixture<SharedSettingsCollection.Started>
    {
        public const string Name = "SharedSettings";

        /// <summary>
        /// Runs the host setup before the collection's first test.
        /// </summary>
        public sealed class Started
        {
            public Started() => SharedSettings.Use();
        }
    }

    /// <summary>
    /// Every test runs behind the host setup of the PC web service stand-in, HostSetup.Start(): the
    /// settings it ships (stubs/PcService/Settings, beside PcService.exe), StaticProxy's services and
    /// the connection. What a test changes for its own case it puts back.
    /// </summary>
    public static class SharedSettings
    {
        /// <summary>
        /// A folder of this run for the files a test makes itself (inputs, templates).
        /// </summary>
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "velnenix-tests-" + Guid.NewGuid().ToString("N"));

        static SharedSettings()
        {
            HostSetup.Start();
            Directory.CreateDirectory(Root);
        }

        /// <summary>
        /// Makes sure the host setup has run.
        /// </summary>
        public static void Use()
        {
        }

        public static string ClientFolder => SettingsHelper.ConfigFolderLocation;

        public static string ApplicationFolder => SettingsHelper.ApplicationConfigFolderLocation;

        /// <summary>
        /// Where SmtpClient writes the mail (the e-mail settings' pickup folder).
        /// </summary>
        public static string PickupFolder => ShConfigurationManager.Instance.Email.PickupDirectoryLocation;

        /// <summary>
        /// Sets the licence status SitePrincipal reads (the elements of a LicenceStatus.config) until
        /// the result is disposed; the host ships none, so its default status stands otherwise.
        /// </summary>
        public static IDisposable SetLicenceStatus(string innerXml)
        {
            var status = ShConfigurationManager.Instance.LicenceStatus;
            var before = (ShSettingsBase)Activator.CreateInstance(typeof(ShLicenceStatusSettings), true);
            CopySettings(status, before);
            CopySettings((ShSettingsBase)new XmlSerializer(typeof(ShLicenceStatusSettings)).Deserialize(new StringReader("<LicenceStatus>" + innerXml + "</LicenceStatus>")), status);
            return new Undo(() => CopySettings(before, status));
        }

        /// <summary>
        /// Changes a settings file of the host for a test's own case (edit gets its XML, a new one
        /// with the root given when the host ships none) until the result is disposed, when the file
        /// is put back as it was (and settings the host ships no file for back to their defaults).
        /// The settings are read again on their next use.
        /// </summary>
        public static IDisposable ChangeFile(Func<ShSettingsBase> settings, string root, Action<XDocument> edit)
        {
            var current = settings();
            var path = SettingsHelper.CreateFullPath(current.FileName, current.IsApplicationSetting);
            var before = File.Exists(path) ? File.ReadAllBytes(path) : null;
            var document = before != null ? XDocument.Load(path) : new XDocument(new XElement(root));
            edit(document);
            document.Save(path);
            current.LastCheck = DateTime.UtcNow.AddMinutes(-10);
            return new Undo(() =>
            {
                if (before == null)
                {
                    File.Delete(path);
                    CopySettings((ShSettingsBase)Activator.CreateInstance(current.GetType(), true), settings());
                }
                else
                {
                    File.WriteAllBytes(path, before);
                    settings().LastCheck = DateTime.UtcNow.AddMinutes(-10);
                }
            });
        }

        /// <summary>
        /// Copies the values of a settings type's own properties.
        /// </summary>
        private static void CopySettings(ShSettingsBase from, ShSettingsBase to)
        {
            foreach (var property in to.GetType().GetProperties().Where(p => p.DeclaringType == to.GetType() && p.CanWrite))
                property.SetValue(to, property.GetValue(from));
        }
    }
}
