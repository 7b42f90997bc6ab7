using System;
using System.Xml.Serialization;

using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Base;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings
{
    /// <summary>
    /// Representes the Key settings for encription service
    /// </summary>
    [Serializable, XmlRoot("Keys")]
    public class ShKeysSettings : ShSettingsBase
    {
        /// <summary>
        /// The file name
        /// </summary>
        internal const string SETTINGS_FILE_NAME = "Keys.config";

        /// <summary>
        /// The instance
        /// </summary>
        private static ShKeysSettings instance = null;

        /// <summary>
        /// The lock
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static ShKeysSettings Instance
        {
            // The check runs outside the lock, so two threads can both reload. Each assigns a
            // fully loaded object, and the last write wins.
            get
            {
                // ShouldBeLoaded decides when a fresh Load replaces the cached instance, so a
                // reload may happen on a later call as well as on the first.
                if(ShSettingsBase.ShouldBeLoaded(instance))
                {
                    lock(_lock)
                    {
                        // load settings
                        instance = (ShKeysSettings)new ShKeysSettings().Load();
                    }
                }

                return instance;
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether this instance is encrypted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is encrypted; otherwise, <c>false</c>.
        /// </value>
        public override bool IsEncrypted
        {
            // Keys.config is read as plain text even though it holds key XML.
            get { return false; }
        }

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        [XmlIgnore]
        public override string FileName { get { return SETTINGS_FILE_NAME; } }

        /// <summary>
        /// Gets a value indicating whether this instance is application setting.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is application setting; otherwise, <c>false</c>.
        /// </value>
        public override bool IsApplicationSetting
        {
            // True sends the path through ApplicationConfigFolderLocation instead of
            // ConfigFolderLocation.
            get { return true; }
        }

        /// <summary>
        /// Gets or sets the public key XML.
        /// </summary>
        /// <value>The public key XML.</value>
        public string PublicKeyXml { get; set; }

        /// <summary>
        /// Gets or sets the private and public key XML.
        /// </summary>
        /// <value>The private and public key XML.</value>
        public string PrivateAndPublicKeyXml { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShKeysSettings"/> class.
        /// </summary>
        internal ShKeysSettings()
        {
        }
        
        /// <summary>
        /// Creates the default.
        /// </summary>
        /// <returns>A new instance of the settings class containing default values.</returns>
        protected override ShSettingsBase CreateDefault()
        {
            // Returns an instance with both key strings null, so callers of the key properties
            // must handle null.
            return new ShKeysSettings();
        }
    }
}
