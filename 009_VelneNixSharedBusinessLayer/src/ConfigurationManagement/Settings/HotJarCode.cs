namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings
{
    using System.Xml.Serialization;

    /// <summary>
    /// HotJar tracking code assigned to a domain
    /// </summary>
    [System.Serializable]
    public class HotJarCode
    {
        #region Fields

        /// <summary>
        /// Domain the code belongs to
        /// </summary>
        private string domain;

        /// <summary>
        /// Tracking code
        /// </summary>
        private string code;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets domain
        /// </summary>
        [XmlAttribute]
        public string Domain
        {
            // Serialized as an XML attribute; it is compared against Uri.Host in GetHotJarCode, so
            // it should hold a bare host name.
            get { return this.domain; }
            set { this.domain = value; }
        }

        /// <summary>
        /// Gets or sets tracking code
        /// </summary>
        [XmlAttribute]
        public string Code
        {
            // Substituted into the tracking template in place of "{@@}".
            get { return this.code; }
            set { this.code = value; }
        }

        #endregion
    }
}
