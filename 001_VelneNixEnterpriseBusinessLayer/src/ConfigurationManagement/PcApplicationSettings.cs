/*
 * Binds the module's XML settings file (root element ModuleSettings, file ModuleSettings.config)
 * to a settings object that holds application settings, an application private key and
 * multi-factor authentication settings. Callers reach it through the static Instance property,
 * which keeps one cached object and reloads it through the base class whenever ShouldBeLoaded says
 * so. The base class ShSettingsBase is given the file name, the non-application flag and a default
 * factory through overrides.
 */
using System;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Base;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.Objects;
using System.Xml.Serialization;

namespace VelneNix.Enterprise.BusinessLayer.ConfigurationManagement
{
    [Serializable, XmlRoot("ModuleSettings")]
    [AuditableEntity(EntityType = (int)Base.EntityType.ModuleSettings, Operation = AuditableAction.Update, IsNotifyEnabled = false, IsBrowsable = true, UrlTemplate = "CustomConfiguration/CustomClientApplicationSettings")]
    public class PcApplicationSettings : ShSettingsBase
    {
        public const string SETTINGS_FILE_NAME = "ModuleSettings.config";

        private ApplicationSettings applicationSettings;
        private string applicationPrivateKey;

        private static readonly object _lock = new object();
        /// <summary>
        /// Cached object returned by Instance; it is replaced as a whole on each reload, never
        /// updated in place.
        /// </summary>
        private static PcApplicationSettings instance;

        public static PcApplicationSettings Instance
        {
            get
            {
                // The ShouldBeLoaded check runs before the lock is taken, so two threads that both
                // see a reload as needed will each load in turn and the later result stays cached.
                if (ShouldBeLoaded(instance))
                {
                    lock (_lock)
                    {
                        // Load is called on a fresh, empty object, and its result is cast back to
                        // this type and stored for later calls.
                        instance = (PcApplicationSettings)new PcApplicationSettings().Load();
                    }
                }

                return instance;
            }
        }

        public override string FileName => SETTINGS_FILE_NAME;

        public override bool IsApplicationSetting => false;

        [XmlElement]
        public ApplicationSettings ApplicationSettings
        {
            get => applicationSettings;
            set => applicationSettings = value;
        }

        [XmlElement]
        public string ApplicationPrivateKey
        {
            get => applicationPrivateKey;
            set => applicationPrivateKey = value;
        }

        private MultiFactorAuthenticationSettings multiFactorAuthentication = new MultiFactorAuthenticationSettings();
        public MultiFactorAuthenticationSettings MultiFactorAuthentication
        {
            get => multiFactorAuthentication;
            set => multiFactorAuthentication = value;
        }
        /// <summary>
        /// Gives the base class an empty object: no application settings, no private key, and a
        /// newly built MultiFactorAuthenticationSettings from the field initializer.
        /// </summary>
        protected override ShSettingsBase CreateDefault()
        {
            return new PcApplicationSettings();
        }
    }
}
