using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Objects;
using Xunit;

namespace VelneNix.Tests.Shared
{
    /// <summary>
    /// What the tests of every area do behind the host setup: make users, sign one in, keep what
    /// the code logs for a failure's message.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// What the code logged while a user was signed in through SignIn.
        /// </summary>
        public static readonly KeptLog Log = new KeptLog();

        private static readonly Lazy<User> admin = new Lazy<User>(() =>
        {
            SharedSettings.Use();
            // A new installation's first user is saved before anyone is signed in.
            using (SignIn(new User { IsSystem = true }))
                return NewUser("admin", "System", isSystem: true);
        });

        /// <summary>
        /// The system user, who passes every permission and approval check: the one a test class
        /// signs in in its own setup to make the rows its tests stand on.
        /// </summary>
        public static User Admin => admin.Value;

        /// <summary>
        /// A saved, active user with an e-mail of its own and the fields given (the user saving it
        /// is the one signed in).
        /// </summary>
        public static User NewUser(string firstName, string lastName, int? departmentId = null, int accountId = 0, bool isSystem = false)
        {
            var user = new User
            {
                Email = $"{firstName.ToLowerInvariant()}.{Guid.NewGuid():N}@example.com", FirstName = firstName, LastName = lastName,
                IsActive = true, DepartmentId = departmentId, AccountId = accountId, IsSystem = isSystem,
            };
            Assert.True(user.Save(), "User not saved " + Log.Take());
            return user;
        }

        /// <summary>
        /// Makes the user the one the layers act for, as the web application's sign-in does, with
        /// what the code logs kept in Log, until the result is disposed.
        /// </summary>
        public static IDisposable SignIn(User user)
        {
            var before = (User.currentUser, ShUser.currentUser, StaticProxy.Logger);
            User.currentUser = user;
            ShUser.CurrentUser = user;
            StaticProxy.Logger = Log;
            return new Undo(() => (User.currentUser, ShUser.currentUser, StaticProxy.Logger) = before);
        }
    }

    /// <summary>
    /// Keeps what the code logs (errors, warnings), for the failure messages.
    /// </summary>
    public sealed class KeptLog : ILogger
    {
        private readonly List<string> entries = new List<string>();

        /// <summary>
        /// What was logged since the last Take.
        /// </summary>
        public string Take() { lock (entries) { var text = string.Join("\n", entries); entries.Clear(); return text; } }
        private void Add(object entry) { lock (entries) entries.Add(entry.ToString()); }
        public void Log(Exception x) => Add(x);
        public void LogError(Exception x) => Add(x);
        public void LogFatal(Exception x) => Add(x);
        public void LogError(string message) => Add(message);
        public void LogFatal(string message) => Add(message);
        public void LogWarning(string message) => Add(message);
        public void LogDebug(string message) { }
        public void LogInfo(string message) { }
    }

    /// <summary>
    /// Runs an action when disposed: puts back what a test changed.
    /// </summary>
    public sealed class Undo : IDisposable
    {
        private readonly Action action;
        public Undo(Action action) { this.action = action; }
        public void Dispose() => action();
    }

    /// <summary>
    /// The messages SmtpClient wrote into the pickup folder of the host's e-mail settings.
    /// </summary>
    public static class Mail
    {
        public sealed class Message
        {
            public string File, To, Subject, Body, Text;
        }

        private static readonly ConcurrentDictionary<string, Message> read = new ConcurrentDictionary<string, Message>();

        /// <summary>
        /// The messages that match, waiting until count have come (mail goes out on threads of
        /// its own).
        /// </summary>
        public static IList<Message> Where(Func<Message, bool> match, int count = 1)
        {
            var deadline = DateTime.UtcNow.AddSeconds(10);
            while (true)
            {
                var found = Directory.GetFiles(SharedSettings.PickupFolder, "*.eml").Select(Read).Where(message => message != null && match(message)).ToList();
                if (found.Count >= count || DateTime.UtcNow > deadline)
                    return found;
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// The messages to the address, waiting until count have come.
        /// </summary>
        public static IList<Message> To(string address, int count = 1) => Where(message => message.To.Contains(address), count);

        /// <summary>
        /// The text of the first message to the address, or an empty one when none came.
        /// </summary>
        public static string WaitFor(string address) => To(address).FirstOrDefault()?.Text ?? "";

        private static Message Read(string path)
        {
            if (read.TryGetValue(path, out var known))
                return known;
            // SmtpClient writes a message in parts from its own thread: a file written to in the
            // last half second may not be whole yet, so it is read once it has stood that long.
            if (DateTime.UtcNow - System.IO.File.GetLastWriteTimeUtc(path) < TimeSpan.FromMilliseconds(500))
                return null;
            try
            {
                var text = System.IO.File.ReadAllText(path);
                var lines = text.Replace("\r\n", "\n");
                var split = lines.IndexOf("\n\n", StringComparison.Ordinal);
                var headers = Regex.Replace(lines.Substring(0, split), "\n[ \t]+", " ").Split('\n');
                string Header(string name) => headers.FirstOrDefault(line => line.StartsWith(name + ": "))?.Substring(name.Length + 2) ?? "";
                var message = new Message { File = path, To = Header("To"), Subject = Header("Subject"), Body = lines.Substring(split + 2), Text = text };
                // A message the folder has held a while is whole: it is read once.
                if (DateTime.UtcNow - System.IO.File.GetLastWriteTimeUtc(path) > TimeSpan.FromSeconds(5))
                    read[path] = message;
                return message;
            }
            catch (Exception e) when (e is IOException || e is ArgumentOutOfRangeException)
            {
                return null; // still being written
            }
        }
    }

    /// <summary>
    /// The texts: the template given for a resource key, else the key itself.
    /// </summary>
    public sealed class TemplateLocal : ILocal
    {
        private readonly Dictionary<string, string> templates;

        public TemplateLocal(Dictionary<string, string> templates)
        {
            this.templates = templates;
        }

        public string GetString(string resourceName, string key) => templates.TryGetValue(key, out var template) ? template : key;
        public string GetString(string resourceName, string key, CultureInfo culture) => GetString(resourceName, key);
    }

    /// <summary>
    /// A channel's incoming webhook on this machine: keeps each posted JSON body and answers "1".
    /// </summary>
    public sealed class Webhook : IDisposable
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

        /// <summary>Whether anything more was posted (the sends are made before the call returns).</summary>
        public bool Any() => bodies.Count > 0;

        public void Dispose() => listener.Close();
    }
}
