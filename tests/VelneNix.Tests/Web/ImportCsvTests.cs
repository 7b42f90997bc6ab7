using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.Localization;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Utilities.Excel;
using VelneNix.Shared.WebCommon.EntityManagers;
using VelneNix.Tests.Shared;
using Xunit;

namespace VelneNix.Tests.Web
{
    /// <summary>
    /// ImportManager's CSV side: the template it hands out comes back as an upload, and each CSV
    /// row is staged with its own values only (general ledger codes, as in SharedLayers.ImportTests).
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class ImportCsvTests : IDisposable
    {
        private static readonly string[] Columns = { "Code", "Description", "Company Code", "Active", "Archived", "Action" };
        private readonly string folder = Directory.CreateDirectory(Path.Combine(SharedSettings.Root, "import-" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly string company = "GL" + Guid.NewGuid().ToString("N").Substring(0, 6);
        private readonly ImportManager<ImpGeneralLedger> manager = new ImportManager<ImpGeneralLedger>();
        private readonly string rootPath = DefaultLocal.Instance.RootPath;

        public ImportCsvTests()
        {
            var resources = Directory.CreateDirectory(Path.Combine(folder, "Resources")).FullName;
            File.WriteAllText(Path.Combine(resources, "Model.resx"), "<root>" + string.Concat(new[] { "Code", "Description", "CompanyCode", "IsActive", "IsArchive", "ImpAction" }
                .Select((name, i) => "<data name=\"SlImpGeneralLedger_" + name + "_DisplayName\"><value>" + Columns[i] + "</value></data>")) + "</root>");
            DefaultLocal.Instance.RootPath = folder;
            ShUser.CurrentUser = new ShUser(1);
            Assert.True(new Company { Name = "Ledger company", Code = company, IsActive = true }.Save());
            Assert.Equal(ImportManager<ImpGeneralLedger>.ValidationResult.Success, manager.Remove(out _));
        }

        public void Dispose()
        {
            manager.Remove(out _);
            DefaultLocal.Instance.RootPath = rootPath;
        }

        private static Dictionary<string, string> Errors()
        {
            var errors = new ImpGeneralLedgerCollection(ImpGeneralLedgerCollection.Filter.ByError) { RowsPerPage = -1 };
            Assert.True(errors.Load());
            return errors.ToDictionary(e => e.Code ?? "", e => e.ErrorMessage);
        }

        private void Stage(byte[] csv)
        {
            var path = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllBytes(path, csv);
            Assert.Equal(ImportManager<ImpGeneralLedger>.ValidationResult.Success, manager.Upload(path, out var messages));
            Assert.Empty(messages);
            Assert.Equal(ImportManager<ImpGeneralLedger>.ValidationResult.Success, manager.Validate(out _));
        }

        [Fact]
        public void TheCsvTemplateFilledInIsUploaded()
        {
            byte[] template = ImportManager<ImpGeneralLedger>.ImportTemplate(ImportFormat.CSV, Columns.Select(c => new ExcelColumn(c, null)).ToList(), null);

            Stage(template.Concat(Encoding.UTF8.GetBytes($"4000,Office supplies,{company},yes,no,Remove\r\n")).ToArray());

            Assert.Equal(new Dictionary<string, string> { ["4000"] = "Action must be Add or Update." }, Errors());
        }

        [Fact]
        public void AShortRowKeepsNoValueOfTheRowBefore()
        {
            Stage(Encoding.UTF8.GetBytes(string.Join(",", Columns) + $"\r\n4000,Office supplies,{company},yes,no,Remove\r\n4100,Travel,{company}\r\n"));

            Assert.Equal(new Dictionary<string, string> { ["4000"] = "Action must be Add or Update." }, Errors());
        }
    }
}
