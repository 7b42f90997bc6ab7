using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Base;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings
{
    /// <summary>
    /// Representes the Path section of the Configuration files
    /// </summary>
    [Serializable, XmlRoot("Path"), AuditableEntity(EntityType = ShAuditEntityType.Settings, Operation = AuditableAction.Update, IsNotifyEnabled = false, IsBrowsable = false)]
    public class ShPathSettings : ShSettingsBase, IPathSettings
    {
        /// <summary>
        /// The file name
        /// </summary>
        internal const string SETTINGS_FILE_NAME = "Path.config";

        /// <summary>
        /// The data upload key
        /// </summary>
        public const string DataUploadKey = "DataUpload";

        /// <summary>
        /// The logo file key
        /// </summary>
        public const string LogoFileKey = "LogoFile";

        /// <summary>
        /// The resx key
        /// </summary>
        public const string ResXKey = "ResourceFiles";

        /// <summary>
        /// The export templates key
        /// </summary>
        public const string ExportTemplatesKey = "ExportTemplates";

        /// <summary>
        /// The SSO certificates key
        /// </summary>
        public const string SSOCertificatesKey = "SSOCertificates";

        /// <summary>
        /// The instance
        /// </summary>
        private static ShPathSettings instance = null;

        /// <summary>
        /// The lock
        /// </summary>
        private static readonly object _lock = new object();
        
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static ShPathSettings Instance
        {
            // Same lazy load as the other settings: the check is outside the lock, and the last
            // completed Load becomes the instance.
            get
            {
                if (ShSettingsBase.ShouldBeLoaded(instance))
                {
                    lock (_lock)
                    {
                        // load settings
                        instance = (ShPathSettings)new ShPathSettings().Load();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public override string FileName { get { return SETTINGS_FILE_NAME; } }

        /// <summary>
        /// Gets a value indicating whether this instance is application setting.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is application setting; otherwise, <c>false</c>.
        /// </value>
        public override bool IsApplicationSetting
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is encrypted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is encrypted; otherwise, <c>false</c>.
        /// </value>
        public override bool IsEncrypted
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the path settings
        /// </summary>
        /// <value>The path settings</value>
        [XmlArray("Folders")]
        [XmlArrayItem("Folder")]
        public List<ShBasePath> Folders { get; set; }

        /// <summary>
        /// Gets or sets the path settings
        /// </summary>
        /// <value>The path settings</value>
        [XmlArray("Files")]
        [XmlArrayItem("File")]
        public List<ShBasePath> Files { get; set; }

        /// <summary>
        /// The path types
        /// </summary>
        public enum PathType
        {
            /// <summary>
            /// The folder type.
            /// </summary>
            Folder,

            /// <summary>
            /// The file type.
            /// </summary>
            File
        }

        /// <summary>
        /// Gets the Path value according to the key
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="pathKey">The path key.</param>
        /// <exception cref="System.Exception">Throws an exception in the event of no key being found</exception>
        /// <returns>The <see cref="System.String"/>.</returns>
        public string GetPath(PathType type, string pathKey)
        {
            // A type outside Folder or File returns null. A known type with no matching key throws
            // instead.
            switch (type)
            {
                case PathType.Folder:

                    IEnumerable<string> folder =
                        from basePath in Folders
                        where basePath.Name == pathKey
                        select basePath.Path;

                    // Count then First runs the query twice. The first match in file order wins,
                    // and names are case-sensitive.
                    if (folder.Count() > 0)
                        return folder.First();

                    break;
                case PathType.File:

                    IEnumerable<string> file =
                        from basePath in Files
                        where basePath.Name == pathKey
                        select basePath.Path;

                    if (file.Count() > 0)
                        return file.First();

                    break;
                default:
                    return null;
            }
            // Reached only through the breaks above, so a missing Folder or File key always
            // throws.
            throw new Exception(string.Format("Path {0} not found", pathKey));
        }

        /// <summary>
        /// Gets the root path from Instance
        /// </summary>
        /// <exception cref="System.Exception">Thrown if the path with the key RootPath is not found</exception>
        /// <returns>The root path</returns>
        public static string GetRootPath()
        {
            // Single throws when more than one folder is named RootPath, so that name must appear
            // exactly once.
            if (Instance.Folders.Where(x => x.Name == "RootPath").Count() > 0)
            {
                return Instance.Folders.Where(x => x.Name == "RootPath").Single().Path;
            }

            // The message always reads "Root Path RootPath not found".
            throw new Exception(string.Format("Root Path {0} not found", "RootPath"));
        }

        /// <summary>
        /// Gets the temporary path.
        /// </summary>
        /// <returns>The <see cref="System.String"/>.</returns>
        public static string GetTempPath()
        {
            // With a root of C:\Data this gives C:\Data\Temp. The folder is not created here.
            return Path.Combine(GetRootPath(), "Temp");
        }

        /// <summary>
        /// Creates the default.
        /// </summary>
        /// <returns>A new instance of the settings class containing default values.</returns>
        protected override ShSettingsBase CreateDefault()
        {
            // Folders and Files are null in the default, so GetPath and GetRootPath throw on it.
            return new ShPathSettings();
        }

        /// <summary>
        /// Copies setting values from the given settings to the instance.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public static void CopyInstanceFrom(IPathSettings settings)
        {
            // Assigns the source lists by reference, so later changes to them show through
            // Instance. A reload from ShouldBeLoaded replaces these values.
            Instance.Folders = settings.Folders;
            Instance.Files = settings.Files;
        }
    }
}
