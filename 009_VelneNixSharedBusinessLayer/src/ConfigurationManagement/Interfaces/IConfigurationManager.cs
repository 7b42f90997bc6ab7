/*
 * Declares a single read-only entry point to the application's settings: sixteen get-only
 * properties, each returning one settings group object from the Settings namespace. With no
 * setters, callers can read any group through this interface but cannot replace one; how and when
 * the groups are loaded is left to the implementing class.
 */
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Interfaces
{
    /// <summary>
    /// One access point to the settings groups read from the configuration folders.
    /// </summary>
    public interface IConfigurationManager
    {
        ShAccountPolicySettings AccountPolicy { get; }
        ShAttributeSettings Attributes { get; }
        ShAuditTrailSettings AuditTrailSettings { get; }
        ShClientApplicationSettings ClientApp { get; }
        ShConnectionStringSettings ConnectionStrings { get; }
        ShEmailSettings Email { get; }
        ShFormattingSettings Formatting { get; }
        ShGeneralSettings General { get; }
        ShModulesSettings Modules { get; }
        ShPathSettings Path { get; }
        ShMappingSettings Mapping { get; }
        ShSSOSettings SSO { get; }
        ShKeysSettings Keys { get; }
        ShApplicationSettings Application { get; }
        ShLicenceStatusSettings LicenceStatus { get; }
        ShInternalIntegrationSettings InternalIntegration { get; }
    }
}
