namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    using Audit.Enumeration;
    using Audit.Metadata;
    using Base;

    /// <summary>
    /// Connection strings for external database systems
    /// </summary>
    [XmlRoot("ConnectionStrings")]
    [AuditableEntity(EntityType = ShAuditEntityType.ConnectionStrings, Operation = AuditableAction.Update, IsNotifyEnabled = false, IsBrowsable = false)]
    [System.Serializable]
    public class ShConnectionStringSettings : ShSettingsBase
    {
        #region Fields

        /// <summary>
        /// Defines default file name where application settings are serialized
        /// </summary>
        internal const string SETTINGS_FILE_NAME = "ConnectionStrings.config";

        /// <summary>
        /// Static fields of the application configuration manager
        /// </summary>
        private static ShConnectionStringSettings instance = null;

        /// <summary>
        /// Guarantees thread safety.
        /// </summary>
        private static readonly object _lock = new object();

        #endregion

        #region Properties

        /// <summary>
        /// Gets singleton instance.
        /// </summary>
        public static ShConnectionStringSettings Instance
        {
            get
            {
                if (ShouldBeLoaded(instance))
                {
                    lock (_lock)
                    {
                        instance = new ShConnectionStringSettings().Load() as ShConnectionStringSettings;
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Gets or sets list of connection strings
        /// </summary>
        [XmlArrayItem("ConnectionString")]
        public List<VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data.ShConnectionString> Connections { get; set; }

        public string GetByName(string name)
        {
            // The name match ignores case and culture; a null Connections list or an entry with a
            // null Name throws.
            var connections = from connection in Connections
                              where connection.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase)
                              select connection.Connection;

            // With duplicate names, only the first entry in file order is returned.
            if (connections.Count() > 0)
            {
                return connections.First();
            }

            // Null, not an exception, signals an unknown name, so callers must check the result.
            return null;
        }

        public override string FileName
        {
            get { return SETTINGS_FILE_NAME; }
        }

        public override bool IsApplicationSetting
        {
            // False makes this a client-level setting file for the base loader.
            get { return false; }
        }

        public override bool IsEncrypted
        {
            get { return false; }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ShConnectionStringSettings"/> class.
        /// </summary>
        internal ShConnectionStringSettings()
        {
        }

        /// <summary>
        /// Creates default setting
        /// </summary>
        /// <returns>Instance of setting</returns>
        protected override ShSettingsBase CreateDefault()
        {
            return new ShConnectionStringSettings();
        }
    }
}
