namespace VelneNix.Shared.ReportLibrary.ExportManager
{
    /// <summary>
    /// One column of an export: the property it reads (Source), its title, its offset from the
    /// placeholder column, a fixed value used instead of the property, the format applied to the
    /// value, and whether booleans are written as localized text.
    /// </summary>
    public class ExportCellMapping
    {
        public string Source { get; set; }

        public string CellHeader { get; set; }

        public int CellIndexOffset { get; set; }

        public string StaticValue { get; set; }

        public string CellFormat { get; set; }

        public bool UseLocalized { get; set; }
    }
}
