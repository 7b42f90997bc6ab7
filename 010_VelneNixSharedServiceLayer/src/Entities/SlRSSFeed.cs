/*
 * Holds an RSS feed's title and its list of items.
 */
using System.Collections.Generic;

namespace VelneNix.Shared.ServiceLayer.Entities
{
    public class SlRSSFeed
    {
        public string Title { get; set; }

        public List<SlRSSItem> Items { get; set; }
    }
}
