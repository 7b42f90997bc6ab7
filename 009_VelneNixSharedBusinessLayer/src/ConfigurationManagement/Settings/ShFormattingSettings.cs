using System;
using System.Xml.Serialization;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings
{
    /// <summary>
    /// Representes the Formatting section of the Configuration files
    /// </summary>
    [Serializable, XmlRoot("Formatting")]
    public class ShFormattingSettings
    {
        /// <summary>
        /// The decimal format
        /// </summary>
        public string DecimalFormat { get; set; }

        /// <summary>
        /// The unit price decimal format
        /// </summary>
        public string UnitPriceDecimalFormat { get; set; }

        /// <summary>
        /// The quantity decimal format
        /// </summary>
        public string QuantityDecimalFormat { get; set; }

        /// <summary>
        /// The CSV header date format
        /// </summary>
        public string CsvHeaderDateFormat { get; set; }

        /// <summary>
        /// The CSV table date format
        /// </summary>
        public string CsvTableDateFormat { get; set; }

        /// <summary>
        /// The table date format (used for presentation layer)
        /// </summary>
        public string TableDateFormat { get; set; }

        /// <summary>
        /// The table time format (used for presentation layer)
        /// </summary>
        public string TableTimeFormat { get; set; }

        /// <summary>
        /// The table date format for JavaScript
        /// </summary>
        public string JavaScriptDateFormat { get; set; }

        /// <summary>
        /// The table date format for .Net
        /// </summary>
        public string DotNetDateFormat { get; set; }
    }
}
