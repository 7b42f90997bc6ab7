using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Shared.ServiceLayer.Base
{
    /// <summary>
    /// Service-layer base for wrappers of audited entities. Target, loading, audit trail and the
    /// create/update/archive notifications all come from SlObject; each constructor passes straight
    /// to it.
    /// </summary>
    public abstract class SlAuditBase<T> : SlObject<T> where T : PersistentEntity
    {
        public SlAuditBase() { }
        public SlAuditBase(int id) : base(id) { }
        protected internal SlAuditBase(T targetEntity) : base(targetEntity) { }
    }
}
