/*
 * Settings for the QuickBooks Desktop integration, serialized as XML under the root element
 * QuickBooksConfig and stored through ShSettingsBase in "quickbooksdesktop.config", marked as
 * encrypted and auditable. Only IsEnabled is written as an element, and every other public
 * property is marked XmlIgnore. Instance loads the settings on demand and falls back to a disabled
 * Default if loading throws. Reset clears the cached instance under the same lock.
 */
using VelneNix.Integration.Api;
using VelneNix.Integration.QBD.Data;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.Audit.Metadata;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Base;
using VelneNix.Shared.BusinessLayer.Extensions;
using VelneNix.Shared.WebCommon.Enums;
using System;
using System.Xml.Serialization;

namespace VelneNix.Integration.QBD.Configuration
{
    [XmlRoot("QuickBooksConfig")]
    [Serializable]
    [AuditableEntity(EntityType = (int)Enterprise.BusinessLayer.Base.EntityType.UsrQuickBooksConfiguration, Operation = AuditableAction.User, IsNotifyEnabled = false, IsBrowsable = true, UrlTemplate = "CustomConfiguration/IntegrationSettings")]

    public class QuickBooksDesktopSettings : ShSettingsBase, IIntegrationSettings
    {
        #region Private Members

        /// <summary>
        /// Static lock shared by Instance and Reset, so loading and clearing the cached object do
        /// not overlap.
        /// </summary>
        private static object _lock = new object();
        private bool isEnabled = false;

        #endregion

        #region Properties

        public override string FileName { get { return "quickbooksdesktop.config"; } }

        public override bool IsApplicationSetting => false;

        [XmlIgnore]
        public override bool IsEncrypted => true;

        [XmlElement("IsEnabled")]
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { this.isEnabled = value; }
        }

        [XmlIgnore]
        public string Implementation { get; set; }

        [XmlIgnore]
        public static QuickBooksDesktopSettings Default
        {
            get
            {
                // Builds a new, disabled object on every read, so callers never share it.
                return new QuickBooksDesktopSettings { IsEnabled = false };
            }
        }

        #endregion

        #region Singleton

        private static QuickBooksDesktopSettings instance;

        [XmlIgnore]
        public IntegrationTypes IntegrationType => IntegrationTypes.DataExchange;

        [XmlIgnore]
        public IntegrationNames? SupportedIntegration
        {
            // Always reports QuickBooksDesktop, and the setter discards assigned values so this
            // can never change.
            get => IntegrationNames.QuickBooksDesktop;
            set
            {
                //Should do nothing
            }
        }

        public static QuickBooksDesktopSettings Instance
        {
            get
            {
                // The check runs outside the lock and only the assignment is locked, so two
                // callers can both load; the last assignment wins.
                if (ShouldBeLoaded(instance))
                {
                    try
                    {
                        lock (_lock) { instance = (QuickBooksDesktopSettings)new QuickBooksDesktopSettings().Load(); }
                    }
                    catch (Exception)
                    {
                        // Any load failure leaves a disabled Default as the cached instance
                        // instead of passing the exception to the caller.
                        instance = QuickBooksDesktopSettings.Default;
                    }
                }

                return instance;
            }
        }

        #endregion

        #region Methods

        public static void Reset()
        {
            // Checked again inside the lock so the field is cleared only while no load assignment
            // holds the lock.
            if (instance != null)
            {
                lock (_lock)
                {
                    if (instance != null)
                    {
                        instance = null;
                    }
                }
            }
        }

        /// <summary>
        /// Copies only IsEnabled, the one persisted setting; settings must not be null.
        /// </summary>
        public void CopyFrom(QuickBooksDesktopSettings settings)
        {
            this.IsEnabled = settings.IsEnabled;
        }
        #endregion

        protected override ShSettingsBase CreateDefault()
        {
            return new QuickBooksDesktopSettings();
        }
    }
}
