using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Shared.ServiceLayer.Base
{
    /// <summary>
    /// Service-layer base for wrappers of entities that are not stored in the database; each
    /// subclass sets targetEntity and casts it to its own type.
    /// </summary>
    public abstract class SlNonDbObject
    {
        protected internal NonDbEntity targetEntity;
    }
}
