/*
 * Holds one support contact's display name and email, as listed by DNAClientSettings.
 */
namespace VelneNix.Shared.BusinessLayer
{
    public class SimpleContact
    {
        #region Public Properties (2) 

        public string DisplayName { get; set; }
        public string Email { get; set; }

        #endregion Public Properties 
    }
}
