using System;
using Newtonsoft.Json.Linq;
using VelneNix.Shared.WebCommon.Web;

namespace VelneNix.Enterprise.BusinessLayer.Shared.ExNotifications
{
    /// <summary>
    /// Sends a notification to a user's Microsoft Teams or Slack channel, through the incoming
    /// webhook URL the user set for that channel.
    /// </summary>
    public class ExNotifications
    {
        /// <summary>
        /// Posts a Teams card as JSON to the webhook and gives back the reply's body.
        /// </summary>
        public string PassComplexData(JObject card, string webhookUrl)
        {
            using (var response = WebClient.ApiCall(new Uri(webhookUrl), false, "POST", card))
            {
                return response.Content.ReadAsStringAsync().Result;
            }
        }

        /// <summary>
        /// Posts the message to the Slack webhook, with the description and the time it was sent,
        /// under the given user name.
        /// </summary>
        public string SendToSlack(string webhookUrl, string message, string username, string description)
        {
            ISlackClient client = new SlackClient(webhookUrl);
            return client.PostMessage1(message, description, DateTime.UtcNow.ToString("u"), username);
        }
    }
}
