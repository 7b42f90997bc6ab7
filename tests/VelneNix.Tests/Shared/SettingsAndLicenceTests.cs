/*
 * Checks that settings are read from the shared client and application folders. It also checks
 * that client info saved to disk no longer holds its database password in plain text while an
 * older plain file still loads. Finally, it checks that a login is refused according to the
 * licence status. Every test applies SharedSettings first and sits in the shared collection, so
 * none runs alongside other tests that change the same settings.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Principals;
using VelneNix.Shared.BusinessLayer.Principals.Exceptions;
using Xunit;

namespace VelneNix.Tests.Shared
{
    [Collection(SharedSettingsCollection.Name)]
    public class SettingsAndLicenceTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the shared settings are applied before
        /// every one.
        /// </summary>
        public SettingsAndLicenceTests()
        {
            SharedSettings.Use();
        }

        [Fact]
        public void SettingsAreReadFromTheClientAndApplicationFolders()
        {
            var settings = ShConfigurationManager.Instance;

            Assert.Contains("Initial Catalog=VelneNix;", settings.ConnectionStrings.GetByName("default"));
            // An unknown connection name gives null rather than an error.
            Assert.Null(settings.ConnectionStrings.GetByName("other"));
            Assert.Equal("UTC", settings.General.TimeZone.Id);
            Assert.Equal(new[] { ".pdf", ".txt", ".csv", ".xls", ".xlsx" }, settings.General.AllowedFileTypes);
            // The loaded public key must equal the PublicKeyXml element of Keys.config in the
            // application folder.
            Assert.Equal(System.Xml.Linq.XDocument.Load(System.IO.Path.Combine(SharedSettings.ApplicationFolder, "Keys.config")).Root.Element("PublicKeyXml").Value, settings.Keys.PublicKeyXml);
            // No Mapping.config: the defaults stand in.
            Assert.NotNull(settings.Mapping);
        }

        [Fact]
        public void ClientInfoIsSavedWithoutItsCredentialsInPlainTextAndStillReadsAPlainFile()
        {
            var folder = Directory.CreateDirectory(Path.Combine(SharedSettings.Root, "client-info")).FullName;
            var path = Path.Combine(folder, ClientInfo.SETTINGS_FILE_NAME);
            var info = new ClientInfo { Name = "acme", DbCredential = new Credential { Username = "sa", Password = "Db-Secret-1" } };
            // A file as it was written before: plain XML.
            using (var file = File.Create(path))
                new XmlSerializer(typeof(ClientInfo)).Serialize(file, info);
            // The plain file written above must still load with its password intact.
            Assert.Equal("Db-Secret-1", ((ClientInfo)new ClientInfo().LoadFrom(folder)).DbCredential.Password);

            Assert.True(info.Save(path));

            // After Save the password text is gone from the file, yet loading the file gives it
            // back.
            Assert.DoesNotContain("Db-Secret-1", File.ReadAllText(path));
            Assert.Equal("Db-Secret-1", ((ClientInfo)new ClientInfo().LoadFrom(folder)).DbCredential.Password);
        }

        /// <summary>
        /// A user whose row is not there; loading it needs no database.
        /// </summary>
        private class UnsavedUser : ShUser
        {
            public override bool Load() => false;
        }

        [Theory]
        [InlineData("<IsSuspended>true</IsSuspended>", typeof(LicencesSuspendedException))]
        [InlineData("<IsLicenceCheckOn>true</IsLicenceCheckOn><LicenceStartDate>2020-01-01T00:00:00</LicenceStartDate><LicenceDaysPeriod>30</LicenceDaysPeriod>", typeof(LicenceExpiredException))]
        // A running licence lets the login on to the user checks.
        [InlineData("<IsLicenceCheckOn>true</IsLicenceCheckOn><LicenceStartDate>2020-01-01T00:00:00</LicenceStartDate><LicenceDaysPeriod>99999</LicenceDaysPeriod>", typeof(InactiveUserException))]
        public void LoginIsRefusedWhileTheLicenceIsSuspendedOrTheTrialExpired(string licenceStatus, Type refusal)
        {
            Exception exception;
            // The licence status holds only inside the using block. The exception is recorded
            // there, so the status is restored before the assertion runs.
            using (SharedSettings.SetLicenceStatus(licenceStatus))
                exception = Record.Exception(() => SitePrincipal.CreateAndValidateAccount(new UnsavedUser(), "secret", true));

            // A suspended licence and a 30-day trial whose start is long past are refused for the
            // licence itself. A 99999-day period is still running, so the login gets as far as the
            // user checks and fails there, because the user has no stored row.
            Assert.IsType(refusal, exception);
        }
    }
}
