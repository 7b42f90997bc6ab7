/*
 * Anything that exposes a read-only user.
 */
namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    public interface IHaveUser
    {
        IUser User { get; }
    }
}
