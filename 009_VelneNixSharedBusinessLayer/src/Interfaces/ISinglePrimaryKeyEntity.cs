/*
 * An entity keyed by a single integer Id.
 */
namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    public interface ISinglePrimaryKeyEntity
    {
        int Id { get; }
    }
}
