namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings
{
    using System;
    using System.Collections.Generic;
    using Audit.Metadata;
    using Base;
    using Audit.Enumeration;
    using System.Xml.Serialization;
    using VelneNix.Shared.BusinessLayer.Interfaces;

    /// <summary>
    /// Client application settings, which are later serialized
    /// </summary>
    [XmlRoot("ClientApp")]
    [AuditableEntity(EntityType = ShAuditEntityType.ClientApp, Operation = AuditableAction.Update, IsNotifyEnabled = false, IsBrowsable = false)]
    [System.Serializable]
    public class ShClientApplicationSettings : ShSettingsBase, IClientApplicationSettings
    {
        #region Fields

        /// <summary>
        /// Defines default file name where application settings are serialized
        /// </summary>
        internal const string SETTINGS_FILE_NAME = "Client.config";

        /// <summary>
        /// Static fields of the application configuration manager
        /// </summary>
        private static ShClientApplicationSettings instance = null;

        /// <summary>
        /// Guarantees thread safety.
        /// </summary>
        private static readonly object _lock = new object();

        #endregion

        #region Properties

        /// <summary>
        /// Gets singleton instance.
        /// </summary>
        public static ShClientApplicationSettings Instance
        {
            get
            {
                // Can swap in a new loaded instance on any access, so references held by callers
                // may become stale.
                if (ShouldBeLoaded(instance))
                {
                    lock (_lock)
                    {
                        // The cast yields null if Load returns a different type.
                        instance = new ShClientApplicationSettings().Load() as ShClientApplicationSettings;
                    }
                }

                return instance;
            }
        }

        public override string FileName
        {
            get { return SETTINGS_FILE_NAME; }
        }

        public override bool IsApplicationSetting
        {
            // False marks these as client, not application, settings for the base class.
            get { return false; }
        }

        public override bool IsEncrypted
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets title of the application
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets application Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets company name
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// Gets or sets client GID
        /// </summary>
        public Guid ClientGid { get; set; }

        /// <summary>
        /// Gets or sets client application version
        /// </summary>
        public Guid ClientApplicationVersion { get; set; }

        /// <summary>
        /// Gets or sets email notification enabled
        /// </summary>
        public bool EmailNotificationsEnabled { get; set; }

        /// <summary>
        /// Gets or sets default email addres
        /// </summary>
        public string DefaultEmailAdress { get; set; }

        /// <summary>
        /// Gets or sets general settings
        /// </summary>
        [XmlElement("General")]
        public ShGeneralSettings GeneralSettings { get; set; }

        /// <summary>
        /// Gets or sets formatting settings
        /// </summary>
        [XmlElement("Formatting")]
        public ShFormattingSettings FormatingSettings { get; set; }

        /// <summary>
        /// Gets or sets account policy settings
        /// </summary>
        [XmlElement("AccountPolicy")]
        public ShAccountPolicySettings AccountPolicySettings { get; set; }

        /// <summary>
        /// Gets or sets application modules
        /// </summary>
        [XmlElement("Modules")]
        public ShModulesSettings Modules { get; set; }

        /// <summary>
        /// Gets or sets audit trail settings
        /// </summary>
        [XmlElement]
        public ShAuditTrailSettings AuditTrailSettings { get; set; }

        /// <summary>
        /// Gets or sets supported languages
        /// </summary>
        [XmlArray("Languages")]
        [XmlArrayItem("Language")]
        public List<ShSupportedLanguage> SupportedLanguages { get; set; }

        /// <summary>
        /// Gets or sets maxmimum allowed number of files (using upload/download)
        /// </summary>
        [XmlElement("MaximumAllowedNumberOfFiles")]
        public int MaximumAllowedNumberOfFiles { get; set; }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ShClientApplicationSettings"/> class.
        /// </summary>
        internal ShClientApplicationSettings()
        {
        }

        /// <summary>
        /// Creates default setting
        /// </summary>
        /// <returns>Instance of setting</returns>
        protected override ShSettingsBase CreateDefault()
        {
            return new ShClientApplicationSettings();
        }


        /// <summary>
        /// Copy instance from another existing instance
        /// </summary>
        /// <param name="setting">Setting to copy</param>
        public static void CopyInstanceFrom(IClientApplicationSettings setting)
        {
            // Each line re-reads Instance; if a reload happens midway, the earlier assignments are
            // lost to the new instance.
            Instance.Title = setting.Title;
            Instance.Id = setting.Id;
            Instance.CompanyName = setting.CompanyName;
            Instance.ClientGid = setting.ClientGid;
            Instance.ClientApplicationVersion = setting.ClientApplicationVersion;
            Instance.EmailNotificationsEnabled = setting.EmailNotificationsEnabled;
            Instance.DefaultEmailAdress = setting.DefaultEmailAdress;
            // Nested objects and lists are shared by reference with the source, not cloned.
            Instance.GeneralSettings = setting.GeneralSettings;
            Instance.FormatingSettings = setting.FormatingSettings;
            Instance.AccountPolicySettings = setting.AccountPolicySettings;
            Instance.Modules = setting.Modules;
            Instance.AuditTrailSettings = setting.AuditTrailSettings;
            // MaximumAllowedNumberOfFiles is not copied and keeps its loaded value.
            Instance.SupportedLanguages = setting.SupportedLanguages;
        }
    }
}
