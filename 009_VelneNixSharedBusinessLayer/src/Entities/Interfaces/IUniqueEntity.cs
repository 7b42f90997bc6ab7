/*
 * An entity that exposes a string unique id.
 */
namespace VelneNix.Shared.BusinessLayer.Entities.Interfaces
{
    public interface IUniqueEntity
    {
        string UniqueId { get; }
    }
}
