// Stand-in for OpenPop.NET's mail message type (NuGet does not serve OpenPop.NET).
// VelneNix.Shared.WebCommon's IEmailReceiver only names the type; it holds the raw message bytes.
namespace OpenPop.Mime
{
    public class Message
    {
        public Message(byte[] rawMessage)
        {
            RawMessage = rawMessage;
        }

        public byte[] RawMessage { get; }
    }
}
