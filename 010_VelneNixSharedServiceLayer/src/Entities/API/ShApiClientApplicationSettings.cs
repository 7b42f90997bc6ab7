/*
 * Represents a client application's settings on the API side: identity, company name, client and
 * version Guids, email notification defaults, and the general, formatting, account policy, module,
 * audit trail and language groups. Instances are built from ShClientApplicationSettings through an
 * implicit conversion that copies the matching properties by name.
 */
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.BusinessLayer.Interfaces;
using System;
using System.Collections.Generic;

namespace VelneNix.Shared.ServiceLayer.Entities.API
{
    public class ShApiClientApplicationSettings : IClientApplicationSettings
    {
        /// <summary>
        /// The conversion below does not set FileName, IsApplicationSetting, IsEncrypted,
        /// AuditableEntityAttribute or IsAuditTrailEnabled. Converted objects therefore hold null
        /// or false in these five until a caller assigns them.
        /// </summary>
        public string FileName { get; set; }

        public bool IsApplicationSetting { get; set; }

        public bool IsEncrypted { get; set; }

        public AuditableEntityAttribute AuditableEntityAttribute { get; set; }

        public bool IsAuditTrailEnabled { get; set; }

        public string Title { get; set; }
        public string Id { get; set; }
        public string CompanyName { get; set; }
        public Guid ClientGid { get; set; }
        /// <summary>
        /// A Guid, not a number or version string.
        /// </summary>
        public Guid ClientApplicationVersion { get; set; }
        public bool EmailNotificationsEnabled { get; set; }
        public string DefaultEmailAdress { get; set; }
        public ShGeneralSettings GeneralSettings { get; set; }
        public ShFormattingSettings FormatingSettings { get; set; }
        public ShAccountPolicySettings AccountPolicySettings { get; set; }
        public ShModulesSettings Modules { get; set; }
        public ShAuditTrailSettings AuditTrailSettings { get; set; }
        public List<ShSupportedLanguage> SupportedLanguages { get; set; }

        /// <summary>
        /// Returns null for a null source; otherwise copies thirteen properties, from Title through
        /// SupportedLanguages, and leaves the five listed at the top at their defaults.
        /// </summary>
        public static implicit operator ShApiClientApplicationSettings(ShClientApplicationSettings setting)
        {
            if (setting != null)
            {
                return new ShApiClientApplicationSettings
                {
                    Title = setting.Title,
                    Id = setting.Id,
                    CompanyName = setting.CompanyName,
                    ClientGid = setting.ClientGid,
                    ClientApplicationVersion = setting.ClientApplicationVersion,
                    EmailNotificationsEnabled = setting.EmailNotificationsEnabled,
                    DefaultEmailAdress = setting.DefaultEmailAdress,
                    GeneralSettings = setting.GeneralSettings,
                    FormatingSettings = setting.FormatingSettings,
                    AccountPolicySettings = setting.AccountPolicySettings,
                    Modules = setting.Modules,
                    AuditTrailSettings = setting.AuditTrailSettings,
                    SupportedLanguages = setting.SupportedLanguages
                };
            }
            else
            {
                return null;
            }
        }
    }
}
