using System;
using System.Linq;
using System.Xml.Linq;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;
using VelneNix.Tests.Shared;

namespace VelneNix.Tests.SharedJobs
{
    /// <summary>
    /// The internal integration URLs of Application.config (its Path element), as a host sets them:
    /// here they point at services on this machine until the result is disposed.
    /// </summary>
    internal static class HostUrls
    {
        public static IDisposable Set(string name, string url) => SharedSettings.ChangeFile(() => ShApplicationSettings.Instance, "Application", document =>
        {
            var urls = document.Root.Element("Path")?.Element("Urls");
            if (urls == null)
                document.Root.Add(new XElement("Path", urls = new XElement("Urls")));
            urls.Elements("Url").Where(u => (string)u.Attribute("Name") == name).Remove();
            urls.Add(new XElement("Url", new XAttribute("Name", name), new XAttribute("Url", url)));
        });
    }
}
