/*
 * An entity with a settable archived flag.
 */
namespace VelneNix.Shared.BusinessLayer.Entities.Interfaces
{
    public interface IArchiveable
    {
        bool IsArchived { get; set; }
    }
}
