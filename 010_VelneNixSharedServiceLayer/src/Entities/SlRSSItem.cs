/*
 * Holds one RSS item's title, summary, publish date and a list of links.
 */
using System;
using System.Collections.Generic;

namespace VelneNix.Shared.ServiceLayer.Entities
{
    public class SlRSSItem
    {
        public string Title { get; set; }
        public string Summary { get; set; }
        public List<String> Links { get; set; }
        public DateTime PublishedDate { get; set; }
    }
}
