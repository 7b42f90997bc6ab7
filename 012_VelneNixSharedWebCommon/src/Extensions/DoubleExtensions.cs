/*
 * Formats doubles with the configured default decimal format, optionally rewritten for view pages
 * to add thousands grouping.
 */
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using System;

namespace VelneNix.Shared.WebCommon.Extensions
{
    public static class DoubleExtensions
    {
        public static string ConvertToFormatedNumber(this Double number)
        {
             return number.ToString(ShConfigurationManager.Instance.Formatting.DecimalFormat);
        }

        public static string ConvertToFormatedNumberAtViewPage(this Double number)
        {
            string format = ShConfigurationManager.Instance.Formatting.DecimalFormat;

            // The rewrite keeps only what follows the first dot and puts "#,##0." in front of it,
            // e.g. "0.00" becomes "#,##0.00"; a format without a dot is used unchanged.
            string modifiedNumberFormat = GetFormatForViewPage(format);

            return number.ToString(modifiedNumberFormat);
        }

        /// <summary>
        /// Same logic as DecimalExtensions.GetFormatForViewPage, kept as a separate private copy,
        /// so changing one does not change the other.
        /// </summary>
        private static string GetFormatForViewPage(string defaultFormat)
        {
            string separator = "#,##0.";

            string afterComma = string.Empty;           

            if (defaultFormat.Contains("."))
            {
                int indexAfterComma = defaultFormat.IndexOf('.') + 1;
                afterComma = defaultFormat.Substring(indexAfterComma);
            }
            else
            {
                separator = string.Empty;
                afterComma = defaultFormat;
            }

            string result = separator + afterComma;

            return result;
        }
    }
}
