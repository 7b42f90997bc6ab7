namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Settings
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Audit trail settings, which define auditing and its email notifications
    /// </summary>
    [System.Serializable]
    public class ShAuditTrailSettings
    {
        #region Fields

        /// <summary>
        /// Starts empty rather than null, so EmailDistributionList yields an empty array by
        /// default.
        /// </summary>
        private string csvEmailDistributionList = String.Empty;
        private bool sendEmailNotification;

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets whether auditing is enabled
        /// </summary>
        [XmlElement("IsEnabled")]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets whether to send audit trail
        /// email notifications.
        /// </summary>
        [XmlElement("SendEmailNotification")]
        public bool SendEmailNotification
        {
            get { return sendEmailNotification; }
            set { sendEmailNotification = value; }
        }

        /// <summary>
        /// Gets or sets csv list of email
        /// </summary>
        [XmlElement("CSVEmailDistributionList")]
        public string CSVEmailDistributionList
        {
            get { return csvEmailDistributionList; }
            set { csvEmailDistributionList = value; }
        }

        /// <summary>
        /// Gets email distribution list
        /// </summary>
        [XmlIgnore]
        public string[] EmailDistributionList
        {
            get
            {
                // Null or empty gives an empty array, so callers can enumerate without a null
                // check.
                if (string.IsNullOrEmpty(CSVEmailDistributionList))
                {
                    return new string[0];
                }

                // Splits on semicolons despite the CSV name; "a@x;b@x" gives two entries, while
                // commas are not separators. Spaces are kept, and a trailing ";" adds an empty
                // entry.
                return CSVEmailDistributionList.Split(';');
            }
        }
        #endregion
    }
}
