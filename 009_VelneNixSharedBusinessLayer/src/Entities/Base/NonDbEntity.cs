/*
 * Base for entities with no database table, requiring only a unique string id.
 */
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;

namespace VelneNix.Shared.BusinessLayer.Entities.Base
{
    public abstract class NonDbEntity : IUniqueEntity
    {
        public abstract string UniqueId { get; }
    }
}
