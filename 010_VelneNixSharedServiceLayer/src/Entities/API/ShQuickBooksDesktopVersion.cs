/*
 * Holds a latest-version string and its download URL, each stored in a private field and returned
 * unchanged, with no parsing or validation.
 */
namespace VelneNix.Shared.ServiceLayer.Entities.API
{
    public class ShQuickBooksDesktopVersion
    {
        private string latestVersion;
        private string downloadLatestVersionURL;

        public string LatestVersion
        {
            get { return this.latestVersion; }
            set { this.latestVersion = value; }
        }

        public string DownloadLatestVersionURL
        {
            get { return this.downloadLatestVersionURL; }
            set { this.downloadLatestVersionURL = value; }
        }
    }
}
