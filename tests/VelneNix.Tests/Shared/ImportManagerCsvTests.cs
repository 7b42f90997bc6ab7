/*
 * Checks CSV import and write-back through ImportManager2, using a throwaway folder per test and
 * the shared settings host. Each test instance creates its own folder, writes a CSV file there,
 * and reads it into ItemRow objects through one sheet mapping. It then applies a dictionary of
 * cell edits and row deletions back to the same file. Finally it reads the file again, so the
 * written text must still parse under the same mapping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
using VelneNix.Shared.BusinessLayer.Enums;
using Xunit;

namespace VelneNix.Tests.Shared
{
    [Collection(SharedSettingsCollection.Name)]
    public class ImportManagerCsvTests : IDisposable
    {
        /// <summary>
        /// Import and Validate do nothing, so Name and Quantity are set only by the cell mappings.
        /// </summary>
        public class ItemRow : IImportable
        {
            public string Name { get; set; }
            public int? Quantity { get; set; }
            public void Import(ref IList<Tuple<ImportErrorSeverity, string>> importErrors, params object[] args) { }
            public void Validate(ref IList<Tuple<ImportErrorSeverity, string>> validationErrors, params object[] args) { }
        }

        /// <summary>
        /// Each instance gets a unique folder name. Dispose deletes the folder recursively with its
        /// files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "velnenix-csv-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Name found by its header, Quantity by its column letter; a row without a quantity is
        /// not imported.
        /// </summary>
        private readonly List<ImportSheetMapping> mappings = new List<ImportSheetMapping>
        {
            new ImportSheetMapping("Items", new List<ImportCellMapping>
            {
                new ImportCellMapping(0, "Name", "Name", "string"),
                new ImportCellMapping(1, "C", "Quantity", "int32")
                {
                    CellUnacceptableValues = new List<ImportCellSignificantValue> { new ImportCellSignificantValue { Value = "NULL" } }
                },
            }, startingRow: 2, endOnEmptyRow: true, headerRow: 1)
        };

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder and runs
        /// after the shared host setup.
        /// </summary>
        public ImportManagerCsvTests()
        {
            SharedSettings.Use();
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void CsvRowsImportAndChangesAreWrittenBack()
        {
            var input = Path.Combine(folder, "items.csv");
            // The data rows cover three cases: a quoted field holding a comma, a row whose
            // Quantity column is empty, and a field with doubled quotes beside a quoted field with
            // a line break inside it.
            File.WriteAllText(input, "Name,Note,Quantity\r\n\"Bolt, hex\",x,12\r\nNut,,\r\n\"Washer \"\"M8\"\"\",\"two\nlines\",3\r\n");

            var rows = ImportManager2.GetImportObjects<ItemRow>(ImportFormat.CSV, input, mappings).ToList();

            // The Nut row is absent because its quantity is empty; the escaped quotes come back as
            // single quotes.
            Assert.Equal(new[] { ("Bolt, hex", (int?)12), ("Washer \"M8\"", (int?)3) }, rows.Select(r => (r.Name, r.Quantity)));

            // The edits go back into the same file, which gets shorter.
            var changes = new Dictionary<string, List<List<object>>> { ["Items"] = new List<List<object>> { new List<object> { 1, "C", 12, 20 }, new List<object> { 3, "Washer", "delete" } } };
            // The same path is both input and output, so the file is rewritten in place with
            // Bolt's quantity changed from 12 to 20 and the Washer row removed.
            ImportManager2.SetImport<ItemRow>(ImportFormat.CSV, input, input, mappings, changes);

            // The Nut row is written back as "Nut" alone, and the multi-line Washer row is gone
            // entirely.
            Assert.Equal("Name,Note,Quantity\r\n\"Bolt, hex\",x,20\r\nNut\r\n", File.ReadAllText(input));
            Assert.Equal(new[] { ("Bolt, hex", (int?)20) }, ImportManager2.GetImportObjects<ItemRow>(ImportFormat.CSV, input, mappings).Select(r => (r.Name, r.Quantity)));
        }
    }
}
