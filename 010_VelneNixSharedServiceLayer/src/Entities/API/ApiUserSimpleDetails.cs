/*
 * Holds a user's name, email, id, phone and admin flag.
 */
namespace VelneNix.Shared.ServiceLayer.Entities.API
{
    public class ApiUserSimpleDetails
    {
        public string FullName { get; set; }
        public string Email { get; set; }
        public int Id { get; set; }
        public string Phone { get; set; }
        public bool IsAdmin { get; set; }
    }
}
