namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings
{
    using System.Collections.Generic;
    using System.Linq;
    using Audit.Enumeration;
    using Audit.Metadata;
    using Base;
    using System.Xml.Serialization;
    using VelneNix.Shared.BusinessLayer.Interfaces;

    /// <summary>
    /// Application setttings
    /// </summary>
    [XmlRoot("Application")]
    [AuditableEntity(EntityType = ShAuditEntityType.Application, Operation = AuditableAction.Update, IsNotifyEnabled = false, IsBrowsable = false)]
    [System.Serializable]
    public class ShApplicationSettings : ShSettingsBase
    {
        #region Fields

        /// <summary>
        /// Defines default file name where application settings are serialized
        /// </summary>
        internal const string SETTINGS_FILE_NAME = "Application.config";

        /// <summary>
        /// Static fields of the application configuration manager
        /// </summary>
        private static ShApplicationSettings instance = null;

        /// <summary>
        /// Guarantees thread safety.
        /// </summary>
        private static readonly object _lock = new object();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ShApplicationSettings"/> class.
        /// </summary>
        internal ShApplicationSettings()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets singleton instance.
        /// </summary>
        public static ShApplicationSettings Instance
        {
            get
            {
                // ShouldBeLoaded decides whether a fresh load is needed, so each access can
                // replace the instance, and callers should not hold on to the returned object.
                if (ShouldBeLoaded(instance))
                {
                    lock (_lock)
                    {
                        // Load is called on a throwaway instance; the "as" cast yields null if
                        // Load returns another settings type.
                        instance = new ShApplicationSettings().Load() as ShApplicationSettings;
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Gets file name where object configuration is serialized
        /// </summary>
        [XmlIgnore]
        public override string FileName
        {
            get { return SETTINGS_FILE_NAME; }
        }

        /// <summary>
        /// Gets a value indicating whether this is application setting
        /// </summary>
        public override bool IsApplicationSetting
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether settings are encrypted
        /// </summary>
        public override bool IsEncrypted
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets email settings
        /// </summary>
        [XmlElement("Email")]
        public ShEmailSettings EmailSettings { get; set; }

        /// <summary>
        /// Gets or sets internal integration settings
        /// </summary>
        [XmlElement("Path")]
        public ShInternalIntegrationSettings InternalIntegrationSettings { get; set; }

        /// <summary>
        /// Gets or sets file magic number string
        /// </summary>
        [XmlElement("FileMagicNumbers")]
        public string FileMagicNumbersString { get; set; }

        /// <summary>
        /// Gets or sets domain for ANP
        /// </summary>
        [XmlElement("APMaxDomain")]
        public string APMaxDomain { get; set; }

        /// <summary>
        /// Gets or sets supported languages
        /// </summary>
        [XmlArray("Languages")]
        [XmlArrayItem("Language")]
        public List<ShSupportedLanguage> SupportedLanguages { get; set; }

        /// <summary>
        /// HotJar tracking script template
        /// </summary>
        [XmlElement]
        public string HotJarTrackingScript { get; set; }

        /// <summary>
        /// Value if web analytics is enabled
        /// </summary>
        [XmlElement]
        public bool IsWebAnalyticsEnabled { get; set; }

        /// <summary>
        /// HotJar tracking codes for each known domain
        /// </summary>
        [XmlArray("HotJarCodes")]
        [XmlArrayItem("Code")]
        public List<HotJarCode> HotJarCodes { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns HotJar tracking script for root URL from current settings
        /// </summary>
        /// <returns>Hot Jar code</returns>
        public static string GetHotJarCode()
        {
            // The System.Uri constructor throws if RootUrl is null or not an absolute URI.
            var r = new System.Uri(ShClientApplicationSettings.Instance.GeneralSettings.RootUrl);
            var domain = r.Host;

            // Domain comparison is ordinal and case-sensitive; a missing HotJarCodes list
            // yields no tracking script.
            var codes = ShApplicationSettings.Instance.HotJarCodes;
            if (codes == null)
            {
                return string.Empty;
            }

            var s = from code in codes
                    where code.Domain == domain
                    select code.Code;

            // When several codes share a domain, only the first in file order is used.
            if (s.Count() > 0)
            {
                // Every "{@@}" placeholder in the template is replaced with the code, for example
                // "id={@@}" with code 123 gives "id=123".
                return ShApplicationSettings.Instance.HotJarTrackingScript.Replace("{@@}", s.First());
            }

            // An empty string means no tracking script is emitted for unknown domains.
            return string.Empty;
        }

        /// <summary>
        /// Creates default setting
        /// </summary>
        /// <returns>Instance of setting</returns>
        protected override ShSettingsBase CreateDefault()
        {
            return new ShApplicationSettings();
        }

        /// <summary>
        /// Copy instance from another existing instance
        /// </summary>
        /// <param name="setting">Setting to copy</param>
        public static void CopyInstanceFrom(IApplicationSettings setting)
        {
            // Assigns references rather than copying lists, so later changes to the source lists
            // show through. Instance may reload between lines, so the fields can land on different
            // instances.
            Instance.HotJarCodes = setting.HotJarCodes;
            Instance.HotJarTrackingScript = setting.HotJarTrackingScript;
            Instance.InternalIntegrationSettings = setting.InternalIntegrationSettings;
            Instance.SupportedLanguages = setting.SupportedLanguages;
            // APMaxDomain, FileMagicNumbersString and IsWebAnalyticsEnabled are not copied and
            // keep their loaded values.
            Instance.EmailSettings = setting.EmailSettings;
        }
        #endregion
    }
}
