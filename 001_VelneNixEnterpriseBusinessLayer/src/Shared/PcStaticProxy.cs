using System;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;

namespace VelneNix.Enterprise.BusinessLayer.Shared
{
    /// <summary>
    /// The shared static services (Local, Logger, DecimalPlaces, ...) as the enterprise layer reads
    /// them, plus the site's default time zone.
    /// </summary>
    public class PcStaticProxy : StaticProxy
    {
        /// <summary>
        /// The site's time zone: the TimeZoneId of the general settings.
        /// </summary>
        public static TimeZoneInfo DefaultTimeZone => ShConfigurationManager.Instance.General.TimeZone;
    }
}
