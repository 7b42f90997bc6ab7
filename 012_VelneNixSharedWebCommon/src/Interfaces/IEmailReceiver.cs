/*
 * Contract to receive mail and to process one OpenPop message for a server.
 */
using OpenPop.Mime;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Shared.WebCommon.Interfaces
{
    public interface IEmailReceiver
    {
        bool Receive();

        bool Process(Message message, IEmailServer server);
    }
}
