/*
 * Contract for objects exposing a readable and writable integer group id.
 */
using VelneNix.Shared.BusinessLayer;

namespace VelneNix.Enterprise.BusinessLayer.Interfaces
{
    public interface IGroup
    {
        int GroupId { get; set; }
        
    }
}
