using System;
using Newtonsoft.Json.Linq;
using VelneNix.Shared.WebCommon.Web;

namespace VelneNix.Enterprise.BusinessLayer.Shared.ExNotifications
{
    /// <summary>
    /// Posts messages to one Slack incoming webhook; each call gives back the reply's body.
    /// </summary>
    public class SlackClient : ISlackClient
    {
        private readonly Uri webhookUrl;

        public SlackClient(string webhookUrl)
        {
            this.webhookUrl = new Uri(webhookUrl);
        }

        public string PostMessage(string text, string username = null, string channel = null)
        {
            return Post(new JObject { ["text"] = text, ["username"] = username, ["channel"] = channel });
        }

        /// <summary>
        /// The message goes as the text, the description and time as an attachment under it.
        /// </summary>
        public string PostMessage1(string inMessage, string description, string dateTime, string username = null, string channel = null)
        {
            var attachment = new JObject { ["text"] = description, ["footer"] = dateTime };
            return Post(new JObject { ["text"] = inMessage, ["username"] = username, ["channel"] = channel, ["attachments"] = new JArray(attachment) });
        }

        private string Post(JObject payload)
        {
            using (var response = WebClient.ApiCall(webhookUrl, false, "POST", payload))
            {
                return response.Content.ReadAsStringAsync().Result;
            }
        }
    }
}
