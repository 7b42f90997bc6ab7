/*
 * Holds a support disclaimer and a list of support contacts as a settings object named by
 * DNAClientSettings.config and loaded through ShSettingsBase.Load, reached through a static
 * Instance that can reload it. ShDNAClientSettings carries the same two values as a plain class
 * outside the settings machinery.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Base;

namespace VelneNix.Shared.BusinessLayer
{
    [Serializable]
    [XmlRoot("DNAClientSettings")]
    public class DNAClientSettings : ShSettingsBase
    {
        internal const string SETTINGS_FILE_NAME = "DNAClientSettings.config";

        /// <summary>
        /// Starts as an empty string, while the contact list starts null until it is set or loaded.
        /// </summary>
        private string supportDisclaimer = string.Empty;
        private List<SimpleContact> supportContacts;

        private static DNAClientSettings instance = null;
        private static readonly object _lock = new object();

        /// <summary>
        /// Internal, so code outside this assembly reaches the settings only through Instance.
        /// </summary>
        internal DNAClientSettings()
        {
        }

        public static DNAClientSettings Instance
        {
            get
            {
                // ShouldBeLoaded comes from the base class and decides whether the cached instance
                // is replaced; when it returns false, the cached object is returned unchanged.
                if (ShouldBeLoaded(instance))
                {
                    lock (_lock)
                    {
                        // Each load builds a new object and swaps the cached reference under the
                        // lock, so callers that kept the earlier instance keep reading its values.
                        instance = (DNAClientSettings)new DNAClientSettings().Load();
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
            get { return false; }
        }

        /// <summary>
        /// A default holds an empty disclaimer and a null contact list.
        /// </summary>
        protected override ShSettingsBase CreateDefault()
        {
            return new DNAClientSettings();
        }

        public string SupportDisclaimer
        {
            get { return supportDisclaimer; }
            set { supportDisclaimer = value; }
        }

        public List<SimpleContact> SupportContacts
        {
            get { return supportContacts; }
            set { supportContacts = value; }
        }
    }

    public class ShDNAClientSettings
    {
        private string supportDisclaimer = string.Empty;
        private List<SimpleContact> supportContacts;

        public string SupportDisclaimer
        {
            get { return supportDisclaimer; }
            set { supportDisclaimer = value; }
        }

        public List<SimpleContact> SupportContacts
        {
            get { return supportContacts; }
            set { supportContacts = value; }
        }
    }
}
