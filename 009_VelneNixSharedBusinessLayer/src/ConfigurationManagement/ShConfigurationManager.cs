namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement
{
    using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Interfaces;
    using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings;

    /// <summary>
    /// Application configuration management
    /// </summary>
    public class ShConfigurationManager : IConfigurationManager
    {
        #region Fields

        /// <summary>
        /// Static fields of the application configuration manager
        /// </summary>
        private static ShConfigurationManager instance = null;

        /// <summary>
        /// Guarantees thread safety.
        /// </summary>
        private static readonly object _lock = new object();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ShConfigurationManager" /> class.
        /// </summary>
        internal ShConfigurationManager()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets singleton instance.
        /// </summary>
        public static ShConfigurationManager Instance
        {
            // The instance holds no state of its own; every property reads through to the settings
            // singletons, so caching this object never caches stale settings.
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops a second thread that waited on the lock from creating
                // another instance.
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            // Create object instance
                            instance = new ShConfigurationManager();
                        }
                    }
                }

                // Never null after the block above, because the constructor takes no input and
                // cannot fail.
                return instance;
            }
        }

        /// <summary>
        /// Gets application account policy
        /// </summary>
        public ShAccountPolicySettings AccountPolicy
        {
            // Reads through the client settings each call, so a reload of Client.config is seen
            // here without resetting this manager.
            get { return ShClientApplicationSettings.Instance.AccountPolicySettings; }
        }

        /// <summary>
        /// Gets application attributes
        /// </summary>
        public ShAttributeSettings Attributes
        {
            get { return ShAttributeSettings.Instance; }
        }

        /// <summary>
        /// Gets application audit trail settings
        /// </summary>
        public ShAuditTrailSettings AuditTrailSettings
        {
            // May be null when Client.config has no AuditTrailSettings element, since nothing here
            // supplies a default.
            get { return ShClientApplicationSettings.Instance.AuditTrailSettings; }
        }

        /// <summary>
        /// Gets client application settings
        /// </summary>
        public ShClientApplicationSettings ClientApp
        {
            get { return ShClientApplicationSettings.Instance; }
        }

        /// <summary>
        /// Gets application connection strings
        /// </summary>
        public ShConnectionStringSettings ConnectionStrings
        {
            get { return ShConnectionStringSettings.Instance; }
        }

        /// <summary>
        /// Gets application email settings
        /// </summary>
        public ShEmailSettings Email
        {
            // Email comes from Application.config, not Client.config, although most other sections
            // here come from the client settings.
            get { return ShApplicationSettings.Instance.EmailSettings; }
        }

        /// <summary>
        /// Gets application formatting settings
        /// </summary>
        public ShFormattingSettings Formatting
        {
            // The client property is spelled FormatingSettings; this maps it to the correctly
            // spelled Formatting name.
            get { return ShClientApplicationSettings.Instance.FormatingSettings; }
        }

        /// <summary>
        /// Gets general settings
        /// </summary>
        public ShGeneralSettings General
        {
            get { return ShClientApplicationSettings.Instance.GeneralSettings; }
        }

        /// <summary>
        /// Gets modules settings
        /// </summary>
        public ShModulesSettings Modules
        {
            get { return ShClientApplicationSettings.Instance.Modules; }
        }

        /// <summary>
        /// Gets path settings
        /// </summary>
        public ShPathSettings Path
        {
            get { return ShPathSettings.Instance; }
        }

        /// <summary>
        /// Gets mapping settings
        /// </summary>
        public ShMappingSettings Mapping
        {
            get { return ShMappingSettings.Instance; }
        }

        /// <summary>
        /// Gets SSO settings
        /// </summary>
        public ShSSOSettings SSO
        {
            get { return ShSSOSettings.Instance; }
        }

        /// <summary>
        /// Get external keys settings
        /// </summary>
        public ShKeysSettings Keys
        {
            get { return ShKeysSettings.Instance; }
        }

        /// <summary>
        /// Gets application settings
        /// </summary>
        public ShApplicationSettings Application
        {
            get { return ShApplicationSettings.Instance; }
        }

        /// <summary>
        /// Gets supported license statuses
        /// </summary>
        public ShLicenceStatusSettings LicenceStatus
        {
            get { return ShLicenceStatusSettings.Instance; }
        }

        /// <summary>
        /// Gets internal integration settings
        /// </summary>
        public ShInternalIntegrationSettings InternalIntegration
        {
            // The source property is serialized under the element name "Path", so it is read from
            // that element of Application.config.
            get { return ShApplicationSettings.Instance.InternalIntegrationSettings; }
        }

        #endregion
    }
}
