/*
 * Checks NLogger against a file target written for the test, ElmahLogger against the error signal
 * of a made-up HttpContext, and the DefaultLocal, WinLocal and WebLocal lookups against resx files
 * written for the run. The constructor makes a new folder for each test. Dispose restores the NLog
 * configuration found at construction and clears HttpContext.Current. A test that changes a root
 * path or writes into the host's resource folder undoes that in its own finally.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Web;
using NLog;
using NLog.Config;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Shared.BusinessLayer.Localization;
using VelneNix.Shared.BusinessLayer.Logging;
using VelneNix.Shared.WebCommon.Localization;
using VelneNix.Shared.WebCommon.Logging.Loggers;
using VelneNix.Tests.Shared;
using Xunit;

namespace VelneNix.Tests.SharedLayers
{
    /// <summary>
    /// NLogger writes through the NLog configuration it is given, ElmahLogger raises on the
    /// current request's error signal, and the three ILocal implementations read their resource
    /// files (WebLocal's, the web application's local resources, need the ASP.NET host).
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class LoggingAndLocalisationTests : IDisposable
    {
        private readonly string folder = Path.Combine(SharedSettings.Root, "s10-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured as the instance is built, before any test replaces the configuration.
        /// </summary>
        private readonly LoggingConfiguration hostLogging = LogManager.Configuration;

        public LoggingAndLocalisationTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            LogManager.Configuration = hostLogging;
            HttpContext.Current = null;
        }

        [Fact]
        public void NLoggerWritesAtTheLevelsAndToTheFileItsConfigurationNames()
        {
            var log = Path.Combine(folder, "app.log");
            var config = Path.Combine(folder, "NLog.config");
            // The layout is level|logger|message|exception message, and the minimum level Info
            // means the debug call must be dropped.
            File.WriteAllText(config, "<nlog xmlns=\"http://www.nlog-project.org/schemas/NLog.xsd\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><targets>" +
                "<target xsi:type=\"File\" name=\"file\" fileName=\"" + log + "\" layout=\"${level:uppercase=true}|${logger}|${message}|${exception:format=Message}\" />" +
                "</targets><rules><logger name=\"*\" minlevel=\"Info\" writeTo=\"file\" /></rules></nlog>");
            LogManager.Configuration = new XmlLoggingConfiguration(config);

            var logger = new NLogger();
            logger.LogInfo("Order 7 approved");
            logger.LogDebug("not written below Info");
            // An exception on its own is written at Error with a fixed message, and the
            // exception's message goes in the last field.
            logger.Log(new InvalidOperationException("stock went negative"));
            logger.LogFatal("database gone");
            // Flushed before reading, so buffered writes reach the file.
            LogManager.Flush();

            Assert.Equal(new[]
            {
                "INFO|VelneNix.Shared.BusinessLayer.Logging.NLogger|Order 7 approved|",
                "ERROR|VelneNix.Shared.BusinessLayer.Logging.NLogger|An error has happened|stock went negative",
                "FATAL|VelneNix.Shared.BusinessLayer.Logging.NLogger|database gone|",
            }, File.ReadAllLines(log));
        }

        [Fact]
        public void ElmahLoggerRaisesErrorsOfTheCurrentRequestOnly()
        {
            var raised = new List<Exception>();
            // ErrorSignal.FromCurrentContext works from the current HttpContext, so a request
            // context is set first; the handler collects each raised exception.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/orders/7", ""), new HttpResponse(new StringWriter()));
            EventHandler<Exception> handler = (sender, e) => raised.Add(e);
            Elmah.ErrorSignal.FromCurrentContext().Raised += handler;
            try
            {
                var logger = new ElmahLogger();
                var failure = new InvalidOperationException("approval step missing");
                logger.Log(failure);
                // A plain string is raised as a new exception carrying that message.
                logger.LogError("supplier not found");
                Assert.Same(failure, raised[0]);
                Assert.Equal("supplier not found", raised[1].Message);
                // Info is not supported by this logger and throws.
                Assert.Throws<NotSupportedException>(() => logger.LogInfo("ignored"));

                HttpContext.Current = null;
                // Without a current request LogError throws ArgumentNullException and raises
                // nothing, so the count stays at 2.
                Assert.Throws<ArgumentNullException>(() => logger.LogError("outside a request"));
                Assert.Equal(2, raised.Count);
            }
            finally
            {
                // A context is set again before unsubscribing, because FromCurrentContext needs
                // one.
                HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
                Elmah.ErrorSignal.FromCurrentContext().Raised -= handler;
            }
        }

        [Fact]
        public void LocalsReadTheirResourceFilesPerCultureAndFallBackToTheKey()
        {
            var resources = Directory.CreateDirectory(Path.Combine(folder, "Resources")).FullName;
            File.WriteAllText(Path.Combine(resources, "S10Texts.resx"), "<root><data name=\"Approve_Text\"><value>Approve</value></data><data name=\"Reject_Text\"><value>Reject</value></data></root>");
            File.WriteAllText(Path.Combine(resources, "S10Texts.fr-FR.resx"), "<root><data name=\"Approve_Text\"><value>Approuver</value></data></root>");
            var before = DefaultLocal.Instance.RootPath;
            DefaultLocal.Instance.RootPath = folder;
            try
            {
                // Without a culture the neutral file is read.
                Assert.Equal(("Approve", "Reject"), (DefaultLocal.Instance.GetString("S10Texts", "Approve_Text"), DefaultLocal.Instance.GetString("S10Texts", "Reject_Text")));
                Assert.Equal("Approuver", DefaultLocal.Instance.GetString("S10Texts", "Approve_Text", new CultureInfo("fr-FR")));
                // fr-FR's file has only Approve_Text; the missing Reject_Text comes back as the
                // key, not the neutral value.
                Assert.Equal("Reject_Text", DefaultLocal.Instance.GetString("S10Texts", "Reject_Text", new CultureInfo("fr-FR")));
                // A culture with no file also returns the key, even though the neutral file has
                // the value.
                Assert.Equal("Approve_Text", DefaultLocal.Instance.GetString("S10Texts", "Approve_Text", new CultureInfo("de-DE")));
            }
            finally
            {
                DefaultLocal.Instance.RootPath = before;
            }

            // The resource files of the host's ResourceFiles folder, under names of this run.
            var resx = ShPathSettings.Instance.GetPath(ShPathSettings.PathType.Folder, ShPathSettings.ResXKey);
            var orders = "Orders" + Guid.NewGuid().ToString("N");
            var written = new[] { Path.Combine(resx, orders + ".resx"), Path.Combine(resx, orders + ".de-DE.resx") };
            WriteResx(written[0], ("Order_Title", "Purchase order"), ("Order_Close", "Close"));
            WriteResx(written[1], ("Order_Title", "Bestellung"));
            try
            {
                Assert.Equal("Bestellung", WinLocal.Instance.GetString(orders, "Order_Title", new CultureInfo("de-DE")));
                // Unlike DefaultLocal, WinLocal falls back to the neutral file for a culture that
                // has none.
                Assert.Equal("Purchase order", WinLocal.Instance.GetString(orders, "Order_Title", new CultureInfo("it-IT")));
                // A missing key and an unknown resource name both return the key.
                Assert.Equal("Order_Missing", WinLocal.Instance.GetString(orders, "Order_Missing", new CultureInfo("de-DE")));
                Assert.Equal("Order_Title", WinLocal.Instance.GetString("Invoices", "Order_Title", new CultureInfo("de-DE")));

                // WebLocal does not read this folder, so it returns the key.
                Assert.Equal("Order_Title", WebLocal.Instance.GetString(orders, "Order_Title", new CultureInfo("de-DE")));
            }
            finally
            {
                Array.ForEach(written, File.Delete);
            }
        }

        /// <summary>
        /// Writes a resx with the standard resheaders so it reads as a regular resource file; names
        /// and values go in unescaped, so callers pass plain text.
        /// </summary>
        private static void WriteResx(string path, params (string Name, string Value)[] entries)
        {
            var data = string.Concat(Array.ConvertAll(entries, e => "<data name=\"" + e.Name + "\" xml:space=\"preserve\"><value>" + e.Value + "</value></data>"));
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><root>" +
                "<resheader name=\"resmimetype\"><value>text/microsoft-resx</value></resheader><resheader name=\"version\"><value>2.0</value></resheader>" +
                "<resheader name=\"reader\"><value>System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>" +
                "<resheader name=\"writer\"><value>System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>" +
                data + "</root>");
        }
    }
}
