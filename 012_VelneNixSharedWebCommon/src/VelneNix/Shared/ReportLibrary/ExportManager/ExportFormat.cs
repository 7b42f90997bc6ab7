namespace VelneNix.Shared.ReportLibrary.ExportManager
{
    /// <summary>
    /// The file kinds ShExportManager.Export fills from a template: CSV text, .xls and .xlsx.
    /// </summary>
    public enum ExportFormat
    {
        CSV,
        Excel,
        ExcelX
    }
}
