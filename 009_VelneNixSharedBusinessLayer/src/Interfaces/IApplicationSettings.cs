/*
 * Application-wide settings: email and internal integration settings, supported languages, and a
 * tracking script with its codes.
 */
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using System.Collections.Generic;

namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    public interface IApplicationSettings
    {
        ShEmailSettings EmailSettings { get; set; }
        ShInternalIntegrationSettings InternalIntegrationSettings { get; set; }
        List<ShSupportedLanguage> SupportedLanguages { get; set; }
        string HotJarTrackingScript { get; set; }
        List<HotJarCode> HotJarCodes { get; set; }
    }
}
