/*
 * Shared string constants for the integration code: a resource group key, a message resource key,
 * and two TempData keys for invoice filtering.
 */
namespace VelneNix.Integration.Common
{
    public static class Common
    {
        public const string RESOURCES_KEY = "Integration";

        public const string KEY_EXPORT_FORMAT_NOT_SUPPORTED_0_1_2 = "Export_FormatNotSupported_Message_0_1_2";

        public const string TEMPDATA_KEY_INVOICE_FILTER = "invoice-filter";
        public const string TEMPDATA_KEY_INVOICE_ARGS = "invoice-criteria";
    }
}
