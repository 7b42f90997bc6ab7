/*
 * Produces a password string, optionally of a given length.
 */
namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    public interface IPasswordGenerator
    {
        string GeneratePassword();
        string GeneratePassword(int length);
    }
}
