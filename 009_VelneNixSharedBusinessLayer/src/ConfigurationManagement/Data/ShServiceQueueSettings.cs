/*
 * Queue and mail settings stored as plain XML in Queue.config at the application-wide settings
 * location. They hold four queue descriptors, three addresses and a document path. Code reads them
 * through Instance, which loads the file on first use and reloads it when ShouldBeLoaded finds the
 * cached copy stale.
 */
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Base;
using VelneNix.Shared.BusinessLayer.Principals;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data
{
    /// <summary>
    /// Represents a group of .Config settings
    /// </summary>
    [Serializable]
    [XmlRoot("QueueSettings")]
    public class ShServiceQueueSettings : ShSettingsBase
    {
        #region Enumerations

        internal const string SETTINGS_FILE_NAME = "Queue.config";

        #endregion

        #region Members

        private ShQueueSettings outputQueue = null;
        private ShQueueSettings inputQueue = null;
        private ShQueueSettings logQueue = null;
        private ShQueueSettings sendEmailQueue = null;
        private string noReplyAddress = null;
        private string sendCriticalErrorToAddress = null;
        private string sendCriticalErrorFromAddress = null;
        private string documentPath = null;

        #endregion

        #region Singleton

        private static ShServiceQueueSettings instance = null;
        private static readonly object _lock = new object();

        /// <summary>
        /// A reload replaces the cached object, so references taken earlier keep the old values. A
        /// missing file caches a default with no LastCheck, and that default is never reloaded. An
        /// unreadable file leaves instance null, so each access retries the load and returns null.
        /// </summary>
        public static ShServiceQueueSettings Instance
        {
            get
            {
                if (ShouldBeLoaded(instance))
                {
                    lock (_lock)
                    {
                        // Load deserializes with the runtime type, so the as cast yields this
                        // class, or null when Load returns null.
                        instance = new ShServiceQueueSettings().Load() as ShServiceQueueSettings;
                    }
                }

                return instance;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The constructor is internal, so code outside this assembly obtains the settings through
        /// Instance.
        /// </summary>
        internal ShServiceQueueSettings()
        {
        }

        #endregion

        #region Mandatory Implementations

        [XmlIgnore]
        public override string FileName
        {
            get { return SETTINGS_FILE_NAME; }
        }

        /// <summary>
        /// Passed with FileName to SettingsHelper.CreateFullPath to locate the file.
        /// </summary>
        public override bool IsApplicationSetting
        {
            get { return true; }
        }

        /// <summary>
        /// Forces the plain XML branches of load and save.
        /// </summary>
        public override bool IsEncrypted
        {
            get { return false; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The queue elements use these names. DocumentPath and the address properties have no
        /// XmlElement attribute, so they are written under their property names.
        /// </summary>
        [XmlElement("OutputQueue")]
        public ShQueueSettings OutputQueue
        {
            get { return (this.outputQueue); }
            set { this.outputQueue = value; }
        }

        [XmlElement("InputQueue")]
        public ShQueueSettings InputQueue
        {
            get { return (this.inputQueue); }
            set { this.inputQueue = value; }
        }

        [XmlElement("LogQueue")]
        public ShQueueSettings LogQueue
        {
            get { return (this.logQueue); }
            set { this.logQueue = value; }
        }

        [XmlElement("SendEmailQueue")]
        public ShQueueSettings SendEmailQueue
        {
            get { return (this.sendEmailQueue); }
            set { this.sendEmailQueue = value; }
        }

        public string DocumentPath
        {
            get { return (this.documentPath); }
            set { this.documentPath = value; }
        }
        public string NoReplyAddress
        {
            get { return (this.noReplyAddress); }
            set { this.noReplyAddress = value; }
        }
        public string SendCriticalErrorToAddress
        {
            get { return (this.sendCriticalErrorToAddress); }
            set { this.sendCriticalErrorToAddress = value; }
        }
        public string SendCriticalErrorFromAddress
        {
            get { return (this.sendCriticalErrorFromAddress); }
            set { this.sendCriticalErrorFromAddress = value; }
        }

        #endregion

        #region Mandatory Methods

        /// <summary>
        /// In the default, every queue, address and path is null.
        /// </summary>
        protected override ShSettingsBase CreateDefault()
        {
            return new ShServiceQueueSettings();
        }

        #endregion
    }
}
