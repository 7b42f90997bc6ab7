/*
 * Each test writes a template to a temp file with a name unique to the instance, exports two rows
 * through ShExportManager.Export with one sheet mapping, and reads the bytes back: as UTF-8 lines
 * for CSV, and through NPOI for .xlsx. The mapping orders its columns by CellIndexOffset and names
 * a source property that Row does not have, so the tests show how that column comes out in each
 * format. Dispose deletes the template after every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using VelneNix.Shared.ReportLibrary.ExportManager;
using VelneNix.Shared.WebCommon.EntityManagers;
using VelneNix.Tests.Shared;
using Xunit;

namespace VelneNix.Tests.Web
{
    /// <summary>
    /// ShExportManager fills a CSV or .xlsx template at its placeholder, reading templates
    /// through StaticProxy.FileManager.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class ExportTests : IDisposable
    {
        public class Row
        {
            public string Name { get; set; }
            public decimal Total { get; set; }
        }

        private readonly string template = Path.Combine(Path.GetTempPath(), "velnenix-export-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// One name holds a double quote and the other a line break, so the CSV test can check that
        /// quotes are doubled and the break becomes a space.
        /// </summary>
        private readonly List<Row> rows = new List<Row> { new Row { Name = "Desk \"oak\"", Total = 12.5m }, new Row { Name = "Chair" + Environment.NewLine + "red", Total = 3m } };

        public ExportTests()
        {
            SharedSettings.Use();
        }

        public void Dispose()
        {
            File.Delete(template);
        }

        /// <summary>
        /// The offsets put Total (0) first, Name (1) second and the unknown Missing source (2)
        /// third, whatever order the list gives.
        /// </summary>
        private static ExportSheetMapping Mapping(object sheetHeader) => new ExportSheetMapping
        {
            SheetName = "Report",
            PlaceholderName = "Orders",
            SheetHeader = sheetHeader,
            CellMappings = new List<ExportCellMapping>
            {
                new ExportCellMapping { Source = "Name", CellHeader = "Name", CellIndexOffset = 1 },
                new ExportCellMapping { Source = "Total", CellHeader = "Total", CellIndexOffset = 0, CellFormat = "0.00" },
                new ExportCellMapping { Source = "Missing", CellHeader = "Note", CellIndexOffset = 2 },
            }
        };

        [Fact]
        public void CsvReplacesThePlaceholderWithQuotedRowsInOffsetOrder()
        {
            File.WriteAllLines(template, new[] { "Orders report", "%Placeholder:Orders%", "End" });

            byte[] csv = ShExportManager.Export(ExportFormat.CSV, rows, template, new List<ExportSheetMapping> { Mapping(null) });

            // The placeholder line becomes a header that starts with a byte order mark and ends
            // with a comma. Values are quoted and formatted with "0.00" (12.5 becomes "12.50"),
            // and the missing column stays empty. Text after the placeholder is kept, and the last
            // empty string comes from the trailing newline.
            Assert.Equal(new[]
            {
                "Orders report",
                "\uFEFFTotal,Name,Note,",
                "\"12.50\",\"Desk \"\"oak\"\"\",,",
                "\"3.00\",\"Chair red\",,",
                "End",
                ""
            }, Encoding.UTF8.GetString(csv).Split(new[] { Environment.NewLine }, StringSplitOptions.None));
        }

        [Fact]
        public void ExcelWritesHeaderTitlesAndRowsBelowThePlaceholderAndPushesTheRestDown()
        {
            var workbook = new XSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Report");
            sheet.CreateRow(0).CreateCell(0).SetCellValue("Title");
            sheet.CreateRow(1).CreateCell(1).SetCellValue("%Placeholder:Orders%");
            sheet.CreateRow(3).CreateCell(1).SetCellValue("Footer");
            using (var file = File.Create(template))
                workbook.Write(file);

            // Worked rows: the placeholder at row 1 is emptied, the header's Period value goes to
            // row 2, titles to row 3, data to rows 4 and 5, and Footer moves from row 3 to row 6.
            byte[] xlsx = ShExportManager.Export(ExportFormat.ExcelX, rows, template, new List<ExportSheetMapping> { Mapping(new { Period = "May 2026" }) });

            ISheet result = new XSSFWorkbook(new MemoryStream(xlsx)).GetSheet("Report");
            string Cell(int row, int column) => result.GetRow(row)?.GetCell(column)?.StringCellValue;
            Assert.Equal("Title", Cell(0, 0));
            Assert.Equal("", Cell(1, 1));
            Assert.Equal("May 2026", Cell(2, 1));
            Assert.Equal(new[] { "Total", "Name", "Note" }, new[] { Cell(3, 1), Cell(3, 2), Cell(3, 3) });
            // Unlike the CSV output, the Excel output shows the unknown source's own name,
            // "Missing", in its cell.
            Assert.Equal(new[] { "12.50", "Desk \"oak\"", "Missing" }, new[] { Cell(4, 1), Cell(4, 2), Cell(4, 3) });
            Assert.Equal("3.00", Cell(5, 1));
            Assert.Equal("Footer", Cell(6, 1));
        }

        [Fact]
        public void ExcelKeepsEveryTemplateRowBelowThePlaceholder()
        {
            var workbook = new XSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Report");
            sheet.CreateRow(0).CreateCell(1).SetCellValue("%Placeholder:Orders%");
            sheet.CreateRow(2).CreateCell(1).SetCellValue("Approved by");
            sheet.CreateRow(3).CreateCell(1).SetCellValue("Signature");
            sheet.CreateRow(4).CreateCell(1).SetCellValue("Page footer");
            using (var file = File.Create(template))
                workbook.Write(file);

            byte[] xlsx = ShExportManager.Export(ExportFormat.ExcelX, rows, template, new List<ExportSheetMapping> { Mapping(new { Period = "May 2026" }) });

            ISheet result = new XSSFWorkbook(new MemoryStream(xlsx)).GetSheet("Report");
            string Cell(int row, int column) => result.GetRow(row)?.GetCell(column)?.StringCellValue;
            // The placeholder is at row 0 and the template rows below it are at 2, 3 and 4. After
            // the header (1), titles (2) and data (3 and 4), those template rows appear at 5, 6
            // and 7, and none is overwritten.
            Assert.Equal(new[] { "", "May 2026", "Total", "12.50", "3.00", "Approved by", "Signature", "Page footer" }, Enumerable.Range(0, 8).Select(row => Cell(row, 1)));
        }
    }
}
