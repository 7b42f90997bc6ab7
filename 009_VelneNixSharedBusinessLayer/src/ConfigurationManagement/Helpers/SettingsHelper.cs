using System.IO;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Helpers
{
    /// <summary>
    /// Helper class for the Settings Management
    /// </summary>
    public static class SettingsHelper
    {
        /// <summary>
        /// The config folder root location.
        /// </summary>
        private static string configFolderLocation;

        /// <summary>
        /// The configfolder location - must be set before executing and the value should be in App_Data folder or Node App_Data folder
        /// </summary>
        public static string ConfigFolderLocation
        {
            // Null until a host sets it. CreateFullPath depends on it for non-application
            // settings.
            get { return configFolderLocation; }
            set
            {
                configFolderLocation = value;
                // ExportTemplate is derived only here, so setting ConfigFolderLocation later
                // overwrites any value assigned directly. A root of C:\App_Data gives
                // C:\App_Data\ExportTemplates.
                ExportTemplate = string.Format(@"{0}\{1}", ConfigFolderLocation, "ExportTemplates");
            }
        }

        /// <summary>
        /// The application setting config folder root location.
        /// </summary>
        private static string applicationConfigFolderLocation;

        /// <summary>
        /// The appconfigfolder location - must be set before executing and the value should be in Exchange Root folder
        /// </summary>
        public static string ApplicationConfigFolderLocation
        {
            get { return applicationConfigFolderLocation; }
            set
            {
                applicationConfigFolderLocation = value;
                // Same rule for the application folder: assigning it replaces
                // ApplicationExportTemplate.
                ApplicationExportTemplate = string.Format(@"{0}\{1}", ApplicationConfigFolderLocation, "ExportTemplates");
            }
        }

        /// <summary>
        /// Gets or sets the export template folder path
        /// </summary>
        public static string ExportTemplate { get; set; }

        /// <summary>
        /// Gets or sets the export template folder path
        /// </summary>
        public static string ApplicationExportTemplate { get; set; }

        /// <summary>
        /// Creates the full path for settings file.
        /// </summary>
        /// <param name="filename">The filename value name.</param>
        /// <param name="isApplicationSetting">A boolean value whether the settings file is appsetting settings, true if so otherwise false.</param>
        public static string CreateFullPath(string filename, bool isApplicationSetting)
        {
            // Path.Combine throws when the chosen folder is still null, so the matching location
            // must be set first. A rooted filename replaces the folder entirely.
            if(isApplicationSetting)
                return Path.Combine(ApplicationConfigFolderLocation, filename);

            return Path.Combine(ConfigFolderLocation, filename);
        }
    }
}
