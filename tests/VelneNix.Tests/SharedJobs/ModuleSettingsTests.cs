/*
 * Saves a changed maximum attachment size from the loaded PcApplicationSettings instance inside a
 * transaction that is rolled back. It then checks the new value in the XML file on disk and in the
 * instance's Memento. Last, it backdates LastCheck and checks that a freshly read instance carries
 * the same value. The finally block restores the original file bytes and the in-memory value, then
 * backdates LastCheck again so the next reader takes up the restored file.
 */
using System;
using System.IO;
using System.Xml.Linq;
using VelneNix.Enterprise.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Tests.Shared;
using Xunit;

namespace VelneNix.Tests.SharedJobs
{
    /// <summary>
    /// The module settings (PcApplicationSettings, ModuleSettings.config of the client folder)
    /// written from the loaded instance and read back once their check interval has passed. The file
    /// is put back as it was.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class ModuleSettingsTests
    {
        public ModuleSettingsTests()
        {
            SharedSettings.Use();
        }

        [Fact]
        public void ChangedModuleSettingsAreWrittenAndReadBack()
        {
            var path = Path.Combine(SharedSettings.ClientFolder, PcApplicationSettings.SETTINGS_FILE_NAME);
            // A null here records that the file did not exist, so the finally block deletes it
            // instead of rewriting it.
            byte[] before = File.Exists(path) ? File.ReadAllBytes(path) : null;
            var settings = PcApplicationSettings.Instance;
            // ApplicationSettings can be null on the loaded instance; a new object gives the test
            // a value to change.
            settings.ApplicationSettings = settings.ApplicationSettings ?? new ApplicationSettings();
            int size = settings.ApplicationSettings.MaximumAttachmentFilesSize;
            try
            {
                // A settings audit, where the host records one, stays out of the database.
                using (var context = DatabaseAccessContext.CreateTransactionContext())
                {
                    // Adding 7 to the current size (10 becomes 17, say) makes the saved value
                    // differ from whatever the file held before.
                    settings.ApplicationSettings.MaximumAttachmentFilesSize = size + 7;
                    Assert.True(settings.Save());
                    // The rollback undoes only database work; the file written by Save stays,
                    // which the next two assertions rely on.
                    context.Transaction.Rollback();
                }
                Assert.Equal((size + 7).ToString(), XDocument.Load(path).Root.Element("ApplicationSettings").Element("MaximumAttachmentFilesSize").Value);
                Assert.Equal(size + 7, ((PcApplicationSettings)settings.Memento).ApplicationSettings.MaximumAttachmentFilesSize);

                // Moving LastCheck ten minutes back makes the check interval count as passed, so
                // Instance returns a newly read object instead of the cached one, as NotSame
                // checks.
                settings.LastCheck = DateTime.UtcNow.AddMinutes(-10);
                var read = PcApplicationSettings.Instance;
                Assert.NotSame(settings, read);
                Assert.Equal(size + 7, read.ApplicationSettings.MaximumAttachmentFilesSize);
            }
            finally
            {
                // Instance may by now be the re-read object, so the size is reset on whatever
                // Instance returns before the file is restored.
                PcApplicationSettings.Instance.ApplicationSettings.MaximumAttachmentFilesSize = size;
                if (before == null)
                    File.Delete(path);
                else
                    File.WriteAllBytes(path, before);
                PcApplicationSettings.Instance.LastCheck = DateTime.UtcNow.AddMinutes(-10);
            }
        }
    }
}
