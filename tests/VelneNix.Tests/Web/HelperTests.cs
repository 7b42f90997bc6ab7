/*
 * Calls CamouflageHelper, PhoneNumberHelper and ZipFileHelper directly with small inputs and
 * compares the results. Only the zip test touches the disk, and it works in a temp folder that
 * finally always deletes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Web.UI;
using VelneNix.Shared.WebCommon.Helpers;
using VelneNix.Shared.WebCommon.ZipFile;
using Xunit;

namespace VelneNix.Tests.Web
{
    /// <summary>
    /// The web part's small helpers: masking a value, joining a phone number, zipping files.
    /// </summary>
    public class HelperTests
    {
        /// <summary>
        /// Worked on "1234567890": start 2 with length 3 covers indices 2 to 4 ("345"); start -4
        /// gives index 6, so with length 2 it covers "78".
        /// </summary>
        [Theory]
        [InlineData(2, 3, null, "12***67890")]   // the span is masked
        [InlineData(-4, 2, false, "123456**90")] // a negative start counts from the end
        [InlineData(2, 3, true, "**345****0")]   // only the span and the last character stay
        public void CamouflageMasksBySpan(int start, int length, bool? keepSpan, string expected)
        {
            // A Triplet carries the start, the length and the keep flag. With null or false the
            // span is masked, and with true the span is kept and everything around it is masked.
            var spans = new List<Triplet> { new Triplet(start, length, keepSpan) };

            Assert.Equal(expected, CamouflageHelper.CamouflageValue("1234567890", spans));
        }

        [Fact]
        public void CamouflageWithoutSpansMasksEverything()
        {
            Assert.Equal("#####", CamouflageHelper.CamouflageValue("abcde", null, '#'));
        }

        [Fact]
        public void PhoneNumberTakesTheCodesItHas()
        {
            // An empty number gives null even when both codes are present. Otherwise a missing
            // code is dropped, and the plus sign appears only when both codes are given ("44 7946"
            // has none).
            Assert.Null(PhoneNumberHelper.GetFullPhoneNumber("44", "20", ""));
            Assert.Equal("+44 20 7946", PhoneNumberHelper.GetFullPhoneNumber("44", "20", "7946"));
            Assert.Equal("20 7946", PhoneNumberHelper.GetFullPhoneNumber(null, "20", "7946"));
            Assert.Equal("44 7946", PhoneNumberHelper.GetFullPhoneNumber("44", null, "7946"));
            Assert.Equal("7946", PhoneNumberHelper.GetFullPhoneNumber(null, null, "7946"));
        }

        [Fact]
        public void ZipHoldsTheFilesAndCanDeleteTheOriginals()
        {
            string folder = Path.Combine(Path.GetTempPath(), "velnenix-zip-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var files = new List<string> { Path.Combine(folder, "a.txt"), Path.Combine(folder, "b.txt") };
                File.WriteAllText(files[0], "first");
                File.WriteAllText(files[1], "second");

                // With true, the source files are deleted, so afterwards the folder holds only
                // orders.zip, written beside them. An empty list returns null rather than a path.
                string zip = ZipFileHelper.CreateZipFileFromFiles(files, "orders", true);

                Assert.Equal(new[] { zip }, Directory.GetFileSystemEntries(folder));
                Assert.Equal(Path.Combine(folder, "orders.zip"), zip);
                using (ZipArchive archive = System.IO.Compression.ZipFile.OpenRead(zip))
                    Assert.Equal(new[] { "a.txt", "b.txt" }, archive.Entries.Select(e => e.FullName).OrderBy(n => n));
                Assert.Null(ZipFileHelper.CreateZipFileFromFiles(new List<string>(), "none", false));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
