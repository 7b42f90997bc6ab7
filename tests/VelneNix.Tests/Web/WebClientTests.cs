/*
 * Each instance finds a free loopback port by opening and closing a TcpListener, then starts an
 * HttpListener on that URL and serves it from a background loop. Serve stores the method, content
 * type, Accept, Authorization and body of each request in a shared list. It answers with the
 * current status, a session cookie and a fixed JSON body. Tests call WebClient.ApiCallAsync or
 * ApiFileTransferCallAsync against it and check both what the listener received and what came
 * back. Dispose closes the listener, which ends Serve.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Principals;
using VelneNix.Tests.Shared;
using WebClient = VelneNix.Shared.WebCommon.Web.WebClient;
using Xunit;

namespace VelneNix.Tests.Web
{
    /// <summary>
    /// WebClient against a listener on this machine, which records each request and answers with
    /// a status, a cookie and a JSON body. The token's keys come from the shared settings.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class WebClientTests : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Uri url;
        /// <summary>
        /// Filled by the Serve task and read by the tests; Serve adds to it under a lock.
        /// </summary>
        private readonly List<(string Method, string ContentType, string Accept, string Authorization, string Body)> requests = new List<(string, string, string, string, string)>();
        /// <summary>
        /// A test may change this before making its call; Serve reads it again for every response.
        /// </summary>
        private HttpStatusCode status = HttpStatusCode.OK;

        public WebClientTests()
        {
            SharedSettings.Use();
            // Port 0 lets the system pick a free port. Stopping the socket releases that port, so
            // the HttpListener prefix can use its number.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();

            url = new Uri($"http://localhost:{port}/api/version/");
            listener.Prefixes.Add(url.AbsoluteUri);
            listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // GetContextAsync throws once Dispose closes the listener, and returning here ends
                // the loop.
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }

                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                lock (requests)
                    requests.Add((context.Request.HttpMethod, context.Request.ContentType, context.Request.Headers["Accept"], context.Request.Headers["Authorization"], body));

                context.Response.StatusCode = (int)status;
                context.Response.AppendHeader("Set-Cookie", "session=abc; path=/");
                byte[] reply = Encoding.UTF8.GetBytes("{\"LatestVersion\":\"2.0.0.0\"}");
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                // Closing the response sends it to the client; until then ApiCallAsync would still
                // be waiting.
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        [Fact]
        public async Task PostSendsJsonAndAsksForJson()
        {
            HttpResponseMessage response = await WebClient.ApiCallAsync(url, false, "POST", (object)new { CurrentVersion = "1.0.0.0" });

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("{\"LatestVersion\":\"2.0.0.0\"}", await response.Content.ReadAsStringAsync());
            var request = Assert.Single(requests);
            Assert.Equal("POST", request.Method);
            Assert.StartsWith("application/json", request.ContentType);
            Assert.Equal("application/json", request.Accept);
            Assert.Equal("{\"CurrentVersion\":\"1.0.0.0\"}", request.Body);
        }

        [Fact]
        public async Task TokenCarriesTheTimeAndClientEncryptedWithThePublicKey()
        {
            await WebClient.ApiCallAsync(url, true, "GET", (object)null);

            string[] header = Assert.Single(requests).Authorization.Split(' ');
            Assert.Equal("Authorization", header[0]);
            // The header reads "Authorization <token>". The token is URL-decoded, decrypted with
            // the key XML from the shared settings, and split on "@@" into the send time and the
            // client's GID.
            string[] token = ProxyProvider.DecryptText(HttpUtility.UrlDecode(header[1]), 1024, ShConfigurationManager.Instance.Keys.PrivateAndPublicKeyXml).Split(new[] { "@@" }, StringSplitOptions.None);
            // The time is parsed in an exact invariant format and must fall within a minute of
            // UtcNow, so the client sends UTC.
            DateTime sent = DateTime.ParseExact(token[0], "ddMMyyyy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            Assert.InRange(sent, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
            Assert.Equal(ShConfigurationManager.Instance.ClientApp.ClientGid.ToString(), token[1]);
        }

        [Fact]
        public async Task MethodNameChoosesTheRequest()
        {
            await WebClient.ApiCallAsync(url, false, "GET", (object)null);
            await WebClient.ApiCallAsync(url, false, "SEND", (object)new Dictionary<string, string> { { "UserName", "buyer" }, { "Password", "p&w" } });
            await WebClient.ApiCallAsync(url, false, "SEND", (object)new { Id = 7 });
            await WebClient.ApiCallAsync(url, false, "get", (object)new { Id = 8 });
            await WebClient.ApiCallAsync(url, false, "DELETE", (object)null);

            // Expected results: GET sends an empty body, and "SEND" goes out as POST. A dictionary
            // is form-encoded, with & escaped to %26, while other objects are sent as JSON.
            // Lowercase "get" with data is also sent as a POST.
            Assert.Equal(("GET", ""), (requests[0].Method, requests[0].Body));
            Assert.Equal(("POST", "application/x-www-form-urlencoded", "UserName=buyer&Password=p%26w"), (requests[1].Method, requests[1].ContentType, requests[1].Body));
            Assert.Equal(("POST", "{\"Id\":7}"), (requests[2].Method, requests[2].Body));
            Assert.Equal(("POST", "{\"Id\":8}"), (requests[3].Method, requests[3].Body));
            Assert.Equal("DELETE", requests[4].Method);
        }

        [Fact]
        public async Task CookiesTheServiceSetsAreKept()
        {
            var cookies = new CookieContainer();

            // When a CookieContainer is passed as the data argument, the client stores the
            // listener's Set-Cookie in it, so "session" reads back as "abc".
            await WebClient.ApiCallAsync(url, false, "GET", cookies);

            Assert.Equal("abc", cookies.GetCookies(url)["session"]?.Value);
        }

        [Fact]
        public async Task FileUploadSendsDataAndFileAndReturnsOnlyTheStatus()
        {
            status = HttpStatusCode.Accepted;

            // The JSON goes in a part named data and the bytes in a file part named after the
            // file. The response has the listener's Accepted status but null Content.
            HttpResponseMessage response = await WebClient.ApiFileTransferCallAsync(url, false, "invoice.csv", Encoding.UTF8.GetBytes("1,2,3"), "{\"Batch\":4}");

            Assert.Equal(HttpStatusCode.Accepted, response.StatusCode);
            Assert.Null(response.Content);
            var request = Assert.Single(requests);
            Assert.StartsWith("multipart/form-data", request.ContentType);
            Assert.Contains("name=data", request.Body);
            Assert.Contains("{\"Batch\":4}", request.Body);
            Assert.Contains("filename=invoice.csv", request.Body);
            Assert.Contains("1,2,3", request.Body);
        }
    }
}
