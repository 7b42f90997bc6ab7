/*
 * Audits an action on a settings object, with an optional message, and returns success; unlike the
 * entity managers, it has no value manager.
 */
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Base;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;

namespace VelneNix.Shared.BusinessLayer.Audit.Interfaces
{
    public interface ISettingsAuditTrailManager
    {
        bool Audit(ShSettingsBase settings, AuditableAction action);
        bool Audit(ShSettingsBase settings, string auditMessage, AuditableAction action);
    }
}
