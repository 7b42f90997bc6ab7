using System;
using System.IO;
using System.Security.Cryptography;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Helpers;
using VelneNix.Shared.BusinessLayer.EntityManagers;
using VelneNix.Shared.BusinessLayer.Localization;
using Xunit;

namespace VelneNix.Tests.Shared
{
    /// <summary>
    /// The settings folders and StaticProxy services are process-wide, so every test that reads
    /// them runs in this one collection, on the folders SharedSettings sets up once.
    /// </summary>
    [CollectionDefinition(Name)]
    public class SharedSettingsCollection
    {
        public const string Name = "SharedSettings";
    }

    /// <summary>
    /// A client folder (ConfigFolderLocation) and an application folder
    /// (ApplicationConfigFolderLocation) holding the settings files the shared layer reads, with
    /// StaticProxy wired as a host wires it.
    /// </summary>
    public static class SharedSettings
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "velnenix-shared-" + Guid.NewGuid().ToString("N"));
        public static readonly string ClientFolder = Path.Combine(Root, "client");
        public static readonly string ApplicationFolder = Path.Combine(Root, "application");
        public static readonly string PublicKeyXml;
        public static readonly string PrivateAndPublicKeyXml;

        static SharedSettings()
        {
            Directory.CreateDirectory(ClientFolder);
            Directory.CreateDirectory(ApplicationFolder);
            using (var rsa = new RSACryptoServiceProvider(1024))
            {
                PublicKeyXml = rsa.ToXmlString(false);
                PrivateAndPublicKeyXml = rsa.ToXmlString(true);
            }

            Write(ClientFolder, "Client.config", "<ClientApp><General><TimeZoneId>UTC</TimeZoneId><AllowedFileTypes>.pdf,.txt</AllowedFileTypes></General><Formatting><DecimalFormat>#,##0.00</DecimalFormat><QuantityDecimalFormat>0.00</QuantityDecimalFormat></Formatting><AuditTrailSettings><IsEnabled>true</IsEnabled></AuditTrailSettings></ClientApp>");
            // The data layer's connection, as shipped: the SQL Server stand-in on this machine.
            File.Copy(Path.Combine(VelneNix.Tests.Data.PersistentEntityTests.RepositoryRoot(), "Database", "ConnectionStrings.config"), Path.Combine(ClientFolder, "ConnectionStrings.config"));
            Write(ClientFolder, "LicenceStatus.config", "<LicenceStatus><IsSuspended>false</IsSuspended></LicenceStatus>");
            Write(ApplicationFolder, "Application.config", "<Application><FileMagicNumbers>.pdf(25-50-44-46),.txt(*)</FileMagicNumbers></Application>");
            Write(ApplicationFolder, "Keys.config", "<Keys><PublicKeyXml>" + System.Security.SecurityElement.Escape(PublicKeyXml) + "</PublicKeyXml><PrivateAndPublicKeyXml>" + System.Security.SecurityElement.Escape(PrivateAndPublicKeyXml) + "</PrivateAndPublicKeyXml></Keys>");
            File.WriteAllText(Path.Combine(ApplicationFolder, "DESKey.config"), Convert.ToBase64String(new byte[] { 11, 22, 33, 44, 55, 66, 77, 88 }));

            SettingsHelper.ConfigFolderLocation = ClientFolder;
            SettingsHelper.ApplicationConfigFolderLocation = ApplicationFolder;
            StaticProxy.Local = DefaultLocal.Instance;
            StaticProxy.FileManager = new ExtendedStandardFileManager();
        }

        /// <summary>
        /// Makes sure the folders above are in place.
        /// </summary>
        public static void Use()
        {
        }

        /// <summary>
        /// Replaces LicenceStatus.config; the settings loaded before are re-read, as they are once
        /// their five-minute check interval has passed and the file is newer.
        /// </summary>
        public static void SetLicenceStatus(string innerXml)
        {
            Write(ClientFolder, "LicenceStatus.config", "<LicenceStatus>" + innerXml + "</LicenceStatus>");
            ShConfigurationManager.Instance.LicenceStatus.LastCheck = DateTime.UtcNow.AddMinutes(-10);
        }

        private static void Write(string folder, string fileName, string content)
        {
            File.WriteAllText(Path.Combine(folder, fileName), "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + content);
        }
    }
}
