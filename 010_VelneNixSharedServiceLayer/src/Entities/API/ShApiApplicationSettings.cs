/*
 * Exposes application-wide email, internal integration, language and tracking settings to the API
 * layer, with an implicit conversion from ShApplicationSettings that assigns the five properties
 * one by one.
 */
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.BusinessLayer.Interfaces;
using System.Collections.Generic;

namespace VelneNix.Shared.ServiceLayer.Entities.API
{
    public class ShApiApplicationSettings : IApplicationSettings
    {
        public ShEmailSettings EmailSettings { get; set; }

        public ShInternalIntegrationSettings InternalIntegrationSettings { get; set; }

        public List<ShSupportedLanguage> SupportedLanguages { get; set; }

        public string HotJarTrackingScript { get; set; }

        public List<HotJarCode> HotJarCodes { get; set; }

        /// <summary>
        /// Null in gives null out; otherwise each of the five properties is assigned straight from
        /// the source with no further processing.
        /// </summary>
        public static implicit operator ShApiApplicationSettings(ShApplicationSettings setting)
        {
            if (setting != null)
            {
                return new ShApiApplicationSettings()
                {
                    EmailSettings = setting.EmailSettings,
                    InternalIntegrationSettings = setting.InternalIntegrationSettings,
                    SupportedLanguages = setting.SupportedLanguages,
                    HotJarTrackingScript = setting.HotJarTrackingScript,
                    HotJarCodes = setting.HotJarCodes
                };
            }
            else
            {
                return null;
            }
        }
    }
}
