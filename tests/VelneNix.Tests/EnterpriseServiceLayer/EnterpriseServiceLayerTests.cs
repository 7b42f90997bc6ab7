using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;
using VelneNix.Enterprise.BusinessLayer.Shared.ExNotifications;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Tests.Shared;
using Xunit;

namespace VelneNix.Tests.EnterpriseServiceLayer
{
    /// <summary>
    /// 003's own jobs that need no database: a report assembled before it is saved, and a
    /// notification delivered to a user's Teams and Slack channels through their webhooks.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class EnterpriseServiceLayerTests
    {
        static EnterpriseServiceLayerTests()
        {
            SharedSettings.Use();
        }

        [Fact]
        public void UnsavedReportKeepsTheFiltersAndColumnsAddedToIt()
        {
            var report = new SlReport();
            var kept = new SlReportFilter { FilterPropertyName = "SupplierName", DefaultValue = "Acme" };
            // The collection removes by id, so the filter taken off is one already saved (id 12).
            var dropped = new SlReportFilter(12) { FilterPropertyName = "Status" };
            report.AddReportFilter(kept);
            report.AddReportFilter(dropped);
            report.RemoveReportFilter(dropped);
            report.AddReportColumn(new SlReportColumn { PropertyName = "Total", ColumnNumber = 2 });

            Assert.Equal(new[] { ("SupplierName", "Acme") }, report.GetReportFilters().Select(f => (f.FilterPropertyName, f.DefaultValue)));
            Assert.Equal(new[] { ("Total", 2) }, report.GetReportColumns(reload: true).Select(c => (c.PropertyName, c.ColumnNumber)));
        }

        [Fact]
        public void TeamsAndSlackWebhooksReceiveTheNotification()
        {
            using (var hook = new Webhook())
            {
                var card = new MsTeamsNotificationCardGenerator().GenerateIntegrationCard("ann@example.com", "Ann", "PO-7 approved", "Within budget", "http://localhost/history/3");
                Assert.Equal("1", new ExNotifications().PassComplexData(JObject.FromObject(card), hook.Url));
                var teams = hook.Next();
                Assert.Equal("MessageCard", (string)teams["@type"]);
                var section = teams["sections"][0];
                Assert.Equal(("Ann", "ann@example.com"), ((string)section["activityTitle"], (string)section["activitySubtitle"]));
                Assert.Contains("PO-7 approved", (string)section["text"]);
                Assert.Contains("Within budget", (string)section["text"]);
                Assert.Equal("http://localhost/history/3", (string)teams["potentialAction"][0]["targets"][0]["uri"]);

                new ExNotifications().SendToSlack(hook.Url, "PO-7 approved", "ann@example.com", "Within budget");
                var slack = hook.Next();
                Assert.Equal(("PO-7 approved", "ann@example.com", "Within budget"),
                    ((string)slack["text"], (string)slack["username"], (string)slack["attachments"][0]["text"]));
            }
        }

        /// <summary>
        /// A channel's incoming webhook on this machine: keeps each posted JSON body and answers "1".
        /// </summary>
        private sealed class Webhook : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            private readonly BlockingCollection<JObject> bodies = new BlockingCollection<JObject>();
            public readonly string Url;

            public Webhook()
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = $"http://localhost:{port}/hook/";
                listener.Prefixes.Add(Url);
                listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            private void Serve()
            {
                try
                {
                    while (listener.IsListening)
                    {
                        var context = listener.GetContext();
                        using (var reader = new StreamReader(context.Request.InputStream))
                            bodies.Add(JObject.Parse(reader.ReadToEnd()));
                        using (var writer = new StreamWriter(context.Response.OutputStream))
                            writer.Write("1");
                    }
                }
                catch (HttpListenerException) { }
                catch (ObjectDisposedException) { }
            }

            public JObject Next()
            {
                Assert.True(bodies.TryTake(out var body, TimeSpan.FromSeconds(10)));
                return body;
            }

            public void Dispose() => listener.Close();
        }
    }
}
