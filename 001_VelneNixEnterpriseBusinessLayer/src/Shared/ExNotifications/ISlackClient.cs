/*
 * Contract for posting Slack messages; both methods return a string, and their optional username
 * and channel default to null.
 */
namespace VelneNix.Enterprise.BusinessLayer.Shared.ExNotifications
{
    public interface ISlackClient
    {
        string PostMessage(string text, string username = null, string channel = null);
        string PostMessage1(string inMessage, string description, string dateTime, string username = null, string channel = null);
    }
}
