/*
 * Runs a small HTTP server on a loopback port, backed by HttpListener, for tests whose code under
 * test makes outgoing calls. The constructor finds a free port, starts listening and launches a
 * background loop. For each request, the loop reads the body, records the path, the Authorization
 * header and the body, and then writes the status, content type and body returned by the test's
 * handler. Disposing closes the listener, which ends the loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace VelneNix.Tests.SharedJobs
{
    /// <summary>
    /// A service on this machine for the shared layer's outgoing calls (SSO APIs, feeds): it keeps
    /// each request (path, headers, body) and answers with what the test's handler returns for it.
    /// </summary>
    public sealed class LocalService : IDisposable
    {
        /// <summary>
        /// The handler is called once per request, on the background loop's thread, with the
        /// already-read body as UTF-8 text.
        /// </summary>
        public delegate (int Status, string ContentType, string Body) Handler(string path, HttpListenerRequest request, string body);

        private readonly HttpListener listener = new HttpListener();
        private readonly Handler handler;

        /// <summary>
        /// Serve adds to this list under a lock on the list itself, because it runs on a pool
        /// thread.
        /// </summary>
        public readonly List<(string Path, string Authorization, string Body)> Requests = new List<(string, string, string)>();

        public string BaseUrl { get; }

        public LocalService(Handler handler)
        {
            this.handler = handler;
            // Binding to port 0 lets the OS choose a free port, which is read back and then
            // released so HttpListener can use it.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            BaseUrl = $"http://localhost:{port}";
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            // The loop is started without being awaited; it stops only when the listener stops or
            // GetContextAsync throws.
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // After Dispose closes the listener, the pending GetContextAsync throws, and
                // returning here ends the loop quietly.
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }

                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                string path = context.Request.Url.AbsolutePath;
                // WebHeaderCollection lookups ignore case, so "authorization" matches the
                // Authorization header.
                lock (Requests)
                    Requests.Add((path, context.Request.Headers["authorization"], body));

                var (status, contentType, reply) = handler(path, context.Request, body);
                // A null body from the handler is sent as an empty body.
                byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "");
                context.Response.StatusCode = status;
                context.Response.ContentType = contentType;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                // Closing the response sends it to the client and frees the context before the
                // next request is awaited.
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
