/*
 * Formats decimals as text with an explicit .NET format string or, when none is given, the
 * configured default decimal format; the view-page variants first rewrite that format through
 * GetFormatForViewPage to add thousands grouping.
 */
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;

namespace VelneNix.Shared.WebCommon.Extensions
{
    public static class DecimalExtensions
    {
        public static string ConvertToFormatedNumber(this decimal number, string decimalFormat = "")
        {
            // Null and empty strings both fall back to the configured format, so the default
            // parameter value means "use configuration".
            if (string.IsNullOrEmpty(decimalFormat))
            {
                return number.ToString(ShConfigurationManager.Instance.Formatting.DecimalFormat);
            }
            else
            {            
                return number.ToString(decimalFormat);
            }
        }

        public static string ConvertToFormatedNumber(this decimal? number, string decimalFormat = "")
        {
            // A null number yields an empty string instead of throwing, which leaves blank output
            // for missing values.
            if (number != null)
            {
                if (string.IsNullOrEmpty(decimalFormat))
                {
                    return number.Value.ToString(ShConfigurationManager.Instance.Formatting.DecimalFormat);
                }
                else
                {
                    return number.Value.ToString(decimalFormat);
                }
            }
            else                       
                return string.Empty;
        }

        public static string ConvertToFormatedNumberAtViewPage(this decimal number, string decimalFormat = "")
        {
            string format = null;

            if (!string.IsNullOrEmpty(decimalFormat))
            {
                format = decimalFormat;
            }
            else
            {
                format = ShConfigurationManager.Instance.Formatting.DecimalFormat;
            }

            // Whether the format is explicit or configured, it goes through the same rewrite, so
            // grouping is added in both cases.
            string modifiedNumberFormat = GetFormatForViewPage(format);

            return number.ToString(modifiedNumberFormat);
        }            

        public static string ConvertToFormatedNumberAtViewPage(this decimal? number, string decimalFormat = "")
        {
            if (number != null)
            {
                return ConvertToFormatedNumberAtViewPage(number.Value, decimalFormat);
            }
            else
                return string.Empty;
        }                    

        /// <summary>
        /// Keeps only the part after the first dot and puts a grouped integer part in front of it;
        /// for example "0.00" becomes "#,##0.00" and "#.###" becomes "#,##0.###", so anything
        /// before the dot is discarded.
        /// </summary>
        public static string GetFormatForViewPage(string defaultFormat)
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
                // Without a dot the format is returned as is, e.g. "0" stays "0", and no grouping
                // is added.
                separator = string.Empty;
                afterComma = defaultFormat;
            }
                        
            string result = separator + afterComma;

            return result; 
        }
    }
}
