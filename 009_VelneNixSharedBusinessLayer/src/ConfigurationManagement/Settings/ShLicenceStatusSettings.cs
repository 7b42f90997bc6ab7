using System;
using System.Xml.Serialization;

using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Base;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings
{
    /// <summary>
    /// Representes the LicenceStatus section of the Configuration files
    /// </summary>
    [Serializable, XmlRoot("LicenceStatus")]
    public class ShLicenceStatusSettings : ShSettingsBase
    {
        /// <summary>
        /// Numeric values are fixed because they may be stored. The serializer writes the member
        /// names, so renaming a member breaks existing files.
        /// </summary>
        public enum LicenceTypes
        {
            Trial = 0,

            Billable = 1
        }

        /// <summary>
        /// The file name
        /// </summary>
        internal const string SETTINGS_FILE_NAME = "LicenceStatus.config";

        /// <summary>
        /// The instance
        /// </summary>
        private static ShLicenceStatusSettings instance = null;

        /// <summary>
        /// The lock
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static ShLicenceStatusSettings Instance
        {
            get
            {
                // Same lazy load as the other settings: the lock only serialises loads, and
                // concurrent callers may each run Load once.
                if (ShSettingsBase.ShouldBeLoaded(instance))
                {
                    lock (_lock)
                    {
                        // load settings
                        instance = (ShLicenceStatusSettings)new ShLicenceStatusSettings().Load();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShLicenceStatusSettings"/> class.
        /// </summary>
        internal ShLicenceStatusSettings()
        {
        }
         
        public override string FileName
        {
            get { return SETTINGS_FILE_NAME; }
        }
        
        public override bool IsApplicationSetting
        {
            // False makes the file resolve under ConfigFolderLocation.
            get { return false; }
        }

        public override bool IsEncrypted
        {
            get { return false; }
        }

        [XmlElement]
        public bool IsLicenceCheckOn { get; set; }
        
        [XmlElement]
        public LicenceTypes LicenceType { get; set; }

        [XmlElement]
        public int LicenceDaysPeriod { get; set; }

        /// <summary>
        /// The serializer writes and reads DateTime values in XML date-time form, so the Kind of
        /// the stored value affects how it round-trips.
        /// </summary>
        [XmlElement]
        public DateTime LicenceStartDate { get; set; }

        [XmlElement]
        public int LicenceExpiredWarningDays { get; set; }
        
        [XmlElement]
        public bool IsSuspended { get; set; }

        /// <summary>
        /// Creates the default.
        /// </summary>
        /// <returns>A new instance of the settings class containing default values.</returns>
        protected override ShSettingsBase CreateDefault()
        {
            // The default has the licence check off, a Trial licence, zero day counts and
            // DateTime.MinValue as the start date.
            return new ShLicenceStatusSettings();
        }
    }
}
