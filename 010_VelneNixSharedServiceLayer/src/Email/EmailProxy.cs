using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Email.Emails;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Shared.ServiceLayer.Email
{
    /// <summary>
    /// Sends the shared layer's account emails through the registered email manager.
    /// </summary>
    public class EmailProxy
    {
        public static bool SendWelcomeEmail(IUser sender, string passwordGuid, string userEmail)
        {
            return StaticProxy.EmailManager.SendEmailAsyncThread(ShWelcomeEmail.Create(sender, userEmail, passwordGuid));
        }
    }
}
