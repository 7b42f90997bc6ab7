/*
 * Loads a syndication feed from the given URI or path into an SlRSSFeed. It copies the feed title
 * and, for each item, its title, summary, publish date and link URIs. Parsing runs on a
 * thread-pool task so callers can await it. An empty link returns null.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml;
using VelneNix.Shared.ServiceLayer.Entities;

namespace VelneNix.Shared.WebCommon.EntityManagers
{
    public class RSSManager
    {
        public static async Task<SlRSSFeed> Read(string feedLink)
        {
            if (string.IsNullOrEmpty(feedLink)) return null;

            try
            {
                var rss = new SlRSSFeed();

                // With no resolver, the DTD is parsed but external resources it references are not
                // fetched.
                var xmlReaderSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null };

                using (var reader = XmlReader.Create(feedLink, xmlReaderSettings))
                {
                    // SyndicationFeed.Load reads synchronously, so Task.Run keeps it off the
                    // caller's thread.
                    var feed = await Task.Run(() => System.ServiceModel.Syndication.SyndicationFeed.Load(reader));
                    rss.Title = feed.Title.Text;

                    // Items stays null, not empty, for a feed without entries.
                    if (feed.Items.Any())
                    {
                        rss.Items = new System.Collections.Generic.List<SlRSSItem>();
                        foreach (var item in feed.Items)
                        {
                            var rssItem = new SlRSSItem { Title = item.Title != null ? item.Title.Text : null, Summary = item.Summary != null ? item.Summary.Text : null};

                            // MinValue means the item carried no publish date, so PublishedDate is
                            // left unset.
                            if (item.PublishDate != DateTimeOffset.MinValue)
                            {
                                rssItem.PublishedDate = DateTime.Parse(item.PublishDate.ToString());
                            }

                            // Links likewise stays null when an item has none.
                            if (item.Links.Any())
                            {
                                rssItem.Links = new System.Collections.Generic.List<string>();
                                foreach (var link in item.Links) rssItem.Links.Add(link.Uri.ToString());
                            }

                            rss.Items.Add(rssItem);
                        }
                    }
                }

                return rss;
            }
            catch (CommunicationException)
            {
                // Only CommunicationException becomes null; other exceptions reach the caller.
                return null;
            }
        }
    }
}
