namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings
{
    using Base;
    using Data;
    using System.Xml.Serialization;

    /// <summary>
    /// User defined attributes, which contains all attribute conrolls
    /// </summary>
    [XmlRoot("Attributes")]
    [System.Serializable]
    public class ShAttributeSettings : ShSettingsBase
    {
        #region Fields

        /// <summary>
        /// Defines default file name where attribute settings are serialized
        /// </summary>
        internal const string SETTINGS_FILE_NAME = "Attribute.config";

        /// <summary>
        /// Static fields of the application configuration manager
        /// </summary>
        private static ShAttributeSettings instance = null;

        /// <summary>
        /// Guarantees thread safety.
        /// </summary>
        private static readonly object _lock = new object();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ShAttributeSettings"/> class.
        /// </summary>
        internal ShAttributeSettings()
        {
        }

        #endregion

        /// <summary>
        /// Gets singleton instance.
        /// </summary>
        public static ShAttributeSettings Instance
        {
            get
            {
                // Reloads whenever ShouldBeLoaded says so, replacing the instance under the lock.
                if (ShouldBeLoaded(instance))
                {
                    lock (_lock)
                    {
                        // Yields null if Load does not return an ShAttributeSettings.
                        instance = new ShAttributeSettings().Load() as ShAttributeSettings;
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Gets or sets atttribute containers
        /// </summary>
        [XmlElement("AttributeContainers")]
        public ShAttributeContainers Containers
        {
            // Starts as an empty container, so this is non-null unless the file or a caller sets
            // it to null.
            get { return this.containers; }
            set { this.containers = value; }
        }

        /// <summary>
        /// Resolved as Attribute.config by the base loader.
        /// </summary>
        public override string FileName
        {
            get { return SETTINGS_FILE_NAME; }
        }

        /// <summary>
        /// Treated as an application-level setting, like ShApplicationSettings, unlike client and
        /// connection settings.
        /// </summary>
        public override bool IsApplicationSetting
        {
            get { return true; }
        }

        public override bool IsEncrypted
        {
            get { return false; }
        }

        #region Fields

        /// <summary>
        /// List of atttribute containers
        /// </summary>
        private ShAttributeContainers containers = new ShAttributeContainers();

        #endregion

        /// <summary>
        /// Creates default setting
        /// </summary>
        /// <returns>Instance of setting</returns>
        protected override ShSettingsBase CreateDefault()
        {
            return new ShAttributeSettings();
        }
    }
}
