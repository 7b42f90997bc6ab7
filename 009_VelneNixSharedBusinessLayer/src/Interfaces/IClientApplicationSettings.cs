/*
 * Settings for one client application: title, id, company, client and version guids, an email
 * notification switch and default address, grouped general, formatting, account policy, module and
 * audit trail settings, and languages.
 */
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using System;
using System.Collections.Generic;

namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    public interface IClientApplicationSettings
    {
        String Title { get; set; }
        String Id { get; set; }
        string CompanyName { get; set; }
        Guid ClientGid { get; set; }
        Guid ClientApplicationVersion { get; set; }

        bool EmailNotificationsEnabled { get; set; }
        string DefaultEmailAdress { get; set; }

        ShGeneralSettings GeneralSettings { get; set; }
        ShFormattingSettings FormatingSettings { get; set; }
        ShAccountPolicySettings AccountPolicySettings { get; set; }
        ShModulesSettings Modules { get; set; }
        ShAuditTrailSettings AuditTrailSettings { get; set; }

        List<ShSupportedLanguage> SupportedLanguages { get; set; }
    }
}
