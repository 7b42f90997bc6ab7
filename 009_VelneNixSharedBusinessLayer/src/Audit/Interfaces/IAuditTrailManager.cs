/*
 * Records an action on a persistent entity, with or without a message, returning success as a
 * bool, and exposes the value manager.
 */
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;

namespace VelneNix.Shared.BusinessLayer.Audit.Interfaces
{
    public interface IAuditTrailManager
    {
        bool Audit(PersistentEntity persistentEntity, AuditableAction action);
        bool Audit(PersistentEntity persistentEntity, string auditMessage, AuditableAction action);
        IAuditTrailValueManager ValueManager { get; }
    }
}
