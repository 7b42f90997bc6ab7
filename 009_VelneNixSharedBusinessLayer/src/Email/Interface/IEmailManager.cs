/*
 * Offers three send methods; only the synchronous one takes an optional user id and extra data,
 * and only one returns a task.
 */
using System.Threading.Tasks;

namespace VelneNix.Shared.BusinessLayer.Email.Interface
{
    public interface IEmailManager
    {
        bool SendEmailSync(IHaveMailMessage email, int? userId = null, object additionalData = null);

        Task<bool> SendEmailAsync(IHaveMailMessage email);

        bool SendEmailAsyncThread(IHaveMailMessage mailMessage);
    }
}
