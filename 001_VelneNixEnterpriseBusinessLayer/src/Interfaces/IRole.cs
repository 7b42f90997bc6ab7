/*
 * Contract for objects exposing a readable and writable integer role id.
 */
using VelneNix.Shared.BusinessLayer;

namespace VelneNix.Enterprise.BusinessLayer.Interfaces
{
    public interface IRole
    {
        int RoleId { get; set; }
        
    }
}
