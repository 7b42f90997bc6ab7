using System.Collections.Generic;

namespace VelneNix.Shared.ReportLibrary.ExportManager
{
    /// <summary>
    /// Where one report goes in a template: the sheet, the placeholder name that marks its start
    /// (%Placeholder:{PlaceholderName}%), an optional header object whose readable properties
    /// become header lines, and the columns.
    /// </summary>
    public class ExportSheetMapping
    {
        public string SheetName { get; set; }

        public string PlaceholderName { get; set; }

        public object SheetHeader { get; set; }

        public List<ExportCellMapping> CellMappings { get; set; } = new List<ExportCellMapping>();
    }
}
