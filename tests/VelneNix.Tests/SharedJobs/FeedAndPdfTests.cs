using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using NReco.PdfGenerator;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Logging;
using VelneNix.Shared.WebCommon.Converters;
using VelneNix.Tests.Shared;
using Xunit;
using EnterpriseCache = VelneNix.Enterprise.ServiceLayer.Base.Cache;

namespace VelneNix.Tests.SharedJobs
{
    /// <summary>
    /// The news feed of the RssList URL of the settings, read from a service on this machine
    /// through the enterprise cache; HTML printed to PDF by wkhtmltopdf, found in the folder of the
    /// NrecoPDFGenratorPath setting.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class FeedAndPdfTests
    {
        public FeedAndPdfTests()
        {
            SharedSettings.Use();
        }

        [Fact]
        public async Task FeedIsReadWithItsItemsAndAFailedReadGivesNone()
        {
            // The handler reads this flag on each request, so the same service first answers 404
            // and then serves the feed without being restarted.
            bool published = false;
            using (var service = new LocalService((path, request, body) => !published || path != "/news/rss"
                ? (404, "text/plain", "")
                : (200, "application/rss+xml", "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>VelneNix news</title><link>http://localhost/news</link><description>News</description>"
                    + "<item><title>Release 2.1</title><description>Approval steps by value</description><link>http://localhost/news/21</link><pubDate>Tue, 04 Mar 2025 10:30:00 GMT</pubDate></item>"
                    + "<item><title>Maintenance</title><description>Sunday night</description><link>http://localhost/news/maintenance</link></item></channel></rss>")))
            {
                // The URL setting is rewritten in Application.config and put back when hostUrl is
                // disposed at the end of the block.
                using var hostUrl = HostUrls.Set(EnterpriseCache.RSS_LIST, service.BaseUrl + "/news/rss");
                // While the service answers 404, the read yields null rather than throwing.
                Assert.Null(await EnterpriseCache.GetRSSFeedAll());

                published = true;
                var feed = await EnterpriseCache.GetRSSFeedAll();

                Assert.Equal("VelneNix news", feed.Title);
                Assert.Equal(new[] { ("Release 2.1", "Approval steps by value"), ("Maintenance", "Sunday night") }, feed.Items.Select(i => (i.Title, i.Summary)));
                Assert.Equal(new[] { "http://localhost/news/21" }, feed.Items[0].Links);
                // The pubDate is given in GMT; the expected value is the same instant converted to
                // the local time zone.
                Assert.Equal(new DateTimeOffset(2025, 3, 4, 10, 30, 0, TimeSpan.Zero).LocalDateTime, feed.Items[0].PublishedDate);
                // An item without a date keeps none.
                Assert.Equal(default(DateTime), feed.Items[1].PublishedDate);
            }
        }

        [Fact]
        public async Task FeedItemsWithoutADescriptionOrATitleAreRead()
        {
            using (var service = new LocalService((path, request, body) => path != "/news/rss"
                ? (404, "text/plain", "")
                : (200, "application/rss+xml", "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>VelneNix news</title><link>http://localhost/news</link><description>News</description>"
                    + "<item><title>Release 2.2</title><link>http://localhost/news/22</link></item>"
                    + "<item><description>Office closed on Friday</description></item></channel></rss>")))
            {
                using var hostUrl = HostUrls.Set(EnterpriseCache.RSS_LIST, service.BaseUrl + "/news/rss");
                var feed = await EnterpriseCache.GetRSSFeedAll();

                // The second item has no title element, so its Title is null while the item is
                // still read.
                Assert.Equal(new[] { "Release 2.2", null }, feed.Items.Select(i => i.Title));
                Assert.Null(feed.Items[0].Summary);
            }
        }

        /// <summary>
        /// PDF headers and page dictionaries are ASCII text, so decoding the bytes this way makes
        /// them searchable with string asserts.
        /// </summary>
        private static string Text(byte[] pdf) => Encoding.ASCII.GetString(pdf);

        [Fact]
        public void HtmlIsPrintedToPdfInThePageSizeAndOrientationAsked()
        {
            // First throws when no PATH folder contains wkhtmltopdf, so the test fails at this
            // line if the tool is not installed.
            string tool = Environment.GetEnvironmentVariable("PATH").Split(Path.PathSeparator).First(dir => File.Exists(Path.Combine(dir, "wkhtmltopdf")));
            // The setting receives the folder that holds the tool, not the path of the binary
            // itself.
            using var hostUrl = HostUrls.Set("NrecoPDFGenratorPath", tool);
            string folder = Path.Combine(Path.GetTempPath(), "velnenix-pdf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string file = Path.Combine(folder, "order.pdf");
                // The overload taking a file path writes the PDF there and reports success as a
                // bool.
                Assert.True(HTMLtoPDFConverter.Instance.ConvertHTMLtoPDFA4(file, "<html><body><h1>Order 7</h1></body></html>"));
                Assert.StartsWith("%PDF-", Text(File.ReadAllBytes(file)));
                // In PDF points, 595 by 842 is the A4 portrait page.
                Assert.Contains("/MediaBox [0 0 595.000000 842.000000]", Text(File.ReadAllBytes(file)));

                // This overload returns the PDF bytes instead of writing a file.
                byte[] landscape = HTMLtoPDFConverter.Instance.ConvertHTMLtoPDFA4("<p>Lines</p>", "<p>Order 7</p>", "<p>Page</p>", PageOrientation.Landscape, PageSize.A5);
                // A5 portrait is 420 by 595 points; in landscape the width and height swap, giving
                // 595 by 420.
                Assert.Contains("/MediaBox [0 0 595.000000 420.000000]", Text(landscape));

                // A PDF that cannot be stored is reported, not thrown.
                Assert.False(HTMLtoPDFConverter.Instance.ConvertHTMLtoPDFA4(Path.Combine(folder, "missing", "order.pdf"), "<p>Order 7</p>"));
            }
            finally
            {
                // Removes the folder with every PDF written into it, even when an assertion has
                // failed.
                Directory.Delete(folder, true);
            }
        }
    }
}
