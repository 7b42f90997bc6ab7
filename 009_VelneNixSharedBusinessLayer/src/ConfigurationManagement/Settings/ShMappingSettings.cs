using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Base;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings
{
    /// <summary>
    /// Representes settings from the Mapping.config file
    /// </summary>
    [Serializable, XmlRoot("Mappings")]
    public class ShMappingSettings : ShSettingsBase
    {
        /// <summary>
        /// The file name
        /// </summary>
        internal const string SETTINGS_FILE_NAME = "Mapping.config";

        /// <summary>
        /// The instance
        /// </summary>
        private static ShMappingSettings instance = null;

        /// <summary>
        /// The lock
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// Represents a singleton pattern
        /// </summary>
        public static ShMappingSettings Instance
        {
            get
            {
                // Each reload builds a new instance, so a caller holding an older reference keeps
                // the old mappings.
                if(ShSettingsBase.ShouldBeLoaded(instance))
                {
                    // The lock prevents overlapping Load calls but not a double load, because the
                    // check sits outside it.
                    lock(_lock)
                    {
                        // load settings
                        instance = (ShMappingSettings)new ShMappingSettings().Load();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// The list of import mappings.
        /// </summary>
        [XmlArray("ImportMappings")]
        [XmlArrayItem("ImportMapping")]
        public List<ShImportMapping> ImportMappings { get; set; }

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
            // Mapping.config is looked up under ConfigFolderLocation.
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is encrypted.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is encrypted; otherwise, <c>false</c>.
        /// </value>
        public override bool IsEncrypted
        {
            get { return false; }
        }

        /// <summary>
        /// Creates the default.
        /// </summary>
        /// <returns>A new instance of the settings class containing default values.</returns>
        protected override ShSettingsBase CreateDefault()
        {
            // ImportMappings stays null in the default, so callers must check it before
            // enumerating.
            return new ShMappingSettings();
        }
    }
}
