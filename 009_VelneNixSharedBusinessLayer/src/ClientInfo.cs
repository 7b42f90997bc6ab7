using System;
using System.Linq;
using System.Xml.Serialization;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Shared.BusinessLayer
{
    /// <summary>
    /// Configuration containing information about the client
    /// </summary>
    [Serializable]
    [XmlRoot]
    public class ClientInfo : ShSettingsBase, IRolloutClient
    {
        #region Singleton

        /// <summary>
        /// The file name for these settings; the loading code in the base class uses it through
        /// FileName.
        /// </summary>
        public const string SETTINGS_FILE_NAME = "ClientInfo.config";

        private static ClientInfo instance = null;

        /// <summary>
        /// Loaded lazily and without a lock, so two threads reading it for the first time may each
        /// load their own copy.
        /// </summary>
        public static ClientInfo Instance
        {
            get
            {
                if (instance == null)
                    instance = (ClientInfo)new ClientInfo().Load();

                return instance;
            }
        }

        #endregion Singleton


        #region ISettingsBase Members
        public override string FileName
        {
            get
            {
                return SETTINGS_FILE_NAME;
            }
        }

        public override bool IsApplicationSetting
        {
            get { return false; }
        }

        /// <summary>
        /// Stored encrypted by the settings layer, as the file holds the database and IIS
        /// credentials; a plain file written before is still read.
        /// </summary>
        public override bool IsEncrypted
        {
            get { return true; }
        }
        #endregion

        #region IRolloutClient Members
        /// <summary>
        /// Gets or sets the client's Name.
        /// </summary>
        /// <value>The Name.</value>
        [XmlElement]
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the full Name of the client.
        /// </summary>
        /// <value>The Name.</value>
        [XmlElement]
        public string FullName { get; set; }
        /// <summary>
        /// Gets or sets the currency Name.
        /// </summary>
        /// <value>The currency.</value>
        [XmlElement]
        public string Currency { get; set; }
        /// <summary>
        /// Gets or sets the currency code.
        /// </summary>
        /// <value>The currency code.</value>
        [XmlElement]
        public string CurrencyCode { get; set; }
        /// <summary>
        /// Gets or sets the currency symbol.
        /// </summary>
        /// <value>The currency symbol.</value>
        [XmlElement]
        public string CurrencySymbol { get; set; }
        /// <summary>
        /// Gets or sets the first Name of manager.
        /// </summary>
        /// <value>The first Name of manager.</value>
        [XmlElement]
        public string UserFirstName { get; set; }
        /// <summary>
        /// Gets or sets the last Name of manager.
        /// </summary>
        /// <value>The last Name of manager.</value>
        [XmlElement]
        public string UserLastName { get; set; }
        /// <summary>
        /// Gets or sets the manager's e-mail address.
        /// </summary>
        /// <value>The Manager e-mail address.</value>
        [XmlElement]
        public string UserEmailAddress { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [populate with dummy data].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [populate with dummy data]; otherwise, <c>false</c>.
        /// </value>
        [XmlElement]
        public bool PopulateWithDummyData { get; set; }
        /// <summary>
        /// Gets or sets the Number of licences.
        /// </summary>
        /// <value>The Number of licences.</value>
        [XmlElement]
        public int NumberOfLicences { get; set; }
        /// <summary>
        /// Gets or sets the url.
        /// </summary>
        /// <value>The url.</value>
        [XmlElement]
        public string Url { get; set; }
        /// <summary>
        /// Not serialized; after loading, the field's own default generator is used.
        /// </summary>
        [XmlIgnore]
        public IPasswordGenerator PasswordGenerator
        {
            get { return passwordGenerator; }
            set { passwordGenerator = value; }
        }
        public Guid ClientApplicationVersionGid { get; set; }
        public Guid ClientGid { get; set; }

        public string TimeZoneId{get;set;}
        public int CultureId { get; set; }

        public string WebSite { get; set; }
        public bool SendEmailToClient { get; set; }
        #endregion

        public int TrialDurationInDays{get;set;}
        /// <summary>
        /// Gets or sets the DB credential.
        /// </summary>
        /// <value>The DB credential.</value>
        public Credential DbCredential { get; set; }
        public Credential IISCredential { get; set; }
        /// <summary>
        /// Ref.No:1219 - For activating trial rollout Client from DNA 
        /// </summary>
        public DateTime? TrialStartDate { get; set; }

        private IPasswordGenerator passwordGenerator = new DefaultPasswordGenerator();

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientInfo"/> class.
        /// </summary>
        public ClientInfo()
        {
        }

        /// <summary>
        /// Returns no log path, unlike DefaultRolloutClient.
        /// </summary>
        public string CreateLogPath(string baseDir)
        {
            return string.Empty;
        }

        protected override ShSettingsBase CreateDefault()
        {

            return new ClientInfo();
        }
    }
}
