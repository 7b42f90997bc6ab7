using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;

namespace VelneNix.Shared.ServiceLayer.Base
{
    /// <summary>
    /// Service-layer base for wrappers of entities that are not stored in the database; each
    /// subclass sets targetEntity and casts it to its own type.
    /// </summary>
    public abstract class SlNonDbObject : IUniqueEntity
    {
        protected internal NonDbEntity targetEntity;

        public string UniqueId => targetEntity.UniqueId;
    }
}
