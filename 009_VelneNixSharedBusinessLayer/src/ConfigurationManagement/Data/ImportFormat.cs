/*
 * Numbers import file formats: CSV is 0, XLS is 1 and XLSX is 2.
 */
namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data
{
    public enum ImportFormat
    {
        CSV = 0,
        XLS = 1,
        XLSX = 2
    }
}
