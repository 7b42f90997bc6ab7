/*
 * Runs general ledger codes through ImportManager's Remove, Upload, Validate and ImportValid
 * steps, in that order. A throwaway folder serves as the localisation root, so the column headers
 * resolve through the Model.resx written here. Stage clears the staging table, uploads a file and
 * validates it; Errors reads back the flagged rows keyed by code. The company code is random per
 * instance, and Dispose empties the staging table and restores the root path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using NPOI.XSSF.UserModel;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.Localization;
using VelneNix.Shared.BusinessLayer.Logging;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.User.Managers;
using VelneNix.Shared.BusinessLayer.Utilities.Excel;
using VelneNix.Shared.WebCommon.EntityManagers;
using VelneNix.Tests.Shared;
using Xunit;

namespace VelneNix.Tests.SharedLayers
{
    /// <summary>
    /// 012's ImportManager brings a CSV and an Excel file of general ledger codes through the
    /// ImpGeneralLedger staging table (SqlBulkCopy through the SQL Server stand-in), validates them
    /// there and imports the valid rows. The columns are found by their localised names (Model.resx).
    /// The bulk copy commits, so the company is new each run.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class ImportTests : IDisposable
    {
        /// <summary>
        /// The display names written into Model.resx below, in the same order; Action is the
        /// ImpAction column.
        /// </summary>
        private const string Header = "Code,Description,Company Code,Active,Archived,Action";
        private readonly string folder = Directory.CreateDirectory(Path.Combine(SharedSettings.Root, "import-" + Guid.NewGuid().ToString("N"))).FullName;
        /// <summary>
        /// Six hex characters after GL make the company code new for each test instance.
        /// </summary>
        private readonly string company = "GL" + Guid.NewGuid().ToString("N").Substring(0, 6);
        private readonly ImportManager<ImpGeneralLedger> manager = new ImportManager<ImpGeneralLedger>();
        /// <summary>
        /// Read at construction so Dispose can put the localisation root back.
        /// </summary>
        private readonly string rootPath = DefaultLocal.Instance.RootPath;

        public ImportTests()
        {
            var resources = Directory.CreateDirectory(Path.Combine(folder, "Resources")).FullName;
            // Each pair maps a SlImpGeneralLedger property to the header text an upload must
            // match, e.g. CompanyCode to Company Code.
            File.WriteAllText(Path.Combine(resources, "Model.resx"), "<root>" + string.Concat(new[] { ("Code", "Code"), ("Description", "Description"), ("CompanyCode", "Company Code"), ("IsActive", "Active"), ("IsArchive", "Archived"), ("ImpAction", "Action") }
                .Select(c => "<data name=\"SlImpGeneralLedger_" + c.Item1 + "_DisplayName\"><value>" + c.Item2 + "</value></data>")) + "</root>");
            DefaultLocal.Instance.RootPath = folder;
            // User 1 is made current before any save or import in this class.
            ShUser.CurrentUser = new ShUser(1);
            Assert.True(new Company { Name = "Ledger company", Code = company, IsActive = true }.Save());
            // Starts each test from an empty staging table, whatever an earlier run left behind.
            Assert.Equal(ImportManager<ImpGeneralLedger>.ValidationResult.Success, manager.Remove(out _));
        }

        public void Dispose()
        {
            manager.Remove(out _);
            DefaultLocal.Instance.RootPath = rootPath;
        }

        private string Csv(params string[] rows)
        {
            var path = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".csv");
            // Every row ends in CRLF, including the last.
            File.WriteAllText(path, string.Join("\r\n", rows) + "\r\n");
            return path;
        }

        private static Dictionary<string, string> Errors()
        {
            var errors = new ImpGeneralLedgerCollection(ImpGeneralLedgerCollection.Filter.ByError) { RowsPerPage = -1 };
            Assert.True(errors.Load());
            // Rows are keyed by code, with an empty string for a missing code, so each test
            // expects at most one flagged row per code.
            return errors.ToDictionary(e => e.Code ?? "", e => e.ErrorMessage);
        }

        private void Stage(string path)
        {
            // Removing first means only this file's rows are validated.
            Assert.Equal(ImportManager<ImpGeneralLedger>.ValidationResult.Success, manager.Remove(out _));
            Assert.Equal(ImportManager<ImpGeneralLedger>.ValidationResult.Success, manager.Upload(path, out var messages));
            // An upload that returns no messages means every header was mapped.
            Assert.Empty(messages);
            Assert.Equal(ImportManager<ImpGeneralLedger>.ValidationResult.Success, manager.Validate(out _));
        }

        [Fact]
        public void CsvAndExcelRowsPassTheStagingTableAndOnlyValidOnesAreImported()
        {
            // Rows: 4000 valid with yes/no flags; 4100 with a quoted comma and blank flags and
            // action; one with no code; 4200 with an unknown company and a bad flag; 4300 with
            // Remove.
            Stage(Csv(Header, $"4000,Office supplies,{company},yes,no,Add", $"4100,\"Travel, local\",{company},,,",
                $",No code,{company},,,Add", "4200,Fuel,NOPE,maybe,,Add", $"4300,Stationery,{company},,,Remove"));
            // Blank flags and a blank action pass, while 4200 collects two messages joined by ";
            // ".
            Assert.Equal(new Dictionary<string, string>
            {
                [""] = "Code is required.",
                ["4200"] = "Company code NOPE does not exist.; IsActive must be yes or no.",
                ["4300"] = "Action must be Add or Update.",
            }, Errors());
            var staged = new ImpGeneralLedgerCollection(ImpGeneralLedgerCollection.Filter.All) { RowsPerPage = -1 };
            Assert.True(staged.Load());
            // Only the two valid rows remain, found by loading each staged row as
            // SlImpGeneralLedger and keeping those marked IsValid.
            Assert.Equal(new[] { "4000", "4100" }, staged.Select(row => new SlImpGeneralLedger(row.Id)).Where(row => row.Load() && row.IsValid).Select(row => row.Code).OrderBy(code => code));
            Assert.Equal(ImportManager<ImpGeneralLedger>.ValidationResult.Success, manager.ImportValid(out var messages, 1));
            Assert.Empty(messages);

            var workbook = new XSSFWorkbook();
            var sheet = workbook.CreateSheet("GeneralLedger");
            // Second file: 4000 again with Add, 4100 with Update, and a row whose null code cell
            // is replaced below.
            var rows = new[] { Header.Split(','), new[] { "4000", "Office supplies", company, "", "", "Add" }, new[] { "4100", "Travel", company, "no", "", "Update" }, new[] { null, "Canteen", company, "", "", "Add" } };
            for (var r = 0; r < rows.Length; r++)
            {
                var row = sheet.CreateRow(r);
                for (var c = 0; c < rows[r].Length; c++)
                {
                    row.CreateCell(c).SetCellValue(rows[r][c]);
                }
            }
            // A numeric cell in the code column, read as code 4500 and accepted.
            sheet.GetRow(3).GetCell(0).SetCellValue(4500);
            var xlsx = Path.Combine(folder, "ledger.xlsx");
            using (var file = File.Create(xlsx))
            {
                workbook.Write(file);
            }
            Stage(xlsx);
            // Only 4000 is flagged, since the first import created it and Add needs a new code;
            // 4100 can be updated and 4500 is new.
            Assert.Equal(new Dictionary<string, string> { ["4000"] = "Code already exists." }, Errors());
            Assert.Equal(ImportManager<ImpGeneralLedger>.ValidationResult.Success, manager.ImportValid(out _, 1));
        }

        [Fact]
        public void FileWithoutARequiredColumnOrWithoutValidRowsIsRefused()
        {
            // Without the Active, Archived and Action headers the upload fails before staging,
            // with a single resource key as its message.
            Assert.Equal(ImportManager<ImpGeneralLedger>.ValidationResult.ColumnMappingError, manager.Upload(Csv("Code,Company Code,Description", $"4000,{company},Office"), out var messages));
            Assert.Equal(new[] { "Import_ColumnMappingErrorMessage" }, messages);

            Stage(Csv(Header, $"4000,Office,{company},,,Update"));
            Assert.Equal(new Dictionary<string, string> { ["4000"] = "Code does not exist." }, Errors());
            // Updating a code that does not exist leaves no valid row, so ImportValid returns
            // Error.
            Assert.Equal(ImportManager<ImpGeneralLedger>.ValidationResult.Error, manager.ImportValid(out messages, 1));
            Assert.Equal(new[] { "Import_ImportNoValidErrorMessage" }, messages);
        }
        [Fact]
        public void TheCsvTemplateFilledInIsUploaded()
        {
            // The template's bytes for these header columns are followed by one data row, so the
            // row is staged through the template's own header line.
            byte[] template = ImportManager<ImpGeneralLedger>.ImportTemplate(ImportFormat.CSV, Header.Split(',').Select(c => new ExcelColumn(c, null)).ToList(), null);
            var path = Path.Combine(folder, "template.csv");
            File.WriteAllBytes(path, template.Concat(Encoding.UTF8.GetBytes($"4000,Office supplies,{company},yes,no,Remove\r\n")).ToArray());

            Stage(path);
            Assert.Equal(new Dictionary<string, string> { ["4000"] = "Action must be Add or Update." }, Errors());
        }

        [Fact]
        public void AShortRowKeepsNoValueOfTheRowBefore()
        {
            // The second row has only three fields and is not flagged, so its missing Active,
            // Archived and Action values are not taken from the row before, whose Remove is.
            Stage(Csv(Header, $"4000,Office supplies,{company},yes,no,Remove", $"4100,Travel,{company}"));
            Assert.Equal(new Dictionary<string, string> { ["4000"] = "Action must be Add or Update." }, Errors());
        }
    }
}
