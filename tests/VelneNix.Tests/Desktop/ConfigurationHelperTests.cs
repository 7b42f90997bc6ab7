/*
 * Checks that the desktop importer's settings and per-company codes survive a save and a load
 * through ConfigurationHelper, with each test working in a fresh folder. The constructor points
 * XDG_DATA_HOME at that folder before any helper call, so the path that ConfigFile derives from
 * LocalApplicationData lands inside it. Dispose restores the earlier value and deletes the folder.
 * Tests also read the file directly to check its layout: one line per setting, each starting with
 * a name and a colon, and no plain-text password.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VelneNix.Integration.QBD.Helpers;
using Xunit;

namespace VelneNix.Tests.Desktop
{
    /// <summary>
    /// The desktop program's settings file, kept by ConfigurationHelper under LocalApplicationData
    /// (on Mono: $XDG_DATA_HOME), pointed at a folder of the test's own.
    /// </summary>
    [Collection("LocalApplicationData")]
    public class ConfigurationHelperTests : IDisposable
    {
        /// <summary>
        /// A GUID per instance keeps each test's folder apart, and xUnit builds a new instance for
        /// each test, so no test sees another test's file.
        /// </summary>
        private readonly string dataHome = Path.Combine(Path.GetTempPath(), "velnenix-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saved before the constructor overwrites it; it may be null, and setting null back in
        /// Dispose removes the variable again.
        /// </summary>
        private readonly string previous = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public ConfigurationHelperTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", previous);
            // Directory.Delete throws on a missing folder, hence the check; passing true removes
            // the VelneNix subfolder and the settings file with it.
            if (Directory.Exists(dataHome)) Directory.Delete(dataHome, true);
        }

        /// <summary>
        /// Recomputed on each use from LocalApplicationData, which on Mono follows XDG_DATA_HOME,
        /// so it points into dataHome only while the constructor's setting is in force.
        /// </summary>
        private string ConfigFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "VelneNix", "QuickBooksDesktopInvoiceImporter.config");

        [Fact]
        public void SavedSettingsLoadBackAndAreStoredEncrypted()
        {
            var errors = new List<string>();
            // The last argument is null, so the load below checks that an unset choice comes back
            // as null rather than as zero.
            Assert.True(ConfigurationHelper.SaveConfigurationData(ref errors, "buyer", "s3cret!", "http://localhost/load", "http://localhost/posted", true, 2, null));

            Assert.True(ConfigurationHelper.LoadConfigurationData(ref errors, out var username, out var password, out var loadUrl, out var postedUrl,
                out var prefix, out var importClassAs, out var importCustomerJobAs));
            Assert.Equal(("buyer", "s3cret!", "http://localhost/load", "http://localhost/posted"), (username, password, loadUrl, postedUrl));
            Assert.True(prefix);
            Assert.Equal(2, importClassAs);
            Assert.Null(importCustomerJobAs);

            // Guards the remaining asserts, which would otherwise read a settings file outside the
            // test folder.
            Assert.StartsWith(dataHome, ConfigFile);
            string text = File.ReadAllText(ConfigFile);
            Assert.StartsWith("username:", text);
            Assert.DoesNotContain("s3cret!", text);
            // Seven lines, one for each value passed to SaveConfigurationData.
            Assert.Equal(7, File.ReadAllLines(ConfigFile).Length);
        }

        [Fact]
        public void ChangedSettingReplacesItsLineAndEmptyFileLoadsEmpty()
        {
            var errors = new List<string>();
            // No file exists yet in the fresh folder, yet loading still returns true and yields
            // empty text, false and null as defaults.
            Assert.True(ConfigurationHelper.LoadConfigurationData(ref errors, out var username, out _, out _, out _, out var prefix, out var importClassAs, out _));
            Assert.Equal(string.Empty, username);
            Assert.False(prefix);
            Assert.Null(importClassAs);

            ConfigurationHelper.SaveConfigurationData(ref errors, "a", "b", "c", "d", false, 1, 1);
            // Saving again with only the username changed must replace that setting's line rather
            // than append a new one, which the line count below confirms.
            ConfigurationHelper.SaveConfigurationData(ref errors, "z", "b", "c", "d", false, 1, 1);
            ConfigurationHelper.LoadConfigurationData(ref errors, out username, out _, out _, out _, out _, out _, out _);
            Assert.Equal("z", username);
            Assert.Equal(7, File.ReadAllLines(ConfigFile).Length);
        }

        [Fact]
        public void CompanyCodeIsKeptPerCompanyNameWithoutSpaces()
        {
            var errors = new List<string>();
            Assert.True(ConfigurationHelper.SaveCompanyData(ref errors, "Acme Co", "ACME"));
            Assert.True(ConfigurationHelper.SaveCompanyData(ref errors, "Other", "OTH"));
            Assert.True(ConfigurationHelper.SaveCompanyData(ref errors, "Blank", " "));

            // The lookup by "AcmeCo" finds the code saved for "Acme Co", so spaces in the company
            // name play no part in matching.
            Assert.True(ConfigurationHelper.GetPCCompanyCodeByQBDCompanyName(ref errors, "AcmeCo", out var code));
            Assert.Equal("ACME", code);
            // An unknown name is not a failure: the call returns true with an empty code.
            Assert.True(ConfigurationHelper.GetPCCompanyCodeByQBDCompanyName(ref errors, "Unknown", out code));
            Assert.Equal(string.Empty, code);

            int count = 0;
            Assert.True(ConfigurationHelper.GetCachedCompanyCodesCount(ref errors, ref count));
            // Three saves but a count of two, because the entry whose code is only a space is not
            // counted.
            Assert.Equal(2, count);
        }

        [Fact]
        public void UnreadableValueIsReportedNotThrown()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile));
            // A hand-written file holding one value that the loader cannot decode.
            File.WriteAllLines(ConfigFile, new[] { "username:not base64!" });

            var errors = new List<string>();
            // Load returns false and adds exactly one message instead of throwing, and the
            // username still comes out empty.
            Assert.False(ConfigurationHelper.LoadConfigurationData(ref errors, out var username, out _, out _, out _, out _, out _, out _));
            Assert.Equal(string.Empty, username);
            Assert.Single(errors);
        }
    }
}
