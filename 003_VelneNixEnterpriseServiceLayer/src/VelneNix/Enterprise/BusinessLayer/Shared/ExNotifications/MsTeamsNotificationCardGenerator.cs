using Newtonsoft.Json.Linq;

namespace VelneNix.Enterprise.BusinessLayer.Shared.ExNotifications
{
    /// <summary>
    /// Builds the message cards sent to a Teams channel's incoming webhook: who sent it, the
    /// notification's text and its description.
    /// </summary>
    public class MsTeamsNotificationCardGenerator
    {
        public JObject GenerateCard(string email, string username, string message, string description)
        {
            return new JObject
            {
                ["@type"] = "MessageCard",
                ["@context"] = "http://schema.org/extensions",
                ["summary"] = message,
                ["sections"] = new JArray(new JObject
                {
                    ["activityTitle"] = username,
                    ["activitySubtitle"] = email,
                    ["text"] = string.IsNullOrEmpty(description) ? message : message + "\n\n" + description
                })
            };
        }

        /// <summary>
        /// The accounting-import card adds a button that opens the import's history.
        /// </summary>
        public JObject GenerateIntegrationCard(string email, string username, string message, string description, string historyLink)
        {
            var card = GenerateCard(email, username, message, description);
            if (!string.IsNullOrEmpty(historyLink))
            {
                card["potentialAction"] = new JArray(new JObject
                {
                    ["@type"] = "OpenUri",
                    ["name"] = "History",
                    ["targets"] = new JArray(new JObject { ["os"] = "default", ["uri"] = historyLink })
                });
            }
            return card;
        }
    }
}
