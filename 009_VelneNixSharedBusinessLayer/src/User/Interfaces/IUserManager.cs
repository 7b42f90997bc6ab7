/*
 * Declares access to the current user and a username-and-password check that returns a boolean.
 */
namespace VelneNix.Shared.BusinessLayer.User.Interfaces
{
    public interface IUserManager
    {
        VelneNix.Shared.BusinessLayer.Interfaces.IUser CurrentUser { get; }
        bool CheckAndLoginUser(string username, string password);
    }
}
