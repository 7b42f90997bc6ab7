using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Base;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings
{
    /// <summary>
    /// Represents the the SSO provider configuration
    /// </summary>
    [Serializable, XmlRoot("SSOConfiguration"), AuditableEntity(EntityType = ShAuditEntityType.Configuration, Operation = AuditableAction.Update, IsNotifyEnabled = false, IsBrowsable = false)]
    public class ShSSOSettings : ShSettingsBase
    {
        /// <summary>
        /// The file name
        /// </summary>
        internal const string SETTINGS_FILE_NAME = "SSO.config";

        /// <summary>
        /// The instance
        /// </summary>
        private static ShSSOSettings instance = null;

        /// <summary>
        /// The lock
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static ShSSOSettings Instance
        {
            get
            {
                // The check is outside the lock, so concurrent first callers may each load, and
                // the last assignment wins.
                if (ShSettingsBase.ShouldBeLoaded(instance))
                {
                    lock (_lock)
                    {
                        instance = (ShSSOSettings)new ShSSOSettings().Load();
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
        /// Gets or sets the SSO providers.
        /// </summary>
        /// <value>The SSO providers.</value>
        [XmlArray("SSOProviders")]
        [XmlArrayItem("SSOProvider")]
        public List<ShSSOProvider> SSOProviders { get; set; }

        /// <summary>
        /// Creates the default.
        /// </summary>
        /// <returns>A new instance of the settings class containing default values.</returns>
        protected override ShSettingsBase CreateDefault()
        {
            // Unlike the other defaults, this one starts with an empty provider list, so callers
            // can enumerate it without a null check.
            return new ShSSOSettings { SSOProviders = new List<ShSSOProvider>() };
        }
    }
}
