/*
 * The same audit contract as for persistent entities, but it takes a dynamic persistent entity;
 * each overload returns success as a bool.
 */
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;

namespace VelneNix.Shared.BusinessLayer.Audit.Interfaces
{
    public interface IDynamicAuditTrailManager
    {
        bool Audit(DynamicPersistentEntity persistentEntity, AuditableAction action);
        bool Audit(DynamicPersistentEntity persistentEntity, string auditMessage, AuditableAction action);
        IAuditTrailValueManager ValueManager { get; }
    }
}
