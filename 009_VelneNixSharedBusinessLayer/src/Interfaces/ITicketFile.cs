/*
 * A file tied to an issue: its name, raw bytes, ids, and the user name with first and last names.
 */
namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    public interface ITicketFile
    {
        string FileName { get; set; }
        byte[] FileData { get; set; }
        int Id { get; set; }
        int UserId { get; set; }
        int IssueId { get; set; }
        string Username { get; set; }
        string UserFirstName { get; set; }
        string UserLastName { get; set; }
    }
}
