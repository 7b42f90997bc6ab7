/*
 * Writes audit trail records for settings objects. Each record stores the settings' current XML
 * and its memento's XML as the previous state. On delete, both are left null. A failed save is
 * logged and reported as false, not thrown.
 */
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.Audit.Interfaces;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Base;
using VelneNix.Shared.BusinessLayer.Objects;
using System;

namespace VelneNix.Shared.BusinessLayer.Audit.Managers
{
    public class SettingsAuditTrailManager : ISettingsAuditTrailManager
    {
        public IAuditTrailValueManager ValueManager { get; private set; }

        public SettingsAuditTrailManager()
            : this(new Values.AuditTrailDefaultValueManager())
        {
        }

        public SettingsAuditTrailManager(IAuditTrailValueManager valueManager)
        {
            ValueManager = valueManager;
        }
            
        public bool Audit(ShSettingsBase settings, AuditableAction action)
        {
            // On Delete, both texts are null. Otherwise a missing memento gives a null previous
            // value.
            ShAuditTrail obj = new ShAuditTrail(
                settings,
                action == AuditableAction.Delete ? null : settings.ToXmlString(),
                action == AuditableAction.Delete ? null : settings.Memento != null ? settings.Memento.ToXmlString() : null,
                action);

            try
            {
                // The result of Save is returned as-is. An exception is logged and turned into
                // false below.
                return obj.Save();
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            return false;
        }

        public bool Audit(ShSettingsBase settings, string auditMessage, AuditableAction action)
        {
            ShAuditTrail obj = new ShAuditTrail(
                settings, 
                action == AuditableAction.Delete ? null : string.Format("{0} - {1}, {2}", action.ToString(), auditMessage, settings.ToXmlString()),
                action == AuditableAction.Delete ? null : settings.Memento != null ? settings.Memento.ToXmlString() : null,
                action);

            try
            {
                return obj.Save();
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);
            }

            return false;
        }
    }
}
