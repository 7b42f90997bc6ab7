/*
 * A named username and password with free-form metadata.
 */
namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    public interface ICredential
    {
        string Name { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        string Metadata { get; set; }
    }
}
